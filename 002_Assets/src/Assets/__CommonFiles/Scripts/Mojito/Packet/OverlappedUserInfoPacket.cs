// The project's web packet of the account overlap (namespace ObveVik.Packet, missing from the sources, written
// from Aether.Facebook.Manager and the account merge popup): the game account a Facebook account is already
// linked to, which the popup shows beside the owner's.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	public class SendGetOverlappedUserInfoPacket : AccountSendPacket
	{
		/// <summary>The publisher's user key of the other account.</summary>
		public string userKey;

		public SendGetOverlappedUserInfoPacket() : base(ServerType.LoginServer, SendType.GetOverlappedUserInfo) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["user_key"] = userKey ?? string.Empty;
		}
	}

	public class ReceiveGetOverlappedUserInfoPacket : BaseReceivePacket
	{
		public string nickname;
		public string picture_url;
		public long login_time;
		public long exp;
		public long cash_value;
		public long gold_value;
		public long joy_value;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			nickname = root["nickname"].Value;
			picture_url = root["picture_url"].Value;
			login_time = root["login_time"].AsLong;
			exp = root["exp"].AsLong;
			cash_value = root["cash_value"].AsLong;
			gold_value = root["gold_value"].AsLong;
			joy_value = root["joy_value"].AsLong;
		}
	}
}
