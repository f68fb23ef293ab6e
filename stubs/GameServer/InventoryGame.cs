// Stand-in of the game server's item requests of the inventory screens: the owner's item lists; characters (buy from
// the character shop table, level up and grade up at the level and advance price tables, equip); dice (equip, make and
// enchant with the dice's dust and gold at the dice enchant tables, sell dust at its resell value); skill card decks
// (fill a deck with owned cards, then the deck in use is equipped again; choose the deck in use); a larger skill card
// inventory (the next size of the skill card inventory table, for its price); breaking skill
// cards that are in no deck into skill card dust (the skill card div table's dust for the card's grade); drawing skill
// cards (a shop product whose reward is a skill card ticket: its count of cards, drawn from the skill card table);
// drawing dice dust (a product whose reward is a dice dust ticket). Each answer is computed from what the account keeps; a
// request the account can't pay or doesn't own the items of is refused (GC_ERROR with the request's packet type).
using System;
using System.Linq;

namespace GameServer
{
	public static class InventoryGame
	{
		public const int CG_BUY_ITEM_CHARACTER = 10033, CG_BUY_ITEM_DICE = 10035, CG_EQUIP_USER_CHARACTER = 10039, CG_EQUIP_USER_DICE = 10040,
			CG_EQUIP_USER_SKILLCARD = 10041, CG_EQUIP_USER_SKILLCARD_DECK = 10042, CG_ENCHANT_CHARACTER = 10043, CG_ENCHANT_DICE = 10044,
			CG_RESELL_DICE_DUST = 10045, CG_DISENCHANT_SKILLCARD = 10066, CG_BUY_SKILLCARD_SLOT = 10038;
		public const int GC_BUY_ITEM_CHARACTER = 20043, GC_BUY_ITEM_DICE = 20050, GC_EQUIP_USER_ITEM_CHARACTER = 20054, GC_EQUIP_USER_ITEM_DICE = 20055,
			GC_EQUIP_USER_ITEM_SKILLCARD = 20056, GC_EQUIP_USER_ITEM_SKILLCARD_DECK = 20057, GC_ENCHANT_CHARACTER = 20058, GC_ENCHANT_DICE = 20059,
			GC_RESELL_DICE_DUST = 20060, GC_DISENCHANT_SKILLCARD = 20082, GC_BUY_ITEM_SKILLCARD = 20044, GC_BUY_SKILLCARD_SLOT = 20053;
		const int SKILLCARD_TICKET = 11, DICE_DUST_TICKET = 13, GC_BUY_ITEM_OTHER = 20047;
		static readonly Random s_random = new Random();

		/// <summary>The error code of a refused item request (GC_ERROR.errorCode; errorValue is the request's packet type).</summary>
		public const int ERROR_ITEM_REQUEST = 20040;

		/// <summary>Answers the packet when it is one of these; false otherwise.</summary>
		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			int type = packet.Type;
			if (type >= PacketType.CG_USER_ITEM_CHARACTER_LIST && type <= PacketType.CG_USER_ITEM_OTHER_LIST)
			{
				StartingItems.SendList(session, session.Account, type + 10000);
				return true;
			}
			Account a = session.Account;
			Items items = a.Items;
			string refused;
			lock (store.Lock)
				lock (items)
					refused = Answer(store, session, a, items, packet);
			if (refused == NotMine)
			{
				packet.Rewind(); // the handler that owns the packet reads it from its start
				return false;
			}
			if (refused == null)
				return true;
			Log.Write("game: account " + a.AccountSeq + " refused packet " + type + ": " + refused);
			session.Send(new PacketWriter(OutgameGame.GC_ERROR).Int(ERROR_ITEM_REQUEST).Int(type).ToArray(), "GC_ERROR (" + refused + ")");
			return true;
		}

		const string NotMine = "not an item request";

