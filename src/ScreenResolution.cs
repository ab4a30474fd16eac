/*
 * Sets the game window size and position on Windows. Screen.SetResolution changes the size, and
 * user32 calls centre the window on the primary screen. Two coroutines handle the 960x540 and
 * 1440x810 windowed presets. Each waits 0.1 s, resizes, waits another 0.1 s, then moves the active
 * window.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// 游戏分辨率设定
/// </summary>
public class ScreenResolution : MonoSingleton<ScreenResolution>
{

    /// <summary>
    /// 获取指定坐标处的窗口句柄
    /// </summary>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern int WindowFromPoint(int xPoint, int yPoint);
    /// <summary>
    /// 该函数改变子窗口、弹出窗口或顶层窗口的在Z序中的位置。子窗口、弹出窗口、顶层窗口基于它们在屏幕上出现的顺序依次被排序，屏幕上最顶层的窗口被排在Z序的最前面。
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);
    /// <summary>
    /// 获取焦点窗口，该函数返回值是获取到的窗口句柄
    /// </summary>
    /// <returns></returns>
    [DllImport("user32.dll")]
    public static extern int GetForegroundWindow();

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll")]
    public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

    [DllImport("user32.dll")]
    public static extern int GetWindowText(int hwnd, string lpString, int cch);

    [DllImport("user32.dll")]
    public static extern IntPtr GetActiveWindow();


    [DllImport("user32.dll")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);


    [DllImport("user32.dll")]
    public static extern long SetWindowLong(IntPtr hWnd, int nIndex, long dwNewLong);

    [DllImport("user32.dll")]
    public static extern int GetSystemMetrics(int nIndex);



    /// <summary>
    /// Option labels: full-screen mode first, then the two window sizes that the coroutines apply.
    /// </summary>
    List<string> mScreenData = new List<string> { "全屏模式", "1440*810", "960*540" };

    /// <summary>
    /// Full-screen mode takes the display's size; the window sizes go through their coroutines.
    /// </summary>
    public void ChangeResolution(string resolution)
    {
        switch (mScreenData.IndexOf(resolution))
        {
            case 0:
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
                break;
            case 1:
                StartCoroutine(forceBigRes());
                break;
            case 2:
                StartCoroutine(forceRes());
                break;
        }
    }

    IEnumerator forceRes()
    {
        yield return new WaitForSeconds(0.1f);
        Screen.SetResolution(960, 540, false);
        yield return new WaitForSeconds(0.1f);
        //设置窗口的位置
        int x = GetSystemMetrics(0) / 2 - 480;
        int y = GetSystemMetrics(1) / 2 - 270;
        // Flag 1 is SWP_NOSIZE, so the zero width and height are ignored and only the position,
        // plus the HWND_TOP (0) ordering, is applied.
        SetWindowPos(GetActiveWindow(), 0, x, y, 0, 0, 1);
    }

    IEnumerator forceBigRes()
    {
        yield return new WaitForSeconds(0.1f);
        Screen.SetResolution(1440, 810, false);
        yield return new WaitForSeconds(0.1f);
        //设置窗口的位置
        int x = GetSystemMetrics(0) / 2 - 720;
        int y = GetSystemMetrics(1) / 2 - 405;
        SetWindowPos(GetActiveWindow(), 0, x, y, 0, 0, 1);
    }
}
