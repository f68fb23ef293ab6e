using System;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lobby's missions (the server's task missions: list, progress, reward, reset), the debug console,
	/// and the sound settings kept through PlayerPrefs.</summary>
	[Collection("Player")]
	public class OptionsTests
	{
		const int FlagMission = 100000001, FlagMission3 = 100000002;

		static MissionManager Missions { get { return GameGlobal.Instance()._missionManager; } }

		static bool Shown(string path)
		{
			return Commands.FindObject(path) != null;
		}

		/// <summary>The path of the mission popup's item that shows the mission.</summary>
		static string ItemOf(int seq)
		{
			Mission_Popup_Item item = null;
			Assert.True(Until(() => (item = Array.Find(UnityEngine.Object.FindObjectsOfType<Mission_Popup_Item>(),
				i => i.gameObject.activeInHierarchy && i._missionInfo != null && i._missionInfo.mission_seq == seq)) != null, 10));
			return Commands.PathOf(item.transform);
		}

		/// <summary>Runs frames until the condition holds, the player's finger on the screen (SystemManager logs an idle player out).</summary>
		static bool Until(Func<bool> condition, double seconds)
		{
			return Harness.RunUntil(() =>
			{
				if (condition())
					return true;
				Input.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
				return false;
			}, seconds);
		}

		/// <summary>A touch on the shown object, then the frames of its answer's animations.</summary>
		static void Click(string path)
		{
			Assert.True(Until(() => Shown(path), 10), path + " is not shown");
			Commands.Run("click " + path);
			Harness.Frames(10);
		}

		/// <summary>Sets another national flag through the lobby's flag popup (each setting counts for the flag missions).</summary>
		static void SetAnotherFlag()
		{
			Click("User_Info/national_flag");
			Assert.True(Until(() => Shown("National_Flag_Setting_Popup_Item_1"), 10));
			int flag = GameGlobal.Instance().OwnerInfo.nationalFlag;
			string item = Commands.FindObject("National_Flag_Setting_Popup_Item_0").GetComponent<ITEM_national_flag_setting>().FLAG_ID == flag
				? "National_Flag_Setting_Popup_Item_1" : "National_Flag_Setting_Popup_Item_0";
			Click(item);
			Click("National_Flag_Setting_Popup/btn_ok");
			Assert.True(Until(() => GameGlobal.Instance().OwnerInfo.nationalFlag != flag, 10));
		}

		/// <summary>The debug console, opened with the touch drawing of the screen's corners, runs the command typed in.</summary>
		internal static void Console(string command)
		{
			foreach (var corner in new[] { new Vector2(0, Screen.height), new Vector2(Screen.width, Screen.height), new Vector2(Screen.width, 0), Vector2.zero })
			{
				Input.Touch(corner);
				EngineLoop.Frame();
			}
			Assert.True(Until(() => Shown("UI_DebugConsole/AnchorCenter/ConsoleWindow/InputField"), 5));
			Commands.Run("type UI_DebugConsole/AnchorCenter/ConsoleWindow/InputField " + command);
		}

		static void BackToLobby()
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Harness.Frames(30);
			Assert.True(Until(Harness.InLobby, 60));
		}

		[Fact]
		public void A_done_mission_gives_its_reward_once()
		{
			Harness.EnterLobby();
			Assert.NotNull(Missions.GetTaskAB(FlagMission));
			long dust = GameGlobal.Instance().WalletInfo.dust_value;

			SetAnotherFlag();
			Assert.True(Until(() => Missions.GetTaskAB(FlagMission).state == (int)MissionState.In_Progress_Success, 10));
			Click("btn_mission");
			string item = ItemOf(FlagMission);
			var info = Commands.FindObject(item).GetComponent<Mission_Popup_Item>()._missionInfo;
			Click(item + "/btn_reward");
			Assert.True(Until(() => Shown("Mission_Achievements_Reward_Popup/lblDesc")
				&& Commands.FindObject("Mission_Achievements_Reward_Popup/lblDesc").GetComponent<UILabel>().text == "Set your national flag 1 time(s)", 10));
			Assert.True(Until(() => GameGlobal.Instance().WalletInfo.dust_value == dust + 500, 10));
			Assert.Null(Missions.GetTaskAB(FlagMission));
			Click("Mission_Achievements_Reward_Popup/btn_confirm");

			// taken twice: the server refuses, the wallet stays and the popup takes input again
			Commands.FindObject("Mission_Popup").GetComponent<Mission_Popup>().TryMissionReward(info);
			Assert.False(UICamera.isEnableInput);
			Assert.True(Until(() => UICamera.isEnableInput, 10));
			Assert.Equal(dust + 500, GameGlobal.Instance().WalletInfo.dust_value);
			Click("Mission_Popup/Anchor/btn_close");
		}

		[Fact]
		public void A_failed_mission_given_up_starts_again_from_the_console_tick()
		{
			Harness.EnterLobby();
			SetAnotherFlag();
			Assert.True(Until(() => Missions.GetTaskAB(FlagMission3).cval > 0, 10));

			Console("reducemissiontick " + FlagMission3);
			Assert.Contains("remained 10 seconds", Commands.FindObject("ConsoleWindow/ContentsField/lblContents").GetComponent<UILabel>().text);
			Click("ConsoleWindow/TitleField/BtnExit");

			// the popup sees the time run out and offers to give the mission up; the server starts it again
			Click("btn_mission");
			Assert.True(Until(() => Missions.GetTaskAB(FlagMission3).state == (int)MissionState.Complete_Failed, 15));
			Click(ItemOf(FlagMission3) + "/btn_quit");
			Assert.True(Until(() => Shown("Mission_Reset_Popup"), 10));
			Assert.True(Until(() => Missions.GetTaskAB(FlagMission3) != null && Missions.GetTaskAB(FlagMission3).state == (int)Define.USER_MISSION_STATE.USER_MISSION_STATE_ACTIVE, 10));
			Assert.Equal(0, Missions.GetTaskAB(FlagMission3).cval);
			Assert.True(Missions.GetTaskAB(FlagMission3).expire_time > TimeManager.GetCurrntUTCTime() + 24 * 60 * 60);
			Assert.True(Until(() => !Shown("Mission_Reset_Popup"), 10));
			Click("Mission_Popup/Anchor/btn_close");
		}

		/// <summary>From the login scene, the guest login again back to the lobby.</summary>
		internal static void LogInAgain()
		{
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 30));
			Click("TouchScreen");
			// without the automatic login the guest login button is there to touch
			if (Until(() => Shown("btn_GuestLogin") || Harness.InLobby(), 10) && Shown("btn_GuestLogin"))
				Click("btn_GuestLogin");
			Assert.True(Until(Harness.InLobby, 60), "the lobby did not come back");
		}

		/// <summary>The console's showappreview opens the app review popup (as the lobby does after a won game): its review button
		/// sends the review, which the server keeps in the account's privileges (the lobby's check), also after a relogin.</summary>
		[Fact]
		public void The_app_review_popup_sends_the_review_which_the_account_keeps()
		{
			Harness.EnterLobby();
			Console("showappreview 1");
			Click("ConsoleWindow/TitleField/BtnExit");
			Assert.Equal("Enjoying the game? Please leave us a review in the store.", Commands.FindObject("App_Review_Popup/lb_desc").GetComponent<UILabel>().text);
			Click("App_Review_Popup/btn_review");
			Assert.True(Until(() => GameGlobal.Instance().privileageInfo.app_review && !Shown("App_Review_Popup"), 10), "the review is not kept");
			Assert.True(Store.Current.Find(GameGlobal.Instance()._account_Seq).AppReview);
			Harness.LogOut();
			LogInAgain();
			Assert.True(GameGlobal.Instance().privileageInfo.app_review);
		}

		[Fact]
		public void The_ranking_popup_shows_the_servers_rank_and_the_reward_table()
		{
			Harness.EnterLobby();
			Click("btn_community");
			Click("Community_Popup/btn_ranking");
			string nick = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
			Assert.True(Until(() => Shown("Ranking_Popup/my_info/lb_nickname") && Singleton<FriendManager>.instance._RankInfoAccrueJoy._received, 10));
			Assert.Equal(nick, Commands.FindObject("Ranking_Popup/my_info/lb_nickname").GetComponent<UILabel>().text);
			Click("Ranking_Popup/btn_reward_view");
			Assert.True(Until(() => Shown("Ranking_Reward_Popup/reward_list/lb_reward"), 10));
			Assert.Equal("100", Commands.FindObject("Ranking_Reward_Popup/reward_list/lb_reward").GetComponent<UILabel>().text);
			Click("Ranking_Reward_Popup/btn_close");
			Click("Ranking_Popup/btn_close");
			Click("Community_Popup/btn_close");
		}

		[Fact]
		public void Logout_goes_back_to_the_login_scene_without_the_automatic_login()
		{
			Harness.EnterLobby();
			Click("btn_setting");
			Click("Option_Popup/option/login/btn_logout");
			Click("Logout_Popup/btn_ok");
			Assert.True(Until(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOGIN, 10));
			Assert.False(PlayerPrefs.HasKey(PlayerPrefsKey.LOGIN_AUTO));
			LogInAgain();
		}

		[Fact]
		public void A_language_change_is_kept_and_starts_again_from_the_login()
		{
			Harness.EnterLobby();
			var language = ResourceManager.LangType;
			Click("btn_setting");
			Click("Option_Popup/option/option_05/Button");
			Click("Option_Popup/POPUP_LANGUAGE/panel/Grid/btn_jp");
			Click("Option_Popup/POPUP_LANGUAGE/btn_ok");
			Assert.True(Until(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOGIN, 10));
			Assert.Equal(ResourceManager.LANGUAGE_TYPE.LT_JAPANESE, ResourceManager.LangType);
			Assert.Equal("jp", PlayerPrefs.GetString("LOCAL_LANGUAGE"));
			ResourceManager.LangType = language;
			LogInAgain();
		}

		[Fact]
		public void The_class_screen_lists_the_grade_tables_classes_and_goes_back()
		{
			Harness.EnterLobby();
			Click("btn_champion");
			var type = GameGlobal.Instance().GetPlayType(UIDefine.CLASS_UI_TYPE.ROOKIE);
			// on: the owner's joy lets him in; off: it is out of the class's limits (both show the entry price)
			string price = "Grid/rookie/" + (util.GetClassEnterType(type) == Define.CLASS_ENTER_TYPE.POSSIBLE ? "on" : "off") + "/limited_admission/lb_price";
			Assert.True(Until(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_CLASS && Shown(price), 10));
			Assert.Equal(StringManager.Instance().GetStringFromMoney(DataManager.instance.GetClassGradeInfo((int)type).limitJoyMin, true), Commands.FindObject(price).GetComponent<UILabel>().text);
			Click("title_title/btn_back");
			Assert.True(Until(Harness.InLobby, 30));
		}

		/// <summary>The classes' joy bands (Class_Grade_Info, rookie first): the owner's class is the highest whose minimum his joy
		/// reaches; below a band a class lacks joy, above it the joy is over; universe has no top; practice and free games take any joy.</summary>
		[Fact]
		public void Class_rules_a_class_follows_the_joy_within_its_rising_band()
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			long joy = g.WalletInfo.joy_value, previous = -1;
			try
			{
				g.WalletInfo.joy_value = 0;
				Assert.Equal(Define.CLASS_TYPE.ROOKIE, g.GetCurClassType());
				Assert.Equal(Define.CLASS_ENTER_TYPE.IMPOSSIBLE_LACK_JOY, util.GetClassEnterType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE));
				Assert.Equal(Define.CLASS_ENTER_TYPE.POSSIBLE, util.GetClassEnterType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE));
				Assert.Equal(Define.CLASS_ENTER_TYPE.POSSIBLE, util.GetClassEnterType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3));
				for (var ui = UIDefine.CLASS_UI_TYPE.ROOKIE; ui <= UIDefine.CLASS_UI_TYPE.UNIVERS; ui++)
				{
					var type = g.GetPlayType(ui);
					CLASS_GRADE_INFO info = DataManager.instance.GetClassGradeInfo((int)type);
					Assert.True(info.limitJoyMin > previous, ui + " does not rise");
					previous = info.limitJoyMin;
					g.WalletInfo.joy_value = info.limitJoyMin;
					Assert.Equal(g.GetClassType(ui), g.GetCurClassType());
					Assert.Equal(Define.CLASS_ENTER_TYPE.POSSIBLE, util.GetClassEnterType(type));
					bool open = ui == UIDefine.CLASS_UI_TYPE.UNIVERS;
					Assert.Equal(open, info.limitJoyMax == -1);
					g.WalletInfo.joy_value = open ? long.MaxValue / 2 : info.limitJoyMax + 1;
					Assert.Equal(open ? Define.CLASS_ENTER_TYPE.POSSIBLE : Define.CLASS_ENTER_TYPE.IMPOSSIBLE_OVER_JOY, util.GetClassEnterType(type));
				}
			}
			finally { g.WalletInfo.joy_value = joy; }
		}

		[Fact]
		public void The_lobby_tells_a_class_change_since_the_last_entry()
		{
			Harness.BuyJoyFor(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO);	// above the class the lobby last saw
			int current = (int)GameGlobal.Instance().GetCurClassType();
			PlayerPrefs.SetInt(PlayerPrefsKey.LAST_CLASS_ENTER_TYPE, current == 2 ? 3 : 2);
			BackToLobby();
			Assert.True(ShownPast("Class_Change_Notification_Popup/class_up/lb_class"));
			Assert.Equal(current, PlayerPrefs.GetInt(PlayerPrefsKey.LAST_CLASS_ENTER_TYPE));
			Click("Class_Change_Notification_Popup/btn_ok");
		}

		[Fact]
		public void The_opening_movie_plays_again_from_the_options_and_closes_at_its_end()
		{
			Harness.EnterLobby();
			PlayerPrefs.DeleteKey("MOVIE_OPENNING");
			Click("btn_setting");
			Click("Option_Popup/tab/tab2");
			Click("btn_opening");
			Assert.True(Until(() => PlayerPrefs.GetInt("MOVIE_OPENNING") == 1 && !Shown("Video_Top_Popup") && !Shown("Video_Popup"), 10));
			Click("Option_Popup/btn_close");
		}

		[Fact]
		public void The_music_setting_is_kept_across_a_restart_through_PlayerPrefs()
		{
			Harness.EnterLobby();
			bool muted = SoundManager.instance._MuteBGM;
			Click("btn_setting");
			Click("Option_Popup/option/option_01/checkbox");
			Assert.Equal(!muted, SoundManager.instance._MuteBGM);
			Click("Option_Popup/btn_close");

			// a restart: the preferences written at quit are read again by a new sound manager
			PlayerPrefs.Save();
			PlayerPrefs.Reload();
			var restarted = new GameObject("restarted").AddComponent<SoundManager>();
			Assert.Equal(!muted, restarted._MuteBGM);
			UnityEngine.Object.Destroy(restarted.gameObject);
		}
	
		static string Text(string path)
		{
			return Commands.FindObject(path).GetComponent<UILabel>().text;
		}

		/// <summary>The lobby's popups before the one waited for (today's buff, the last game's result) are touched away, as a player does.</summary>
		static bool ShownPast(string path)
		{
			return Until(() =>
			{
				foreach (var before in new[] { "Todaybuff_Popup/touch_box", "Disconnect_Result_Popup/btn_ok" })
					if (Shown(before))
						Commands.Run("click " + before);
				return Shown(path);
			}, 20);
		}

		/// <summary>From the class screen's winning streaks to a winning streaks game (two protocol clients join the match),
		/// left through the exit popup's OK (ingame_main.OnExit); back in the lobby.</summary>
		static void PlayAndLeaveAStreakGame()
		{
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			StartAStreakGame(second, third);
			int played = GameGlobal.Instance().gameRecordInfo.winningStreaksDailyLosingCount;
			UnityEngine.Object.FindObjectOfType<ingame_main>().OnExit();
			Assert.True(Until(() => GameGlobal.Instance().gameRecordInfo.winningStreaksDailyLosingCount == played + 1, 10));
			Assert.True(GameGlobal.Instance()._isWinningStreaksMode);
			BackToLobby();
		}

		static void StartAStreakGame(params ProtocolClient[] others)
		{
			Click("btn_champion");
			Click("Grid/winning_streaks");
			Click("WinningStreaks_Try_Popup/btn_ok");
			Click("Instance_Item_Buy_Popup/btn_ok");
			foreach (var other in others)	// the others' joy reaches the pro class too (the console's cheat)
				other.Send(new PacketWriter(CheatGame.CG_CHEAT_COMMAND).Text("joy 1000", 256));
			foreach (var other in others)
				other.Send(new PacketWriter(RoomGame.CG_AUTO_MATCH).Int(Store.PLAY_TYPE_WINNING_STREAK).Int(-1).Zeros(12 + 24 + 8));
			Assert.True(Until(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME && UnityEngine.Object.FindObjectOfType<ingame_main>() != null, 30));
		}

		/// <summary>A winning streaks game played to its end (one round), the owner having gone the most steps: the result screen
		/// shows the streak going on and the day's streak counts the win; back in the lobby.</summary>
		static void WinAStreakGame()
		{
			using var second = new ProtocolClient();
			using var third = new ProtocolClient();
			var others = new[] { second, third };
			StartAStreakGame(others);
			int wins = GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount;
			var game = Store.Current.Games[GameGlobal.Instance()._account_Seq];
			game.Cycles = 1;
			game.Steps[Array.IndexOf(game.Room.Slots, Store.Current.Find(GameGlobal.Instance()._account_Seq))] = 100;
			RoomTests.PlayARound(game, others, null);	// the owner's client throws when his turn's time runs out
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<popup_result>() != null, 60), "no result");
			Assert.Equal(wins + 1, GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount);
			var result = UnityEngine.Object.FindObjectOfType<popup_result>();
			Assert.True(Until(() => result.GetComponents<UIEventTrigger>().Length > 0, 30), "the result takes no touch");
			Click(Commands.PathOf(result.transform));
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<popup_winning_streak>() != null, 10));
			Assert.Equal(popup_winning_streak.POPUP_TYPE.WIN_TYPE, UnityEngine.Object.FindObjectOfType<popup_winning_streak>().PopupType);
			Click(Commands.PathOf(UnityEngine.Object.FindObjectOfType<popup_winning_streak>().transform) + "/btn_ok");
			Assert.True(Until(Harness.InLobby, 60));
			Harness.CloseClassChange();	// the class's joy the game won may bring another class
		}

		[Fact]
		public void A_winning_streaks_game_won_counts_one_win_one_left_is_lost_and_the_second_loss_ends_the_day()
		{
			Harness.BuyJoyFor(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO);	// winning streaks are played from the pro class on
			WinAStreakGame();
			PlayAndLeaveAStreakGame();
			Assert.True(ShownPast("WinningStreaks_Lose_Popup/label_winning"));
			Assert.Equal("Your streak ended at 1 win.", Text("WinningStreaks_Lose_Popup/label_winning"));
			Click("WinningStreaks_Lose_Popup/btn_ok");
			// seen once: the server clears the last game's record and the next lobby shows neither again
			Assert.True(Until(() => GameGlobal.Instance().gameRecordInfo.lastType != (int)Define.GAME_TYPE.GAME_TYPE_DISCONNETED, 5));
			BackToLobby();
			Assert.False(Until(() => Shown("Disconnect_Result_Popup") || Shown("WinningStreaks_Lose_Popup"), 3));

			// the losses allowed a day are used up: the day's streak ends and the class screen lets no one in
			PlayAndLeaveAStreakGame();
			Assert.True(ShownPast("WinningStreaks_End_Popup/label_end"));
			Click("WinningStreaks_End_Popup/btn_ok");
			Click("btn_champion");
			Click("Grid/winning_streaks");
			Assert.False(Shown("WinningStreaks_Try_Popup"));
			Click("title_title/btn_back");
			Assert.True(Until(Harness.InLobby, 30));
		}
	
		[Fact]
		public void Last_weeks_best_streak_gives_its_reward_once_at_the_next_login()
		{
			Harness.EnterLobby();
			long dust = GameGlobal.Instance().WalletInfo.dust_value;
			var store = Store.Current;
			lock (store.Lock)
			{
				GameRecord r = store.Record(store.Find(GameGlobal.Instance()._account_Seq));
				r.WeeklyTime = Store.WeekStart() - SocialStore.Week;
				r.WeeklyBest = 3;
			}
			Click("btn_setting");
			Click("Option_Popup/option/login/btn_logout");
			Click("Logout_Popup/btn_ok");
			LogInAgain();
			// the highest weekly reward row that 3 wins reach: 300 dust
			Assert.True(ShownPast("WinningStreaks_Reward_Result_Popup/win/lb_wins"));
			Assert.Equal("3", Text("WinningStreaks_Reward_Result_Popup/win/lb_wins"));
			Assert.Equal(dust + 300, GameGlobal.Instance().WalletInfo.dust_value);
			Click("WinningStreaks_Reward_Result_Popup/btn_ok");
			lock (store.Lock)
				Assert.Equal(0, store.Record(store.Find(GameGlobal.Instance()._account_Seq)).WeeklyBest);
		}
	
		[Fact]
		public void The_consoles_cheat_popups_show_their_table_rows()
		{
			Harness.EnterLobby();
			Console("P 1");
			Assert.True(Until(() => Shown("Cheat_Popup/Anchor/no/input_id/label"), 5));
			Assert.False(Shown("UI_DebugConsole/AnchorCenter/ConsoleWindow"));
			// the arrow keys go through the rows (cheat/cheat_popup): row 2 opens its popup of the string table (the popup the command
			// opened is updated, and reads keys, from the frame after the next)
			Harness.Frames(1);
			Input.PressKey(KeyCode.RightArrow);
			Assert.True(Until(() => Shown("Resize_Yes_No_Title_Popup/Anchor/set_nick/label"), 5));
			Assert.Equal("You received Gold.", Text("Resize_Yes_No_Title_Popup/Anchor/set_nick/label"));
			Assert.Equal("Update", Text("Resize_Yes_No_Title_Popup/Anchor/title_Bg/label"));
			Click("Resize_Yes_No_Title_Popup/Anchor/btn_ok");
			Console("P 0");
			Assert.True(Until(() => !Shown("Cheat_Popup"), 5));

			Console("Pt 1");
			Harness.Frames(1);
			Input.PressKey(KeyCode.RightArrow);
			Assert.True(Until(() => Shown("Resize_Toast_Popup/pivot/common/lblMessage") && Text("Resize_Toast_Popup/pivot/common/lblMessage") == "You received Joy.", 5));
			Console("Pt 0");
			Click("ConsoleWindow/TitleField/BtnExit");
		}

		/// <summary>The console's "/" lines are the server's cheats: gold, mileage and skill card dust go into the kept wallet and the client's,
		/// exp onto the account with the level up it crosses (GC_USER_LEVEL_UP); cash comes only from purchases and is refused.</summary>
		[Fact]
		public void The_consoles_server_cheats_change_what_the_server_keeps()
		{
			Harness.EnterLobby();
			var g = GameGlobal.Instance();
			Account kept = Store.Current.Find(g._account_Seq);
			long gold = g.WalletInfo.gold_value, cash = kept.Cash, mileage = kept.Mileage;
			Console("/ cash 5");
			Console("/ gold 500");
			Console("/ mileage 7");
			Assert.True(Until(() => g.WalletInfo.gold_value == gold + 500 && g.WalletInfo.mileage_value == mileage + 7, 10), "the wallet did not change");
			Assert.Equal(gold + 500, kept.Gold);
			Assert.Equal(cash, kept.Cash);
			int level = g.GetMyLevel();
			Console("/ exp " + (DataManager.instance.UserLevelToExp(level + 1) - g.OwnerInfo.exp));
			Assert.True(Until(() => g.GetMyLevel() == level + 1 && g.levelUp == level + 1, 10), "no level up");
			g.levelUp = -1;		// the lobby's level-up popup it brings is tested by the game against the computer (IngameTests)
			Click("ConsoleWindow/TitleField/BtnExit");
		}

		[Fact]
		public void The_consoles_showfps_shows_the_frame_rate()
		{
			Harness.EnterLobby();
			Console("showfps 1");
			Assert.True(Until(() => Shown("ShowFPS(Clone)/Anchor-TopRight/lblFPS") && Text("ShowFPS(Clone)/Anchor-TopRight/lblFPS").Length > 0, 5));
			Console("exception 0");	// a command that throws is logged, as Unity logs an exception in an event, and the program goes on
			Console("showfps 0");
			Assert.False(Shown("ShowFPS(Clone)"));
			Click("ConsoleWindow/TitleField/BtnExit");
		}
	
		[Fact]
		public void The_account_management_popup_changes_the_linked_email()
		{
			Harness.EnterLobby();
			Click("btn_setting");
			if (Shown("Option_Popup/option/login/btn_connect_accounts/off"))
			{
				// a guest links an e-mail account first (the sign-in stand-in keeps it)
				Click("Option_Popup/option/login/btn_connect_accounts/off");
				Commands.Run("type Join_Popup/Anchor/moveObj/insert/label_Input_Email me@mail.com");
				Commands.Run("type Join_Popup/Anchor/moveObj/insert/label_Input_Password secret123");
				Click("Join_Popup/Anchor/moveObj/btn_ok");
				Assert.True(Until(() => !Shown("Option_Popup"), 10));
				Click("btn_setting");
			}
			Click("Option_Popup/option/login/btn_connect_accounts/on");
			Click("Management_Popup/Anchor/moveObj/btn_change_email");
			Commands.Run("type Management_Popup/Anchor/moveObj/insert/label_Input_Email new@mail.com");
			Click("Management_Popup/Anchor/moveObj/btn_change_email");
			Assert.True(Until(() => Shown("Resize_Toast_Popup/pivot/common/lblMessage") && Text("Resize_Toast_Popup/pivot/common/lblMessage") == "Your e-mail address was changed.", 5));
			Assert.Equal("new@mail.com", Commands.FindObject("Management_Popup/Anchor/moveObj/insert/label_Input_Email").GetComponent<UIInput>().value);
			Click("Management_Popup/Anchor/moveObj/btn_close");
			Click("Option_Popup/btn_close");
		}
	}
}
