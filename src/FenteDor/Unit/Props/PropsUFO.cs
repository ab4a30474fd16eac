/*
 * UFO prop that flies with a flame beam after it has been released. Each frame, Update reads the
 * catch state from UnitControl and the stuck and ground states from PropsUFOMove, and switches a
 * playing mode on or off. That mode flips gravity through ChangeGrivity, toggles the animator's
 * idle flag, and shows or hides the bottom part and the flame. While playing, Fire raycasts
 * straight down and stretches the flame to reach the first hit.
 */
namespace FenteDor.Unit.Props
{
    using UnityEngine;
    using PropsInfo = Level.ScriptableObjects.PropsInfo;
    using FenteDor.Level;

    /// <summary>
    /// 飞碟移动
    /// </summary>
    public class PropsUFO : PropsBase
    {
        private Animator mBodyAnimator;
        private GameObject mBottomBody;
        private GameObject mFireBody;
        private bool mIsPlay;
        private PropsUFOMove mUnitMoveCommon;
        //匹配起始点
        public Transform mFixPos;
        private LayerMask mFireLayerMask = (1 << GameDefine.layer_obstacle) | (1 << GameDefine.layer_oneWay) | (1 << 13);
        public float mGrivity = 20.0f;
        /// <summary>
        /// This is set only while the UFO is caught or stuck, and it is the only thing that lets
        /// flight start again later.
        /// </summary>
        private bool isBecatch;

        protected override void Awake()
        {
            base.Awake();
            mBodyAnimator = transform.Find("Render/body").GetComponent<Animator>();
            mBottomBody = mBodyAnimator.transform.Find("Bottom").gameObject;
            mFireBody = transform.Find("Render/Fire").gameObject;
            mUnitMoveCommon = transform.GetComponent<PropsUFOMove>();
        }

        private void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
            int sortOrder = transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder;
            mBottomBody.GetComponent<SpriteRenderer>().sortingOrder = sortOrder + 1;
            mFireBody.transform.Find("FireAnimation").GetComponent<SpriteRenderer>().sortingOrder = sortOrder - 1;
        }
        protected override void Update()
        {
            base.Update();
            // Being caught or stuck always cuts flight and silences the UFO, and this takes
            // priority over the ground check below.
            if (mUnitControl.IsBeCatch || mUnitMoveCommon.IsStuck)
            {
                mUnitControl.stopAudio();
                AnimationPlay(false);
                isBecatch = true;
                return;
            }
            // Landing stops flight but leaves isBecatch false, so the UFO stays grounded until it
            // is caught or stuck and then becomes airborne again.
            if (mUnitMoveCommon.IsGround && mIsPlay)
            {
                mUnitControl.stopAudio();
                AnimationPlay(false);
                return;
            }
            // Flight resumes on the first airborne, non-playing frame after a catch or stuck; for
            // example, caught, then thrown, then in the air leads to the sound and
            // AnimationPlay(true).
            if (isBecatch && !mUnitMoveCommon.IsGround && !mIsPlay)
            {
                mUnitControl.playAudio(PropsAudioType.Snd_feidie);
                isBecatch = false;
                AnimationPlay(true);
            }
            if (mIsPlay)
            {
                Fire();
            }
        }

        private void AnimationPlay(bool isPlay)
        {
            //重力设置相反
            mUnitMoveCommon.ChangeGrivity(isPlay);
            mBodyAnimator.SetBool("isIdle", !isPlay);
            mBottomBody.gameObject.SetActive(isPlay);
            mFireBody.gameObject.SetActive(isPlay);
            mIsPlay = isPlay;
        }

        /// <summary>
        /// 使飞碟火焰长度匹配
        /// </summary>
        private void Fire()
        {
            Vector2 v = new Vector2(transform.position.x, transform.position.y);
            ContactFilter2D filter = new ContactFilter2D();
            filter.SetLayerMask(mFireLayerMask);
            RaycastHit2D[] result = new RaycastHit2D[1];
            // Only layers 8, 9 and 13 are tested, and only the first hit within 100 units is kept
            // in the one-slot buffer; with no hit, the flame keeps its last size.
            int hitResult = Physics2D.Raycast(v, Vector2.down * 10, filter, result, 100);
            if (hitResult > 0)
            {
                //火焰视效长度修改
                float distance = Vector2.Distance(v, result[0].point);
                Vector3 pos = mFixPos.localPosition;
                // The flame is centred halfway down the gap and scaled to its length; for example,
                // a hit 3 units below lowers it by 1.5 from mFixPos and sets its y scale to 50.
                pos.y -= distance / 2f;
                mFireBody.transform.localPosition = pos;
                mFireBody.transform.localScale = new Vector3(1, distance / 0.06f, 1);
            }
        }

        /// <summary>
        /// Tells callers whether the UFO is currently in flight mode.
        /// </summary>
        public bool IsPlay()
        {
            return mIsPlay;
        }
    }
}
