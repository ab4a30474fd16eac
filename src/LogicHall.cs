/*
 * Runs the lobby phase, using one of two paths chosen by ClientConfig.UseSteam. In Steam mode it
 * listens for lobby events, matches or creates lobbies through CustomSteamClient, and loads scenes
 * as the game state changes. Otherwise MissionHall enters the hall server and lists rooms. It
 * joins the first room found or creates one, and a successful join hands control to the game logic
 * with the room's address. start registers listeners and end removes them and closes all UI
 * panels.
 */
using UnityEngine;
using Rh;
using FenteDor.Net;
using FenteDor.UI;

/// <summary>
/// 大厅逻辑
/// </summary>
public class LogicHall : ILogic
{
    LogicManager.HallParam mHallParam;
    MissionHall mMission = new MissionHall();

    /// <summary>
    /// unRegisterEvent checks the same flag, so listeners stay paired only if UseSteam does not
    /// change between start and end.
    /// </summary>
    void registerEvent()
    {
        if(ClientConfig.UseSteam)
        {
            EventDispatcher.Instance.RegistEventListener(EventNames.MatchLobbyNoResultEvent, onMatchLobbyWithNoResult);
            EventDispatcher.Instance.RegistEventListener(EventNames.CreateLobbyResultEvent, onCreateLobbyResult);
            EventDispatcher.Instance.RegistEventListener(EventNames.GameStateChangeEvent, onGameStateChange);
        }
    }

    void unRegisterEvent()
    {
        if (ClientConfig.UseSteam)
        {
            EventDispatcher.Instance.UnregistEventListener(EventNames.MatchLobbyNoResultEvent, onMatchLobbyWithNoResult);
            EventDispatcher.Instance.UnregistEventListener(EventNames.CreateLobbyResultEvent, onCreateLobbyResult);
            EventDispatcher.Instance.UnregistEventListener(EventNames.GameStateChangeEvent, onGameStateChange);
        }
    }

    /// <summary>
    /// 发起匹配
    /// </summary>
    public void match()
    {
        if(ClientConfig.UseSteam)
        {
            // A press while matching is already under way is ignored, so the match panel is not
            // opened twice.
            if(CustomSteamClient.Instance.isMatching)
            {
                return;
            }
            MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Match);
            CustomSteamClient.Instance.matchLobby();
        }
        else
        {
            // The room list returned for this empty filter is handled in onListRoom.
            mMission.listRoomRequest(string.Empty);
        }
    }

    public void leaveLobby() {
        // This calls the Steam client whatever UseSteam is set to.
        CustomSteamClient.Instance.leaveLobby();
    }

    public void enterChoiceLevel()
    {
    }

    void onMatchLobbyWithNoResult(EventBase eb)
    {
        Debug.Log("匹配不到玩家");
    }


    void onCreateLobbyResult(EventBase eb)
    {
        Debug.Log("Create lobby result:" + eb.eventValue);
    }

    void onGameStateChange(EventBase eb)
    {
        // eventValue must be a GameState name as a string; Enum.Parse throws on any other value.
        GameState state = (GameState)System.Enum.Parse(typeof(GameState), eb.eventValue as string);
        switch(state)
        {
            case GameState.GS_None: {break;}
            case GameState.GS_Lobby: {
                    Main.Instance.loadScene("Scene/Level_Lobby");
                    break;
                }
            case GameState.GS_Matching: {
                Debug.Log("匹配中...");
                break;

                }
            case GameState.GS_LevelChoice: {

                    MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Match);
                    Main.Instance.loadScene("Scene/Level_Choice");
                    break;
                }
            // GS_Game and GS_WaitGame both close the match panel and load the same level scene.
            case GameState.GS_Game:
            case GameState.GS_WaitGame:
                {
                    MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Match);
                    Main.Instance.loadScene("Scene/level_test");
                    break;
                }
        }
    }

    public void onEnterHall(EnterGameResp data)
    {
    }

    public void onListRoom(ListRoomResp data)
    {
        // The first listed room is joined. With no rooms, a new room is created using this
        // player's uid.
        if(data.Rooms.Count > 0)
        {
            mMission.joinRoom(data.Rooms[0].Id);
        }
        else
        {
            mMission.createRoom(UserInfo.Instance.uid);
        }
    }

    public void onJoinRoom(JoinRoomResp data)
    {
        if (data.Result == 0)
        {
            // On success, the room's ip, port and detail go to LogicManager, which ends this logic
            // after its fade and starts the game logic.
            Singleton<LogicManager>.Instance.enterLogic(
                LogicManager.LogicType.LT_GAME, new LogicManager.GameParam(data.Roomip, data.Roomport, data.Detail));
        }
        else
        {
            Debug.LogWarning("加入房间失败！ error: " + data.Error);
        }
    }

    public void start(object param)
    {
        registerEvent();

        // A non-null param in Steam mode does nothing beyond registering listeners. A null param
        // creates the default Steam lobby in either mode.
        if (param != null)
        {
            if(!ClientConfig.UseSteam)
            {
                mHallParam = param as LogicManager.HallParam;
                mMission.init(this, mHallParam.ip, mHallParam.port);
                mMission.enterGame();
            }
        }
        else
        {
            Debug.Log("LogicHall::start createDefaultLobby()");
            CustomSteamClient.Instance.createDefaultLobby(false);
        }
        // Touch controls are shown in the lobby; the login phase hides them.
        MonoSingleton<CustomEasyTouch>.Instance.show();
    }

    public void update()
    {
        if(!ClientConfig.UseSteam)
        {
            mMission.update();
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void end()
    {
        // end and destroy both tear down MissionHall, only outside Steam mode.
        if (!ClientConfig.UseSteam)
        {
            mMission.destroy();
        }
        unRegisterEvent();
        MonoSingleton<UIManager>.Instance.CloseAllUIPanel();
    }

    public void destroy()
    {
        if (!ClientConfig.UseSteam)
        {
            mMission.destroy();
        }
    }
}
