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
			for (int i = 0; i < frames; i++)
				EngineLoop.Frame();
		}

		static bool Until(Func<bool> condition) { return Harness.RunUntil(condition, 30); }

		/// <summary>From the lobby through the inventory popup's button to the screen.</summary>
		static T Open<T>(string button) where T : Component
		{
			Harness.EnterLobby();
			Click("btn_inventory", 60);
			Click(button);
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<T>() != null && Commands.FindObject("btn_back") != null), "the screen did not open");
			for (int i = 0; i < 10; i++)
				EngineLoop.Frame();
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		static void BackToLobby()
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
		}

		[Fact]
		public void A_bought_character_is_equipped_and_another_one_can_be_equipped_again()
		{
			var screen = Open<GUIcharacter>("btn_character");
			if (!GameGlobal.Instance().Inventory.HasCharacter(2))
			{
				long gold = GameGlobal.Instance().WalletInfo.gold_value;
				Click("Character_List_2");
				Click("btn_buy");
				Click("btn_ok");
				Assert.True(Until(() => GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == 2), "the bought character was not equipped");
				Assert.Equal(gold - 5000, GameGlobal.Instance().WalletInfo.gold_value);
				Assert.Equal(Kept().Gold, GameGlobal.Instance().WalletInfo.gold_value);
			}
			Click("Character_List_1");
			Click("btn_select");
			Assert.True(Until(() => GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == 1));
			Assert.Equal(1, Kept().Items.EquippedCharacter);
			Assert.True(Commands.FindObject("btn_selected") != null && Commands.FindObject("btn_select") == null);
			BackToLobby();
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
			BackToLobby();
		}
	}
}
