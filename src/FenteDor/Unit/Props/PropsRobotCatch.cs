/*
 * Drives the robot's pick-up and throw on both sides of the network. On the host, checkPickUp runs
 * inside the movement update. It finds the nearest catchable unit and writes its ids into the
 * outgoing SyncEvent, turns a pending pick press into a grab or a throw, and copies the
 * PickUp/PickDown input edges into Param before clearing them. Received events go to
 * handleSyncData, which moves the pick icon for the robot's controller and then reparents the
 * named unit under mCatchPos or throws it, depending on the PickAction flag. The carried object is
 * held in mCatchProp and IsCatch, which both paths set and clear.
 */
using System;
using UnityEngine;
using FenteDor.Level;
using FenteDor.Lobby;
using FenteDor.Net;
using FenteDor.Unit.Character;

namespace FenteDor.Unit.Props
{
    /// <summary>
    /// Robot-specific catch logic built on UnitCatch; closestProp, mPickIcon, isInputPick, mPickUp,
    /// mPickDown, IsCatch and mCatchProp are not declared here, so they are inherited.
    /// </summary>
    public class PropsRobotCatch : UnitCatch
    {
        /// <summary>
        /// PropsRobot on the same GameObject, assigned in Start; every method below dereferences it
        /// without a null check.
        /// </summary>
        private PropsRobot mRobot;

        public PropsRobotCatch()
        {
        }
        // Start is called before the first frame update
        protected override void Start()
        {
            mRobot = this.GetComponent<PropsRobot>();
            base.Start();
        }
        /// <summary>
        /// Called once per host movement update with that frame's outgoing event. It fills
        /// CanCatchID/CanCatchLocalID, may set PropsID, PlayerLocalID and Param flags through
        /// SetCatchState or RemoveCatchState, and consumes the one-shot pick inputs.
        /// </summary>
        public void checkPickUp(ref SyncEvent data, bool beThrow = false)
        {
            // Without a controller nothing is written to the event and the pending pick inputs are
            // left untouched.
            if (!mRobot.hasController()) { return; }
            CheckValidPickProp();
            // Zero means there is no candidate; receivers test CanCatchID != 0 before looking
            // anything up.
            data.CanCatchID = 0;
            data.CanCatchLocalID = 0;
            if (closestProp != null)
            {
                UnitControl unitControl = closestProp.GetComponentInParent<UnitControl>();
                if (unitControl != null)
                {
                    // Player identities of the form session#local are split in two; for example
                    // "42#1" gives CanCatchID 42 and CanCatchLocalID 1. Props parse as a single
                    // number, and the local id stays 0. Parse throws on non-numeric text.
                    if (unitControl.itemType == ItemType.Player && unitControl.identify.Contains("#"))
                    {
                        string[] ids = unitControl.identify.Split('#');
                        data.CanCatchID = UInt64.Parse(ids[0]);
                        data.CanCatchLocalID = Int32.Parse(ids[1]);
                    }
                    else
                    {
                        data.CanCatchID = UInt64.Parse(unitControl.identify);
                    }

                    // Only the position is updated here; visibility is switched on by
                    // handleSyncData.
                    mPickIcon.transform.position = unitControl.GetPickIconPos();
                }
            }
            else
            {
                if (mPickIcon.gameObject.activeSelf)
                {
                    mPickIcon.gameObject.SetActive(false);
                }
            }
            // Set when this press released a carried unit, so the catch scope is not shown again
            // by that same press.
            bool removeByPickDown = false;
            // A pick press toggles the carry: it throws when carrying and otherwise grabs the
            // nearest candidate.
            if (isInputPick)
            {
                isInputPick = false;
                if (IsCatch)
                {
                    removeByPickDown = true;
                    // remove 
                    RemoveCatchState(ref data);
                    if (mPickDown)
                    {
                        // Records that the release came together with a PickDown edge; the next
                        // PickUp edge clears it again.
                        mRemoveCatchByPickDown = true;
                    }
                }
                else
                {
                    SetCatchState(ref data);

                }
            }
            // The edges are copied into Param so receivers see them, then cleared at the end of
            // the method.
            if (mPickUp)
            {
                data.Param |= (int)EnumSyncEvent.PickUp;
                mRemoveCatchByPickDown = false;
            }
            if (mPickDown)
            {
                data.Param |= (int)EnumSyncEvent.PickDown;

            }
            // The scope is toggled only for the controller on this machine. PickDown shows it
            // unless the robot is carrying or this press has just thrown something.
            if (Utility.isLocalPlayer(mSelfUnit.identify))
            {
                if (mPickDown && !IsCatch && !removeByPickDown)
                {
                    mRobot.showCatchSope(true);
                }
                if (mPickUp)
                {
                    mRobot.showCatchSope(false);
                }
            }


            // Cleared last so that every branch above sees the same edge values for this frame.
            if (mPickUp)
            {
                mPickUp = false;
            }
            if (mPickDown)
            {
                mPickDown = false;
            }

        }

