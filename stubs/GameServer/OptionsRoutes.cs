// Stand-in of the game's misc web server, the winning streaks schedule (ObveVik.Packet WinningStreaksInfo.cs): the
// days and hours the streaks are open, the reward day and hour, the losses allowed a day and the most wins counted.
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class OptionsRoutes
	{
		/// <summary>The answer of the schedule request; null when the path is another.</summary>
		public static JsonObject Answer(Store store, string path, NameValueCollection q)
		{
			if (path != "/misc/GetWinningStreaksInfo")
				return null;
			return new JsonObject
			{
				["result"] = 0, ["start_day"] = Store.STREAK_START_DAY, ["start_hour"] = Store.STREAK_START_HOUR,
				["end_day"] = Store.STREAK_END_DAY, ["end_hour"] = Store.STREAK_END_HOUR, ["reward_day"] = Store.STREAK_START_DAY,
				["reward_start_hour"] = Store.STREAK_START_HOUR, ["allow_lose_count"] = Store.STREAK_ALLOWED_LOSSES,
				["max_winning_count"] = Store.STREAK_MAX_WINS,
			};
		}
	}
}
