/*
 * Bouncy mushroom prop that launches whatever it is told has hit it. ColliderObj plays the sound,
 * swaps between the two body sprites and reads the mushroom's own velocity. It then builds a push
 * from where the other object sits relative to a point below the mushroom's centre. For layer 10
 * the push goes to the object's UnitMoveCharacter as a throw; for any other layer it goes to the
 * object's UnitControl.
 */
using UnityEngine;

namespace FenteDor.Unit.Props
{
    public class MushRoom : PropsBase
    {
        [Tooltip("蘑菇中心点的偏移量")]
        [SerializeField]
        private float mCenterOffset = 5f;
        [Tooltip("蘑菇垂X轴的弹性")]
        [SerializeField]
        private float mRightEffect = 10f;
        [Tooltip("蘑菇的Y轴的弹性系数")]
        [SerializeField]
        private float mLeftEffect = 10f;
        [Tooltip("被碰撞给的基础X速度")]
        [SerializeField]
        private float mBaseXEffect = 10f;
        [Tooltip("被碰撞给的基础Y速度")]
        [SerializeField]
        private float mBaseYEffect = 10f;
        [Tooltip("X轴移动速度弹性系数")]
        [SerializeField]
        private float mSpeedXEffect = 10f;
        [Tooltip("Y轴移动速度弹性系数")]
        [SerializeField]
        private float mSpeedYEffect = 10f;

        Vector3 mSpeed;

        string fristAnimationName;
        Transform mBody;
        Transform mBody_1;

        protected override void Awake()
        {
            base.Awake();

            mBody = transform.Find("Render/body");
            mBody_1 = transform.Find("Render/body_1");
        }

        void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }

        public void ColliderObj(GameObject mushRoom, int layer)
        {
            // Objects whose UnitControl is being carried are not bounced.
            if (mushRoom.GetComponentInParent<UnitControl>().IsBeCatch)
                return;

            Animation();
            GetState();

            Vector2 dir = mushRoom.transform.position;
            // Offset from a point mCenterOffset below the mushroom to the other object.
            var centerPos = dir - new Vector2(gameObject.transform.position.x, gameObject.transform.position.y - mCenterOffset);
            // Each axis keeps the sign of the offset and grows with its size, plus a base amount
            // and the mushroom's own speed. With the defaults and a resting mushroom, offset (1,
            // 2) gives x = 1*10+10 = 20 and y = 2*10+10 = 30, while offset (-1, 2) gives x = -20.
            // mRightEffect scales x and mLeftEffect scales y.
            float xEnergy = centerPos.x < 0 ? -(-centerPos.x * mRightEffect + mBaseXEffect + mSpeedXEffect * Mathf.Abs(mSpeed.x)) : centerPos.x * mRightEffect + mBaseXEffect + mSpeedXEffect * Mathf.Abs(mSpeed.x);
            float yEnergy = centerPos.y < 0 ? -(-centerPos.y * mLeftEffect + mBaseYEffect + mSpeedYEffect * Mathf.Abs(mSpeed.y)) : centerPos.y * mLeftEffect + mBaseYEffect + mSpeedYEffect * Mathf.Abs(mSpeed.y);
            Vector2 energy = new Vector2(xEnergy, yEnergy);

            if (layer == GameDefine.layer_character)
            {
                mushRoom.GetComponentInParent<UnitMoveCharacter>().BeThrow(true);
                mushRoom.GetComponentInParent<UnitMoveCharacter>().SetBoomEffectSpeed(energy);
            }
            else
            {
                mushRoom.GetComponentInParent<UnitControl>().setBoomEffectSpeed(energy);
            }
        }

        /// <summary>
        /// When the mushroom itself is carried, the velocity of the carrying UnitMoveCharacter in
        /// its parents is used instead of its own.
        /// </summary>
        private void GetState()
        {
            if (transform.GetComponent<UnitMoveCommon>().IsBeCatch)
            {
                mSpeed = transform.GetComponentInParent<UnitMoveCharacter>().Velocity;
            }
            else
            {
                mSpeed = transform.GetComponent<UnitMoveCommon>().Velocity;
            }

        }

        /// <summary>
        /// Alternates the visible body between body and body_1 on each hit.
        /// </summary>
        private void Animation()
        {
            mUnitControl.playAudio(PropsAudioType.Snd_mushroom);

            if (!mBody.gameObject.activeSelf)
            {
                mBody.gameObject.SetActive(true);
                mBody_1.gameObject.SetActive(false);
            }
            else
            {
                mBody_1.gameObject.SetActive(true);
                mBody.gameObject.SetActive(false);
            }


        }
    }
}
