// The project's packet hub (missing from the sources, written from its callers): NetworkManager's sockets hand
// it every received packet; it decodes the packet into its P_GC_/P_HC_ class, does the common work (login
// sequence, ping, errors, owner data) and hands the packet to the handler that the current scene registered.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using GodLib;

/// <summary>A socket hands each complete packet (type and whole bytes, header included) to its parser.</summary>
public delegate void DelegatePacketParser(int type, byte[] packet);
public delegate void DelegateDisconnect();
public delegate void DelegateConnect(bool success);
/// <summary>A scene's packet handler: the packet type and the decoded packet object.</summary>
public delegate void DelegateUpdateScene(int packetType, object packetObj);

/// <summary>What every packet class does: turn itself into bytes and read itself back from bytes.</summary>
public interface IPACKET
{
	byte[] Encoding();
	int Decoding(byte[] buffer, int startOffset);
}

public partial class NetworkProcess
{
	static NetworkProcess _instance;

	public static NetworkProcess Instance()
	{
		if (_instance == null)
		{
			_instance = new NetworkProcess();
		}
		return _instance;
	}

	DelegateUpdateScene _updateScene;

	/// <summary>The last sent packet of the lock range (NetworkManager.Post_Send sets it); cleared by its answer.</summary>
	public Packet_CG.PACKET_CG _LastSendLockPacketCG;
	public bool _showDisconnectPopup;

	/// <summary>Set while the client closes the game socket itself, so that the disconnect is not an error.</summary>
	bool _selfDisconnect;

	/// <summary>Packets decoded so far by type name; the tests and the log read it.</summary>
	public int _ReceivedCount;

	public void SetDelegateUpdateScene(DelegateUpdateScene updateScene)
	{
		_updateScene = updateScene;
	}

	public void Clear()
	{
		_LastSendLockPacketCG = 0;
		_showDisconnectPopup = false;
	}

	// ------------------------------------------------------------------------------------------------------------
	// receiving

	static readonly Dictionary<string, Type> s_packetTypes = new Dictionary<string, Type>();

	/// <summary>The packet class of a packet name: GC_LOGIN is P_GC_LOGIN.</summary>
	public static Type FindPacketClass(string packetName)
	{
		lock (s_packetTypes)
		{
			Type type;
			if (s_packetTypes.TryGetValue(packetName, out type))
				return type;
			type = typeof(NetworkProcess).Assembly.GetType("P_" + packetName);
			if (type != null && !typeof(IPACKET).IsAssignableFrom(type))
				type = null;
			s_packetTypes[packetName] = type;
			return type;
		}
	}

	/// <summary>Reads a packet into the class its enum name gives; null (logged) when there is none.</summary>
	public static object DecodePacket(string packetName, byte[] packet)
	{
		Type type = FindPacketClass(packetName);
		if (type == null)
		{
			MLog.LogWarning("Receiver: no packet class for " + packetName);
			return null;
		}
		IPACKET obj = (IPACKET)Activator.CreateInstance(type);
		obj.Decoding(packet, 0);
		return obj;
	}

	/// <summary>Game server packets.</summary>
	public void Receiver(int type, byte[] packet)
	{
		Packet_GC.PACKET_GC gcType = (Packet_GC.PACKET_GC)type;
		string name = gcType.ToString();
		object obj;
		try
		{
			obj = DecodePacket(name, packet);
		}
		catch (Exception e)
		{
			MLog.LogError("Receiver: decoding " + name + " failed: " + e.Message);
			return;
		}
		if (obj == null)
			return;

		_ReceivedCount++;
		if (gcType != Packet_GC.PACKET_GC.GC_PING)
			MLog.Log("PacketReceiver = " + name);

		if (ProcessCommon(gcType, obj) == false)
			return;

		ToScene(type, name, obj);
	}

	/// <summary>Chat server packets.</summary>
	public void Receiver_Chat(int type, byte[] packet)
	{
		ReceiveChat(type, packet, false);
	}

