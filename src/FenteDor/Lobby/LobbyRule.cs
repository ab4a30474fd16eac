/*
 * Coordinates the lobby as a MonoSingleton. It spawns a character for each member, removes
 * characters on leave, forwards sync data to them and tracks who stands in the public and private
 * room gates. Characters are keyed by user ID in mPlayers and mirrored into window slots through
 * LobbyWindowPlayerManager. Gate picks are stored per room type in mSelects. After each pick or
 * leave, checkSelects starts level choice when every player picked private. When every player
 * picked public, it starts matchmaking online or level choice offline. The mSelects lists are
 * created in Start, so handlers that index them rely on Start having run.
 */
using UnityEngine;
using System.Collections;
using FenteDor.Unit.Character;
using System.Collections.Generic;
using System;
using FenteDor.UI;
using FenteDor.Unit;
using FenteDor.Net;

namespace FenteDor.Lobby {
	
	public class LobbyRule : MonoSingleton<LobbyRule> {

		private RoomGateTrigger mPrivateGate;
		private RoomGateTrigger mPublicGate;
		/// <summary>
		/// Entry door, opened one second before each spawn.
		/// </summary>
		public LobbyGateController leftGate;
		public Transform playerSpawnPosition;
		/// <summary>
		/// Spawned characters by user ID; the count is the number every gate list is compared with.
		/// </summary>
		private Dictionary<string,CharacterBase> mPlayers = new Dictionary<string, CharacterBase>();
		/// <summary>
		/// User IDs standing in each room gate; both lists are added in Start.
		/// </summary>
		private Dictionary<RoomGateTrigger.RoomType,List<string>> mSelects = new Dictionary<RoomGateTrigger.RoomType, List<string>>();
		private LobbyWindowPlayerManager mWindowPlayerManager;
		
		public override void Awake() {
			base.Awake();
			mWindowPlayerManager = transform.Find("Window").GetComponent<LobbyWindowPlayerManager>();
			mPrivateGate = transform.Find("Triggers/PrivateRoomGate").GetComponent<RoomGateTrigger>();
			mPublicGate = transform.Find("Triggers/PublicRoomGate").GetComponent<RoomGateTrigger>();

		}

		// Use this for initialization
		void Start() {
			mSelects.Add(RoomGateTrigger.RoomType.Public, new List<string>());
			mSelects.Add(RoomGateTrigger.RoomType.Private, new List<string>());
		}

