// The host's prefab tables of the options screens (missions, ranking, winning streaks, class, options, the debug
// console, the app review): the objects of each prefab that the code finds by name or binds its buttons to.
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		static partial void RegisterOptionsPrefabs()
		{
			// a development build (not live): its debug console opens with the touch drawing SystemManager checks
			BuildSetting._isUseDebugConsole = true;
			Resources.RegisterPrefab("ExcludeAssetBundle/DebugConsole/UI_DebugConsole", BuildDebugConsole);
			// the movie plane the opening and gacha movies play on: a scene object that the editor hands to GameGlobal
			var moviePlane = new GameObject("MoviePlane");
			Object.DontDestroyOnLoad(moviePlane);
			GameGlobal.Instance().movieTexture = moviePlane.AddComponent<MovieTextureEx>();
			Resources.RegisterPrefab("ExcludeAssetBundle/ShowFPS", () =>
			{
				var fps = BuildPrefab("ShowFPS", new[] { "Anchor-TopRight/lblFPS:UILabel" });
				fps.AddComponent<ShowFPS>();
				return fps;
			});
			Resources.RegisterPrefab("UI/Prefab/OutGame/National_Flag_Setting_Popup", () => BuildPrefab("National_Flag_Setting_Popup", s_nationalFlagSettingPopup));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Ranking_Reward_Popup", () =>
			{
				var popup = BuildPrefab("Ranking_Reward_Popup", s_rankingRewardPopup);
				foreach (var reward in new[] { "reward_list/reward", "reward_list/reward_next" })
					popup.transform.Find(reward).gameObject.AddComponent<Animation>();
				return popup;
			});
			Resources.RegisterPrefab("UI/Prefab/OutGame/Mission_Achievements_Reward_Popup", () => BuildPrefab("Mission_Achievements_Reward_Popup", s_missionRewardPopup));
			// the e-mail account popup: the texts its labels hold in the prefab (Management_Popup sets only the e-mail button's)
			Resources.RegisterPrefab("UI/Prefab/OutGame/Management_Popup", () => BuildPrefab("Management_Popup", new[]
			{
				"Anchor/moveObj/label_retry:UILabel=Your e-mail address is not verified yet.", "Anchor/moveObj/btn_retry/label:UILabel=Send again",
				"Anchor/moveObj/label_accreditation:UILabel=Your e-mail address is verified.", "Anchor/moveObj/btn_change_password/label:UILabel=Change password",
				"Anchor/moveObj/btn_change_password_final/label:UILabel=Save password",
			}, true));
			// the lobby's level-up popup (a game's exp or the console's "/ exp" crossed a level): its OK button is bound by name
			Resources.RegisterPrefab("UI/Prefab/OutGame/User_Levelup_Popup", () => BuildPrefab("User_Levelup_Popup", new[] { "btn_ok:UIButton", "Label_levelup_num:UILabel" }));
			// the result of the game a lost connection left (the lobby shows it after the login)
			Resources.RegisterPrefab("UI/Prefab/OutGame/Disconnect_Result_Popup", () => BuildPrefab("Disconnect_Result_Popup", new[] { "label_title:UILabel=disconnect_result_title",
				"btn_ok/label:UILabel=popup_ok" }, true));
			// the app review popup (the lobby after a won game, the console's showappreview): its buttons are bound by name
			Resources.RegisterPrefab("UI/Prefab/OutGame/App_Review_Popup", () => BuildPrefab("App_Review_Popup", new[] { "lb_desc:UILabel", "btn_review:UIButton",
				"btn_close:UIButton", "label_title:UILabel=app_review_title", "btn_review/label:UILabel=app_review_review", "btn_close/label:UILabel=app_review_later" }));
			// the options' logout and e-mail link popups: the texts their labels hold (string table keys)
			Resources.RegisterPrefab("UI/Prefab/OutGame/Logout_Popup", () => BuildPrefab("Logout_Popup", new[] { "label_title:UILabel=logout_title",
				"label_desc:UILabel=logout_desc", "btn_ok/label:UILabel=popup_ok", "btn_cancel/label:UILabel=popup_cancel" }, true));
			Resources.RegisterPrefab("UI/Prefab/Outgame/Join_Popup", () => BuildPrefab("Join_Popup", new[] { "Anchor/moveObj/label_title:UILabel=join_title",
				"Anchor/moveObj/label_desc:UILabel=join_desc", "Anchor/moveObj/insert/label_email:UILabel=join_email",
				"Anchor/moveObj/insert/label_password:UILabel=join_password", "Anchor/moveObj/btn_ok/label:UILabel=popup_ok" }, true));
			// the try popup counts its reward groups and steps by looking them up until one is missing
			Resources.RegisterPrefab("UI/Prefab/OutGame/WinningStreaks_Try_Popup", () =>
			{
				var popup = BuildPrefab("WinningStreaks_Try_Popup", new[] { "weekly_top/win/lb_win:UILabel", "weekly_top/win/lb_win_new:UILabel", "win_step/gage_win:UIProgressBar" });
				Group(popup, "weekly_top/reward/reward_last", "reward_00", "reward_01");
				Group(popup, "weekly_top/reward/reward_new", "reward_00", "reward_01");
				Group(popup, "win_step", "step_01", "step_02", "step_03", "step_04", "step_05");
				return popup;
			});
			Resources.RegisterPrefab("UI/Prefab/Common/Cheat_Popup", () => BuildPrefab("Cheat_Popup", new[]
			{
				"Anchor/no/input_id/label:UILabel", "Anchor/list/title/lb_value:UILabel", "Anchor/list/contents/lb_value:UILabel",
				"Anchor/list/params/lb_value:UILabel", "Anchor/list/button_ok/lb_value:UILabel", "Anchor/list/button_cancel/lb_value:UILabel", "btn_show:UIButton",
			}));
			Resources.RegisterPrefab("UI/Prefab/Common/Cheat_Toast_Popup", () => BuildPrefab("Cheat_Toast_Popup", new[]
			{
				"Anchor/no/input_id/label:UILabel", "Anchor/list/contents/lb_value:UILabel", "Anchor/list/params/lb_value:UILabel", "btn_show:UIButton",
			}));
			// a class game's result shows the joy won or lost (popup_result looks the label up through the whole prefab)
			foreach (var result in new[] { "INGAME_RESULT_CHAMPIONSHIP_WIN", "INGAME_RESULT_CHAMPIONSHIP_LOSE" })
				Resources.RegisterPrefab("UI/Prefab/InGame/" + result, () => BuildPrefab(result, new[] { "text_money:UILabel" }, true));
			Resources.RegisterPrefab("UI/Prefab/OutGame/WinningStreaks_Reward_Result_Popup", () =>
			{
				var popup = GameObject.CreatePlaceholder("WinningStreaks_Reward_Result_Popup");
				Group(popup, "Grid", "reward_1", "reward_2");
				return popup;
			});
		}

		/// <summary>Makes the object at the path hold just the named (placeholder) children: a look-up of another finds nothing.</summary>
		static void Group(GameObject root, string path, params string[] children)
		{
			var group = root.transform.Find(path).gameObject;
			var parent = group.transform.parent;
			var real = new GameObject(group.name);
			foreach (Transform child in group.transform)
				child.SetParent(real.transform, false);
			Object.DestroyImmediate(group);
			real.transform.SetParent(parent, false);
			foreach (var name in children)
				GameObject.CreatePlaceholder(name).transform.SetParent(real.transform, false);
		}

		/// <summary>The national flag popup with its OK button (POPUP_Base binds btn_ok to OnButton_btn_ok).</summary>
		static readonly string[] s_nationalFlagSettingPopup = { "panel/Grid", "btn_close:UIButton", "btn_ok:UIButton" };

		/// <summary>The debug console: its window, the text list it prints to and the input whose submit runs a command.</summary>
		static GameObject BuildDebugConsole()
		{
			var root = BuildPrefab("UI_DebugConsole", new[]
			{
				"AnchorCenter/ConsoleWindow/TitleField/BtnExit:UIButton", "AnchorCenter/ConsoleWindow/ContentsField/lblContents:UILabel",
				"AnchorCenter/ConsoleWindow/ContentsField/lblContents:UITextList", "AnchorCenter/ConsoleWindow/InputField:UIInput",
			});
			root.AddComponent<DebugConsoleMono>();
			root.transform.Find("AnchorCenter/ConsoleWindow/InputField").GetComponent<UIInput>().onSubmit.Add(new EventDelegate(() =>
				UIInput.current.transform.root.GetComponent<DebugConsoleMono>().OnSubmit(UIInput.current.value)));
			return root;
		}

		static readonly string[] s_rankingRewardPopup =
		{
			"lb_time:UILabel", "reward_list/lb_rank:UILabel", "reward_list/lb_reward:UILabel",
			"reward_list/reward/txt_reward:UITexture", "reward_list/reward_next/txt_reward:UITexture",
			"reward_list/btn_left:UIButton", "reward_list/btn_right:UIButton", "my_reward/joy/lb_my_accrue_joy:UILabel",
			"my_reward/lb_my_rank:UILabel", "my_reward/reward/lb_reward:UILabel", "my_reward/reward/txt_reward:UITexture", "my_reward/no_reward",
			"my_reward/label_title:UILabel=ranking_reward_my_title", "my_reward/label_rank_empty:UILabel=ranking_reward_rank_empty", "btn_close:UIButton",
		};

		static readonly string[] s_missionRewardPopup =
		{
			"ItemInfo/lblItemName:UILabel", "ItemInfo/ItemCount/lblItemCount:UILabel", "ItemInfo/Item/item_texture:UITexture",
			"lblDesc:UILabel", "Title/sprite:UISprite", "btn_confirm:UIButton",
		};
	}
}
