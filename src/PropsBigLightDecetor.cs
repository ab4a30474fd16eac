/*
 * Grows units that stay inside the big light's trigger by one step each time the summed stay time
 * reaches mMaxTime, and the growth itself is applied only on the host. OnTriggerStay2D and
 * OnTriggerExit2D keep mColliderUnitControls as the set of units currently inside, and Update uses
 * that set to reset the shared timer once it is empty. The light's own unit is skipped, and so are
 * carried units and units already wider than mMaxScale. A carried prop held by a player is clamped
 * to mMaxScale.
 */
using System.Collections.Generic;
using FenteDor.Level;
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

public class PropsBigLightDecetor : MonoBehaviour
{

    [SerializeField] [Tooltip("放大速度,增加值为一个像素的倍数")]
    private float mScaleSpeed = 0.02f;
    [SerializeField] [Tooltip("放大上限")]
    private float mMaxScale = 6;
    [SerializeField] [Tooltip("增大速度时间")] private float mMaxTime = 0.02f;
    public LayerMask mDecetorMask;
    private PropsBigLight                mBigLight;
    /// <summary>
    /// One timer is shared by every unit in the trigger, and each stay callback adds deltaTime to
    /// it, so several units inside advance it several times per frame.
    /// </summary>
    private float                        mTime;
    private List<UnitControl>            mColliderUnitControls = new List<UnitControl>();

    private void Awake()
    {
        mBigLight = transform.GetComponentInParent<PropsBigLight>();
    }

    private void Update()
    {
        // The timer is reset only when nothing is inside, so a new arrival waits a full mMaxTime
        // before its first growth step.
        if (mColliderUnitControls.Count <= 0)
        {
            if (mTime != 0)
            {
                mTime = 0;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The layer index becomes a one-bit mask, e.g. layer 8 gives 256, which is then tested
        // against mDecetorMask.
        LayerMask layerMask = 1 << collision.gameObject.layer;
        if ((mDecetorMask & layerMask) == 0)
        {
            return;
        }

        if (collision.transform.GetComponentInParent<UnitControl>() == null) return;
        UnitControl unitControl = collision.transform.GetComponentInParent<UnitControl>();
        if (unitControl == mBigLight.transform.GetComponent<UnitControl>())
        {
            return;
        }

        if (!mColliderUnitControls.Contains(unitControl))
        {
            mColliderUnitControls.Add(unitControl);
        }

        mTime += Time.deltaTime;

        // With mMaxTime 0.02 the step fires once at least 0.02 seconds of stay time has added up,
        // and the timer then restarts from zero.
        if (mTime - mMaxTime < 0)
        {
            return;
        }

        mTime = 0;
        var unitControlTransform = unitControl.transform.GetComponent<UnitMoveBase>();
        if (unitControlTransform.IsBeCatch)
        {
            return;
        }
        if (unitControlTransform.transform.lossyScale.x > mMaxScale)
        {
            return;
        }
        // A king-type prop also gets its bomb range flag set, so its blast range changes along
        // with its size.
        if (unitControl.itemType == ItemType.Props && unitControl.GetComponent<PropsBase>().getCurType() == PropsType.PT_King)
        {
            var boom = unitControl.GetComponent<FenteDor.Unit.Boom.Boom>();
            boom.IsChageBoomRange = true;
        }
        ///道具变大
        while (true)
        {
            if (unitControl.itemType == ItemType.Player)
            {
                unitControl.specialScaleSolve();
                GameObject catchObject = unitControl.transform.GetComponent<CharacterCatch>().GetCatchProp();
                if (catchObject != null)
                {
                    UnitControl catchObjectControl = catchObject.transform.GetComponent<UnitControl>();
                    float randerScale = catchObjectControl.transform.localScale.x;
                    float playerScale = unitControl.transform.lossyScale.x;
                    
                    float catchObjectScale = catchObjectControl.transform.lossyScale.x;
                    if (catchObjectScale > mMaxScale)
                    {
                        // Clamps the carried object, e.g. mMaxScale 6 and a player of world scale
                        // 2 give the object a local scale of 3.
                        float catchObjectNewLocalScale = mMaxScale / playerScale;
                        catchObjectControl.transform.localScale = new Vector3(catchObjectNewLocalScale, catchObjectNewLocalScale, 1);
                    }
                    unitControl = catchObjectControl;
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }

        }
        if (CustomSteamClient.Instance.isHost())
        {
            // The growth goes to the unit that first entered this callback, not to the end of the
            // carry chain, and each step adds mScaleSpeed.
            unitControlTransform.piexl(mScaleSpeed);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        LayerMask layerMask = 1 << collision.gameObject.layer;
        if ((mDecetorMask & layerMask) == 0)
        {
            return;
        }
        if (collision.transform.GetComponentInParent<UnitControl>() == null) return;
        UnitControl unitControl = collision.transform.GetComponentInParent<UnitControl>();
        if (unitControl == mBigLight.transform.GetComponent<UnitControl>())
        {
            return;
        }
        if (mColliderUnitControls.Contains(unitControl))
        {
            mColliderUnitControls.Remove(unitControl);
        }
    }
}
