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
		static bool InLobby()
		{
			return GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOBBY
				&& UnityEngine.Object.FindObjectOfType<GUIlobby>() != null;
		}

		static bool LoggedIn()
		{
			var nick = GameGlobal.Instance().OwnerInfo.nickName;
			return nick != null && Utility.ByteToString(nick).Length > 0;
		}

		[Fact]
		public void Guest_login_reaches_the_lobby_with_the_servers_wallet()
		{
			Harness.Boot();
			// one player a process: another test may have logged in already
			Assert.True(Harness.RunUntil(() => InLobby() || LoggedIn() || UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 60));
			if (!InLobby() && !LoggedIn())
			{
				Commands.Run("click TouchScreen");
				EngineLoop.Frame();
				Commands.Run("click btn_GuestLogin");
			}

			Assert.True(Harness.RunUntil(InLobby, 60), "the lobby did not come up");
			Assert.Equal(10000L, GameGlobal.Instance().WalletInfo.gold_value);
			var gold = Commands.FindObject("Hud/AnchorTop/Panel/gold/cell/label");
			Assert.NotNull(gold);
			Assert.Equal("10,000", gold.GetComponent<UILabel>().text);
		}

		[Fact]
		public void The_shop_button_changes_to_the_shop_scene()
		{
			Harness.Boot();
			Assert.True(Harness.RunUntil(() => InLobby() || LoggedIn() || UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 60));
			if (!InLobby() && !LoggedIn())
			{
				Commands.Run("click TouchScreen");
				EngineLoop.Frame();
				Commands.Run("click btn_GuestLogin");
			}
			Assert.True(Harness.RunUntil(InLobby, 60), "the lobby did not come up");

			Commands.Run("click btn_shop");
			bool inShop = Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SHOP, 30);

			// back to the lobby for the tests that follow in this process
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(inShop, "the shop button did not change to the shop scene");
			Assert.True(Harness.RunUntil(InLobby, 60), "the lobby did not come back");
		}
	}
}
