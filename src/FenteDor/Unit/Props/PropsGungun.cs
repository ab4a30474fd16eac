/*
 * Drives a rolling item through two states, Lock and Open. In Lock it waits until it has been
 * caught once and is then on the ground. In Open it faces its holder while carried; when loose it
 * faces the way it rolls and is pushed back up to a minimum horizontal speed. Each Update runs the
 * base update and then the current state's logic. Facing is kept in mDirection and mirrored onto
 * the first two children and onto the move component's collider.
 */
using Google.Protobuf.Collections;
using FenteDor;
using FenteDor.Unit;
using FenteDor.Unit.Props;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsGungun : PropsBase
    {
        /// <summary>
        /// Animator on Render/body; the state logic switches its isRun and isIdle bools between run
        /// and idle.
        /// </summary>
        Animator mBody;

        [HideInInspector]
        public PropsGungunState mState;

        /// <summary>
        /// Lowest absolute horizontal speed allowed while the item rolls free in Open; CheckSpeedX
        /// enforces it.
        /// </summary>
        [SerializeField]
        [Tooltip("最小的x轴的速度")]
        float mMinSpeedX = 2;

        public enum PropsGungunState
        {
            Lock,
            Open,
        }

        private PropsGungunMove mUnitCommMove;


        protected override void Awake()
        {
            base.Awake();
            mBody = transform.Find("Render/body").GetComponent<Animator>();
            // The movement component on this object provides the catch, ground and speed data that
            // both states read.
            mUnitCommMove = transform.GetComponent<PropsGungunMove>();
            // Starts facing Right, which matches unrotated children, so the first flip is judged
            // against Right.
            mDirection = Direction.Right;
        }


        void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }

        protected override void Update()
        {
            base.Update();
            switch (mState)
            {
                case PropsGungunState.Lock:
                    LockLogic();
                    break;
                case PropsGungunState.Open:
                    OpenLogic();
                    break;
            }

        }

        /// <summary>
        /// Set on the first catch and never cleared, so Lock advances on any later landing even if
        /// the item is no longer held.
        /// </summary>
        private bool mBecatched = false;

        private void LockLogic()
        {
            //判断是否应当进入下一个状态
            if (mUnitCommMove.IsBeCatch)
            {
                UnitMoveCharacter c = this.GetComponentInParent<UnitMoveCharacter>();
                ChangeDirWithCharacter(c.CharacterDicteration);
                mBecatched = true;
            }
            // Once mState is Open, LockLogic no longer runs, so this switch and the coroutine
            // happen only once per item.
            if (mBecatched && mUnitCommMove.IsGround)
            {
                mBody.SetBool("isRun", true);
                mUnitCommMove.CanRevertVertical = false;
                mUnitCommMove.ChangeAttenuateX();
                mState = PropsGungunState.Open;
                StartCoroutine(AnimationTime());

            }
        }

        /// <summary>
        /// Waits one second after entering Open and then calls ChangCollider on the move component.
        /// </summary>
        IEnumerator AnimationTime()
        {
            yield return new WaitForSeconds(1f);
            mUnitCommMove.ChangCollider();
        }

        private void OpenLogic()
        {
            //方向始终是跟着玩家走,玩家砸到后方向一直是被砸的玩家
            if (mUnitCommMove.IsBeCatch)
            {
                UnitMoveCharacter c = this.GetComponentInParent<UnitMoveCharacter>();
                ChangeDirWithCharacter(c.CharacterDicteration);
                // The isRun check switches the animator to idle only on the first held frame, not
                // on every frame.
                if (mBody.GetBool("isRun"))
                {
                    mBody.SetBool("isRun", false);
                    mBody.SetBool("isIdle", true);
                }
            }
            else
            {
                //没抓住的状态下
                if (!mBody.GetBool("isRun"))
                {
                    mBody.SetBool("isRun", true);
                    mBody.SetBool("isIdle", false);
                }
                // ChangeDir runs before CheckSpeedX so the speed floor uses the facing just set.
                ChangeDir();
                CheckSpeedX();
            }
        }

        /// <summary>
        /// Flips only when the requested side differs from mDirection: it turns both children 180
        /// degrees about y and mirrors the collider.
        /// </summary>
        private void ChangeDirWithCharacter(bool right)
        {
            if (right && mDirection == Direction.Left)
            {
                transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
                transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
                mUnitCommMove.setCollider2DDir(1, 1);
                mDirection = Direction.Right;
            }
            else if (!right && mDirection == Direction.Right)
            {
                transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                mUnitCommMove.setCollider2DDir(-1, 1);
                mDirection = Direction.Left;
            }
            // Runs on every call, flipped or not, so a held item keeps its local position at the
            // holder control's offset.
            transform.localPosition = new Vector3(mUnitControl.GetOffset().x, mUnitControl.GetOffset().y);

        }

        /// <summary>
        /// 改变方向
        /// </summary>
        private void ChangeDir()
        {
            // Turns toward the sign of the horizontal speed. A speed of exactly zero leaves the
            // facing as it is.
            if (mDirection == Direction.Left)
            {
                Vector2 speed = mUnitCommMove.getFallSpeed();
                if (speed.x > 0)
                {
                    transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
                    mUnitCommMove.setCollider2DDir(1, 1);
                    mDirection = Direction.Right;
                    return;
                }
            }
            if (mDirection == Direction.Right)
            {
                if (mUnitCommMove.getFallSpeed().x < 0)
                {
                    transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                    mUnitCommMove.setCollider2DDir(-1, 1);
                    mDirection = Direction.Left;
                }
            }
        }


        /// <summary>
        /// 控制怪火运动的最小速度
        /// </summary>
        private void CheckSpeedX()
        {
            // If the speed is below the floor, it is set to mMinSpeedX in the facing direction and
            // y is kept. With the default 2, facing Left and a speed of (0, -3), the result is
            // (-2, -3). A speed of (3, 0) is left unchanged.
            Vector2 speed = mUnitCommMove.getFallSpeed();
            float x = speed.x;
            int flag = mDirection == Direction.Left ? -1 : 1;
            float y = speed.y;
            if (Mathf.Abs(x) < mMinSpeedX)
            {
                mUnitCommMove.SetBoomEffectSpeed(new Vector2(mMinSpeedX * flag, y));
            }
        }

    }


}
