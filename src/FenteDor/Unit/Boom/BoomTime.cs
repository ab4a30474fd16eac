/*
 * Runs a timed bomb's countdown on top of the Boom state machine. Start sets the fuse length from
 * the spawn scale. normalStateLogic counts up and switches to pre-boom for the last mPreBoomTime
 * seconds. preBoomLogic keeps counting, shows the warning once and ends the bomb on the host.
 * Update speeds up both animators during pre-boom. _timeClock and mLife feed all of these and
 * getLifeExistSecond, and ResetBoomTime rewinds both.
 */
using FenteDor.Level;
using FenteDor.Net;
using UnityEngine;

namespace FenteDor.Unit.Boom
{
    public class BoomTime : Boom
    {
        [SerializeField]
        [TooltipAttribute("boom 基础生命时间")]
        private float mLifeBase = 4f;

        [SerializeField]
        [TooltipAttribute("最大Scale")] public static float mMaxSize = 4f;
        
        [SerializeField]
        [TooltipAttribute("最小Scale")] public static float mMinSize = 0.7f;
        [SerializeField]
        [TooltipAttribute("boom 额外生命时间 生成的scale大于1 就会得到对应的生命时间加成")]
        private float mLifeExtendFactor = 1.4f;

        [SerializeField]
        [TooltipAttribute("boom 还有多少时间炸弹将会爆炸 给炸弹动画替换使用")]
        private float mPreBoomTime = 2f;
        
        [SerializeField]
        [TooltipAttribute("boom本体 动画曲线")]
        private AnimationCurve mBoomBodyCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(2,4));
        [SerializeField]
        [TooltipAttribute("boom 火花 动画曲线")]
        private AnimationCurve mBoomFireCurve = new AnimationCurve(new Keyframe(0,1),new Keyframe(2,4));
        [SerializeField]
        private Animator mBoomBodyAnim;
        [SerializeField]
        private Animator mBoomFireAnim;
        private BoomNumber mBoomNumber;
        /// <summary>
        /// Set on entering pre-boom so the render order change and the Boom_Dangerous broadcast
        /// happen once; ResetBoomTime leaves it set.
        /// </summary>
        public bool isDangerous;
        
        private float _timeClock = 0f;
        private float _timeClockPreWarm = 0f;
        private float mLife = 0;
        private SpriteRenderer[] mSpriteRenderArr;

        private Sprite[] mBoomSprites;
        
        protected override void Awake()
        {
            base.Awake();
            mSpriteRenderArr = GetComponentsInChildren<SpriteRenderer>();
            mBoomNumber = GetComponentInChildren<BoomNumber>();
            mBoomBodyAnim.enabled = false;
            mBoomSprites = Resources.LoadAll<Sprite>("Sprites/Boom/boom");
        }

        private void Start()
        {
            // A scale of 1 gives exactly mLifeBase, e.g. with defaults scale 2 gives 4 + 1 × 1.4 =
            // 5.4 s and scale 0.7 gives 4 − 0.3 × 1.4 = 3.58 s.
            mLife = mLifeBase + (transform.localScale.x - 1) * mLifeExtendFactor;
        }

        protected override void Update()
        {
            base.Update();
            changeAnimatioSpeed();
        }

        protected override void normalStateLogic()
        {
            _timeClock += Time.deltaTime;
            // With a 5.4 s life and mPreBoomTime 2, the warning phase starts once more than 3.4 s
            // have passed.
            if (_timeClock > mLife - mPreBoomTime)
            {
                mBoomState = BoomState.BS_PreBoom;
            }
            
            mBoomNumber.ShowNumber(getLifeExistSecond(),2);
        }

        protected override void preBoomLogic()
        {
            _timeClock += Time.deltaTime;

            if (_timeClock > mLife)
            {
                // Only the host ends the bomb; other clients return here while the clock keeps
                // running, so their remaining time drops below zero.
                if (!Singleton<CustomSteamClient>.Instance.isHost())
                {
                    return;
                }
                mBoomState = BoomState.BS_Dead;
                mUnitControl.setBoomStateFreeze(true);
                deadLogic();
            }
            
            if (!isDangerous)
            {
                initDangerousRender();
                isDangerous = true;
                EventCenter.Broadcast(EGameEvent.Boom_Dangerous);
            }

            if (!mBoomBodyAnim.enabled)
            {
                mBoomBodyAnim.enabled = true;
            }
            // The big timer bomb hides its remaining seconds during the warning phase.
            if (mPropsType == PropsType.PT_TimerBoomBig)
            {
                mBoomNumber.ShowQuestion();
            }
            else
            {
                mBoomNumber.ShowNumber(getLifeExistSecond(),2);
            }
        }
        protected override void deadLogic()
        {
            _timeClock += Time.deltaTime;
            base.deadLogic();
        }
        private void initDangerousRender()
        {
            // The first renderer found gets the new order and the rest order + 1, so they draw
            // above it.
            int order = Singleton<RenderOrderManager>.Instance.nextOrder(false);
            mSpriteRenderArr[0].sortingOrder = order;
            for (int i = 1; i < mSpriteRenderArr.Length; ++i)
            {
                mSpriteRenderArr[i].sortingOrder = order + 1;
            }
        }

        public float getLifeExistSecond()
        {
            // Seconds left before the blast, read by computer players to time danger.
            return mLife - _timeClock;
        }
        

        private void changeAnimatioSpeed()
        {
            if (mBoomState == BoomState.BS_PreBoom)
            {
                // The curve input is seconds since pre-boom began, 0 to mPreBoomTime, so with the
                // default keys speed rises from 1 to 4.
                mBoomBodyAnim.speed = mBoomBodyCurve.Evaluate(_timeClock - (mLife-mPreBoomTime));
                mBoomFireAnim.speed = mBoomFireCurve.Evaluate(_timeClock - (mLife-mPreBoomTime));
            }
        }


        public void ResetBoomTime(int lifeTime)
        {
            mBoomNumber.Reset();
            // Clamped to 1–10 whole seconds, replacing the scale-based life from Start; the
            // animator and first sprite restore the pre-warning look.
            if (lifeTime < 1)
            {
                lifeTime = 1;
            }

            if (lifeTime > 10)
            {
                lifeTime = 10;
            }

            mLife = lifeTime;
            _timeClock = 0;
            mBoomBodyAnim.enabled = false;
            mBoomBodyAnim.transform.GetComponent<SpriteRenderer>().sprite = mBoomSprites[0];
            mBoomState = BoomState.BS_Normal;

        }

    }
}
