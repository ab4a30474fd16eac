/*
 * Makes the parent bomb look for enemies when something on one of the bomb's enemy layers enters
 * this trigger. While the missile mover reports IsMagicState, only objects on the Character layer
 * count.
 */
using UnityEngine;
using FenteDor;
namespace FenteDor.Unit.Boom
{
    public class BoomMissileDecetor : MonoBehaviour
    {
        private Boom mBoom;

        private LayerMask mExplodeMask;

        private UnitMissileMove mUnitMoveCommon;

        private void Awake()
        {
            mBoom = GetComponentInParent<Boom>();
            mExplodeMask = mBoom.getEnermyMask();
            mUnitMoveCommon = this.GetComponentInParent<UnitMissileMove>();
        }

        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            // Turns the layer index into a one-bit mask, for example layer 8 into 256, so it can
            // be tested against the enemy mask.
            LayerMask layer = (LayerMask)(1 << other.gameObject.layer);
            if ((layer & mExplodeMask) == 0) return;
            if (mUnitMoveCommon.IsMagicState)
            {
                if (other.gameObject.layer != LayerMask.NameToLayer("Character")) return;
                mBoom.findEnermy();
            }
            else
            {
                mBoom.findEnermy();
            }
        }
    }
}
