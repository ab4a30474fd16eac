/*
 * Keeps one ILogic per phase and switches between them behind a fade. enterLogic ignores the
 * current type and unknown types, then starts a coroutine. The coroutine records the new type at
 * once, waits for the fade, ends the old logic and starts the new one with the given param. update
 * forwards each frame to the current logic, and destroy calls destroy on every registered logic.
 * initialise must run first; before it, getLogic returns null for every type and enterLogic only
 * logs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Rh;
using Google.Protobuf;

/// <summary>
/// 所有客户端游戏逻辑管理
/// 负责处理游戏间的状态切换
/// </summary>
public class LogicManager : Singleton<LogicManager>
{
    /// <summary>
    /// 游戏类型
    /// </summary>
    public enum LogicType
    {
        LT_VERSION_CHECK,       //版本检测
        LT_LOGIN,               //登录
        LT_HALL,                //大厅
        LT_GAME,                //游戏
        LT_MAX
    }

    /// <summary>
    /// 大厅登录参数
    /// </summary>
    public class HallParam {
        public string ip;       //大厅IP
        public int    port;     //大厅端口
        public HallParam(string i, int p) {
            ip = i;
            port = p;
        }
    }

    /// <summary>
    /// 游戏登录参数
    /// </summary>
    public class GameParam {
        public string ip;       //房间IP
        public int port;        //房间端口
        public RoomDetail room; //房间信息
        public GameParam(string i, int p, RoomDetail r) {
            ip = i;
            port = p;
            room = r;
        }
    }

    //当前客户端游戏逻辑
    ILogic mCurrentLogic;       
    //游戏逻辑列表
    Dictionary<LogicType, ILogic> mLogicMap = new Dictionary<LogicType, ILogic>(); 
    //当前游戏类型，判断是否与要请求的值相同，避免在相同逻辑之间进行切换
    LogicType mCurrentType = LogicType.LT_MAX;


    /// <summary>
    /// 初始化所有逻辑
    /// </summary>
    public void initialise()
    {
        initLogic();
    }
    
    /// <summary>
    /// 销毁所有状态
    /// </summary>
    public void destroy()
    {
        // Every registered logic is destroyed, including ones never started.
        foreach(var l in mLogicMap)
        {
            l.Value.destroy();
        }
    }
    
    /// <summary>
    /// 状态每帧更新
    /// </summary>
	public void update()
    {
        if (mCurrentLogic != null)
        {
            mCurrentLogic.update();
        }
    }

    /// <summary>
    /// 根据传入的状态类型切换当前状态
    /// </summary>
    /// <param name="type"></param>
    public void enterLogic(LogicType type, object param = null)
    {
        //如果和当前状态类型一致则直接退出不做处理
        if (type == mCurrentType)
        {
            return;
        }
        ILogic next = getLogic(type);
        if (next == null)
        {
            Debug.Log("The Logic with specified type (" + type + ") is not exist!");
            return;
        }

        Main.Instance.StartInnerCoroutine(enter(type, param));

    }

    IEnumerator enter(LogicType type, object param = null)
    {
        // The type is recorded before the wait, while mCurrentLogic still points to the old logic
        // until the fade ends.
        mCurrentType = type;
        //fade out
        float fadeInTime = MonoSingleton<FadePanel>.Instance.fadeIn(
            type == LogicType.LT_HALL ? FadePanel.Type.White : FadePanel.Type.Black, true);
        // The wait lasts as long as the fade reports. Switching to the hall uses the White fade
        // and every other switch uses Black, the default.
        yield return new WaitForSeconds(fadeInTime);

        // mCurrentLogic is null on the first switch, so there is nothing to end.
        if (mCurrentLogic != null)
        {
            mCurrentLogic.end();
        }
        ILogic next = getLogic(type);
        mCurrentLogic = next;
        // param passes straight through, for example a HallParam to the hall or a GameParam to the
        // game.
        mCurrentLogic.start(param);
    }

    /// <summary>
    /// 获取指定类型的游戏逻辑
    /// </summary>
    /// <param name="lt"></param>
    /// <returns></returns>
    public ILogic getLogic(LogicType lt)
    {
        ILogic result = null;
        // A missing type leaves result null.
        mLogicMap.TryGetValue(lt, out result);
        return result;
    }

    /// <summary>
    /// 获得当前逻辑类型
    /// </summary>
    /// <returns></returns>
    public LogicType getCurrentType()
    {
        return mCurrentType;
    }

    /// <summary>
    /// 获得当前逻辑实例
    /// </summary>
    /// <returns></returns>
    public ILogic getCurrent()
    {
        return mCurrentLogic;
    }

    /// <summary>
    /// 初始化逻辑实例
    /// </summary>
    void initLogic()
    {
        // Each logic is created once and reused, so its fields carry over between visits unless
        // its end method clears them.
        mLogicMap.Add(LogicType.LT_VERSION_CHECK, new LogicLoading());
        mLogicMap.Add(LogicType.LT_LOGIN,         new LogicLogin());
        mLogicMap.Add(LogicType.LT_HALL,          new LogicHall());
        mLogicMap.Add(LogicType.LT_GAME,          new LogicGame());
    }
}
