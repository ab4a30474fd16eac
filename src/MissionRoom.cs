/*
 * Handles traffic inside a game room after init connects, stores the LogicGame and resets the
 * frame counters. Each update advances a frame timer that drives frameUpdate. Incoming handlers
 * unpack an Any payload and pass it either to a LogicGame handler or, for deaths and bomb
 * creation, to EventDispatcher events. Outgoing pings are queued in mSendMsgList, and the host's
 * first ping also triggers sendRoomMsg once.
 */
using System.Collections.Generic;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System.Net.Sockets;
using System;
using UnityEngine;
using FenteDor;

public class MissionRoom : SocketMission
{
    List<Any> mSyncDataList = new List<Any>();
    string mHost = string.Empty;
    LogicGame mGame;
    /// <summary>
    /// Keys carry the full type URL so they match the TypeUrl that Any.Pack produces.
    /// </summary>
    Dictionary<string, MsgProcess> mRoomMsgProcessDic = new Dictionary<string, MsgProcess>();
    /// <summary>
    /// Queue of packed outgoing messages; sendPing appends to it.
    /// </summary>
    List<Any> mSendMsgList = new List<Any>();

    /// <summary>
    /// Frame interval in seconds. Because init sets it to 0, the check in update passes on every
    /// call.
    /// </summary>
    float mFrameTime;
    float mTimeSinceLastFrame;
    int mFrameCount;

    /// <summary>
    /// Cleared after the host's first ping, so later pings only queue.
    /// </summary>
    bool mFirstSendSync = true;

    public MissionRoom()
    {

    }

    public void init(LogicGame game, string ip, int port)
    {
        mGame = game;
        init(ip, port, null, null);
        initMsg();
        mFrameTime = 0;
        mTimeSinceLastFrame = 0;
        // Counting starts at 1 and rises by one per frameUpdate.
        mFrameCount = 1;

    }

    public void setHost(string id)
    {
        mHost = id;
    }

    public override void update()
    {
        // Base update runs before the frame timer advances.
        base.update();
        mTimeSinceLastFrame += Time.deltaTime;
        // Example: with mFrameTime 0.05 and deltas of 0.02, the third update reaches 0.06, runs
        // frameUpdate and resets to 0, so the 0.01 overshoot is dropped.
        if (mTimeSinceLastFrame - mFrameTime >= 0)
        {
            frameUpdate();
            mTimeSinceLastFrame = 0;
            mFrameCount++;
        }
    }

    void frameUpdate()
    {
    }
    /*
      消息处理注册入口
  */
    void initMsg()
    {
    }

    void initRoomMsg()
    {
    }

    void addRoomMsgProcessFunc(string type, MsgProcess func)
    {
        // A second registration for the same type is ignored with a warning, so the first handler
        // stays.
        type = "type.googleapis.com/" + type; 
        if (mRoomMsgProcessDic.ContainsKey(type))
        {
            Debug.LogWarning("Process func with MsgType:" + type + " is already exist!");
            return;
        }
        mRoomMsgProcessDic.Add(type, func);
    }

    public void enterRoom(string roomID)
    {
        Rh.EnterRoomReq req = new Rh.EnterRoomReq();
        req.Uid = UserInfo.Instance.uid;
        req.Token = UserInfo.Instance.token;
        req.Roomid = roomID;
    }

    public void joinRoomRequest()
    {
    }

    public void joinRoomResponse(string uid, int result, string error, List<string> playerList, Dictionary<string, int> scores, int level, int round, int gameState)
    {
    }


    public void sendSyncData(string uid, int dir, bool jump, bool pick, Vector3 pos)
    {
    }

        //玩家进入升级界面
    public void sendEnterLevelChoice()
    {
    }

    public void sendRoundRestart(int level)
    {
    }

    public void sendPlayerDead(string uid)
    {
    }

    //创建炸弹，主机才发送，不带isHost参数
    public void sendBoomCreate(int index, List<BoomInfo> boomList)
    {
    }

    public void sendGameStart(int level)
    {
    }

    public void sendPing()
    {
        Rh.Ping ping = new Rh.Ping();
        ping.ClientTime = 0;
        mSendMsgList.Add(Google.Protobuf.WellKnownTypes.Any.Pack(ping));
        // Only the host, and only on its first ping, calls sendRoomMsg from here. Non-hosts just
        // queue.
        if (mGame.isHost && mFirstSendSync)
        {
            sendRoomMsg();
            mFirstSendSync = false;
        }
    }

    void sendRoomMsg()
    {

    }

    void onEnterRoomResp(Any any)
    {
        Debug.Log("Enter Room!");
        Rh.EnterRoomResp rep = any.Unpack<Rh.EnterRoomResp>();
        mGame.handleEnterRoom(rep);
    }

    void onKickResp(Any any)
    {
    }

    void onSyncMsg(Any any)
    {
        Debug.Log("onSyncMsg");
    }

    void onLeaveRoomNotice(Any any)
    {
    }

    void onDeliverMsg(Any any)
    {
        Rh.DeliverMsg rep = any.Unpack<Rh.DeliverMsg>();

        // A delivered message whose Touid is not the local player's uid is ignored.
        if (!rep.Touid.Equals(UserInfo.Instance.uid))
        {
            return;
        }
    }

    void onPing(Any any)
    {
    }

    void onJoinRequest(Any any)
    {
        JoinRequest rep = any.Unpack<JoinRequest>();
        mGame.handleJoinRequest(rep);
    }

    void onJoinResp(Any any)
    {
        JoinResp rep = any.Unpack<JoinResp>();
        mGame.handleJoinResp(rep);
    }

    void onSyncEvent(Any any)
    {
        SyncEvent rep = any.Unpack<SyncEvent>();
        mGame.handleSyncEvent(rep);
    }

    void onGameStart(Any any)
    {
        GameStart rep = any.Unpack<GameStart>();
        mGame.handleGameStart(rep);
    }

    void onRoundRestart(Any any)
    {
        RoundRestart rep = any.Unpack<RoundRestart>();
        mGame.handleRoundRestart(rep);
    }

    void onEnterLevelChoice(Any any)
    {
        EnterLevelChoice rep = any.Unpack<EnterLevelChoice>();
        mGame.handleEnterLevelChoice(rep);
    }

    void onPlayerDeadNotice(Any any)
    {
        PlayerDeadNotice rep = any.Unpack<PlayerDeadNotice>();
        // Player deaths and bomb creation are broadcast through EventDispatcher instead of
        // LogicGame, so any listener registered for these event names receives them.
        EventDispatcher.Instance.DispatchEvent(EventNames.PlayerDeadEvent, rep);
    }

    void onBoomCreate(Any any)
    {
        BoomCreate rep = any.Unpack<BoomCreate>();
        EventDispatcher.Instance.DispatchEvent(EventNames.BoomCreateEvent, rep);
    }
}
