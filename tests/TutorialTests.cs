using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The ingame tutorial of a new account: the login sends an account without a nickname there, the tutorial runs by
	/// touches to its end, and the player goes on to the lobby, which asks for the nickname; and where the code lets it be skipped.</summary>
	[Collection("Player")]
	public class TutorialTests
	{
		static void Click(string path)
		{
			Assert.True(Harness.RunUntil(() => Commands.FindObject(path) != null, 60), "no " + path);
			Commands.Run("click " + path);
		}

		/// <summary>Logs out from the options and logs in as a guest of the user key (another key: another account).</summary>
		static void LogInAs(string userKey)
		{
			Harness.LogOut();
			PlayerPrefs.SetString("DRADEVO_USERKEY", userKey);
			Click("TouchScreen");
			Click("btn_GuestLogin");
		}

		/// <summary>A new account (a new user key) plays from its login; the owner logs in again after it.</summary>
		static void AsNewAccount(string keyPrefix, System.Action play)
		{
			Harness.EnterLobby();
			string owner = PlayerPrefs.GetString("DRADEVO_USERKEY");
			LogInAs(keyPrefix + System.Environment.TickCount64 % 100000000);
			try
			{
				play();
			}
			finally
			{
				if (!Harness.InLobby())
				{
					GameGlobal.Instance().isIngameTutorial = false;
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
				}
				LogInAs(owner);
				Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the owner did not come back");
			}
		}

		/// <summary>The lobby's nickname popup answered with "Tutee" and the account, as the new user does.</summary>
		static void NameInLobby(GameServer.Account account)
		{
			Commands.Run("type Nickname_Input_Popup/Anchor/moveObj/insert_nick/Input Tutee" + account.AccountSeq);
			Click("Nickname_Input_Popup/Anchor/moveObj/btn_ok");
			Assert.True(Harness.RunUntil(Harness.InLobby, 30), "the lobby did not come up");
		}

		[Fact]
		public void A_new_account_plays_the_tutorial_to_its_end_then_names_itself_in_the_lobby()
		{
			AsNewAccount("7", () =>
			{
				Click("step1/step1_action/btn_challenge");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Tutorial_Tooltip(Clone)") != null, 30), "no tooltip");
				Harness.RunUntil(() => false, 1);
				Assert.Equal(0, Object.FindObjectOfType<PlayTutorialManager>().CurTutorialPhase.index);	// the tooltip holds the tutorial until a touch
				Click("Tutorial_Tooltip(Clone)");
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>()?.GetComponent<UIEventTrigger>() != null, 60), "no result");
				// a touch on the result (once the screen takes touches again) ends it: the menu stamps step 1 and offers its reward
				Assert.True(Harness.RunUntil(() => Commands.Run("click INGAME_RESULT_FREE_WIN(Clone)") >= 0 && Commands.FindObject("step1/step1_action/btn_reward") != null, 30));
				var account = GameServer.Store.Current.Find(GameGlobal.Instance()._account_Seq);
				Assert.True(Harness.RunUntil(() => account.TutorialStates[0] == 1 && GameGuideManager.Instance().IsFinishedTutorial(1), 10), "not completed");
				Click("TUTORIAL_MENU(Clone)/btn_close");
				Click("TUTORIAL_POPUP_EXIT(Clone)/btn_ok");
				Click("TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok");
				// the lobby asks the new account for its nickname
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Nickname_Input_Popup/Anchor/moveObj/btn_ok") != null, 60), "no nickname popup");
				Assert.False(Harness.InLobby());
				NameInLobby(account);
				Assert.Equal("Tutee" + account.AccountSeq, account.NickName);
			});
		}

		/// <summary>What an account completed is kept at its login after a restart: tutorial 1 (the options' tutorial menu offers step 2)
		/// and the shop's entry guide (completed on entering the shop once).</summary>
		[Fact]
		public void A_login_after_a_restart_keeps_the_completed_tutorial_step_and_shop_guide()
		{
			string key = null;
			AsNewAccount("6", () =>
			{
				key = PlayerPrefs.GetString("DRADEVO_USERKEY");
				Click("step1/step1_action/btn_challenge");
				var account = GameServer.Store.Current.Find(GameGlobal.Instance()._account_Seq);
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Tutorial_Tooltip(Clone)") != null, 30), "no tooltip");
				Harness.RunUntil(() => false, 1);
				Click("Tutorial_Tooltip(Clone)");
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>()?.GetComponent<UIEventTrigger>() != null, 60), "no result");
				Assert.True(Harness.RunUntil(() => Commands.Run("click INGAME_RESULT_FREE_WIN(Clone)") >= 0 && Commands.FindObject("step1/step1_action/btn_reward") != null, 30));
				Click("TUTORIAL_MENU(Clone)/btn_close");
				Click("TUTORIAL_POPUP_EXIT(Clone)/btn_ok");
				Click("TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Nickname_Input_Popup/Anchor/moveObj/btn_ok") != null, 60), "no nickname popup");
				NameInLobby(account);
				Harness.SettleLobbyPopups();
				Click("btn_shop");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Tutorial_Tooltip(Clone)") != null, 10), "no shop guide");
				Assert.True(Harness.RunUntil(() => account.TutorialStates[1] == 1, 10), "the shop guide was not completed");
				Harness.BackToLobby();
			});
			// a new start signs in to that account again: its shop shows no guide, its tutorial menu offers step 2
			string output = Harness.RunPlayer(key, "wait 200", "click TouchScreen", "wait 10", "click btn_GuestLogin", "wait 150",
				"click Notice_Popup/Anchor/btn_cancel", "wait 20", "click Newbie_Stamp_Popup/btn_close", "wait 20", "click btn_shop", "wait 60",
				"click btn_setting", "wait 20", "click Option_Popup/tab/tab2", "click btn_tutorial", "wait 30", "show");
			string screen = output.Substring(output.LastIndexOf("== scene"));
			Assert.StartsWith("== scene scene_shop", screen);
			Assert.DoesNotContain("Tutorial_Tooltip(Clone)", screen);
			Assert.Matches(@"step2_action\s*\n\s*btn_challenge", screen);
		}

		/// <summary>A new account goes on from tutorial 1 through the menu: each step's reward (the skill cards it supplies), then
		/// tutorial 2 (a skill card of the hand used before the dice) and tutorial 3 (a bet of x4 on a city of its own) to their ends,
		/// each completed on the server; the last reward's character leaves for the lobby. The rewards are the account's, also after a relogin.</summary>
		[Fact]
		public void A_new_account_plays_tutorials_2_and_3_from_the_menu_to_their_end()
		{
			AsNewAccount("8", () =>
			{
				string key = PlayerPrefs.GetString("DRADEVO_USERKEY");
				Click("step1/step1_action/btn_challenge");
				var account = GameServer.Store.Current.Find(GameGlobal.Instance()._account_Seq);
				Click("Tutorial_Tooltip(Clone)/Tap");
				EndStep(account, 1);
				Click("Tutorial_Tooltip(Clone)/Tap");
				var main = Object.FindObjectOfType<ingame_main>();
				var manager = Object.FindObjectOfType<PlayTutorialManager>();
				// the guide's tooltip is gone: the tutorial waits for a touch on a card of the hand
				Assert.True(Harness.RunUntil(() => manager.CurTutorialPhase._endTriggerList[0].type == PLAYTUTORIAL_END_TRIGGER_TYPE.SKILL_CARD_CLICK, 20));
				Click("Skill_Card(Clone)");
				Click("Skill_Card(Clone)/btn_use");
				Assert.True(Harness.RunUntil(() => !main.SkillHud.CurMySkills().Contains(2), 10), "the card was not used");
				EndStep(account, 2);
				Click("Tutorial_Tooltip(Clone)/Tap");
				Click("betting_button_icon_x4");
				Click("betting_button_on");
				main = Object.FindObjectOfType<ingame_main>();
				Assert.True(Harness.RunUntil(() => main.GetBlockBuff(13).GetBuffByType(BUFF_TYPE.BFT_BETTING_TYPE_2) != null, 10), "no bet on city 13");
				EndStep(account, 3);
				OwnsRewards();
				Click("TUTORIAL_POPUP_RESULT_CHARACTER(Clone)/btn_exit");
				Assert.True(Harness.RunUntil(() => Commands.FindObject("Nickname_Input_Popup/Anchor/moveObj/btn_ok") != null, 60), "no nickname popup");
				NameInLobby(account);
				LogInAs(key);
				Assert.True(Harness.RunUntil(Harness.InLobby, 60));
				OwnsRewards();
			});
		}

		/// <summary>The steps' rewards, as their popups showed them: character 7 (the end of step 3) and the nine skill cards, beside the 11 a new account has.</summary>
		static void OwnsRewards()
		{
			var inventory = GameGlobal.Instance().Inventory;
			Assert.True(Harness.RunUntil(() => inventory.GetCharacter(7) != null && inventory._skillCardList.Count == 20, 10), "the rewards are not owned");
			foreach (int id in new[] { 139, 25, 58, 49, 73, 43, 33, 77 })
				Assert.Contains(inventory._skillCardList, c => c.iteminfo_skill_ID == id);
		}

		/// <summary>The lobby after a game (here the tutorial's) offers a new account below the rookie class's joy the free charge: it
		/// brings the table's joy, which the lobby shows; below that joy again (the console's cheat), after a relogin, the class
		/// screen's offer tells the wait and has no charge until the table's wait is over.</summary>
		[Fact]
		public void A_new_account_below_the_rookie_joy_takes_the_free_charge_once_until_its_wait_is_over()
		{
			AsNewAccount("9", () =>
			{
				string key = PlayerPrefs.GetString("DRADEVO_USERKEY");
				Harness.LeaveNewAccountTutorial();
				var g = GameGlobal.Instance();
				Harness.SettleLobbyPopups("btn_charge");
				Assert.True(Harness.RunUntil(() => g.WalletInfo.joy_value > 0, 10), "no free charge");
				var account = GameServer.Store.Current.Find(g._account_Seq);
				long joy = DataManager.instance._freeChargeInfo.chargeItemValue;
				Assert.True(Harness.RunUntil(() => Commands.FindObject("joy/lb_joy")?.GetComponent<UILabel>().text == joy.ToString(), 5), "the lobby shows no joy");
				Assert.Equal(joy, account.Joy);
				OptionsTests.Console("/ joy -" + joy);
				Assert.True(Harness.RunUntil(() => account.Joy == 0 && g.WalletInfo.joy_value == 0, 10));
				LogInAs(key);
				Click("btn_champion");
				Assert.True(Harness.RunUntil(() => Commands.Run("click Grid/rookie") == 0 && Commands.FindObject("Free_Joy_Popup/lb_desc") != null, 10), "no free charge popup");
				Assert.Null(Commands.FindObject("Free_Joy_Popup/btn_charge"));
				Assert.Equal(account.FreeChargeTime, g.userChargeInfo.limitchargetime_free);
				Click("Free_Joy_Popup/btn_close");
			});
		}

		/// <summary>A tutorial step's result: a touch ends it (completed on the server), its reward's cards are shown and closed,
		/// and the menu offers the next step (after step 3: the character).</summary>
		static void EndStep(GameServer.Account account, int step)
		{
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>()?.GetComponent<UIEventTrigger>() != null, 60), "no result of step " + step);
			Assert.True(Harness.RunUntil(() => Commands.Run("click INGAME_RESULT_FREE_WIN(Clone)") >= 0 && Commands.FindObject("step" + step + "/step" + step + "_action/btn_reward") != null, 30));
			Assert.True(Harness.RunUntil(() => account.TutorialStates[0] == (1L << step) - 1, 10), "step " + step + " not completed");
			Click("step" + step + "/step" + step + "_action/btn_reward");
			Click("TUTORIAL_Skillcard_Gacha(Clone)/back_board/btn_close");
			if (step < 3)
				Click("step" + (step + 1) + "/step" + (step + 1) + "_action/btn_challenge");
		}

		/// <summary>The close button of the tutorial's menu and its exit button (used above) are there unless the AB test
		/// "tutorial_hide_exit_btn" holds a new account (no nickname) in the tutorial.</summary>
		[Fact]
		public void An_AB_test_holds_a_new_account_in_the_tutorial_without_its_close_and_exit_buttons()
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			byte[] nick = g.OwnerInfo.nickName;
			DataManager.instance._abTestMissions["tutorial_hide_exit_btn"] = new ABTest.Mission { missionId = "tutorial_hide_exit_btn" };
			try
			{
				g.OwnerInfo.nickName = new byte[nick.Length];
				g.PlayTutorialInGame(-1);
				Assert.True(Harness.RunUntil(() => Commands.FindObject("step1/step1_action/btn_challenge") != null, 60), "no tutorial menu");
				Assert.Null(Commands.FindObject("TUTORIAL_MENU(Clone)/btn_close"));
				Assert.Null(Commands.FindObject("INGAME_TUTORIAL_BTN_EXIT(Clone)"));
			}
			finally
			{
				DataManager.instance._abTestMissions.Remove("tutorial_hide_exit_btn");
				g.OwnerInfo.nickName = nick;
				g.isIngameTutorial = false;
				g.OutMatchRoom();
				g.ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
				Assert.True(Harness.RunUntil(Harness.InLobby, 60));
			}
		}
	}
}