        /// <summary>
        /// Applies a received event. For the robot's own controller it first places or hides the
        /// pick icon and toggles the scope. It then performs the grab (PickAction set) or throw
        /// (PickAction clear) that PropsID names, and isRight gives the throw direction.
        /// </summary>
        public void handleSyncData(SyncEvent data, bool isRight)
        {
            if (!mRobot.hasController()) { return; }
            // 只有本地机器人需要处理
            if (isLocal())
            {
                UnitControl unit = null;
                if (data.CanCatchID != 0)
                {
                    // The id is first resolved as a prop. If that fails it is treated as a player,
                    // combining CanCatchID with CanCatchLocalID and resolving it through the rule
                    // object for the current game state.
                    unit = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(data.CanCatchID.ToString());
                    if (unit == null)
                    {
                        switch (Singleton<CustomSteamClient>.Instance.gameState)
                        {
                            case GameState.GS_Lobby:
                                unit = MonoSingleton<LobbyRule>.Instance.getPlayerControlByID(Utility.getUserID(data.CanCatchID, data.CanCatchLocalID));
                                break;
                            case GameState.GS_LevelChoice:
                                // The LevelChoiceRule instance may be missing, and the unit then
                                // stays null.
                                if (MonoSingleton<LevelChoiceRule>.Instance != null)
                                {
                                    unit = MonoSingleton<LevelChoiceRule>.Instance.getPlayerControlByID(Utility.getUserID(data.CanCatchID, data.CanCatchLocalID));

                                }
                                break;
                            case GameState.GS_Game:
                                unit = MonoSingleton<GameRuleManager>.Instance.getPlayerControl(Utility.getUserID(data.CanCatchID, data.CanCatchLocalID));
                                break;
                        }
                    }

                }
                if (unit != null)
                {
                    mPickIcon.transform.position = unit.GetPickIconPos();
                    if (!mPickIcon.gameObject.activeSelf)
                    {
                        mPickIcon.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (mPickIcon.gameObject.activeSelf)
                    {
                        mPickIcon.gameObject.SetActive(false);
                    }
                }


                // On PickDown the scope is shown only when the event carries no pick or throw and
                // the robot itself is not being carried.
                if (data.PropsID == 0 && (data.Param & (int)EnumSyncEvent.PickDown) != 0)
                {
                    if (!mSelfUnit.IsBeCatch)
                    {
                        mRobot.showCatchSope(true);
                    }
                }
                if ((data.Param & (int)EnumSyncEvent.PickUp) != 0)
                {
                    mRobot.showCatchSope(false);
                }
            }
            // PropsID 0 means no grab or throw this frame, so nothing below runs.
            if (data.PropsID == 0)
            {
                return;
            }
            if ((data.Param & (int)EnumSyncEvent.PickAction) != 0)
            {
                UnitControl unit = null;
                // PickAsPlayer tells whether PropsID plus PlayerLocalID name a player or whether
                // PropsID alone names a prop.
                if ((data.Param & (int)EnumSyncEvent.PickAsPlayer) != 0)
                {
                    switch (Singleton<CustomSteamClient>.Instance.gameState)
                    {
                        case GameState.GS_Lobby:
                            unit = MonoSingleton<LobbyRule>.Instance.getPlayerControlByID(Utility.getUserID(data.PropsID, data.PlayerLocalID));

                            break;
                        case GameState.GS_LevelChoice:
                            if (MonoSingleton<LevelChoiceRule>.Instance != null)
                            {
                                unit = MonoSingleton<LevelChoiceRule>.Instance.getPlayerControlByID(Utility.getUserID(data.PropsID, data.PlayerLocalID));
                            }
                            break;
                        case GameState.GS_Game:
                            unit = MonoSingleton<GameRuleManager>.Instance.getPlayerControl(Utility.getUserID(data.PropsID, data.PlayerLocalID));
                            break;
                    }
                    if (isLocal() && unit != null)
                    {
                        CharacterBase charBase = unit.GetComponent<CharacterBase>();
                        if (!charBase.isDead)
                        {
                            unit.playAudio(PlayerAudioType.Snd_xuanyun);
                        }

                    }

                }
                else
                {
                    unit = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(data.PropsID.ToString());
                    if (unit != null && Utility.isLocalPlayer(mRobot.ControllerID))
                    {
                        PropsBase propsBase = unit.GetComponent<PropsBase>();
                        if (propsBase.getCurType() == PropsType.PT_Call)
                        {
                            // 召唤猫音效

                        }
                        if (unit.itemType != ItemType.Player)
                        {
                            mSelfUnit.playAudio(PlayerAudioType.Snd_taiqi);
                        }
                    }

                }
                // If the target is not found the grab is dropped, and IsCatch keeps its old value.
                if (unit == null)
                {
                    return;
                }
                mCatchProp = unit.gameObject;
                mCatchPropParent = unit.DefaultParent;
                EventCenter.Broadcast<int, int>(EGameEvent.Pick_Rob, unit.gameObject.GetInstanceID(), this.gameObject.GetInstanceID());
                unit.SetCatch(true, this.gameObject);
                // The unit is reparented with worldPositionStays false, so its localScale is
                // divided by the robot's lossyScale; e.g. a prop at scale 1 under a robot with
                // lossyScale 2 gets 0.5.
                Vector2 propsScaleParent;
                Vector2 thisScaleParent;
                propsScaleParent = mCatchProp.transform.localScale;
                thisScaleParent = this.transform.lossyScale;
                Vector3 scaleParentProps = new Vector3(propsScaleParent.x / thisScaleParent.x
                , propsScaleParent.y / thisScaleParent.y, 1);
                mCatchProp.transform.SetParent(mCatchPos, false);
                mCatchProp.transform.localScale = scaleParentProps;
                // The unit's own GetOffset decides where it sits under mCatchPos.
                mCatchProp.transform.localPosition = (Vector3)unit.GetOffset();
                IsCatch = true;
            }
            else
            {
                // A throw arriving while nothing is held is ignored.
                if (this.mCatchProp == null)
                {
                    return;
                }
                if (isLocal())
                {
                    mSelfUnit.playAudio(PlayerAudioType.Snd_touzhi);
                }
                UnitControl unit = mCatchProp.GetComponent<UnitControl>();
                Vector2 propsScaleParent;
                Vector2 thisScaleParent;
                // localScale is read before SetCatch(false) and the product is applied after it.
                // Multiplying reverses the grab-time division, e.g. 0.5 under lossyScale 2 goes
                // back to 1.
                propsScaleParent = mCatchProp.transform.localScale;
                unit.SetCatch(false);
                thisScaleParent = this.transform.lossyScale;
                Vector3 scaleParentProps = new Vector3(propsScaleParent.x * thisScaleParent.x
                , propsScaleParent.y * thisScaleParent.y, 1);
                mCatchProp.transform.localScale = scaleParentProps;
                unit.mUnitMovebase.BeThrow(isRight);
                IsCatch = false;
                mCatchProp = null;
                EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeThrow, mID);
            }
        }

