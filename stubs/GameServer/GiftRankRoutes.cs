// Stand-in of the game's web servers for a guild member's weekly rank, the friend joy gift records and the match
// queue's expected waiting time (ObveVik.Packet GiftRankPackets.cs): a member's rank in his guild and his points of
// this week, the gifts the player sent today and the gift records with his friends come from the SocialStore; the
// server keeps no match queue statistics, so the waiting time is unknown (-1).
using System.Collections.Specialized;
using System.Linq;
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

			SocialStore s = store.Social;
			switch (path)
			{
				case "/guild/GetMyRank":
					{
						// the member's place in his guild by this week's points (0 without a guild)
						long target;
						long.TryParse(q["target_account_seq"], out target);
						long week = SocialStore.WeekStart(SocialStore.Now), points = 0;
						int rank = 0;
						lock (s.Lock)
						{
							Guild g = s.GuildOf(target);
							GuildMember m = g == null ? null : g.Member(target);
							if (m != null)
							{
								m.WeekPoints.TryGetValue(week, out points);
								rank = g.Members.OrderByDescending(x => { long p; x.WeekPoints.TryGetValue(week, out p); return p; }).ThenBy(x => x.Seq).ToList().IndexOf(m) + 1;
							}
						}
						return new JsonObject { ["result"] = 0, ["cur_week_my_info"] = new JsonObject { ["rank"] = rank, ["rankpoint"] = points } };
					}
				case "/friend/GetSendGiftJoyCount":
					return new JsonObject { ["result"] = 0, ["send_cnt"] = s.GiftsSentToday(seq) };
				case "/friend/GetFriendGiftJoyRecords":
					{
						JsonArray records = new JsonArray();
						lock (s.Lock)
							foreach (string key in (q["user_keys"] ?? "").Split(','))
							{
								long friend;
								if (long.TryParse(key, out friend) && s.User(seq).Friends.Contains(friend))
									records.Add(s.GiftRecord(seq, friend));
							}
						return new JsonObject { ["result"] = 0, ["records"] = records };
					}
				default:
					return new JsonObject { ["result"] = 0, ["expectation"] = -1, ["refresh_delay"] = REFRESH_DELAY };
			}
		}
	}
}
