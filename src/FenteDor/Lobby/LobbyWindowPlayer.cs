/*
 * Drives one lobby window slot. An empty slot shows a placeholder sprite. When given a character,
 * the slot swaps in a panel with the player's nickname, colour and, for local players, their input
 * hint. Each swap chains two DOTween scales: the outgoing sprite shrinks to zero, then the
 * incoming one grows to 0.5. mPlayerID marks the slot as taken and is what
 * LobbyWindowPlayerManager reads. Keyboard labels refresh when a settings-save response event
 * arrives.
 */
using UnityEngine;
using DG.Tweening;
using FenteDor.Unit.Character;
using FenteDor.Unit;
using System.Collections.Generic;

namespace FenteDor.Lobby {
	public class LobbyWindowPlayer : MonoBehaviour {

		private GameObject mDefaultSprite;
		private GameObject mPlayerBGSprite;
		private SpriteRenderer mRoleSprite;
		private SpriteRenderer mPlayerSprite;
		private TextMesh mPlayerName;
		private GameObject mKeyBGSprite;
		private GameObject mKeyboardSprite;
		private GameObject mJoystickSprite;
		/// <summary>
		/// Empty means the slot is free. It is set as soon as setPlayer runs, before the animation
		/// ends, so the slot counts as taken or free at once.
		/// </summary>
		private string mPlayerID = string.Empty;
		/// <summary>
		/// Input handle of a local occupant; "P0" is shown with the joystick icon.
		/// </summary>
		private string mPlayerInputHandle;

		private float mDefaultSpriteScale = 0.5f;
		private float mPlayerBGSpriteScale = 0.5f;
		/// <summary>
		/// Each scale step lasts 0.2 s, so a full swap takes 0.4 s.
		/// </summary>
		private float mDuration = 0.2f;

		/// <summary>
		/// Key labels in the keyboard object's child order; updateKeyBoard writes indices 0 to 5,
		/// so at least six children are needed.
		/// </summary>
		private List<TextMesh> mKeyList = new List<TextMesh>();
		
		void Awake() {
			mDefaultSprite = transform.Find("D").gameObject;
			mPlayerBGSprite = transform.Find("_0007_A").gameObject;
			mRoleSprite = transform.Find("_0007_A/PlayerRole").GetComponent<SpriteRenderer>();
			mPlayerSprite = transform.Find("_0007_A/p1").GetComponent<SpriteRenderer>();
			mPlayerName = transform.Find("_0007_A/p1/PlayerName").GetComponent<TextMesh>();
			mKeyBGSprite = transform.Find("_0007_A/key_bg").gameObject;
			mKeyboardSprite = transform.Find("_0007_A/key_bg/keyboard").gameObject;
			mJoystickSprite = transform.Find("_0007_A/key_bg/JoyStick").gameObject;

			for (int i = 0; i < mKeyboardSprite.transform.childCount; i++) {
				TextMesh key = mKeyboardSprite.transform.GetChild(i).GetComponent<TextMesh>();
				mKeyList.Add(key);
			}

		}

		void OnEnable() {
			Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.SaveJsonResoponse, onSettingChanged);
		}

