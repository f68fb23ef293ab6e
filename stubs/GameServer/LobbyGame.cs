// Stand-in of the game server's newbie stamp: a new account gets one stamp a day for its first days
// (CG_USE_NEWBE_STAMP takes the stamp that is due; the next is due the next day). Answers the packets the
// client's Decoding reads (USER_MONTH_STAMP_INFO: isNewbe, newbeStampCount, newbeStampTime = next due, in ticks).
using System;

namespace GameServer
{
	public static class LobbyGame
	{
		public const int CG_USE_NEWBE_STAMP = 10059, GC_USE_NEWBE_STAMP = 20075;
		public const int NewbieDays = 7;

		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			if (packet.Type != CG_USE_NEWBE_STAMP)
				return false;
			NewbieStamp s = store.Stamp(session.Account);
			lock (store.Lock)
			{
				if (s.Count < NewbieDays && s.Due <= DateTime.UtcNow.Ticks)
				{
					s.Count++;
					s.Due = DateTime.UtcNow.Date.AddDays(1).Ticks;
				}
			}
			Log.Write("game: account " + session.Account.AccountSeq + " has " + s.Count + " newbie stamps");
			session.Send(MonthStamp(new PacketWriter(GC_USE_NEWBE_STAMP), store, session.Account).ToArray(), "GC_USE_NEWBE_STAMP");
			return true;
		}

		/// <summary>USER_MONTH_STAMP_INFO of the account.</summary>
		public static PacketWriter MonthStamp(PacketWriter w, Store store, Account a)
		{
			NewbieStamp s = store.Stamp(a);
			return w.Bool(s.Count < NewbieDays).Int(s.Count).Long(s.Due);
		}
	}
}
