/*
 * Drives an excavator prop through two states: locked, and open once it has been carried and then
 * set down on the ground. Update runs the base logic, then the handler for the current state.
 * Unlocking enables the body animator, zeroes X attenuation and starts a coroutine. After one
 * second that coroutine swaps the sprite root, and once the box area is clear it swaps the
 * colliders. In the open state the excavator mirrors itself to face its carrier or its own
 * direction of motion, and scales its shovel animation to its speed.
 */
using FenteDor.Unit.Player;
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public enum ExcavaState
    {
        Lock,//锁定， 也就是被大锁头锁住
        Open,//开启，链接大锁头的绳子空了
    }
    public class PropsExcava : PropsBase
    {
        private Animator mBodyAnimator;
        private Animator mUpBodyAnimator;
        private Animator mWheelAnimator;
        private Animator mShovelAnimator;
        private GameObject mBody_1;

        public ExcavaState ExcavaCurState
        {
            get { return mExcavaState; }
            set { mExcavaState = value; }
        }

        private ExcavaState mExcavaState = ExcavaState.Lock;

        private PropsExcavaMove mUnitMoveCommon;

        protected override void Awake()
        {
            base.Awake();
            mBodyAnimator = transform.Find("Render/body").GetComponent<Animator>();
            mBody_1 =  transform.Find("Render/body_1").gameObject;
            mUpBodyAnimator = transform.Find("Render/body_1/UpBody").GetComponent<Animator>();
            mWheelAnimator = transform.Find("Render/body_1/Wheel").GetComponent<Animator>();
            mShovelAnimator = transform.Find("Render/body_1/Shovel").GetComponent<Animator>();
            mUnitMoveCommon = transform.GetComponent<PropsExcavaMove>();
            mDirection = Direction.Left;
        }

        protected override void Update()
        {
            base.Update();
            switch (mExcavaState)
            {
                case ExcavaState.Lock:
                    LockLogic();
                    break;
                case ExcavaState.Open:
                    OpenLogic();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// mBecatched latches true the first time the prop is carried and never resets, so a later
        /// landing still unlocks it. mChangedCollider records that the collider swap has happened,
        /// which halves the shift applied on flips. mStartAnimation keeps the unlock coroutine from
        /// starting twice.
        /// </summary>
        private bool mBecatched = false;
        private bool mChangedCollider = false;
        private bool mStartAnimation = false;
        private void LockLogic()
        {
            if (mUnitMoveCommon.IsBeCatch)
            {
                UnitMoveCharacter character = GetComponentInParent<UnitMoveCharacter>();
                ChangeDirWithCharacter(character.CharacterDicteration);
                mBecatched = true;
            }
            // Once carried, unlocking waits until the prop is on the ground; the switch to Open
            // happens in the first grounded frame, after which Update no longer calls this method.
            if (mBecatched)
            {
                if(mUnitMoveCommon.IsGround == false)
                {
                    return;
                }
                if(mExcavaState==ExcavaState.Open)
                {
                    return;
                }
                mUnitMoveCommon.CanRevertVertical = false;
                mExcavaState = ExcavaState.Open;
                mBodyAnimator.enabled = true;
                mUnitMoveCommon.ChangeAttenuateX();
                if (mStartAnimation == false)
                {
                    StartCoroutine(AnimatiorTime());
                }
            }
        }
        /// <summary>
        /// Polls once per frame until the H box collider overlaps nothing on the blocking layers,
        /// so the collider swap is held back while the new shape would sit inside them.
        /// </summary>
        System.Collections.IEnumerator AnimatiorTime()
        {
            mStartAnimation = true;
            yield return new WaitForSeconds(1f);
            mBodyAnimator.gameObject.SetActive(false);
            mBody_1.gameObject.SetActive(true);
            while (mUnitMoveCommon.CheckDecetor())
            {
                yield return new WaitForEndOfFrame();
            }
            mUnitMoveCommon.ChangCollider();
            mChangedCollider = true;
            Debug.Log("切换碰撞器了");
        }
        private void OpenLogic()
        {
            if (mUnitMoveCommon.IsBeCatch)
            {
                mUpBodyAnimator.enabled = false;
                mWheelAnimator.enabled = false;
                mShovelAnimator.SetBool("isIdle", true);
                UnitMoveCharacter character = GetComponentInParent< UnitMoveCharacter>();
                ChangeDirWithCharacter(character.CharacterDicteration);
            }
            else
            {
                mShovelAnimator.SetBool("isIdle", false);
                // Animators stopped while carried are restarted only on landing; the wheel
                // animator's enabled flag serves as the marker for both.
                if(mUnitMoveCommon.IsGround)
                {
                    if(mWheelAnimator.enabled == false)
                    {
                        mUpBodyAnimator.enabled = true;
                        mWheelAnimator.enabled = true;
                    }
                }
                ChangeDir();
                ChangeSpeed();
            }
        }
        /// <summary>
        /// Acts only on a change of facing. It mirrors the first two children by 180 degrees around
        /// Y, mirrors the collider via setCollider2DDir, and moves the prop to the negated x of the
        /// control's offset.
        /// </summary>
        void ChangeDirWithCharacter(bool right)
        {
            if (right && mDirection == Direction.Left)
            {
                transform.localPosition = new Vector3(-mUnitControl.GetOffset().x, mUnitControl.GetOffset().y);
                transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                mUnitMoveCommon.setCollider2DDir(-1, 1);
                mDirection = Direction.Right;
            }
            else if (!right && mDirection == Direction.Right)
            {
                transform.localPosition = new Vector3(-mUnitControl.GetOffset().x, mUnitControl.GetOffset().y);
                transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
                transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
                mUnitMoveCommon.setCollider2DDir(1, 1);
                mDirection = Direction.Left;
            }
        }
        /// <summary>
        /// Flips by the sign of the x speed, and zero keeps the current facing. Before the collider
        /// swap the prop shifts 2 units toward the new side, after it 1 unit; for example, facing
        /// left with x speed 3 and no swap yet moves localPosition.x from 0 to 2.
        /// </summary>
        private void ChangeDir()
        {
            if (mDirection == Direction.Left)
            {
                //切换方向到右边
                if (mUnitMoveCommon.getFallSpeed().x > 0)
                {
                    if(mChangedCollider == false)
                    {
                        Vector3 pos = transform.localPosition;
                        transform.localPosition = new Vector3(pos.x + 2.0f, pos.y, 0);
                    }
                    transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);

                    if (mChangedCollider)
                    {
                        Vector3 pos = transform.localPosition;
                        transform.localPosition = new Vector3(pos.x+1.0f, pos.y, 0);
                    }
                    mUnitMoveCommon.setCollider2DDir(-1, 1);
                    mDirection = Direction.Right;
                }
            }
            else if (mDirection == Direction.Right)
            {
                //切换方向到左边
                if (mUnitMoveCommon.getFallSpeed().x < 0)
                {
                    if (mChangedCollider == false)
                    {
                        Vector3 pos = transform.localPosition;
                        transform.localPosition = new Vector3(pos.x - 2.0f, pos.y, 0);
                    }
                    transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
                    mUnitMoveCommon.setCollider2DDir(1, 1);
                    if (mChangedCollider)
                    {
                        Vector3 pos = transform.localPosition;
                        transform.localPosition = new Vector3(pos.x-1.0f, pos.y, 0);
                    }
                    mDirection = Direction.Left;
                }

            }
        }
        /// <summary>
        /// Shovel animation speed is |x speed| / 20, so 10 gives 0.5 and a stopped excavator
        /// freezes the shovel at 0.
        /// </summary>
        private void ChangeSpeed()
        {
            float speed = Mathf.Abs(mUnitMoveCommon.getFallSpeed().x) / 20;
            mShovelAnimator.speed = speed;
        }
    }
}
