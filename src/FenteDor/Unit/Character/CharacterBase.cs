/*
 * Runs one player character. Init binds it to a player id, colour and control type and subscribes
 * to events keyed by that id, while Awake wires the sibling components and the global stun and
 * victory events. Each frame, the local human player's touch input is either applied at once in
 * no-sync mode or uploaded to the network client whenever it changes; synced input comes back
 * through onPlayerInput, which moves, jumps and picks for this character and any attached robot.
 * Explosions, body destruction and death go through the host and the catch component, and entering
 * a level gate hands the character to a separate holder object that OnDestroy removes along with
 * every listener.
 */
using UnityEngine;
using DG.Tweening;
using FenteDor.Net;
using FenteDor.Unit.Props;
using FenteDor.Unit.AI;

namespace FenteDor.Unit.Character
{
    public class CharacterBase : MonoBehaviour
    {
        /// <summary>
        /// Control type chosen in Init: below 4 gets a PlayerForInput, 10 and above blocks local
        /// touch input, and above 10 also starts the AI.
        /// </summary>
        [Tooltip("几号玩家的控制的标识")]
        PlayerContorlType playerType;

        [HideInInspector]
        public UnitControl mUnitCont;

        [HideInInspector]
        public CharacterCatch mCharCatch;
        
        /// <summary>
        /// 角色渲染管理
        /// </summary>
        [HideInInspector]
        public CharacterRenderState mCharRenderState;
        private UnitMoveCharacter mUnitMove;

        /// <summary>
        /// 角色头像
        /// </summary>
        private CharacterIdentifyIcon mIdentityIcon;

        /// <summary>
        /// 角色的BUFF管理对象
        /// </summary>
        [HideInInspector]
        public BuffManager mBuffManager;
        private PropsRobot mPropsRobot;

        /// <summary>
        /// 目标AI
        /// </summary>
        private AstarAI mCharacterAI;

        /// <summary>
        /// 是否允许目标AI
        /// </summary>
        [SerializeField]
        [Tooltip("测试")]
        public bool mAIEnabled;

        /// <summary>
        /// Set in Start, so stun events that arrive earlier are compared against 0.
        /// </summary>
        [HideInInspector]
        public int selfID;

        /// <summary>
        /// Filled once in Awake; GetSpriteIconRenderer returns its first entry.
        /// </summary>
        SpriteRenderer[] spriteArr;

        /// <summary>
        /// When set, Update skips InputHandle, so this character reads no local touch, key or pad input.
        /// </summary>
        private bool _isMirror = false;

        private float lastHorizontal;

        public bool isMirror
        {
            get { return _isMirror; }
        }


