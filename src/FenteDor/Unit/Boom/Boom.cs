/*
 * Base class for bombs. Each frame a state machine runs, but only while the prop is in PS_Normal.
 * Entering PS_Normal puts the bomb in BS_Ready. It moves on to BS_Normal at once, waits for a
 * detector, then detonates. Detonation is decided on the host: deadLogic reports the blast over
 * the network with boomFire, broadcasts a clear-catch event, optionally shakes the screen and
 * spawns the effect, and destroys the bomb. boomExplode runs the same local steps at a given
 * position, with no host check and no report. mIsDeadExcute makes either path run once per bomb
 * and blocks later setEffect calls.
 */
using UnityEngine;
namespace FenteDor.Unit.Boom
{
    [RequireComponent(typeof(UnitControl), typeof(BoomRenderState))]
    [System.Serializable]
    public class Boom : Props.PropsBase
    {
        /// <summary>
        /// 爆炸伤害形状
        /// </summary>
        public enum BoomDamageArea {
            BDA_Cricle,
            BDA_Rectangle,
        }
        public enum BoomState
        {
            BS_None,
            BS_Ready,
            BS_Normal,
            BS_PreBoom,
            BS_Dead,
            BS_Count,
        }


        #region ExportField
        [SerializeField]
        [Tooltip("触发爆炸的layer")]
        protected LayerMask mExplodeMask;

        [SerializeField]
        [Tooltip("爆炸中心偏移")]
        protected Vector3 mExplodeOffset;

        [Tooltip("爆炸贴图 缩放的系数 ( 结果的公式:Scale * radius * showFactor)")]
        [SerializeField]
        protected float mBoomShowFactor = 1.08f;

        [SerializeField]
        [Tooltip("爆炸施加给其他物体的速度(x轴，y轴)")]
        protected Vector2 mBoomEffectSpeed = new Vector2(5f, 5f);

        [SerializeField]
        [Tooltip("爆炸效果Prefab")]
        protected GameObject mBoomExplodePrefab;

        [SerializeField]
        [Tooltip("编辑器里显示爆炸范围的颜色")]
        protected Color mBoomDebugColor = Color.red;

        [SerializeField]
        [Tooltip("爆炸伤害范围形状")]
        protected BoomDamageArea mBoomDamageArea;

        [SerializeField]
        [Tooltip("圆形伤害范围半径")]
        protected float mDamageRadius = 5f;

        [SerializeField]
        [Tooltip("矩形伤害范围（宽，高）")]
        protected Vector2 mDamageRect = new Vector2(5, 3);
        #endregion

