// The project's web request manager (missing from the sources, written from its callers): sends an
// ObveVik.Packet request to its web server over HTTP (the engine's WWW), reads the JSON answer into the
// request's answer packet (Util.ExtractPacket) and hands the PacketWrapper to the caller's callback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GodLib;
using SimpleJSON;
using ObveVik;
using ObveVik.Packet;

public partial class WebNetworkMgr : MonoBehaviour
{
	static WebNetworkMgr _instance;

	public static WebNetworkMgr instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(WebNetworkMgr)) as WebNetworkMgr;
				if (_instance == null)
				{
					GameObject go = new GameObject("WebNetworkMgr");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<WebNetworkMgr>();
				}
			}
			return _instance;
		}
	}

	/// <summary>Seconds a request may take before it counts as TIME_OUT.</summary>
	public float _TimeOut = 10f;

	/// <summary>The mobile country code the client runs in, and the contents the server allows there.</summary>
	public string _MCC = string.Empty;
	readonly HashSet<string> _allowedContents = new HashSet<string>();

	// ------------------------------------------------------------------------------------------------------------
	// the country code

	/// <summary>Finds the mobile country code (the debug console's FAKE_MCC first) and asks the server which
	/// contents that country allows; GameGlobal._Finish_MccSet tells the login it is done (also on failure).</summary>
	public void CheckMCCnRequest()
	{
		string mcc = PlayerPrefs.GetString("FAKE_MCC", "-1");
		if (mcc == "-1" || string.IsNullOrEmpty(mcc))
			mcc = Welmeza.DradevoInfoSettings.Instance.Account.mcc;
		_MCC = mcc;
		GameGlobal.Instance()._Finish_MccSet = false;
		StartCoroutine(CoRequestMCC(mcc));
	}

	IEnumerator CoRequestMCC(string mcc)
	{
		string url = NetworkSettings.WebUrl("/mcc") + "?mcc=" + Uri.EscapeDataString(mcc);
		while (true)
		{
			MLog.Log("WebRequest = mcc " + url);
			WWW www = new WWW(url);
			yield return www;
			_allowedContents.Clear();
			GameGlobal.Instance()._Finish_MccSet = true;
			if (string.IsNullOrEmpty(www.error))
			{
				JSONNode root = JSON.Parse(www.text);
				if (root != null)
				{
					foreach (JSONNode content in root["contents"].Childs)
						_allowedContents.Add(content.Value);
				}
				MLog.Log("WebReceive = mcc " + mcc + " contents " + _allowedContents.Count);
				yield break;
			}
			// the server is not reached (the start's version check waits for it too): the login goes on without the country's contents, asked again
			MLog.LogWarning("mcc request failed: " + www.error);
			yield return new WaitForSeconds(3f);
		}
	}

	/// <summary>Whether the server allows a content (a menu, a policy notice) in the client's country.</summary>
	public bool IsAllowedContent(string content)
	{
		return _allowedContents.Contains(content);
	}

	// ------------------------------------------------------------------------------------------------------------
	// the login

	public void SendLoginProcess(Action<PacketWrapper> finishCb, string url, string gamecode, string accessToken, string refreshToken, long userKey)
	{
		SendLoginProcess packet = new SendLoginProcess();
		packet.contentUrl = url;
		packet.gameCode = gamecode;
		packet.accessToken = accessToken;
		packet.refreshToken = refreshToken;
		packet.userKey = userKey;
		StartCoroutine(CoLoginProcess(packet, finishCb));
	}

	/// <summary>The login server's address comes with the version info; the login fetches it first when the
	/// client has none yet.</summary>
	IEnumerator CoLoginProcess(SendLoginProcess packet, Action<PacketWrapper> finishCb)
	{
		if (string.IsNullOrEmpty(GameGlobal.Instance()._patch_LoginUrl))
		{
			string versionUrl = NetworkSettings.WebUrl(WebDefineURL.VersionServerURL);
			MLog.Log("WebRequest = version " + versionUrl);
			WWW www = new WWW(versionUrl);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
				GameGlobal.Instance().SetVersionInfo(www.text);
			else
				MLog.LogWarning("version request failed: " + www.error);
		}
		yield return StartCoroutine(CoSend<ReceiveLoginProcess>(packet, finishCb));
	}

	public void SendRollbackWithdraw(Action<PacketWrapper> finishCb)
	{
		SendRollbackWithdraw packet = new SendRollbackWithdraw();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		Send<ReceiveRollbackWithdraw>(packet, finishCb);
	}

	/// <summary>The chat and guild chat servers and the chat key (ChatManager).</summary>
	public void SendGetChatServerInfo(Action<PacketWrapper> finishCb)
	{
		SendGetChatServerInfo packet = new SendGetChatServerInfo();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		Send<ReceiveGetChatServerInfo>(packet, finishCb);
	}

	// ------------------------------------------------------------------------------------------------------------
	// sending

	public void Send<T>(BaseSendPacket packet, Action<PacketWrapper> finishCb) where T : BaseReceivePacket, new()
	{
		StartCoroutine(CoSend<T>(packet, finishCb));
	}

	/// <summary>The address and form of a request, as one GET address (the form values in its query).</summary>
	public static string BuildRequestUrl(BaseSendPacket packet)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		packet.PacketToForm(form);
		StringBuilder sb = new StringBuilder(NetworkSettings.WebUrl(ObveVik.Util.GetSendURL(packet)));
		char separator = '?';
		foreach (KeyValuePair<string, string> pair in form)
		{
			sb.Append(separator).Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
			separator = '&';
		}
		return sb.ToString();
	}

	IEnumerator CoSend<T>(BaseSendPacket packet, Action<PacketWrapper> finishCb) where T : BaseReceivePacket, new()
	{
		PacketWrapper wrapper = new PacketWrapper();
		wrapper._SendPacket = packet;
		wrapper._FinishCb = finishCb;

		if (!packet._UseFakeServer)
		{
			string url = BuildRequestUrl(packet);
			MLog.Log("WebRequest = " + packet._SendType + " " + url);
			WWW www = new WWW(url);
			float start = Time.realtimeSinceStartup;
			while (!www.isDone)
			{
				if (Time.realtimeSinceStartup - start > _TimeOut)
					break;
				yield return null;
			}
			if (!www.isDone)
			{
				wrapper._wwwErrorCode = WWW_ERROR_CODE.TIME_OUT;
			}
			else
			{
				wrapper._wwwErrorCode = ObveVik.Util.GetWWWErrorCode(www.error);
				if (wrapper._wwwErrorCode == WWW_ERROR_CODE.OK)
					wrapper._JsonRoot = JSON.Parse(www.text);
				else
					MLog.LogWarning("WebRequest " + packet._SendType + " failed: " + www.error);
			}
		}

		ObveVik.Util.ExtractPacket<T>(wrapper);
		MLog.Log("WebReceive = " + packet._SendType + " success " + wrapper._Success);
		if (wrapper._FinishCb != null)
			wrapper._FinishCb(wrapper);
	}
}

namespace ObveVik
{
	/// <summary>The same manager under the ObveVik name, which one caller (LobbySceneMessage) writes.</summary>
	public class WebNetworkMgr : global::WebNetworkMgr
	{
	}
}
