/*
 * Pulls other items toward this one. Detectors report items through AddCommon, which keeps a list.
 * Each Update puts every listed item into a magic state with a pull of length 15 from the item
 * toward the magnet. ChangeState returns three boom types to their normal boom state. Accessors
 * expose the Magnets child and a PropsRoot that is looked up in the scene when first needed.
 */
using FenteDor;
using FenteDor.Unit;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenteDor.Unit.Props
{
    public class PropsMagnet : PropsBase
    {
        private Transform mMagnets;
        private Transform mPropsRoot;
        private List<UnitMoveCommon> mColliderList = new List<UnitMoveCommon>();

        protected override void Awake()
        {
            base.Awake();
            mMagnets = this.transform.Find("Magnets");
        }


        void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }


        protected override void Update()
        {
            base.Update();
            // Null entries, such as destroyed items, are skipped but stay in the list.
            for (int i = 0; i < mColliderList.Count; i++)
            {
                if (mColliderList[i] == null)
                {
                    continue;
                }
                // Magnet at (0,0) and item at (3,4): (-3,-4) normalized is (-0.6,-0.8), and times
                // 15 gives (-9,-12).
                Vector2 dir = (Vector2)(transform.position - mColliderList[i].transform.position).normalized * 15;
                mColliderList[i].GetComponent<UnitMoveCommon>().setMagicState(true, dir);
            }
        }


        public Transform MagnetHolder()
        {
            return mMagnets;
        }



        public Transform PropsRoot()
        {
            if (mPropsRoot == null)
            {
                // Found by name on the first call, then cached.
                mPropsRoot = GameObject.Find("PropsRoot").transform;
            }
            return mPropsRoot;
        }


        /// <summary>
        /// 添加信息
        /// </summary>
        public void AddCommon(PropsMagnetDetector.MagnetDectorType type, UnitMoveCommon common)
        {
            // A Magnet-type report removes the item. Any other type appends it only if it is
            // not already listed, so an item reported twice appears once.
            if (type == PropsMagnetDetector.MagnetDectorType.Magnet)
            {
                if (mColliderList.Contains(common))
                {
                    mColliderList.Remove(common);
                }
            }
            else if (!mColliderList.Contains(common))
            {
                mColliderList.Add(common);
            }
        }

        /// <summary>
        /// 变成普通爆炸  释放时逻辑
        /// </summary>
        public void ChangeState(UnitMoveCommon mm)
        {
            // Only the three boom types below are set to BS_Normal; other types are left alone.
            switch (mm.GetComponent<PropsBase>().getCurType())
            {
                case Level.PropsType.PT_TouchBoom:
                case Level.PropsType.PT_SmallNuclearBoom:
                case Level.PropsType.PT_BigNuclearBoom:
                    mm.GetComponent<Boom.Boom>().boomState = Boom.Boom.BoomState.BS_Normal;
                    break;
            }

        }
    }


}
