/*
 * Magnetic wall prop that, once thrown, shows flickering lightning, a field background and two
 * rays fired up and down. Bethrow and IsGround turn the effect on and off. After a throw, Update
 * waits mBeThrowDelayTime, then each frame swaps the lightning sprites, shows the background and
 * grows the rays toward the nearest obstacle in mRayCheckLayer. When the effect is turned off,
 * Update hides everything once and stops both ray detectors. Sorting orders are set one
 * end-of-frame after Start, relative to the render order manager's base order.
 */
namespace FenteDor.Unit.Props
{
    using UnityEngine;
    using PropsInfo = Level.ScriptableObjects.PropsInfo;
    using System.Collections.Generic;
    using FenteDor.Level;
    using System.Collections;

    /// <summary>
    /// 磁墙
    /// </summary>
    public class PropsWall : PropsBase
    {
        //闪电的spriteReder列表
        [SerializeField, Tooltip("闪电的spriteReder列表")]
        private SpriteRenderer[] flashSpriteRenders;

        //闪电资源组
        private Sprite[] flashSprites;
        //闪电特效换图时间
        [SerializeField, Tooltip("闪电特效换图时间")]
        private float mConstantTime = 0.1f;
        //计算闪电换图时间
        private float mTime;
        //是否播放闪电动画
        private bool mIsPlayFlashAnimation;
        //磁场
        private Animator mBGAnimatior;
        //闪电动画是否播放
        private bool mFlashPlayed;
        //射线的发射速度
        [SerializeField, Tooltip("射线的发射速度")]
        private float mRaySpeed = 10f;
        //射线的尾部
        private GameObject mRayUp;
        /// <summary>
        /// Each ray is scaled along its y axis to set its length; its first child carries the
        /// sprite.
        /// </summary>
        private GameObject mRayDown;
        //射线上下阻挡点
        private GameObject mUpColliderEffect;
        /// <summary>
        /// The hit effects show once a ray has reached its target length, and the no-hit effects
        /// show while it is still growing; Ray places both kinds at the ray end.
        /// </summary>
        private GameObject mDownColliderEffect;
        //射线上下未阻挡点
        private GameObject mUpNoColliderEffect;
        private GameObject mDownNoColliderEffect;
        //射线的检测层
        public LayerMask mRayCheckLayer;
        //射线的实际长度
        private float mUpRayScaleY = 1f;
        /// <summary>
        /// This holds the down ray's length as it grows, advanced by mRaySpeed in downRayAnimation;
        /// DestroyRay resets it, and the up length, to 1.
        /// </summary>
        private float mDownScaleY = 1f;
        //投出延时动画播放时间
        private float mBeThrowDelayTime = 0.1f;
        /// <summary>
        /// This counts the time since the effect was switched on and is reset to 0 during cleanup,
        /// so each throw waits the full delay again.
        /// </summary>
        private float mDelayTime;

        protected override void Awake()
        {
            base.Awake();
            // PlayFlashAnimation picks random indices 0 to 3 from this array, so the folder must
            // supply at least four sprites.
            flashSprites = Resources.LoadAll<Sprite>("Sprites/Wall/FlashEffectSprite");

            mBGAnimatior = transform.Find("Render/BG").GetComponent<Animator>();

            mRayUp = transform.Find("Render/ray1").gameObject;
            mRayDown = transform.Find("Render/ray2").gameObject;

            mUpColliderEffect = transform.Find("Render/UpColliderEffect").gameObject;
            mUpNoColliderEffect = transform.Find("Render/UpNoColliderEffect").gameObject;

            mDownNoColliderEffect = transform.Find("Render/DownNoColliderEffect").gameObject;
            mDownColliderEffect = transform.Find("Render/DownColliderEffect").gameObject;
        }

        private void Start()
        {
            StartCoroutine(waitFrame());
        }