		/// <summary>Does the request and sends its answer; the reason when it is refused, else null.</summary>
		static string Answer(Store store, Session session, Account a, Items items, PacketReader packet)
		{
			switch (packet.Type)
			{
				case CG_EQUIP_USER_CHARACTER:
					{
						OwnedCharacter c;
						if (!items.Characters.TryGetValue(packet.Int(), out c))
							return "character not owned";
						items.EquippedCharacter = c.Id;
						Send(session, StartingItems.Character(new PacketWriter(GC_EQUIP_USER_ITEM_CHARACTER), c), "GC_EQUIP_USER_ITEM_CHARACTER " + c.Id);
						return null;
					}
				case CG_BUY_ITEM_CHARACTER:
					{
						int id = packet.Int();
						var shop = Store.Row("character__Character_Shop", "ItemInfoID", id);
						if (shop == null || items.Characters.ContainsKey(id))
							return "not sold or already owned";
						if (!Pay(a, shop, "sell_asset_type", "sell_price"))
							return "not enough money";
						var c = new OwnedCharacter { Id = id, Grade = Grade(Store.Number(shop, "Grade")), Enchant = 1 };
						items.Characters[id] = c;
						Send(session, OptionsGame.Wallet(StartingItems.Character(new PacketWriter(GC_BUY_ITEM_CHARACTER), c), a), "GC_BUY_ITEM_CHARACTER " + id);
						return null;
					}
				case CG_ENCHANT_CHARACTER:
					{
						OwnedCharacter c;
						if (!items.Characters.TryGetValue(packet.Int(), out c))
							return "character not owned";
						bool upgrade = packet.Bytes(1)[0] != 0;
						long fake = FakeGrade(c.Grade);
						var price = upgrade ? Store.Row("character__Character_Advance_Price", "group", fake)
							: Store.Rows("character__Character_Level_Price").Find(r => Store.Number(r, "group") == fake && Store.Number(r, "Level") == c.Enchant);
						if (price == null)
							return "no price for the character's grade and level";
						if (!(upgrade ? Pay(a, price, "AdcanceInRank_asset_type", "AdcanceInRank_asset_price") : Pay(a, price, "LevelUp_asset_type", "LevelUp_price")))
							return "not enough money";
						if (upgrade)
							c.Grade++;
						else
							c.Enchant++;
						Send(session, OptionsGame.Wallet(StartingItems.Character(new PacketWriter(GC_ENCHANT_CHARACTER), c), a), "GC_ENCHANT_CHARACTER " + c.Id + " grade " + c.Grade + " level " + c.Enchant);
						return null;
					}
				case CG_EQUIP_USER_DICE:
					{
						long seq = packet.Long();
						OwnedDice d = items.Dice.Find(x => x.Seq == seq);
						if (d == null)
							return "dice not owned";
						items.EquippedDice = seq;
						Send(session, StartingItems.Dice(new PacketWriter(GC_EQUIP_USER_ITEM_DICE), d), "GC_EQUIP_USER_ITEM_DICE " + d.Id);
						return null;
					}
				case CG_BUY_ITEM_DICE:
				case CG_ENCHANT_DICE:
					{
						bool make = packet.Type == CG_BUY_ITEM_DICE;
						long dustSeq = packet.Long();
						OwnedDice d = null;
						int id;
						if (make)
							id = packet.Int();
						else
						{
							long diceSeq = dustSeq;
							dustSeq = packet.Long();
							d = items.Dice.Find(x => x.Seq == diceSeq);
							if (d == null)
								return "dice not owned";
							id = d.Id;
						}
						OwnedOther dust = items.Others.Find(o => o.Seq == dustSeq && o.Id == id);
						if (dust == null || (make && items.Dice.Exists(x => x.Id == id)))
							return "no dust of the dice, or the dice is owned";
						// the cost of the next enchant value (Grade_N: N the enchant value after it; a new dice has 1)
						long next = make ? 1 : d.Enchant + 1;
						var limits = Store.Row("dice__Dice_Enchant", "ItemInfoID_Dice", id);
						long needDust = Store.Number(Store.Row("dice__Dice_Enchant_Dice_Dust", "ItemInfoID_Dice", id), "Grade_" + next);
						long needGold = Store.Number(Store.Row("dice__Dice_Enchant_Gold", "ItemInfoID_Dice", id), "Grade_" + next);
						if (limits == null || next > Store.Number(limits, "MaxEnchantValue") || needDust <= 0)
							return "the dice is at its top grade";
						if (dust.Value < needDust || a.Gold < needGold)
							return "not enough dust or gold";
						dust.Value -= needDust;
						a.Gold -= needGold;
						if (make)
							items.Dice.Add(d = new OwnedDice { Seq = Store.NextItemSeq(), Id = id, Enchant = 1 });
						else
							d.Enchant = next;
						PacketWriter w = StartingItems.Other(StartingItems.Dice(new PacketWriter(make ? GC_BUY_ITEM_DICE : GC_ENCHANT_DICE), d), dust);
						Send(session, make ? OptionsGame.Wallet(w, a).Zeros(Sizes.USER_MAIL_INFO) : OptionsGame.Wallet(w, a), (make ? "GC_BUY_ITEM_DICE " : "GC_ENCHANT_DICE ") + id + " enchant " + d.Enchant);
						return null;
					}
				case CG_RESELL_DICE_DUST:
					{
						long seq = packet.Long(), count = packet.Long();
						OwnedOther dust = items.Others.Find(o => o.Seq == seq);
						var row = dust == null ? null : Store.Row("dicedust__Item_Dice_Dust", "iteminfo_ID", dust.Id);
						if (row == null || count <= 0 || dust.Value < count)
							return "not that much dust";
						dust.Value -= count;
						Store.AddWallet(a, (int)Store.Number(row, "resell_itemtype"), count * Store.Number(row, "resell_itemvalue"));
						Send(session, OptionsGame.Wallet(StartingItems.Other(new PacketWriter(GC_RESELL_DICE_DUST), dust), a), "GC_RESELL_DICE_DUST " + count);
						return null;
					}
				case OutgameGame.CG_BUY_ITEM:
					{
						// a skill card draw: the product's price for its count of cards drawn from the skill card table
						int productID = packet.Int();
						ShopProduct product = store.Product(productID);
						if (product != null && product.RewardItemType == DICE_DUST_TICKET)
							return DrawDiceDust(session, a, items, product);
						if (product == null || product.RewardItemType != SKILLCARD_TICKET)
							return NotMine;
						if (Store.WalletValue(a, product.SellItemType) < product.SellValue)
							return "not enough money";
						if (items.Skills.Count + product.RewardValue > items.SkillSlots)
							return "no room for the cards";
						Store.AddWallet(a, product.SellItemType, -product.SellValue);
						var cards = Store.Rows("skillcard__Item_SkillCard");
						PacketWriter w = new PacketWriter(GC_BUY_ITEM_SKILLCARD).Int(productID);
						for (int i = 0; i < 10; i++)
						{
							OwnedSkill card = null;
							if (i < product.RewardValue)
							{
								var row = cards[s_random.Next(cards.Count)];
								items.Skills.Add(card = new OwnedSkill { Seq = Store.NextItemSeq(), Id = (int)Store.Number(row, "Equip"), Grade = (int)Store.Number(row, "Level") });
							}
							StartingItems.Skill(w, card);
						}
						Send(session, OptionsGame.Wallet(w, a).Zeros(Sizes.USER_MAIL_INFO), "GC_BUY_ITEM_SKILLCARD product " + productID);
						return null;
					}
				case CG_DISENCHANT_SKILLCARD:
					{
						long[] seqs = new long[BitConverter.ToInt16(packet.Bytes(2), 0)];
						for (int i = 0; i < seqs.Length; i++)
							seqs[i] = packet.Long();
						if (Array.Exists(seqs, s => !items.Skills.Exists(k => k.Seq == s) || Array.Exists(items.Decks, d => Array.IndexOf(d, s) >= 0)))
							return "skill card not owned or in a deck";
						foreach (long seq in seqs)
						{
							OwnedSkill card = items.Skills.Find(k => k.Seq == seq);
							a.SkillcardDust += (int)Store.Number(Store.Row("skillcard__SkillCard_Div", "SkillLevel", card.Grade), "DustPoint");
							items.Skills.Remove(card);
						}
						PacketWriter w = OptionsGame.Wallet(new PacketWriter(GC_DISENCHANT_SKILLCARD), a).Short((short)seqs.Length);
						foreach (long seq in seqs)
							w.Long(seq);
						Send(session, w, "GC_DISENCHANT_SKILLCARD " + seqs.Length + " cards, skill card dust " + a.SkillcardDust);
						return null;
					}
				case CG_BUY_SKILLCARD_SLOT:
					{
						var next = Store.Rows("skillcard__skillcardInventory").Find(r => Store.Number(r, "Max_inventory") > items.SkillSlots);
						if (next == null)
							return "the skill card inventory is at its largest";
						if (!Pay(a, next, "Sell_ItemType", "Sell_Value"))
							return "not enough money";
						items.SkillSlots = (short)Store.Number(next, "Max_inventory");
						Send(session, OptionsGame.Wallet(new PacketWriter(GC_BUY_SKILLCARD_SLOT).Short(items.SkillSlots), a), "GC_BUY_SKILLCARD_SLOT " + items.SkillSlots);
						return null;
					}
				case CG_EQUIP_USER_SKILLCARD:
					{
						int index = packet.Int();
						if (index < 0 || index >= items.Decks.Length)
							return "no such deck";
						items.DeckIndex = index;
						Send(session, new PacketWriter(GC_EQUIP_USER_ITEM_SKILLCARD).Int(index), "GC_EQUIP_USER_ITEM_SKILLCARD " + index);
						return null;
					}
				case CG_EQUIP_USER_SKILLCARD_DECK:
					{
						int index = packet.Int();
						long[] seqs = new long[9];
						for (int i = 0; i < 9; i++)
							seqs[i] = packet.Long();
						if (index < 0 || index >= items.Decks.Length)
							return "no such deck";
						if (Array.Exists(seqs, s => s > 0 && !items.Skills.Exists(k => k.Seq == s)))
							return "skill card not owned";
						seqs.CopyTo(items.Decks[index], 0);
						PacketWriter w = new PacketWriter(GC_EQUIP_USER_ITEM_SKILLCARD_DECK).Int(index);
						foreach (long s in seqs)
							w.Long(s);
						Send(session, w, "GC_EQUIP_USER_ITEM_SKILLCARD_DECK " + index + ": " + string.Join(",", seqs));
						// the deck in use again: its cards are what the owner plays with
						Send(session, new PacketWriter(GC_EQUIP_USER_ITEM_SKILLCARD).Int(items.DeckIndex), "GC_EQUIP_USER_ITEM_SKILLCARD " + items.DeckIndex);
						return null;
					}
			}
			return NotMine;
		}

