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
