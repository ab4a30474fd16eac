/*
 * Gateway prop that sets its body sort order at start and keeps a list of the player controls it
 * currently counts as inside. SavePlayerList adds a control once or removes it, and
 * PlayerIsEnterGate reports whether a given control is in that list.
 */
using FenteDor.Unit;
using UnityEngine;
using System.Collections.Generic;

namespace FenteDor.Unit.Props
{
    public class PropsGateWay : PropsBase
    {
        public enum Pos
        {
            Left,
            Right
        }

        public Pos mPos = Pos.Left;

        public List<PropsGateWay> propsGateWatList = new List<PropsGateWay>();

        private Vector3 mLastFramePos;

        [HideInInspector]
        public List<GameObject> mMoveInList = new List<GameObject>();

        private List<UnitControl> mPlayerList = new List<UnitControl>();

        private void Start()
        {
            transform.Find("Render/body").GetComponent<SpriteRenderer>().sortingOrder = Singleton<RenderOrderManager>.Instance.getBaseOrder();
        }
        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// isSave true adds the control if it is absent, and false removes it if it is present, so
        /// repeated calls in either direction change nothing.
        /// </summary>
        public void SavePlayerList(UnitControl playerId, bool isSave) 
        {
            if (isSave)
            {
                if (!mPlayerList.Contains(playerId))
                {
                    mPlayerList.Add(playerId);
                }
            }
            else
            {
                if (mPlayerList.Contains(playerId))
                {
                    mPlayerList.Remove(playerId);
                }
            }
        }

        public bool PlayerIsEnterGate(UnitControl selfId) 
        {
            if (mPlayerList.Contains(selfId))
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
    }
}
