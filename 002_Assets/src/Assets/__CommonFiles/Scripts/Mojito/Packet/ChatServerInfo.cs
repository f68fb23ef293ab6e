// The project's web packets of the chat (namespace ObveVik.Packet, missing from the sources, written from
// ChatManager and the debug console): the list of chat and guild chat servers and the chat login key.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>One chat server: its address and the chat rooms (and language) it holds.</summary>
	public class ChatServerInfo
	{
		public int serverID;
		public string address;
		public int port;
		public int startRoomID;
		public int endRoomID;
		public string langType;

		public ChatServerInfo ShallowCopy()
		{
			return (ChatServerInfo)MemberwiseClone();
		}

		public static ChatServerInfo FromJson(JSONNode node)
		{
			ChatServerInfo info = new ChatServerInfo();
			info.serverID = node["server_id"].AsInt;
			info.address = node["address"].Value;
			info.port = node["port"].AsInt;
			info.startRoomID = node["start_room_id"].AsInt;
			info.endRoomID = node["end_room_id"].AsInt;
			info.langType = node["lang_type"].Value;
			return info;
		}
	}

	public class SendGetChatServerInfo : BaseSendPacket
	{
		public long accountSeq;

		public SendGetChatServerInfo() : base(ServerType.MiscServer, SendType.GetChatServerInfo) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			form["account_seq"] = accountSeq.ToString();
		}
	}

	public class ReceiveGetChatServerInfo : BaseReceivePacket
	{
		/// <summary>The key the chat logins (CH_LOGIN, CH_GUILD_LOGIN) carry.</summary>
		public string authData;
		public List<ChatServerInfo> lstChatServerInfo = new List<ChatServerInfo>();
		public List<ChatServerInfo> lstGuildChatServerInfo = new List<ChatServerInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			authData = root["auth_data"].Value;
			foreach (JSONNode node in root["chat_servers"].Childs)
				lstChatServerInfo.Add(ChatServerInfo.FromJson(node));
			foreach (JSONNode node in root["guild_chat_servers"].Childs)
				lstGuildChatServerInfo.Add(ChatServerInfo.FromJson(node));
		}
	}
}
