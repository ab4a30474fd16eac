/*
 * Kills any bomb that the flying saucer touches while the saucer is in the air and not carried, by
 * setting the bomb's state to dead; colliders on layers outside mDecetorLayer are ignored.
 */
using UnityEngine;

/// <summary>
/// UFO 检测器
/// </summary>
public class PropsUFODecetor : MonoBehaviour {

    private FenteDor.Unit.UnitMoveCommon mUnitMoveCommon;
    public LayerMask mDecetorLayer;
    private void Awake()
    {
        mUnitMoveCommon = transform.GetComponentInParent<FenteDor.Unit.UnitMoveCommon>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // 不处于地面
        if (mUnitMoveCommon.IsGround || mUnitMoveCommon.IsBeCatch)
        {
            return;
        }

        // Layer 8, for instance, becomes bit 256 for the mask test.
        LayerMask mLayer = 1 << collision.gameObject.layer;
        if ((mLayer & mDecetorLayer) == 0)
        {
            return;
        }
        FenteDor.Unit.Boom.Boom boom = collision.transform.GetComponentInParent<FenteDor.Unit.Boom.Boom>();
        boom.boomState = FenteDor.Unit.Boom.Boom.BoomState.BS_Dead;
    }
}
