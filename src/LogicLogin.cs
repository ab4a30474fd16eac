/*
 * Runs the login phase. start loads the login scene, opens the login panel, sets the main music
 * and hides touch controls. connect points MissionLogin at the configured server and tries an
 * automatic login. The other public methods forward login, name and role requests. When the server
 * replies with a hall address, onLoginResponse moves to the hall phase. In Steam mode the mission
 * is neither updated nor torn down here.
 */
using Rh;
using UnityEngine;
using FenteDor.UI;
using FenteDor.Net;

/// <summary>
/// 登录逻辑
/// </summary>
public class LogicLogin : ILogic
{
    MissionLogin mMission = new MissionLogin();


    /// <summary>
    /// 连接服务器
    /// </summary>
    public void connect()
    {
        mMission.initialise(this, Singleton<ClientConfig>.Instance.config.ServerIP, Singleton<ClientConfig>.Instance.config.Port);
        mMission.autoLogin();
    }

    /// <summary>
    /// 请求微信登录二维码
    /// </summary>
    public void wxLogin() {
        // wxLogin and weixinQRCode send the same request.
        mMission.weixinQRCode();
    }

    /// <summary>
    /// 手动登录
    /// </summary>
    public void login()
    {
        // Manual login sends an empty string.
        mMission.login(string.Empty);
    }

    /// <summary>
    /// 向服务器请求二维码URL
    /// </summary>
    public void weixinQRCode()
    {
        mMission.weixinQRCode();
    }

    /// <summary>
    /// 向服务器请求随机名称
    /// </summary>
    public void randomName()
    {
        mMission.randomName();
    }

    /// <summary>
    /// 向服务器发送创建角色请求
    /// </summary>
    /// <param name="name">玩家输入的昵称</param>
    /// <param name="headImage">玩家头像URL，如果使用默认头像则为空字符串</param>
    public void createRole(string name, string headImage)
    {
        mMission.createRole(name, headImage);
    }

    public void onActiveResponse()
    {

    }

    /// <summary>
    /// 服务器返回登录结果
    /// </summary>
    public void onLoginResponse(string hallIP, int hallPort)
    {
        // The hall address from the server reaches LogicHall.start as a HallParam.
        Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_HALL, new LogicManager.HallParam(hallIP, hallPort));
    }


    void init()
    {
        if(ClientConfig.UseSteam)
        {
        }
    }

    public void start(object param)
    {
        if(param != null)
        {
            // Any non-null param deletes the stored device ID entry before the login scene loads.
            PlayerPrefs.DeleteKey(ClientConfig.DeviceID);
        }
        Main.Instance.loadScene("Scene/level_login");
        MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_Login);
        MonoSingleton<AudioManager>.Instance.changeBGM(BGMType.main);
        MonoSingleton<CustomEasyTouch>.Instance.show(false);
        init();
    }

    public void update()
    {
        // Outside Steam mode, the mission is updated once per frame only while this logic is
        // current.
        if(!ClientConfig.UseSteam)
        {
            mMission.update();
        }
    }

    public void end()
    {
        // Both end and destroy tear down the mission outside Steam mode, so that teardown can run
        // twice.
        if(!ClientConfig.UseSteam)
        {
            mMission.destroy();
        }
        MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_Login);
    }

    public void destroy()
    {
        if (!ClientConfig.UseSteam)
        {
            mMission.destroy();
        }
    }
}
