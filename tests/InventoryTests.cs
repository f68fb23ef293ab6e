using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The inventory screens (characters, dice, skill cards) from the lobby's inventory popup, their requests to the
	/// server stand-in and what it keeps; then the rules the screens check before they send.</summary>
	[Collection("Player")]
	public class InventoryTests
	{
		static GameServer.Account Kept()
		{
			return GameServer.Account.WithItems[GameGlobal.Instance().OwnerInfo.accountSeq];
		}

		static void Click(string path, int frames = 10)
		{
			Commands.Run("click " + path);
			Harness.Frames(frames);
		}

		static bool Until(Func<bool> condition) { return Harness.RunUntil(condition, 30); }

		/// <summary>From the lobby through the inventory popup's button to the screen.</summary>
		static T Open<T>(string button) where T : Component
		{
			Harness.EnterLobby();
			Click("btn_inventory", 60);
			Click(button);
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<T>() != null && Commands.FindObject("btn_back") != null), "the screen did not open");
			Harness.Frames(10);
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		/// <summary>The character screen equips a bought character and another one again; the lobby, back from the screen, stands the equipped character on its seat (its UI root's, kept since the first
		/// lobby of the login), which stays after the shop.</summary>
		[Fact]
		public void A_bought_character_is_equipped_and_another_one_can_be_equipped_again_which_the_lobby_shows()
		{
			var screen = Open<GUIcharacter>("btn_character");
			if (!GameGlobal.Instance().Inventory.HasCharacter(5))
			{
				long gold = GameGlobal.Instance().WalletInfo.gold_value;
				Click("Character_List_5");
				Click("btn_buy");
				Click("btn_ok");
				Assert.True(Until(() => GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == 5), "the bought character was not equipped");
				Assert.Equal(gold - 5000, GameGlobal.Instance().WalletInfo.gold_value);
				Assert.Equal(Kept().Gold, GameGlobal.Instance().WalletInfo.gold_value);
			}
			Click("Character_List_1");
			Click("btn_select");
			Assert.True(Until(() => GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == 1));
			Assert.Equal(1, Kept().Items.EquippedCharacter);
			Assert.True(Commands.FindObject("btn_selected") != null && Commands.FindObject("btn_select") == null);
			Click("btn_back");
			Assert.True(Until(Harness.InLobby));
			Assert.False(GameGlobal.Instance().Inventory.GetCharacter(1).isEquipChange, "the lobby did not stand the equipped character");
			Assert.NotNull(Commands.FindObject("CharacterRoot/SeatPosition/Character/bird"));
			Click("btn_shop");
			Assert.True(Until(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP && Commands.FindObject("btn_back") != null));
			Click("btn_back");
			Assert.True(Until(Harness.InLobby));
			Assert.NotNull(Commands.FindObject("CharacterRoot/SeatPosition/Character/bird"));
		}
	
		[Fact]
		public void Enchanting_a_die_takes_its_dust_and_gold_and_raises_its_level()
		{
			Open<GUIdice>("btn_dice");
			var kept = Kept();
			GameServer.OwnedDice die = kept.Items.Dice.Find(d => d.Id == 1);
			long level = die.Enchant, gold = kept.Gold, dust = kept.Items.Other(18, 1).Value;
			Click("DICE_ITEM_1/btn_plus");
			Click("btnCompose");
			Assert.True(Until(() => GameGlobal.Instance().Inventory.GetDice(1).enchant_value == level + 1), "the die was not enchanted");
			Assert.Equal(level + 1, die.Enchant);
			Assert.True(kept.Gold < gold && kept.Items.Other(18, 1).Value < dust);
			Assert.Equal(kept.Gold, GameGlobal.Instance().WalletInfo.gold_value);
			Assert.Equal(kept.Items.Other(18, 1).Value, GameGlobal.Instance().Inventory.GetOwnDiceDustCount(1));
			Click("btnClose");
			Harness.BackToLobby();
		}
	
		/// <summary>The dice screen's dust gacha: a normal ticket bought draws dust on the machine; its skip button ends the draw, the result
		/// popup shows the dust drawn (not the dust owned after the draw) and a touch closes it.</summary>
		[Fact]
		public void A_dust_gacha_draw_shows_its_result_until_a_touch()
		{
			OpenDustGacha();
			Func<long> dust = () => Kept().Items.Others.Where(o => o.Type == GameServer.StartingItems.DICE_DUST_TYPE).Sum(o => o.Value);
			for (int draw = 0; draw < 2; draw++)	// one of two draws is of a kind already owned (the table has two kinds)
			{
				long before = dust();
				DrawDust(() => Assert.Equal((dust() - before).ToString(), Commands.FindObject("Dice_Dust_Gacha_Result_Popup/pop/piece_count/num").GetComponent<UILabel>().text));
			}
			Harness.BackToLobby();
		}

		/// <summary>From the lobby through the dice screen to its dust gacha screen.</summary>
		static void OpenDustGacha()
		{
			Open<GUIdice>("btn_dice");
			Click("btn_piece_gacha", 30);
			Assert.True(Until(() => Commands.FindObject("GridButton/btn_normal") != null), "no dust gacha screen");
			Harness.Frames(30);
		}

		/// <summary>A normal ticket's draw on the dust gacha screen (its purchase confirmed when asked), skipped to its result, which
		/// <paramref name="atResult"/> reads before a touch closes it.</summary>
		static void DrawDust(Action atResult = null)
		{
			Click("GridButton/btn_normal");
			if (Commands.FindObject("Resize_Yes_No_Popup/Anchor/btn_ok") != null)
				Click("Resize_Yes_No_Popup/Anchor/btn_ok");
			Assert.True(Until(() => Commands.FindObject("Anchor/btn_skip") != null), "the draw did not start");
			Click("Anchor/btn_skip");
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Dice_Dust_Gacha_Result_Popup>());
			Assert.True(Until(() => Commands.FindObject("Dice_Dust_Gacha_Result_Popup/TouchArea").GetComponent<UIButton>().isEnabled));
			atResult?.Invoke();
			Click("Dice_Dust_Gacha_Result_Popup/TouchArea");
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<Dice_Dust_Gacha_Result_Popup>() == null), "the result did not close");
		}

		/// <summary>An unowned die, the Ruby Dice: its dust drawn by the dust gacha makes it (its compose popup's "Make") and it is equipped.</summary>
		[Fact]
		public void An_unowned_die_is_made_from_its_drawn_dust_and_equipped()
		{
			Harness.EnterLobby();
			OptionsTests.Console("/ gold 20000");	// the draws' gold (a ticket 500)
			Assert.Null(GameGlobal.Instance().Inventory.GetDice(3));
			OpenDustGacha();
			for (int draw = 0; draw < 30 && GameGlobal.Instance().Inventory.GetOwnDiceDustCount(3) < 3; draw++)
				DrawDust();
			Click("btn_back", 30);
			Assert.True(Until(() => Commands.FindObject("DICE_ITEM_3/btn_plus") != null), "no dice screen");
			Click("DICE_ITEM_3/btn_plus");
			Assert.Equal(StringManager.Instance().GetString("b1078"), Commands.FindObject("Compose/lblName").GetComponent<UILabel>().text);
			Click("btnCompose");
			Assert.True(Until(() => GameGlobal.Instance().Inventory.GetDice(3) != null), "the die was not made");
			Click("btnClose");
			Click("DICE_ITEM_3/btn_select");
			Assert.True(Until(() => GameGlobal.Instance().EquipInfo.dice.iteminfo_dice_ID == 3), "the made die was not equipped");
			Assert.Equal(GameGlobal.Instance().Inventory.GetDice(3).seq, Kept().Items.EquippedDice);
			Harness.BackToLobby();
		}

		/// <summary>The skill card screen's gacha: a card pack bought with gold draws a card; the result shows it face down, a touch turns it,
		/// and the close button goes back to the gacha screen with the card in the inventory.</summary>
		[Fact]
		public void A_drawn_skill_card_is_turned_and_its_result_closed()
		{
			Open<GUIskill>("btn_skillcard");
			int count = Kept().Items.Skills.Count;
			Click("Btn_gacha", 30);
			Assert.True(Until(() => Commands.FindObject("Grid/Shop_List (0)") != null), "no skill card gacha screen");
			Harness.Frames(30);
			Click("Grid/Shop_List (0)");
			Click("Resize_Yes_No_Popup/Anchor/btn_ok");
			Assert.True(Until(() => Commands.FindObject("card/pivot_3/card_ani/img_skillcard_back") != null), "no result");
			Click("card/pivot_3/card_ani/img_skillcard_back");
			Assert.True(Until(() => Commands.FindObject("Skillcard_Gacha_Result_Popup/art_cam_3/Anchor/btn_close") != null), "the card was not turned");
			Click("Skillcard_Gacha_Result_Popup/art_cam_3/Anchor/btn_close");
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<Skillcard_Gacha_Result_Popup>() == null), "the result did not close");
			Assert.Equal(count + 1, Kept().Items.Skills.Count);
			Harness.BackToLobby();
		}

		static GameObject LargeCard(int skillCardID)
		{
			return UnityEngine.Object.FindObjectsOfType<ITEM_skillcard_large_list>().First(x => x._SkillCardItem._SkillCard.iteminfo_skill_ID == skillCardID).gameObject;
		}

		[Fact]
		public void A_skill_card_put_into_the_full_deck_is_kept_when_the_screen_is_left()
		{
			var screen = Open<GUIskill>("btn_skillcard");
			// the list lays out the cards it holds (the lines in view and the next), so any of them is picked by its name
			Assert.Equal(Math.Min(12, screen._lstSkillCardLarge.Count), UnityEngine.Object.FindObjectsOfType<ITEM_skillcard_large_list>().Count(c => c.name.StartsWith("Skillcard_Large_List_")));
			var deck = Kept().Items.Decks[Kept().Items.DeckIndex];
			long card = Kept().Items.Skills.First(s => s.Id == 10).Seq;
			Assert.DoesNotContain(card, deck);
			Click(LargeCard(10).name);
			Click("SkillSlot_02/Skillcard_Small_List(Clone)");
			Click("Skill_title/btn_back");
			Assert.True(Until(Harness.InLobby), "the skill screen did not go back after the deck was saved");
			Assert.Equal(card, deck[1]);
			Assert.Equal(deck, GameGlobal.Instance().SkillDeckInfo.seq_list[Kept().Items.DeckIndex]);
			Assert.Equal(card, GameGlobal.Instance().EquipInfo.skillList.skillList[1].seq);
		}

		/// <summary>The screens check before they send: a price the wallet can't pay opens the shop offer instead; a deck
		/// takes one card of a kind (the same kind in another slot is refused with its toast, and nothing changes).</summary>
		[Fact]
		public void What_the_screens_refuse_before_sending()
		{
			var characters = Open<GUIcharacter>("btn_character");
			Assert.True(GameGlobal.Instance().WalletInfo.cash_value + GameGlobal.Instance().WalletInfo.cash_p_value < DataManager.instance._charShop[3].sellPrice);
			var state = characters._state;	// the screen keeps its state of an earlier visit
			Click("Character_List_3");
			Click("btn_buy");
			Click("btn_ok", 30);
			Assert.False(GameGlobal.Instance().Inventory.HasCharacter(3));
			Assert.False(Kept().Items.Characters.ContainsKey(3));
			Assert.Equal(state, characters._state);
			Harness.BackToLobby();

			Open<GUIskill>("btn_skillcard");
			long[] before = (long[])Kept().Items.Decks[Kept().Items.DeckIndex].Clone();
			// a card (of those the list shows) of a kind one slot holds, into another slot
			var slots = Enumerable.Range(1, 9).Select(i => Commands.FindObject(string.Format("SkillSlot_{0:00}/Skillcard_Small_List(Clone)", i)).GetComponent<ITEM_skillcard_small_list>()).ToList();
			var large = UnityEngine.Object.FindObjectsOfType<ITEM_skillcard_large_list>().First(x => slots.Any(sl => sl._SkillCard.skillCardInfo.type == x._SkillCardItem._SkillCard.skillCardInfo.type));
			var slot = slots.First(sl => sl._SkillCard.skillCardInfo.type != large._SkillCardItem._SkillCard.skillCardInfo.type);
			long inSlot = slot._SkillCard.seq;
			Commands.Click(large.gameObject);
			Commands.Click(slot.gameObject);
			EngineLoop.Frame();
			Assert.Equal(inSlot, slot._SkillCard.seq);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == StringManager.Instance().GetString("r_skill_set_error2"));
			Click("Skill_title/btn_back");
			Assert.True(Until(Harness.InLobby));
			Assert.Equal(before, Kept().Items.Decks[Kept().Items.DeckIndex]);
		}

		/// <summary>The books list their tables: each character's grades, covered above the grade the account owns (all of a
		/// character it doesn't own); the skill cards of the class tab, uncovered for the types the account owns, each opening its detail.</summary>
		[Fact]
		public void The_books_list_their_tables_and_uncover_what_the_account_owns()
		{
			Open<GUIcharacter>("btn_character");
			Click("btn_collection", 30);
			var smalls = UnityEngine.Object.FindObjectsOfType<Character_Book_Popup>().Single().GetComponentsInChildren<ITEM_character_small_list>();
			Assert.Equal(DataManager.instance._characterBookInfoList.Sum(b => b.max_grade - b.min_grade + 1), smalls.Length);
			foreach (var item in smalls)
			{
				Character owned = GameGlobal.Instance().Inventory.GetCharacter(item._Character.iteminfo_char_ID);
				Assert.Equal(owned == null || owned.grade < item._Character.grade, item.transform.Find("pivot/black_cover").gameObject.activeSelf);
			}
			Click("Character_Book_Popup/btn_close");
			Harness.BackToLobby();

			Open<GUIskill>("btn_skillcard");
			Click("Anchor/Right/btn_book", 30);
			Click("button/button_01", 30);
			var cards = UnityEngine.Object.FindObjectsOfType<Skillcard_Popup_Book_Card>();
			Assert.Equal(DataManager.instance._skillCardBookInfoList.Count(b => b.drop_class == (int)Define.CLASS_TYPE.ROOKIE), cards.Length);
			foreach (var card in cards)
				Assert.Equal(!GameGlobal.Instance().Inventory.HasSkillType(card._SkillCardItem._SkillCard.skillCardInfo.type), card.transform.Find("black_cover").gameObject.activeSelf);
			Commands.Click(cards[0].gameObject);	// its detail: the cards of the type from the book row's levels
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<Skillcard_Detail_Popup>() != null), "no detail popup");
			Assert.Equal(cards[0].GetComponentsInChildren<UILabel>().First(l => l.name == "name").text, Commands.FindObject("Skillcard_Detail_Popup/label_title").GetComponent<UILabel>().text);
			Click("Skillcard_Detail_Popup/btn_close");
			Click("Skillcard_Book_Popup/btn_close");
			Harness.BackToLobby();
		}

		/// <summary>The skill card inventory is bought one size larger for its price; at the table's largest size the screen
		/// refuses before sending.</summary>
		[Fact]
		public void The_skill_card_inventory_is_bought_larger_up_to_its_largest_size()
		{
			Open<GUIskill>("btn_skillcard");
			var kept = Kept();
			long gold = kept.Gold;
			var sizes = DataManager.instance._skillcardInventoryInfoList;
			Click("SKill_count/btn_plus");
			Assert.True(Until(() => Commands.FindObject("btn_expand") != null));
			Click("btn_expand");
			Assert.True(Until(() => Commands.FindObject("Resize_Yes_No_Popup/Anchor/btn_ok") != null));
			Click("Resize_Yes_No_Popup/Anchor/btn_ok");
			Assert.True(Until(() => GameGlobal.Instance().Inventory.skillCardMaxCount == sizes[1].inventorySize), "the inventory was not enlarged");
			Assert.Equal(sizes[1].inventorySize, kept.Items.SkillSlots);
			Assert.Equal(gold - sizes[1].buyiteminfoValue, kept.Gold);
			Assert.True(Until(() => Commands.FindObject("Skillcard_Expend_Popup") == null), "the popup stayed open");
			Click("SKill_count/btn_plus");
			Assert.Null(Commands.FindObject("Skillcard_Expend_Popup"));
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == StringManager.Instance().GetString("SKILLCARD_INVENTORY_IS_MAX_SIZE"));
			Assert.Equal(sizes[1].inventorySize, kept.Items.SkillSlots);
			Harness.BackToLobby();
		}

		/// <summary>A deck is always full: a preset never used is first filled with the first deck's cards, then chosen as
		/// the deck in use.</summary>
		[Fact]
		public void An_unused_preset_is_filled_from_the_first_deck_and_then_chosen()
		{
			Open<GUIskill>("btn_skillcard");
			var items = Kept().Items;
			Assert.True(items.Decks[2].All(s => s == 0));
			Click("card_preset/btn_preset");
			Click("pivotAni/btn_preset3");
			Assert.True(Until(() => items.Decks[2][0] != 0 && NetworkProcess.Instance()._LastSendLockPacketCG == 0), "the preset was not filled");
			Assert.Equal(items.Decks[0], items.Decks[2]);
			Click("pivotAni/btn_preset3");
			Assert.True(Until(() => GameGlobal.Instance().SkillDeckInfo.index == 2), "the preset was not chosen");
			Assert.Equal(2, items.DeckIndex);
			Click("pivotAni/btn_preset1");
			Assert.True(Until(() => items.DeckIndex == 0));
			Click("Skill_title/btn_back");
			Assert.True(Until(Harness.InLobby));
		}
	}
}
