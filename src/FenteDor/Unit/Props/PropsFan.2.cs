/*
 * Fan prop that exposes two tuning values through getters: how much it changes gravity, and the
 * cap on other props' Y speed in its wind.
 */
using FenteDor.Net;
using FenteDor.Unit.Boom;
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsFan :PropsBase
    {
        private Animator mBodyAnimator;
        private Animator mFanAnimator;

        [SerializeField, Tooltip("改变重力的大小")]
        private float mChangeGrityavity = 20;

        [SerializeField, Tooltip("其他道具在风里的Y速度上限")]
        private float mSpeedLimt = 15;

        protected override void Awake()
        {
            base.Awake();
            mBodyAnimator = transform.Find("Render/body").GetComponent<Animator>();
            mFanAnimator = transform.Find("Render/body/fan").GetComponent<Animator>();
        }
        private void Start()
        {
            mBodyAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
            // The spinning fan sprite gets the fixed order 5010, while the body uses the manager's
            // base order.
            mFanAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 5010;
        }

        public float GetChangeGriavity() {
            return mChangeGrityavity;
        }

        public float GetSpeedLimt()
        {
            return mSpeedLimt;
        }


    }
}
