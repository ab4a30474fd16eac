/*
 * Handles a character grabbing, carrying and throwing other units, and keeps that in step across
 * the network through SyncEvent packets. On the local side, checkPickUp finds the closest
 * grabbable unit, acts on the pick input at once through SetCatchState or RemoveCatchState, and
 * writes the result into the packet. handleSyncData then replays a packet on each client, moving
 * the pick icon and the catch-range display and attaching or throwing the held unit. The held
 * object, mCatchProp, and IsCatch are shared by every path, and cancelCatch, dead, checkShiled and
 * the clear-status events reset them when the carry ends another way.
 */
using FenteDor;
using FenteDor.Level;
using FenteDor.Lobby;
using FenteDor.Net;
using FenteDor.Unit;
using FenteDor.Unit.Character;
using FenteDor.Unit.Props;
using UnityEngine;

namespace FenteDor.Unit.Character
{
    public class CharacterCatch : UnitCatch
    {
        /// <summary>
        /// Cached in Awake; every other method reads it, so none may run before Awake.
        /// </summary>
        private CharacterBase mCharBase;

        public CharacterCatch()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            // Runs after base.Awake so that base setup is done before the character is looked up
            // on the same GameObject.
            this.mCharBase = gameObject.GetComponent<CharacterBase>();
        }

        protected override void Start()
        {
            // Tints the pick icon to this character's hue before base.Start runs.
            this.mPickIcon.setColor(this.mCharBase.HueValue);
            base.Start();
        }

