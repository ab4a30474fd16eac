/*
 * Reads one local player's movement, jump and pick input from either a gamepad or that player's
 * keyboard bindings. The constructor takes a player tag, subscribes to setting changes and runs
 * Init, which reads InputNewManager's joystick flag and handle index for that tag. The index picks
 * the binding tag palyerInputIndex, and a set joystick flag also picks one of the pad name lists
 * and a HandleVibration. The Get methods are then polled each frame and return neutral values
 * while InputNewManager.mOpenUI is true, and End drops the setting-change subscription.
 * PlayerHandleEvent carries the lock data that InputNewManager.GetHandleInput stores.
 */
using System.Collections.Generic;
using UnityEngine;
using FenteDor;
using Rewired;

namespace FenteDor
{
    public class PlayerForInput {
        /// <summary>
        /// player is the tag given to the constructor; palyerInputIndex is the binding tag derived
        /// from the handle index and can differ from it.
        /// </summary>
        string player;
        string palyerInputIndex;
        /// <summary>
        /// Keyboard bindings for palyerInputIndex; the Get methods read its fields one to six as
        /// the key names for up, down, left, right, jump and pick.
        /// </summary>
        GameSettingOther set;
        HandleVibration mHandleVibratiob;
        /// <summary>
        /// True when this player reads a gamepad; it decides which branch every Get method takes
        /// and what CallBackIsHandle reports.
        /// </summary>
        bool mHandleLock;
        //手柄按键定
        //P1
        public static string p1_joystick_x = "x-xbox-1";
        public static string p1_joystick_y = "y-xbox-1";
        public static string p1_joystick_rx = "Joystick-Horizontal-1";
        public static string p1_joystick_ry = "Joystick-Vertical-1";
        public static string p1_joystick_jump_1 = "Joystick1Button3";
        public static string p1_joystick_jump_2 = "Joystick1Button1";
        public static string p1_joystick_pick_1 = "Joystick1Button4";
        public static string p1_joystick_pick_2 = "Joystick1Button0";
        public static string P1_joystick_enter = "Joystick1Button7";
        public static string P1_joystick_back = "Joystick1Button6";

        /// <summary>
        /// Index layout the Get methods rely on: 0 and 2 are horizontal axes, 1 and 3 vertical
        /// axes, 4 and 5 jump buttons, 6 and 7 pick buttons. Player one's list carries two more
        /// names at 8 and 9 that the Get methods do not read.
        /// </summary>
        public List<string> p1Joystick = new List<string>() //p1
        {
            "x-xbox-1",//0
            "y-xbox-1",//1
            "Joystick-Horizontal-1",//2
            "Joystick-Vertical-1",//3
            "Joystick1Button0",//4
            "Joystick1Button3",//5
            "Joystick1Button1",//6
            "Joystick1Button2",//7
            "Joystick1Button6",//8
            "Joystick1Button7",//9
         };

        
        //P2
        public static string p2_joystick_x = "x-xbox-2";
        public static string p2_joystick_y = "y-xbox-2";
        public static string p2_joystick_rx = "Joystick-Horizontal-2";
        public static string p2_joystick_ry = "Joystick-Vertical-2";
        public static string p2_joystick_jump_1 = "Joystick2Button3";
        public static string p2_joystick_jump_2 = "Joystick2Button1";
        public static string p2_joystick_pick_1 = "Joystick2Button4";
        public static string p2_joystick_pick_2 = "Joystick2Button0";
     

        /// <summary>
        /// Same index layout as p1Joystick, with eight entries naming the second pad's axes and
        /// buttons.
        /// </summary>
        public List<string> p2Joystick = new List<string>() //p2
        {
            "x-xbox-2",//0
            "y-xbox-2",//1
            "Joystick-Horizontal-2",//2
            "Joystick-Vertical-2",//3
            "Joystick2Button0",//4
            "Joystick2Button3",//5
            "Joystick2Button1",//6
            "Joystick2Button2",//7
          };

