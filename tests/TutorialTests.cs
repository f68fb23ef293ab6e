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
			Click("btn_setting");
			Click("Option_Popup/option/login/btn_logout");
			Click("Logout_Popup/btn_ok");
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<GUIlogin>() != null, 30));
			PlayerPrefs.SetString("DRADEVO_USERKEY", userKey);
			Click("TouchScreen");
			Click("btn_GuestLogin");
		}

		[Fact]
		public void A_new_account_plays_the_tutorial_to_its_end_then_names_itself_in_the_lobby()
		{
			Harness.EnterLobby();
			string owner = PlayerPrefs.GetString("DRADEVO_USERKEY");
			LogInAs("7" + System.Environment.TickCount64 % 100000000);
			try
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
				Commands.Run("type Nickname_Input_Popup/Anchor/moveObj/insert_nick/Input Tutee" + account.AccountSeq);
				Click("Nickname_Input_Popup/Anchor/moveObj/btn_ok");
				Assert.True(Harness.RunUntil(Harness.InLobby, 30), "the lobby did not come up");
				Assert.Equal("Tutee" + account.AccountSeq, account.NickName);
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
