/*
 * Heavy hammer prop that reacts when it lands. Update watches UnitMoveCommon.IsGround: the first
 * grounded frame after the hammer has been re-armed in the air runs DropGround once. DropGround
 * plays the landing sound, stores the fall speed and clears the hammer's own effect speed. It
 * shakes the screen in proportion to the fall speed, knocks other grounded props away, and reports
 * the effect through the network client. Re-arming can happen at most once per second, so quick
 * bounces do not trigger a chain of landings.
 */
namespace FenteDor.Unit.Props
{
    using UnityEngine;
    using PropsInfo = Level.ScriptableObjects.PropsInfo;
    using System.Collections.Generic;
    using FenteDor.Level;

    /// <summary>
    /// 重力锤
    /// </summary>
    public class PropsWeight : PropsBase
    {
        private UnitMoveCommon mUnitMoveCommon;
        private bool mIsAlread;
        public Vector2 mDropSpeed;
        /// <summary>
        /// 不允许受到影响的道具的类型
        /// </summary>
        private List<PropsType> mBanType;
        //禁止连锁重复时间
        private float mTime;
        /// <summary>
        /// This is set on an airborne frame when the hammer is re-armed and clears itself after one
        /// second; while it is set, airborne frames do not re-arm.
        /// </summary>
        private bool mIsGround;
        protected override void Awake()
        {
            base.Awake();
            mUnitMoveCommon = transform.GetComponent<UnitMoveCommon>();
            mBanType = new List<PropsType>();
            mBanType.Add(PropsType.PT_Missile);
        }

        private void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }
        protected override void Update()
        {
            base.Update();
            if (mIsGround)
            {
                // Counts the one-second window and then lets the next airborne frame re-arm the
                // landing effect.
                mTime += Time.deltaTime;
                if (mTime >= 1)
                {
                    mTime = 0;
                    mIsGround = false;
                }
            }
            if (mUnitMoveCommon.IsGround)
            {
                DropGround();
            }
            else
            {
                if (mIsGround)
                {
                    return;
                }
                mIsGround = true;
                // Re-arms DropGround for the next landing.
                mIsAlread = false;
            }
        }

        /// <summary>
        /// 落地影响周边道具
        /// </summary>
        private void DropGround()
        {
            if (!mIsAlread)
            {
                mIsAlread = true;
                mUnitControl.playAudio(PropsAudioType.Snd_luodi);
                mDropSpeed = mUnitMoveCommon.getFallSpeed();
                // The hammer's own effect speed is zeroed so the landing does not push the hammer
                // itself.
                mUnitControl.setBoomEffectSpeed(Vector2.zero);
                // The shake strength is the absolute vertical fall speed, so it is the same
                // whatever sign the speed has.
                MonoSingleton<ScreenVibration>.Instance.SharkScreen(Level.PropsType.PT_Weight, Mathf.Abs(mDropSpeed.y));
                SetDropEffect();
                //重力锤效果同步
                Singleton<Net.CustomSteamClient>.Instance.propsAddEffectPlayer(Singleton<UserInfo>.Instance.uid, this.mUnitControl.identify);
            }
        }

        private void SetDropEffect()
        {
            // Every prop in the scene database is considered, with no distance limit: the hammer
            // itself, null entries and types in mBanType (missiles) are skipped, and the remaining
            // props are pushed only if they are grounded.
            List<GameObject> allProps = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
            for (int i = 0; i < allProps.Count; i++)
            {
                if (allProps[i] == this.gameObject)
                {
                    continue;
                }
                if (allProps[i] == null)
                {
                    continue;
                }
                PropsType otherPropType = allProps[i].GetComponent<PropsBase>().getCurType();
                if (mBanType.Contains(otherPropType))
                {
                    continue;
                }
                UnitMoveCommon otherPropCommon = allProps[i].GetComponent<UnitMoveCommon>();
                if (otherPropCommon.IsGround)
                {
                    float distanceX = allProps[i].transform.position.x - transform.position.x;
                    // Gaps within ±1 are replaced by ±1; a gap of exactly 0 becomes −1, so the
                    // prop is pushed left.
                    if (distanceX <= 1 && distanceX >= -1)
                    {
                        //不能为零防止 1/0会报错
                        distanceX = distanceX > 0 ? 1 : -1;
                    }
                    int flock = distanceX > 0 ? 1 : -1;
                    // The horizontal push is 10 in the direction away from the hammer, plus
                    // 1/distance. For example, a gap of 4 gives 10.25, a gap of 0.5 gives 11 after
                    // the clamp, and a gap of −3 gives about −10.33.
                    float useSpeedX = flock * 10 + (1 / distanceX) * 1;
                    // The vertical push is 1.2 × the hammer's fall speed, with the sign flipped
                    // when it is passed on; a fall speed y of −8 gives 9.6.
                    float useSpeedY = mDropSpeed.y * 1.2f;
                    // The prop's current velocity is cleared first, so the push replaces its
                    // motion instead of adding to it.
                    otherPropCommon.Velocity = Vector2.zero;
                    otherPropCommon.GetComponent<UnitControl>().setBoomEffectSpeed(new Vector2(useSpeedX, -useSpeedY));
                }
            }
        }
    }
}
