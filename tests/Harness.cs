using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Tests that drive the one engine loop run one at a time.</summary>
	[CollectionDefinition("Player", DisableParallelization = true)]
	public class PlayerCollection { }

	/// <summary>Starts the server stand-in once and the player as Player/Program does, and runs frames.</summary>
	public static class Harness
	{
		static bool s_serverStarted;
		static bool s_booted;
		static bool s_lobbySettled;

		/// <summary>The engine scene and the game's scene where the start showed the login screen's GUIlogin (null: it did not).</summary>
		public static string BootScreen;

		public static void StartServer()
		{
			if (s_serverStarted)
				return;
			s_serverStarted = true;
			GameServer.Program.Start();
		}

		/// <summary>The update popup's message where the start found no version server (null: no popup came).</summary>
		public static string BootVersionError;

		/// <summary>The player from its first scene, with its own PlayerPrefs, talking to the server stand-in.
		/// A process holds one player (the game keeps static state, as in Unity), so it is started once:
		/// before the server stand-in, whose version server the update popup's OK then reaches.</summary>
		public static void Boot()
		{
			if (s_booted)
				return;
			s_booted = true;
			EngineLoop.Reset();
			var prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
			PlayerPrefs.Reload();
			Player.Host.Boot();
			const string versionErrorOk = "notice_popup/one_button/btn_ok";
			if (RunUntil(() => Player.Commands.FindObject(versionErrorOk) != null, 60))
				BootVersionError = Player.Commands.FindObject("notice_popup/set_nick/label").GetComponent<UILabel>().text;
			StartServer();
			Player.Commands.Run("click " + versionErrorOk);
			if (RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 60))
				BootScreen = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " " + GameGlobal.Instance().GetCurrentScene();
		}

		/// <summary>A restart: a new Player process (the host program, as `dotnet run --project Player` starts it) on the server stand-in,
		/// signed in as the guest of that user key, given the typed lines; what it wrote.</summary>
		public static string RunPlayer(string userKey, params string[] lines)
		{
			var dir = Directory.CreateTempSubdirectory("game-tests-player-").FullName;
			var prefs = Path.Combine(dir, "PlayerPrefs.txt");
			File.WriteAllText(prefs, "DRADEVO_USERKEY\t" + userKey + "\n");
			var start = new System.Diagnostics.ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
			start.Environment["PLAYERPREFS_FILE"] = prefs;
			using var player = System.Diagnostics.Process.Start(start);
			var output = player.StandardOutput.ReadToEndAsync();
			foreach (var line in lines)
				player.StandardInput.WriteLine(line);
			player.StandardInput.WriteLine("quit");
			if (!player.WaitForExit(120000))
				player.Kill();
			Directory.Delete(dir, true);
			return output.Result;
		}

		public static bool InLobby()
		{
			return GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOBBY
				&& UnityEngine.Object.FindObjectOfType<GUIlobby>() != null;
		}

		/// <summary>Boots (once), logs in as a guest unless another test did, and waits for the lobby.
		/// Tests that leave the lobby go back to it (GameGlobal.ChangeScene(SCENE_LOBBY)) before they end.</summary>
		public static void EnterLobby()
		{
			Boot();
			Func<bool> loggedIn = () => GameGlobal.Instance().OwnerInfo.nickName != null && Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName).Length > 0;
			Xunit.Assert.True(RunUntil(() => InLobby() || loggedIn() || UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 60));
			if (!InLobby() && !loggedIn())
			{
				Player.Commands.Run("click TouchScreen");
				EngineLoop.Frame();
				Player.Commands.Run("click btn_GuestLogin");
				LeaveNewAccountTutorial();
			}
			else if (!InLobby() && GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOGIN)
				GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);	// a failed test may have left another scene
			Xunit.Assert.True(RunUntil(InLobby, 60), "the lobby did not come up");
			if (Player.Commands.FindObject("User_Levelup_Popup/btn_ok") != null)
			{
				CloseAll("User_Levelup_Popup/btn_ok", 5);	// the last game's exp crossed a level: its popup is closed, as the user does
				CloseClassChange();	// and the class change its joy brought, shown after it
			}
			if (!s_lobbySettled)
			{
				s_lobbySettled = true;
				SettleLobbyPopups();
			}
		}

		/// <summary>A new account (no nickname) is sent to the ingame tutorial: it is left by its menu's close button (two questions),
		/// and the lobby's nickname popup is answered ("Guest" and the account), as a user does.</summary>
		public static void LeaveNewAccountTutorial()
		{
			if (!RunUntil(() => InLobby() || Player.Commands.FindObject("TUTORIAL_MENU(Clone)/btn_close") != null, 60) || InLobby())
				return;
			foreach (var path in new[] { "TUTORIAL_MENU(Clone)/btn_close", "TUTORIAL_POPUP_EXIT(Clone)/btn_ok", "TUTORIAL_POPUP_EXIT_REPLAY(Clone)/btn_ok" })
				if (RunUntil(() => Player.Commands.FindObject(path) != null, 10))
					Player.Commands.Run("click " + path);
			if (RunUntil(() => Player.Commands.FindObject("Nickname_Input_Popup/Anchor/moveObj/btn_ok") != null, 60))
			{
				Player.Commands.Run("type Nickname_Input_Popup/Anchor/moveObj/insert_nick/Input Guest" + GameGlobal.Instance()._account_Seq);
				Player.Commands.Run("click Nickname_Input_Popup/Anchor/moveObj/btn_ok");
			}
		}

		/// <summary>The popups the lobby shows by itself when it first comes up (image notice, newbie stamp, the buff of the day; after a
		/// game below the rookie class's joy the free charge, touched at its freeCharge button), closed as a user does, so that the tests start on a free lobby.</summary>
		public static void SettleLobbyPopups(string freeCharge = "btn_close")
		{
			var global = GameGlobal.Instance();
			bool offered = global.GetPrevScene() == GameGlobal.SCENE.SCENE_GAME
				&& global.WalletInfo.joy_value < DataManager.instance.GetClassGradeInfo((int)Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE).limitJoyMin;
			RunUntil(() =>
			{
				if (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.IMG_NOTICE) != null)
					Player.Commands.Run("click Notice_Popup/Anchor/btn_cancel");
				else if (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.NEWBIE_STAMP) != null)
					Player.Commands.Run("click Newbie_Stamp_Popup/btn_close");
				else if (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.FREE_CHARGE) != null)
				{
					Player.Commands.Run("click Free_Joy_Popup/" + freeCharge);
					offered = false;
				}
				return global.todayBuffEvent != Define.DAY_BUFF_EVENT.DAY_BUFF_BEGIN && global.lastDisplayedBuffEvent == global.todayBuffEvent && global._PopupCnt == 0 && !offered;
			}, 40);
		}

		/// <summary>Logs out from the options, as the user does, back to the login screen.</summary>
		public static void LogOut()
		{
			CloseAll("Free_Joy_Popup/btn_close", 1);	// a popup the user closes before he reaches the options
			foreach (var button in new[] { "btn_setting", "Option_Popup/option/login/btn_logout", "Logout_Popup/btn_ok" })
			{
				Xunit.Assert.True(RunUntil(() => Player.Commands.FindObject(button) != null, 60), "no " + button);
				Player.Commands.Run("click " + button);
			}
			Xunit.Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 30), "no login screen");
		}

		/// <summary>Back to the lobby, as a test that left it does before it ends.</summary>
		public static void BackToLobby()
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Xunit.Assert.True(RunUntil(InLobby, 60), "the lobby did not come back");
		}

		/// <summary>The owner's joy for a class's play type (its Class_Grade_Info Limit_Joy_Min): bought with gold in the shop's joy tab,
		/// as a user does, while his joy is below it.</summary>
		public static void BuyJoyFor(Define.PLAY_TYPE playType)
		{
			EnterLobby();
			var g = GameGlobal.Instance();
			string name = StringManager.Instance().GetString(DataManager.instance._shopInfoMap[201].nameIndex);
			while (g.WalletInfo.joy_value < DataManager.instance.GetClassGradeInfo((int)playType).limitJoyMin)
			{
				long joy = g.WalletInfo.joy_value;
				Player.Commands.Run("click btn_shop");
				RunUntil(() => Player.Commands.FindObject("btn_tab_joy/off")?.activeInHierarchy == true || Player.Commands.FindObject("btn_tab_joy/on")?.activeInHierarchy == true, 30);
				Frames(10);
				Player.Commands.Run("click btn_tab_joy");
				Xunit.Assert.True(RunUntil(() => Player.Commands.FindObject("Shop_List")?.activeInHierarchy == true, 5), "no joy tab");
				var item = Array.Find(UnityEngine.Object.FindObjectsOfType<ITEM_shop_list>(), i => i.gameObject.activeInHierarchy
					&& Array.Exists(i.GetComponentsInChildren<UILabel>(), l => l.text == name));
				Player.Commands.Click(item.transform.Find("Anchor/ItemInfo/art_cam_4_panel/btn_purchase").gameObject);
				EngineLoop.Frame();
				Player.Commands.Run("click Shop_Buy_Fool_Popup/Anchor/btn_ok");
				Xunit.Assert.True(RunUntil(() => g.WalletInfo.joy_value != joy, 10), "no joy bought");
				// the purchase's "received" popups are closed by their OK, as the user does
				CloseAll("Resize_Ok_Popup/Anchor/btn_ok", 5);
				BackToLobby();
				CloseClassChange();
			}
		}

		/// <summary>The lobby tells a new class of the owner's joy (the class change popup), which the user closes; false: none came.</summary>
		public static bool CloseClassChange()
		{
			if (!RunUntil(() => Player.Commands.FindObject("Class_Change_Notification_Popup/btn_ok") != null, 3))
				return false;
			CloseAll("Class_Change_Notification_Popup/btn_ok", 5);
			return true;
		}

		/// <summary>Touches the button while it shows, until no popup is left.</summary>
		public static void CloseAll(string button, double seconds)
		{
			RunUntil(() =>
			{
				if (Player.Commands.FindObject(button) != null)
					Player.Commands.Run("click " + button);
				return Player.Commands.FindObject(button) == null && GameGlobal.Instance()._PopupCnt == 0;
			}, seconds);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
				EngineLoop.Frame();
		}

		/// <summary>Runs frames (with a little real time for the network) until the condition holds or the seconds pass.</summary>
		public static bool RunUntil(Func<bool> condition, double seconds)
		{
			var until = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < until)
			{
				if (condition())
					return true;
				EngineLoop.Frame();
				Thread.Sleep(1);
			}
			return condition();
		}
	}
}
