/*
 * Tracks which player ids stand inside one gate and keeps the gate's Animator "HasPlayer" flag in
 * step with whether the gate is empty. Players enter by two routes. On the host, a 2D trigger
 * contact adds the player and broadcasts the entry through the Steam client. On other clients, the
 * per-gate PlayerEnterGate event arrives and is handled by enterGate. Players leave through
 * leaveGate, a player-leave event or a robot-removal event. Each entry and exit calls the virtual
 * onTrigger hook, with cancel true on exit, so subclasses can react to the change.
 */
using System.Collections.Generic;
using UnityEngine;
using FenteDor.Unit;
using FenteDor.Unit.Props;
using FenteDor.Unit.Character;
using FenteDor.Net;
namespace FenteDor.Lobby
{
    public class GateTrigger : PropsBase
    {
        Animator mAnimator;
        /// <summary>
        /// Ids currently inside this gate; the first entry sets HasPlayer true and the list
        /// dropping back to zero sets it false.
        /// </summary>
        List<string> mPlayers = new List<string>();
        string mIdentify;
        /// <summary>
        /// Stays false in this class, so OnTriggerEnter2D ignores every contact until a subclass
        /// sets it.
        /// </summary>
        protected bool mCanTrigger;
        protected override void Awake()
        {
            base.Awake();
            mAnimator = GetComponentInChildren<Animator>();
        }

        protected virtual void OnEnable()
        {
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.RemoveRobotEvent, onRemoveRobotEvent);
        }
        protected virtual void OnDisable()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.RemoveRobotEvent, onRemoveRobotEvent);
        }
        /// <summary>
        /// Reads the UnitControl's identify and builds this gate's entry event name from it, so
        /// network entries are only heard after this runs.
        /// </summary>
        public override void initialise()
        {
            var uc = GetComponent<UnitControl>();
            mIdentify = uc.identify;
            Singleton<EventDispatcher>.Instance.RegistEventListener(string.Format(EventNames.PlayerEnterGate, mIdentify), onPlayerEnter);
        }
        void OnDestroy()
        {
            // mIdentify is only set by initialise, so a gate that was never initialised has no
            // entry listener to remove.
            if (!string.IsNullOrEmpty(mIdentify))
            {
                Singleton<EventDispatcher>.Instance.UnregistEventListener(string.Format(EventNames.PlayerEnterGate, mIdentify), onPlayerEnter);
            }
        }
        void onPlayerLeave(EventBase eb)
        {
            string uid = eb.eventValue as string;
            if (mPlayers.Contains(uid))
            {
                mPlayers.Remove(uid);
                if (mPlayers.Count == 0)
                {
                    mAnimator.SetBool("HasPlayer", false);
                }
                onTrigger(uid, true);
            }
        }
        void onRemoveRobotEvent(EventBase eb)
        {
            string uid = eb.eventValue as string;
            if (mPlayers.Contains(uid))
            {
                mPlayers.Remove(uid);
                if (mPlayers.Count == 0)
                {
                    mAnimator.SetBool("HasPlayer", false);
                }
                onTrigger(uid, true);
            }
        }

        /// <summary>
        /// Rebuilds the player id from the message's player and local ids and passes the sender's
        /// game state so enterGate searches the matching room's roster.
        /// </summary>
        void onPlayerEnter(EventBase eb)
        {
            EnterGate eg = eb.eventValue as EnterGate;
            string uid = Utility.getUserID(eg.PlayerID, eg.LocalID);
            enterGate((GameState)eg.GameState, uid);
        }

        /// <summary>
        /// Looks the controller up in the rule that owns the given state; an unknown id or a state
        /// not listed leaves cont null and the gate is unchanged.
        /// </summary>
        public void enterGate(GameState gs, string uid)
        {
            UnitControl cont = null;
            switch (gs)
            {
                case GameState.GS_Lobby:
                    {
                        cont = MonoSingleton<LobbyRule>.Instance.getPlayerControlByID(uid);
                        break;
                    }
                case GameState.GS_LevelChoice:
                    {
                        cont = MonoSingleton<LevelChoiceRule>.Instance.getPlayerControlByID(uid);
                        break;
                    }
                case GameState.GS_Game:
                    {
                        cont = MonoSingleton<GameRuleManager>.Instance.getPlayerControl(uid);
                        break;
                    }
            }
            if (cont == null)
            {
                return;
            }
            mPlayers.Add(uid);
            cont.GetComponent<CharacterBase>().enterLeveGate(true, transform);
            onTrigger(uid);
            if (mPlayers.Count == 1)
            {
                mAnimator.SetBool("HasPlayer", true);
            }
        }
        public void leaveGate(CharacterBase cb)
        {
            if (cb == null)
            {
                return;
            }
            // A character still in the middle of entering is not removed, so the gate keeps it and
            // sends no cancel.
            if (cb.isGateEntering())
            {
                return;
            }
            mPlayers.Remove(cb.mPlayerID);
            Debug.Log("GateTrigger::OnTriggerExit2D   player:" + cb.mPlayerID + "   当前人数：" + mPlayers.Count);
            onTrigger(cb.mPlayerID, true);
            if (mPlayers.Count == 0)
            {
                mAnimator.SetBool("HasPlayer", false);
            }
        }
        void OnTriggerEnter2D(Collider2D other)
        {
            if (!mCanTrigger)
            {
                return;
            }
            // Only colliders on layer 10 are considered.
            if (other.gameObject.layer != 10)
            {
                return;
            }
            CharacterBase cb = other.GetComponentInParent<CharacterBase>();
            // A character already inside a gate, or still entering one, can't be captured by
            // another gate.
            if (cb.mUnitCont.isInLevelGate() || cb.isGateEntering())
            {
                return;
            }
            if (mPlayers.Contains(cb.mPlayerID))
            {
                return;
            }
            // Only the host turns physics contacts into entries; it records the player locally,
            // then sends enterGate so other clients apply the same entry through onPlayerEnter.
            if (Singleton<CustomSteamClient>.Instance.isHost())
            {
                mPlayers.Add(cb.mPlayerID);
                cb.enterLeveGate(true, transform);
                onTrigger(cb.mPlayerID);
                if (mPlayers.Count == 1)
                {
                    mAnimator.SetBool("HasPlayer", true);
                }
                Singleton<CustomSteamClient>.Instance.enterGate(cb.mPlayerID, mIdentify);
            }

        }

        /// <summary>
        /// Called after each entry with cancel false and after each exit with cancel true; does
        /// nothing here.
        /// </summary>
        protected virtual void onTrigger(string uid, bool cancel = false)
        {

        }
    }
}
