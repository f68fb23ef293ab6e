// Stand-in of the game server's tutorial completion: CG_COMPLETE_TUTORIAL (type, index, ...) marks the tutorial
// completed for the account and answers GC_COMPLETE_TUTORIAL (type, index, the wallet; no items: the stand-in gives
// no tutorial rewards). The login answer carries the completed tutorials (USER_TUTORIAL_INFO).
namespace GameServer
{
	public static class TutorialGame
	{
		public const int CG_COMPLETE_TUTORIAL = 10049, GC_COMPLETE_TUTORIAL = 20064;

		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			if (packet.Type != CG_COMPLETE_TUTORIAL)
				return false;
			Account a = session.Account;
			int type = packet.Int(), index = packet.Int();
			if (type < 1 || type > 3)
				return true;
			lock (store.Lock)
				a.TutorialStates[type - 1] |= 1L << index;
			Log.Write("game: account " + a.AccountSeq + " completed tutorial " + type + "/" + index);
			PacketWriter w = new PacketWriter(GC_COMPLETE_TUTORIAL).Int(type).Int(index)
				.Long(a.Cash).Long(0).Long(a.Gold).Long(a.Joy).Long(a.Dust).Long(a.Mileage).Int(a.SkillcardDust);
			w.Zeros(Sizes.USER_ITEM_CHARACTER * 2 + Sizes.USER_ITEM_SKILL + Sizes.USER_ITEM_OTHER * 2 + Sizes.USER_ITEM_DICE);
			session.Send(w.ToArray(), "GC_COMPLETE_TUTORIAL");
			return true;
		}

		/// <summary>USER_TUTORIAL_INFO of the account.</summary>
		public static PacketWriter States(PacketWriter w, Account a)
		{
			return w.Long(a.TutorialStates[0]).Long(a.TutorialStates[1]).Long(a.TutorialStates[2]);
		}
	}
}
