/*
 * Defines the shared event name strings that code across the game uses as keys, plus a small
 * dictionary helper. The names are public static fields, not constants, so any code can reassign
 * one and every later reader sees the new value. Names that end in a {0} placeholder are
 * templates. Filling the placeholder, for example with string.Format, gives a separate name for
 * each filled value.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventNames
{
	/// <summary>
	/// Does nothing, since every member is static and an instance carries no state.
	/// </summary>
	public EventNames() { 
}

	public static string EnterHallServerResponseEvent = "EnterHallServerResponseEvent";
	public static string ConnectionTypeEvent = "ConnectionTypeEvent";
	public static string PingValueUpdateEvent = "PingValueUpdateEvent";
	public static string SteamOnlineStatusUpdateEvent = "SteamOnlineStatusUpdateEvent";

	//NetEvents
	public static string MatchCancelEvent = "MatchCancelEvent";
	public static string MatchLobbyNoResultEvent = "MatchLobbyNoResultEvent";
	public static string EnterLobbyEvent = "EnterLobbyEvent";
	public static string CreateLobbyResultEvent = "CreateLobbyResultEvent";
	public static string NewLocalPlayerEnterEvent = "NewLocalPlayerEnterEvent";
	public static string LeaveLobbyWithGateEvent = "LeaveLobbyWithGateEvent";
	public static string LocalPlayerLeaveEvent = "LocalPlayerLeaveEvent";
	public static string RemoveRobotEvent = "RemoveRobotEvent";
	public static string NewPlayerEnterEvent = "NewPlayerEnterEvent";
	public static string GateChoiceEvent = "GateChoiceEvent";
	/// <summary>
	/// Template example: string.Format(PlayerEnterGate, 2) gives "PlayerEnterGate2", so listeners
	/// for different values never share a name.
	/// </summary>
	public static string PlayerEnterGate = "PlayerEnterGate{0}";
	public static string PlayerLeaveLevelGate = "PlayerLeaveLevelGate{0}";
	public static string GameStateChangeEvent = "GameStateChangeEvent";
	public static string AllSceneLoadedEvent = "AllSceneLoadedEvent";
	public static string GameRoundRestartEvent = "GameRoundRestartEvent";
	public static string BoomClearEvent = "BoomClearEvent";
	public static string BoomCreateEvent = "BoomCreateEvent";
	public static string BoomDestroyEvent = "BoomDestroyEvent";
	public static string BoomFireEvent = "BoomFireEvent";
	public static string PropsAddForceEvent = "PropsAddForceEvent";
	public static string PropsSyncEvent = "PropsSyncEvent";
	public static string PropsAttachedEvent = "PropsAttachedEvent";
	public static string PropsAddEffectPlayer = "PropsAddEffectPlayer";
	public static string PropsDestroyEvent = "PropsDestroyEvent";
	public static string PropsFrogJumpEvent = "PropsFrogJumpEvent{0}";
	public static string DiceResultEvent = "DiceResultEvent{0}";
    public static string CanelAttenuateX = "CanelAttenuateX";
	public static string ItemScaleChangeEvent = "ItemScaleChangeEvent{0}";
	public static string PlayerInputDataEvent = "PlayerInputDataEvent{0}";
    public static string PlayerRemoveBeCatchStatusEvent = "PlayerRemoveBeCatchStatusEvent{0}";
	public static string PlayerDeadEvent = "PlayerDeadEvent";
    public static string PlayerBodyDestroyEvent = "PlayerBodyDestroyEvent";
	public static string PlayerSyncEvent = "PlayerSyncEvent";
	public static string PlayerLeaveEvent = "PlayerLeaveEvent";
	public static string ChangeToHostEvent = "ChangeToHostEvent";
	/// <summary>
	/// Unlike the other templates, a '#' separates the prefix from the filled value, so 7 gives
	/// "PlayerChatMessageEvent#7".
	/// </summary>
	public static string PlayerChatMessageEvent = "PlayerChatMessageEvent#{0}";

	public static string LocalizationTextUpdate = "LocalizationTextUpdate";
	public static string SettingControlDataChange = "SettingControlDataChange";
	public static string CustomSettingKey = "CustomSettingKey";

	public static string UIPageExit = "UIPageExit";
	public static string JoystickSetting = "JoystickSetting";
	
	public static string SaveJsonResoponse = "SaveJsonResoponse";
	public static string CloseSettingJoystick = "CloseSettingJoystick";

    public static string PlayerLockHandle= "PlayerLockHandle";
	public static string LocalPlayerEnterLobby = "LocalPlayerEnterLobby";
}

public static class DictionaryExtension
{
    /// <summary>
    /// Returns the value stored for key, or default(Tvalue) when the key is absent. A missing int
    /// key gives 0 and a missing reference key gives null, so callers cannot tell a stored default
    /// from an absent key. A null dict throws NullReferenceException, and a null key throws
    /// ArgumentNullException from TryGetValue.
    /// </summary>
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
    {
        Tvalue val;
        // The bool result is ignored, and on a miss TryGetValue leaves val at default.
        dict.TryGetValue(key, out val);
        return val;
    }
}
