// Stand-in of the game's web servers for a guild member's weekly rank, the friend joy gift records and the match
// queue's expected waiting time (ObveVik.Packet GiftRankPackets.cs): the server keeps no weekly guild points, no
// joy gifts and no match queue, so a member is unranked, no gift was sent and the waiting time is unknown (-1).
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class GiftRankRoutes
	{
		const int ERROR_NO_USER = 30001;
		const int REFRESH_DELAY = 5;

		/// <summary>The answer of one of these requests; null when the path is none of them.</summary>
		public static JsonObject Answer(Store store, string path, NameValueCollection q)
		{
			switch (path)
			{
				case "/guild/GetMyRank":
				case "/friend/GetSendGiftJoyCount":
				case "/friend/GetFriendGiftJoyRecords":
				case "/misc/MatchWaitingTimeExpectation":
					break;
				default:
					return null;
			}
			long seq;
			long.TryParse(q["account_seq"], out seq);
			if (store.Find(seq) == null)
				return new JsonObject { ["result"] = ERROR_NO_USER };

			switch (path)
			{
				case "/guild/GetMyRank":
					return new JsonObject { ["result"] = 0, ["cur_week_my_info"] = new JsonObject { ["rank"] = 0, ["rankpoint"] = 0 } };
				case "/friend/GetSendGiftJoyCount":
					return new JsonObject { ["result"] = 0, ["send_cnt"] = 0 };
				case "/friend/GetFriendGiftJoyRecords":
					return new JsonObject { ["result"] = 0, ["records"] = new JsonArray() };
				default:
					return new JsonObject { ["result"] = 0, ["expectation"] = -1, ["refresh_delay"] = REFRESH_DELAY };
			}
		}
	}
}