        /// <summary>
        /// When false, detonation still destroys the bomb but skips the screen shake and explosion
        /// effect.
        /// </summary>
        protected bool mIsCreatExplode = true;
        public bool IsCreatExplode
        {
            get
            {
                return mIsCreatExplode;
            }
            set
            {
                mIsCreatExplode = value;
            }
        }
        protected BoomState mBoomState;
        protected bool mIsDeadExcute = false;
        /// <summary>
        /// When true, the circle gizmo and the spawned explosion use a scale of 1 instead of
        /// localScale.x; containTarget does not read it.
        /// </summary>
        protected bool mIsChangeBoomRange = false;
        public bool IsChageBoomRange
        {
            get
            {
                return mIsChangeBoomRange;
            }

            set
            {
                mIsChangeBoomRange = value;
            }
        }
        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            // mBoomState already defaults to BS_None, so the setter returns early and
            // boomStateChange is not called.
            boomState = BoomState.BS_None;
            EventCenter.Broadcast(EGameEvent.Boom_Create);
            initEvent();
        }
        protected override void Update()
        {
            base.Update();
            updateState();
        }
        private void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.BoomDestroyEvent, mUnitControl.identify);
            // Unsubscribes before the object is gone, so a later Boom_Clear broadcast does not
            // reach this bomb.
            removeEvent();
            //销毁时清理被抱起状态
            if (mUnitControl.IsBeCatch && mUnitControl.CatchParentObj != null)
            {
                mUnitControl.CatchParentObj.GetComponent<UnitCatch>().clearCatchState();
            }

        }
        private void OnDrawGizmos()
        {
            Gizmos.color = mBoomDebugColor;
            // Needs a child named Render; its local position, scaled, shifts the blast centre.
            Vector3 v = transform.Find("Render").localPosition;
            switch (mBoomDamageArea)
            {
                case BoomDamageArea.BDA_Cricle:
                    if (mIsChangeBoomRange)
                    {
                        // Example with pos at the origin, v (0,0.5), offset (0,1) and scale 2:
                        // this draws at (0,2.5) with radius 5; the else branch draws at (0,3) with
                        // radius 10.
                        Gizmos.DrawWireSphere(transform.position + v * 1f + mExplodeOffset * (transform.localScale.x), mDamageRadius * 1f);
                    }
                    else
                    {
                        Gizmos.DrawWireSphere(transform.position + v * transform.localScale.x + mExplodeOffset * (transform.localScale.x), mDamageRadius * (transform.localScale.x));
                    }
                    break;
                case BoomDamageArea.BDA_Rectangle:
                    Gizmos.DrawWireCube(transform.position + v * transform.localScale.x + mExplodeOffset * transform.localScale.x, new Vector3(mDamageRect.x * transform.localScale.x, mDamageRect.y * transform.localScale.y));
                    break;
            }
        }
        #endregion
        protected void updateState()
        {
            // The whole state machine is paused unless the prop is in PS_Normal.
            if (mPropsState != PropsState.PS_Normal)
            {
                return;
            }
            switch (mBoomState)
            {
                case BoomState.BS_Ready:
                    readyStateLogic();
                    break;
                case BoomState.BS_Normal:
                    normalStateLogic();
                    break;
                case BoomState.BS_PreBoom:
                    preBoomLogic();
                    break;
                case BoomState.BS_Dead:
                    deadLogic();
                    break;
            }
        }


        public BoomState boomState
        {
            get { return mBoomState; }
            set
            {
                // boomStateChange fires only on a real change; code that assigns mBoomState
                // directly skips it.
                if (mBoomState == value)
                {
                    return;
                }
                mBoomState = value;
                boomStateChange();
            }
        }
        /// <summary>
        ///  获取具有炸药触发效果的目标
        /// </summary>
        /// <returns></returns>
        public LayerMask getEnermyMask()
        {
            return mExplodeMask;
        }

        protected override void changePropsState(PropsState ps)
        {
            base.changePropsState(ps);
            if (ps == PropsState.PS_Normal)
            {
                // The next updateState call moves BS_Ready on to BS_Normal.
                boomState = BoomState.BS_Ready;
            }
        }
        public override void setEffect(Vector3 origin, Vector2 effect)
        {
            if (mIsDeadExcute)
            {
                return;
            }
            base.setEffect(origin, effect);
        }
        /// <summary>
        /// 火焰引爆炸弹，爆炸
        /// </summary>
        /// <param name="firePos"></param>
        public void boomExplode(Vector3 firePos, bool creatExplode)
        {

            if (mIsDeadExcute)
            {
                return;
            }
            // Set first, so a second detonation call or a later deadLogic returns at once.
            mIsDeadExcute = true;
            mUnitControl.canBeCatch = false;
            // Moves to firePos before the shake and effect, so the explosion appears there.
            transform.position = firePos;
            EventCenter.Broadcast(EGameEvent.Boom_destroyClearCatchState, gameObject.GetInstanceID());
            if (creatExplode)
            {
                MonoSingleton<ScreenVibration>.Instance.SharkScreen(mPropsType, transform.localScale.x);
                createBoomExplode();
            }
            Destroy(gameObject);
        }
        protected virtual void createBoomExplode()
        {
            Vector3 v = transform.Find("Render").localPosition;

            switch (mBoomDamageArea)
            {
                case BoomDamageArea.BDA_Cricle:
                    float scale = 1;
                    if (!mIsChangeBoomRange)
                    {
                        scale = transform.localScale.x;
                    }
                    //生成爆炸效果
                    MonoSingleton<BoomEffectManager>.Instance.CreateBoomExplode(transform.position + v * scale + mExplodeOffset * scale, mDamageRadius, scale, mBoomShowFactor, mBoomEffectSpeed);
                    break;
                case BoomDamageArea.BDA_Rectangle:
                    // A rectangle bomb spawns no effect here, but it is still destroyed.
                    break;
            }
        }
        public virtual void findEnermy()
        {
            // Calls preBoomLogic directly without setting BS_PreBoom.
            if (mBoomState == BoomState.BS_Normal)
            {
                preBoomLogic();
            }
        }
        /// <summary>
        /// 判断目标是否被炸药炸中
        /// </summary>
        /// <returns></returns>
        public bool containTarget(Vector3 target)
        {
            Vector3 v = transform.Find("Render").localPosition;
            Vector3 center = transform.position + v * transform.localScale.x + mExplodeOffset * transform.localScale.x;
            switch (mBoomDamageArea)
            {
                case BoomDamageArea.BDA_Cricle:
                    // Radius 5 at scale 2 gives 10, so a target 9 units from the centre is hit,
                    // and a target exactly on the edge also counts.
                    float radius = mDamageRadius * transform.localScale.x;
                    float distance = Vector3.Distance(target, center);
                    return (radius - distance) >= 0;
                case BoomDamageArea.BDA_Rectangle:
                    // Bounds takes a full size, so 5 by 3 at scale 1 reaches 2.5 and 1.5 from the
                    // centre.
                    Bounds bound = new Bounds(center, new Vector3(mDamageRect.x * transform.localScale.x, mDamageRect.y * transform.localScale.y));
                    return bound.Contains(target);
            }
            return false;
        }


        protected virtual void readyStateLogic()
        {
            boomState = BoomState.BS_Normal;
        }
        /// <summary>
        /// 正常状态下逻辑
        /// </summary>
        protected virtual void normalStateLogic()
        {
        }
        /// <summary>
        /// 预爆战状态下的逻辑
        /// </summary>
        protected virtual void preBoomLogic()
        {
            // On other peers nothing happens here, and the check repeats every frame while the
            // bomb stays in BS_PreBoom.
            if (!FenteDor.Net.CustomSteamClient.Instance.isHost())
            {
                return;
            }

            // Assigned directly, so boomStateChange is not called for BS_Dead.
            mBoomState = BoomState.BS_Dead;

            mUnitControl.setBoomStateFreeze(true);

            deadLogic();
        }
        /// <summary>
        /// 死亡状态下的逻辑 
        /// </summary>
        protected virtual void deadLogic()
        {
            if (!FenteDor.Net.CustomSteamClient.Instance.isHost())
            {
                return;
            }
            if (mIsDeadExcute)
            {
                return;
            }
            mIsDeadExcute = true;
            mUnitControl.canBeCatch = false;


            // Reports the bomb's id, position and effect flag to peers before destroying it.
            Net.CustomSteamClient.Instance.boomFire(mUnitControl.identify, transform.position,IsCreatExplode);
            EventCenter.Broadcast(EGameEvent.Boom_destroyClearCatchState, gameObject.GetInstanceID());
            if(IsCreatExplode)
            {
                MonoSingleton<ScreenVibration>.Instance.SharkScreen(mPropsType, transform.localScale.x);
                createBoomExplode();
            }
          
            Destroy(gameObject);
        }

        /// <summary>
        /// Subclass hook, called by the boomState setter after each real change.
        /// </summary>
        protected virtual void boomStateChange()
        {

        }

        private void initEvent()
        {
            EventCenter.AddListener(EGameEvent.Boom_Clear, EventBoomClear);
        }
        private void removeEvent()
        {
            EventCenter.RemoveListener(EGameEvent.Boom_Clear, EventBoomClear);
        }
        private void EventBoomClear()
        {
            // Removes the bomb with no explosion or network report; OnDestroy still dispatches
            // BoomDestroyEvent.
            Destroy(gameObject);
        }
    }
}
