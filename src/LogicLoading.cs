/*
 * Runs the version-check phase: it opens the version-check panel on start and closes it on end,
 * while update and destroy do nothing.
 */
using FenteDor.UI;
using UnityEngine;

/// <summary>
/// 版本检测逻辑
/// </summary>
public class LogicLoading : ILogic
{
    public void start(object param)
    {
        MonoSingleton<UIManager>.Instance.open(UIManager.UIType.UI_VersionCheck);
    }

    public void update()
    {
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void end()
    {
        MonoSingleton<UIManager>.Instance.close(UIManager.UIType.UI_VersionCheck);
    }

    public void destroy()
    {
    }
}
