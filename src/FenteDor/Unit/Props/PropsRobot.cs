/*
 * Robot prop that a player character can take over. changeController links a CharacterBase both
 * ways and sets the controller ID. input() turns that player's direction, jump and pick keys into
 * moves and pickups, and handleSyncData hands synced movement to UnitMovePropsRobot. A new
 * controller does not take effect at once: Update marks the robot controlled only when it is
 * grounded and not carried.
 */
using UnityEngine;
using FenteDor.Unit.Character;
using FenteDor.Level;

namespace FenteDor.Unit.Props
{
    /// <summary>
    /// 机器人主类
    /// </summary>
    public class PropsRobot : PropsBase
    {
        //角色形象包
        [HideInInspector]
        public CharacterRenderState mCharRenderState;
        //角色抓取控制
        [HideInInspector]
        public PropsRobotCatch mRobotCatch;
        //移动类
        private UnitMovePropsRobot mUnitMove;
        //控制该机器人的玩家id
        private string mControllerID;
        //角色基础类
        private CharacterBase mCharBase;
        //是否受控制了
        private bool mBeControl;
        //抓住机器人的玩家id,用于标记牵引
        private string mCatcherID = null;
        //记录抓取前的状态
        private bool mPreCatchState = false;

        /// <summary>
        /// Assigns the shared PropsBase fields here and starts the robot in the prewarm state.
        /// </summary>
        protected override void Awake()
        {
            mSpriteIcon = this.transform.Find("Render/Character").GetComponent<SpriteRenderer>();
            mUnitControl = GetComponent<UnitControl>();
            mMoveBase = GetComponent<UnitMoveBase>();
            mPropsState = PropsState.PS_PreWarm;
            mUnitControl.SetBoomSatePrewarm(true);
            mCharRenderState = GetComponent<CharacterRenderState>();
            mRobotCatch = GetComponent<PropsRobotCatch>();
            mUnitMove = GetComponent<UnitMovePropsRobot>();
        }

        void Start()
        {
            mCharRenderState.SetFaceDirector(1);
        }

        protected override void Update()
        {
            base.Update();
            // hasController stays false until this runs, so a robot handed over in the air or
            // while carried waits for its next grounded, uncarried update.
            if (!mBeControl && !string.IsNullOrEmpty(mControllerID) && !mUnitControl.IsBeCatch && mMoveBase.IsGround){
                mBeControl = true;
                UnityEngine.Debug.Log("被" + mControllerID + "控制");
            }
        }

        /// <summary>
        /// 控制机器人的玩家id
        /// </summary>
        public string ControllerID
        {
            get
            {
                return mControllerID;
            }
            set
            {
                // Every new ID, null included, clears mBeControl, so each handover goes through
                // the grounded check in Update again.
                mControllerID = value;
                mBeControl = false;
            }
        }

        /// <summary>
        /// 是否被玩家控制
        /// </summary>
        /// <returns></returns>
        public bool hasController()
        {
            return !string.IsNullOrEmpty(mControllerID) && mBeControl;
        }

        /// <summary>
        /// 设置新的玩家控制
        /// </summary>
        public void changeController(CharacterBase cb)
        {            
            // The previous character's link is cleared first so it no longer points at this robot.
            // With null, the robot loses its controller and its effect speed is zeroed.
            if(mCharBase != null)
            {
                mCharBase.setPropsRobot(null);
            }            
            mCharBase = cb;
            if(cb != null)
            {
                ControllerID = cb.mPlayerID;              
                mCharBase.setPropsRobot(this);
            }
            else{
                ControllerID = null;
                mUnitMove.SetBoomEffectSpeed(Vector2.zero);
            }
            
        }

        public void showCatchSope(bool show)
        {
            mCharRenderState.showPickScope(show);
        }

        public void input(int dir, bool jump, bool down, bool pickUp, bool pickDown)
        {
            mCharRenderState.SetFaceDirector(dir);
            mMoveBase.SetInputPlayerHorizontalSpeed(dir);
            if (jump)
            {
                mMoveBase.Jump(down);
            }
            
            if (pickDown)
            {
                mRobotCatch.Pick();
            }
            // pickDown always calls Pick. pickUp calls it only when nothing is held and
            // keyUpCanPick allows it.
            if (pickUp && mRobotCatch.GetCatchProp() == null && mRobotCatch.keyUpCanPick())
            {
                mRobotCatch.Pick();
            }
            
            // The key states are passed on on every call, after local handling.
            mRobotCatch.pickKeySync(pickUp, pickDown);
        }

        public void handleSyncData(SyncEvent data)
        {
            mUnitMove.setSyncData(data);
        }

    }
}