        /// <summary>
        /// Host-side grab of closestProp. The catch is applied locally at once, and PropsID,
        /// PlayerLocalID, PickAction and, for players, PickAsPlayer are written so handleSyncData
        /// can apply the same grab from the event.
        /// </summary>
        void SetCatchState(ref SyncEvent data)
        {
            // 当前可抓的距离最近道具
            if (!closestProp) { return; }
            UnitControl unit = closestProp.GetComponentInParent<UnitControl>();
            if (unit == null) { return; }
            // 玩家预暖时不能被抓
            if (unit.IsPreWarm) { return; }
            // 道具不能被抓
            if (!unit.canBeCatch) { return; }
            // 如果机器人脚下就是该道具，不要抓起
            if (mSelfUnit == null) { return; }
            // Refuses to grab the unit that is currently carrying this robot, compared by instance
            // id, and only while IsBeCatch is true.
            if (mSelfUnit.CatchParentObj != null)
                if (mSelfUnit.IsBeCatch && mSelfUnit.CatchParentObj.GetInstanceID() == unit.gameObject.GetInstanceID())
                {
                    return;
                }
            mCatchProp = unit.gameObject;
            mCatchPropParent = unit.DefaultParent;
            EventCenter.Broadcast<int, int>(EGameEvent.Pick_Rob, unit.gameObject.GetInstanceID(), this.gameObject.GetInstanceID());
            unit.SetCatch(true, this.gameObject);
            Vector2 propsScaleParent;
            Vector2 thisScaleParent;
            propsScaleParent = mCatchProp.transform.localScale;
            thisScaleParent = this.transform.lossyScale;
            Vector3 scaleParentProps = new Vector3(propsScaleParent.x / thisScaleParent.x
            , propsScaleParent.y / thisScaleParent.y, 1);
            mCatchProp.transform.SetParent(mCatchPos, false);
            mCatchProp.transform.localScale = scaleParentProps;
            mCatchProp.transform.localPosition = (Vector3)unit.GetOffset();
            IsCatch = true;

            if (isLocal())
            {
                if (unit.itemType != ItemType.Player)
                {
                    mSelfUnit.playAudio(PlayerAudioType.Snd_taiqi);
                    PropsBase propsBase = unit.GetComponent<PropsBase>();
                    if (propsBase.getCurType() == PropsType.PT_Call)
                    {
                        // 召唤猫音效
                    }
                }
                else
                {
                    CharacterBase charBase = mCatchProp.GetComponent<CharacterBase>();
                    if (!charBase.isDead)
                    {
                        mSelfUnit.playAudio(PlayerAudioType.Snd_xuanyun);
                    }
                }
            }

            // Utility splits identify into its session and local parts; Parse throws if either is
            // not numeric.
            data.PropsID = UInt64.Parse(Utility.getSessionID(unit.identify));
            data.PlayerLocalID = Int32.Parse(Utility.getLocalID(unit.identify));
            if (unit.itemType == ItemType.Player)
            {
                data.Param |= (int)EnumSyncEvent.PickAsPlayer;
            }
            // Only a grab sets PickAction; RemoveCatchState leaves it clear, and that is how
            // receivers tell a throw.
            data.Param |= (int)EnumSyncEvent.PickAction;
        }