        //P3
        public static string p3_joystick_x = "x-xbox-3";
        public static string p3_joystick_y = "y-xbox-3";
        public static string p3_joystick_rx = "Joystick-Horizontal-3";
        public static string p3_joystick_ry = "Joystick-Vertical-3";
        public static string p3_joystick_jump_1 = "Joystick3Button3";
        public static string p3_joystick_jump_2 = "Joystick3Button1";
        public static string p3_joystick_pick_1 = "Joystick3Button4";
        public static string p3_joystick_pick_2 = "Joystick3Button0";

        public List<string> p3Joystick = new List<string>() //p3
        {
            "x-xbox-3",//0
            "y-xbox-3",//1
            "Joystick-Horizontal-3",//2
            "Joystick-Vertical-3",//3
            "Joystick3Button0",//4
            "Joystick3Button3",//5
            "Joystick3Button1",//6
            "Joystick3Button2",//7
         };

        //P4
        public static string p4_joystick_x = "x-xbox-4";
        public static string p4_joystick_y = "y-xbox-4";
        public static string p4_joystick_rx = "Joystick-Horizontal-4";
        public static string p4_joystick_ry = "Joystick-Vertical-4";
        public static string p4_joystick_jump_1 = "Joystick4Button3";
        public static string p4_joystick_jump_2 = "Joystick4Button1";
        public static string p4_joystick_pick_1 = "Joystick4Button4";
        public static string p4_joystick_pick_2 = "Joystick4Button0";

        public List<string> p4Joystick = new List<string>() //p4
        {
            "x-xbox-4",//0
            "y-xbox-4",//1
            "Joystick-Horizontal-4",//2
            "Joystick-Vertical-4",//3
            "Joystick4Button0",//4
            "Joystick4Button3",//5
            "Joystick4Button1",//6
            "Joystick4Button2",//7
         };
        //P5
        public static string p5_joystick_x = "x-xbox-5";
        public static string p5_joystick_y = "y-xbox-5";
        public static string p5_joystick_rx = "Joystick-Horizontal-5";
        public static string p5_joystick_ry = "Joystick-Vertical-5";
        public static string p5_joystick_jump_1 = "Joystick5Button3";
        public static string p5_joystick_jump_2 = "Joystick5Button1";
        public static string p5_joystick_pick_1 = "Joystick5Button4";
        public static string p5_joystick_pick_2 = "Joystick5Button0";

        public List<string> p5Joystick = new List<string>() //p5
        {
            "x-xbox-5",//0
            "y-xbox-5",//1
            "Joystick-Horizontal-5",//2
            "Joystick-Vertical-5",//3
            "Joystick5Button0",//4
            "Joystick5Button3",//5
            "Joystick5Button1",//6
            "Joystick5Button2",//7
        };

        //P6
        public static string p6_joystick_x = "x-xbox-6";
        public static string p6_joystick_y = "y-xbox-6";
        public static string p6_joystick_rx = "Joystick-Horizontal-6";
        public static string p6_joystick_ry = "Joystick-Vertical-6";
        public static string p6_joystick_jump_1 = "Joystick6Button3";
        public static string p6_joystick_jump_2 = "Joystick6Button1";
        public static string p6_joystick_pick_1 = "Joystick6Button4";
        public static string p6_joystick_pick_2 = "Joystick6Button0";

        public List<string> p6Joystick = new List<string>() //p6
        {
            "x-xbox-6",//0
            "y-xbox-6",//1
            "Joystick-Horizontal-6",//2
            "Joystick-Vertical-6",//3
            "Joystick6Button0",//4
            "Joystick6Button3",//5
            "Joystick6Button1",//6
            "Joystick6Button2",//7
        };

