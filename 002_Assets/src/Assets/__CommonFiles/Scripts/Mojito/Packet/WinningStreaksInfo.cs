// The project's web packet of the winning streaks schedule (namespace ObveVik.Packet, missing from the sources,
// written from WinningStreaksManager.SetTime, the reader): the days and hours the winning streaks are open, the
// reward day and hour, the losses allowed and the most wins counted.
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>Asks the misc server for the winning streaks schedule.</summary>
	public class PacketSendWinningStreaksInfo : AccountSendPacket
	{
		public PacketSendWinningStreaksInfo() : base(ServerType.MiscServer, SendType.GetWinningStreaksInfo) { }
	}

	public class PacketReceiveWinningStreaksInfo : BaseReceivePacket
	{
		public int start_day;
		public int start_hour;
		public int end_day;
		public int end_hour;
		public int reward_day;
		public int reward_start_hour;
		public int allow_lose_count;
		public int max_winning_count;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			start_day = root["start_day"].AsInt;
			start_hour = root["start_hour"].AsInt;
			end_day = root["end_day"].AsInt;
			end_hour = root["end_hour"].AsInt;
			reward_day = root["reward_day"].AsInt;
			reward_start_hour = root["reward_start_hour"].AsInt;
			allow_lose_count = root["allow_lose_count"].AsInt;
			max_winning_count = root["max_winning_count"].AsInt;
		}
	}
}
