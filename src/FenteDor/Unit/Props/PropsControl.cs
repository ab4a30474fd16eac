/*
 * Remote controller prop that drives the control bombs listed in PropsInSceneDatabase. BeThrow
 * sets each such bomb that is not dead to BS_PreBoom. On the first throw after a carry, it also
 * plays the controller sound and the camera wave at mAnimationPoint. While the controller is
 * carried, Update clears the first-throw flag and every mFlashTime seconds sends a flash toward
 * each control bomb.
 */
using UnityEngine;
using System.Collections.Generic;
using FenteDor.Unit.Boom;

using FenteDor;

namespace FenteDor.Unit.Props
{
    public class PropsControl : PropsBase
    {
        //发送间隔
        [SerializeField]
        [Tooltip("每隔多少秒发送一次")]
        private float mFlashTime = 2;

        private bool mIsFristBeThrow;

        //闪光点
        public Transform mAnimationPoint;

        private float mTime;

        private List<BoomControl> boomList = new List<BoomControl>();

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }

        protected override void Update()
        {
            base.Update();
            // Being carried again re-arms the sound and wave for the next BeThrow.
            if (mUnitControl.IsBeCatch && mIsFristBeThrow)
            {
                mIsFristBeThrow = false;
            }
            if (mUnitControl.IsBeCatch)
            {
                flashAnimation();
            }
        }

        public void BeThrow()
        {
            // Null entries are skipped; every non-null entry must have a PropsBase.
            List<GameObject> mList = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
            for (int i = 0; i < mList.Count; i++)
            {
                if (mList[i] == null)
                {
                    continue;
                }
                PropsBase mProps = mList[i].transform.GetComponent<PropsBase>();
                if (mProps.getCurType() == Level.PropsType.PT_ContorlBoom)
                {
                    if(mProps.transform.GetComponent<BoomControl>().boomState != Boom.Boom.BoomState.BS_Dead)
                    {
                        mProps.transform.GetComponent<BoomControl>().boomState = Boom.Boom.BoomState.BS_PreBoom;
                    }
                }
            }

            // mIsFristBeThrow keeps repeated BeThrow calls without a carry in between from
            // replaying the sound and wave.
            if (!mIsFristBeThrow)
            {
                mUnitControl.playAudio(PropsAudioType.Snd_controller);

                waveAnimation();
                mIsFristBeThrow = true;
            }
        }

        private void waveAnimation()
        {
            Vector2 pos;
            pos = new Vector2(mAnimationPoint.position.x, mAnimationPoint.position.y);
            Camera.main.transform.GetComponent<ControllerWave>().PlayAnimation(pos);
        }

        private void flashAnimation()
        {
            // mTime grows only while carried and restarts at 0 after each round. With mFlashTime
            // at 2, a round fires on the first frame past 2 seconds, and the partial time is kept
            // when the carry ends.
            mTime += Time.deltaTime;

            if (mTime - mFlashTime > 0)
            {

                mTime = 0;

                List<GameObject> mList = MonoSingleton<PropsInSceneDatabase>.Instance.getPropsList();
                for (int i = 0; i < mList.Count; i++)
                {
                    if (mList[i] == null)
                    {
                        continue;
                    }
                    PropsBase mProps = mList[i].transform.GetComponent<PropsBase>();
                    if (mProps.getCurType() == Level.PropsType.PT_ContorlBoom)
                    {

                        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefab/Props/FlashPrefab")) as GameObject;

                        obj.transform.position = mAnimationPoint.position;

                        Vector3 mPos = obj.transform.position;
                        Vector3 mDir = (mProps.transform.Find("Point").transform.position - mPos).normalized;
                        // Turns the flash so its up axis points at the bomb's Point child.
                        // PropsFlashMove then gets the bomb's transform as its target.
                        obj.transform.up = mDir;

                        obj.AddComponent<PropsFlashMove>().TargetPos = mProps.transform;
                    }
                }
            }
        }
    }
}
