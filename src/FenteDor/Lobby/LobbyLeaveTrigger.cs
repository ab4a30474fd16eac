/*
 * Handles a character walking into the lobby's leave gate. The character is hidden, freed from any
 * catch and recorded by player ID. A local player then either gets a confirm dialog to return to
 * the title screen (only one local player) or is reported as leaving through the network client. A
 * later leave-with-gate event either forgets the record (Leave true) or brings the hidden
 * character back out through the opened leave gate (Leave false). Records are also dropped on
 * trigger exit and on player leave.
 */
using UnityEngine;
using System.Collections;
using FenteDor.Unit;
using FenteDor.UI;
using FenteDor.Unit.Character;
using System.Collections.Generic;
using FenteDor.Net;

namespace FenteDor.Lobby {
	public class LobbyLeaveTrigger : MonoBehaviour {

		/// <summary>
		/// Velocity given to a character thrown back out in reEnter; the default (-3,3) sends it up
		/// and toward negative x.
		/// </summary>
		[SerializeField]
		[Tooltip("出来的速度")]
		private Vector2 mJumpSpeed = new Vector2(-3,3);
		private LobbyGateController mController;

		private static UIComomPanel.OnClick mj;

		/// <summary>
		/// Characters that entered and were hidden, keyed by player ID. It is used to bring them
		/// back and to ignore repeat triggers.
		/// </summary>
		private Dictionary<string,CharacterBase> mPlayers = new Dictionary<string, CharacterBase>();
		
		void Awake() {
			mController = GameObject.Find("Background/LeaveGate").GetComponent<LobbyGateController>();
		}

		void OnEnable() {
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.LeaveLobbyWithGateEvent, onLeaveLobbyWithGate);
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
		}

		void OnDisable() {
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.LeaveLobbyWithGateEvent, onLeaveLobbyWithGate);
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLeaveEvent, onPlayerLeave);
		}

		private void onLeaveLobbyWithGate(EventBase eb) {
			LeaveLobbyWithGate data = eb.eventValue as LeaveLobbyWithGate;
			// Leave true means the player really left, so only the record is dropped. The key must
			// be built the same way as the mPlayerID stored in OnTriggerEnter2D.
			if (data.Leave) {
				mPlayers.Remove(Utility.getUserID(data.PlayerID, data.LocalID));
				return;
			}
			CharacterBase cb = null;
			if (mPlayers.TryGetValue(Utility.getUserID(data.PlayerID,data.LocalID),out cb)) {
				StartCoroutine(reEnter(cb));
			}
		}

		/// <summary>
		/// Opens the leave gate and waits 0.5 s before reactivating the character at this trigger,
		/// facing -1 and thrown with mJumpSpeed. The record stays in mPlayers, so the character
		/// reappearing inside the trigger is ignored by OnTriggerEnter2D until OnTriggerExit2D
		/// removes it.
		/// </summary>
		private IEnumerator reEnter(CharacterBase cb) {
			mController.open(true);
			yield return new WaitForSeconds(0.5f);
			cb.gameObject.SetActive(true);
			cb.transform.position = transform.position;
			cb.mCharRenderState.SetFaceDirector(-1);
			cb.mUnitCont.mUnitMovebase.BeThrow();
			cb.mUnitCont.setBoomEffectSpeed(mJumpSpeed);
		}

		private void onPlayerLeave(EventBase eb) {
			string uid = eb.eventValue as string;
			mPlayers.Remove(uid);
		}

		void OnTriggerEnter2D(Collider2D other) {
			CharacterBase cb = other.gameObject.GetComponentInParent<CharacterBase>();
			CharacterCatch caught = other.gameObject.GetComponentInParent<CharacterCatch>();
			if (cb == null)
				return;
			//是否已经触发过
			if (mPlayers.ContainsKey(cb.mPlayerID)) {
				return;
			}
			caught.enterLevelGate();
			mPlayers.Add(cb.mPlayerID, cb);
			//解除被抓
			if (cb.mUnitCont.IsBeCatch) {
				// Clears the catching unit's state first, then this unit's own caught flag.
				cb.mUnitCont.CatchParentObj.GetComponent<UnitCatch>().clearCatchState();
				cb.mUnitCont.SetCatch(false,null, null);
			}

			cb.gameObject.SetActive(false);
			// Remote characters are only hidden here. They wait for a LeaveLobbyWithGateEvent to
			// be forgotten or brought back.
			if (Utility.isLocalPlayer(cb.mPlayerID)) {
				//本机玩家 
				if (Singleton<UserInfo>.Instance.getLocalPlayerList().Count == 1) {
					//如果只有一个本机玩家，则是返回主界面
					MonoSingleton<UIManager>.Instance.openComom(UIComomPanel.KeyType.OKAndCancel, UIComomPanel.CommonType.Worn,
						"确定1", "取消1", "确定要退出至标题界面吗", () => {
							// The count is checked again on confirm, because local players may
							// have changed while the dialog was open. The session is then reset to
							// a single P1 player, the lobby is left and the login logic is
							// entered.
							if (Singleton<UserInfo>.Instance.getLocalPlayerList().Count == 1) {
								//如果是只有一个本机玩家时按B
								Singleton<UserInfo>.Instance.clearLocalPlayerList();
								//将玩家设置为P1
								Singleton<UserInfo>.Instance.addLocalPlayer(PlayerContorlType.P1);
								Singleton<CustomSteamClient>.Instance.leaveLobby();
								Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_LOGIN, true.ToString());
							}

						}, () => {
							// Cancel reports the player as not leaving. reEnter only runs when a
							// LeaveLobbyWithGateEvent with Leave false arrives for this ID.
							Singleton<CustomSteamClient>.Instance.LeaveLobbyWithGate(cb.mPlayerID, false);
						});

				}
				else {
					// With several local players there is no dialog; this one is reported as
					// leaving straight away.
					Singleton<CustomSteamClient>.Instance.LeaveLobbyWithGate(cb.mPlayerID, true);
				}
			}
			
		}

		void OnTriggerExit2D(Collider2D other) {
			CharacterBase cb = other.gameObject.GetComponentInParent<CharacterBase>();
			if (cb == null)
				return;

			// Clears the record so the same character can trigger the gate again.
			mPlayers.Remove(cb.mPlayerID);
		}
	}
}
