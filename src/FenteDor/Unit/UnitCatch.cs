/*
 * Grabbing logic for a unit. The trigger callbacks keep mCacheTriggers filled with nearby units,
 * keyed by SelfID. CheckValidPickProp scans that cache for the nearest unit that can be caught and
 * shows the pick icon when isLocal is true. Events registered in Start remove a destroyed item's
 * key from the cache and release the held prop when another owner takes it. Start must run first,
 * because the callbacks ignore input until _mesk is built there.
 */
namespace FenteDor.Unit
{
    using UnityEngine;
    using System.Collections.Generic;
    using FenteDor.Unit.Character;
    using FenteDor.Net;
    using FenteDor.Unit.Props;
    using FenteDor.Level;

    /// <summary>
    /// 抓取功能
    /// </summary>
    public class UnitCatch : MonoBehaviour
    {
        [SerializeField, Tooltip("玩家的碰撞层")]
        protected LayerMask maskTarget_Char = (1 << GameDefine.layer_character);//玩家的碰撞层
        [SerializeField, Tooltip("炸弹的碰撞层")]
        protected LayerMask maskTarget_Boom = ((1 << GameDefine.layer_boom) | (1 << GameDefine.layer_boomKing));//炸弹的碰撞层
        [Tooltip("放置 抓取对像的位置")]
        protected Transform mCatchPos;
        /// <summary>
        /// Keyed by SelfID; EventBoomDestroy removes entries using the ID carried by the event.
        /// </summary>
        protected Dictionary<int, UnitControl> mCacheTriggers = new Dictionary<int, UnitControl>();//存储所有触发到的物体
        // 碰撞层
        protected int _mesk;
        protected bool _isCatch;//是否已经抓住物体
        //是否被传送门吸过 吸过就不能再吸了
        private bool mBeGateWay;
        // 长按键去捡物体
        protected bool mPickDown;
        protected bool mPickUp;
        //清除注视物品 防止进入传送门后切换为飞行状态清除持有对象
        protected bool mRemoveCatchByPickDown;
        protected UnitControl mSelfUnit;
        protected GameObject mCatchProp;//所拥有的道具
        protected Transform mCatchPropParent;//抓取的炸弹父物体
        protected UnitControl closestProp;
        protected bool isInputPick;
        /// <summary>
        /// This object's instance ID, used as the sender in animation broadcasts and compared with
        /// the new owner in EventPickRob.
        /// </summary>
        protected int mID;//ID使用于动画驱动 INT型使用更高效
        protected CharacterPickIcon mPickIcon;
        /// <summary>
        /// Set only by AddEvent, so OnDestroy unregisters only if Start has run.
        /// </summary>
        protected bool mRegisterEvent;//防止报空
        /// <summary>
        /// Every assignment broadcasts the pick-animation change with mID, even if the value is the
        /// same.
        /// </summary>
        public bool IsCatch
        {
            get
            {
                return _isCatch;
            }
            set
            {
                _isCatch = value;
                EventCenter.Broadcast(EGameEvent.Character_AnimChangePick, mID, IsCatch);
            }
        }
        public bool BeGateWay
        {
            get
            {
                return mBeGateWay;
            }
            set
            {
                mBeGateWay = value;
            }
        }
        /// <summary>
        /// 炸弹碰撞获取触发
        /// </summary>
        /// <param name="unit"></param>
        public void characterPickDetectIn(UnitControl unit)
        {
            // _mesk is 0 until Start combines the masks; if both serialized masks are set to
            // nothing, detection stays off for good.
            if (_mesk == 0)
            {
                return;
            }
            if (unit.SelfID == mSelfUnit.SelfID)
            {
                return;
            }
            // The unit itself is never cached, and a duplicate enter is ignored.
            if (!mCacheTriggers.ContainsKey(unit.SelfID))
            {
                mCacheTriggers.Add(unit.SelfID, unit);
            }
        }

