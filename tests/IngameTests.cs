using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game scene on the client's own dummy_server: a test play game to its end, and the rules it rests on.</summary>
	[Collection("Player")]
	public class IngameTests
	{
		/// <summary>The logged-in owner, who plays test play as himself (his opponent is the next account seq).</summary>
		static long Owner { get { return GameGlobal.Instance().OwnerInfo.accountSeq; } }

		static void EndTestPlay()
		{
			if (!Harness.InLobby())
				GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60));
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
			Player.Host.TestPlay = true;
			g.MyInfoSetting();
			var deck = g.Users[0]._userSkillDeck;
			// the hand (the deck's first three) holds card 2 (a buff of its user) once: a new account's deck 0 is cards 1..9,
			// which the skill card test of the inventory changes
			new long[] { 2, 3, 4 }.CopyTo(deck.iteminfo_skill_ID_list[deck.index], 0);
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
			long owner = Owner;
			try
			{
			// dummy_server starts as the game server does (GC_APPLY_START_ITEM): the HUDs count up the start money
			var money = Main.GetPlayInfo(owner).HUD.GetComponentsInChildren<UILabel>(true);
			Assert.Contains(money, l => l.name == "txt_money" && l.text != "0");
			// a touch on the opponent's HUD opens his info: his dice (3) by its name, his abilities as plain texts
			Player.Commands.Click(Main.GetPlayInfo(owner + 1).HUD.transform.Find("main/bg_moneyinfo").gameObject);
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("INGAME_POPUP_PLAYER_INFO(Clone)/btn_add_friends") != null, 5), "no player info");
			var info = Player.Commands.FindObject("INGAME_POPUP_PLAYER_INFO(Clone)").GetComponentsInChildren<UILabel>();
			Assert.Contains(info, l => l.text == StringManager.Instance().GetString("dice_name_3"));
			Assert.DoesNotContain(info, l => l.processedText.Contains("["));
			Input.PressKey(KeyCode.Escape);
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("INGAME_POPUP_PLAYER_INFO(Clone)/btn_add_friends") == null, 5), "the info stays");
			Assert.True(PlayTurn());		// player 1 throws 3 and 4 and takes the free city 7
			Assert.Equal(Owner, Main.GetBlock(7).Owner);
			Assert.True(PlayTurn());		// player 2 lands there and pays the toll
			Assert.True(Main.GetPlayers()[Owner + 1].PlayMoney < 300000);
			for (int i = 0; i < 60 && Object.FindObjectOfType<popup_result>() == null; i++)
				PlayTurn();
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>() != null && Object.FindObjectOfType<popup_result>().GetComponent<UIEventTrigger>() != null, 30), "no result popup");
			Assert.True(Main.GetPlayers()[Owner + 1].Bankruptcy);	// the game ended when player 2 could not pay a toll
			Input.PressKey(KeyCode.Space);		// the game is over: a throw more ends nothing again
			Harness.RunUntil(() => false, 1);
			Assert.Single(Object.FindObjectsOfType<popup_result>());
			Player.Commands.Click(Object.FindObjectOfType<popup_result>().gameObject);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
			Assert.Equal(owner, GameGlobal.Instance()._account_Seq);	// the lobby's requests go out as the owner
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
				Assert.Equal(Owner, Main.GetBlock(7).Owner);
				Assert.Equal(3000000L, Main.GetPlayers()[Owner].PlayMoney);		// taking a free city costs nothing
				Assert.True(PlayTurn());
				Assert.True(Harness.RunUntil(() => Main.GetPlayers()[Owner + 1].PlayMoney < 3000000, 10));
				long toll = 3000000 - Main.GetPlayers()[Owner + 1].PlayMoney;
				Assert.True(Harness.RunUntil(() => Main.GetPlayers()[Owner].PlayMoney == 3000000 + toll, 10));
				Assert.False(Main.GetPlayers()[Owner + 1].Bankruptcy);
			}
			finally { EndTestPlay(); }
		}

		/// <summary>dummy_server's prison: a player who stops on it is held three turns, and at the owner's next turn he is asked how to break out.
		/// The prison's direction (its bars' and HUD's clips) plays through without an exception.</summary>
		[Fact]
		public void PrisonHoldsWhoStopsOnIt()
		{
			string thrown = null;
			System.Action<string, string, LogType> log = (text, stack, type) => { if (type == LogType.Exception && text.Contains("DirectionPrison")) thrown = text; };
			Application.logMessageReceived += log;
			StartTestPlay(3000000);
			try
			{
				var server = Object.FindObjectOfType<dummy_server>();
				server.diceNum1 = 4;
				server.diceNum2 = 5;
				Assert.True(PlayTurn());
				Assert.Equal(9, Main.GetPlayers()[Owner].CurrentBlockId());
				Assert.Equal(3, Main.GetPlayers()[Owner].PrisonRemainedCount());
				Assert.True(PlayTurn());
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_jail_break>() != null, 10), "no jail break popup");
				Assert.Null(thrown);
			}
			finally { Application.logMessageReceived -= log; EndTestPlay(); }
		}

		/// <summary>A game against the computer: the room settings' AI button (shown in developing mode, the debug console's "developing 1")
		/// asks the server for a single match, which seats the owner and a computer player and sends the owner to the game scene, played online
		/// through the server. The owner throws his dice each turn by pulling the slingshot from its grip to its end point (the host's drag),
		/// long before the turn's time-out would throw them.</summary>
		[Fact]
		public void SingleMatchSeatsTheOwnerAndTheComputer()
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			long owner = Owner;
			GameGlobal.IsDeveloping = true;
			try
			{
				StartSingleMatch();
				Assert.True(Harness.RunUntil(() => Main != null && Main._turnControl != null && Main._turnControl.CurrentTurnUserId() > 0, 60), "the game did not start");
				var game = Store.Current.Games[owner];
				Account[] seats = game.Room.Slots;
				Assert.Equal(owner, seats[0].AccountSeq);
				Assert.True(seats[1].AccountSeq < 0 && seats.Length == 2 && g.Users.Count == 2);
				for (int turn = 0; turn < 2; turn++)
				{
					Assert.True(Harness.RunUntil(() => Main.IsOwnerTurn() && Player.Commands.FindObject("slingshot_rollbutton/StartPoint") != null, 30), "the slingshot is not shown");
					int steps = game.Steps[0];
					float shown = Time.time;
					Player.Commands.Run("drag slingshot_rollbutton/StartPoint 1223 56 20");
					Assert.True(Harness.RunUntil(() => game.Steps[0] > steps, 10), "the dice were not thrown");
					Assert.True(Time.time - shown < 3f);
					Assert.True(Harness.RunUntil(() => !Main.IsOwnerTurn(), 30), "the turn did not go to the computer");
				}
			}
			finally
			{
				GameGlobal.IsDeveloping = false;
				Store.Current.Games.Remove(owner);
				EndTestPlay();
			}
		}

		/// <summary>The room settings of a free game on the normal map (the class screen's practice), whose AI button starts a single match.</summary>
		static void StartSingleMatch()
		{
			GameGlobal.Instance().SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE);
			PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SETTINGS, arg = new Setting_Popup.ARG { _IsFree = true } });
			Assert.True(Harness.RunUntil(() => GUIManager.Instance.GetPopupRoot<Setting_Popup>() != null && GUIManager.Instance.GetPopupRoot<Setting_Popup>()._Step0.IsTouchEnabled(), 10));
			Player.Commands.Run("click step0_map/btn_original");
			Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("step1_free/btn_AI") != null, 10), "no AI button");
			Player.Commands.Run("click step1_free/btn_AI");
		}

		/// <summary>A game against the computer on the server stand-in, played to its end by auto play (the client turns it on at its second
		/// timed-out turn; the server then plays the owner's turns), after the owner used a card aimed at the computer (shown back by the server):
		/// the result shows the exp and gold of the game's reward row, the server keeps
		/// them, and the exp that crosses a level (the console's "/ exp" brought the owner just below it) brings the lobby's level-up popup.</summary>
		[Fact]
		public void AGameAgainstTheComputerEndsByAutoPlayWithItsReward()
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			long owner = Owner;
			Account kept = Store.Current.Find(owner);
			int level = g.GetMyLevel();
			long below = DataManager.instance.UserLevelToExp(level + 1) - 1, gold = kept.Gold;
			OptionsTests.Console("/ exp " + (below - g.OwnerInfo.exp));
			Assert.True(Harness.RunUntil(() => g.OwnerInfo.exp == below, 10), "the console's exp did not come");
			Player.Commands.Run("click ConsoleWindow/TitleField/BtnExit");
			GameGlobal.IsDeveloping = true;
			try
			{
				StartSingleMatch();
				Assert.True(Harness.RunUntil(() => Main != null && Main._turnControl != null && Main.IsOwnerTurn() && !Main.IsPausedTurn, 60), "the game did not start");
				Store.Current.Games[owner].Cycles = 1;
				// card 1 of the hand (an instant move) aims at an enemy: the computer's HUD is picked (its account id is negative)
				var card = System.Array.Find(Object.FindObjectsOfType<UIMessageSkillCard>(), x => x.SkillID == 1);
				Player.Commands.Click(card.gameObject);
				GameObject use = card.transform.Find("btn_use").gameObject;
				Assert.True(Harness.RunUntil(() => use.activeInHierarchy, 5), "no use button");
				Player.Commands.Click(use);
				long computer = Store.Current.Games[owner].Room.Slots[1].AccountSeq;
				Assert.True(Harness.RunUntil(() => Main.SkillHud.SkillPickPhase == SkillCardHud.SKILL_PICK_PHASE.CHAR_PICK, 5), "no target pick");
				Player.Commands.Click(Main.GetPlayInfo(computer).HUD.transform.Find("main/bg_moneyinfo").gameObject);
				Assert.True(Harness.RunUntil(() => !Main.SkillHud.CurMySkills().Contains(1), 10), "the card aimed at the computer was not used");
				Main.OnAutoPlay(true);
				// the server throws for the owner at once (his own turn's time-out would come after 30 s)
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>() != null, 20), "no result");
				System.Func<string, string> label = name => System.Array.Find(Object.FindObjectOfType<popup_result>().GetComponentsInChildren<UILabel>(true), l => l.name == name)?.text;
				Assert.True(Harness.RunUntil(() => label("text_EXP") == "EXP +" + (kept.Exp - below), 30), "no exp shown");
				Assert.Equal("Gold +" + (kept.Gold - gold), label("text_gold"));
				Assert.True(kept.Exp - below > 0 && kept.Gold > gold && g.levelUp == level + 1);
				var result = Object.FindObjectOfType<popup_result>();
				Assert.True(Harness.RunUntil(() => result.GetComponent<UIEventTrigger>() != null, 30), "the result takes no touch");
				Player.Commands.Click(result.gameObject);
				Assert.True(Harness.RunUntil(() => Player.Commands.FindObject("User_Levelup_Popup/btn_ok") != null, 60), "no level-up popup in the lobby");
				Assert.Equal(kept.Exp, g.OwnerInfo.exp);
				Player.Commands.Run("click User_Levelup_Popup/btn_ok");
			}
			finally
			{
				GameGlobal.IsDeveloping = false;
				Store.Current.Games.Remove(owner);
				EndTestPlay();
			}
		}

		/// <summary>Three players of the protocol in a game: a chat line reaches all, a shared status the others, a skill card used on the
		/// turn is shown to all; a player whose connection closes is out (the others are told, the turn wait goes on without him and his
		/// turns are passed over); auto play throws for its player.</summary>
		[Fact]
		public void InAGamePlayersTalkUseCardsAndLeave()
		{
			Harness.EnterLobby();
			var c = new[] { new ProtocolClient(), new ProtocolClient(), new ProtocolClient() };
			try
			{
				const int FREE_3 = (int)Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3;
				foreach (var p in c)
					p.Send(new PacketWriter(RoomGame.CG_AUTO_MATCH).Int(FREE_3).Int(1).Zeros(12 + 24 + 8));
				foreach (var p in c)
					Assert.NotNull(p.WaitFor(RoomGame.GC_GAME_START));
				foreach (int packet in new[] { IngameGame.CG_LOADING_SUCCESS, IngameGame.CG_READY_OK })
					foreach (var p in c)
						p.Send(new PacketWriter(packet));
				Account[] seats = Store.Current.Games[c[0].Account.AccountSeq].Room.Slots;
				var first = System.Array.Find(c, p => p.Account == seats[0]);
				var others = System.Array.FindAll(c, p => p != first);
				foreach (var p in c)
					Assert.Equal(first.Account.AccountSeq, GivenTo(p));

				others[0].Send(new PacketWriter(IngameGame.CG_INGAME_CHAT).Text("hello", 129));
				others[0].Send(new PacketWriter(IngameGame.CG_SHARED_STATUS).Text("status", 65));
				foreach (var p in c)	// the sender's client shows his own line from the server's answer
				{
					PacketReader chat = p.WaitFor(IngameGame.GC_INGAME_CHAT);
					Assert.Equal(others[0].Account.AccountSeq, chat.Long());
					Assert.Equal("hello", System.Text.Encoding.UTF8.GetString(chat.Bytes(5)));
				}
				foreach (var p in new[] { first, others[1] })
					Assert.NotNull(p.WaitFor(IngameGame.GC_SHARED_STATUS));

				first.Send(new PacketWriter(IngameGame.CG_USE_SKILLCARD).Int(0).Int(2).Int(-1).Long(-1));
				foreach (var p in c)
				{
					PacketReader used = p.WaitFor(IngameGame.GC_USE_SKILLCARD);
					Assert.Equal(first.Account.AccountSeq, used.Long());
					Assert.Equal(0, used.Int());		// RC_SUCCESS
					Assert.Equal(2, used.Int());
				}

				others[1].Dispose();
				foreach (var p in new[] { first, others[0] })
				{
					PacketReader exit = p.WaitFor(IngameGame.GC_EXIT_PLAY);
					exit.Long();
					Assert.Equal(others[1].Account.AccountSeq, exit.Long());
				}
				first.Send(new PacketWriter(IngameGame.CG_AUTO_PLAY).Int(30).Bool(true).Bool(false));
				Assert.NotNull(first.WaitFor(IngameGame.GC_AUTO_PLAY));
				foreach (var p in new[] { first, others[0] })
				{
					Assert.NotNull(p.WaitFor(IngameGame.GC_TURN_END));		// the server threw for the auto player
					p.Send(new PacketWriter(IngameGame.CG_FINISH_TURN));
				}
				Assert.Equal(others[0].Account.AccountSeq, GivenTo(first));
				others[0].Send(new PacketWriter(IngameGame.CG_THROW_DICE).Zeros(4));
				foreach (var p in new[] { first, others[0] })
				{
					Assert.NotNull(p.WaitFor(IngameGame.GC_TURN_END));
					p.Send(new PacketWriter(IngameGame.CG_FINISH_TURN));
				}
				Assert.Equal(first.Account.AccountSeq, GivenTo(first));		// the slot of the player who left is passed over
			}
			finally
			{
				foreach (var p in c)
					p.Dispose();
			}
		}

		/// <summary>The player a protocol client's next GC_GIVE_TURN gives the turn to.</summary>
		static long GivenTo(ProtocolClient c)
		{
			PacketReader turn = c.WaitFor(IngameGame.GC_GIVE_TURN);
			turn.Long();
			return turn.Long();
		}

		/// <summary>An online game of the owner's room with two players of the protocol: the server gives the owner the first turn, rolls the
		/// dice he throws (the client throws them when his turn's time runs out) and moves him where it keeps him; once every player finished the
		/// turn the next one plays, and after the last round the game ends with the result. The owner's emoticon reaches the others.</summary>
		[Fact]
		public void OnlineTurnsArePlayedThroughTheServer()
		{
			Harness.EnterLobby();
			long owner = GameGlobal.Instance()._account_Seq;
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			var others = new[] { second, third };
			try
			{
				RoomTests.FillRoom(second, third);
				Assert.True(Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME, 30), "the full room did not start");
				foreach (var c in others)
					c.Send(new PacketWriter(IngameGame.CG_LOADING_SUCCESS));
				foreach (var c in others)
					Assert.NotNull(c.WaitFor(IngameGame.GC_APPLY_START_ITEM, 60));	// the owner's client loaded the board too
				foreach (var c in others)
					c.Send(new PacketWriter(IngameGame.CG_READY_OK));
				foreach (var c in others)
					Assert.Equal(owner, GivenTo(c));
				Assert.True(Harness.RunUntil(() => Main.IsOwnerTurn() && !Main.IsPausedTurn, 30), "the owner did not get the first turn");
				Player.Commands.Run("click btn_emoticon");		// the owner's emoticon reaches the others
				Player.Commands.Run("click emo_btn_1");
				foreach (var c in others)
				{
					PacketReader emoticon = c.WaitFor(IngameGame.GC_EMOTICON);
					Assert.Equal(owner, emoticon.Long());
					Assert.Equal(1, emoticon.Int());
				}

				var game = Store.Current.Games[owner];
				foreach (var c in others)
					Assert.NotNull(c.WaitFor(IngameGame.GC_TURN_END));
				Assert.True(Harness.RunUntil(() => Main.GetPlayers()[owner].CurrentBlockId() == game.Positions[0], 30), "the owner did not move where the server keeps him");

				// the others finish the turn too: the second player's turn; the game's last round
				foreach (var c in others)
					c.Send(new PacketWriter(IngameGame.CG_FINISH_TURN));
				Assert.True(Harness.RunUntil(() => Main._turnControl.CurrentTurnUserId() == second.Account.AccountSeq, 30), "the turn did not go on");
				game.Cycles = 1;
				foreach (var player in others)
				{
					foreach (var c in others)
						Assert.Equal(player.Account.AccountSeq, GivenTo(c));
					player.Send(new PacketWriter(IngameGame.CG_THROW_DICE).Zeros(4));
					foreach (var c in others)
					{
						Assert.NotNull(c.WaitFor(IngameGame.GC_TURN_END));
						c.Send(new PacketWriter(IngameGame.CG_FINISH_TURN));
					}
				}
				Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<popup_result>() != null, 60), "no result");
				Assert.False(Store.Current.Games.ContainsKey(owner));
			}
			finally
			{
				GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
				Assert.True(Harness.RunUntil(Harness.InLobby, 60));
			}
		}

		/// <summary>In an online game a touch on another player's HUD opens his info (it stays open past the touch), whose friend button
		/// sends him a friend request that reaches the server.</summary>
		[Fact]
		public void A_touch_on_a_players_HUD_opens_his_info_whose_friend_request_reaches_the_server()
		{
			Harness.EnterLobby();
			long owner = GameGlobal.Instance()._account_Seq;
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			try
			{
				RoomTests.FillRoom(second, third);
				Assert.True(Harness.RunUntil(() => Main != null && Main.Characters.ContainsKey(second.Account.AccountSeq)
					&& Main.Characters[second.Account.AccountSeq].GetComponent<GamePlayer>().HUD != null, 60), "no HUD of the second player");
				var hud = Main.Characters[second.Account.AccountSeq].GetComponent<GamePlayer>().HUD;
				Player.Commands.Click(hud.transform.Find("main/bg_moneyinfo").gameObject);
				Harness.Frames(5);
				Assert.NotNull(Player.Commands.FindObject("INGAME_POPUP_PLAYER_INFO(Clone)/btn_add_friends"));
				Player.Commands.Run("click INGAME_POPUP_PLAYER_INFO(Clone)/btn_add_friends");
				Assert.True(Harness.RunUntil(() => Store.Current.Social.FriendRequests(second.Account.AccountSeq).Exists(a => a.AccountSeq == owner), 10),
					"no friend request reached the server");
			}
			finally
			{
				Harness.BackToLobby();
			}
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
				// the tutorial's start fills the HUDs' money (its FILL_PLAY_MONEY guide, with the first tooltip)
				string money = StringManager.Instance().GetStringFromMoney(Main.GetPlayers()[g.OwnerInfo.accountSeq].PlayMoney, true);
				Assert.True(Harness.RunUntil(() => System.Array.Exists(Main.GetPlayInfo(g.OwnerInfo.accountSeq).HUD.GetComponentsInChildren<UILabel>(true), l => l.name == "txt_money" && l.text == money), 5), "no money on the HUD");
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
