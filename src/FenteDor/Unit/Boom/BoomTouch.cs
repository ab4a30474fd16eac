/*
 * Implements a contact bomb that stays in the ready state until it may arm, then shows its thorns.
 * readyStateLogic waits for the first grounding and for no overlap with the explode layer before
 * switching to normal, unless the bomb is caught, which arms it at once. The change to normal
 * enables the thorn animator, and pre-boom ends the bomb immediately on the host.
 */
using FenteDor.Net;
using UnityEngine;

namespace FenteDor.Unit.Boom
{
    public class BoomTouch : Boom
    {
        [SerializeField]
        [TooltipAttribute("炸刺的动画")]
        private Animator mThornAnimator;
        
        private bool mReadyToNormal;
        protected override void Awake()
        {
            base.Awake();
            mThornAnimator.enabled = false;
        }

        private void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder =
                Singleton<RenderOrderManager>.Instance.nextTouchBoom();
            // One below the body so the thorn sprite draws behind it.
            transform.Find("Render/Thorn").GetComponent<SpriteRenderer>().sortingOrder =
                transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder - 1;
        }

        protected override void readyStateLogic()
        {
            if (mUnitControl.IsBeCatch)
            {
                boomState = BoomState.BS_Normal;
                return;
            }
            // Latched: leaving the ground later does not undo it.
            if (!mReadyToNormal && mUnitControl.mUnitMovebase.IsGround)
            {
                mReadyToNormal = true;
            }

            if (!mReadyToNormal)
            {
                return;
            }

            // While something on the explode layer still overlaps, the bomb stays ready and is
            // checked again next frame.
            if (detectOther())
            {
                return;
            }
            
            boomState = BoomState.BS_Normal;
        }

        protected override void preBoomLogic()
        {
            if (!Singleton<CustomSteamClient>.Instance.isHost())
            {
                return;
            }
            mBoomState = BoomState.BS_Dead;
            mUnitControl.setBoomStateFreeze(true);
            deadLogic();
        }

        protected override void boomStateChange()
        {
            if (boomState == BoomState.BS_Normal)
            {
                showNormal();
            }
        }

        private void showNormal()
        {
            mThornAnimator.enabled = true;
        }

        private bool detectOther()
        {
      
            Collider2D collider = mUnitControl.mUnitMovebase.getCollider2D();
            ContactFilter2D filter = new ContactFilter2D();
            filter.SetLayerMask(mExplodeMask);
            // A one-slot buffer is enough since only whether anything overlaps matters.
            Collider2D[] results = new Collider2D[1];
            int count = collider.OverlapCollider(filter,results);
            return count > 0;
        }
    }
}
