// The project's web packets of a guild member's weekly rank, the friend joy gifts and the match waiting time
// (namespace ObveVik.Packet, missing from the sources, written from the guild member info, the friend popup and
// the match popup, the callers).
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>The weekly rank of a guild member (target_account_seq).</summary>
	public class SendGetMyRankInfoPacket : AccountSendPacket
	{
		public long targetAccountSeq;

		public SendGetMyRankInfoPacket() : base(ServerType.GuildServer, SendType.GetMyRank) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["target_account_seq"] = targetAccountSeq.ToString();
		}
	}

	/// <summary>"cur_week_my_info": {"rank", "rankpoint"} of this week.</summary>
	public class ReceiveGetMyRankInfoPacket : BaseReceivePacket
	{
		public WeekMyInfo curWeekMyInfo = new WeekMyInfo();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			curWeekMyInfo = WeekMyInfo.FromJson(root["cur_week_my_info"]);
		}
	}

	/// <summary>How many joy gifts the owner sent today.</summary>
	public class Send_GetSendGiftJoyCountPacket : AccountSendPacket
	{
		public Send_GetSendGiftJoyCountPacket() : base(ServerType.FriendServer, SendType.GetSendGiftJoyCount) { }
	}

	public class Receive_GetSendGiftJoyCountPacket : BaseReceivePacket
	{
		public int sendCnt;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			sendCnt = root["send_cnt"].AsInt;
		}
	}

	/// <summary>The joy gift records between the owner and the friends of those user keys (comma separated).</summary>
	public class Send_GetFriendGiftJoyRecordsPacket : AccountSendPacket
	{
		public List<string> userKeys = new List<string>();

		public Send_GetFriendGiftJoyRecordsPacket() : base(ServerType.FriendServer, SendType.GetFriendGiftJoyRecords) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["user_keys"] = string.Join(",", userKeys);
		}
	}

	/// <summary>"records": [{"userkey", "send_cool_time", "receive_effective_time", "is_received"}].</summary>
	public class Receive_GetFriendGiftJoyRecordsPacket : BaseReceivePacket
	{
		public Dictionary<long, GiftJoyRecord> records = new Dictionary<long, GiftJoyRecord>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			records.Clear();
			JSONNode list = root["records"];
			if (list == null)
				return;
			for (int i = 0; i < list.Count; ++i)
			{
				JSONNode node = list[i];
				GiftJoyRecord record = new GiftJoyRecord();
				record.sendCoolTime = node["send_cool_time"].AsLong;
				record.receiveEffectiveTime = node["receive_effective_time"].AsLong;
				record.isReceived = node["is_received"].AsBool;
				records[node["userkey"].AsLong] = record;
			}
		}
	}

	/// <summary>The expected waiting time of the match queue of that play type and map.</summary>
	public class PacketSendMatchWaitingTimeExpectation : AccountSendPacket
	{
		public int playType;
		public int mapID;

		public PacketSendMatchWaitingTimeExpectation() : base(ServerType.MiscServer, SendType.MatchWaitingTimeExpectation) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["play_type"] = playType.ToString();
			form["map_id"] = mapID.ToString();
		}
	}

	/// <summary>"expectation": the expected wait in seconds (-1: unknown); "refresh_delay": seconds until the next ask.</summary>
	public class PacketReceiveMatchWaitingTimeExpectation : BaseReceivePacket
	{
		public long expectation;
		public int refreshDelay;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			expectation = root["expectation"].AsLong;
			refreshDelay = root["refresh_delay"].AsInt;
		}
	}
}