        /// <summary>
        /// Must run after Awake, because it uses mUnitCont and, through SetCharacterCustomColor,
        /// mIdentityIcon. The event keys built here from mPlayerID must match the ones OnDestroy
        /// removes, so mPlayerID should not change after this call.
        /// </summary>
        public void Init(string uid, PlayerContorlType type, bool faceRight = true, bool noSync = false)
        {
            mPlayerID = uid;
            playerType = type;
            mWithNoSync = noSync;

            if ((int)playerType < 4)
            {
                mCurPlayerForInput = new PlayerForInput(type.ToString());
            }

            mInitFaceRight = faceRight;

            mUnitCont.identify = mPlayerID;
            mUnitMove = (UnitMoveCharacter)(mUnitCont.mUnitMovebase);

            // The hue is looked up by player id, then pushed to every renderer named "Character",
            // to the identity icon and to the chat bubble.
            HueValue = Singleton<CustomSteamClient>.Instance.getHueValue(mPlayerID);
            SetCharacterCustomColor(HueValue);
            // These three listeners are keyed per player. The PropsAddEffectPlayer listener is
            // global, so its handler filters by uid itself.
            Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerInputDataEvent, mPlayerID), onPlayerInput);
            Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerLeaveLevelGate, mPlayerID), onPlayerLeaveLevelGate);
            Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerRemoveBeCatchStatusEvent, mPlayerID), onRemoveBeCatchStatus);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PropsAddEffectPlayer, onPropsAddEffectPlayer);

            // Type 10 is excluded here, yet InputHandle still ignores it, so a character of that
            // type gets neither touch input nor AI.
            if ((int)playerType > 10)
            {
                openAI();
            }
        }

        /// <summary>
        /// Does nothing, and leaves mAIEnabled false, when no AstarAI sits in the children.
        /// </summary>
        public void openAI()
        {
            mCharacterAI = GetComponentInChildren<AstarAI>();
            if (mCharacterAI == null)
            {
                return;
            }

            mCharacterAI.init();

            mAIEnabled = true;
        }

        /// <summary>
        /// Caches the sibling components before any Init call, and subscribes to the global
        /// character events that RemoveEvent undoes in OnDestroy.
        /// </summary>
        void Awake()
        {
            mUnitCont = gameObject.GetComponent<UnitControl>();
            mCharCatch = gameObject.GetComponent<CharacterCatch>();
            mCharRenderState = gameObject.GetComponent<CharacterRenderState>();
            mBuffManager = gameObject.GetComponent<BuffManager>();
            mIdentityIcon = transform.Find("IdentifyIcon").GetComponent<CharacterIdentifyIcon>();

            spriteArr = gameObject.GetComponentsInChildren<SpriteRenderer>();

            // Loaded once here and cloned by each doubleJumpAni call.
            mCharacterAssPrefab = Resources.Load("Prefab/Character/CharacterAss") as GameObject;

            InitEvent();
        }

        /// <summary>
        /// Facing is applied here rather than in Init, so it relies on Init having run in the same
        /// frame the object was created.
        /// </summary>
        void Start()
        {
            selfID = gameObject.GetInstanceID();

            mCharRenderState.SetFaceDirector(mInitFaceRight == true ? 1 : -1);
            showIdentifyIcon();
        }

        private bool mWithNoSync = false;

        private bool mInitFaceRight = false;

        private Transform mLevelGateParent;

        [Tooltip("进入关卡传送门的锁定时间")]
        public float mSelectLevelLockTime = 3.0f;

        /// <summary>
        /// Together with the next two fields this forms a start-up window: mAbortInput starts true,
        /// and Update clears it once mInputAbortTime seconds have built up.
        /// </summary>
        private float mInputAbortTimeDelta = 0;

        private float mInputAbortTime = 0.5f;

        private bool mAbortInput = true;

        private PlayerForInput mCurPlayerForInput;

        /// <summary>
        /// The start-up window keeps counting even while stunned. A stun only skips local input
        /// handling.
        /// </summary>
        void Update()
        {
            if (mAbortInput)
            {
                mInputAbortTimeDelta += Time.deltaTime;
                // At 60 fps each frame adds about 0.0167, so input opens after about 30 frames,
                // when the sum reaches 0.5.
                if (mInputAbortTimeDelta - mInputAbortTime >= 0.0f)
                {
                    mAbortInput = false;
                    mInputAbortTimeDelta = 0.0f;
                }
            }

            if (mBuffManager.CheckHasSuchBuff(Affix.EffectType.Stunned))
            {
                return;
            }


            // Mirror characters never read local input. Their movement comes only from synced
            // input events.
            if (!isMirror)
            {
                InputHandle();
            }


        }

        bool mIsDead = false;

        [SerializeField]
        [Tooltip("二段跳打屁位置偏移")]
        Vector3 mCharacterAssOffset = new Vector3(0, -0.16f, 0);

        //输入判断
        private void InputHandle()
        {
            //[0]本地玩家判断
            if (!Utility.isLocalPlayer(mPlayerID))
            {
                return;
            }
            //[1]死亡判断  
            if (mIsDead)
            {
                return;
            }
            //[2]穿越关卡锁操作判断
            if (mAbortInput)
            {
                return;
            }
            //[3]APP (AI 是APP) 跳出
            if ((int)playerType >= 10 || mAIEnabled)
            {
                return;
            }

            // Reaching here requires a local, living, non-AI player whose start-up window has
            // ended.
            int dir = 0;
            bool jump = false;
            bool pickDown = false;

            int pickUpDir = 0;
            bool pickUp = false;

            dir = MonoSingleton<CustomEasyTouch>.Instance.getDir();
            if (MonoSingleton<CustomEasyTouch>.Instance.jump())
            {
                jump = true;
            }
            if (MonoSingleton<CustomEasyTouch>.Instance.pickDown())
            {
                pickDown = true;
            }
            if (MonoSingleton<CustomEasyTouch>.Instance.pickUp())
            {
                pickUp = true;
            }
            // A negative up direction means drop down: it is passed as Jump's goDown flag in
            // no-sync mode.
            pickUpDir = MonoSingleton<CustomEasyTouch>.Instance.getUpDir();
            // A local player's own keys or pad, read through its PlayerForInput, count as well.
            if (mCurPlayerForInput != null)
            {
                if (dir == 0) dir = mCurPlayerForInput.GetXaxis();
                if (pickUpDir == 0) pickUpDir = mCurPlayerForInput.GetYaxis();
                jump |= mCurPlayerForInput.GetJump();
                pickDown |= mCurPlayerForInput.GetDownPick();
                pickUp |= mCurPlayerForInput.GetupPick();
            }

            // In no-sync mode, direction, jump and pick are applied straight away and nothing is
            // uploaded.
            if (mWithNoSync)
            {
                mUnitCont.mUnitMovebase.SetInputPlayerHorizontalSpeed(dir);

                if (jump)
                    mUnitCont.mUnitMovebase.Jump(pickUpDir < 0);

                if (pickDown)
                    mCharCatch.Pick();
            }
            else
            {
                // Only changes are sent. Holding right for ten frames uploads once, on the first
                // frame; releasing it uploads again with dir 0.
                if (dir != mPreDir ||
                    jump != mPreJump ||
                    pickDown != mPrePick ||
                    pickUpDir != mPreDown ||
                    pickUp != mPrePickUp)
                {
                    Singleton<CustomSteamClient>.Instance.uploadSyncInput(mPlayerID, dir, jump, pickDown, pickUpDir, pickUp);
                }

                // The previous values are refreshed every frame, whether or not an upload
                // happened, so the next comparison is always against the last frame.
                mPreDir = dir;
                mPreJump = jump;
                mPrePick = pickDown;
                mPreDown = pickUpDir;
                mPrePickUp = pickUp;
            }
        }

        /// <summary>
        /// Last-frame input snapshot used for change detection. mPreDown holds pickUpDir.
        /// </summary>
        private int mPreDir = 0;
        private bool mPreJump = false;
        private bool mPrePick = false;
        private int mPreDown = 0;

        private bool mPrePickUp = false;

        /// <summary>
        /// Reports the noSync flag passed to Init.
        /// </summary>
        public bool withNoServer()
        {
            return mWithNoSync;
        }

        /// <summary>
        /// Called from Start. The icon stays hidden for remote players and robots.
        /// </summary>
        public void showIdentifyIcon()
        {
            if (Utility.isLocalPlayer(mPlayerID) && !Utility.isRobot(mPlayerID))
            {
                mIdentityIcon.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// AI-controlled characters never show the pick scope.
        /// </summary>
        public void showCatchSope(bool show)
        {
            if (mAIEnabled)
            {
                return;
            }
            mCharRenderState.showPickScope(show);
        }

        /// <summary>
        /// mUnitMove is assigned in Init, so this must not be called before Init.
        /// </summary>
        public void handleSyncData(SyncEvent data)
        {
            mUnitMove.setSyncData(data);
        }

        public void setPropsRobot(PropsRobot pr)
        {
            mPropsRobot = pr;
        }



        /// <summary>
        /// Decodes the bit flags of one synced input frame and applies them to this character. Dead
        /// characters ignore input.
        /// </summary>
        private void onPlayerInput(EventBase eb)
        {
            if (isDead)
            {
                return;
            }

            InputSyncData syncData = eb.eventValue as InputSyncData;
            int dir = 0;

            if ((syncData.Param & (int)InputDataParam.Idle) > 0)
            {
                dir = 0;
            }
            if ((syncData.Param & (int)InputDataParam.Left) > 0)
            {
                dir = -1;
            }
            // The checks run in order, so the last match wins: a frame with both Left and Right
            // bits gives dir 1.
            if ((syncData.Param & (int)InputDataParam.Right) > 0)
            {
                dir = 1;
            }
            bool jump = (syncData.Param & (int)InputDataParam.Jump) > 0;
            bool goDown = ((syncData.Param & (int)InputDataParam.Down) > 0);

            bool pick = ((syncData.Param & (int)InputDataParam.Pick) > 0);
            bool pickBomb = ((syncData.Param & (int)InputDataParam.BombPick) > 0);

            // Facing is set from every frame's dir, including 0 for idle.
            mCharRenderState.SetFaceDirector(dir);

            mUnitCont.mUnitMovebase.SetInputPlayerHorizontalSpeed(dir);
            if (jump)
            {
                mUnitCont.mUnitMovebase.Jump(goDown);
            }

            // Picking is blocked while in a level gate, but movement and jumping still apply.
            if (!mUnitCont.isInLevelGate())
            {
                if (pick)
                {
                    mCharCatch.Pick();
                }
                if (pickBomb)
                {
                    // The bomb-pick key only grabs something when the hands are empty and the
                    // catch component allows a pick on key-up.
                    if (mCharCatch.GetCatchProp() == null && mCharCatch.keyUpCanPick())
                        mCharCatch.Pick();
                }
            }

            // Runs even inside a level gate, so the catch component always sees the current key
            // state.
            mCharCatch.pickKeySync(pickBomb, pick);

            // An attached robot receives the same decoded input.
            if (mPropsRobot != null)
            {
                mPropsRobot.input(dir, jump, goDown, pickBomb, pick);
            }
        }

        private void onPlayerLeaveLevelGate(EventBase eb)
        {
            mUnitMove.leaveLevelGate();
        }

        /// <summary>
        /// Only a character that is currently being carried broadcasts the request to clear its
        /// owner and child links, identified by instance ID.
        /// </summary>
        private void onRemoveBeCatchStatus(EventBase eb)
        {
            if (mUnitCont.mUnitMovebase.IsBeCatch)
            {
                EventCenter.Broadcast<int>(EGameEvent.Pick_ClearOwnerChildStatus, gameObject.GetInstanceID());
            }
        }

        /// <summary>
        /// Only the local player reacts, and only while grounded: velocity is cleared, then a push
        /// away from the prop is set.
        /// </summary>
        private void onPropsAddEffectPlayer(EventBase eb)
        {
            PropsAddEffectPlayer evObj = eb.eventValue as PropsAddEffectPlayer;
            ulong uid = (ulong)evObj.Uid;

            if (Utility.isLocalPlayer(uid.ToString()))
            {
                UnitMoveCharacter playerMove = transform.GetComponent<UnitMoveCharacter>();
                if (playerMove.IsGround)
                {
                    playerMove.Velocity = Vector2.zero;

                    UnitControl propsUC;
                    ulong propsID = (ulong)evObj.PropsID;
                    propsUC = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(propsID.ToString());
                    PropsWeight propsWeight = propsUC.transform.GetComponent<PropsWeight>();

                    // dir is the signed horizontal distance from the prop. Inside ±1 it snaps to
                    // ±1, and exactly 0 becomes -1.
                    float dir = transform.position.x - propsUC.transform.position.x;
                    if (dir <= 1 && dir >= -1)
                    {
                        dir = dir > 0 ? 1 : -1;
                    }
                    // The push falls off with distance: at 4 units it is 10/4 = 2.5, at 0.5 units
                    // it snaps to 10, and at -0.5 it is -10.
                    float boomSpeedDirResult = (1 / dir) * 10;

                    // Vertical push opposes the prop's drop speed, scaled by 1.2: a drop y of -5
                    // gives 6.
                    float boomSpeedYResult = -propsWeight.mDropSpeed.y * 1.2f;

                    playerMove.BeThrow(true);
                    playerMove.SetBoomEffectSpeed(new Vector2(boomSpeedDirResult, boomSpeedYResult));
                }
            }
        }

        /// <summary>
        /// Removes the same four keyed listeners Init added, so it depends on mPlayerID being
        /// unchanged.
        /// </summary>
        void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerInputDataEvent, mPlayerID), onPlayerInput);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerLeaveLevelGate, mPlayerID), onPlayerLeaveLevelGate);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerRemoveBeCatchStatusEvent, mPlayerID), onRemoveBeCatchStatus);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PropsAddEffectPlayer, onPropsAddEffectPlayer);

            RemoveEvent();

            // The gate holder is parented under the gate rather than under this character, so it
            // would outlive it without this explicit Destroy.
            if (mLevelGateParent != null)
            {
                Destroy(mLevelGateParent.gameObject);
            }
        }

        private GameObject mCharacterAssPrefab;

        /// <summary>
        /// The spawned effect is not parented, so it stays where it appeared while the character
        /// moves. It is flipped on x when the character faces left.
        /// </summary>
        public void doubleJumpAni()
        {
            Vector3 assPos = transform.position + mCharacterAssOffset;
            GameObject go = Instantiate(mCharacterAssPrefab) as GameObject;
            go.transform.position = assPos;
            Vector3 assScale = Vector3.one;
            if (!mCharRenderState.IsFaceRight)
            {
                assScale.x = -1;
            }
            go.transform.localScale = assScale;
        }

        /// <summary>
        /// mCurPlayerForInput exists only for control types below 4, so this throws for other
        /// types.
        /// </summary>
        public string getInputHandleString()
        {
            return mCurPlayerForInput.CallBackIsHandle();
        }

        /// <summary>
        /// Rumbles this character's pad when a local player plays it on one ("P0").
        /// </summary>
        public void SetVirbration()
        {
            if (mCurPlayerForInput != null && mCurPlayerForInput.CallBackIsHandle() == "P0")
            {
                mCurPlayerForInput.SetVirbration();
            }
        }

        public PlayerContorlType getControlType()
        {
            return playerType;
        }

        public bool isDead
        {
            get
            {
                return mIsDead;
            }
        }

        bool mInvincible = false;
        /// <summary>
        /// Setting it switches the shader toggle to 0 and stops the Animator on every child named
        /// "Character"; clearing it reverses both.
        /// </summary>
        public bool invincibel
        {
            get
            {
                return mInvincible;
            }
            set
            {
                mInvincible = value;

                // Renderers are collected again on every set. Reading Renderer.material gives each
                // renderer its own material instance.
                Renderer[] renderArrs = gameObject.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renderArrs)
                {
                    if (r.gameObject.name == "Character")
                    {
                        r.material.SetFloat("_NormalToggle", mInvincible == true ? 0 : 1);
                        r.gameObject.GetComponent<Animator>().enabled = !mInvincible;
                    }
                }
            }
        }

        //玩家受爆炸效果
        public void BoomDamage(Vector3 formPos, Vector2 boomEffect)
        {
            // Invincibility or a held shield cancels both the death report and the fling.
            if (mInvincible)
            {
                return;
            }

            if (mCharCatch.checkShiled())
            {
                return;
            }

            //判断玩家是否爆死亡
            if (!mIsDead)
            {
                // Only the host reports the death. Other peers only apply the fling once the death
                // has reached them.
                if (Singleton<CustomSteamClient>.Instance.isHost())
                {
                    Singleton<CustomSteamClient>.Instance.playerDead(mPlayerID);
                }
            }

            if (Utility.isLocalPlayer(mPlayerID))
            {
                // The fling applies only when mIsDead is already true at call time, so a hit that
                // first triggers the death report does not fling.
                if (mIsDead)
                {
                    // Unit direction away from the blast, scaled per axis: standing at (3,4) from
                    // a blast at the origin gives (0.6,0.8); with boomEffect (10,5) the fling is
                    // (6,4).
                    Vector2 deadFilyDir = (transform.position - formPos).normalized;
                    deadFilyDir.x = deadFilyDir.x * boomEffect.x;
                    deadFilyDir.y = deadFilyDir.y * boomEffect.y;

                    mUnitMove.setEffectWithDeath(deadFilyDir);
                }
            }
        }

        /// <summary>
        /// Same guards as BoomDamage, but the host reports the body being destroyed by the given
        /// prop instead of a death.
        /// </summary>
        public void damageWithNoBody(string propsID)
        {
            if (mInvincible)
            {
                return;
            }
            if (mCharCatch.checkShiled())
            {
                return;
            }
            if (Singleton<CustomSteamClient>.Instance.isHost())
            {
                Singleton<CustomSteamClient>.Instance.playerBodyDestroy(mPlayerID, propsID);
            }
        }

        /// <summary>
        /// Runs once: later calls return early. Plays the death sound, releases whatever is held,
        /// flags death, then tells the animator by selfID.
        /// </summary>
        public void dead()
        {
            if (mIsDead)
            {
                return;
            }

            mUnitCont.playAudio(PlayerAudioType.Snd_death);

            mCharCatch.dead();
            mIsDead = true;

            // Listeners match on selfID, the instance ID set in Start.
            EventCenter.Broadcast<int>(EGameEvent.Character_AnimChangeDeath, selfID);

            if (mPropsRobot != null)
            {
                mPropsRobot.changeController(null);
            }
        }

        //销毁操作
        public void destroy(string propsID)
        {
            // Marks the character dead without the death animation broadcast, unless dead()
            // already ran.
            if (!mIsDead)
            {
                mUnitCont.playAudio(PlayerAudioType.Snd_death);

                mCharCatch.dead();
                mIsDead = true;
            }

            // Unity destroys the object at the end of the frame, so the prop lookup below still
            // runs.
            Destroy(gameObject);

            // When the destroying prop has a chat message child, it is told which player it
            // consumed.
            UnitControl propsUC = MonoSingleton<PropsInSceneDatabase>.Instance.getUnitControlByID(propsID);
            if (propsUC != null)
            {
                PropsFrogChatMessage fcm = propsUC.GetComponentInChildren<PropsFrogChatMessage>();

                if (fcm != null)
                {
                    fcm.registerEvent(this.mPlayerID);
                }
            }
        }

        //事件===================================================
        private void InitEvent()
        {
            // These events are broadcast to every character; the stun handlers filter by selfID.
            EventCenter.AddListener<int>(EGameEvent.Character_BuffStunnedAdd, EventBuffStunnedAdd);
            EventCenter.AddListener<int>(EGameEvent.Character_BuffStunnedRemove, EventBuffStunnedRemove);
            EventCenter.AddListener(EGameEvent.Character_DeadVectory, EventCharacterDeadVectory);
        }

        private void RemoveEvent()
        {
            EventCenter.RemoveListener<int>(EGameEvent.Character_BuffStunnedAdd, EventBuffStunnedAdd);
            EventCenter.RemoveListener<int>(EGameEvent.Character_BuffStunnedRemove, EventBuffStunnedRemove);
            EventCenter.RemoveListener(EGameEvent.Character_DeadVectory, EventCharacterDeadVectory);
        }

        /// <summary>
        /// Adds the Stunned buff only when the buff table has an entry for it, and hides the pick
        /// scope either way.
        /// </summary>
        private void EventBuffStunnedAdd(int id)
        {
            if (id != selfID)
            {
                return;
            }

            Affix e = null;
            if (GameLogic.mInstance.mBuffDataEditor.mAffixDics.TryGetValue(Affix.EffectType.Stunned, out e))
            {
                mBuffManager.AddBuff(e, new Vector3());
            }

            showCatchSope(false);
        }

        private void EventBuffStunnedRemove(int id)
        {
            if (id != selfID)
            {
                return;
            }

            mBuffManager.RemoveBuff(Affix.EffectType.Stunned);
        }

        /// <summary>
        /// Every character listening destroys itself on this event.
        /// </summary>
        private void EventCharacterDeadVectory()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Returns false for any id.
        /// </summary>
        private bool JudgeAccordanceBySteamID(long id)
        {
            return false;
        }

        /// <summary>
        /// Throws when no SpriteRenderer was found in Awake.
        /// </summary>
        public SpriteRenderer GetSpriteIconRenderer()
        {
            return spriteArr[0];
        }

        /// <summary>
        /// Returns -1 when nothing is held, otherwise the held prop's instance ID.
        /// </summary>
        public int CatchPropID()
        {
            GameObject tProps = mCharCatch.GetCatchProp();
            if (tProps == null)
            {
                return -1;
            }
            return tProps.GetInstanceID();
        }

        /// <summary>
        /// gate是玩家gate
        /// </summary>
        public void enterLeveGate(bool enter, Transform gate = null)
        {
            // Leaving relies on the holder created by an earlier enter. With no prior enter,
            // mLevelGateParent is null.
            if (enter) 
            {
                mUnitCont.playerInGate(enter);
                mCharCatch.enterLevelGate();

                // The holder is created once per character, named with the player id, and reused
                // on later entries.
                if (mLevelGateParent == null)
                {
                    mLevelGateParent = new GameObject("LevelGateParent" + mPlayerID).transform;
                    mLevelGateParent.gameObject.AddComponent<Lobby.PlayerWithLevelGate>();
                }

                // Scale is reset before reparenting. The holder then sits at a fixed local offset
                // above the gate's origin.
                mLevelGateParent.localScale = Vector3.one;
                mLevelGateParent.parent = gate;
                mLevelGateParent.localPosition = new Vector3(0, 0.87f, 0);
                mLevelGateParent.GetComponent<Lobby.PlayerWithLevelGate>().playerEnter(transform, mSelectLevelLockTime);
                mUnitCont.playAudio(PlayerAudioType.Snd_chuansong);
            }
            else
            {
                // Leaving goes through the holder, which uses the same lock time as entering.
                mLevelGateParent.GetComponent<Lobby.PlayerWithLevelGate>().playerLeave(mSelectLevelLockTime, mUnitCont);
            }
        }

        /// <summary>
        /// False when no gate has been entered yet.
        /// </summary>
        public bool isGateEntering()
        {
            return mLevelGateParent != null && mLevelGateParent.GetComponent<Lobby.PlayerWithLevelGate>().isEntering();
        }

        /// <summary>
        /// Mirror characters skip local input in Update.
        /// </summary>
        public void SetMirrorState(bool _isMirror)
        {
            this._isMirror = _isMirror;
        }

        public string mPlayerID;

        /// <summary>
        /// Set in Init from the client's stored hue for this player.
        /// </summary>
        public int HueValue;

        /// <summary>
        /// Pushes hue, saturation and value to each renderer named "Character", then gives the same
        /// colour to the identity icon and, when present, the chat bubble.
        /// </summary>
        private void SetCharacterCustomColor(int hue)
        {
            Renderer[] renderArrs = gameObject.GetComponentsInChildren<Renderer>();
            ColorGenerator.CustomColor cc = Singleton<ColorGenerator>.Instance.getColor(hue);
            foreach (Renderer r in renderArrs)
            {
                if (r.gameObject.name == "Character")
                {
                    r.material.SetInt("_Hue", cc.hue);
                    r.material.SetFloat("_Saturation", cc.staturation);
                    r.material.SetFloat("_Value", cc.value);
                }
            }

            mIdentityIcon.setColor(cc);

            CharacterChatShowMsg charMsg = GetComponentInChildren<CharacterChatShowMsg>();
            if (charMsg != null)
            {
                charMsg.setColor(hue);
            }
        }

    }
}