        /// <summary>
        /// Builds the outgoing sync packet for one input step and returns true when it carries
        /// something worth sending: a pick press, a pick release, or a grab or throw that set
        /// PropsID. It returns false at once for a dead character or one inside a level gate,
        /// leaving data untouched.
        /// </summary>
        public bool checkPickUp(ref SyncEvent data, bool beThrow = false)
        {

            if (this.mCharBase.isDead)
            {
                return false;
            }

            if (this.mSelfUnit != null && this.mSelfUnit.isInLevelGate())
            {
                return false;
            }

            bool result = false;
            // Refreshes closestProp, which every later step reads.
            base.CheckValidPickProp();
            // Cleared first so a packet with no nearby target sends 0, which handleSyncData reads
            // as "no icon".
            data.CanCatchID = 0;
            data.CanCatchLocalID = 0;
            if (this.closestProp != null)
            {
                UnitControl component = this.closestProp.GetComponentInParent<UnitControl>();
                if (component != null)
                {
                    // Player identify strings hold two numbers joined by '#'. For example
                    // "12345#2" gives CanCatchID 12345 and CanCatchLocalID 2; props carry a single
                    // number. Both parts must be numeric, or Parse throws.
                    if (component.itemType == ItemType.Player && component.identify.Contains("#"))
                    {
                        string[] array = component.identify.Split(new char[]
                        {
                            '#'
                        });
                        data.CanCatchID = ulong.Parse(array[0]);
                        data.CanCatchLocalID = int.Parse(array[1]);
                    }
                    else
                    {
                        data.CanCatchID = ulong.Parse(component.identify);
                    }
                    this.mPickIcon.transform.position = component.GetPickIconPos();
                }
            }
            else if (this.mPickIcon.gameObject.activeSelf)
            {
                this.mPickIcon.gameObject.SetActive(false);
            }
            // Set when this press threw something, so the catch-range display below is not shown
            // again on the same press.
            bool flag = false;
            // A pick input toggles: it throws if something is held and grabs otherwise. It is
            // consumed here so that each press acts once.
            if (this.isInputPick)
            {
                this.isInputPick = false;
                if (this.IsCatch)
                {
                    flag = true;
                    this.RemoveCatchState(ref data);
                    if (this.mPickDown)
                    {
                        this.mRemoveCatchByPickDown = true;
                    }
                }
                else
                {
                    this.SetCatchState(ref data);
                }
            }
            if (this.mPickUp)
            {
                // Bit 256 marks a pick release and bit 512 a pick press. handleSyncData reads the
                // same bits to hide or show the catch range on the receiving side.
                data.Param |= 256;
                this.mRemoveCatchByPickDown = false;
            }
            if (this.mPickDown)
            {
                data.Param |= 512;
            }
            // Only the owning client draws the catch range here: it is shown while the press
            // grabbed nothing and hidden on release.
            if (Utility.isLocalPlayer(this.mCharBase.mPlayerID))
            {
                if (this.mPickDown && !this.IsCatch && !flag)
                {
                    this.mCharBase.showCatchSope(true);
                }
                if (this.mPickUp)
                {
                    this.mCharBase.showCatchSope(false);
                }
            }
            // The press and release flags are one-shot and cleared once they are written into the
            // packet.
            if (this.mPickUp)
            {
                result = true;
                this.mPickUp = false;
            }
            if (this.mPickDown)
            {
                result = true;
                this.mPickDown = false;
            }
            if (data.PropsID != 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Applies a received packet for this character. isRight is the thrower's facing from the
        /// sender, used for the throw direction instead of the local render state. Dead characters
        /// ignore packets.
        /// </summary>
        public void handleSyncData(SyncEvent data, bool isRight)
        {
            if (this.mCharBase.isDead)
            {
                return;
            }
            if (Utility.isLocalPlayer(this.mCharBase.mPlayerID))
            {
                UnitControl unitControl = null;
                // Resolves the nearby target first as a scene prop. If none has that id, it is
                // looked up as a player by session and local id, using the registry for the
                // current game state.
                if (data.CanCatchID != 0)
                {
                    unitControl = PropsInSceneDatabase.Instance.getUnitControlByID(data.CanCatchID.ToString());
                    if (unitControl == null)
                    {
                        switch (CustomSteamClient.Instance.gameState)
                        {
                            case GameState.GS_Lobby:
                                unitControl = LobbyRule.Instance.getPlayerControlByID(Utility.getUserID(data.CanCatchID, data.CanCatchLocalID));
                                break;
                            case GameState.GS_LevelChoice:
                                if (LevelChoiceRule.Instance != null)
                                    unitControl = LevelChoiceRule.Instance.getPlayerControlByID(Utility.getUserID(data.CanCatchID, data.CanCatchLocalID));
                                break;
                            case GameState.GS_Game:
                                unitControl = GameRuleManager.Instance.getPlayerControl(Utility.getUserID(data.CanCatchID, data.CanCatchLocalID));
                                break;
                        }
                    }
                }
                if (unitControl != null)
                {
                    this.mPickIcon.transform.position = unitControl.GetPickIconPos();
                    if (!this.mPickIcon.gameObject.activeSelf)
                    {
                        this.mPickIcon.gameObject.SetActive(true);
                    }
                }
                else if (this.mPickIcon.gameObject.activeSelf)
                {
                    this.mPickIcon.gameObject.SetActive(false);
                }
                // The catch range is shown on press only when the packet holds no grab or throw
                // and this character is not itself being carried.
                if (data.PropsID == 0uL)
                {

                    if ((data.Param & 512) != 0 && !this.mCharBase.mUnitCont.IsBeCatch)
                    {

                        this.mCharBase.showCatchSope(true);
                    }
                }
                if ((data.Param & 256) != 0)
                {
                    this.mCharBase.showCatchSope(false);
                }
            }
            // PropsID 0 means the packet carries only the icon and range state, so there is no
            // grab or throw to apply.
            if (data.PropsID == 0uL)
            {
                return;
            }
            // Bit 128 means grab; a nonzero PropsID without it means throw whatever is currently
            // held.
            if ((data.Param & 128) != 0)
            {


                UnitControl unitControl = null;
                if ((data.Param & 0x40) != 0)//param64 角色id
                {
                    switch (CustomSteamClient.Instance.gameState)
                    {
                        case GameState.GS_Lobby:
                            unitControl = LobbyRule.Instance.getPlayerControlByID(Utility.getUserID(data.PropsID, data.PlayerLocalID));
                            break;
                        case GameState.GS_LevelChoice:
                            if (LevelChoiceRule.Instance != null)
                                unitControl = LevelChoiceRule.Instance.getPlayerControlByID(Utility.getUserID(data.PropsID, data.PlayerLocalID));
                            break;
                        case GameState.GS_Game:
                            unitControl = GameRuleManager.Instance.getPlayerControl(Utility.getUserID(data.PropsID, data.PlayerLocalID));
                            break;
                    }
                    // The stun sound plays only for a living target, checked through its
                    // CharacterBase.
                    if (Utility.isLocalPlayer(this.mCharBase.mPlayerID) && unitControl != null)
                    {
                        var target = unitControl.GetComponent<CharacterBase>();
                        if (target.isDead==false)
                        {
                            unitControl.playAudio(PlayerAudioType.Snd_xuanyun);
                        }
                    }
                }
                else
                {
                    unitControl = PropsInSceneDatabase.Instance.getUnitControlByID(data.PropsID.ToString());
                    if (unitControl != null && Utility.isLocalPlayer(this.mCharBase.mPlayerID))
                    {
                        PropsBase component = unitControl.GetComponent<PropsBase>();
                        if (component.getCurType() == PropsType.PT_Call)
                        {
                        }
                        if (unitControl.itemType != ItemType.Player)
                        {
                            this.mSelfUnit.playAudio(PlayerAudioType.Snd_taiqi);
                        }
                    }
                }
                // An unknown id, for example a unit already gone, leaves the packet unapplied.
                if (unitControl == null)
                {
                    return;
                }
                this.mCatchProp = unitControl.gameObject;
                this.mCatchPropParent = unitControl.DefaultParent;
                EventCenter.Broadcast<int, int>(EGameEvent.Pick_Rob, unitControl.gameObject.GetInstanceID(), base.gameObject.GetInstanceID());
                unitControl.SetCatch(true, base.gameObject, null);
                // Reparents the grabbed unit under mCatchPos with worldPositionStays false, so its
                // localScale is divided by this character's lossyScale. For example, a scale of 1
                // under a holder with lossyScale 2 becomes 0.5; a throw multiplies it back to 1.
                Vector2 vector = this.mCatchProp.transform.localScale;
                Vector2 vector2 = base.transform.lossyScale;
                Vector3 localScale = new Vector3(vector.x / vector2.x, vector.y / vector2.y, 1f);
                this.mCatchProp.transform.SetParent(this.mCatchPos,false);
                this.mCatchProp.transform.localScale = localScale;
                this.mCatchProp.transform.localPosition = unitControl.GetOffset();
                this.IsCatch = true;
                if (unitControl.itemType == ItemType.Props)
                {
                    PropsBase component = this.mCatchProp.GetComponent<PropsBase>();
                    if (component != null && component.getCurType() == PropsType.PT_Robot)
                    {
                        
                        PropsRobot propsRobot = (PropsRobot)component;
                        propsRobot.changeController(null);
                    }
                }
            }
            else
            {
                // A throw packet with nothing held is ignored.
                if (this.mCatchProp == null)
                {
                    return;
                }
                if (Utility.isLocalPlayer(this.mCharBase.mPlayerID))
                {
                    this.mSelfUnit.playAudio(PlayerAudioType.Snd_touzhi);
                }
                UnitControl component2 = this.mCatchProp.GetComponent<UnitControl>();
                // Scale is read before SetCatch(false) and multiplied back by this character's
                // lossyScale, undoing the division made when it was grabbed.
                Vector2 vector3 = this.mCatchProp.transform.localScale;
                component2.SetCatch(false, null, null);
                Vector2 vector4 = base.transform.lossyScale;
                Vector3 localScale2 = new Vector3(vector3.x * vector4.x, vector3.y * vector4.y, 1f);
                this.mCatchProp.transform.localScale = localScale2;
                component2.mUnitMovebase.BeThrow(isRight);
                if (component2.itemType == ItemType.Props)
                {
                    PropsBase component3 = this.mCatchProp.GetComponent<PropsBase>();
                    if (component3 != null && component3.getCurType() == PropsType.PT_Robot)
                    {
                        
                        PropsRobot propsRobot2 = (PropsRobot)component3;
                        propsRobot2.changeController(this.mCharBase);
                    }
                }
                this.IsCatch = false;
                this.mCatchProp = null;
                // Lets the animation switch to the throw pose for this character's mID.
                EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeThrow, this.mID);
            }
        }

        /// <summary>
        /// Grabs closestProp locally and writes the grab into the packet: PropsID and PlayerLocalID
        /// from the target's identify, bit 64 for a player target and bit 128 for a grab. Any
        /// failed guard returns with the packet unchanged, so no grab is sent.
        /// </summary>
        private void SetCatchState(ref SyncEvent data)
        {
            if (!this.closestProp)
            {
                return;
            }
            UnitControl component = this.closestProp.GetComponentInParent<UnitControl>();
            if (component == null)
            {
                return;
            }
            if (component.IsPreWarm)
            {
                return;
            }
            if (!component.canBeCatch)
            {
                return;
            }
            if (this.mSelfUnit == null)
            {
                return;
            }
            // Refuses to grab the unit that is currently carrying this character.
            if (this.mSelfUnit.CatchParentObj != null && this.mSelfUnit.IsBeCatch && this.mSelfUnit.CatchParentObj.GetInstanceID() == component.gameObject.GetInstanceID())
            {
                return;
            }
            this.mCatchProp = component.gameObject;
            this.mCatchPropParent = component.DefaultParent;

            UnitControl component2 = this.mCatchProp.GetComponent<UnitControl>();
            // Broadcast before SetCatch so that listeners can react to the object changing
            // holders.
            EventCenter.Broadcast<int, int>(EGameEvent.Pick_Rob, component2.gameObject.GetInstanceID(), base.gameObject.GetInstanceID());
            component2.SetCatch(true, base.gameObject, null);


            Vector2 vector = this.mCatchProp.transform.localScale;
            Vector2 vector2 = base.transform.lossyScale;

            // Same scale compensation as in handleSyncData: the local scale is divided by the
            // holder's lossyScale before reparenting.
            Vector3 localScale = new Vector3(vector.x / vector2.x, vector.y / vector2.y, 1f);

            this.mCatchProp.transform.SetParent(this.mCatchPos,false);
            this.mCatchProp.transform.localScale = localScale;
            if (component2.itemType == ItemType.Props)
            {
                PropsBase component3 = this.mCatchProp.GetComponent<PropsBase>();
                if (component3 != null && component3.getCurType() == PropsType.PT_Robot)
                {
                    PropsRobot propsRobot = (PropsRobot)component3;
                    propsRobot.changeController(null);
                }
            }
            this.mCatchProp.transform.localPosition = component2.GetOffset();
            this.IsCatch = true;
            if (Utility.isLocalPlayer(this.mCharBase.mPlayerID))
            {
                if (component.itemType != ItemType.Player)
                {
                    this.mSelfUnit.playAudio(PlayerAudioType.Snd_taiqi);
                    PropsBase component3 = component.GetComponent<PropsBase>();
                    if (component3.getCurType() == PropsType.PT_Call)
                    {
                    }
                }
                else
                {
                    CharacterBase component4 = component2.GetComponent<CharacterBase>();
                    if (!component4.isDead)
                    {
                        this.mSelfUnit.playAudio(PlayerAudioType.Snd_xuanyun);
                    }
                }
            }
            // The identify string must give numeric session and local ids, or Parse throws.
            data.PropsID = ulong.Parse(Utility.getSessionID(component2.identify));
            data.PlayerLocalID = int.Parse(Utility.getLocalID(component2.identify));
            if (component2.itemType == ItemType.Player)
            {
                data.Param |= 64;
            }
            data.Param |= 128;
        }

        /// <summary>
        /// Throws the held unit in the direction the character faces and records it in the packet.
        /// Bit 128 is left unset, so receivers treat this as a throw. Does nothing if nothing is
        /// held.
        /// </summary>
        private void RemoveCatchState(ref SyncEvent data)
        {
            if (this.mCatchProp == null)
            {
                return;
            }
            UnitControl component = this.mCatchProp.GetComponent<UnitControl>();
            Vector2 vector = this.mCatchProp.transform.localScale;
            component.SetCatch(false, null, null);
            Vector2 vector2 = base.transform.lossyScale;
            Vector3 localScale = new Vector3(vector.x * vector2.x, vector.y * vector2.y, 1f);
            this.mCatchProp.transform.localScale = localScale;
            // Facing comes from the local render state here; remote clients get it as isRight in
            // handleSyncData.
            component.mUnitMovebase.BeThrow(this.mCharBase.mCharRenderState.IsFaceRight);
            if (component.itemType == ItemType.Props)
            {
                PropsBase component2 = this.mCatchProp.GetComponent<PropsBase>();
                if (component2 != null && component2.getCurType() == PropsType.PT_Robot)
                {
                    PropsRobot propsRobot = (PropsRobot)component2;
                    propsRobot.changeController(this.mCharBase);
                }
            }
            this.IsCatch = false;
            this.mCatchProp = null;
            EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeThrow, this.mID);
            if (Utility.isLocalPlayer(this.mCharBase.mPlayerID))
            {
                this.mSelfUnit.playAudio(PlayerAudioType.Snd_touzhi);
            }
            data.PropsID = ulong.Parse(Utility.getSessionID(component.identify));
            data.PlayerLocalID = int.Parse(Utility.getLocalID(component.identify));
            if (component.itemType == ItemType.Player)
            {
                data.Param |= 64;
            }
        }

