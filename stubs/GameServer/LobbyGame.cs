// Stand-in of the game server's newbie stamp: a new account gets one stamp a day for its first days
// (CG_USE_NEWBE_STAMP takes the stamp that is due; the next is due the next day). Answers the packets the
// client's Decoding reads (USER_MONTH_STAMP_INFO: isNewbe, newbeStampCount, newbeStampTime = next due, in ticks).
// A stamp taken pays that day's row of the client's table monthstamp__newbestamp as a mail (the answer carries no
// wallet; the popup asks for the mails when the stamp is shown), its sender and message the row's string keys.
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
			bool taken = false;
			lock (store.Lock)
			{
				if (s.Count < NewbieDays && s.Due <= DateTime.UtcNow.Ticks)
				{
					s.Count++;
					s.Due = DateTime.UtcNow.Date.AddDays(1).Ticks;
					taken = true;
				}
			}
			Log.Write("game: account " + session.Account.AccountSeq + " has " + s.Count + " newbie stamps");
			if (taken)
			{
				// count,reward_itemType,reward_iteminfo,reward_iteminfo_value,nameIndex,messageIndex,displayIndex
				string row = Array.Find(System.IO.File.ReadAllLines(Store.DataFile("monthstamp__newbestamp.csv")), l => l.StartsWith(s.Count + ","));
				if (row != null)
				{
					string[] f = row.Split(',');
					store.SendMail(session.Account.AccountSeq, Store.Text(f[4]), int.Parse(f[1]), long.Parse(f[3]), TimeSpan.FromDays(7), Store.Text(f[5]));
				}
			}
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
