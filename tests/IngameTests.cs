using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game scene on the client's own dummy_server: a test play game to its end, and the rules it rests on.</summary>
	[Collection("Player")]
	public class IngameTests
	{
		static (long, string, int) s_owner;

		/// <summary>Test play plays as account 1 (dummy_server.InitTestOwner): the logged-in owner comes back for the other tests.</summary>
		static void EndTestPlay()
		{
			RestoreOwner();
			var g = GameGlobal.Instance();
			if (!Harness.InLobby())
				g.ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60));
		}

		/// <summary>Before the lobby comes back: its requests go out as the logged-in owner, not as test play's account 1.</summary>
		static void RestoreOwner()
		{
			var g = GameGlobal.Instance();
			g.OwnerInfo.accountSeq = g._account_Seq = s_owner.Item1;
			g._ip = s_owner.Item2;
			g._port = s_owner.Item3;
		}

		static bool Touch(Component c)
		{
			if (c != null)
				Player.Commands.Click(c.gameObject);
			return true;
		}

		static ingame_main Main { get { return Object.FindObjectOfType<ingame_main>(); } }

		/// <summary>Test play (the scene's UseDummyServer ticked) in a room of the owner and one other player, as a room seats them.</summary>
		static void StartTestPlay(long money)
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			s_owner = (g.OwnerInfo.accountSeq, g._ip, g._port);
			Player.Host.TestPlay = true;
			g.MyInfoSetting();
			var deck = g.Users[0]._userSkillDeck;
			deck.iteminfo_skill_ID_list[deck.index][0] = 2;		// the hand holds card 2 (a buff of its user)
			g.Users.Add(new GameUser());
			foreach (var u in g.Users)
				u._playInfo._playMoney = money;
			g.ChangeScene(GameGlobal.SCENE.SCENE_GAME);
			Assert.True(Harness.RunUntil(() => Main != null && Main._turnControl != null && Main._turnControl.CurrentTurnUserId() > 0, 60), "the test game did not start");
			Player.Host.TestPlay = false;
		}

		/// <summary>One turn: the dice key of test play, then the game plays the turn until the next player's turn (or the end).</summary>
		static bool PlayTurn()
		{
			long turn = Main._turnControl.CurrentTurnUserId();
			Input.PressKey(KeyCode.Space);
			bool next = Harness.RunUntil(() => Main._turnControl.CurrentTurnUserId() != turn || Object.FindObjectOfType<popup_result>() != null, 30);
			Harness.RunUntil(() => false, 0.2);
			return next;
		}

		[Fact]
		public void TestPlayGoesFromDiceToResult()
		{
			StartTestPlay(300000);
			try
			{
			Assert.True(PlayTurn());		// player 1 throws 3 and 4 and takes the free city 7
			Assert.Equal(1L, Main.GetBlock(7).Owner);
			Assert.True(PlayTurn());		// player 2 lands there and pays the toll
			Assert.True(Main.GetPlayers()[2].PlayMoney < 300000);
			for (int i = 0; i < 60 && Object.FindObjectOfType<popup_result>() == null; i++)
				PlayTurn();
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>() != null && Object.FindObjectOfType<popup_result>().GetComponent<UIEventTrigger>() != null, 30), "no result popup");
			Assert.True(Main.GetPlayers()[2].Bankruptcy);	// the game ended when player 2 could not pay a toll
			RestoreOwner();
			Player.Commands.Click(Object.FindObjectOfType<popup_result>().gameObject);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
			}
			finally { EndTestPlay(); }
		}

		/// <summary>A skill card of the hand at the start of the owner's turn: a touch shows it with its use button; its use (a buff of the
		/// owner, on dummy_server) takes it from the hand and the slingshot comes back for the dice.</summary>
		[Fact]
		public void SkillCardIsUsedFromTheHand()
		{
			StartTestPlay(3000000);
			try
			{
				Assert.True(Harness.RunUntil(() => Main.IsOwnerTurn() && !Main.IsPausedTurn, 10));
				var card = System.Array.Find(Object.FindObjectsOfType<UIMessageSkillCard>(), c => c.SkillID == 2);
				Player.Commands.Click(card.gameObject);
				GameObject use = card.transform.Find("btn_use").gameObject;
				Assert.True(Harness.RunUntil(() => use.activeInHierarchy, 5), "no use button");
				Player.Commands.Click(use);
				Assert.True(Harness.RunUntil(() => GameGlobal.Instance().Users[0]._playInfo._buffInfo[0]._buffType == (int)BUFF_TYPE.BFT_APPLY_TOLL_DECREASE, 5));
				Assert.True(Harness.RunUntil(() => Main.CurTurnPhase == ingame_main.TURN_PHASE.BEFORE_DICE_PHASE, 5));
				Assert.DoesNotContain(2, Main.SkillHud.CurMySkills());
				Assert.True(Main._diceControl._rollBtn.GetComponent<UISlingShotButton>().IsActive);
			}
			finally { EndTestPlay(); }
		}

		/// <summary>dummy_server's rules: a free city goes to the first player on it; the next one there pays its toll to the owner.</summary>
		[Fact]
		public void TollGoesFromTheVisitorToTheOwner()
		{
			StartTestPlay(3000000);
			try
			{
				Assert.True(PlayTurn());
				Assert.Equal(1L, Main.GetBlock(7).Owner);
				Assert.Equal(3000000L, Main.GetPlayers()[1].PlayMoney);		// taking a free city costs nothing
				Assert.True(PlayTurn());
				Assert.True(Harness.RunUntil(() => Main.GetPlayers()[2].PlayMoney < 3000000, 10));
				long toll = 3000000 - Main.GetPlayers()[2].PlayMoney;
				Assert.True(Harness.RunUntil(() => Main.GetPlayers()[1].PlayMoney == 3000000 + toll, 10));
				Assert.False(Main.GetPlayers()[2].Bankruptcy);
			}
			finally { EndTestPlay(); }
		}

		/// <summary>dummy_server's prison: a player who stops on it is held three turns, and at the owner's next turn he is asked how to break out.</summary>
		[Fact]
		public void PrisonHoldsWhoStopsOnIt()
		{
			StartTestPlay(3000000);
			try
			{
				var server = Object.FindObjectOfType<dummy_server>();
				server.diceNum1 = 4;
				server.diceNum2 = 5;
				Assert.True(PlayTurn());
				Assert.Equal(9, Main.GetPlayers()[1].CurrentBlockId());
				Assert.Equal(3, Main.GetPlayers()[1].PrisonRemainedCount());
				Assert.True(PlayTurn());
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_jail_break>() != null, 10), "no jail break popup");
			}
			finally { EndTestPlay(); }
		}

		/// <summary>The tutorial's exit button leaves it in the middle (after its two questions) for the lobby.</summary>
		[Fact]
		public void TutorialCanBeLeftByItsExitButton()
		{
			Harness.EnterLobby();
			GameGlobal.Instance().PlayTutorialInGame(-1);
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("step1/step1_action/btn_challenge") != null, 60), "no tutorial menu");
			Player.Commands.Run("click step1/step1_action/btn_challenge");
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("Tutorial_Tooltip(Clone)/Tap") != null, 30), "no tooltip");
			Player.Commands.Run("click INGAME_TUTORIAL_BTN_EXIT(Clone)/btn_exit");
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("TUTORIAL_POPUP_EXIT(Clone)/btn_ok") != null, 10), "no exit question");
			Player.Commands.Run("click TUTORIAL_POPUP_EXIT(Clone)/btn_ok");
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok") != null, 10), "no second exit question");
			Player.Commands.Run("click TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok");
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
			Assert.False(GameGlobal.Instance().isIngameTutorial);
		}

		/// <summary>The ingame tutorial of a new player (GameGlobal.PlayTutorialInGame(-1)): its menu's first step, a tooltip that waits
		/// for a touch, the tutorial's own dice (a block taken, a toll paid by the opponent), its result, the menu with the next step,
		/// and its close button back to the lobby.</summary>
		[Fact]
		public void TutorialRunsFromItsMenuToItsEnd()
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			try
			{
				g.PlayTutorialInGame(-1);
				Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("step1/step1_action/btn_challenge") != null, 60), "no tutorial menu");
				Player.Commands.Run("click step1/step1_action/btn_challenge");
				Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("Tutorial_Tooltip(Clone)/Tap") != null, 30), "no tooltip");
				var manager = Object.FindObjectOfType<PlayTutorialManager>();
				Harness.RunUntil(() => false, 2);
				Assert.Equal(0, manager.CurTutorialPhase.index);		// the tooltip holds the tutorial until a touch
				Player.Commands.Run("click Tap");
				Assert.True(Harness.RunUntil(() => Main.GetBlock(7).Owner == g.OwnerInfo.accountSeq, 30), "the owner did not take city 7");
				Assert.True(Harness.RunUntil(() => Main.GetPlayers()[g.OwnerInfo.accountSeq + 1].PlayMoney < 10000000, 30), "the opponent paid no toll");
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>() != null && Object.FindObjectOfType<popup_result>().GetComponent<UIEventTrigger>() != null, 60), "no tutorial result");
				// a touch on the result (once the screen takes touches again) brings the tutorial menu with the next step
				Assert.True(Harness.RunUntil(() => Touch(Object.FindObjectOfType<popup_result>()) && Player.Commands.FindObject("step2/step2_action/btn_challenge") != null, 30), "the menu does not offer the next step");
				// the menu's close button asks twice, then the tutorial is left for the lobby
				Player.Commands.Run("click TUTORIAL_MENU(Clone)/btn_close");
				Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("TUTORIAL_POPUP_EXIT(Clone)/btn_ok") != null, 10), "no exit question");
				Player.Commands.Run("click TUTORIAL_POPUP_EXIT(Clone)/btn_ok");
				Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok") != null, 10), "no second exit question");
				Player.Commands.Run("click TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok");
				Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
			}
			finally
			{
				if (!Harness.InLobby())
				{
					g.isIngameTutorial = false;
					g.OutMatchRoom();
					g.ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
					Assert.True(Harness.RunUntil(Harness.InLobby, 60));
				}
			}
		}
	}
}