	/// <summary>Guild chat server packets (same protocol as the chat server).</summary>
	public void Receiver_GuildChat(int type, byte[] packet)
	{
		ReceiveChat(type, packet, true);
	}

	/// <summary>Chat packets go to ChatManager (which reads their bytes itself), after the common work.</summary>
	void ReceiveChat(int type, byte[] packet, bool guild)
	{
		Packet_HC.PACKET_HC hcType = (Packet_HC.PACKET_HC)type;
		_ReceivedCount++;
		if (hcType != Packet_HC.PACKET_HC.HC_PING)
			MLog.Log((guild ? "GuildChatReceiver = " : "ChatReceiver = ") + hcType);
		if (ProcessChat(hcType, packet, guild) == false)
			return;
		bool handled = guild ? ChatManager.Instance.Receiver_Guild(hcType, packet) : ChatManager.Instance.Receiver(hcType, packet);
		if (!handled)
			MLog.LogWarning("Receiver_Chat: no handler for " + hcType);
	}

	void ToScene(int type, string name, object obj)
	{
		if (_updateScene == null)
		{
			MLog.LogWarning("Receiver: no scene handler for " + name);
			return;
		}
		_updateScene(type, obj);
	}

	// ------------------------------------------------------------------------------------------------------------
	// connection

	public void CallBackSocketConnect(bool success)
	{
		MLog.Log("CallBackSocketConnect " + success);
		LoginSceneMessage login = GameGlobal.Instance().currentSceneMsg as LoginSceneMessage;
		if (login != null)
			login.Result_ConnectGameServer(success);

		if (success)
		{
			_selfDisconnect = false;
			_showDisconnectPopup = false;
			Send_CG_LOGIN();
		}
	}

	public void CallBackSocketDisconnect()
	{
		MLog.Log("CallBackSocketDisconnect");
		if (_selfDisconnect)
		{
			_selfDisconnect = false;
			return;
		}
		ShowDisconnectPopup(string.Empty, true);
	}

	public void CallBackSocketConnect_Chat(bool success)
	{
		MLog.Log("CallBackSocketConnect_Chat " + success);
	}

	public void CallBackSocketConnect_GuildChat(bool success)
	{
		MLog.Log("CallBackSocketConnect_GuildChat " + success);
	}

	public void CallBackSocketDisconnect_Chat()
	{
		MLog.Log("CallBackSocketDisconnect_Chat");
	}

	/// <summary>Closes the game and chat sockets; with <paramref name="showPopup"/> the player is told.</summary>
	public void DoDisconnect(bool showPopup)
	{
		_selfDisconnect = true;
		NetworkManager.Instance.Disconnect();
		NetworkManager.Instance.Disconnect_Chat();
		NetworkManager.Instance.Disconnect_GuildChat();
		if (showPopup)
			ShowDisconnectPopup(string.Empty, true);
	}

	/// <summary>Connects the game socket again at the address of the last login.</summary>
	public void DoTryReconnect()
	{
		MLog.Log("DoTryReconnect");
		_selfDisconnect = true;
		NetworkManager.Instance.Disconnect();
		NetworkManager.Instance._host = GameGlobal.Instance()._ip;
		NetworkManager.Instance._port = GameGlobal.Instance()._port;
		NetworkManager.Instance.Connect();
	}

	/// <summary>Tells the player the connection is lost; OK goes back to the login scene.</summary>
	public void ShowDisconnectPopup(string message, bool toLogin)
	{
		if (_showDisconnectPopup)
			return;
		_showDisconnectPopup = true;
		MLog.LogWarning("ShowDisconnectPopup " + message);
		PopupManager.ShowPopupEx(new PopupInfo()
		{
			isLock = true,
			popupType = PopupManager.POPUPTYPE.OK,
			message = string.IsNullOrEmpty(message) ? StringManager.Instance().GetString("network_error") : message,
			okAction = () =>
			{
				_showDisconnectPopup = false;
				if (toLogin)
				{
					DoDisconnect(false);
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOGIN);
				}
			}
		});
	}
}