        /// <summary>
        /// Ownership check used by the base class; true only on the client that controls this
        /// character.
        /// </summary>
        protected override bool isLocal()
        {
            return Utility.isLocalPlayer(this.mCharBase.mPlayerID);
        }

        /// <summary>
        /// Entering a gate drops every carry relation, and checkPickUp refuses new grabs while
        /// inside one.
        /// </summary>
        public void enterLevelGate()
        {
            this.cancelCatch();
        }

        //清除抓取相关信息
        public void cancelCatch()
        {

            // Drops the carry relation in both directions without throwing or syncing: first this
            // character is released from its holder, then it releases anything it holds.
            this.mPickIcon.gameObject.SetActive(false);


            if (this.mCharBase.mUnitCont.IsBeCatch)
            {
                // The holder's state is cleared through its UnitCatch so it no longer holds this
                // character.
                this.mCharBase.mUnitCont.CatchParentObj.GetComponent<UnitCatch>().clearCatchState();

                // The holder's lossyScale is read before SetCatch(false) releases this character,
                // then multiplied into this character's own scale to undo the grab-time division.
                Vector2 vector = this.mCharBase.mUnitCont.CatchParentObj.transform.lossyScale;
                this.mCharBase.mUnitCont.SetCatch(false, null, null);
                Vector2 vector2 = base.transform.localScale;
                Vector3 localScale = new Vector3(vector2.x * vector.x, vector2.y * vector.y, 1f);
                base.transform.localScale = localScale;
            }

            if (this.mCatchProp == null)
            {

                return;
            }

            // The held unit's scale is restored as in a throw, but no throw movement is applied.
            UnitControl component = this.mCatchProp.GetComponent<UnitControl>();

            Vector2 vector3 = this.mCatchProp.transform.localScale;
            component.SetCatch(false, null, null);
            Vector2 vector4 = base.transform.lossyScale;
            Vector3 localScale2 = new Vector3(vector3.x * vector4.x, vector3.y * vector4.y, 1f);
            this.mCatchProp.transform.localScale = localScale2;

            this.IsCatch = false;
            this.mCatchProp = null;
        }

