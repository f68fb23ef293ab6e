// Stand-in of the game server's tutorial completion: CG_COMPLETE_TUTORIAL (type, index, ...) marks the tutorial
// completed for the account and answers GC_COMPLETE_TUTORIAL (type, index, the wallet, the character and a skill card
// given). Its first completion gives the rows of Data/globaldata__tutorial.csv whose tutorial_type and mission are the
// type and index (skill cards and characters), kept on the account; the cards come first in a skill card list packet.
// The login answer carries the completed tutorials (USER_TUTORIAL_INFO).
namespace GameServer
{
	public static class TutorialGame
	{
		public const int CG_COMPLETE_TUTORIAL = 10049, GC_COMPLETE_TUTORIAL = 20064;
		/// <summary>The client's Define.ITEM_TYPE of a character and of a skill card.</summary>
		const int ITEM_TYPE_CHARACTER = 7, ITEM_TYPE_SKILLCARD = 9;

		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			if (packet.Type != CG_COMPLETE_TUTORIAL)
				return false;
			Account a = session.Account;
			int type = packet.Int(), index = packet.Int();
			if (type < 1 || type > 3)
				return true;
			OwnedCharacter character = null;
			var cards = new System.Collections.Generic.List<OwnedSkill>();
			lock (store.Lock)
			{
				if ((a.TutorialStates[type - 1] & (1L << index)) == 0)
					lock (a.Items)
						foreach (var row in Store.Rows("globaldata__tutorial"))
						{
							if (Store.Number(row, "tutorial_type") != type || Store.Number(row, "mission") != index)
								continue;
							int id = (int)Store.Number(row, "reward_itemInfoID");
							if (Store.Number(row, "reward_itemtype") == ITEM_TYPE_CHARACTER && !a.Items.Characters.ContainsKey(id))
								a.Items.Characters[id] = character = new OwnedCharacter { Id = id, Enchant = 1 };
							else if (Store.Number(row, "reward_itemtype") == ITEM_TYPE_SKILLCARD)
							{
								var card = new OwnedSkill { Seq = Store.NextItemSeq(), Id = id, Grade = (int)Store.Number(Store.Row("skillcard__Item_SkillCard", "Equip", id), "Level") };
								a.Items.Skills.Add(card);
								cards.Add(card);
							}
						}
				a.TutorialStates[type - 1] |= 1L << index;
			}
			Log.Write("game: account " + a.AccountSeq + " completed tutorial " + type + "/" + index + ", given " + cards.Count + " skill cards" + (character == null ? "" : " and character " + character.Id));
			if (cards.Count > 0)
			{
				PacketWriter list = new PacketWriter(PacketType.GC_USER_ITEM_SKILLCARD_LIST).Int(cards.Count);
				for (int i = 0; i < 20; i++)
					StartingItems.Skill(list, i < cards.Count ? cards[i] : null);
				session.Send(list.ToArray(), "GC_USER_ITEM_SKILLCARD_LIST (the tutorial's cards)");
			}
			PacketWriter w = new PacketWriter(GC_COMPLETE_TUTORIAL).Int(type).Int(index)
				.Long(a.Cash).Long(0).Long(a.Gold).Long(a.Joy).Long(a.Dust).Long(a.Mileage).Int(a.SkillcardDust);
			StartingItems.Skill(StartingItems.Character(w, character), cards.Count > 0 ? cards[0] : null);
			w.Zeros(Sizes.USER_ITEM_OTHER * 2 + Sizes.USER_ITEM_CHARACTER + Sizes.USER_ITEM_DICE);	// no dust, free enchant or free dice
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
