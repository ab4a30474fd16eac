/*
 * On the host only, pushes other movable units that stay inside this trigger along with the parent
 * unit's horizontal speed, and releases them when they leave. While a unit is inside, each physics
 * step copies the parent's x speed onto it, calls CanelAttenuateX(true) and gives it a ray anchor
 * at this transform's edge in the direction of travel. Exit and StopRay undo this with
 * CanelAttenuateX(false) and IsRayRun = false.
 */
using UnityEngine;
using System.Collections.Generic;
using FenteDor;
using FenteDor.Unit;
using FenteDor.Net;

public class PropsWallDecetor : MonoBehaviour
{
    public LayerMask mDecetorLayerMask;

    private UnitMoveCommon mUnitMoveCommon;
    private Collider2D mCollider;
    void Awake()
    {
        mUnitMoveCommon = transform.GetComponentInParent<UnitMoveCommon>();
        mCollider = transform.GetComponent<Collider2D>();
    }
    /// <summary>
    /// Clears the push state on every non-null entry of the scene props list, including props this
    /// detector never touched.
    /// </summary>
    public void StopRay()
    {
        List<GameObject> list = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            list[i].transform.GetComponent<UnitMoveCommon>().CanelAttenuateX(false);
            list[i].transform.GetComponent<UnitMoveCommon>().IsRayRun = false;
        }
    }
    void OnTriggerStay2D(Collider2D collider)
    {
        if (Singleton<CustomSteamClient>.Instance.isHost() == false)
        {
            return;
        }
        // The layer test shifts 1 by the collider's layer to get its bit, then requires that bit
        // in mDecetorLayerMask; for example, layer 8 gives 256.
        LayerMask layerMask = 1 << collider.gameObject.layer;
        if ((layerMask.value & mDecetorLayerMask.value) == 0)
        {
            return;
        }
        Vector2 mySpeed = mUnitMoveCommon.getFallSpeed();
        UnitMoveCommon otherMove = collider.transform.GetComponentInParent<UnitMoveCommon>();
        UnitControl otherUnitControl = otherMove.GetComponent<UnitControl>();
        if (otherMove == mUnitMoveCommon)
        {
            return;
        }
        Vector2 otherSpeed = otherMove.getFallSpeed();
        int dir = mySpeed.x > 0 ? 1 : -1;
        otherSpeed.x = mySpeed.x;
        otherMove.CanelAttenuateX(true);
        ChangePos(otherMove);
        otherMove.SetBoomEffectSpeed(otherSpeed);
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (Singleton<CustomSteamClient>.Instance.isHost() == false)
        {
            return;
        }
        LayerMask layerMask = 1 << collider.gameObject.layer;
        if ((layerMask.value & mDecetorLayerMask.value) == 0)
        {
            return;
        }
        UnitMoveCommon otherMove = collider.transform.GetComponentInParent<UnitMoveCommon>();
        if (otherMove == mUnitMoveCommon)
        {
            return;
        }
        otherMove.CanelAttenuateX(false);
        otherMove.IsRayRun = false;
    }
    void ChangePos(UnitMoveCommon unitMove)
    { 
        float distance = transform.GetComponent<Collider2D>().bounds.size.x / 2;
        float dir = mUnitMoveCommon.getFallSpeed().x > 0 ? 1 : -1;
        unitMove.RayPos = transform;
        // The offset is half this collider's width, signed by the parent's x speed: width 3 moving
        // left gives RayNum -1.5, and a zero x speed counts as left.
        unitMove.RayNum = dir * distance;
        unitMove.IsRayRun = true;
    }
}
