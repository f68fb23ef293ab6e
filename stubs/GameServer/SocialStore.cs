// Stand-in of the game's friend, ranking and guild databases: friends and friend requests, the players' SNS ids,
// the joy each player gathers a week, guilds with their members, board, news, attendance and weekly points, and
// the guild invitations — in memory for the life of the server. SocialRoutes answers the web requests from it;
// the methods marked "for the game server" are what the socket jobs (guild create/join/leave, joy and guild
// points won in play, friend requests) call. Weeks start on Monday 00:00 UTC; days at 00:00 UTC.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	/// <summary>The client's ErrorType values (ObveVik.Packet.ErrorType) that these servers answer.</summary>
	public static class SocialError
	{
		public const int NO_USER = 30001;
		public const int MAX_FRIEND_COUNT_MINE = 60001, MAX_FRIEND_COUNT_YOURS = 60002, TARGET_MAX_FRIEND_COUNT = 60003, ALREADY_FRIEND = 60004;
		public const int INVALID_ACHIEVEMENT_PLATFORM = 80010;
		public const int NOT_GUILD_MEMBER = 70001, ALREADY_HAS_GUILD = 70002, INVALID_GUILD_GRADE = 70003, INVALID_GUILDKEY = 70004,
			ALREADY_GUILD_STAMP = 70005, NOT_STAMP_YESTERDAY = 70007;
		/// <summary>The game server's refusals (GC_ERROR): a joy gift that can't be sent or taken, a guild name another
		/// guild has, a guild rank reward taken or not due.</summary>
		public const int GIFT_JOY = 20054, GUILD_NAME = 20061, GUILD_RANK_REWARD = 20065;
	}

	/// <summary>Define.GUILD_USER_GRADE</summary>
	public enum GuildGrade { Master = 0, Admin = 1, User = 2 }

	/// <summary>Define.GUILD_HISTORY_TYPE</summary>
	public enum GuildHistoryType { Create = 1, Join = 2, Leave = 3, Banish = 4, AdminUp = 5, AdminDown = 6, MasterChange = 7, ChangeAbout = 8, ChangeNotice = 9, ChangeFlag = 10 }

	/// <summary>Define.GUILD_USER_EVENT</summary>
	public enum GuildEventType { Invite = 0, Banish = 1 }

	/// <summary>A player's social record.</summary>
	public class SocialUser
	{
		public long AccountSeq;
		/// <summary>UTC seconds of his last request to these servers.</summary>
		public long LastSeen;
		public int SnsType;
		public string SnsUid = "";
		public readonly HashSet<long> Friends = new HashSet<long>();
		/// <summary>The players who asked him to be friends.</summary>
		public readonly HashSet<long> RequestsIn = new HashSet<long>();
		/// <summary>Joy gathered, by the week's start.</summary>
		public readonly Dictionary<long, long> WeekJoy = new Dictionary<long, long>();
		/// <summary>When he last sent each friend a joy gift (UTC seconds), by the friend.</summary>
		public readonly Dictionary<long, long> GiftsSent = new Dictionary<long, long>();
		/// <summary>The joy gifts friends sent him, by the friend.</summary>
		public readonly Dictionary<long, JoyGift> GiftsIn = new Dictionary<long, JoyGift>();
		/// <summary>His SNS achievement states, by the achievement's seq.</summary>
		public readonly Dictionary<int, SnsAchievement> Achievements = new Dictionary<int, SnsAchievement>();
	}

	/// <summary>A friend's joy gift: when it was sent (UTC seconds) and whether it was taken.</summary>
	public class JoyGift
	{
		public long Time;
		public bool Received;
	}

	/// <summary>A player's state of an SNS achievement: its progress and the platforms it was registered on.</summary>
	public class SnsAchievement
	{
		public int Seq;
		public long Value;
		/// <summary>"google", "apple", "facebook" -> 1 once registered there.</summary>
		public readonly Dictionary<string, int> Platforms = new Dictionary<string, int> { { "google", 0 }, { "apple", 0 }, { "facebook", 0 } };
	}

	public class GuildMember
	{
		public long Seq;
		public long AccountSeq;
		public GuildGrade Grade;
		public long StampTime;
		/// <summary>Ranking points won, by the week's start.</summary>
		public readonly Dictionary<long, long> WeekPoints = new Dictionary<long, long>();
		/// <summary>The ranking whose reward he took last ("" for none yet).</summary>
		public string RewardRankName = "";
	}

	public class GuildText
	{
		public long Seq;
		public long AccountSeq;
		public int Type;
		public string NickName = "";
		public string Text = "";
		public long Time;
	}

	public class GuildEvent
	{
		public long Seq;
		public long AccountSeq;
		public long GuildSeq;
		public GuildEventType Type;
		public long CreateTime;
	}

	public class Guild
	{
		public long Seq;
		public string Name = "";
		public int Flag;
		public int Mcc;
		public string About = "";
		public string Notice = "";
		public bool JoinFlag = true;
		public int MaxMembers = SocialStore.GuildMaxMembers;
		public long CreateTime;
		public readonly List<GuildMember> Members = new List<GuildMember>();
		public readonly List<GuildText> Board = new List<GuildText>();
		public readonly List<GuildText> History = new List<GuildText>();
		/// <summary>How many members attended, by the day's start.</summary>
		public readonly Dictionary<long, int> StampCount = new Dictionary<long, int>();

		public GuildMember Master { get { return Members.FirstOrDefault(m => m.Grade == GuildGrade.Master); } }
		public GuildMember Member(long accountSeq) { return Members.FirstOrDefault(m => m.AccountSeq == accountSeq); }

		public long WeekPoints(long weekStart)
		{
			long sum = 0;
			foreach (GuildMember m in Members)
			{
				long p;
				if (m.WeekPoints.TryGetValue(weekStart, out p))
					sum += p;
			}
			return sum;
		}
	}

	public class SocialStore
	{
		public const int MaxFriends = 50;
		public const int GuildMaxMembers = 30;
		public const long Day = 86400, Week = 7 * Day;
		/// <summary>A player silent this long counts as logged out at his last request.</summary>
		public const long OnlineWindow = 300;

		/// <summary>Held by SocialRoutes for each request, and by every method here.</summary>
		public readonly object Lock = new object();

		readonly Store _store;
		readonly Dictionary<long, SocialUser> _users = new Dictionary<long, SocialUser>();
		readonly Dictionary<long, Guild> _guilds = new Dictionary<long, Guild>();
		readonly Dictionary<long, long> _guildOf = new Dictionary<long, long>();
		readonly List<GuildEvent> _events = new List<GuildEvent>();
		long _nextSeq = 1;

		public SocialStore(Store store)
		{
			_store = store;
		}

		// ---------------------------------------------------------------------------------------------------------
		// time

		public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
		public static long DayStart(long t) { return t - ((t % Day) + Day) % Day; }

		/// <summary>Monday 00:00 UTC of the week of t (1970-01-01 was a Thursday).</summary>
		public static long WeekStart(long t)
		{
			long monday = 4 * Day;
			return t - (((t - monday) % Week) + Week) % Week;
		}

		/// <summary>The name of the guild ranking of a week: its ISO year and week, e.g. "2025W07".</summary>
		public static string RankName(long weekStart)
		{
			DateTime d = DateTimeOffset.FromUnixTimeSeconds(weekStart).UtcDateTime;
			return ISOWeek.GetYear(d).ToString(CultureInfo.InvariantCulture) + "W" + ISOWeek.GetWeekOfYear(d).ToString("D2", CultureInfo.InvariantCulture);
		}

		// ---------------------------------------------------------------------------------------------------------
		// players

		public Account Account(long accountSeq)
		{
			Account a = _store.Find(accountSeq);
			return a != null && a.HasUser ? a : null;
		}

		/// <summary>The player of a publisher user key.</summary>
		public Account AccountByUserKey(string userKey)
		{
			Account a = _store.FindByUserKey(userKey);
			return a != null && a.HasUser ? a : null;
		}

		public IEnumerable<Account> Players()
		{
			return _store.Accounts().Where(a => a.HasUser);
		}

		public SocialUser User(long accountSeq)
		{
			lock (Lock)
			{
				SocialUser u;
				if (!_users.TryGetValue(accountSeq, out u))
				{
					u = new SocialUser { AccountSeq = accountSeq };
					_users[accountSeq] = u;
				}
				return u;
			}
		}

		public void Touch(long accountSeq)
		{
			lock (Lock)
				User(accountSeq).LastSeen = Now;
		}

		public bool IsOnline(SocialUser u)
		{
			return u.LastSeen > 0 && Now - u.LastSeen <= OnlineWindow;
		}

		public void SetSnsUid(long accountSeq, int snsType, string snsUid)
		{
			lock (Lock)
			{
				if (string.IsNullOrEmpty(snsUid))
					return;
				SocialUser u = User(accountSeq);
				u.SnsType = snsType;
				u.SnsUid = snsUid;
			}
		}

		/// <summary>The players linked to the given SNS ids.</summary>
		public List<Account> FindBySns(int snsType, ICollection<string> snsUids)
		{
			lock (Lock)
			{
				List<Account> list = new List<Account>();
				foreach (SocialUser u in _users.Values)
				{
					if (u.SnsType != snsType || string.IsNullOrEmpty(u.SnsUid) || !snsUids.Contains(u.SnsUid))
						continue;
					Account a = Account(u.AccountSeq);
					if (a != null)
						list.Add(a);
				}
				return list;
			}
		}

		// ---------------------------------------------------------------------------------------------------------
		// friends

		public List<Account> Friends(long accountSeq)
		{
			lock (Lock)
				return User(accountSeq).Friends.Select(Account).Where(a => a != null).OrderBy(a => a.AccountSeq).ToList();
		}

		public List<Account> FriendRequests(long accountSeq)
		{
			lock (Lock)
				return User(accountSeq).RequestsIn.Select(Account).Where(a => a != null).OrderBy(a => a.AccountSeq).ToList();
		}

		/// <summary>Players to befriend: not himself, no friend and no request either way; the nearest in
		/// experience first, then the latest seen.</summary>
		public List<Account> RecommendFriends(long accountSeq, long exp, int count)
		{
			lock (Lock)
			{
				SocialUser me = User(accountSeq);
				return Players()
					.Where(a => a.AccountSeq != accountSeq && !me.Friends.Contains(a.AccountSeq) && !me.RequestsIn.Contains(a.AccountSeq)
						&& !User(a.AccountSeq).RequestsIn.Contains(accountSeq))
					.OrderBy(a => Math.Abs(a.Exp - exp)).ThenByDescending(a => User(a.AccountSeq).LastSeen).ThenBy(a => a.AccountSeq)
					.Take(count).ToList();
			}
		}

		/// <summary>For the game server: a friend request; a request both ways makes them friends.</summary>
		public int RequestFriend(long from, long to)
		{
			lock (Lock)
			{
				if (Account(to) == null || from == to)
					return SocialError.NO_USER;
				SocialUser a = User(from), b = User(to);
				if (a.Friends.Contains(to))
					return SocialError.ALREADY_FRIEND;
				if (a.RequestsIn.Contains(to))
					return AcceptFriend(from, to);
				if (b.Friends.Count >= MaxFriends)
					return SocialError.TARGET_MAX_FRIEND_COUNT;
				b.RequestsIn.Add(from);
				return 0;
			}
		}

		/// <summary>For the game server: accepts the request of another player.</summary>
		public int AcceptFriend(long me, long from)
		{
			lock (Lock)
			{
				SocialUser a = User(me), b = User(from);
				if (!a.RequestsIn.Remove(from) || Account(from) == null)
					return SocialError.NO_USER;
				if (a.Friends.Count >= MaxFriends)
					return SocialError.MAX_FRIEND_COUNT_MINE;
				if (b.Friends.Count >= MaxFriends)
					return SocialError.MAX_FRIEND_COUNT_YOURS;
				a.Friends.Add(from);
				b.Friends.Add(me);
				b.RequestsIn.Remove(me);
				return 0;
			}
		}

		/// <summary>For the game server: refuses a request.</summary>
		public void DenyFriend(long me, long from)
		{
			lock (Lock)
				User(me).RequestsIn.Remove(from);
		}

		/// <summary>For the game server: ends a friendship both ways.</summary>
		public void DeleteFriend(long me, long friend)
		{
			lock (Lock)
			{
				User(me).Friends.Remove(friend);
				User(friend).Friends.Remove(me);
			}
		}

		// ---------------------------------------------------------------------------------------------------------
		// joy gifts between friends: one a friend a day (the next from the next day), as many a day as the client's
		// global data row GIFT_JOY_DAILY_LIMIT says; a gift can be taken for a week, and gives GIFT_JOY_GET joy

		/// <summary>A value of the client's global data table (Data/globaldata__globaldata.csv: index,desc,Value).</summary>
		public static long GlobalData(int index)
		{
			string row = Array.Find(System.IO.File.ReadAllLines(Store.DataFile("globaldata__globaldata.csv")), l => l.StartsWith(index + ","));
			return row == null ? 0 : long.Parse(row.Split(',')[2]);
		}

		/// <summary>How many gifts the player sent today.</summary>
		public int GiftsSentToday(long accountSeq)
		{
			lock (Lock)
				return User(accountSeq).GiftsSent.Values.Count(t => t >= DayStart(Now));
		}

		/// <summary>Until when the player can't send the friend another gift (UTC seconds; 0 when he never sent one).</summary>
		public long GiftCoolTime(long accountSeq, long friend)
		{
			lock (Lock)
			{
				long sent;
				return User(accountSeq).GiftsSent.TryGetValue(friend, out sent) ? DayStart(sent) + Day : 0;
			}
		}

		/// <summary>For the game server (CG_SEND_FRIEND_GIFT_JOY): a gift to a friend, who finds it in his records.</summary>
		public int SendGift(long from, long to)
		{
			lock (Lock)
			{
				if (!User(from).Friends.Contains(to) || GiftCoolTime(from, to) > Now || GiftsSentToday(from) >= GlobalData(9))
					return SocialError.GIFT_JOY;
				User(from).GiftsSent[to] = Now;
				User(to).GiftsIn[from] = new JoyGift { Time = Now };
				return 0;
			}
		}

		/// <summary>For the game server (CG_RECEIVE_FRIEND_GIFT_JOY): takes a friend's gift that waits; the joy it gives (0: none waits).</summary>
		public long TakeGift(long accountSeq, long friend)
		{
			lock (Lock)
			{
				JoyGift g;
				if (!User(accountSeq).GiftsIn.TryGetValue(friend, out g) || g.Received || g.Time + Week <= Now)
					return 0;
				g.Received = true;
				return GlobalData(8);
			}
		}

		/// <summary>The gift record between the player and a friend (Receive_GetFriendGiftJoyRecordsPacket, SocialJson's "gift").</summary>
		public System.Text.Json.Nodes.JsonObject GiftRecord(long accountSeq, long friend)
		{
			lock (Lock)
			{
				JoyGift g;
				User(accountSeq).GiftsIn.TryGetValue(friend, out g);
				return new System.Text.Json.Nodes.JsonObject
				{
					["userkey"] = friend,
					["send_cool_time"] = GiftCoolTime(accountSeq, friend),
					["receive_effective_time"] = g == null ? 0 : g.Time + Week,
					["is_received"] = g != null && g.Received,
				};
			}
		}

		// ---------------------------------------------------------------------------------------------------------
		// the weekly accrued joy ranking

		/// <summary>For the game server: joy a player gathered (counts for this week's ranking).</summary>
		public void AddAccrueJoy(long accountSeq, long joy)
		{
			lock (Lock)
			{
				Dictionary<long, long> week = User(accountSeq).WeekJoy;
				long w = WeekStart(Now), cur;
				week.TryGetValue(w, out cur);
				week[w] = cur + joy;
			}
		}

		public long WeekJoy(long accountSeq, long weekStart)
		{
			lock (Lock)
			{
				long joy;
				User(accountSeq).WeekJoy.TryGetValue(weekStart, out joy);
				return joy;
			}
		}

		/// <summary>The ranked players of a week (joy above 0), most joy first, then the older account.</summary>
		public List<Account> JoyRanking(long weekStart)
		{
			lock (Lock)
				return Players().Where(a => WeekJoy(a.AccountSeq, weekStart) > 0)
					.OrderByDescending(a => WeekJoy(a.AccountSeq, weekStart)).ThenBy(a => a.AccountSeq).ToList();
		}

		/// <summary>The player's rank in a week (1 = first; 0 when not ranked).</summary>
		public int JoyRank(List<Account> ranking, long accountSeq)
		{
			return ranking.FindIndex(a => a.AccountSeq == accountSeq) + 1;
		}

		// ---------------------------------------------------------------------------------------------------------
		// guilds

		public Guild GuildOf(long accountSeq)
		{
			lock (Lock)
			{
				long seq;
				Guild g;
				return _guildOf.TryGetValue(accountSeq, out seq) && _guilds.TryGetValue(seq, out g) ? g : null;
			}
		}

		public Guild FindGuild(long guildSeq)
		{
			lock (Lock)
			{
				Guild g;
				return _guilds.TryGetValue(guildSeq, out g) ? g : null;
			}
		}

		public List<Guild> Guilds()
		{
			lock (Lock)
				return _guilds.Values.OrderBy(g => g.Seq).ToList();
		}

		/// <summary>The guilds of a week's ranking (those that existed before the week ended), most points first,
		/// then the older guild.</summary>
		public List<Guild> GuildRanking(long weekStart)
		{
			lock (Lock)
				return _guilds.Values.Where(g => g.CreateTime < weekStart + Week)
					.OrderByDescending(g => g.WeekPoints(weekStart)).ThenBy(g => g.Seq).ToList();
		}

		/// <summary>For the game server (CG_CREATE_GUILD): a new guild with the player as its master.</summary>
		public int CreateGuild(long accountSeq, string name, int flag, out Guild guild)
		{
			lock (Lock)
			{
				guild = null;
				Account a = Account(accountSeq);
				if (a == null)
					return SocialError.NO_USER;
				if (GuildOf(accountSeq) != null)
					return SocialError.ALREADY_HAS_GUILD;
				if (_guilds.Values.Any(g => string.Equals(g.Name, (name ?? "").Trim(), StringComparison.OrdinalIgnoreCase)))
					return SocialError.GUILD_NAME;
				guild = new Guild { Seq = _nextSeq++, Name = name ?? "", Flag = flag, Mcc = a.Mcc, CreateTime = Now };
				_guilds[guild.Seq] = guild;
				AddMember(guild, accountSeq, GuildGrade.Master);
				AddHistory(guild, GuildHistoryType.Create, accountSeq, "");
				return 0;
			}
		}

		/// <summary>For the game server (CG_JOIN_GUILD): joins a guild open to all, or one that invited him
		/// (the invitation is used up).</summary>
		public int JoinGuild(long accountSeq, long guildSeq, long inviteEventSeq)
		{
			lock (Lock)
			{
				if (Account(accountSeq) == null)
					return SocialError.NO_USER;
				if (GuildOf(accountSeq) != null)
					return SocialError.ALREADY_HAS_GUILD;
				Guild g = FindGuild(guildSeq);
				if (g == null)
					return SocialError.INVALID_GUILDKEY;
				GuildEvent invite = _events.FirstOrDefault(e => e.Seq == inviteEventSeq && e.AccountSeq == accountSeq && e.GuildSeq == guildSeq && e.Type == GuildEventType.Invite);
				if ((!g.JoinFlag && invite == null) || g.Members.Count >= g.MaxMembers)
					return SocialError.INVALID_GUILD_GRADE;
				if (invite != null)
					_events.Remove(invite);
				AddMember(g, accountSeq, GuildGrade.User);
				AddHistory(g, GuildHistoryType.Join, accountSeq, "");
				return 0;
			}
		}

		/// <summary>For the game server (CG_LEAVE_GUILD): leaves the guild; a leaving master hands the guild to
		/// the oldest admin (else the oldest member); the last member's leaving ends the guild.</summary>
		public int LeaveGuild(long accountSeq)
		{
			lock (Lock)
			{
				Guild g = GuildOf(accountSeq);
				if (g == null)
					return SocialError.NOT_GUILD_MEMBER;
				GuildMember m = g.Member(accountSeq);
				RemoveMember(g, m);
				AddHistory(g, GuildHistoryType.Leave, accountSeq, "");
				if (g.Members.Count == 0)
				{
					_guilds.Remove(g.Seq);
				}
				else if (m.Grade == GuildGrade.Master)
				{
					GuildMember next = g.Members.OrderBy(x => x.Grade).ThenBy(x => x.Seq).First();
					next.Grade = GuildGrade.Master;
					AddHistory(g, GuildHistoryType.MasterChange, next.AccountSeq, "");
				}
				return 0;
			}
		}

		/// <summary>For the game server (CG_DELETE_GUILD): the master ends his guild.</summary>
		public int DeleteGuild(long accountSeq)
		{
			lock (Lock)
			{
				Guild g = GuildOf(accountSeq);
				if (g == null)
					return SocialError.NOT_GUILD_MEMBER;
				if (g.Member(accountSeq).Grade != GuildGrade.Master)
					return SocialError.INVALID_GUILD_GRADE;
				foreach (GuildMember m in g.Members)
					_guildOf.Remove(m.AccountSeq);
				g.Members.Clear();
				_guilds.Remove(g.Seq);
				_events.RemoveAll(e => e.GuildSeq == g.Seq);
				return 0;
			}
		}

		/// <summary>For the game server: ranking points a member won in a guild match this week.</summary>
		public void AddGuildRankPoint(long accountSeq, long points)
		{
			lock (Lock)
			{
				Guild g = GuildOf(accountSeq);
				if (g == null)
					return;
				GuildMember m = g.Member(accountSeq);
				long w = WeekStart(Now), cur;
				m.WeekPoints.TryGetValue(w, out cur);
				m.WeekPoints[w] = cur + points;
			}
		}

		/// <summary>For the game server (CG_USE_GUILD_RANK_REWARD): the member took the reward of this week's ranking,
		/// once.</summary>
		public int TakeGuildRankReward(long accountSeq)
		{
			lock (Lock)
			{
				Guild g = GuildOf(accountSeq);
				if (g == null)
					return SocialError.NOT_GUILD_MEMBER;
				string week = RankName(WeekStart(Now));
				if (g.Member(accountSeq).RewardRankName == week)
					return SocialError.GUILD_RANK_REWARD;
				g.Member(accountSeq).RewardRankName = week;
				return 0;
			}
		}

		/// <summary>For the game server (CG_USER_GUILD_EVENT_LIST): the player's guild events, newest first.</summary>
		public List<GuildEvent> GuildEvents(long accountSeq)
		{
			lock (Lock)
				return _events.Where(e => e.AccountSeq == accountSeq).OrderByDescending(e => e.CreateTime).ThenByDescending(e => e.Seq).ToList();
		}

		/// <summary>For the game server (CG_DELETE_USER_GUILD_EVENT).</summary>
		public void DeleteGuildEvent(long accountSeq, long eventSeq)
		{
			lock (Lock)
				_events.RemoveAll(e => e.AccountSeq == accountSeq && e.Seq == eventSeq);
		}

		/// <summary>The invitation from a guild that waits for the player (0 when none).</summary>
		public long InviteEventSeq(long accountSeq, long guildSeq)
		{
			lock (Lock)
			{
				GuildEvent e = _events.FirstOrDefault(x => x.AccountSeq == accountSeq && x.GuildSeq == guildSeq && x.Type == GuildEventType.Invite);
				return e == null ? 0 : e.Seq;
			}
		}

		public void AddEvent(long accountSeq, long guildSeq, GuildEventType type)
		{
			lock (Lock)
			{
				if (type == GuildEventType.Invite && InviteEventSeq(accountSeq, guildSeq) != 0)
					return;
				_events.Add(new GuildEvent { Seq = _nextSeq++, AccountSeq = accountSeq, GuildSeq = guildSeq, Type = type, CreateTime = Now });
			}
		}

		public void AddMember(Guild g, long accountSeq, GuildGrade grade)
		{
			lock (Lock)
			{
				g.Members.Add(new GuildMember { Seq = _nextSeq++, AccountSeq = accountSeq, Grade = grade });
				_guildOf[accountSeq] = g.Seq;
			}
		}

		public void RemoveMember(Guild g, GuildMember m)
		{
			lock (Lock)
			{
				g.Members.Remove(m);
				_guildOf.Remove(m.AccountSeq);
			}
		}

		public void AddHistory(Guild g, GuildHistoryType type, long accountSeq, string value)
		{
			lock (Lock)
			{
				Account a = _store.Find(accountSeq);
				GuildText news = new GuildText { Seq = _nextSeq++, Type = (int)type, AccountSeq = accountSeq, NickName = a == null ? "" : a.NickName, Text = value ?? "", Time = Now };
				g.History.Add(news);
				if (g.History.Count > 100)
					g.History.RemoveAt(0);
				SocialChat.ToGuild(_store, g, SocialChat.HC_GUILD_HISTORY_NOT, SocialRoutes.HistoryJson(news).ToJsonString());
			}
		}

		public GuildText AddBoard(Guild g, long accountSeq, string comment)
		{
			lock (Lock)
			{
				GuildText text = new GuildText { Seq = _nextSeq++, AccountSeq = accountSeq, Text = comment ?? "", Time = Now };
				g.Board.Add(text);
				if (g.Board.Count > 100)
					g.Board.RemoveAt(0);
				return text;
			}
		}
	}
}
