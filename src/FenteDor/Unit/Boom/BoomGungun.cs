/*
 * Drives a rolling bomb that stays in the ready state until a player has caught it and it then
 * touches the ground. At that point it switches to the normal state, starts its run animation and
 * stops vertical reverting and horizontal damping in its mover. Half a second later it swaps its
 * circular colliders for polygon ones. While held, it faces the same way as the holding character;
 * once loose, it faces the way its horizontal fall speed points. BoomGunnUnitMove reads the stored
 * facing back to decide which screen edge to wrap from.
 */
using FenteDor.Level;
using FenteDor.Unit.Props;
using UnityEngine;

namespace FenteDor.Unit.Boom
{
    public class BoomGungun : Boom
    {
        /// <summary>
        /// Latches true the first time the bomb is held and is never cleared here, so landing only
        /// starts the roll after at least one catch.
        /// </summary>
        private bool mBecatched;

        private Animator mGungunAnimator;

        private BoomGunnUnitMove mBoomGunnUnitMove;

        private UnitMoveCharacter mCharacterMove;

        protected override void Awake()
        {
            base.Awake();
            mBoomGunnUnitMove = transform.GetComponent<BoomGunnUnitMove>();
            mGungunAnimator = transform.GetComponentInChildren<Animator>();
            mDirection = Direction.Right;
        }

        protected override void readyStateLogic()
        {
            if (mUnitControl.mUnitMovebase.IsBeCatch)
            {
                if (!mBecatched)
                {
                    mBecatched = true;
                }

                // The parent character is looked up every frame while held, so a change of holder
                // is picked up and its facing copied onto the bomb.
                mCharacterMove = transform.GetComponentInParent<UnitMoveCharacter>();
                ChangDirection(mCharacterMove.CharacterDicteration);
            }

            // Landing after a catch commits the bomb to rolling: the mover's CanRevertVertical is
            // cleared and its AttenuateX is set to zero before the delayed collider swap starts.
            if (mUnitControl.mUnitMovebase.IsGround && mBecatched)
            {
                mBoomState = BoomState.BS_Normal;
                mBoomGunnUnitMove.ChangeRevertVertical();
                mGungunAnimator.SetBool("isRun", true);
                mBoomGunnUnitMove.ChangeAttenuateX();
                StartCoroutine(AnimationTime());
                transform.GetComponent<FlashSetting>().mCurType = FlashSetting.DropType.GungunBoomOpen;
            }
        }

        /// <summary>
        /// Delays the collider swap by 0.5 seconds after landing.
        /// </summary>
        private System.Collections.IEnumerator AnimationTime()
        {
            yield return new WaitForSeconds(0.5f);
            ChangeCollider();
        }


        protected override void normalStateLogic()
        {
            if (mUnitControl.mUnitMovebase.IsBeCatch)
            {
                if (!mBecatched)
                {
                    mBecatched = true;
                }

                mGungunAnimator.SetBool("isBecatch", true);
                mCharacterMove = transform.GetComponentInParent<UnitMoveCharacter>();
                ChangDirection(mCharacterMove.CharacterDicteration);
            }
            else
            {
                mGungunAnimator.SetBool("isBecatch", false);
                // With no holder, facing follows the sign of the horizontal fall speed; a speed of
                // exactly zero counts as left.
                if (mBoomGunnUnitMove.getFallSpeed().x > 0)
                {
                    ChangDirection(true);
                }
                else
                {
                    ChangDirection(false);
                }
            }
        }

        protected override void boomStateChange()
        {
            base.boomStateChange();
            if (mBoomState == BoomState.BS_PreBoom)
            {
                preBoomLogic();
            }
        }

        /// <summary>
        /// Switches the H, CanPickUp and GungunDecetor children from circle to polygon colliders,
        /// then points the mover's mCollider2D at the new H polygon so its movement checks use the
        /// same shape.
        /// </summary>
        private void ChangeCollider()
        {
            transform.Find("Colliders/H").GetComponent<PolygonCollider2D>().enabled = true;
            transform.Find("Colliders/H").GetComponent<CircleCollider2D>().enabled = false;
            transform.Find("Colliders/CanPickUp").GetComponent<CircleCollider2D>().enabled = false;
            transform.Find("Colliders/CanPickUp").GetComponent<PolygonCollider2D>().enabled = true;
            transform.Find("Colliders/GungunDecetor").GetComponent<PolygonCollider2D>().enabled = true;
            transform.Find("Colliders/GungunDecetor").GetComponent<CircleCollider2D>().enabled = false;
            mBoomGunnUnitMove.ChangeCollider();
        }

        /// <summary>
        /// setCollider2DDir(-1, 1) mirrors the mover's collider horizontally, and the two visual
        /// children are turned 180 degrees about Y to match.
        /// </summary>
        private void ChangDirection(bool right)
        {
            if (right)
            {
                mBoomGunnUnitMove.setCollider2DDir(1, 1);
                mDirection = Direction.Right;
                transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                transform.GetChild(1).localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                mBoomGunnUnitMove.setCollider2DDir(-1, 1);
                mDirection = Direction.Left;
                transform.GetChild(0).localEulerAngles = new Vector3(0, 180, 0);
                transform.GetChild(1).localEulerAngles = new Vector3(0, 180, 0);
            }
        }

        protected override void createBoomExplode()
        {
            base.createBoomExplode();
        }

        /// <summary>
        /// Right and any value other than Left both report true, so only Left yields false.
        /// </summary>
        public bool ReturnDirection()
        {
            if (mDirection == Direction.Right)
            {
                return true;
            }
            else if (mDirection == Direction.Left)
            {
                return false;
            }

            return true;
        }

        public LayerMask getLayerMask()
        {
            return mExplodeMask;
        }


        public Boom.BoomState getBoomState()
        {
            return mBoomState;
        }
    }
}
