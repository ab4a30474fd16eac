/*
 * Shared helpers. Player IDs are "<session id>" for a device's first player (local ID 0) and
 * "<session id>#<local id>" for the others; robots take local IDs above 10. pack wraps a message in
 * the Pw.Any envelope under its OPCode.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Google.Protobuf;
using FenteDor;
using UnityEngine;

public static class Utility
{
	public static Pw.Any pack(OPCode code, IMessage msg)
	{
		Pw.Any any = new Pw.Any();
		any.Code = (int)code;
		any.Value = msg.ToByteString();
		return any;
	}

	public static string getUserID(ulong uid, int localID)
	{
		return localID == 0 ? uid.ToString() : uid + "#" + localID;
	}

	public static string getUserID(PlayerInfo info)
	{
		return getUserID(info.Uid, info.LocalID);
	}

	public static string getSessionID(string id)
	{
		return id.Split('#')[0];
	}

	public static string getLocalID(string id)
	{
		string[] parts = id.Split('#');
		return parts.Length > 1 ? parts[1] : "0";
	}

	public static bool isLocalPlayer(string id)
	{
		return getSessionID(id) == UserInfo.Instance.uid;
	}

	public static bool isRobot(string id)
	{
		return int.Parse(getLocalID(id)) > 10;
	}

	// As InputNewManager.ParseEnum: an unbound (empty) key name gives None.
	public static T ParseEnum<T>(string value)
	{
		return FenteDor.InputNewManager.ParseEnum<T>(value);
	}

	// A dotted IPv4 address as a number, a.b.c.d giving a<<24 | b<<16 | c<<8 | d; 0 when the text
	// is not an address.
	public static long IPToLong(string ip)
	{
		IPAddress address;
		if (!IPAddress.TryParse(ip, out address) || address.AddressFamily != AddressFamily.InterNetwork) return 0;
		byte[] b = address.GetAddressBytes();
		return ((long)b[0] << 24) | ((long)b[1] << 16) | ((long)b[2] << 8) | b[3];
	}

	// This machine's first IPv4 address, or loopback when it has none.
	public static IPAddress getLocalAdress()
	{
		foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
		{
			if (ip.AddressFamily == AddressFamily.InterNetwork) return ip;
		}
		return IPAddress.Loopback;
	}

	public static ISPCode getISPCode(string isp)
	{
		ISPCode code;
		return Enum.TryParse(isp, out code) ? code : ISPCode.Other;
	}

	public static CountryCode getCountryCode(string country)
	{
		CountryCode code;
		return Enum.TryParse(country, out code) ? code : CountryCode.Other;
	}

	public static string getSteamPlayerNick(string id)
	{
		return Steamworks.SteamFriends.GetFriendPersonaName(new Steamworks.CSteamID(ulong.Parse(getSessionID(id))));
	}

	// A random nickname of count common CJK characters.
	public static string GenerateChineseWord(int count)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < count; i++)
		{
			sb.Append((char)UnityEngine.Random.Range(0x4E00, 0x9FA6));
		}
		return sb.ToString();
	}

	public static void showTGSDKBanber(bool show)
	{
		if (show)
		{
			Together.TGSDK.ShowBanner(ClientConfig.TGSDK_SCENEID);
		}
		else
		{
			Together.TGSDK.CloseBanner(ClientConfig.TGSDK_SCENEID);
		}
	}
}
