// Stand-in of the game's databases, the options part: each owner's task missions (the server's mission list: what
// counts, the goal, the reward, how long it runs) with their progress and state — in memory for the life of the server.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>An owner's task mission, the fields of USER_MISSION_INFO.</summary>
	public class Mission
	{
		public int Seq;
		public string Desc;
		public long Goal, Count;
		public int State;
		public long ExpireTime;
		public int RewardItemType;
		public long RewardValue;
		public long Days;
	}

	public partial class Store
	{
		/// <summary>Define.USER_MISSION_STATE: ACTIVE, WAITING_REWARD, FAILED, CLOSED.</summary>
		public const int MISSION_ACTIVE = 1, MISSION_WAITING_REWARD = 2, MISSION_FAILED = 3, MISSION_CLOSED = 4;

		readonly Dictionary<long, List<Mission>> _missions = new Dictionary<long, List<Mission>>();

		/// <summary>The owner's missions (under Lock): the server's list, started at the first ask. Both count the owner's
		/// national flag settings.</summary>
		public List<Mission> Missions(Account a)
		{
			List<Mission> list;
			if (!_missions.TryGetValue(a.AccountSeq, out list))
			{
				list = new List<Mission>
				{
					Start(new Mission { Seq = 100000001, Desc = "mission_flag", Goal = 1, RewardItemType = ItemType.DUST, RewardValue = 500, Days = 1 }),
					Start(new Mission { Seq = 100000002, Desc = "mission_flag", Goal = 3, RewardItemType = ItemType.DUST, RewardValue = 2000, Days = 7 }),
				};
				_missions[a.AccountSeq] = list;
			}
			foreach (Mission m in list)
				if (m.State == MISSION_ACTIVE && m.ExpireTime <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
					m.State = MISSION_FAILED;
			return list;
		}

		/// <summary>A mission (again) from the start: no progress, its days from now (UTC seconds, as the client compares them).</summary>
		public static Mission Start(Mission m)
		{
			m.Count = 0;
			m.State = MISSION_ACTIVE;
			m.ExpireTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + m.Days * 24 * 60 * 60;
			return m;
		}
	}
}

namespace GameServer
{
	/// <summary>An owner's game record, the fields of USER_GAME_RECORD: the last game and the winning streaks of the
	/// day (its start, wins, losses) and of the week (its start, best streak).</summary>
	public class GameRecord
	{
		public long TotalWin, TotalLose;
		public int LastType, LastWin;
		/// <summary>The joy the last game moved (a game left: the class's loss).</summary>
		public long LastJoy;
		public bool LastChallenge;
		public long DailyTime, WeeklyTime;
		public int DailyCount, DailyLosing, WeeklyBest, Best;
	}

	public partial class Store
	{
		/// <summary>The server's winning streaks schedule: open all week, every hour (days from Sunday 0, hours UTC); a
		/// day's streak ends at its second loss; a streak counts up to 5 wins.</summary>
		public const int STREAK_START_DAY = 0, STREAK_START_HOUR = 0, STREAK_END_DAY = 6, STREAK_END_HOUR = 24,
			STREAK_ALLOWED_LOSSES = 1, STREAK_MAX_WINS = 5;
		/// <summary>Define.PLAY_TYPE.PLAY_TYPE_WINNING_STREAK</summary>
		public const int PLAY_TYPE_WINNING_STREAK = 74;

		readonly Dictionary<long, GameRecord> _records = new Dictionary<long, GameRecord>();
		/// <summary>The play type of the game each account plays (RoomGame starts it).</summary>
		public readonly Dictionary<long, int> Playing = new Dictionary<long, int>();

		/// <summary>The owner's game record (under Lock).</summary>
		public GameRecord Record(Account a)
		{
			GameRecord r;
			if (!_records.TryGetValue(a.AccountSeq, out r))
				_records[a.AccountSeq] = r = new GameRecord();
			return r;
		}

		/// <summary>Today's and this week's start (UTC seconds, as the client's WinningStreaksManager works them out).</summary>
		public static long DayStart() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / SocialStore.Day * SocialStore.Day; }
		public static long WeekStart() { return DayStart() - (int)DateTime.UtcNow.DayOfWeek * SocialStore.Day; }

		/// <summary>A winning streaks game's end for the owner: a win adds to the day's streak (and the week's best), a
		/// loss counts against the day; a day or week gone starts its count again.</summary>
		public static void StreakResult(GameRecord r, bool win, int lastType)
		{
			if (r.DailyTime != DayStart())
			{
				r.DailyTime = DayStart();
				r.DailyCount = r.DailyLosing = 0;
			}
			if (r.WeeklyTime != WeekStart())
			{
				r.WeeklyTime = WeekStart();
				r.WeeklyBest = 0;
			}
			r.LastType = lastType;
			r.LastWin = win ? 1 : 0;
			r.LastChallenge = true;
			if (win)
			{
				r.TotalWin++;
				r.DailyCount++;
				r.WeeklyBest = Math.Max(r.WeeklyBest, r.DailyCount);
				r.Best = Math.Max(r.Best, r.DailyCount);
			}
			else
			{
				r.TotalLose++;
				r.DailyLosing++;
			}
		}
	}
}
