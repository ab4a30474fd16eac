/*
 * Matchmaking wait panel. While enabled it listens for input, puts the selection on its cancel
 * button and shows a joystick or keyboard hint based on player one's input. Cancelling clears the
 * network client's matching flag and closes the panel through UIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace FenteDor.UI
{
    public class UIMatchPanel : MonoBehaviour, KeyInputListener
    {
        private Button mCanelButton;
        void Awake()
        {
            mCanelButton = transform.Find("BG/UPbg/OK").GetComponent<Button>();

            mCanelButton.onClick.AddListener(OnClickCanel);
        }

        void OnEnable()
        {
            Singleton<InputNewManager>.Instance.Register(this);
            EventSystem.current.SetSelectedGameObject(mCanelButton.gameObject);

            FenteDor.Unit.Character.CharacterBase character = MonoSingleton<FenteDor.Lobby.LobbyRule>.Instance.getCharacterBaseByType(FenteDor.Unit.Character.PlayerContorlType.P1);
            // An input handle string of "P0" shows the joystick hint; any other value, or no P1
            // character, shows the keyboard hint.
            if (character != null && character.getInputHandleString() == "P0")
            {
                transform.Find("BG/JoystcikNotice").gameObject.SetActive(true);
                transform.Find("BG/KeyBoardNotice").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("BG/JoystcikNotice").gameObject.SetActive(false);
                transform.Find("BG/KeyBoardNotice").gameObject.SetActive(true);
            }
            
            
        }

        void OnDisable()
        {
            // Unregistering is deferred until the end of this frame and runs on Main.Instance, so
            // the listener stays registered for the rest of the frame in which the panel closed.
            Main.Instance.StartCoroutine(waitFrame());
        }


        private IEnumerator waitFrame()
        {
            yield return new WaitForEndOfFrame();
            Singleton<InputNewManager>.Instance.UnRegister(this);
        }

        void OnClickCanel()
        {
            Singleton<FenteDor.Net.CustomSteamClient>.Instance.isMatching = false;

            MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Match);
        }
        public bool KeyPress(Key key)
        {
            switch (key)
            {
                // Keyboard Enter is consumed with no action here, since clicks go through the
                // button's onClick. JoystickEnter cancels only while the cancel button is
                // selected.
                case Key.Enter:
                    return true;
                case Key.JoystickEnter:
                    if ( EventSystem.current.currentSelectedGameObject == mCanelButton.gameObject)
                    {
                        MonoSingleton<AudioManager>.Instance.uiAudio(UIAudioType.snd_cancel);
                        OnClickCanel();
                    }
                    return true;
            }
            return false;

        }
        public bool KeyRelease(Key key)
        {
            return false;
        }
    }
}
