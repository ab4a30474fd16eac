/*
 * Shows the client's ping, its connection type and a quality icon, driven by EventDispatcher
 * events. Listeners are registered in OnEnable and removed in OnDisable. Each event carries its
 * value as a string that is parsed here. The text labels are shown for non-host clients in the
 * waiting, level-choice and game states. The icon follows the latest ping and the Steam online
 * status and is left unchanged while the login logic is current.
 */
using System;
using System.Collections.Generic;
using FenteDor;
using FenteDor.Net;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class PingDisplay : MonoBehaviour
{
    public Image mPingSpriteRender;
    public Text pingText;
    public Text connectionText;
    private ulong mCurrentPing;
    /// <summary>
    /// Needs at least four sprites; SpriteShow indexes 0 to 3 and would throw
    /// ArgumentOutOfRangeException with fewer.
    /// </summary>
    public List<Sprite> mSpriteList=new List<Sprite>();
    /// <summary>
    /// Starts true, so the ping bands apply until an online-status event says otherwise.
    /// </summary>
    private bool mNetState=true;

    private Dictionary<string, ulong> mDetectDic = new Dictionary<string, ulong>();

    void OnEnable()
    {
       Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.GameStateChangeEvent,onGameStateChange);//change pingdisplay state
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.PingValueUpdateEvent, onPingValueUpdate);//change ping
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.SteamOnlineStatusUpdateEvent,StateChange);
        Singleton<EventDispatcher>.Instance.RegistEventListener(EventNames.ConnectionTypeEvent,onConnectionTypeUpdate);//change type
        // The labels start hidden on each enable until a game-state event shows them.
        pingText.gameObject.SetActive(false);
        connectionText.gameObject.SetActive(false);
    }
    void Start()
    {
    }

    void OnDisable()
    {
        // Hides the icon on disable; it returns only when a later ping update selects a sprite.
        mPingSpriteRender.gameObject.SetActive(false);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.GameStateChangeEvent, onGameStateChange);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.PingValueUpdateEvent, onPingValueUpdate);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.SteamOnlineStatusUpdateEvent, StateChange);
        Singleton<EventDispatcher>.Instance.UnregistEventListener(EventNames.ConnectionTypeEvent, onConnectionTypeUpdate);
    }
    private void onGameStateChange(EventBase eb)
    {
        // A host never toggles the labels here, so they stay as OnEnable left them: hidden.
        if (Singleton<CustomSteamClient>.Instance.isHost())
        {
            return;
        }
        // eventValue must be a GameState member name as a string; Enum.Parse throws on anything
        // else.
        GameState gameState = (GameState)Enum.Parse(typeof(GameState), eb.eventValue as string);
        if (gameState==GameState.GS_Game|| gameState == GameState.GS_LevelChoice|| gameState == GameState.GS_WaitGame)
        {
            pingText.gameObject.SetActive(true);
            connectionText.gameObject.SetActive(true);

        }
        else
        {
            pingText.gameObject.SetActive(false);
            connectionText.gameObject.SetActive(false);
        }
        
    }
    private void onPingValueUpdate(EventBase eb)
    {
        // A non-numeric or negative string makes UInt64.Parse throw.
        mCurrentPing = UInt64.Parse(eb.eventValue as string);
        pingText.text = mCurrentPing.ToString();
        SpriteShow(mCurrentPing);
    }
    private void onConnectionTypeUpdate(EventBase eb)
    { 
        connectionText.text =eb.eventValue as string;
    }
    private void StateChange(EventBase eb)
    {
        mNetState = Boolean.Parse(eb.eventValue as string);
    }
    private void SpriteShow(UInt64 ping)
    {
        if (LogicManager.Instance.getCurrent() is LogicLogin)
        {
            return;
        }

        // Offline status overrides the ping: sprite 3 is shown whatever the value.
        if (!mNetState)
        {
            mPingSpriteRender.gameObject.SetActive(true);
            mPingSpriteRender.sprite = mSpriteList[3];
            return;
        }
        // Bands: 1 to 74 hides the icon, 75 to 199 shows sprite 0, 200 to 499 shows sprite 1, and
        // anything else shows sprite 2. A ping of 0 fails the first test and falls to the else, so
        // it shows sprite 2, the same as 600.
        if (ping>0&& ping<75)
        {
            if (mPingSpriteRender.gameObject.activeSelf)
            {
                mPingSpriteRender.gameObject.SetActive(false);
            }
        }
        else if (ping>=75 &&ping<200)
        {
            mPingSpriteRender.gameObject.SetActive(true);
            mPingSpriteRender.sprite =mSpriteList[0];
        }
        else if (ping>=200&&ping<500)
        {
            mPingSpriteRender.gameObject.SetActive(true);
            mPingSpriteRender.sprite = mSpriteList[1];
        }
        else 
        {
            mPingSpriteRender.gameObject.SetActive(true);
            mPingSpriteRender.sprite=mSpriteList[2];
        }
    }

}