        /// <summary>
        /// 对像离开触发
        /// </summary>
        /// <param name="unit"></param>
        public void characterPickDetectOut(UnitControl unit)
        {
            if (_mesk == 0)
            {
                return;
            }
            if (mCacheTriggers.ContainsKey(unit.SelfID))
            {
                mCacheTriggers.Remove(unit.SelfID);
            }
        }
        public void pickKeySync(bool up, bool down)
        {
            // The flags are ORed in, so a later false does not clear an earlier true.
            mPickUp |= up;
            mPickDown |= down;
        }
        public bool keyUpCanPick()
        {
            return !mRemoveCatchByPickDown;
        }
        protected virtual void Awake()
        {
            mCatchPos = transform.Find("Catch");

            // The icon is a separate scene object, not a child, so OnDestroy destroys it
            // explicitly.
            mPickIcon = Instantiate(Resources.Load("Prefab/Character/PickIcon") as GameObject).GetComponent<CharacterPickIcon>();
            mPickIcon.gameObject.SetActive(false);
        }
        protected virtual void Start()
        {
            _mesk = maskTarget_Char | maskTarget_Boom;
            mID = this.gameObject.GetInstanceID();
            mSelfUnit = GetComponent<UnitControl>();
            AddEvent();
        }
        /// <summary>
        /// 遍历周围可以抓取的对像
        /// </summary>
        protected void CheckValidPickProp()
        {
            // A unit that already holds something, or that has nothing nearby, gets no candidate.
            if (IsCatch)
            {
                //拥有道具 什么都不做
                closestProp = null;
                return;
            }
            else if (mCacheTriggers.Count == 0)
            {
                //如果没有 id 也设置为null
                closestProp = null;
                return;
            }
            // closestId starts at 0 and changes only when an entry qualifies; distances of 10000
            // or more are never chosen.
            float closestDis = 10000f;
            int closestId = 0;
            foreach (int id in mCacheTriggers.Keys)
            {
                var prop = mCacheTriggers[id];
                // This skips destroyed entries, pre-warming units, units in magic state, players
                // inside a level gate, and anything marked as not catchable.
                if (prop == null
                    || prop.IsPreWarm
                    || prop.mUnitMovebase.IsMagicState)
                {
                    continue;
                }
                if (prop.itemType == ItemType.Player)
                {
                    if (prop.isInLevelGate())
                    {
                        continue;
                    }
                }
                if (!prop.canBeCatch)
                {
                    continue;
                }
                // A gateway prop is skipped if this unit has entered it or is itself being held.
                if (prop.itemType == ItemType.Props && prop.GetComponent<PropsBase>().getCurType() == PropsType.PT_GateWay && (prop.GetComponent<PropsGateWay>().PlayerIsEnterGate(mSelfUnit) || mSelfUnit.IsBeCatch))
                {
                    continue;
                }
                // After a gateway pull, players carrying a gateway in their children are skipped.
                if (prop.itemType == ItemType.Player && BeGateWay)
                {
                    if (prop.transform.GetComponentInChildren<PropsGateWay>() != null)
                    {
                        continue;
                    }
                }
                // While this unit is held, the unit holding it is never chosen.
                if (mSelfUnit.mUnitMovebase.IsBeCatch && mSelfUnit.CatchParentObj != null && mCacheTriggers[id].gameObject.GetInstanceID() == mSelfUnit.CatchParentObj.GetInstanceID())
                {
                    continue;
                }
                float distance = Vector3.Distance(mCacheTriggers[id].transform.position, transform.position);
                // The comparison is strict, so when two entries are the same distance away the
                // first one enumerated wins.
                if (distance < closestDis)
                {
                    closestId = id;
                    closestDis = distance;
                }
            }
            closestProp = null;//自己的数组没有找到
            // If nothing qualified, the lookup uses key 0, which gives null unless a cached unit
            // has SelfID 0; the icon is shown only for the local player and only when the
            // candidate differs from the held prop.
            if (mCacheTriggers.TryGetValue(closestId, out closestProp) && isLocal() && mCatchProp != closestProp)//最近的物体和玩家的持有物体不一样
            {
                mPickIcon.gameObject.SetActive(true);
            }
        }
        public void Pick()
        {
            isInputPick = true;
        }
        public GameObject GetCatchProp()
        {
            return mCatchProp;
        }
        /// <summary>
        /// Drops the held prop through the IsCatch setter, which also broadcasts the animation
        /// change.
        /// </summary>
        public void clearCatchState()
        {
            IsCatch = false;
            mCatchProp = null;
        }

        protected virtual bool isLocal()
        {
            return false;
        }
        void OnDestroy()
        {
            if (mPickIcon != null)
            {
                GameObject.Destroy(mPickIcon.gameObject);
            }
            RemoveEvent();
        }
        protected virtual void AddEvent()
        {
            EventCenter.AddListener<int>(EGameEvent.Boom_destroyClearCatchState, EventBoomDestroy);
            EventCenter.AddListener<int, int>(EGameEvent.Pick_Rob, EventPickRob);
            mRegisterEvent = true;
        }

        protected virtual void RemoveEvent()
        {
            if (!mRegisterEvent)
            {
                return;
            }
            EventCenter.RemoveListener<int>(EGameEvent.Boom_destroyClearCatchState, EventBoomDestroy);
            EventCenter.RemoveListener<int, int>(EGameEvent.Pick_Rob, EventPickRob);
        }

        /// <summary>
        /// Triggered by the clear-catch broadcast, such as the one sent when a shield breaks; the
        /// ID is matched against the SelfID keys.
        /// </summary>
        void EventBoomDestroy(int id)
        {
            if (mCacheTriggers.ContainsKey(id))
            {
                mCacheTriggers.Remove(id);
            }
        }

        /// <summary>
        /// This does nothing if no prop is held, if the new owner is this object, or if a different
        /// prop was taken; otherwise it releases the held prop's catch state and clears this unit's
        /// hold.
        /// </summary>
        void EventPickRob(int propID, int newOwerID)
        {
            if (mCatchProp == null)
            {
                return;
            }
            if (newOwerID == this.gameObject.GetInstanceID())
            {
                return;
            }
            if (propID != mCatchProp.GetInstanceID())
            {
                return;
            }
            UnitControl unitControl = mCatchProp.GetComponent<UnitControl>();
            unitControl.SetCatch(false, null, null);
            IsCatch = false;
            mCatchProp = null;

        }

    }
}
