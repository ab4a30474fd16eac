/*
 * Rumbles the Rewired joystick at a fixed index. SetVibration checks the settings and the scene,
 * then starts a coroutine on Main.Instance, because this plain class cannot run coroutines itself.
 * The coroutine turns vibration on, waits DurationTime seconds, then calls SetVibration with zero
 * levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using Rewired;
public class HandleVibration  
{
    [Tooltip("左边的震动幅度")]
    string LeftMotorRange = "1";
    [Tooltip("右边的震动幅度")]
    string RightMotorRange = "1";
    [Tooltip("持续震动时间")]
    string DurationTime = "1";

   private  Scene mCence;
   private int mHandleIndex;

    public HandleVibration(int ind)
    {
        mHandleIndex = ind;
    }
    public void SetVibration()
    {
        if (string.IsNullOrEmpty(LeftMotorRange) || string.IsNullOrEmpty(RightMotorRange) || string.IsNullOrEmpty(DurationTime))
        {
            return;
        }
        // Does nothing when the "two" field of the "GameSetting" entry equals "关闭", the off value.
        if (Singleton<SettingData>.Instance.GetSettingData("GameSetting").two == "关闭")
        {
            return;
        }
        mCence = SceneManager.GetActiveScene();
        // Vibration runs only in the scene named "level_test".
        if(mCence.name != "level_test")
        {
            return;
        }
        Main.Instance.StartCoroutine(SetVibrationIE());
    }

    IEnumerator SetVibrationIE()
    {
        Joystick[] joysticks = ReInput.controllers.GetJoysticks();
        // An index at or past the number of connected joysticks throws inside the coroutine,
        // before any vibration starts.
        joysticks[mHandleIndex].SetVibration(1, 1f,1f);
        // DurationTime is parsed on every run. "1" gives a 1 s wait, and non-numeric text throws
        // FormatException.
        yield return new WaitForSeconds(Convert.ToSingle(DurationTime));
        joysticks[mHandleIndex].SetVibration(0, 0f, 0f);
        ReInput.controllers.ClearLastActiveControllerChangedDelegates();
    }
}
