// The project's web packets of the friends (namespace ObveVik.Packet, missing from the sources, written from
// FriendManager, Aether.Facebook.FriendAdapter and the user searches of the friend, invite and guild popups):
// the friend list, the friend requests, the recommended friends, the players found by key or nickname, and
// the game accounts of the owner's Facebook friends. Every answer lists players under "users".
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>The answers that are a list of players.</summary>
	public class ReceiveUserInfoListPacket : BaseReceivePacket
	{
		public List<UserInfo> lstUserInfo = new List<UserInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstUserInfo = SocialJson.ReadList(root["users"], SocialJson.ReadUserInfo);
		}
	}

	// ---------------------------------------------------------------------------------------------------------

	public class SendGetAllFriendListPacket : AccountSendPacket
	{
		public SendGetAllFriendListPacket() : base(ServerType.FriendServer, SendType.GetAllFriendList) { }
	}

	public class ReceiveGetAllFriendListPacket : ReceiveUserInfoListPacket
	{
	}

	/// <summary>Players to befriend, near the owner's experience.</summary>
	public class SendGetFriendRecommendListPacket : AccountSendPacket
	{
		public long exp;

		public SendGetFriendRecommendListPacket() : base(ServerType.FriendServer, SendType.GetFriendRecommendList) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["exp"] = exp.ToString();
		}
	}

	public class ReceiveGetFriendRecommendListPacket : ReceiveUserInfoListPacket
	{
	}

	/// <summary>The players who asked the owner to be friends.</summary>
	public class SendGetFriendRequestListPacket : AccountSendPacket
	{
		public SendGetFriendRequestListPacket() : base(ServerType.FriendServer, SendType.GetFriendRequestList) { }
	}

	public class ReceiveGetFriendRequestListPacket : ReceiveUserInfoListPacket
	{
	}

	/// <summary>Players by their user keys (comma separated).</summary>
	public class SendGetUsersInfoPacket : AccountSendPacket
	{
		public string userKeys;

		public SendGetUsersInfoPacket() : base(ServerType.FriendServer, SendType.GetUsersInfo) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["user_keys"] = userKeys ?? string.Empty;
		}
	}

	public class ReceiveGetUsersInfoPacket : ReceiveUserInfoListPacket
	{
	}

	/// <summary>Players by nickname.</summary>
	public class SendGetUsersInfoByNickNamePacket : AccountSendPacket
	{
		public string nickname;

		public SendGetUsersInfoByNickNamePacket() : base(ServerType.FriendServer, SendType.GetUsersInfoByNickName) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["nickname"] = nickname ?? string.Empty;
		}
	}

	public class ReceiveGetUsersInfoByNickNamePacket : ReceiveUserInfoListPacket
	{
	}

	/// <summary>The game accounts of SNS friends (their SNS ids, comma separated); it also tells the server the
	/// owner's own SNS id, so that his SNS friends find him.</summary>
	public class Send_GetSnsFriendListPacket : AccountSendPacket
	{
		public Define.SNSTYPE snsType;
		public string mySnsUid;
		public List<string> lstSnsUid = new List<string>();

		public Send_GetSnsFriendListPacket() : base(ServerType.FriendServer, SendType.GetSnsFriendList) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["sns_type"] = ((int)snsType).ToString();
			form["my_sns_uid"] = mySnsUid ?? string.Empty;
			form["sns_uids"] = string.Join(",", lstSnsUid);
		}
	}

	public class Receive_GetSnsFriendListPacket : ReceiveUserInfoListPacket
	{
	}
}
