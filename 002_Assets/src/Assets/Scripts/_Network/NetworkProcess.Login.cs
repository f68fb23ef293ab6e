// The project's packet hub, part 2 (missing from the sources, written from its callers): the login sequence
// on the game socket (CG_LOGIN after connect, account creation, the owner's data) and the packets every scene
// shares (ping, errors), and the chat logins.
using System;
using System.Text;
using UnityEngine;
using GodLib;

public partial class NetworkProcess
{
	/// <summary>The error code of the packet a socket feeds itself when the connection drops (NetworkManager.Connect).</summary>
	public const int DISCONNECT_ERROR_CODE = 10011;

	/// <summary>Server time of the last login answer, in the server's ticks.</summary>
	public long _ServerTime;
	public int _ReconnectKey;
	public P_GC_LOGIN_USER_INFO _LoginUserInfo;

	/// <summary>The common work of a game packet; false when the packet stops here (it is not for the scene).</summary>
	bool ProcessCommon(Packet_GC.PACKET_GC type, object obj)
	{
		if (!ProcessOutgame(type, obj))
			return false;
		ProcessShop(type, obj);
		if (!ProcessInventory(type, obj))
			return false;
		if (!ProcessRoom(type, obj))
			return false;
		if (!ProcessLobby(type, obj))
			return false;
		if (!ProcessOptions(type, obj))
			return false;
		ProcessSocial(type, obj);
		ProcessTutorial(type, obj);
		if (type >= Packet_GC.PACKET_GC.GC_PACKET_LOCK_TYPE_BEGIN && type <= Packet_GC.PACKET_GC.GC_PACKET_LOCK_TYPE_END)
			_LastSendLockPacketCG = 0;

		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_PING:
				{
					P_GC_PING ping = (P_GC_PING)obj;
					P_CG_PONG pong = new P_CG_PONG();
					pong.time = ping.time;
					Post(pong);
					return false;
				}
			case Packet_GC.PACKET_GC.GC_ERROR:
				{
					P_GC_ERROR error = (P_GC_ERROR)obj;
					if (error.errorCode == DISCONNECT_ERROR_CODE)
					{
						MLog.LogWarning("game server connection lost");
						NetworkManager.Instance.Disconnect();
						if (!_selfDisconnect)
							ShowDisconnectPopup(string.Empty, true);
						_selfDisconnect = false;
						return false;
					}
					MLog.LogWarning("GC_ERROR " + error.errorCode + " value " + error.errorValue);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_LOGIN:
				{
					P_GC_LOGIN login = (P_GC_LOGIN)obj;
					MLog.Log("GC_LOGIN result " + (P_GC_LOGIN.Result)login.result);
					LoginSceneMessage loginScene = GameGlobal.Instance().currentSceneMsg as LoginSceneMessage;
					switch ((P_GC_LOGIN.Result)login.result)
					{
						case P_GC_LOGIN.Result.RC_CREATE_USER:
							if (loginScene != null)
								loginScene.CharacterCreate();
							break;
						case P_GC_LOGIN.Result.RC_CONTINUE_INGAME:
							GameGlobal.Instance().isContinueGame = true;
							break;
						case P_GC_LOGIN.Result.RC_INVALID_SERVICE_KEY:
							if (loginScene != null)
								loginScene.LoginFailed();
							break;
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
				{
					P_GC_LOGIN_USER_INFO info = (P_GC_LOGIN_USER_INFO)obj;
					_LoginUserInfo = info;
					_ServerTime = info.serverTime;
					_ReconnectKey = info.reconnectKey;
					GameGlobal global = GameGlobal.Instance();
					global.OwnerInfo = info.userInfo;
					global.WalletInfo = info.walletInfo;
					if (info.userInfo.accountSeq > 0)
						global._account_Seq = info.userInfo.accountSeq;
					MLog.Log("GC_LOGIN_USER_INFO " + Utility.ByteToString(info.userInfo.nickName) + " seq " + info.userInfo.accountSeq);
					// logged in: a new account that hasn't played the ingame tutorial goes there, the others to the lobby
					if (global.GetCurrentScene() == GameGlobal.SCENE.SCENE_LOGIN && !GameGuideManager.Instance().ProcessTutorialInGame())
						global.ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USER_INFO:
				if (GameGlobal.Instance().IsOwner(((P_GC_USER_INFO)obj).userInfo.accountSeq))
					GameGlobal.Instance().OwnerInfo = ((P_GC_USER_INFO)obj).userInfo;
				return true;
		}
		return true;
	}

	/// <summary>The common work of a chat packet; false when the packet stops here.</summary>
	bool ProcessChat(Packet_HC.PACKET_HC type, byte[] packet, bool guild)
	{
		switch (type)
		{
			case Packet_HC.PACKET_HC.HC_PING:
				if (guild)
					Send_CH_GUILD_PONG();
				else
					Send_CH_PONG();
				return false;
			case Packet_HC.PACKET_HC.HC_ERROR:
				{
					P_HC_ERROR error = new P_HC_ERROR();
					error.Decoding(packet, 0);
					if (error.errorCode == DISCONNECT_ERROR_CODE)
					{
						MLog.LogWarning((guild ? "guild " : "") + "chat server connection lost");
						if (guild)
							NetworkManager.Instance.Disconnect_GuildChat();
						else
							NetworkManager.Instance.Disconnect_Chat();
						return false;
					}
					return true;
				}
		}
		return true;
	}

	// ------------------------------------------------------------------------------------------------------------
	// login senders

	/// <summary>The first packet on a new game connection: who the player is (the login server's answer).</summary>
	public void Send_CG_LOGIN()
	{
		GameGlobal global = GameGlobal.Instance();
		global.Inventory = new Inventory();	// the login's item lists fill it (another account's belongings are not kept)
		P_CG_LOGIN packet = new P_CG_LOGIN();
		packet.accountSeq = global._account_Seq;
		packet.checkSum = global._checkSum;
		packet.serviceKey = _ReconnectKey;
		int mcc;
		int.TryParse(Welmeza.DradevoInfoSettings.Instance.Account.mcc, out mcc);
		packet.mcc = mcc;
		byte[] mccBytes = Encoding.UTF8.GetBytes(mcc.ToString());
		Buffer.BlockCopy(mccBytes, 0, packet.env.mcc, 0, Math.Min(mccBytes.Length, packet.env.mcc.Length));
		byte[] pic = Utility.StringToByte(global._profileImage ?? string.Empty, packet.picURL.Length - 1);
		if (pic != null)
			Buffer.BlockCopy(pic, 0, packet.picURL, 0, pic.Length);
		Post(packet);
	}

	/// <summary>Creates the account's user: the nickname is the server's to give (the packet has no room for it).</summary>
	public void Send_CG_CREATE_USER(string nickName, int itemInfoID_Char, int nationalFlagID)
	{
		MLog.Log("Send_CG_CREATE_USER " + nickName + " flag " + nationalFlagID);
		P_CG_CREATE_USER packet = new P_CG_CREATE_USER();
		packet.itemInfoID_Char = itemInfoID_Char;
		packet.national_flag_id = nationalFlagID;
		Post(packet);
	}

	// ------------------------------------------------------------------------------------------------------------
	// chat senders

	/// <summary>The login on the chat socket: the account and the chat key that the chat server info gave.</summary>
	public void Send_CH_LOGIN(string authData)
	{
		P_CH_LOGIN packet = new P_CH_LOGIN();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		CopyAuth(packet.authdata, authData);
		NetworkManager.Instance.Post_Chat_Send(packet.Encoding());
	}

	public void Send_CH_GUILD_LOGIN(string authData)
	{
		P_CH_GUILD_LOGIN packet = new P_CH_GUILD_LOGIN();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		packet.guildSeq = GameGlobal.Instance().OwnerInfo.guildSeq;
		CopyAuth(packet.authdata, authData);
		NetworkManager.Instance.Post_Guild_Chat_Send(packet.Encoding());
	}

	public void Send_CH_PONG()
	{
		NetworkManager.Instance.Post_Chat_Send(new P_CH_PONG().Encoding());
	}

	public void Send_CH_GUILD_PONG()
	{
		NetworkManager.Instance.Post_Guild_Chat_Send(new P_CH_PONG().Encoding());
	}

	/// <summary>The chat key (the chat server info's authData) in its fixed field.</summary>
	static void CopyAuth(byte[] authdata, string authData)
	{
		byte[] key = Encoding.UTF8.GetBytes(authData ?? string.Empty);
		Buffer.BlockCopy(key, 0, authdata, 0, Math.Min(key.Length, authdata.Length - 1));
	}
}
