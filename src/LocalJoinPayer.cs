/*
 * Lets extra local players join the lobby by pressing a join key on a free keyboard set or button
 * 0 on a free joystick. Init fills two pools of unused join inputs and a queue of free player
 * slots (P2–P4). Update watches those pools and gives the first free slot to whichever input is
 * pressed, announcing it to the Steam lobby and through a PlayerLockHandle event. Events put a
 * slot and its device back when a player leaves, take them out when a player enters, and reload
 * keyboard keys after the settings are saved. All three collections only change on these paths.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using FenteDor;
using FenteDor.Unit.Character;

public class LocalJoinPayer : MonoBehaviour
{
    /// <summary>
    /// Join key for each of P2–P4, read from that slot's settings in Init.
    /// </summary>
    Dictionary<PlayerContorlType, KeyCode> mJoinKey = new Dictionary<PlayerContorlType, KeyCode>();

    /// <summary>
    /// Keyboard sets that can still add a player: the settings index N (as in "PN") mapped to that
    /// set's join key. An entry is removed once its keyboard set has joined.
    /// </summary>
    Dictionary<int, KeyCode> mKeyBoardKey = new Dictionary<int, KeyCode>();
    /// <summary>
    /// Joystick button-0 codes that can still add a player. A code is removed once its joystick has
    /// joined.
    /// </summary>
    List<KeyCode> mHandleKey = new List<KeyCode>();

    /// <summary>
    /// Free player slots. The first entry is the one the next joining device gets, so the list is
    /// kept in ascending order.
    /// </summary>
    List<PlayerContorlType> playerList = new List<PlayerContorlType>();

    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        // Each registration is paired with an unregistration in OnDisable, so a disabled object
        // gets no events.
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.SaveJsonResoponse, SetttingSucess);
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.LocalPlayerLeaveEvent, onLocalPlayerLeaveEvent);
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.LocalPlayerEnterLobby, onLoclPlayerEnterLobby);

    }

    void OnDisable()
    {
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.SaveJsonResoponse, SetttingSucess);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.LocalPlayerLeaveEvent, onLocalPlayerLeaveEvent);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.LocalPlayerEnterLobby, onLoclPlayerEnterLobby);
    }



    private void AwakeInit()
    {

    }

    void Init()
    {
        ///找出p1的键
        if (Singleton<InputNewManager>.Instance.mIsoystickP1)
        {
            // Keyboard set 1 is offered for joining only when P1 plays on a joystick. Otherwise P1
            // is using that keyboard set.
            GameSettingOther mGameSetting = Singleton<SettingData>.Instance.GetSettingData( "P1");
            KeyCode keycodeleft = Utility.ParseEnum<KeyCode>(mGameSetting.five);
            mKeyBoardKey.Add(1, keycodeleft);
                     
        }
        // Keyboard sets 2–4 always start as joinable. Settings field five holds the join key's
        // name, parsed into a KeyCode.
        GameSettingOther mGameSetting2 = Singleton<SettingData>.Instance.GetSettingData("P2");
        KeyCode keycodeleft2 = Utility.ParseEnum<KeyCode>(mGameSetting2.five);
        mJoinKey.Add(PlayerContorlType.P2, keycodeleft2);
        mKeyBoardKey.Add(2, keycodeleft2);

        GameSettingOther mGameSetting3 = Singleton<SettingData>.Instance.GetSettingData("P3");
        KeyCode keycodeleft3 = Utility.ParseEnum<KeyCode>(mGameSetting3.five);
        mJoinKey.Add(PlayerContorlType.P3, keycodeleft3);
        mKeyBoardKey.Add(3, keycodeleft3);

        GameSettingOther mGameSetting4 = Singleton<SettingData>.Instance.GetSettingData("P4");
        KeyCode keycodeleft4 = Utility.ParseEnum<KeyCode>(mGameSetting4.five);
        mJoinKey.Add(PlayerContorlType.P4, keycodeleft4);
        mKeyBoardKey.Add(4, keycodeleft4);

        // Added in ascending order, so P2 is handed out first.
        playerList.Add(PlayerContorlType.P2);
        playerList.Add(PlayerContorlType.P3);
        playerList.Add(PlayerContorlType.P4);

        // Mirrors the keyboard set 1 rule: joystick 1 is offered only when P1 is not already on a
        // joystick.
        if (!Singleton<InputNewManager>.Instance.mIsoystickP1)
        {
            mHandleKey.Add(KeyCode.Joystick1Button0);
        }
        mHandleKey.Add(KeyCode.Joystick2Button0);
        mHandleKey.Add(KeyCode.Joystick3Button0);
        mHandleKey.Add(KeyCode.Joystick4Button0);
    }

    void Update()
    {
        // No player can join while a UI panel is open.
        if(Singleton<InputNewManager>.Instance.mOpenUI)
        {
            return;
        }
        if (Singleton<InputNewManager>.Instance.mOpenUI)
        {
            return;
        }

        // At most one joystick joins per frame. RemoveAt followed by break means the shifted index
        // is never read.
        for (int i = 0; i < mHandleKey.Count; i++)
        {
            if (Input.GetKeyDown(mHandleKey[i]))
            {              
                if (this.whichJoystick(mHandleKey[i]) != 0)
                {
                    mHandleKey.RemoveAt(i);
                }
                break;
            }
        }

        // At most one keyboard set joins per frame. With no free slot the key stays in the pool,
        // so it can join later.
        foreach (var item in mKeyBoardKey)
        {
            if (Input.GetKeyDown(item.Value))
            {
                if (playerList.Count <= 0)
                {
                    break;
                }
                // The lobby call and WhichKeyBoard must both read playerList[0] before
                // WhichKeyBoard removes it.
                Singleton<FenteDor.Net.CustomSteamClient>.Instance.addLocalPlayerInLobby(playerList[0]);
                this.WhichKeyBoard(playerList[0], item.Key);
                // Removing from the dictionary being enumerated only works because break follows
                // at once. Moving to the next item would throw InvalidOperationException.
                mKeyBoardKey.Remove(item.Key);
                break;
            }
        }
     
    }

    /// <summary>
    /// Runs after the settings are saved. It reloads the join key of every keyboard set still
    /// waiting, so a rebound key works at once, then tells other listeners that the control data
    /// changed.
    /// </summary>
    void SetttingSucess(EventBase data)
    {
        // The keys are copied to a list first, because assigning a dictionary value while
        // enumerating its keys would invalidate the enumerator.
        List<int> mkeyList = mKeyBoardKey.Keys.ToList<int>();
        for (int i = 0; i < mkeyList.Count; i++)
        {
            // Example: waiting index 3 reads the "P3" settings.
            GameSettingOther mGameSetting = Singleton<SettingData>.Instance.GetSettingData("P" + mkeyList[i]);
            mKeyBoardKey[mkeyList[i]] = Utility.ParseEnum<KeyCode>(mGameSetting.five);
        }
        Singleton<EventDispatcher>.Instance.DispatchEvent(EventNames.SettingControlDataChange);
    }

    void onLocalPlayerLeaveEvent(EventBase eb)
    {
        // eventValue must be a string matching a PlayerContorlType name, such as "P3"; any other
        // string makes Enum.Parse throw.
        PlayerContorlType ptype =(PlayerContorlType) System.Enum.Parse(typeof(PlayerContorlType), eb.eventValue as string);
        playerList.Add(ptype);
        // Sorting in enum order makes the lowest freed slot the next one handed out. Example: free
        // [P4], P2 leaves, list becomes [P2, P4].
        playerList.Sort();
        // Order matters. RefreshKeyBoardKey reads the slot's joystick flag, and RefreshHandKey
        // then clears it. Reversed, a joystick player's keyboard set would also be re-added.
        this.RefreshKeyBoardKey(ptype);
        this.RefreshHandKey(ptype);
    }

    /// <summary>
    /// A player entering takes that slot out of the free list and takes its device (joystick button
    /// or keyboard set) out of the join pools, so the same device cannot add a second player.
    /// Strings other than "P1"–"P4" are ignored.
    /// </summary>
    void onLoclPlayerEnterLobby(EventBase eb)
    {
        string type = eb.eventValue as string;
        switch (type)
        {
            case "P1":
                if (playerList.Contains(PlayerContorlType.P1))
                {
                    playerList.Remove(PlayerContorlType.P1);
                }
                // The device index picks the input. A joystick player with index 3 maps to
                // Joystick3Button0; a keyboard player removes keyboard set 3.
                int mp1index = Singleton<InputNewManager>.Instance.mHandleIndexP1;
                if (Singleton<InputNewManager>.Instance.mIsoystickP1)
                {
                    KeyCode t1code = Utility.ParseEnum<KeyCode>("Joystick"+mp1index+"Button0");

                    if (mHandleKey.Contains(t1code))
                    {
                        mHandleKey.Remove(t1code);
                    }
                }
                else
                {
                    if (mKeyBoardKey.ContainsKey(mp1index))
                    {
                        mKeyBoardKey.Remove(mp1index);
                    }
                }
                break;
            case "P2":
                if (playerList.Contains(PlayerContorlType.P2))
                {
                    playerList.Remove(PlayerContorlType.P2);
                }
                int mp2index = Singleton<InputNewManager>.Instance.mHandleIndexP2;
                if (Singleton<InputNewManager>.Instance.mIsoystickP2)
                {
                    KeyCode t2code = Utility.ParseEnum<KeyCode>("Joystick"+mp2index+"Button0");

                    if (mHandleKey.Contains(t2code))
                    {
                        mHandleKey.Remove(t2code);
                    }
                }
                else
                {
                    if (mKeyBoardKey.ContainsKey(mp2index))
                    {
                        mKeyBoardKey.Remove(mp2index);
                    }
                }
                break;
            case "P3":
                if (playerList.Contains(PlayerContorlType.P3))
                {
                    playerList.Remove(PlayerContorlType.P3);
                }
                int mp3index = Singleton<InputNewManager>.Instance.mHandleIndexP3;
                if (Singleton<InputNewManager>.Instance.mIsoystickP3)
                {
                    KeyCode t3code = Utility.ParseEnum<KeyCode>("Joystick"+mp3index+"Button0");

                    if (mHandleKey.Contains(t3code))
                    {
                        mHandleKey.Remove(t3code);
                    }
                }
                else
                {
                    if (mKeyBoardKey.ContainsKey(mp3index))
                    {
                        mKeyBoardKey.Remove(mp3index);
                    }
                }
                break;
            case "P4":
                if (playerList.Contains(PlayerContorlType.P4))
                {
                    playerList.Remove(PlayerContorlType.P4);
                }
                int mp4index = Singleton<InputNewManager>.Instance.mHandleIndexP4;
                if (Singleton<InputNewManager>.Instance.mIsoystickP4)
                {
                    KeyCode t4code = Utility.ParseEnum<KeyCode>("Joystick"+mp4index+"Button0");

                    if (mHandleKey.Contains(t4code))
                    {
                        mHandleKey.Remove(t4code);
                    }
                }
                else
                {
                    if (mKeyBoardKey.ContainsKey(mp4index))
                    {
                        mKeyBoardKey.Remove(mp4index);
                    }
                }
                break;
        }
        
    }

    /// <summary>
    /// Turns a slot into the settings name of the device it uses. Example: P3 with mHandleIndexP3 =
    /// 2 gives "P2", so keyboard set 2's settings are read. Returns "" for other values.
    /// </summary>
    string GetTypeInput(PlayerContorlType type)
    {
        switch (type)
        {
            case PlayerContorlType.P1:
                return "P" + Singleton<InputNewManager>.Instance.mHandleIndexP1;
            case PlayerContorlType.P2:
                return "P" + Singleton<InputNewManager>.Instance.mHandleIndexP2;
            case PlayerContorlType.P3:
                return "P" + Singleton<InputNewManager>.Instance.mHandleIndexP3;
            case PlayerContorlType.P4:
                return "P" + Singleton<InputNewManager>.Instance.mHandleIndexP4;
            default:
                return string.Empty;
        }
    }


    /// <summary>
    /// Puts a leaving keyboard player's keyboard set back into the join pool, using the key from
    /// that set's settings. Joystick players are skipped. Dictionary.Add throws if the index is
    /// already present, so the set must have been removed when it joined.
    /// </summary>
    void RefreshKeyBoardKey(PlayerContorlType type)
    {
        switch (type)
        {
            case PlayerContorlType.P1:
                if (Singleton<InputNewManager>.Instance.mIsoystickP1)
                {
                    return;
                }
                GameSettingOther mGameSetting = Singleton<SettingData>.Instance.GetSettingData(GetTypeInput(type));
                mKeyBoardKey.Add(Singleton<InputNewManager>.Instance.mHandleIndexP1, Utility.ParseEnum<KeyCode>(mGameSetting.five));
                break;
            case PlayerContorlType.P2:
                if (Singleton<InputNewManager>.Instance.mIsoystickP2)
                {
                    return;
                }
                GameSettingOther mGameSetting2 = Singleton<SettingData>.Instance.GetSettingData(GetTypeInput(type));
                mKeyBoardKey.Add(Singleton<InputNewManager>.Instance.mHandleIndexP2, Utility.ParseEnum<KeyCode>(mGameSetting2.five));
                break;
            case PlayerContorlType.P3:
                if (Singleton<InputNewManager>.Instance.mIsoystickP3)
                {
                    return;
                }
                GameSettingOther mGameSetting3 = Singleton<SettingData>.Instance.GetSettingData(GetTypeInput(type));
                mKeyBoardKey.Add(Singleton<InputNewManager>.Instance.mHandleIndexP3, Utility.ParseEnum<KeyCode>(mGameSetting3.five));
                break;
            case PlayerContorlType.P4:
                if (Singleton<InputNewManager>.Instance.mIsoystickP4)
                {
                    return;
                }
                GameSettingOther mGameSetting4 = Singleton<SettingData>.Instance.GetSettingData(GetTypeInput(type));
                mKeyBoardKey.Add(Singleton<InputNewManager>.Instance.mHandleIndexP4, Utility.ParseEnum<KeyCode>(mGameSetting4.five));
                break;
        }
    }

    /// <summary>
    /// Puts a leaving joystick player's button back into the join pool and clears that slot's
    /// joystick flag. Keyboard players are skipped.
    /// </summary>
    void RefreshHandKey(PlayerContorlType type)
    {
        switch (type)
        {
            case PlayerContorlType.P1:
                if (!Singleton<InputNewManager>.Instance.mIsoystickP1)
                {
                    return;
                }
                int t1mIndex = Singleton<InputNewManager>.Instance.mHandleIndexP1;
                Singleton<InputNewManager>.Instance.mIsoystickP1 = false;
                this.RefreshJoyKey(t1mIndex);
                break;
            case PlayerContorlType.P2:
                if (!Singleton<InputNewManager>.Instance.mIsoystickP2)
                {
                    return;
                }
                int t2mIndex = Singleton<InputNewManager>.Instance.mHandleIndexP2;
                Singleton<InputNewManager>.Instance.mIsoystickP2 = false;
                this.RefreshJoyKey(t2mIndex);
                break;
            case PlayerContorlType.P3:
                if (!Singleton<InputNewManager>.Instance.mIsoystickP3)
                {
                    return;
                }
                int t3mIndex = Singleton<InputNewManager>.Instance.mHandleIndexP3;
                Singleton<InputNewManager>.Instance.mIsoystickP3 = false;
                this.RefreshJoyKey(t3mIndex);
                break;
            case PlayerContorlType.P4:
                if (!Singleton<InputNewManager>.Instance.mIsoystickP4)
                {
                    return;
                }
                int t4mIndex = Singleton<InputNewManager>.Instance.mHandleIndexP4;
                Singleton<InputNewManager>.Instance.mIsoystickP4 = false;
                this.RefreshJoyKey(t4mIndex);
                break;
        }
    }

    /// <summary>
    /// Only indices 1–4 map to a button, and other values are ignored. The Contains check keeps
    /// each button in the pool at most once.
    /// </summary>
    void RefreshJoyKey(int index)
    {
        switch (index)
        {
            case 1:

                if (!mHandleKey.Contains(KeyCode.Joystick1Button0))
                {
                    mHandleKey.Add(KeyCode.Joystick1Button0);
                }
                break;
            case 2:
                if (!mHandleKey.Contains(KeyCode.Joystick2Button0))
                {
                    mHandleKey.Add(KeyCode.Joystick2Button0);
                }
                break;
            case 3:
                if (!mHandleKey.Contains(KeyCode.Joystick3Button0))
                {
                    mHandleKey.Add(KeyCode.Joystick3Button0);
                }
                break;
            case 4:
                if (!mHandleKey.Contains(KeyCode.Joystick4Button0))
                {
                    mHandleKey.Add(KeyCode.Joystick4Button0);
                }
                break;
        }
    }

    /// <summary>
    /// Every case sends the same event and removes the first free slot; values outside P1–P4 do
    /// nothing. false marks a keyboard join, where the joystick path passes true. key is the
    /// keyboard settings index.
    /// </summary>
    void WhichKeyBoard(PlayerContorlType type,int key)
    {
        if (playerList.Count <= 0)
        {
            return;
        }
        switch (type)
        {
            case PlayerContorlType.P1:
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), false, key));
                playerList.RemoveAt(0);
                break;
            case PlayerContorlType.P2:
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), false, key));
                playerList.RemoveAt(0);
                break;
            case PlayerContorlType.P3:
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), false, key));
                playerList.RemoveAt(0);
                break;
            case PlayerContorlType.P4:
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), false, key));
                playerList.RemoveAt(0);
                break;
        }
    }

    /// <summary>
    /// Gives the first free slot to the pressed joystick and returns its number (1–4). Returns 0
    /// when no slot is free or the code is not a JoystickNButton0 for N in 1–4.
    /// </summary>
    int whichJoystick(KeyCode code)
    {
      
        if (playerList.Count <= 0)
        {
            return 0;
        }
        switch (code)
        {
            
            case KeyCode.Joystick1Button0:
                Singleton<FenteDor.Net.CustomSteamClient>.Instance.addLocalPlayerInLobby(playerList[0]);
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), true, 1));
                playerList.RemoveAt(0);
                return 1;
            case KeyCode.Joystick2Button0:
                Singleton<FenteDor.Net.CustomSteamClient>.Instance.addLocalPlayerInLobby(playerList[0]);
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), true, 2));
                playerList.RemoveAt(0);
                return 2;
            case KeyCode.Joystick3Button0:
                Singleton<FenteDor.Net.CustomSteamClient>.Instance.addLocalPlayerInLobby(playerList[0]);
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), true, 3));
                playerList.RemoveAt(0);
                return 3;
            case KeyCode.Joystick4Button0:
                Singleton<FenteDor.Net.CustomSteamClient>.Instance.addLocalPlayerInLobby(playerList[0]);
                Singleton<EventDispatcher>.Instance.DispatchEvent(new PlayerHandleEvent(EventNames.PlayerLockHandle, string.Empty, playerList[0].ToString(), true, 4));
                playerList.RemoveAt(0);
                return 4;
        }
        return 0;
    }

}