        //P7
        public static string p7_joystick_x = "x-xbox-7";
        public static string p7_joystick_y = "y-xbox-7";
        public static string p7_joystick_rx = "Joystick-Horizontal-7";
        public static string p7_joystick_ry = "Joystick-Vertical-7";
        public static string p7_joystick_jump_1 = "Joystick7Button3";
        public static string p7_joystick_jump_2 = "Joystick7Button1";
        public static string p7_joystick_pick_1 = "Joystick7Button4";
        public static string p7_joystick_pick_2 = "Joystick7Button0";

        public List<string> p7Joystick = new List<string>() //p7
        {
            "x-xbox-7",//0
            "y-xbox-7",//1
            "Joystick-Horizontal-7",//2
            "Joystick-Vertical-7",//3
            "Joystick7Button0",//4
            "Joystick7Button3",//5
            "Joystick7Button1",//6
            "Joystick7Button2",//7
        };

        /// <summary>
        /// Pad names in use; LockHandleInput replaces it with one of the lists, and the Get methods
        /// index it only while mHandleLock is true.
        /// </summary>
        List<string> pJoystick = new List<string>();

        /// <summary>
        /// Dead zones: a horizontal reading must reach 0.3 and a vertical one 0.8 in magnitude
        /// before it counts.
        /// </summary>
        float mDeadLR = 0.3f;
        float mDeadUD = 0.8f;


        /// <summary>
        /// Subscribes before Init so later setting changes reload set; each instance needs a
        /// matching End call to unsubscribe.
        /// </summary>
        public PlayerForInput(string P)
        {
            Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.SettingControlDataChange, GetSettingDataChange);
            player = P;
            Init();
        }
        
        /// <summary>
        /// Reloads the bindings for palyerInputIndex on any setting change, also while the player
        /// is using a gamepad.
        /// </summary>
        void GetSettingDataChange(EventBase data)
        {
            set = Singleton<SettingData>.Instance.GetSettingData(palyerInputIndex);
        }

        /// <summary>
        /// Returns "P0" for a gamepad player and the binding tag otherwise, so callers can tell the
        /// two cases apart from one string.
        /// </summary>
        public string CallBackIsHandle()
        {
            if (mHandleLock) return "P0";
            else return palyerInputIndex;
        }
       
