/*
 * Movement for a missile prop, built on UnitMoveCommon and paired with the BoomMissile component
 * on the same object. updateMove advances a throw timer while the missile reports BeThrow, and
 * every frame it sends position, fallSpeed and collision flags over the network. On the receiving
 * side, syncData applies that data and mirrors the first three children to match the direction.
 * BeThrowMove, MissileMove and MagnetMove move the missile for each mode. Throw speed grows
 * linearly with the timer, and ChangeBeThrowSpeed can raise it until the next BeThrow removes the
 * boost.
 */
using UnityEngine;

namespace FenteDor.Unit.Boom
{
    public class UnitMissileMove : UnitMoveCommon
    {
        #region "编辑器参数"

        [SerializeField]
        [Tooltip("自由移动的速度")]
        private float mFreeSpeed = 1f;

        [SerializeField]
        [Tooltip("被扔出去的初速度")]
        private float mBeThrowSpeed = 3f;

        [SerializeField]
        [Tooltip("被扔出去的力")]
        private Vector2 mBeThrowEffect;


        [SerializeField]
        [Tooltip("被扔出时候的加速度")]
        private float mAcceleration = 10f;

        [SerializeField]
        [Tooltip("改变方向时候初速度的增量")]
        private float mAdd = 10f;

        #endregion
        #region "内部"
        /// <summary>
        /// Velocity captured when the magnet state turns on, then applied each frame by MagnetMove.
        /// </summary>
        private Vector2 mMagneSpeed;
        /// <summary>
        /// Seconds spent in BeThrow; it is reset only when the missile is caught.
        /// </summary>
        private float mTime = 0;
        private BoomMissile mMissile;
        /// <summary>
        /// The total boost added by ChangeBeThrowSpeed, which BeThrow subtracts again.
        /// </summary>
        private float mAddSpeed = 0;
        #endregion

        void Start()
        {
            mMissile = transform.GetComponent<BoomMissile>();
           
        }
        public override void updateMove()
        {
            if (mMissile.GetCurrentState(MissileState.None) == MissileState.BeThrow)
            {
                mTime += Time.deltaTime;
            }
            // The send happens every frame whatever the missile state, using identify as the key.
            Singleton<Net.CustomSteamClient>.Instance.sendPropsSyncEvent(mUnitControl.identify, transform.position, this.fallSpeed, _colState2D.Left,
                                                            _colState2D.Right, _colState2D.Bottom, _colState2D.IsMagic);
        }

        public override void syncData(PropsSyncEvent data)
        {
            base.syncData(data);
            // Bit value 8 of Param suppresses the direction flip below.
            var dic = ((data.Param & 8) != 0);
            if (!dic && data.FallSpeed.X != 0 )
            {
                // X is scaled by 0.01 before the test, so |X| under 5 is ignored: X = 4 is
                // skipped, and X = -300 flips the missile left.
                if (Mathf.Abs(data.FallSpeed.X * 0.01f) < 0.05f)
                {
                    return;
                }
                if (data.FallSpeed.X < 0)
                {
                    mUnitControl.setPickIcon(Vector2.zero);
                    mMissile.mCharacterDic = false;
                    // Rotating 180 degrees about Y mirrors the first three children, which must
                    // exist or GetChild throws.
                    transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                    transform.GetChild(2).eulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    mUnitControl.setPickIcon(Vector2.zero);
                    mMissile.mCharacterDic = true;
                    transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
                    transform.GetChild(1).eulerAngles = new Vector3(0, 0, 0);
                    transform.GetChild(2).eulerAngles = new Vector3(0, 0, 0);
                }
            }
        }


        public override void BeThrow(bool right)
        {
            base.BeThrow(right);
            mMissile.GetCurrentState(MissileState.BeThrow);
            mMissile.SetBeThrowEffect();
            mMissile.BeThrowAnimation();
            // Example: base 3 raised to 13 by ChangeBeThrowSpeed() returns to 3 here; two boosts
            // of 10 before a throw also return to 3, since their sum is remembered.
            mBeThrowSpeed = mBeThrowSpeed - mAddSpeed;
            mAddSpeed = 0;
        }
        public override void SetCatchChange(bool beCatch)
        {
            base.SetCatchChange(beCatch);
            // IsBeCatch is read after the base update, so it reflects the new state.
            if (IsBeCatch)
            {
                mTime = 0;
                transform.eulerAngles = Vector3.zero;
                mMissile.GetCurrentState(MissileState.BeCatch);
                mMissile.BeCatchAnimation();
            }
            else
            {
                mMissile.GetCurrentState(MissileState.BeThrow);
            }
        }

