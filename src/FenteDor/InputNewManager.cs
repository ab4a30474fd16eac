/*
 * Turns raw keyboard and gamepad presses into menu Key values and hands them to registered
 * listeners, and offers per-key queries that PlayerForInput uses for movement, jump and pick. Each
 * frame, update calls anyKeyDown, which picks one key by a fixed priority and applies a 0.2 second
 * cooldown through isStart and mTime. KeyPreeDown then maps that key through mKeyMap and offers it
 * to the listeners from newest to oldest until one claims it. Event handlers keep mOpenUI and the
 * per-player joystick flags and handle indices current, and the three Control methods retarget the
 * UI input module's axis and button names. initialise must run before update or Register, since it
 * creates the list and the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using Rewired;




namespace FenteDor
{
    public class InputNewManager : Singleton<InputNewManager>
    {
        /// <summary>
        /// Listeners in registration order; KeyPreeDown walks it backwards, so the latest
        /// registration gets the first chance to claim a key.
        /// </summary>
        List<KeyInputListener> mListener;
        Dictionary<KeyCode, Key> mKeyMap;
        /// <summary>
        /// Set at the end of the frame after each UIPageExit event; while true, PlayerForInput
        /// returns neutral movement and anyKeyDown accepts the Joystick1Button0 and
        /// Joystick1Button1 presses.
        /// </summary>
        public bool mOpenUI = false;
        /// <summary>
        /// isStart marks a key accepted by anyKeyDown; update adds frame time to mTime and clears
        /// both after 0.2 seconds, so repeated directional input is accepted at most about five
        /// times a second.
        /// </summary>
        private float mTime;
        private bool isStart =false;
        /// <summary>
        /// When true, keys are still read and still start the cooldown, but they are never passed
        /// to listeners.
        /// </summary>
        public bool mFalseRefliction =false;
        public bool mFalseUGUI = true;
        public bool mFalseMouse = true;
        /// <summary>
        /// Per-player joystick flags and handle indices, written by GetHandleInput and
        /// InvateByFriends and read by PlayerForInput.Init to choose between gamepad and keyboard
        /// and to pick the binding set or pad list.
        /// </summary>
        public bool mIsoystickP1;
        public bool mIsoystickP2;
        public bool mIsoystickP3;
        public bool mIsoystickP4;
        public int mHandleIndexP1;
        public int mHandleIndexP2;
        public int mHandleIndexP3;
        public int mHandleIndexP4;

        /// <summary>
        /// Set to true by UIHolderKeyInput when the joystick back button opens the settings page.
        /// </summary>
        public bool mTrueJoyOrKey = false;
      

        public InputNewManager() { }


        UIHolderKeyInput mDefaultKeyInput;
        /// <summary>
        /// Builds the list and the key map before registering the default listener, because
        /// Register reads mListener; destroy undoes the two event subscriptions.
        /// </summary>
        public void initialise()
        {
            globInit();
            mDefaultKeyInput = new UIHolderKeyInput();
            Register(mDefaultKeyInput);

            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.UIPageExit, OpenUIPage);
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PlayerLockHandle, GetHandleInput);
        }

        public void destroy()
        {
            // Clearing keeps the list object, so Register works again afterwards without another
            // initialise; mKeyMap is kept as it is.
            mListener.Clear();
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.UIPageExit, OpenUIPage);
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PlayerLockHandle, GetHandleInput);
        }

        /// <summary>
        /// The event must be a PlayerHandleEvent or the cast throws; a player tag other than "P1"
        /// to "P4" changes nothing.
        /// </summary>
        private void GetHandleInput(EventBase data)
        {
            PlayerHandleEvent mdata = (PlayerHandleEvent)data;
            switch (mdata.p)
            {
                case "P1":
                    mIsoystickP1 = mdata.isLock;
                    mHandleIndexP1 = mdata.handleIndex;
                    break;
                case "P2":
                    mIsoystickP2 = mdata.isLock;
                    mHandleIndexP2 = mdata.handleIndex;
                    break;
                case "P3":
                    mIsoystickP3 = mdata.isLock;
                    mHandleIndexP3 = mdata.handleIndex;
                    break;
                case "P4":
                    mIsoystickP4 = mdata.isLock;
                    mHandleIndexP4 = mdata.handleIndex;
                    break;
            }
        }

        /// <summary>
        /// Player one always gets handle index 1; only the joystick flag depends on whether Rewired
        /// reports at least one connected joystick.
        /// </summary>
        public void InvateByFriends()
        {
            var b = ReInput.controllers.joystickCount > 0;
            if (b)
            {
                mIsoystickP1 = true;
                mHandleIndexP1 = 1;
            }
            else
            {
                mIsoystickP1 = false;
                mHandleIndexP1 = 1;
            }
        }

        public void LocalPlayerEnterLobby()
        {
        }
       


        /// <summary>
        /// Maps the key codes that anyKeyDown can return to menu Key values. Every code it returns
        /// has an entry, so the lookup in KeyPreeDown always finds one. Two buttons both map to
        /// JoystickBack, and anyKeyDown returns the Joystick8 codes from axis readings, not from
        /// button presses.
        /// </summary>
        void globInit()
        {
            mListener = new List<KeyInputListener>();
            mKeyMap = new Dictionary<KeyCode, Key>();
            mKeyMap.Add(KeyCode.Return, Key.Enter);
            mKeyMap.Add(KeyCode.Escape, Key.Back);
            mKeyMap.Add(KeyCode.LeftArrow, Key.Left);
            mKeyMap.Add(KeyCode.RightArrow, Key.Right);
            mKeyMap.Add(KeyCode.Joystick1Button7, Key.JoystickBack);
            mKeyMap.Add(KeyCode.Joystick1Button0, Key.JoystickEnter);
            mKeyMap.Add(KeyCode.Joystick8Button0, Key.JoystickUp);
            mKeyMap.Add(KeyCode.Joystick8Button1, Key.JoystickDown);
            mKeyMap.Add(KeyCode.Joystick1Button1, Key.JoystickBack);
            mKeyMap.Add(KeyCode.Joystick8Button2, Key.JoystickLeft);
            mKeyMap.Add(KeyCode.Joystick8Button3, Key.JoystickRight);
        }

        /// <summary>
        /// Duplicates are ignored, so each listener is offered a key at most once per press.
        /// </summary>
        public void Register(KeyInputListener keyInterface)
        {
            if (mListener.Contains(keyInterface))
            {
                return;
            }

            mListener.Add(keyInterface);
        }

        public void UnRegister(KeyInputListener keyInterface)
        {
            if (mListener.Contains(keyInterface))
            {
                mListener.Remove(keyInterface);
            }
        }

        /// <summary>
        /// Input is read before the cooldown advances, so the frame that accepts a key already
        /// counts toward its 0.2 seconds; at 60 frames per second about twelve updates pass before
        /// isStart clears.
        /// </summary>
        public void update()
        {
            KeyPreeDown();
            if (isStart)
            {
                mTime += Time.deltaTime;
                if (mTime >= 0.2f)
                {
                    isStart = false;
                    mTime = 0;
                }
            }
        }


        /// <summary>
        /// Iterates from the last listener down and stops at the first whose KeyPress returns true;
        /// mFalseRefliction is checked after anyKeyDown, so suppressed keys still start the
        /// cooldown.
        /// </summary>
        void KeyPreeDown()
        {
            KeyCode key = anyKeyDown();
            if (key == KeyCode.None) return;
            if (mFalseRefliction) return;
            for (int i = mListener.Count - 1; i >= 0; --i)
            {
                if (mListener[i].KeyPress(mKeyMap[key]))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Hides and locks the cursor and points the scene's CustomInputModule at the joystick axis
        /// and button names; KeyBoradControl and BothControl unlock the cursor and switch to
        /// keyboard-only or shared names.
        /// </summary>
        public void JoystickControl()
        {
            mFalseMouse = false;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            Main.Instance.GetComponentInChildren<CustomInputModule>().horizontalAxis = "Joystick_Horizontal_UI";
            Main.Instance.GetComponentInChildren<CustomInputModule>().verticalAxis = "Joystick_Vertical_UI";
            Main.Instance.GetComponentInChildren<CustomInputModule>().submitButton = "Joystick_Renturn_UI";
            Main.Instance.GetComponentInChildren<CustomInputModule>().cancelButton = "Joystick_Canel_UI";
        }

        public void KeyBoradControl()
        {
            mFalseMouse = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Main.Instance.GetComponentInChildren<CustomInputModule>().horizontalAxis = "Horizontal_UI";
            Main.Instance.GetComponentInChildren<CustomInputModule>().verticalAxis = "Vertical_UI";
            Main.Instance.GetComponentInChildren<CustomInputModule>().submitButton = "KeyBoard_Return_UI";
            Main.Instance.GetComponentInChildren<CustomInputModule>().cancelButton = "KeyBoard_Canel_UI"; 
        }

        public void BothControl()
        {
            mFalseMouse = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Main.Instance.GetComponentInChildren<CustomInputModule>().horizontalAxis = "Horizontal";
            Main.Instance.GetComponentInChildren<CustomInputModule>().verticalAxis = "Vertical";
            Main.Instance.GetComponentInChildren<CustomInputModule>().submitButton = "Submit";
            Main.Instance.GetComponentInChildren<CustomInputModule>().cancelButton = "Cancel";
        }

        /// <summary>
        /// Returns at most one key per frame, checked in this order: Escape, Return or KeypadEnter
        /// (both reported as Return), joystick buttons, arrow keys, then stick axes. Escape and
        /// Return ignore the cooldown; everything else returns None while isStart is set, and the
        /// two face buttons also need mOpenUI. The arrows use GetKey, so holding one repeats each
        /// time the cooldown expires.
        /// </summary>
        KeyCode anyKeyDown()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) return KeyCode.Escape;
            if (Input.GetKeyDown(KeyCode.Return)) return KeyCode.Return;
            if (Input.GetKeyDown(KeyCode.KeypadEnter)) return KeyCode.Return;
            if (Input.GetKeyDown(KeyCode.Joystick1Button7))
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick1Button7;
            }
            if (Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                if (!mOpenUI) return KeyCode.None;
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick1Button0;
            }
            if (Input.GetKeyDown(KeyCode.Joystick1Button1))
            {
                if (!mOpenUI) return KeyCode.None;
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick1Button1;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.LeftArrow;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.RightArrow;
            }
            // Axes are compared with exactly 1 or -1, so only full deflection counts; a reading of
            // 0.95, for example, returns nothing. Left and right give Joystick8Button2 and
            // Button3, up and down give Button0 and Button1.
            if (Input.GetAxis("x-xbox-1") == -1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button2;
            }
            if (Input.GetAxisRaw("Joystick-Horizontal-1") == -1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button2;
            }
            if (Input.GetAxis("x-xbox-1") == 1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button3;
            }
            if (Input.GetAxisRaw("Joystick-Horizontal-1") == 1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button3;
            }
            if (Input.GetAxisRaw("Joystick-Horizontal-1") == 1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button3;
            }
            if (Input.GetAxisRaw("y-xbox-1") == 1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button0;
            }
            if (Input.GetAxisRaw("y-xbox-1") == -1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button1;
            }
            if (Input.GetAxisRaw("Joystick-Vertical-1") == -1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button1;
            }
            if (Input.GetAxisRaw("Joystick-Vertical-1") == 1)
            {
                if (isStart) return KeyCode.None;
                isStart = true;
                return KeyCode.Joystick8Button0;
            }

            return KeyCode.None;
        }

        /// <summary>
        /// eventValue must be a string that bool.Parse accepts, such as "True" or "false", unless
        /// the login page is active; in that case mOpenUI becomes true without parsing.
        /// </summary>
        void OpenUIPage(EventBase data)
        {
            string open = data.eventValue as string;
            if (MonoSingleton<UI.UIManager>.Instance.GetObj(UI.UIManager.UIType.UI_Login).activeSelf)
            {
                Main.Instance.StartCoroutine(nextFrame(true));
                return;
            }
            if (bool.Parse(open))
            {
                Main.Instance.StartCoroutine(nextFrame(true));
            }
            else
            {
                Main.Instance.StartCoroutine(nextFrame(false));
            }
        }

        /// <summary>
        /// Waiting for the end of the frame means code that reads mOpenUI later in the same frame
        /// still sees the previous value.
        /// </summary>
        IEnumerator nextFrame(bool isT)
        {
            yield return new WaitForEndOfFrame();
            mOpenUI = isT;
        }

        /// <summary>
        /// Case-insensitive name lookup; null or empty input parses "None" instead, and a name that
        /// matches no member makes Enum.Parse throw. For example, "leftarrow" gives
        /// KeyCode.LeftArrow.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            if (value == null || value == string.Empty)
            {
                return (T)System.Enum.Parse(typeof(T), "None", true);
            }
            return (T)System.Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Each of the four move methods returns a signed step for one bound key held this frame:
        /// left and down give -1, right and up give 1, and anything else gives 0.
        /// </summary>
        public int ControlXLeftMove(string hor)
        {
            if (Input.GetKey(ParseEnum<KeyCode>(hor)))
            {
                return -1;
            }

            return 0;
        }

        public int ControlXRightMove(string hor)
        {
            if (Input.GetKey(ParseEnum<KeyCode>(hor)))
            {
                return 1;
            }
            return 0;
        }

        public int ControlYUpMove(string ver)
        {
            if (Input.GetKey(ParseEnum<KeyCode>(ver)))
            {
                return 1;
            }

            return 0;
        }

        public int ControlYDownMove(string ver)
        {
            if (Input.GetKey(ParseEnum<KeyCode>(ver)))
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Jump and pick-down use GetKeyDown and pick-up uses GetKeyUp, so each is true only on the
        /// single frame of the press or release.
        /// </summary>
        public bool ControlJump(string jump)
        {
            if (Input.GetKeyDown(ParseEnum<KeyCode>(jump)))
            {
                return true;
            }

            return false;
        }

        public bool ControlDownPick(string pick)
        {
            if (Input.GetKeyDown(ParseEnum<KeyCode>(pick)))
            {
                return true;
            }
            return false;
        }

        public bool ControlUpPick(string pick)
        {
            if (Input.GetKeyUp(ParseEnum<KeyCode>(pick)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike anyKeyDown, these two read keys directly, with no cooldown and no mOpenUI check.
        /// </summary>
        public bool ControlEnter()
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button7))
            {
                return true;
            }
            if (Input.GetKeyDown(KeyCode.Return))
            {
                return true;
            }
            return false;
        }

        public bool ControlBack()
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button6))
            {
                return true;
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }

            return false;
        }

    }
}
