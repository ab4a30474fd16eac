/*
 * Holds the signed-in user's identity, token and location, and maps player IDs on this device to
 * controller slots. initialise runs a coroutine on Main that fills countryCode and isp and then
 * sets isDone, so read those after isDone is true. addLocalPlayer builds its IDs from uid, so
 * setBaseInfo must run first.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenteDor.Net;
using FenteDor.Unit.Character;

public class UserInfo: Singleton<UserInfo>
{
	string mUserID;
	string mNickName;
	string mHeadImage;
	string mToken;
	string mCountryCode;
	string mISP;
	bool mDone;

	Dictionary<string, PlayerContorlType> mPlayerIDToControlTypeDic = new Dictionary<string, PlayerContorlType>();

	public void initialise()
	{
		Main.Instance.StartCoroutine(locationRequest());
	}

	public bool isDone {
		get { return mDone; }
	}

	public void setBaseInfo(string uid, string nick, string headImage)
	{
		mUserID = uid;
		mNickName = nick;
		mHeadImage = headImage;
		Debug.Log("UserID:" + mUserID);
	}

	public string uid{
		get { return mUserID; }
	}

	public string nickName {
		get { return mNickName; }
	}

	public string token {
		get { return mToken; }
		set{ mToken = value; }
	}

	public string countryCode {
		get { return mCountryCode; }
	}

	public string isp {
		get{ return mISP; }
	}

	/// <summary>
	/// P1 keeps the bare uid; any other slot gets "#" and its enum number added, e.g. uid
	/// "abc" with a slot numbered 2 gives "abc#2". Adding the same slot again returns the same ID
	/// and leaves the map unchanged.
	/// </summary>
	public string addLocalPlayer(PlayerContorlType type) {
		//创建id
		string id = Singleton<UserInfo>.Instance.uid;
		if (type != PlayerContorlType.P1) {
			id = id + "#" + (int)type;
		}

		if (!mPlayerIDToControlTypeDic.ContainsKey(id)) {
			mPlayerIDToControlTypeDic.Add(id, type);
		}

		return id;
	}

	public void removeLocalPlayer(string id) {
		mPlayerIDToControlTypeDic.Remove(id);
	}

	/// <summary>
	/// For an ID that is not registered, TryGetValue writes the enum's default value into ret.
	/// </summary>
	public PlayerContorlType getControlTypeByID(string id) {
		PlayerContorlType ret = PlayerContorlType.None;
		mPlayerIDToControlTypeDic.TryGetValue(id, out ret);
		return ret;
	}

	public List<string> getLocalPlayerList() {
		return mPlayerIDToControlTypeDic.Keys.ToList();
	}

	/// <summary>
	/// Also resets ColorGenerator, so colour assignments start over along with the player list.
	/// </summary>
	public void clearLocalPlayerList() {
		mPlayerIDToControlTypeDic.Clear();
		ColorGenerator.Instance.reset();
	}

	/// <summary>
	/// Sets fixed values and ends in its first step, so isDone is true as soon as the coroutine
	/// starts.
	/// </summary>
	IEnumerator locationRequest()
	{
		mISP = string.Empty;
		mCountryCode = "CN";
		mDone = true;
		yield break;
	}
}