        public void End()
        {
            Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.SettingControlDataChange, GetSettingDataChange);
        }

        /// <summary>
        /// For each tag, the binding tag is set from the handle index first; a gamepad player then
        /// gets its pad list and a keyboard player its SettingData bindings. Example: "P2" with
        /// mHandleIndexP2 = 1 and mIsoystickP2 false reads the "P1" keyboard bindings. An unknown
        /// tag sets nothing, yet LocalPlayerEnterLobby is still dispatched with it.
        /// </summary>
        void Init()
        {
            switch (player)
            {
                case "P1":
                    LockInput(Singleton<InputNewManager>.Instance.mHandleIndexP1);
                    if (Singleton<InputNewManager>.Instance.mIsoystickP1)
                    {
                        mHandleLock = true;
                        LockHandleInput(Singleton<InputNewManager>.Instance.mHandleIndexP1);
                    }
                    else
                    {
                        mHandleLock = false;
                        set = Singleton<SettingData>.Instance.GetSettingData(palyerInputIndex);
                    }
                    break;
                case "P2":
                    LockInput(Singleton<InputNewManager>.Instance.mHandleIndexP2);
                    if (Singleton<InputNewManager>.Instance.mIsoystickP2)
                    {
                        mHandleLock = true;
                        LockHandleInput(Singleton<InputNewManager>.Instance.mHandleIndexP2);
                    }
                    else
                    {
                        mHandleLock = false;
                        set = Singleton<SettingData>.Instance.GetSettingData(palyerInputIndex);
                    }
                    break;
                case "P3":
                    LockInput(Singleton<InputNewManager>.Instance.mHandleIndexP3);
                    if (Singleton<InputNewManager>.Instance.mIsoystickP3)
                    {
                        mHandleLock = true;
                        LockHandleInput(Singleton<InputNewManager>.Instance.mHandleIndexP3);
                    }
                    else
                    {
                        mHandleLock = false;
                        set = Singleton<SettingData>.Instance.GetSettingData(palyerInputIndex);
                    }
                    break;
                case "P4":
                    LockInput(Singleton<InputNewManager>.Instance.mHandleIndexP4);
                    if (Singleton<InputNewManager>.Instance.mIsoystickP4)
                    {
                        mHandleLock = true;
                        LockHandleInput(Singleton<InputNewManager>.Instance.mHandleIndexP4);
                    }
                    else
                    {
                        mHandleLock = false;
                        set = Singleton<SettingData>.Instance.GetSettingData(palyerInputIndex);
                    }
                    break;
            }
            Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.LocalPlayerEnterLobby, player);
        }


        /// <summary>
        /// Indices 1 to 4 give "P1" to "P4"; any other index leaves palyerInputIndex as it was.
        /// </summary>
        void LockInput(int index)//按键绑定
        {
            switch (index)
            {
                case 1:
                    palyerInputIndex = "P1";
                    break;
                case 2:
                    palyerInputIndex = "P2";
                    break;
                case 3:
                    palyerInputIndex = "P3";
                    break;
                case 4:
                    palyerInputIndex = "P4";
                    break;
            }
        }

        /// <summary>
        /// Picks the pad list and the vibration object together, building each vibration object
        /// with the handle index minus one; indices other than 1 to 4 change neither.
        /// </summary>
        public void LockHandleInput(int handleIndex)
        {
            switch (handleIndex)
            {
                case 1:
                    pJoystick = p1Joystick;
                    mHandleVibratiob = new HandleVibration(00);
                    break;
                case 2:
                    pJoystick = p2Joystick;
                    mHandleVibratiob = new HandleVibration(01);
                    break;
                case 3:
                    pJoystick = p3Joystick;
                    mHandleVibratiob = new HandleVibration(02);
                    break;
                case 4:
                    pJoystick = p4Joystick;
                    mHandleVibratiob = new HandleVibration(03);
                    break;
            }
        }

        /// <summary>
        /// Snaps an axis to -1, 0 or 1 with the 0.3 dead zone: for example, 0.25 gives 0 and -0.4
        /// gives -1.
        /// </summary>
        float GetJoystickX(string xaxis)
        {
            float tile = Input.GetAxis(xaxis);
            if (Mathf.Abs(tile) < mDeadLR) return 0;
            return tile > 0 ? 1 : -1;
        }

        /// <summary>
        /// Same snapping with the wider 0.8 dead zone, so 0.5 gives 0 and 0.85 gives 1.
        /// </summary>
        float GetJoystickY(string xaxis)
        {
            float tile = Input.GetAxis(xaxis);
            if (Mathf.Abs(tile) < mDeadUD) return 0;
            return tile > 0 ? 1 : -1;
        }

        /// <summary>
        /// On a pad, pJoystick[0] wins and pJoystick[2] is read only when the first axis is
        /// centred. On keys, set.three gives -1 and set.four gives 1, and holding both returns 0
        /// rather than favouring one.
        /// </summary>
        public int GetXaxis()
        {
            if (InputNewManager.Instance.mOpenUI) return 0;
            if (mHandleLock)
            {
                if (GetJoystickX(pJoystick[0]) != 0)
                    return (int)GetJoystickX(pJoystick[0]);
                if (GetJoystickX(pJoystick[2]) != 0) return (int)GetJoystickX(pJoystick[2]);
                return 0;
            }
            else
            {
                if (InputNewManager.Instance.ControlXLeftMove(set.three) != 0 && InputNewManager.Instance.ControlXRightMove(set.four) != 0) return 0;
                if (InputNewManager.Instance.ControlXLeftMove(set.three) != 0) return InputNewManager.Instance.ControlXLeftMove(set.three);
                if (InputNewManager.Instance.ControlXRightMove(set.four) != 0) return InputNewManager.Instance.ControlXRightMove(set.four);
            }
            return 0;
        }

        /// <summary>
        /// On a pad, pJoystick[1] is read first, then pJoystick[3]. On keys, set.one gives 1 and
        /// set.two gives -1, and holding both gives 0.
        /// </summary>
        public int GetYaxis()
        {
            if (InputNewManager.Instance.mOpenUI) return 0;
            if (mHandleLock)
            {
                if (GetJoystickY(pJoystick[1]) != 0)
                    return (int) GetJoystickY(pJoystick[1]);
                if (GetJoystickY(pJoystick[3])!=0 )  return (int)GetJoystickY(pJoystick[3]);
                return 0;
            }
            else
            {
                if (InputNewManager.Instance.ControlYUpMove(set.one) != 0 && InputNewManager.Instance.ControlYDownMove(set.two) != 0) return 0;
                if (InputNewManager.Instance.ControlYUpMove(set.one) != 0) return InputNewManager.Instance.ControlYUpMove(set.one);
                if (InputNewManager.Instance.ControlYDownMove(set.two) != 0) return InputNewManager.Instance.ControlYDownMove(set.two);
            }
            return 0;
        }

        /// <summary>
        /// ParseEnum turns each stored name into a KeyCode, so the list entries must match KeyCode
        /// member names; the result is true only on the frame either jump button goes down.
        /// </summary>
        public bool GetJump()
        {
            if (InputNewManager.Instance.mOpenUI) return false;
            if (mHandleLock)
            {
                if (Input.GetKeyDown(InputNewManager.ParseEnum<KeyCode>(pJoystick[4]))
                   || Input.GetKeyDown(InputNewManager.ParseEnum<KeyCode>(pJoystick[5])))

                {
                    return true;
                }
                return false;
            }
            else return InputNewManager.Instance.ControlJump(set.five);
        }

        /// <summary>
        /// Either pick button going down this frame counts; keyboard players use the set.six
        /// binding.
        /// </summary>
        public bool GetDownPick()
        {
            if (InputNewManager.Instance.mOpenUI) return false;
            if (mHandleLock)
            {
                if (Input.GetKeyDown(InputNewManager.ParseEnum<KeyCode>(pJoystick[6]))
                    || Input.GetKeyDown(InputNewManager.ParseEnum<KeyCode>(pJoystick[7])))
                {
                    return true;
                }
                return false;
            }
            else return InputNewManager.Instance.ControlDownPick(set.six);
        }

        /// <summary>
        /// Release counterpart of GetDownPick, reading the same buttons and the same set.six
        /// binding; true on the frame one of them is let go.
        /// </summary>
        public bool GetupPick()
        {
            if (InputNewManager.Instance.mOpenUI) return false;
            if (mHandleLock)
            {
                if (Input.GetKeyUp(InputNewManager.ParseEnum<KeyCode>(pJoystick[6]))
                    || Input.GetKeyUp(InputNewManager.ParseEnum<KeyCode>(pJoystick[7])))

                {
                    return true;
                }
                return false;
            }
            else return InputNewManager.Instance.ControlUpPick(set.six);
        }

        /// <summary>
        /// Delegates to the HandleVibration chosen in LockHandleInput, which only gamepad players
        /// go through.
        /// </summary>
        public void SetVirbration()
        {
            mHandleVibratiob.SetVibration();
        }
    }
    /// <summary>
    /// lock手柄的事件
    /// </summary>
    public class PlayerHandleEvent : EventBase
    {
        /// <summary>
        /// p must be "P1" to "P4" for GetHandleInput to store anything; isLock becomes that
        /// player's joystick flag, and handleIndex the handle index that PlayerForInput.Init later
        /// reads.
        /// </summary>
        public string p;
        public bool isLock;
        public int handleIndex;
        public PlayerHandleEvent(string eventName, object ev, string p, bool isLock, int handleIndex = 0) : base(eventName, ev)
        {
            this.p = p;
            this.isLock = isLock;
            this.handleIndex = handleIndex;
        }


    }
}
