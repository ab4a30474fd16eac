/*
 * A timed bomb that overrides preBoomLogic. Each frame in BS_PreBoom, the fuse-line animation is
 * stopped on a red sprite frame. On the host it also counts mClockTime up to mPerWarmTime seconds
 * and then detonates through deadLogic. The first host frame in pre-boom also enables the body
 * animation and broadcasts Boom_Dangerous once.
 */
using UnityEngine;
using FenteDor.Unit.Boom;
using FenteDor.Unit;
using FenteDor.Net;

namespace FenteDor.Unit.Boom
{
    /// <summary>
    /// 定时炸弹
    /// </summary>
    ///
    [System.Serializable]
    public class BoomControl : Boom
    {
        [SerializeField]
        [Tooltip("定时炸弹预热时间")]
        float mPerWarmTime = 3;

        [SerializeField]
        [Tooltip("boom本体 动画曲线")]
        AnimationCurve mBoomBodyCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 3));

        Sprite[] spriters;

        [HideInInspector]
        public bool mIsDangerous = false;
        Animator mBoomBodyAnim;
   
        GameObject mLineObj;
        float mClockTime;
        protected override void Awake()
        {
            base.Awake();

            mBoomBodyAnim = transform.Find("Render/body").GetComponent<Animator>();
            mLineObj = transform.Find("Render/animation").gameObject;
            spriters = Resources.LoadAll<Sprite>("Sprites/ContorlBoom/ControlBoomLineRed");
        }
        protected override void Update()
        {
            base.Update();
        }
        protected override void preBoomLogic()
        {
            mLineObj.transform.GetComponent<Animator>().enabled = false;
            if (mLineObj.transform.GetComponent<SpriteRenderer>().sprite == null)
            {
                mLineObj.transform.GetComponent<SpriteRenderer>().sprite = spriters[0];
            }
            else
            {
                string name = mLineObj.transform.GetComponent<SpriteRenderer>().sprite.name;
                // Uses the last character of the current sprite name as the frame index: a name
                // ending in 3 selects spriters[3].
                string result = name.Substring(name.Length - 1, 1);
                int uu = int.Parse(result);
                mLineObj.transform.GetComponent<SpriteRenderer>().sprite = spriters[uu];
            }
           

            // Other peers still update the fuse sprite above but never advance the timer.
            if (!FenteDor.Net.CustomSteamClient.Instance.isHost())
            {
                return;
            }
          
            // With the default 3 s warm-up at 60 fps, detonation comes after about 180 frames.
            mClockTime += Time.deltaTime;
            if (mClockTime >= mPerWarmTime)
            {
                mBoomState = BoomState.BS_Dead;
                mUnitControl.setBoomStateFreeze(true);
                deadLogic();
            }
            // The rest of this call still runs after deadLogic, because Destroy takes effect only
            // at the end of the frame.
            if (!mIsDangerous)
            {
                mBoomBodyAnim.enabled = true;

                mIsDangerous = true;

                initDangerousRender();
                EventCenter.Broadcast(EGameEvent.Boom_Dangerous);
            }
        }
        protected override void normalStateLogic()
        {
            base.normalStateLogic();



        }

        private void initDangerousRender()
        {
        }




        /// <summary>
        /// Only while in BS_PreBoom, sets the body animation speed from mBoomBodyCurve at the
        /// elapsed fuse time.
        /// </summary>
        void changeAnimatioSpeed()
        {
            if (mBoomState == BoomState.BS_PreBoom)
            {
                mBoomBodyAnim.speed = mBoomBodyCurve.Evaluate(mClockTime);
            }
        }
    }
}
