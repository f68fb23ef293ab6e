using System;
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
			Assert.True(Harness.RunUntil(() => (item = Array.Find(UnityEngine.Object.FindObjectsOfType<Mission_Popup_Item>(),
				i => i.gameObject.activeInHierarchy && i._missionInfo != null && i._missionInfo.mission_seq == seq)) != null, 10));
			return Commands.PathOf(item.transform);
		}

		static void Click(string path)
		{
			Assert.True(Harness.RunUntil(() => Shown(path), 10), path + " is not shown");
			Commands.Run("click " + path);
			EngineLoop.Frame();
		}

		/// <summary>Sets another national flag through the lobby's flag popup (each setting counts for the flag missions).</summary>
		static void SetAnotherFlag()
		{
			Click("User_Info/national_flag");
			Assert.True(Harness.RunUntil(() => Shown("National_Flag_Setting_Popup_Item_1"), 10));
			int flag = GameGlobal.Instance().OwnerInfo.nationalFlag;
			string item = Commands.FindObject("National_Flag_Setting_Popup_Item_0").GetComponent<ITEM_national_flag_setting>().FLAG_ID == flag
				? "National_Flag_Setting_Popup_Item_1" : "National_Flag_Setting_Popup_Item_0";
			Click(item);
			Click("National_Flag_Setting_Popup/btn_ok");
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().OwnerInfo.nationalFlag != flag, 10));
		}

		static void BackToLobby()
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60));
		}

		[Fact]
		public void A_done_mission_gives_its_reward_once()
		{
			Harness.EnterLobby();
			Assert.NotNull(Missions.GetTaskAB(FlagMission));
			long dust = GameGlobal.Instance().WalletInfo.dust_value;

			SetAnotherFlag();
			Assert.True(Harness.RunUntil(() => Missions.GetTaskAB(FlagMission).state == (int)MissionState.In_Progress_Success, 10));
			Click("btn_mission");
			string item = ItemOf(FlagMission);
			var info = Commands.FindObject(item).GetComponent<Mission_Popup_Item>()._missionInfo;
			Click(item + "/btn_reward");
			Assert.True(Harness.RunUntil(() => Shown("Mission_Achievements_Reward_Popup/lblDesc")
				&& Commands.FindObject("Mission_Achievements_Reward_Popup/lblDesc").GetComponent<UILabel>().text == "Set your national flag 1 time(s)", 10));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().WalletInfo.dust_value == dust + 500, 10));
			Assert.Null(Missions.GetTaskAB(FlagMission));
			Click("Mission_Achievements_Reward_Popup/btn_confirm");

			// taken twice: the server refuses, the wallet stays and the popup takes input again
			Commands.FindObject("Mission_Popup").GetComponent<Mission_Popup>().TryMissionReward(info);
			Assert.False(UICamera.isEnableInput);
			Assert.True(Harness.RunUntil(() => UICamera.isEnableInput, 10));
			Assert.Equal(dust + 500, GameGlobal.Instance().WalletInfo.dust_value);
			BackToLobby();
		}

		[Fact]
		public void A_failed_mission_given_up_starts_again_from_the_console_tick()
		{
			Harness.EnterLobby();
			SetAnotherFlag();
			Assert.True(Harness.RunUntil(() => Missions.GetTaskAB(FlagMission3).cval > 0, 10));

			// the debug console opens with the touch drawing of the screen's corners, then runs the command typed in
			foreach (var corner in new[] { new Vector2(0, Screen.height), new Vector2(Screen.width, Screen.height), new Vector2(Screen.width, 0), Vector2.zero })
			{
				Input.Touch(corner);
				EngineLoop.Frame();
			}
			Assert.True(Harness.RunUntil(() => Shown("UI_DebugConsole/AnchorCenter/ConsoleWindow/InputField"), 5));
			Commands.Run("type UI_DebugConsole/AnchorCenter/ConsoleWindow/InputField reducemissiontick " + FlagMission3);
			Assert.Contains("remained 10 seconds", Commands.FindObject("ConsoleWindow/ContentsField/lblContents").GetComponent<UILabel>().text);
			Click("ConsoleWindow/TitleField/BtnExit");

			// the popup sees the time run out and offers to give the mission up; the server starts it again
			Click("btn_mission");
			// (the player watches the timer: his touches keep the idle time-out away)
			Assert.True(Harness.RunUntil(() =>
			{
				Input.Touch(Vector2.zero);
				return Missions.GetTaskAB(FlagMission3).state == (int)MissionState.Complete_Failed;
			}, 15));
			Click(ItemOf(FlagMission3) + "/btn_quit");
			Assert.True(Harness.RunUntil(() => Shown("Mission_Reset_Popup"), 10));
			Assert.True(Harness.RunUntil(() => Missions.GetTaskAB(FlagMission3) != null && Missions.GetTaskAB(FlagMission3).state == (int)Define.USER_MISSION_STATE.USER_MISSION_STATE_ACTIVE, 10));
			Assert.Equal(0, Missions.GetTaskAB(FlagMission3).cval);
			Assert.True(Missions.GetTaskAB(FlagMission3).expire_time > TimeManager.GetCurrntUTCTime() + 24 * 60 * 60);
			BackToLobby();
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
			BackToLobby();
		}
	}
}
