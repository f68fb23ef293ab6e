// Stand-in of the game server's owner items: every account starts with the starting character and dice (the ones the
// data tables hold) equipped, a little of the dice's dust and a few skill cards, nine of them filling the deck in use; the lists of what it owns go to the
// client at login, before the login answer, and when the client asks for them.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static class StartingItems
	{
		/// <summary>The starting character's and dice's item info IDs (rows of Item_Character / Item_Dice), the dice dust
		/// (Item_Dice_Dust, same ID as its dice) and skill cards (Item_SkillCard) a new account has.</summary>
		public const int CharacterId = 1, DiceId = 1, DiceDust = 10, DICE_DUST_TYPE = 18;
		static readonly int[] s_skillCards = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

		public static Items Create()
		{
			var items = new Items();
			items.Characters[CharacterId] = new OwnedCharacter { Id = CharacterId, Enchant = 1 };
			items.EquippedCharacter = CharacterId;
			var dice = new OwnedDice { Seq = Store.NextItemSeq(), Id = DiceId, Enchant = 1 };
			items.Dice.Add(dice);
			items.EquippedDice = dice.Seq;
			items.Others.Add(new OwnedOther { Seq = Store.NextItemSeq(), Type = DICE_DUST_TYPE, Id = DiceId, Value = DiceDust });
			foreach (int id in s_skillCards)
				items.Skills.Add(new OwnedSkill { Seq = Store.NextItemSeq(), Id = id, Grade = (int)Store.Number(Store.Row("skillcard__Item_SkillCard", "Equip", id), "Level") });
			// the first deck, in use, is full: the first nine cards
			for (int i = 0; i < 9; i++)
				items.Decks[0][i] = items.Skills[i].Seq;
			return items;
		}

		/// <summary>USER_ITEM_CHARACTER: iteminfo_char_ID, grade, enchant value.</summary>
		public static PacketWriter Character(PacketWriter w, OwnedCharacter c) { return c == null ? w.Zeros(Sizes.USER_ITEM_CHARACTER) : w.Int(c.Id).Int(c.Grade).Long(c.Enchant); }

		/// <summary>USER_ITEM_DICE: seq, iteminfo_dice_ID, grade, enchant value, limit time.</summary>
		public static PacketWriter Dice(PacketWriter w, OwnedDice d) { return d == null ? w.Zeros(Sizes.USER_ITEM_DICE) : w.Long(d.Seq).Int(d.Id).Int(d.Grade).Long(d.Enchant).Long(0); }

		/// <summary>USER_ITEM_SKILL: seq, iteminfo_skill_ID, grade, limit time.</summary>
		public static PacketWriter Skill(PacketWriter w, OwnedSkill s) { return s == null ? w.Zeros(Sizes.USER_ITEM_SKILL) : w.Long(s.Seq).Int(s.Id).Int(s.Grade).Long(0); }

		/// <summary>USER_ITEM_OTHER: seq, item type, iteminfo_ID, value, limit time.</summary>
		public static PacketWriter Other(PacketWriter w, OwnedOther o) { return o == null ? w.Zeros(Sizes.USER_ITEM_OTHER) : w.Long(o.Seq).Int(o.Type).Int(o.Id).Long(o.Value).Long(0); }

		/// <summary>A list packet: the count, then 20 slots of the items (the rest blank).</summary>
		static byte[] List<T>(int type, IList<T> items, int size, Func<PacketWriter, T, PacketWriter> write)
		{
			var w = new PacketWriter(type).Int(items.Count);
			for (int i = 0; i < 20; i++)
				if (i < items.Count) write(w, items[i]); else w.Zeros(size);
			return w.ToArray();
		}

		/// <summary>The character, dice, skill card and other item lists with the owned items.</summary>
		public static void SendLists(Session session, Account a)
		{
			foreach (int type in new[] { PacketType.GC_USER_ITEM_CHARACTER_LIST, PacketType.GC_USER_ITEM_DICE_LIST, PacketType.GC_USER_ITEM_SKILLCARD_LIST, PacketType.GC_USER_ITEM_OTHER_LIST })
				SendList(session, a, type);
		}

		public static void SendList(Session session, Account a, int type)
		{
			Items items = a.Items;
			byte[] packet;
			lock (items)
			{
				if (type == PacketType.GC_USER_ITEM_CHARACTER_LIST)
					packet = List(type, new List<OwnedCharacter>(items.Characters.Values), Sizes.USER_ITEM_CHARACTER, Character);
				else if (type == PacketType.GC_USER_ITEM_DICE_LIST)
					packet = List(type, items.Dice, Sizes.USER_ITEM_DICE, Dice);
				else if (type == PacketType.GC_USER_ITEM_SKILLCARD_LIST)
					packet = List(type, items.Skills, Sizes.USER_ITEM_SKILL, Skill);
				else
					packet = List(type, items.Others, Sizes.USER_ITEM_OTHER, Other);
			}
			session.Send(packet, "list " + type);
		}

		/// <summary>USER_EQUIP_INFO: the equipped character and dice, the skill cards of the deck in use; the rest (instance items, ticket) blank.</summary>
		public static PacketWriter EquipInfo(PacketWriter w, Account a)
		{
			Items items = a.Items;
			lock (items)
			{
				OwnedCharacter c;
				items.Characters.TryGetValue(items.EquippedCharacter, out c);
				Character(w, c);
				Dice(w, items.Dice.Find(d => d.Seq == items.EquippedDice));
				foreach (long seq in items.Decks[items.DeckIndex])
					Skill(w, items.Skills.Find(s => s.Seq == seq && seq > 0));
			}
			return w.Zeros(Sizes.USER_EQUIP_INFO - Sizes.USER_ITEM_CHARACTER - Sizes.USER_ITEM_DICE - 9 * Sizes.USER_ITEM_SKILL);
		}

		/// <summary>USER_EQUIP_ITEM_SKILL_LIST_DECK: the deck in use, each deck's seqs, then each deck's skill item info IDs.</summary>
		public static PacketWriter Decks(PacketWriter w, Account a)
		{
			Items items = a.Items;
			lock (items)
			{
				w.Int(items.DeckIndex);
				foreach (long[] deck in items.Decks)
					foreach (long seq in deck)
						w.Long(seq);
				foreach (long[] deck in items.Decks)
					foreach (long seq in deck)
						w.Long(seq > 0 ? items.Skills.Find(s => s.Seq == seq)?.Id ?? 0 : 0);
			}
			return w;
		}
	}
}
