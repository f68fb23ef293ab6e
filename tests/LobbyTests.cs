using System;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lobby job: after a guest login the lobby scene comes up with its screen (GUIlobby) and the HUD
	/// shows the owner's wallet as the server stand-in sent it.</summary>
	[Collection("Player")]
	public class LobbyTests
	{
		[Fact]
		public void Guest_login_reaches_the_lobby_with_the_servers_wallet()
		{
			Harness.EnterLobby();
			Assert.Equal(10000L, GameGlobal.Instance().WalletInfo.gold_value);
			var gold = Commands.FindObject("Hud/AnchorTop/Panel/gold/cell/label");
			Assert.NotNull(gold);
			Assert.Equal("10,000", gold.GetComponent<UILabel>().text);
		}

		[Fact]
		public void The_shop_button_changes_to_the_shop_scene()
		{
			Harness.EnterLobby();

			Commands.Run("click btn_shop");
			bool inShop = Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP, 30);

			// back to the lobby for the tests that follow in this process
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(inShop, "the shop button did not change to the shop scene");
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
		}
	}
}
