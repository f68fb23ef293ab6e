// Stand-in of the game server's task missions: the owner's missions in the login answer, their progress (each national
// flag setting counts), taking a done mission's reward into the wallet (once; a mission not waiting for its reward is
// refused) and giving up a mission, which starts it again. And the owner's game record with its winning streaks (a
// class or winning streaks game left is lost, with the joy it cost: IngameGame.Leave; its last game, once seen, cleared and sent back); at the login after a week with a streak, that week's reward (the
// client's weekly reward table) goes into the wallet and the client is told. Answers the packets the client's Decoding reads.
using System;

namespace GameServer
{
	public static class OptionsGame
	{
		public const int CG_UPDATE_GAME_RECORD_INFO = 10052, GC_UPDATE_GAME_RECORD_INFO = 20068;
		public const int CG_CLEAR_LAST_GAME_RECORD = 10019, GC_LAST_WINNING_STREAKS_INFO = 20033, GAME_TYPE_DISCONNETED = 1;
		public const int CG_UPDATE_USER_NATIONAL_FLAG = 10053, CG_RECEIVE_USER_MISSION_REWARD = 10067, CG_DELETE_USER_MISSION = 10068;
		public const int GC_UPDATE_WALLET_INFO = 20022, GC_INSERT_USER_MISSION = 20029, GC_UPDATE_USER_MISSION = 20030,
			GC_RECEIVE_USER_MISSION_REWARD = 20083, GC_DELETE_USER_MISSION = 20084;

		/// <summary>A mission request that the owner's missions can't do (no such mission, or not in the state asked).</summary>
		public const int ERROR_MISSION = 20067;

		/// <summary>Answers the packet when it is one of these; false otherwise. A national flag setting is counted and
		/// left to OutgameGame.</summary>
		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			switch (packet.Type)
			{
				case CG_UPDATE_USER_NATIONAL_FLAG:
					lock (store.Lock)
						foreach (Mission m in store.Missions(a))
						{
							if (m.State != Store.MISSION_ACTIVE)
								continue;
							if (++m.Count >= m.Goal)
								m.State = Store.MISSION_WAITING_REWARD;
							session.Send(new PacketWriter(GC_UPDATE_USER_MISSION).Int(m.Seq).Long(m.Count).Byte((byte)m.State).ToArray(), "GC_UPDATE_USER_MISSION");
						}
					return false;
				case CG_CLEAR_LAST_GAME_RECORD:
					lock (store.Lock)
					{
						GameRecord r = store.Record(a);
						r.LastType = r.LastWin = 0;
						r.LastJoy = 0;
						r.LastChallenge = false;
						session.Send(Record(new PacketWriter(GC_UPDATE_GAME_RECORD_INFO), r).ToArray(), "GC_UPDATE_GAME_RECORD_INFO");
					}
					return true;
				case CG_UPDATE_GAME_RECORD_INFO:
					lock (store.Lock)
						session.Send(Record(new PacketWriter(GC_UPDATE_GAME_RECORD_INFO), store.Record(a)).ToArray(), "GC_UPDATE_GAME_RECORD_INFO");
					return true;
				case CG_RECEIVE_USER_MISSION_REWARD:
				case CG_DELETE_USER_MISSION:
					break;
				default:
					return false;
			}
			int seq = packet.Int();
			bool reward = packet.Type == CG_RECEIVE_USER_MISSION_REWARD;
			lock (store.Lock)
			{
				Mission m = store.Missions(a).Find(x => x.Seq == seq);
				if (m == null || (reward ? m.State != Store.MISSION_WAITING_REWARD : m.State == Store.MISSION_WAITING_REWARD || m.State == Store.MISSION_CLOSED))
				{
					Log.Write("game: mission " + seq + " of account " + a.AccountSeq + " refused " + (reward ? "its reward" : "giving up"));
					session.Send(new PacketWriter(OutgameGame.GC_ERROR).Int(ERROR_MISSION).Int(packet.Type).ToArray(), "GC_ERROR (mission)");
					return true;
				}
				if (reward)
				{
					m.State = Store.MISSION_CLOSED;
					Store.AddWallet(a, m.RewardItemType, m.RewardValue);
					session.Send(new PacketWriter(GC_RECEIVE_USER_MISSION_REWARD).Int(seq).ToArray(), "GC_RECEIVE_USER_MISSION_REWARD");
					session.Send(WalletUpdate(a), "GC_UPDATE_WALLET_INFO");
					return true;
				}
				Store.Start(m);
				session.Send(new PacketWriter(GC_DELETE_USER_MISSION).Int(seq).ToArray(), "GC_DELETE_USER_MISSION");
				session.Send(Info(new PacketWriter(GC_INSERT_USER_MISSION), m).ToArray(), "GC_INSERT_USER_MISSION");
			}
			return true;
		}

