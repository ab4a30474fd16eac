/*
 * Fan prop that holds the values its detector reads: the new gravity, a threshold and a fixed
 * speed limit of 40. Awake caches the body and spinning-fan animators. On Start it calls
 * initialise, which PropsBase leaves empty, sets both body sprites to sorting order 1 and gives
 * the fan sprite the fixed order 5010.
 */
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class PropsFan : PropsBase
    {
        private Animator mBodyAnimator;
        private Animator mFanAnimator;

        [SerializeField]
        [Tooltip("改变重力的阈值")]
        float mThereShold = 20f;
        [SerializeField]
        [Tooltip("改变的重力")]
        float mNewGravity = 65f;

        public float GetChangeGriavity()
        {
            return mNewGravity;
        }
        public float GetTHereShold()
        {
            return mThereShold;
        }
        public float GetSpeedLimt()
        {
            return 40f;
        }

        protected override void Awake()
        {
            base.Awake();
            mBodyAnimator = transform.Find("Render/body").GetComponent<Animator>();
            mFanAnimator = transform.Find("Render/body/fan").GetComponent<Animator>();
        }

        void Start()
        {
            initialise();
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = 1;
            transform.Find("Render/body_light").GetComponent<SpriteRenderer>().sortingOrder = 1;
            mFanAnimator.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 5010;
        }
    }
}
