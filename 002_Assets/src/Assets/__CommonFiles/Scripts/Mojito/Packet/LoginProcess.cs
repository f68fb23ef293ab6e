// The project's web packets of the login (namespace ObveVik.Packet, missing from the sources, written from
// LoginSceneMessage, the caller): the game login with the publisher's tokens, which answers the game server's
// address and the session key; and the undo of a pending account withdrawal.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	public class SendLoginProcess : BaseSendPacket
	{
		public string contentUrl;
		public string gameCode;
		public string accessToken;
		public string refreshToken;
		public long userKey;

		public SendLoginProcess() : base(ServerType.LoginServer, SendType.LoginProcess) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			form["content_url"] = contentUrl ?? string.Empty;
			form["game_code"] = gameCode ?? string.Empty;
			form["access_token"] = accessToken ?? string.Empty;
			form["refresh_token"] = refreshToken ?? string.Empty;
			form["user_key"] = userKey.ToString();
		}
	}

	public class ReceiveLoginProcess : BaseReceivePacket
	{
		public enum Result
		{
			LOGIN_SUCCESS = 0,
			/// <summary>The account is blocked (age check); the player is shown the block popup.</summary>
			CHECK_ADULT,
			/// <summary>The account waits for its withdrawal; the player may undo it.</summary>
			PENDING,
			/// <summary>The client's version changed on the server; the login starts again.</summary>
			NEED_CHECK_VERSION,
		}

		public string account_seq;
		public string nickname;
		public string ip;
		public int port;
		public int checksum;
		public int max_open_grade;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			account_seq = root["account_seq"].Value;
			nickname = root["nickname"].Value;
			ip = root["ip"].Value;
			port = root["port"].AsInt;
			checksum = root["checksum"].AsInt;
			max_open_grade = root["max_open_grade"].AsInt;
		}
	}

	public class SendRollbackWithdraw : BaseSendPacket
	{
		public long accountSeq;

		public SendRollbackWithdraw() : base(ServerType.LoginServer, SendType.RollbackWithdraw) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			form["account_seq"] = accountSeq.ToString();
		}
	}

	public class ReceiveRollbackWithdraw : BaseReceivePacket
	{
	}
}