        /// <summary>
        /// Host-side throw of the carried unit in the robot's current render facing. It writes
        /// PropsID (and PickAsPlayer for players) without PickAction. Returns without touching the
        /// event when nothing is held.
        /// </summary>
        void RemoveCatchState(ref SyncEvent data)
        {
            if (this.mCatchProp == null)
            {
                return;
            }
            UnitControl unit = mCatchProp.GetComponent<UnitControl>();
            Vector2 propsScaleParent;
            Vector2 thisScaleParent;
            propsScaleParent = mCatchProp.transform.localScale;
            unit.SetCatch(false);
            thisScaleParent = this.transform.lossyScale;
            Vector3 scaleParentProps = new Vector3(propsScaleParent.x * thisScaleParent.x
            , propsScaleParent.y * thisScaleParent.y, 1);
            mCatchProp.transform.localScale = scaleParentProps;
            unit.mUnitMovebase.BeThrow(mRobot.mCharRenderState.IsFaceRight);
            IsCatch = false;
            mCatchProp = null;
            EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeThrow, mID);

            if (isLocal())
            {
                mSelfUnit.playAudio(PlayerAudioType.Snd_touzhi);
            }

            data.PropsID = UInt64.Parse(Utility.getSessionID(unit.identify));
            data.PlayerLocalID = Int32.Parse(Utility.getLocalID(unit.identify));
            if (unit.itemType == ItemType.Player)
            {
                data.Param |= (int)EnumSyncEvent.PickAsPlayer;
            }
        }

        /// <summary>
        /// Local means the robot's controller is a player on this machine, not that the robot
        /// object is.
        /// </summary>
        protected override bool isLocal()
        {
            return Utility.isLocalPlayer(mRobot.ControllerID);
        }
    }
}