        /// <summary>
        /// Lets a held shield take a hit. It returns true only when something is held and that
        /// object has a PropsShiled; the shield is damaged and the reference dropped. Any other
        /// case returns false and the hit is not absorbed.
        /// </summary>
        public bool checkShiled()
        {
            if (this.IsCatch)
            {
                if (this.mCatchProp == null)
                {
                    return false;
                }

                PropsShiled component = this.mCatchProp.GetComponent<PropsShiled>();

                if (component != null)
                {
                    component.damage();
                    this.IsCatch = false;
                    this.mCatchProp = null;
                    EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeThrow, this.mID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// On death, hides the range and icon, releases this character from any holder, then drops
        /// what it holds in the direction it faces.
        /// </summary>
        public void dead()
        {
            this.mCharBase.showCatchSope(false);

            if (this.mPickIcon.gameObject.activeSelf)
            {
                this.mPickIcon.gameObject.SetActive(false);
            }
            // Also requires a non-null holder, unlike cancelCatch, before reading the holder's
            // components.
            if (this.mCharBase.mUnitCont.IsBeCatch && this.mCharBase.mUnitCont.CatchParentObj != null)
            {
                this.mCharBase.mUnitCont.CatchParentObj.GetComponent<UnitCatch>().clearCatchState();

                // Both scales are read before SetCatch(false), then multiplied so that the
                // released character gets its scale back.
                Vector2 vector = this.mCharBase.mUnitCont.CatchParentObj.transform.lossyScale;
                Vector2 vector2 = base.transform.localScale;
                this.mCharBase.mUnitCont.SetCatch(false, null, null);
                Vector3 localScale = new Vector3(vector.x * vector2.x, vector.y * vector2.y, 1f);
                base.transform.localScale = localScale;
            }
            if (this.mCatchProp == null)
            {
                return;
            }
            UnitControl component = this.mCatchProp.GetComponent<UnitControl>();
            Vector2 vector3 =this.mCatchProp.transform.localScale;
     
            Vector2 vector4 = base.transform.lossyScale;
            // holderDie gets the facing; afterwards the unit is put back under the parent recorded
            // when it was grabbed.
            component.holderDie(this.mCharBase.mCharRenderState.IsFaceRight);
            Vector3 localScale2 = new Vector3(vector3.x * vector4.x, vector3.y * vector4.y, 1f);
            this.mCatchProp.transform.localScale = localScale2;
            this.mCatchProp.transform.parent = this.mCatchPropParent;
            this.IsCatch = false;
            this.mCatchProp = null;
        }

        /// <summary>
        /// Returns the nearest grabbable unit from the last CheckValidPickProp, not something
        /// already held.
        /// </summary>
        public UnitControl canCatchUnitControl()
        {
            return this.closestProp;
        }

        /// <summary>
        /// Returns null when nothing is held.
        /// </summary>
        public UnitControl getCatchedUnitControl()
        {
            if (this.mCatchProp != null)
            {
                return this.mCatchProp.GetComponent<UnitControl>();
            }
            return null;
        }

        protected override void AddEvent()
        {
            // Listeners are added before base.AddEvent and removed after base.RemoveEvent, so
            // registration and removal mirror each other.
            EventCenter.AddListener<int>(EGameEvent.Pick_ClearOwnerChildStatus, new CallbackE<int>(this.EventClearOwnerChildStatus));
            EventCenter.AddListener<int>(EGameEvent.Pick_ClearOwnerStatus, new CallbackE<int>(this.EventClearOwnerStatus));
            base.AddEvent();
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            // Removal works with a new delegate because delegates on the same target and method
            // compare equal.
            EventCenter.RemoveListener<int>(EGameEvent.Pick_ClearOwnerChildStatus, new CallbackE<int>(this.EventClearOwnerChildStatus));
            EventCenter.RemoveListener<int>(EGameEvent.Pick_ClearOwnerStatus, new CallbackE<int>(this.EventClearOwnerStatus));
        }

        /// <summary>
        /// Reacts only when childId matches this character's selfID: it unparents and releases this
        /// character, then re-broadcasts the id as Pick_ClearOwnerStatus so the holder drops its
        /// reference.
        /// </summary>
        public void EventClearOwnerChildStatus(int childId)
        {
            if (childId != this.mCharBase.selfID)
            {
                return;
            }
            base.transform.parent = null;
            this.mSelfUnit.SetCatch(false, null, null);
            EventCenter.Broadcast<int>(EGameEvent.Pick_ClearOwnerStatus, childId);
        }

        /// <summary>
        /// Called on every catcher; only the one whose held object has the instance id childId
        /// clears IsCatch and mCatchProp. The scale and parent are not touched here.
        /// </summary>
        public void EventClearOwnerStatus(int childId)
        {
            if (this.mCatchProp == null)
            {
                return;
            }
            if (this.mCatchProp.gameObject.GetInstanceID() == childId)
            {
                this.IsCatch = false;
                this.mCatchProp = null;
            }
        }
        /// <summary>
        /// Raises the same flag as a pick press, so the next checkPickUp grabs or throws.
        /// </summary>
        private void EventPickTogether()
        {
            isInputPick = true;
        }
    }
}