		/// <summary>A dice dust draw: the product's price for dust of a dice of the dust table, as much as the ticket's value
		/// table gives by its rates (GC_BUY_ITEM_OTHER with the owner's new amount of that dust).</summary>
		static string DrawDiceDust(Session session, Account a, Items items, ShopProduct product)
		{
			if (Store.WalletValue(a, product.SellItemType) < product.SellValue)
				return "not enough money";
			Store.AddWallet(a, product.SellItemType, -product.SellValue);
			var kinds = Store.Rows("dicedust__Item_Dice_Dust");
			int id = (int)Store.Number(kinds[s_random.Next(kinds.Count)], "iteminfo_ID");
			long group = Store.Number(Store.Row("shoptable__Item_Dice_Dust_Ticket", "iteminfo_ID", product.RewardItemInfo), "probability_dice_dust_value");
			var values = Store.Rows("dicedust__Dice_Dust_Value_Prob").FindAll(r => Store.Number(r, "group") == group);
			long roll = s_random.Next((int)Math.Max(1, values.Sum(r => Store.Number(r, "rate")))), value = 1;
			foreach (var r in values)
				if ((roll -= Store.Number(r, "rate")) < 0) { value = Store.Number(r, "DicePieceValue"); break; }
			OwnedOther dust = items.Other(StartingItems.DICE_DUST_TYPE, id);
			if (dust == null)
				items.Others.Add(dust = new OwnedOther { Seq = Store.NextItemSeq(), Type = StartingItems.DICE_DUST_TYPE, Id = id });
			dust.Value += value;
			PacketWriter w = OutgameGame.ChargeInfo(OptionsGame.Wallet(StartingItems.Other(new PacketWriter(GC_BUY_ITEM_OTHER).Int(product.ProductID).Int(1), dust), a), a).Zeros(Sizes.USER_MAIL_INFO);
			Send(session, w, "GC_BUY_ITEM_OTHER dice dust " + id + " +" + value);
			return null;
		}

		static void Send(Session session, PacketWriter w, string what)
		{
			Log.Write("game: " + what);
			session.Send(w.ToArray(), what);
		}

		/// <summary>Takes the price (the row's wallet type and value) from the wallet; false when it can't pay.</summary>
		static bool Pay(Account a, System.Collections.Generic.Dictionary<string, string> row, string typeColumn, string valueColumn)
		{
			int type = (int)Store.Number(row, typeColumn);
			long value = Store.Number(row, valueColumn);
			if (Store.WalletValue(a, type) < value)
				return false;
			Store.AddWallet(a, type, -value);
			return true;
		}

		/// <summary>The tables' character grade (Define.CHARACTER_FAKE_GRADE_TYPE: 20, 30, 40, 50-53, 60) and the kept grade (0-7).</summary>
		static readonly long[] s_fakeGrades = { 20, 30, 40, 50, 51, 52, 53, 60 };
		static int Grade(long fake) { return Math.Max(0, Array.IndexOf(s_fakeGrades, fake)); }
		static long FakeGrade(int grade) { return s_fakeGrades[Math.Min(grade, s_fakeGrades.Length - 1)]; }
	}
}
