/*
 * Lobby ("hall") mission built on SocketMission. init stores the LogicHall and sets up the base
 * connection with the given address. The request methods fill room and login messages from the
 * current UserInfo and ClientConfig, and the response handlers unpack typed replies from a
 * protobuf Any and pass them to the LogicHall.
 */
using UnityEngine;

public class MissionHall : SocketMission
{
    private LogicHall mHall;

    public MissionHall()
    {

    }
    public void init(LogicHall hall, string ip, int port)
    {
        mHall = hall;
        // mHall must be set before any response handler runs, since each handler forwards to it
        // without a null check.
        base.init(ip, port, null, null);
        initMsg();
    }
    private void initMsg()
    {
    }
    public void enterGame()
    {
        Rh.EnterGameReq enterGameInfo = new Rh.EnterGameReq();
        enterGameInfo.Uid = Singleton<UserInfo>.Instance.uid;
        enterGameInfo.Nick = Singleton<UserInfo>.Instance.nickName;
        enterGameInfo.Token = Singleton<UserInfo>.Instance.token;
    }
    /// <summary>
    /// An empty keyword is the default, and it is copied into the request as is, along with the
    /// game name.
    /// </summary>
    public void listRoomRequest(string keyword = "")
    {
        Rh.ListRoomReq listRoomReq = new Rh.ListRoomReq();
        listRoomReq.Uid = Singleton<UserInfo>.Instance.uid;
        listRoomReq.Game = ClientConfig.GameName;
        listRoomReq.Keyword = keyword;
    }
    public void createRoom(string name)
    {
        Rh.CreateRoomReq createRoom = new Rh.CreateRoomReq();
        createRoom.Uid = Singleton<UserInfo>.Instance.uid;
        createRoom.Game = ClientConfig.GameName;
        createRoom.Name = name;

        Rh.MapBriefInfo mapBriefInfo = new Rh.MapBriefInfo();
        mapBriefInfo.Name = name;
        mapBriefInfo.Creator = Singleton<UserInfo>.Instance.uid;
        mapBriefInfo.Desc = string.Empty;
        // The protobuf field is a string, so the configured player limit is converted with
        // ToString.
        mapBriefInfo.Maxcount = Singleton<ClientConfig>.Instance.config.MaxCount.ToString();
        mapBriefInfo.Thumb = string.Empty;
        mapBriefInfo.Url = string.Empty;
        createRoom.Mapinfo = mapBriefInfo;
    }
    public void joinRoom(string roomID)
    {
        Rh.JoinRoomReq joinRoom = new Rh.JoinRoomReq();
        joinRoom.Uid = Singleton<UserInfo>.Instance.uid;
        joinRoom.Roomid = roomID;
    }

    /// <summary>
    /// A nonzero Result means failure: the error is logged and the hall is not notified. Only
    /// Result 0 reaches onEnterHall.
    /// </summary>
    private void onEnterGameResp(Google.Protobuf.WellKnownTypes.Any any)
    {
        // Unpack throws if the Any holds a different message type.
        Rh.EnterGameResp data = any.Unpack<Rh.EnterGameResp>();
        if (data.Result != 0)
        {
            Debug.Log("Enter hall error:" + data.Error);
            return;
        }
        Debug.Log("Enter hall!");

        mHall.onEnterHall(data);
    }
    private void onListRoomResp(Google.Protobuf.WellKnownTypes.Any any)
    {
        // The response goes to the hall unchanged, with no Result check here, unlike
        // onEnterGameResp.
        Rh.ListRoomResp data = any.Unpack<Rh.ListRoomResp>();
        mHall.onListRoom(data);
    }
    private void onJoinRoomResp(Google.Protobuf.WellKnownTypes.Any any)
    {
        Debug.Log("加入房间");
        Rh.JoinRoomResp data = any.Unpack<Rh.JoinRoomResp>();
        mHall.onJoinRoom(data);
    }

    private void onCreateOrderResp(Google.Protobuf.WellKnownTypes.Any any)
    {
    }

    private void onPayCompleteResp(Google.Protobuf.WellKnownTypes.Any any)
    {
    }

    private void onDeliverMsgResp(Google.Protobuf.WellKnownTypes.Any any)
    {
    }
}