		void OnEnable() {
			// Spawns the current members unless the client is host and isEnterDefault is true.
			// onEnterLobby also spawns, and addPlayer skips IDs it already has.
			if (!Singleton<CustomSteamClient>.Instance.isHost() || !Singleton<CustomSteamClient>.Instance.isEnterDefault()) {
				StartCoroutine(initPlayer());
			}
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.EnterLobbyEvent, onEnterLobby);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.NewPlayerEnterEvent, onNewPlayerEnter);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.NewLocalPlayerEnterEvent, onNewLocalPlayerEnter);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerSyncEvent, onPlayerSync);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.MatchCancelEvent, onMatchCancel);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.GateChoiceEvent, onGateRoomChoice);
			// The banner is shown while the lobby is enabled and hidden in OnDisable.
			Utility.showTGSDKBanber(true);
		}
		void OnDisable() {
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.EnterLobbyEvent, onEnterLobby);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.NewPlayerEnterEvent, onNewPlayerEnter);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.NewLocalPlayerEnterEvent, onNewLocalPlayerEnter);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerSyncEvent, onPlayerSync);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.MatchCancelEvent, onMatchCancel);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.GateChoiceEvent, onGateRoomChoice);
			Utility.showTGSDKBanber(false);
		}

		void OnDestroy() {
			StopAllCoroutines();
		}

		//获取玩家
		public UnitControl getPlayerControlByID(string id) {
			CharacterBase cb = null;
			if (mPlayers.TryGetValue(id,out cb)) {
				return cb.GetComponent<UnitControl>();
			}

			return null;
		}

		/// <summary>
		/// Returns the first character with this control type in dictionary order, or null.
		/// </summary>
		public CharacterBase getCharacterBaseByType(PlayerContorlType type) {
			foreach (var item in mPlayers) {
				if (item.Value.getControlType() == type) {
					return item.Value;
				}
			}

			return null;
		}

		/// <summary>
		/// Opens the door, waits one second, then adds every current member. A second run for the
		/// same members adds nothing new.
		/// </summary>
		private IEnumerator initPlayer() {
			leftGate.open(true);
			yield return new WaitForSeconds(1);
			List<string> playerList = new List<string>();
			List<PlayerInfo> infoList = Singleton<CustomSteamClient>.Instance.getCurrentMembers();
			for (int i = 0;   i < infoList.Count;   i++) {
				playerList.Add(Utility.getUserID(infoList[i]));
			}
			for (int i = 0; i < playerList.Count; i++) {
				addPlayer(playerList[i]);
			}
		}

		private void onEnterLobby(EventBase eb) {
			StartCoroutine(initPlayer());
		}

		private void onNewPlayerEnter(EventBase eb) {
			JoinResp response = eb.eventValue as JoinResp;
			// One coroutine per joined player, each waiting its own second before spawning.
			for (int i = 0; i < response.JoinPlayerList.Count; i++) {
				StartCoroutine(newPlayerEnter(Utility.getUserID(response.JoinPlayerList[i])));
			}
		}

		private void onNewLocalPlayerEnter(EventBase eb) {
			PlayerInfo info = eb.eventValue as PlayerInfo;
			StartCoroutine(newPlayerEnter(Utility.getUserID(info)));
		}

		/// <summary>
		/// Removes the character, its gate picks and its window slot. With fewer than two players
		/// left, the private gate cannot be used: anyone still in it is pushed out, the list is
		/// cleared, and hideGateDelay switches to the public gate. Example: three players, two in
		/// the public gate, the third leaves; checkSelects then sees 2 of 2 public and starts
		/// matchmaking.
		/// </summary>
		private void onPlayerLeave(EventBase eb) {
			string uid = eb.eventValue as string;
			CharacterBase cb = null;
			if (mPlayers.TryGetValue(uid, out cb)) {
				cb.mCharCatch.cancelCatch();
				Destroy(cb.gameObject);
				mPlayers.Remove(uid);
				mSelects[RoomGateTrigger.RoomType.Private].Remove(uid);
				mSelects[RoomGateTrigger.RoomType.Public].Remove(uid);
				mWindowPlayerManager.removePlayer(uid);
			}
			if (mPlayers.Count < 2) {
				for (int i = 0; i < mSelects[RoomGateTrigger.RoomType.Private].Count; i++) {
					CharacterBase other = mPlayers[mSelects[RoomGateTrigger.RoomType.Private][i]];
					if (other != null) {
						UnitMoveCharacter move = other.mUnitCont.mUnitMovebase as UnitMoveCharacter;
						move.leaveLevelGate();
					}
				}
				mSelects[RoomGateTrigger.RoomType.Private].Clear();
				StartCoroutine(hideGateDelay());
			}
			checkSelects();
		}

		private void onPlayerSync(EventBase eb) {
			SyncEvent sync = eb.eventValue as SyncEvent;
			string key = Utility.getUserID(sync.Uid,sync.LocalID);
			CharacterBase cb = null;
			if (mPlayers.TryGetValue(key,out cb)) {
				cb.handleSyncData(sync);
			}
		}

		private void onMatchCancel(EventBase eb) {
			StartCoroutine(kickAllPlayerFromPubicGate());
		}
		private void onGateRoomChoice(EventBase eb) {
			// eventValue carries the user ID and data carries the RoomType.
			GateChoiceEvent choice = (GateChoiceEvent)eb;
			string uid = choice.eventValue as string;
			RoomGateTrigger.RoomType type = (RoomGateTrigger.RoomType)choice.data;
			// When the last player cancels, the other gate's show(true) runs again. The private
			// gate only does so while more than one player is present.
			if (choice.cancel) {
				mSelects[type].Remove(uid);
				if (mSelects[type].Count == 0) {
					if (type == RoomGateTrigger.RoomType.Private) {
						mPublicGate.show(true);
					}
					else {
						if (mPlayers.Count > 1) {
							mPrivateGate.show(true);
						}
					}
				}
			}
			else {
				// A repeat pick is not added twice. Only the first picker calls show(false) on
				// the other gate.
				if (!mSelects[type].Contains(uid)) {
					mSelects[type].Add(uid);
				}
				if (mSelects[type].Count == 1) {
					if (type == RoomGateTrigger.RoomType.Private) {
						mPublicGate.show(false);
					}
					else {
						mPrivateGate.show(false);
					}
				}
			}
			checkSelects();
		}

		private void addPlayer(string uid) {
			//只有没有该玩家的时候添加
			if (mPlayers.ContainsKey(uid)) {
				return;
			}
			// The prefab is loaded and instantiated for each new player at the spawn point.
			GameObject go = Instantiate(Resources.Load("Prefab/Character/Character")) as GameObject;
			go.transform.position = playerSpawnPosition.position;
			CharacterBase cb = go.GetComponent<CharacterBase>();
			// Remote players get POther; local players get the control type UserInfo holds for
			// their ID.
			PlayerContorlType type = PlayerContorlType.POther;
			if (Utility.isLocalPlayer(uid)) {
				type = Singleton<UserInfo>.Instance.getControlTypeByID(uid);
			}
			cb.Init(uid, type);
			mPlayers.Add(uid, cb);
			// The character enters thrown with speed (3,3) and a jump sound, then takes a free
			// window slot.
			cb.mUnitCont.mUnitMovebase.BeThrow();
			cb.mUnitCont.mUnitMovebase.SetBoomEffectSpeed(new Vector2(3, 3));
			cb.mUnitCont.playAudio(PlayerAudioType.Snd_jump);
			mWindowPlayerManager.addPlayer(cb);
		}
		
		private IEnumerator newPlayerEnter(string uid) { 
			leftGate.open(true);
			yield return new WaitForSeconds(1);
			addPlayer(uid);
		}

		/// <summary>
		/// After 0.5 s the private gate is switched off and the public gate on.
		/// </summary>
		private IEnumerator hideGateDelay() {
			yield return new WaitForSeconds(0.5f);
			mPrivateGate.show(false);
			mPublicGate.show(true);
		}

		private void checkSelects() {
			// Without this early return, an empty lobby would pass 0 == 0 and start level choice.
			if (mPlayers.Count == 0) {
				return;
			}
			if (mSelects[RoomGateTrigger.RoomType.Private].Count == mPlayers.Count) {
				Singleton<CustomSteamClient>.Instance.enterLevelChoice();
			}
			// The public branch is skipped once gameState is GS_LevelChoice. Example: two players
			// both in public while online opens the match UI and calls matchLobby.
			if (mSelects[RoomGateTrigger.RoomType.Public].Count == mPlayers.Count && Singleton<CustomSteamClient>.Instance.gameState != GameState.GS_LevelChoice) {
				if (Singleton<CustomSteamClient>.Instance.isOnline()) {
					MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Match);
					Singleton<CustomSteamClient>.Instance.matchLobby();
				}
				else {
					Singleton<CustomSteamClient>.Instance.enterLevelChoice();
				}
			}
		}

		/// <summary>
		/// One second after a match cancel, every character is pushed out of the gate it is in.
		/// </summary>
		private IEnumerator kickAllPlayerFromPubicGate() {
			yield return new WaitForSeconds(1);
			foreach (var item in mPlayers) {
				UnitMoveCharacter move = item.Value.mUnitCont.mUnitMovebase as UnitMoveCharacter;
				move.leaveLevelGate();
			}
		}
	}
}
