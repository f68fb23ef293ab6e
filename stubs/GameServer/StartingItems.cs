// Stand-in of the game server's owner items: every account owns the starting character and dice (the ones the
// data tables hold) and has them equipped; the lists go to the client at login, before the login answer.
namespace GameServer
{
	public static class StartingItems
	{
		/// <summary>The starting character's and dice's item info IDs (rows of Item_Character / Item_Dice).</summary>
		public const int CharacterId = 1, DiceId = 1;

		/// <summary>USER_ITEM_CHARACTER: iteminfo_char_ID, fake grade, enchant value.</summary>
		static PacketWriter Character(PacketWriter w) { return w.Int(CharacterId).Int(0).Long(0); }

		/// <summary>USER_ITEM_DICE: seq, iteminfo_dice_ID, grade, enchant value, limit time.</summary>
		static PacketWriter Dice(PacketWriter w, long accountSeq) { return w.Long(accountSeq * 100 + 1).Int(DiceId).Int(0).Long(0).Long(0); }

		/// <summary>GC_USER_ITEM_CHARACTER_LIST and GC_USER_ITEM_DICE_LIST with the owned items.</summary>
		public static void SendLists(Session session, Account a)
		{
			var chars = new PacketWriter(PacketType.GC_USER_ITEM_CHARACTER_LIST).Int(1);
			Character(chars).Zeros(19 * Sizes.USER_ITEM_CHARACTER);
			session.Send(chars.ToArray(), "GC_USER_ITEM_CHARACTER_LIST");
			var dice = new PacketWriter(PacketType.GC_USER_ITEM_DICE_LIST).Int(1);
			Dice(dice, a.AccountSeq).Zeros(19 * Sizes.USER_ITEM_DICE);
			session.Send(dice.ToArray(), "GC_USER_ITEM_DICE_LIST");
		}

		/// <summary>USER_EQUIP_INFO: the equipped character and dice, the rest (skills, instance items, ticket) blank.</summary>
		public static PacketWriter EquipInfo(PacketWriter w, Account a)
		{
			Character(w);
			Dice(w, a.AccountSeq);
			return w.Zeros(Sizes.USER_EQUIP_INFO - Sizes.USER_ITEM_CHARACTER - Sizes.USER_ITEM_DICE);
		}
	}
}