        /// <summary>
        /// At the end of the first frame the body takes the base order; the first three lightning
        /// renderers go one above it, the background and the four end effects one below, and the
        /// ray sprites two below.
        /// </summary>
        IEnumerator waitFrame()
        {
            yield return new WaitForEndOfFrame();
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
            int sortOrder = transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder;
            for (int i = 0; i < 3; i++)
            {
                flashSpriteRenders[i].sortingOrder = sortOrder + 1;
            }
            transform.Find("Render/BG").GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 1;
            mRayUp.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 2;
            mRayDown.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 2;

            mUpColliderEffect.transform.GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 1;
            mUpNoColliderEffect.transform.GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 1;
            mDownColliderEffect.transform.GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 1;
            mDownNoColliderEffect.transform.GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 1;

        }
        protected override void Update()
        {
            base.Update();
            // Update and PlayFlashAnimation index flashSpriteRenders 0 to 3, so the serialized
            // array needs at least four entries.
            if (mIsPlayFlashAnimation)
            {
                mDelayTime += Time.deltaTime;
                mFlashPlayed = false;
                // Until more than mBeThrowDelayTime (0.1 s by default) has passed since the throw,
                // Update returns with nothing shown; the empty block is the path that continues.
                if (mDelayTime - mBeThrowDelayTime > 0)
                {

                }
                else
                    return;
                PlayFlashAnimation();
                PlayBGAnimation(true);
                // Clearing this flag lets the cleanup branch run once the next time the effect is
                // turned off.
                mFlashPlayed = false;
                Ray();
            }
            else
            {
                // Cleanup runs only once per off period; at startup both flags are false, so the
                // first frame hides all effects.
                if (mFlashPlayed)
                {
                    return;
                }
                DestroyRay();
                // Each pass hides one lightning renderer and resets the background and the delay;
                // the down detector is stopped on every pass and the up detector only on the last.
                for (int i = 0; i < 4; i++)
                {
                    flashSpriteRenders[i].gameObject.SetActive(false);
                    PlayBGAnimation(false);
                    mDelayTime = 0;
                    if (i == 3)
                    {
                        mRayUp.transform.Find("Fire").GetComponent<PropsWallDecetor>().StopRay();
                    }
                    mRayDown.transform.Find("Fire").GetComponent<PropsWallDecetor>().StopRay();
                    mFlashPlayed = true;
                }
            }
        }
        public void Bethrow()
        {
            // Turns the effect on; Update shows it after the throw delay.
            mIsPlayFlashAnimation = true;
        }
        public void IsGround()
        {
            // Turns the effect off; Update does the one-time cleanup on the next frame.
            mIsPlayFlashAnimation = false;
        }
        public bool IsPlay()
        {
            return mIsPlayFlashAnimation;
        }

        private void PlayFlashAnimation()
        {
            // The lightning changes sprites once mConstantTime has passed (0.1 s by default); each
            // of the four renderers then gets one of sprites 0 to 3, because the int overload of
            // Random.Range excludes its upper bound.
            mTime += Time.deltaTime;
            if (mTime > mConstantTime)
            {
                mTime = 0;
                for (int i = 0; i < 4; i++)
                {
                    int random = Random.Range(0, 4);
                    flashSpriteRenders[i].gameObject.SetActive(true);
                    flashSpriteRenders[i].sprite = flashSprites[random];
                }
            }
        }

        private void PlayBGAnimation(bool isPlay)
        {
            mBGAnimatior.gameObject.SetActive(isPlay);
        }

