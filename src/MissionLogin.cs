/*
 * Runs the login phase over a socket connection and reports outcomes to the LogicLogin passed to
 * initialise. An activation reply stores the client id in mCid, then either hands control to
 * LogicLogin on result 1 or continues to login on other non-negative results. Login and
 * role-creation replies copy the token and base profile into UserInfo and pass the hall address to
 * LogicLogin on success. The login and role-creation requests read mCid, so they depend on an
 * earlier activation reply having set it.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System.Net.Sockets;
using System;
using System.Text;
using UnityEngine;

public class MissionLogin : SocketMission
{
    /// <summary>
    /// Client id from the latest activation reply; it stays empty until one arrives and is copied
    /// into the login and role-creation requests.
    /// </summary>
    string mCid = string.Empty;
    LogicLogin mLogin;
    public MissionLogin() { }

    public void initialise(LogicLogin login, string ip, int port)
    {
        init(ip, port, null, null);
        mLogin = login;
        initMsg();
    }

    public void active()
    {
        Logon.ClientActive authReq = new Logon.ClientActive();
        // Appending the current tick count makes the id differ on each call, even on the same
        // device.
        authReq.Did = SystemInfo.deviceUniqueIdentifier + DateTime.Now.Ticks;
        authReq.Desc = SystemInfo.deviceName;
        authReq.Os = SystemInfo.operatingSystem;
        authReq.AppVersion = Application.version;
        authReq.AppChannel = ClientConfig.Channel;
        authReq.GameName = ClientConfig.GameName;
        var networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        // Each match overwrites its field, so if several adapters share a type, the last one
        // enumerated wins. Ethernet adapters whose name starts with "Blue" are filed as Bluetooth.
        foreach (System.Net.NetworkInformation.NetworkInterface adapter in networkInterfaces)
        {
            if (adapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
            {
                authReq.MacWifi = adapter.GetPhysicalAddress().ToString();
            }
            else if (adapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)
            {
                if (adapter.Name.StartsWith("Blue"))
                {
                    authReq.MacBluetooth = adapter.GetPhysicalAddress().ToString();
                }
                else
                {
                    authReq.MacEthernet = adapter.GetPhysicalAddress().ToString();
                }
            }
        }
    }

    public void weixinQRCode()
    {
    }

    public void randomName()
    {
        Logon.RoleRandomNameRequset roleReq = new Logon.RoleRandomNameRequset();
    }

    public void createRole(string name, string headImage)
    {
        Logon.CreateRoleRequest req = new Logon.CreateRoleRequest();
        req.Cid = mCid;
        req.HeadImage = headImage;
        req.Name = name;
    }

    public void autoLogin() // 再次登录
    {
        active();
    }

    // 上次服务器下发的token
    public void login(string token)
    {
        Logon.LoginRequest loginReq = new Logon.LoginRequest();
        loginReq.Cid = mCid;
        loginReq.Pwd = "123456";
        loginReq.Token = token;
    }

    /*
        消息处理注册入口
    */
    void initMsg()
    {
    }


    void onAnyClientActiveResp(Any any)
    {
        Logon.ClientActiveResponse rep = any.Unpack<Logon.ClientActiveResponse>();
        // A negative result only logs and leaves mCid unchanged. Result 1 goes to LogicLogin, and
        // any other non-negative result falls through to login.
        if (rep.Result < 0)
        {
            Debug.LogError("Active error:" + rep.Error);
            return;
        }
        mCid = rep.Cid;
        if (rep.Result == 1)
        {
            mLogin.onActiveResponse();
            return;
        }
        string token = PlayerPrefs.GetString(ClientConfig.DeviceID);
        login(token);
        Debug.Log("active: id=" + rep.Cid);
    }

    void onWeixinQRCodeResponse(Any any)
    {

    }

    void onAnyLoginResponse(Any any)
    {
        Logon.LoginResponse rep = any.Unpack<Logon.LoginResponse>();
        UserInfo.Instance.token = rep.Token;
        UserInfo.Instance.setBaseInfo(rep.Uid, rep.Nick, rep.Avatar);
        // Token and base info are written before Result is checked, so UserInfo changes even when
        // login fails. Only result 0 saves the token under the DeviceID key and moves on to the
        // hall.
        if (rep.Result == 0)
        {
            PlayerPrefs.SetString(ClientConfig.DeviceID, rep.Token);
            mLogin.onLoginResponse(rep.HallIp, rep.HallPort);
        }
        else
        {
            //进入主界面未注册，直接创建角色
            if (ClientConfig.NoUITest && rep.Result == 1)
            {
                createRole("tester1", string.Empty);
            }

            // Result -1 removes the saved token from PlayerPrefs.
            if (rep.Result == -1)
                PlayerPrefs.DeleteKey(ClientConfig.DeviceID);
        }
    }

    void onAnyRoleRandomNameResponse(Any any)
    {
        Logon.RoleRandomNameResponse rep = any.Unpack<Logon.RoleRandomNameResponse>();
        Debug.Log("获取名字：" + rep.Name);

        //没有UI，先测试
        if (ClientConfig.NoUITest)
        {
            createRole(rep.Name, string.Empty);
        }
    }

    void onAnyCreateRoleResponse(Any any)
    {
        Logon.CreateRoleResponse rep = any.Unpack<Logon.CreateRoleResponse>();
        // Any non-zero result logs and stops, leaving UserInfo and LogicLogin untouched.
        if (rep.Result != 0)
        {
            Debug.LogError("创建角色失败! ");
            return;
        }
        UserInfo.Instance.token = rep.Token;
        UserInfo.Instance.setBaseInfo(rep.Uid, rep.Nick, string.Empty);
        mLogin.onLoginResponse(rep.HallIp, rep.HallPort);
    }

    public override void onConnectFailed(string err)
    {
    }
}