		/// <summary>WALLET_INFO as its Decoding reads it.</summary>
		public static PacketWriter Wallet(PacketWriter w, Account a)
		{
			return w.Long(a.Cash).Long(0).Long(a.Gold).Long(a.Joy).Long(a.Dust).Long(a.Mileage).Int(a.SkillcardDust);
		}

		/// <summary>GC_UPDATE_WALLET_INFO: the account's wallet.</summary>
		public static byte[] WalletUpdate(Account a)
		{
			return Wallet(new PacketWriter(GC_UPDATE_WALLET_INFO), a).ToArray();
		}

		/// <summary>USER_GAME_RECORD as its Decoding reads it.</summary>
		public static PacketWriter Record(PacketWriter w, GameRecord r)
		{
			return w.Long(0).Long(r.TotalWin).Long(r.TotalLose).Int(r.LastType).Int(r.LastWin).Long(r.LastJoy).Bool(r.LastChallenge)
				.Long(r.DailyTime).Int(r.DailyCount).Int(r.DailyLosing).Long(r.WeeklyTime).Int(r.WeeklyBest).Int(r.Best);
		}

		/// <summary>The owner's game record (the login answer's part).</summary>
		public static PacketWriter Record(PacketWriter w, Store store, Account a)
		{
			lock (store.Lock)
				return Record(w, store.Record(a));
		}

		/// <summary>At the login after a week with a winning streak: that week's reward (the highest row of the weekly
		/// reward table that the week's best streak reaches) into the wallet, and the client told of the week.</summary>
		public static void LastWeekStreak(Store store, Session session, Account a)
		{
			lock (store.Lock)
			{
				GameRecord r = store.Record(a);
				if (r.WeeklyTime == 0 || r.WeeklyTime == Store.WeekStart() || r.WeeklyBest <= 0)
					return;
				var row = Store.Rows("winningstreaks__weekly_reward").FindLast(x => Store.Number(x, "winning_count") <= r.WeeklyBest);
				if (row != null)
					Store.AddWallet(a, (int)Store.Number(row, "reward_itemtype"), Store.Number(row, "reward_itemvalue"));
				session.Send(new PacketWriter(GC_LAST_WINNING_STREAKS_INFO).Long(r.WeeklyTime).Int(r.WeeklyBest).ToArray(), "GC_LAST_WINNING_STREAKS_INFO");
				r.WeeklyTime = 0;
				r.WeeklyBest = 0;
			}
		}

		/// <summary>USER_MISSION_INFO as its Decoding reads it.</summary>
		public static PacketWriter Info(PacketWriter w, Mission m)
		{
			return w.Int(m.Seq).Long(m.Count).Byte((byte)m.State).Long(m.ExpireTime).Byte(0).Long(m.Goal)
				.Byte((byte)m.RewardItemType).Int(0).Long(m.RewardValue).Byte(0).Byte(0).Text(m.Desc, 17);
		}

		/// <summary>The login answer's seven mission slots: the owner's open missions, the rest blank.</summary>
		public static PacketWriter LoginMissions(Store store, PacketWriter w, Account a)
		{
			int n = 0;
			lock (store.Lock)
				foreach (Mission m in store.Missions(a))
					if (m.State != Store.MISSION_CLOSED && n++ < 7)
						Info(w, m);
			return w.Zeros(Math.Max(0, 7 - n) * Sizes.USER_MISSION_INFO);
		}
	}
}