        #region 射线算法
        /// <summary>
        /// Both rays are cast with mRayCheckLayer, up to 50 units, into a one-slot buffer that the
        /// down cast reuses. A hit turns its distance into a target y scale, distance / 0.32 ×
        /// localScale.x: a 1.6-unit gap at scale 1 gives 5. That target is passed to the growth
        /// method.
        /// </summary>
        private void Ray()
        {
            mRayUp.gameObject.SetActive(true);
            mRayDown.gameObject.SetActive(true);
            Vector2 v = new Vector2(mRayUp.transform.position.x, mRayUp.transform.position.y);
            ContactFilter2D filter = new ContactFilter2D();
            filter.SetLayerMask(mRayCheckLayer);
            RaycastHit2D[] result = new RaycastHit2D[1];
            int hitResult = Physics2D.Raycast(v, Vector2.up * 20, filter, result, 50);
            float needUpRayScale = 0;
            float needDownRayScale = 0;
            float upDistance = 0;
            float downDistance = 0;
            /// 上面射线
            if (hitResult > 0)
            {
                float distance = Vector2.Distance(v, result[0].point);
                upDistance = distance;
                //magic number 碰撞体的高度 1f/0.32f=3.125 放大
                float needScale1 = (distance / 0.32f) * (transform.localScale.x);
                upRayAnimation(needScale1);
                needUpRayScale = needScale1;
            }
            else
            {
                // On an upward miss the length depends on the wall's height; both branches use 2 ×
                // (10 − y), so y = 2 gives 16. The end effects keep their previous visibility.
                if (transform.position.y > 0)
                {
                    mRayUp.transform.localScale = new Vector3(1, (10 - transform.position.y) / 20 * 40, 1);
                }
                else
                {
                    mRayUp.transform.localScale = new Vector3(1, (10 - transform.position.y) / 20 * 40, 1);
                }
            }
            //修改射线终点的特效
            Vector3 pos = mRayUp.transform.position;
            // The end effect sits upDistance above the ray origin, less 0.1; on a miss upDistance
            // is 0, so it sits 0.1 below the origin.
            mUpColliderEffect.transform.position = new Vector3(pos.x, pos.y - 0.1f + upDistance, pos.z);
            mUpNoColliderEffect.transform.position = new Vector3(pos.x, pos.y - 0.1f + upDistance, pos.z);
            /// 下面射线
            Vector2 v1 = new Vector2(mRayDown.transform.position.x, mRayDown.transform.position.y);
            int result1 = Physics2D.Raycast(v1, Vector2.down * 20, filter, result, 50);
            if (result1 > 0)
            {
                float distance = Vector2.Distance(v1, result[0].point);
                downDistance = distance;
                float needScale2 = (distance / 0.32f) * transform.localScale.x;
                downRayAnimation(needScale2);
                needDownRayScale = needScale2;
            }
            else
            {
                // On a downward miss the ray takes a fixed y scale of 15, and the end effects keep
                // their previous visibility.
                mRayDown.transform.localScale = new Vector3(1, 15, 1);
            }
            //修改射线终点的特效
            Vector3 pos1 = mRayDown.transform.position;
            // This mirrors the up ray: the effect sits downDistance below the ray origin, plus
            // 0.1.
            mDownNoColliderEffect.transform.position = new Vector3(pos1.x, pos1.y + 0.1f - downDistance / 1, pos1.z);
            mDownColliderEffect.transform.position = new Vector3(pos1.x, pos1.y + 0.1f - downDistance / 1, pos1.z);
        }
        /// <summary>
        /// Hides both rays and all four end effects, and resets the growth lengths to 1 so the next
        /// throw grows the rays again from a short start.
        /// </summary>
        private void DestroyRay()
        {
            mRayUp.gameObject.SetActive(false);
            mRayDown.gameObject.SetActive(false);
            mRayUp.transform.localScale = new Vector3(1, 15, 1);
            mRayDown.transform.localScale = new Vector3(1, 15, 1);
            mUpRayScaleY = 1;
            mDownScaleY = 1;
            mDownColliderEffect.gameObject.SetActive(false);
            mDownNoColliderEffect.gameObject.SetActive(false);
            mUpColliderEffect.gameObject.SetActive(false);
            mUpNoColliderEffect.gameObject.SetActive(false);
        }
        /// <summary>
        /// The ray grows by mRaySpeed each call, which is once per frame and not scaled by
        /// deltaTime; a shorter target snaps at once. With length 1, target 25 and speed 10, the
        /// ray becomes 11, then 21, then 25 on later frames. The no-hit effect shows while length +
        /// 1 &lt; target, so the hit effect first appears on the frame after the ray reaches 25.
        /// </summary>
        private void upRayAnimation(float upScale)
        {
            if (mUpRayScaleY + 1 < upScale)
            {
                mUpColliderEffect.gameObject.SetActive(false);
                mUpNoColliderEffect.gameObject.SetActive(true);
            }
            else
            {
                mUpColliderEffect.gameObject.SetActive(true);
                mUpNoColliderEffect.gameObject.SetActive(false);
            }
            if (upScale <= mUpRayScaleY)
            {
                mRayUp.transform.localScale = new Vector3(1, upScale, 1);
                return;
            }
            mUpRayScaleY += mRaySpeed;
            mUpRayScaleY = mUpRayScaleY > upScale ? upScale : mUpRayScaleY;
            mRayUp.transform.localScale = new Vector3(1, mUpRayScaleY, 1);
        }
        private void downRayAnimation(float downScale)
        {
            // A zero target skips the effect toggle and the snap: the length grows by mRaySpeed
            // and is then clamped down to 0, so the ray gets y scale 0.
            if (downScale != 0)
            {
                if (mDownScaleY + 1 < downScale)
                {
                    mDownColliderEffect.gameObject.SetActive(false);
                    mDownNoColliderEffect.gameObject.SetActive(true);
                }
                else
                {
                    mDownColliderEffect.gameObject.SetActive(true);
                    mDownNoColliderEffect.gameObject.SetActive(false);
                }
                if (downScale <= mDownScaleY)
                {
                    mRayDown.transform.localScale = new Vector3(1, downScale, 1);
                    return;
                }
            }
            mDownScaleY += mRaySpeed;
            mDownScaleY = mDownScaleY > downScale ? downScale : mDownScaleY;
            mRayDown.transform.localScale = new Vector3(1, mDownScaleY, 1);
        }
        #endregion

    }

}
