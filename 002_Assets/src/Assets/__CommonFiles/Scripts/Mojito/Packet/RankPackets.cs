// The project's web packets of the weekly accrued joy ranking (namespace ObveVik.Packet, missing from the
// sources, written from FriendManager and the ranking popups): the week's times with the owner's place, the
// owner's place last week, and the rankers of a range of ranks.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	public class SendGetMyAccrueJoyRankInfoPacket : AccountSendPacket
	{
		public SendGetMyAccrueJoyRankInfoPacket() : base(ServerType.FriendServer, SendType.GetMyAccrueJoyRankInfo) { }
	}

	public class ReceiveGetMyAccrueJoyRankInfoPacket : BaseReceivePacket
	{
		/// <summary>UTC seconds: the start of last week, this week and next week.</summary>
		public long lastWeekTime;
		public long thisWeekTime;
		public long nextWeekTime;
		public WeekMyAccrueJoyRankInfo curWeekMyInfo = new WeekMyAccrueJoyRankInfo();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lastWeekTime = root["last_week_time"].AsLong;
			thisWeekTime = root["this_week_time"].AsLong;
			nextWeekTime = root["next_week_time"].AsLong;
			curWeekMyInfo = WeekMyAccrueJoyRankInfo.FromJson(root["cur_week_my_info"]);
		}
	}

	public class SendGetMyAccrueJoyLastRankInfoPacket : AccountSendPacket
	{
		public SendGetMyAccrueJoyLastRankInfoPacket() : base(ServerType.FriendServer, SendType.GetMyAccrueJoyLastRankInfo) { }
	}

	/// <summary>The owner's place in last week's ranking (ranking 0 when he was not ranked).</summary>
	public class ReceiveGetMyAccrueJoyLastRankInfoPacket : BaseReceivePacket
	{
		public long ranking;
		public long accrueJoy;
		public long totalRankerCount;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			ranking = root["ranking"].AsLong;
			accrueJoy = root["accrue_joy"].AsLong;
			totalRankerCount = root["total_ranker_count"].AsLong;
		}
	}

	/// <summary>The rankers from minRank to maxRank (1 = first), in rank order; score is the joy of the week.</summary>
	public class SendGetAccrueJoyRankListPacket : AccountSendPacket
	{
		public int minRank;
		public int maxRank;

		public SendGetAccrueJoyRankListPacket() : base(ServerType.FriendServer, SendType.GetAccrueJoyRankList) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["min_rank"] = minRank.ToString();
			form["max_rank"] = maxRank.ToString();
		}
	}

	public class ReceiveGetAccrueJoyRankListPacket : ReceiveUserInfoListPacket
	{
	}
}
