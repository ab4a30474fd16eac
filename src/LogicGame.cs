/*
 * Runs the match phase. start connects MissionRoom to the room server named in GameParam and
 * enters the room. The enter-room reply sets the host. A host adds itself to both player lists and
 * loads level choice, and other players send a join request. Scores, the round winner, the round
 * number (1 at game start, counted up at each restart) and the host id are kept here. Host-only
 * calls send prop creation and game start. afterSettlement either ends
 * the match after three wins or restarts the round. start must run before getRoomID, which reads
 * mGameParam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenteDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Google.Protobuf;
using FenteDor.Net;
using FenteDor.UI;

/// <summary>
/// 游戏逻辑
/// </summary>
public class LogicGame : ILogic
{
    public enum LoadingStatus
    {
        LS_Start,           //开始
        LS_Map,             //地图加载
        LS_MapFinish,       //地图加载完成
        LS_WaitBegin,       //等待游戏开始
        LS_Processing,      //游戏加载中
        LS_None
    }
    LogicManager.GameParam mGameParam;
    MissionRoom             mMission = new MissionRoom();
    int mCurrentLevel;
    List<string> mPlayerList = new List<string>();
    //mCurrentPlayerList变量用来同步mPlayerList列表
    //镜像列表，用来避免玩家加入时破坏战斗独立性
    //战斗过程中不允许修改mPlayerList
    List<string> mCurrentPlayerList = new List<string>();
    GameState mGameState;
    LoadingStatus mLoadingStatus;
    FrameUpdate mFrameUpdate = null;
    string mRoundWinner = string.Empty;
    int mRoundNumber = 0;
    Dictionary<string, int> mScores = new Dictionary<string, int>();
    string mHostID = string.Empty;
    
    /// <summary>
    /// Setting this property loads a scene: GS_LevelChoice loads Level_Choice and GS_Game loads
    /// level_test. Other states are only stored. handleEnterRoom writes the field directly, so it
    /// bypasses this scene load.
    /// </summary>
    GameState gameState 
    {
        get{ return mGameState; }
        set {
            mGameState = value;
            switch(mGameState) {
                case GameState.GS_LevelChoice: {
                    Main.Instance.loadScene("Scene/Level_Choice");
                    break;
                }
                case GameState.GS_Game: {
                    Main.Instance.loadScene("Scene/level_test");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A player's first win sets their score to 1, and every win makes them the round winner.
    /// </summary>
    public void addScore(string id)
    {
        if(mScores.ContainsKey(id)) {
            mScores[id]++;
        } else {
            mScores.Add(id, 1);
        }
        mRoundWinner = id;
    }

    public int getScore(string id)
    {
        // Players with no wins get 0.
        if(mScores.ContainsKey(id)) {
            return mScores[id];
        }
        return 0;
    }

    public int getLevelID()
    {
        return mCurrentLevel;
    }

    public string getRoundWinner()
    {
        return mRoundWinner;
    }

    public int getRoundNumber()
    {
        return mRoundNumber;
    }

    public List<string> getAllPlayers()
    {
        return mPlayerList;
    }

    public List<string> getCurrentPlayers()
    {
        return mCurrentPlayerList;
    }

    public string getRoomID()
    {
        return mGameParam.room.Id;
    }

    public bool isHost {
        get {
            // mHostID is empty until entering the room succeeds, so isHost stays false before
            // then.
            return mHostID.Equals(UserInfo.Instance.uid);
        }
    }

    void progressLoading()
    {
    }

    public void setFrameUpdate(FrameUpdate fu)
    {
        mFrameUpdate = fu;
    }

    /// <summary>
    /// 帧更新
    /// </summary>
    public void frameUpdate()
    {
        // Does nothing until setFrameUpdate has supplied a callback.
        if(mFrameUpdate != null)
        {
            mFrameUpdate();
        }
    }

    /// <summary>
    /// 一局游戏结束后结算
    /// </summary>
    public void afterSettlement()
    {
        // A winner with 3 points clears the scores and sends everyone to level choice. With 2
        // points, the round restarts instead. The check reads mScores directly, so it relies on
        // addScore having recorded the winner.
        if(mRoundWinner != string.Empty && mScores[mRoundWinner] >= 3)
        {
            mScores.Clear();
            mRoundWinner = string.Empty;
            mMission.sendEnterLevelChoice();
        }
        else
        {
            // Integer Random.Range excludes the upper bound, so this sends 1 or 2.
            mMission.sendRoundRestart(UnityEngine.Random.Range(1, 3));
        }
    }

    IEnumerator loadScene()
    {
        // The ping is sent only after the async scene load reports done.
        AsyncOperation op = SceneManager.LoadSceneAsync("Scene/Level_Choice");
        while (!op.isDone)
        {
            yield return null;
        }
        Debug.Log("场景加载完成");
        mMission.sendPing();
    }

    public void sendSyncData(string uid, int dir, bool jump, bool pick, Vector3 pos)
    {
        mMission.sendSyncData(uid, dir, jump, pick, pos);
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    /// <param name="id"></param>
    public void playerDead(string id)
    {
        mMission.sendPlayerDead(id);
    }

    /// <summary>
    /// 生成道具
    /// </summary>
    /// <param name="index"></param>
    public void generateProps(int index, List<BoomInfo> boomList)
    {
        // Only the host sends prop creation; other clients return.
        if(!isHost) {
            return;
        }
        mMission.sendBoomCreate(index, boomList);
    }

    /// <summary>
    /// 发送游戏开始
    /// </summary>
    public void gameStart(int level)
    {
        if(!isHost) {
            return;
        }
        // Non-hosts send nothing. The host sends 1 or 2 from Random.Range, not the level argument.
        mMission.sendGameStart(UnityEngine.Random.Range(1, 3));
    }

    public void handleEnterRoom(Rh.EnterRoomResp data)
    {
        // A result of 0 means success. Any other result is only logged.
        if(data.Result == 0)
        {
            mHostID = data.Host;
            mMission.setHost(mHostID);
            //判断是否为房主
            if(mHostID.Equals(UserInfo.Instance.uid))
            {
                mPlayerList.Add(mHostID);
                mCurrentPlayerList.Add(mHostID);
                mGameState = GameState.GS_LevelChoice;
                Main.Instance.StartInnerCoroutine(loadScene());
            }
            else
            {
                mMission.joinRoomRequest();
            }
        }
        else
        {
            Debug.LogError("Enter Room failed! error:" + data.Error);
        }
    }

    public void handleJoinRequest(JoinRequest req)
    {
    }

    public void handleJoinResp(JoinResp resp)
    {
    }

    public void handleSyncEvent(SyncEvent sync)
    {
        // Forwards the sync packet to listeners as a PlayerSyncEvent.
        EventDispatcher.Instance.DispatchEvent(EventNames.PlayerSyncEvent, sync);
    }

    public void handleGameStart(GameStart data)
    {
        mRoundNumber = 1;
    }

    public void handleRoundRestart(RoundRestart data)
    {
        ++mRoundNumber;
    }

    public void handleEnterLevelChoice(EnterLevelChoice data)
    {
    }

    public void start(object param)
    {
        if(param != null)
        {
            // If param is not a GameParam, the as cast gives null and the next line throws.
            mGameParam = param as LogicManager.GameParam;
            mMission.init(this, mGameParam.ip, mGameParam.port);
            mMission.enterRoom(mGameParam.room.Id); 
        }
    }

    public void update()
    {
        mMission.update();
        progressLoading();
    }

    public void end()
    {
        // end clears both player lists and the scores and tears down the connection. mHostID and
        // mRoundWinner keep their values.
        mCurrentPlayerList.Clear();
        mPlayerList.Clear();
        mScores.Clear();
        mMission.destroy();
    }

    public void destroy()
    {
        mMission.destroy();
    }
}
