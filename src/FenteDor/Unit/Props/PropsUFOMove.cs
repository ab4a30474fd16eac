/*
 * Movement for the saucer prop. Gravity can be swapped between the inspector value and 20, and
 * impulses are ignored while the prop reports IsPlay.
 */
using UnityEngine;
using FenteDor.Level;

namespace FenteDor.Unit.Props
{
    public class PropsUFOMove : UnitMoveCommon
    {
        //引用道具
        private PropsUFO mUFO;
        //改变重力
        [SerializeField, Tooltip("改变的重力值")]
        private float mGrivity = 20;

        protected override void Awake()
        {
            base.Awake();
            mUFO = transform.GetComponent<PropsUFO>();
        }

        /// <summary>
        /// 改变重力
        /// </summary>
        public void ChangeGrivity(bool isChange)
        {
            if (isChange == true)
            {
                grivity = mGrivity;
            }
            else
            {
                // False restores 20. With the default mGrivity of 20, both branches give the same
                // gravity until the inspector value changes.
                grivity = 20;
            }
        }

        public override void SetBoomEffectSpeed(Vector2 speed)
        {
            if (mUFO.IsPlay())
                return;
            base.SetBoomEffectSpeed(speed);
        }
    }
}
