// Stand-in of the game's friend and guild web servers (and the login server's account overlap look-up): the
// answers to the client's social web packets (ObveVik.Packet: FriendPackets, RankPackets, GuildPackets,
// OverlappedUserInfoPacket), computed from the request and the SocialStore. Requests come as GET with the form
// values in the query; every one carries the asking player's "account_seq".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class SocialRoutes
	{
		/// <summary>The answer of a social request; null when the path is none of these.</summary>
		public static JsonObject Answer(Store store, string path, NameValueCollection q)
		{
			int slash = path.LastIndexOf('/');
			if (slash <= 0)
				return null;
			string server = path.Substring(0, slash);
			string command = path.Substring(slash + 1);
			SocialStore social = store.Social;

			Func<SocialStore, long, NameValueCollection, JsonObject> route;
			if (server == "/friend" && s_friend.TryGetValue(command, out route)
				|| server == "/guild" && s_guild.TryGetValue(command, out route)
				|| server == "/login" && s_login.TryGetValue(command, out route)
				|| server == "/misc" && s_misc.TryGetValue(command, out route))
			{
				long me = Long(q, "account_seq");
				lock (social.Lock)
				{
					if (social.Account(me) == null)
						return Error(SocialError.NO_USER);
					social.Touch(me);
					return route(social, me, q);
				}
			}
			return null;
		}

		static readonly Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>> s_friend = new Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>>
		{
			{ "GetAllFriendList", (s, me, q) => Ok("users", new JsonArray(s.Friends(me).Select(a => { JsonObject u = UserJson(s, a); u["gift"] = s.GiftRecord(me, a.AccountSeq); return (JsonNode)u; }).ToArray())) },
			{ "GetFriendRequestList", (s, me, q) => Users(s, s.FriendRequests(me)) },
			{ "GetFriendRecommendList", (s, me, q) => Users(s, s.RecommendFriends(me, Long(q, "exp"), 20)) },
			{ "GetUsersInfo", GetUsersInfo },
			{ "GetUsersInfoByNickName", GetUsersInfoByNickName },
			{ "GetSnsFriendList", GetSnsFriendList },
			{ "GetMyAccrueJoyRankInfo", GetMyAccrueJoyRankInfo },
			{ "GetMyAccrueJoyLastRankInfo", GetMyAccrueJoyLastRankInfo },
			{ "GetAccrueJoyRankList", GetAccrueJoyRankList },
			{ "RequestFriend", (s, me, q) => Result(s.RequestFriend(me, Long(q, "recver_user_key"))) },
			{ "AcceptFriend", (s, me, q) => Result(s.AcceptFriend(me, Long(q, "accept_user_key"))) },
			{ "DenyFriend", (s, me, q) => { s.DenyFriend(me, Long(q, "deny_user_key")); return Ok(); } },
			{ "DeleteFriend", (s, me, q) => { s.DeleteFriend(me, Long(q, "delete_user_key")); return Ok(); } },
		};

		/// <summary>The misc server's SNS achievements (WebNetworkMgr.Friends.cs).</summary>
		static readonly Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>> s_misc = new Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>>
		{
			{ "GetFacebookAchievementList", (s, me, q) => Ok("achievements", new JsonArray(s.User(me).Achievements.Values.OrderBy(a => a.Seq).Select(a => (JsonNode)AchievementJson(a)).ToArray())) },
			{ "CompleteSnsAchievement", CompleteSnsAchievement },
		};

		static readonly Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>> s_login = new Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>>
		{
			{ "GetOverlappedUserInfo", GetOverlappedUserInfo },
		};

		static readonly Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>> s_guild = new Dictionary<string, Func<SocialStore, long, NameValueCollection, JsonObject>>
		{
			{ "GuildInfo", GuildInfo },
			{ "GuildRecommendList", GuildRecommendList },
			{ "GuildSearchByMasterName", GuildSearchByMasterName },
			{ "GuildSearchByGuildName", GuildSearchByGuildName },
			{ "GuildUserInfo", GuildUserInfo },
			{ "GuildUserInfoList", (s, me, q) => Member(s, me, (g, m) => Ok("members", new JsonArray(g.Members.OrderBy(x => x.Grade).ThenBy(x => x.Seq).Select(x => (JsonNode)MemberJson(s, g, x)).ToArray()))) },
			{ "GuildBoardList", (s, me, q) => Member(s, me, (g, m) => Ok("board", new JsonArray(g.Board.AsEnumerable().Reverse().Select(x => (JsonNode)BoardJson(x)).ToArray()))) },
			{ "GuildBoardWrite", GuildBoardWrite },
			{ "GuildHistory", (s, me, q) => Member(s, me, (g, m) => Ok("history", new JsonArray(g.History.AsEnumerable().Reverse().Select(x => (JsonNode)HistoryJson(x)).ToArray()))) },
			{ "GuildNoticeWrite", (s, me, q) => Setting(s, me, g => { g.Notice = q["text"] ?? ""; return GuildHistoryType.ChangeNotice; }, "") },
			{ "GuildAboutWrite", (s, me, q) => Setting(s, me, g => { g.About = q["text"] ?? ""; return GuildHistoryType.ChangeAbout; }, "") },
			{ "GuildUpdateJoinFlag", (s, me, q) => Setting(s, me, g => { g.JoinFlag = q["join_flag"] == "1"; return null; }, "") },
			{ "GuildChangeFlag", (s, me, q) => Setting(s, me, g => { g.Flag = (int)Long(q, "flag_id"); return GuildHistoryType.ChangeFlag; }, q["flag_id"] ?? "") },
			{ "GuildInvite", GuildInvite },
			{ "GuildBanish", GuildBanish },
			{ "GuildUpdateUserGrade", GuildUpdateUserGrade },
			{ "GuildChangeMaster", GuildChangeMaster },
			{ "GuildStampInfo", GuildStampInfo },
			{ "GuildStamp", GuildStamp },
			{ "GuildStampReward", GuildStampReward },
			{ "GuildRankInfo", GuildRankInfo },
			{ "GuildLastWeekRanker", GuildLastWeekRanker },
			{ "GuildSeasonInfo", GuildSeasonInfo },
		};

		// -------------------------------------------------------------------------------------------------------------
		// answers

		static JsonObject Ok() { return new JsonObject { ["result"] = 0 }; }
		static JsonObject Ok(string key, JsonNode value) { return new JsonObject { ["result"] = 0, [key] = value }; }
		static JsonObject Error(int code) { return new JsonObject { ["result"] = code }; }
		static JsonObject Result(int code) { return code == 0 ? Ok() : Error(code); }

		/// <summary>An achievement state (AchievementInfo.ParseServerJson).</summary>
		static JsonObject AchievementJson(SnsAchievement a)
		{
			JsonObject platform = new JsonObject();
			foreach (KeyValuePair<string, int> p in a.Platforms)
				platform[p.Key] = p.Value;
			return new JsonObject { ["seq"] = a.Seq, ["cval"] = a.Value, ["platform"] = platform };
		}

		/// <summary>Marks the achievement registered on the platform the request names; answers its state.</summary>
		static JsonObject CompleteSnsAchievement(SocialStore s, long me, NameValueCollection q)
		{
			string platform = q["platform"] ?? "";
			int seq = (int)Long(q, "achievement_seq");
			SocialUser u = s.User(me);
			SnsAchievement a;
			if (!u.Achievements.TryGetValue(seq, out a))
				a = new SnsAchievement { Seq = seq };
			if (seq <= 0 || !a.Platforms.ContainsKey(platform))
				return Error(SocialError.INVALID_ACHIEVEMENT_PLATFORM);
			u.Achievements[seq] = a;
			a.Platforms[platform] = 1;
			return Ok("achievement", AchievementJson(a));
		}

		static long Long(NameValueCollection q, string key)
		{
			long v;
			return long.TryParse(q[key], out v) ? v : 0;
		}

		/// <summary>UserInfo (SocialJson.ReadUserInfo).</summary>
		static JsonObject UserJson(SocialStore s, Account a, long score = 0)
		{
			SocialUser u = s.User(a.AccountSeq);
			Guild g = s.GuildOf(a.AccountSeq);
			return new JsonObject
			{
				["userkey"] = a.AccountSeq,
				["nickname"] = a.NickName,
				["exp"] = a.Exp,
				["national_flag"] = a.NationalFlag,
				["guild_seq"] = g == null ? 0 : g.Seq,
				["guild_name"] = g == null ? "" : g.Name,
				["iteminfo_char_id"] = 0,
				["picture_url"] = "",
				["picture_reject_flag"] = false,
				["sns_type"] = u.SnsType,
				["sns_uid"] = u.SnsUid,
				["last_connect_time"] = u.LastSeen,
				["logout_time"] = s.IsOnline(u) ? 0 : u.LastSeen,
				["score"] = score,
				["rankpoint"] = 0,
			};
		}

		static JsonObject Users(SocialStore s, IEnumerable<Account> accounts)
		{
			return Ok("users", new JsonArray(accounts.Select(a => (JsonNode)UserJson(s, a)).ToArray()));
		}

		/// <summary>GuildInfo (SocialJson.ReadGuildInfo), as the asking player sees it.</summary>
		static JsonObject GuildJson(SocialStore s, Guild g, long me, long weekStart, List<Guild> ranking)
		{
			GuildMember master = g.Master;
			Account masterAccount = master == null ? null : s.Account(master.AccountSeq);
			return new JsonObject
			{
				["guild_seq"] = g.Seq,
				["guild_name"] = g.Name,
				["master_nickname"] = masterAccount == null ? "" : masterAccount.NickName,
				["national_flag"] = g.Flag,
				["mcc"] = g.Mcc,
				["user_count_cur"] = g.Members.Count,
				["user_count_max"] = g.MaxMembers,
				["about"] = g.About,
				["notice"] = g.Notice,
				["join_flag"] = g.JoinFlag,
				["rank"] = ranking.IndexOf(g) + 1,
				["week_rankpoint"] = g.WeekPoints(weekStart),
				["week_rankname"] = ranking.Contains(g) ? SocialStore.RankName(weekStart) : "",
				["invite_event_seq"] = s.InviteEventSeq(me, g.Seq),
			};
		}

		static JsonObject Guilds(SocialStore s, long me, IEnumerable<Guild> guilds)
		{
			long week = SocialStore.WeekStart(SocialStore.Now);
			List<Guild> ranking = s.GuildRanking(week);
			return Ok("guilds", new JsonArray(guilds.Select(g => (JsonNode)GuildJson(s, g, me, week, ranking)).ToArray()));
		}

		/// <summary>GuildUserInfo (SocialJson.ReadGuildUserInfo).</summary>
		static JsonObject MemberJson(SocialStore s, Guild g, GuildMember m)
		{
			long week = SocialStore.WeekStart(SocialStore.Now);
			Account a = s.Account(m.AccountSeq);
			SocialUser u = s.User(m.AccountSeq);
			long points;
			m.WeekPoints.TryGetValue(week, out points);
			int rank = g.Members.OrderByDescending(x => { long p; x.WeekPoints.TryGetValue(week, out p); return p; }).ThenBy(x => x.Seq).ToList().IndexOf(m) + 1;
			return new JsonObject
			{
				["seq"] = m.Seq,
				["account_seq"] = m.AccountSeq,
				["guild_seq"] = g.Seq,
				["nickname"] = a == null ? "" : a.NickName,
				["exp"] = a == null ? 0 : a.Exp,
				["national_flag"] = a == null ? 0 : a.NationalFlag,
				["grade"] = (int)m.Grade,
				["iteminfo_char_id"] = 0,
				["picture_url"] = "",
				["picture_reject_flag"] = false,
				["sns_type"] = u.SnsType,
				["sns_uid"] = u.SnsUid,
				["login_time"] = u.LastSeen,
				["logout_time"] = s.IsOnline(u) ? 0 : u.LastSeen,
				["stamp_time"] = m.StampTime,
				["rank"] = rank,
				["rank_point"] = points,
				["week_rankpoint"] = points,
				["week_rankname"] = SocialStore.RankName(week),
				["reward_rankname"] = m.RewardRankName,
			};
		}

		internal static JsonObject BoardJson(GuildText t)
		{
			return new JsonObject { ["seq"] = t.Seq, ["account_seq"] = t.AccountSeq, ["comment"] = t.Text, ["date_time"] = t.Time };
		}

		internal static JsonObject HistoryJson(GuildText t)
		{
			return new JsonObject { ["seq"] = t.Seq, ["type"] = t.Type, ["account_seq"] = t.AccountSeq, ["nickname"] = t.NickName, ["value"] = t.Text, ["date_time"] = t.Time };
		}

		// -------------------------------------------------------------------------------------------------------------
		// players and the joy ranking

		static JsonObject GetUsersInfo(SocialStore s, long me, NameValueCollection q)
		{
			List<Account> found = new List<Account>();
			foreach (string part in (q["user_keys"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				long seq;
				Account a = long.TryParse(part, out seq) ? s.Account(seq) : null;
				if (a != null && !found.Contains(a))
					found.Add(a);
			}
			return Users(s, found);
		}

		static JsonObject GetUsersInfoByNickName(SocialStore s, long me, NameValueCollection q)
		{
			string nick = (q["nickname"] ?? "").Trim();
			return Users(s, s.Players().Where(a => nick.Length > 0 && string.Equals(a.NickName, nick, StringComparison.OrdinalIgnoreCase)));
		}

		/// <summary>Links the asking player to his own SNS id, and answers the players linked to the ids asked.</summary>
		static JsonObject GetSnsFriendList(SocialStore s, long me, NameValueCollection q)
		{
			int snsType = (int)Long(q, "sns_type");
			s.SetSnsUid(me, snsType, q["my_sns_uid"]);
			HashSet<string> ids = new HashSet<string>((q["sns_uids"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
			return Users(s, s.FindBySns(snsType, ids).Where(a => a.AccountSeq != me));
		}

		static JsonObject GetMyAccrueJoyRankInfo(SocialStore s, long me, NameValueCollection q)
		{
			long week = SocialStore.WeekStart(SocialStore.Now);
			List<Account> ranking = s.JoyRanking(week);
			JsonObject answer = Ok();
			answer["last_week_time"] = week - SocialStore.Week;
			answer["this_week_time"] = week;
			answer["next_week_time"] = week + SocialStore.Week;
			answer["cur_week_my_info"] = new JsonObject
			{
				["rank"] = s.JoyRank(ranking, me),
				["accrue_joy"] = s.WeekJoy(me, week),
				["total_ranker_count"] = ranking.Count,
			};
			return answer;
		}

		static JsonObject GetMyAccrueJoyLastRankInfo(SocialStore s, long me, NameValueCollection q)
		{
			long lastWeek = SocialStore.WeekStart(SocialStore.Now) - SocialStore.Week;
			List<Account> ranking = s.JoyRanking(lastWeek);
			JsonObject answer = Ok();
			answer["ranking"] = s.JoyRank(ranking, me);
			answer["accrue_joy"] = s.WeekJoy(me, lastWeek);
			answer["total_ranker_count"] = ranking.Count;
			return answer;
		}

		/// <summary>The rankers from min_rank to max_rank (1 = first); score is their joy of the week.</summary>
		static JsonObject GetAccrueJoyRankList(SocialStore s, long me, NameValueCollection q)
		{
			long week = SocialStore.WeekStart(SocialStore.Now);
			List<Account> ranking = s.JoyRanking(week);
			int min = Math.Max(1, (int)Long(q, "min_rank"));
			int max = Math.Min(ranking.Count, (int)Long(q, "max_rank"));
			IEnumerable<Account> page = max >= min ? ranking.GetRange(min - 1, max - min + 1) : new List<Account>();
			return Ok("users", new JsonArray(page.Select(a => (JsonNode)UserJson(s, a, s.WeekJoy(a.AccountSeq, week))).ToArray()));
		}

		static JsonObject GetOverlappedUserInfo(SocialStore s, long me, NameValueCollection q)
		{
			string userKey = q["user_key"] ?? "";
			long seq;
			Account a = long.TryParse(userKey, out seq) ? s.Account(seq) : null;
			if (a == null)
				a = s.AccountByUserKey(userKey);
			if (a == null)
				return Error(SocialError.NO_USER);
			JsonObject answer = Ok();
			answer["nickname"] = a.NickName;
			answer["picture_url"] = "";
			answer["login_time"] = s.User(a.AccountSeq).LastSeen;
			answer["exp"] = a.Exp;
			answer["cash_value"] = a.Cash;
			answer["gold_value"] = a.Gold;
			answer["joy_value"] = a.Joy;
			return answer;
		}

		// -------------------------------------------------------------------------------------------------------------
		// guilds

		static JsonObject GuildInfo(SocialStore s, long me, NameValueCollection q)
		{
			Guild g = s.FindGuild(Long(q, "guild_seq"));
			return Guilds(s, me, g == null ? new Guild[0] : new[] { g });
		}

		/// <summary>Guilds open to all and not full, not the player's own: of his country first, then the fullest.</summary>
		static JsonObject GuildRecommendList(SocialStore s, long me, NameValueCollection q)
		{
			Account a = s.Account(me);
			Guild mine = s.GuildOf(me);
			return Guilds(s, me, s.Guilds().Where(g => g != mine && g.JoinFlag && g.Members.Count < g.MaxMembers)
				.OrderBy(g => g.Mcc == a.Mcc ? 0 : 1).ThenByDescending(g => g.Members.Count).ThenBy(g => g.Seq).Take(10));
		}

		static JsonObject GuildSearchByGuildName(SocialStore s, long me, NameValueCollection q)
		{
			string text = (q["text"] ?? "").Trim();
			return Guilds(s, me, s.Guilds().Where(g => text.Length > 0 && g.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).Take(20));
		}

		static JsonObject GuildSearchByMasterName(SocialStore s, long me, NameValueCollection q)
		{
			string text = (q["text"] ?? "").Trim();
			return Guilds(s, me, s.Guilds().Where(g =>
			{
				Account master = g.Master == null ? null : s.Account(g.Master.AccountSeq);
				return text.Length > 0 && master != null && master.NickName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
			}).Take(20));
		}

		/// <summary>The player as a member (no "member" when he has no guild).</summary>
		static JsonObject GuildUserInfo(SocialStore s, long me, NameValueCollection q)
		{
			Guild g = s.GuildOf(me);
			return g == null ? Ok() : Ok("member", MemberJson(s, g, g.Member(me)));
		}

		/// <summary>Runs a request of a guild member; NOT_GUILD_MEMBER when the player has no guild.</summary>
		static JsonObject Member(SocialStore s, long me, Func<Guild, GuildMember, JsonObject> action)
		{
			Guild g = s.GuildOf(me);
			if (g == null)
				return Error(SocialError.NOT_GUILD_MEMBER);
			return action(g, g.Member(me));
		}

		/// <summary>A change of the guild's settings, for its master and admins; the change may leave news.</summary>
		static JsonObject Setting(SocialStore s, long me, Func<Guild, GuildHistoryType?> change, string value)
		{
			return Member(s, me, (g, m) =>
			{
				if (m.Grade == GuildGrade.User)
					return Error(SocialError.INVALID_GUILD_GRADE);
				GuildHistoryType? news = change(g);
				if (news.HasValue)
					s.AddHistory(g, news.Value, me, value);
				return Ok();
			});
		}

		static JsonObject GuildBoardWrite(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				s.AddBoard(g, me, q["text"]);
				return Ok();
			});
		}

		/// <summary>The master or an admin invites a player without a guild: the player gets an invitation event.</summary>
		static JsonObject GuildInvite(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				long target = Long(q, "target_seq");
				if (m.Grade == GuildGrade.User)
					return Error(SocialError.INVALID_GUILD_GRADE);
				if (s.Account(target) == null)
					return Error(SocialError.NO_USER);
				if (s.GuildOf(target) != null)
					return Error(SocialError.ALREADY_HAS_GUILD);
				s.AddEvent(target, g.Seq, GuildEventType.Invite);
				return Ok();
			});
		}

		/// <summary>The master or an admin sends away a plain member.</summary>
		static JsonObject GuildBanish(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				GuildMember target = g.Member(Long(q, "target_seq"));
				if (target == null)
					return Error(SocialError.NOT_GUILD_MEMBER);
				if (m.Grade == GuildGrade.User || target.Grade != GuildGrade.User)
					return Error(SocialError.INVALID_GUILD_GRADE);
				s.RemoveMember(g, target);
				s.AddHistory(g, GuildHistoryType.Banish, target.AccountSeq, "");
				s.AddEvent(target.AccountSeq, g.Seq, GuildEventType.Banish);
				return Ok();
			});
		}

		/// <summary>The master makes a member an admin, or an admin a member again.</summary>
		static JsonObject GuildUpdateUserGrade(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				GuildMember target = g.Member(Long(q, "target_seq"));
				GuildGrade grade = (GuildGrade)Long(q, "grade");
				if (target == null)
					return Error(SocialError.NOT_GUILD_MEMBER);
				if (m.Grade != GuildGrade.Master || target.Grade == GuildGrade.Master || grade == GuildGrade.Master || !Enum.IsDefined(typeof(GuildGrade), grade))
					return Error(SocialError.INVALID_GUILD_GRADE);
				if (target.Grade != grade)
				{
					target.Grade = grade;
					s.AddHistory(g, grade == GuildGrade.Admin ? GuildHistoryType.AdminUp : GuildHistoryType.AdminDown, target.AccountSeq, "");
				}
				return Ok();
			});
		}

		/// <summary>The master hands the guild to an admin, and becomes an admin.</summary>
		static JsonObject GuildChangeMaster(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				GuildMember target = g.Member(Long(q, "target_seq"));
				if (target == null)
					return Error(SocialError.NOT_GUILD_MEMBER);
				if (m.Grade != GuildGrade.Master || target.Grade != GuildGrade.Admin)
					return Error(SocialError.INVALID_GUILD_GRADE);
				target.Grade = GuildGrade.Master;
				m.Grade = GuildGrade.Admin;
				s.AddHistory(g, GuildHistoryType.MasterChange, target.AccountSeq, "");
				return Ok();
			});
		}

		/// <summary>The guild's attendance yesterday and today.</summary>
		static JsonObject GuildStampInfo(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				long today = SocialStore.DayStart(SocialStore.Now);
				JsonArray stamps = new JsonArray();
				foreach (long day in new[] { today - SocialStore.Day, today })
				{
					int count;
					g.StampCount.TryGetValue(day, out count);
					stamps.Add(new JsonObject { ["standard_stamp_time"] = day, ["count"] = count });
				}
				return Ok("stamps", stamps);
			});
		}

		/// <summary>Today's attendance, once a day.</summary>
		static JsonObject GuildStamp(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				long now = SocialStore.Now, today = SocialStore.DayStart(now);
				if (m.StampTime >= today)
					return Error(SocialError.ALREADY_GUILD_STAMP);
				m.StampTime = now;
				int count;
				g.StampCount.TryGetValue(today, out count);
				g.StampCount[today] = count + 1;
				return Ok();
			});
		}

		/// <summary>The reward of yesterday's attendance: only for a member who attended yesterday; taking it clears
		/// his attendance time, so that he can attend today.</summary>
		static JsonObject GuildStampReward(SocialStore s, long me, NameValueCollection q)
		{
			return Member(s, me, (g, m) =>
			{
				long today = SocialStore.DayStart(SocialStore.Now);
				if (m.StampTime < today - SocialStore.Day || m.StampTime >= today)
					return Error(SocialError.NOT_STAMP_YESTERDAY);
				m.StampTime = 0;
				return Ok();
			});
		}

		/// <summary>This week's ranking: the count, the top 50, and the player's guild with the two above and below.</summary>
		static JsonObject GuildRankInfo(SocialStore s, long me, NameValueCollection q)
		{
			long week = SocialStore.WeekStart(SocialStore.Now);
			List<Guild> ranking = s.GuildRanking(week);
			Guild mine = s.GuildOf(me);
			int at = mine == null ? -1 : ranking.IndexOf(mine);
			IEnumerable<Guild> around = at < 0 ? new List<Guild>() : ranking.Skip(Math.Max(0, at - 2)).Take(at - Math.Max(0, at - 2) + 3);
			JsonObject answer = Ok();
			answer["total_ranker_count"] = ranking.Count;
			answer["top_rank"] = new JsonArray(ranking.Take(50).Select(g => (JsonNode)GuildJson(s, g, me, week, ranking)).ToArray());
			answer["my_rank_around"] = new JsonArray(around.Select(g => (JsonNode)GuildJson(s, g, me, week, ranking)).ToArray());
			return answer;
		}

		/// <summary>Last week's top guilds (those with points), with last week's rank and points.</summary>
		static JsonObject GuildLastWeekRanker(SocialStore s, long me, NameValueCollection q)
		{
			long lastWeek = SocialStore.WeekStart(SocialStore.Now) - SocialStore.Week;
			List<Guild> ranking = s.GuildRanking(lastWeek);
			return Ok("guilds", new JsonArray(ranking.Where(g => g.WeekPoints(lastWeek) > 0).Take(10).Select(g => (JsonNode)GuildJson(s, g, me, lastWeek, ranking)).ToArray()));
		}

		/// <summary>This week's season: matches from Monday to Sunday 00:00 UTC, rewards on Sunday.</summary>
		static JsonObject GuildSeasonInfo(SocialStore s, long me, NameValueCollection q)
		{
			long week = SocialStore.WeekStart(SocialStore.Now);
			return Ok("season", new JsonObject
			{
				["this_week_start_time"] = week,
				["this_week_end_time"] = week + 6 * SocialStore.Day,
				["next_week_start_time"] = week + SocialStore.Week,
				["cur_rank_name"] = SocialStore.RankName(week),
			});
		}
	}
}