		void OnDisable() {
			Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.SaveJsonResoponse, onSettingChanged);
		}

		public void setPlayer(CharacterBase info) {
			if (info == null) {
				mPlayerID = string.Empty;
				mDefaultSprite.transform.DOKill();
				Vector3 localScale = mDefaultSprite.transform.localScale;
				//表明是空的，那就执行缩放动画
				if (localScale.x == 1) {
					return;
				}
				//小角色缩放成0
				Vector3 roleScale = mPlayerBGSprite.transform.localScale;
				roleScale.x = 0;
				roleScale.y = 0;
				
				// Shrinks the player panel to zero, then grows the placeholder to 0.5.
				mPlayerBGSprite.transform.DOScale(roleScale, mDuration).OnComplete(() => {
					Vector3 scale = mDefaultSprite.transform.localScale;
					scale.x = mDefaultSpriteScale;
					scale.y = mDefaultSpriteScale;
					mDefaultSprite.transform.DOScale(scale, mDuration);
				});
				return;
			}
			mPlayerID = info.mPlayerID;
			Vector3 defaultScale = mDefaultSprite.transform.localScale;
			defaultScale.x = 0;
			defaultScale.y = 0;
			// The placeholder shrinks first; only then does the panel grow and receive the
			// player's details.
			mDefaultSprite.transform.DOScale(defaultScale, mDuration).OnComplete(()=>{
				Vector3 scale = mPlayerBGSprite.transform.localScale;
				scale.x = mPlayerBGSpriteScale;
				scale.y = mPlayerBGSpriteScale;
				mPlayerBGSprite.transform.DOScale(scale, mDuration);
				updateInfo(info);
			});
		}

		public string getPlayerID() {
			return mPlayerID;
		}

		private void updateInfo(CharacterBase info) {
			mPlayerName.text = Utility.getSteamPlayerNick(info.mPlayerID);
			int value = info.HueValue;

			// HueValue is mapped to hue, saturation and value, which are written to both sprites'
			// shader properties. Renderer.material gives each renderer its own instance, so slots
			// do not recolour each other.
			ColorGenerator.CustomColor custom = Singleton<ColorGenerator>.Instance.getColor(value);
			mRoleSprite.material.SetInt("_Hue", custom.hue);
			mRoleSprite.material.SetFloat("_Saturation", custom.staturation);
			mRoleSprite.material.SetFloat("_Value", custom.value);

			mPlayerSprite.material.SetInt("_Hue", custom.hue);
			mPlayerSprite.material.SetFloat("_Saturation", custom.staturation);
			mPlayerSprite.material.SetFloat("_Value", custom.value);

			bool isLocal = Utility.isLocalPlayer(info.mPlayerID);
			if (isLocal) {
				mKeyBGSprite.SetActive(true);
				mPlayerInputHandle = info.getInputHandleString();
				// A "P0" handle shows the joystick icon; any other handle shows the keyboard with
				// its bound keys.
				if (mPlayerInputHandle == "P0") {
					mJoystickSprite.SetActive(true);
					mKeyboardSprite.SetActive(false);
				}
				else {
					mJoystickSprite.SetActive(false);
					mKeyboardSprite.SetActive(true);
					updateKeyBoard();
				}

				// A local player's sprite moves to x = -0.9 to leave room for the key panel; a
				// remote player's sprite is centred at 0.
				Vector3 playerPos = mPlayerSprite.transform.localPosition;
				playerPos.x = -0.9f;
				mPlayerSprite.transform.localPosition = playerPos;
			}
			else {
				mKeyBGSprite.SetActive(false);
				Vector3 playerPos = mPlayerSprite.transform.localPosition;
				playerPos.x = 0;
				mPlayerSprite.transform.localPosition = playerPos;
			}
		}

		private void updateKeyBoard() {
			// Fills the six labels from the saved bindings for this input handle.
			GameSettingOther setting = Singleton<SettingData>.Instance.GetSettingData(mPlayerInputHandle);
			mKeyList[0].text = Singleton<SettingData>.Instance.GetKeyString(setting.one);
			mKeyList[1].text = Singleton<SettingData>.Instance.GetKeyString(setting.two);
			mKeyList[2].text = Singleton<SettingData>.Instance.GetKeyString(setting.three);
			mKeyList[3].text = Singleton<SettingData>.Instance.GetKeyString(setting.four);
			mKeyList[4].text = Singleton<SettingData>.Instance.GetKeyString(setting.five);
			mKeyList[5].text = Singleton<SettingData>.Instance.GetKeyString(setting.six);
		}

		private void onSettingChanged(EventBase eb) {
			// Only occupied slots using the keyboard refresh their labels.
			if (string.IsNullOrEmpty(mPlayerID)) {
				return;
			}
			if (mPlayerInputHandle == "P0") {
				return;
			}
			updateKeyBoard();
		}

	}
}
