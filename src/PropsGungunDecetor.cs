/*
 * While the rolling prop is out of its normal state and not carried, it flings every uncarried
 * unit in its trigger away from mCenter.
 */
using FenteDor.Unit;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

public class PropsGungunDecetor : MonoBehaviour
{
    [SerializeField]
    private Transform mCenter;
    [SerializeField] [Tooltip("x轴系数  建议10-30之间")]
    private float              mBaseFloat = 10;
    private PropsGungun        mPropsGungun;
    private PropsGungunMove    mUnitMoveCommon;
    private void Awake()
    {
        mPropsGungun    = transform.GetComponentInParent<PropsGungun>();
        mUnitMoveCommon = transform.GetComponentInParent<PropsGungunMove>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (mPropsGungun.mState == PropsGungun.PropsGungunState.Lock || mUnitMoveCommon.IsBeCatch)
        {
            return;
        }

        UnitMoveCommon unitMoveCommon = collision.GetComponentInParent<UnitMoveCommon>();
        if (unitMoveCommon == null || unitMoveCommon.IsBeCatch) return;
        Vector3 direction = collision.transform.position - mCenter.position;
        Vector3 recordDirection = new Vector3(Mathf.Abs(direction.x), Mathf.Abs(direction.y), 0);
        int dir = direction.x > 0 ? 1 : -1;
        // This is the angle between the offset, folded into the first quadrant, and the x axis,
        // giving 0 to 90 degrees in radians; the left or right sign comes from dir.
        float angle = Vector3.Angle(recordDirection, new Vector3(1, 0, 0)) * Mathf.PI / 180;
        float speedY = Mathf.Abs(mUnitMoveCommon.getFallSpeed().x);
        // The strength is mBaseFloat times the prop's horizontal speed, e.g. an offset of (1,1), a
        // speed of 2 and a base of 10 give 45 degrees and about (±14.1, 14.1).
        Vector2 speed = new Vector2(dir * Mathf.Cos(angle) * mBaseFloat * speedY, Mathf.Sin(angle) * mBaseFloat * speedY);
        unitMoveCommon.BeThrow(true);
        unitMoveCommon.SetBoomEffectSpeed(speed);
    }

}