        public override void SetBoomEffectSpeed(Vector2 speed)
        {
            //磁力状态的时候奖励无法接受到来自其他的速度
            if (IsMagicState)
            {
                return;
            }
            this.fallSpeed = speed;
            // A zero speed is still stored in fallSpeed, but the missile state and direction stay
            // unchanged.
            if (speed == Vector2.zero)
            {
                return;
            }
            mMissile.GetCurrentState(MissileState.BeThrow);
            if (speed.x < 0f)
            {
                mMissile.mCharacterDic = false;
            }
            else if (speed.x > 0f)
            {
                mMissile.mCharacterDic = true;
            }
            else
            {
                // With zero x and nonzero y, the state is already BeThrow but the direction is
                // kept.
                return;
            }
        }

        public override void setMagicState(bool magic, Vector2 speed)
        {
            if (magic == true)
            {
                mMissile.BeMagnetAnimation();
                // The speed is stored only when magnet turns on, so turning it off leaves the old
                // value in place.
                mMagneSpeed = speed;
            }
            base.setMagicState(magic, speed);
        }
        public void MagnetMove()
        {
            transform.Translate(mMagneSpeed * Time.deltaTime);
        }

        public void MissileMove()
        {
            transform.Translate(Vector2.down * Time.deltaTime * mFreeSpeed);
        }

        #region 被扔
        public void BeThrowMove(bool dic)
        {
            // 当前速度 = 速度+加速度*时间
            float curSpeed = mBeThrowSpeed + mAcceleration * mTime;
            var curX = transform.position.x;
            var curY = transform.position.y;
            mUnitControl.setPickIcon(new Vector2(0, 0));
            if (dic)
            {
                transform.GetChild(0).eulerAngles = Vector3.zero;
                transform.GetChild(1).eulerAngles = Vector3.zero;
                transform.GetChild(2).eulerAngles = Vector3.zero;
                fallSpeed = new Vector2(curSpeed, 0);
                curX += 1f * Time.deltaTime * curSpeed;
            }
            else
            {
                transform.GetChild(0).eulerAngles = new Vector3(0, 180, 0);
                transform.GetChild(1).eulerAngles = new Vector3(0, 180, 0);
                transform.GetChild(2).eulerAngles = new Vector3(0, 180, 0);
                fallSpeed = new Vector2(-curSpeed, 0);
                mUnitControl.setPickIcon(new Vector2(0, 0));
                curX += -1f * Time.deltaTime * curSpeed;
            }
            // Casting to int truncates toward zero at three decimals, so 1.23456 becomes 1.234 and
            // -1.23456 becomes -1.234; assigning a Vector2 to position also sets z to 0.
            curX = (int)(curX * 1000f) * 0.001f;
            curY = (int)(curY * 1000f) * 0.001f;
            transform.position = new Vector2(curX, curY);
        }
        #endregion

        public void ChangeBeThrowSpeed(float changNum = 0)
        {
            // A nonzero value, which may be negative, is added and remembered; zero or no argument
            // uses mAdd instead.
            if (changNum != 0)
            {
                mAddSpeed += changNum;
                mBeThrowSpeed = mBeThrowSpeed + changNum;
            }
            else
            {
                mAddSpeed += mAdd;
                mBeThrowSpeed = mBeThrowSpeed + mAdd;
            }
        }
        public void ChangeCollider(int colliderIndex)
        {
            // The EnermyDetect child needs at least two Collider2D components; index 1 activates
            // the first and index 2 the second, mCollider2D follows the active one, and any other
            // index changes nothing.
            Collider2D[] colliders = transform.Find("EnermyDetect").GetComponents<Collider2D>();
            if (colliderIndex == 1)
            {
                colliders[0].enabled = true;
                mCollider2D = colliders[0];
                colliders[1].enabled = false;
            }
            else if (colliderIndex == 2)
            {
                colliders[1].enabled = true;
                mCollider2D = colliders[1];
                colliders[0].enabled = false;
            }
            else
            {
                return;
            }
        }
    }
}
