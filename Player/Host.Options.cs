// The host's prefab tables of the options screens (missions, ranking, winning streaks, class, options, the debug
// console): the objects of each prefab that the code finds by name or binds its buttons to.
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
			Resources.RegisterPrefab("ExcludeAssetBundle/ShowFPS", () =>
			{
				var fps = BuildPrefab("ShowFPS", new[] { "Anchor-TopRight/lblFPS:UILabel" });
				fps.AddComponent<ShowFPS>();
				return fps;
			});
			Resources.RegisterPrefab("UI/Prefab/OutGame/National_Flag_Setting_Popup", () => BuildPrefab("National_Flag_Setting_Popup", s_nationalFlagSettingPopup));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Mission_Achievements_Reward_Popup", () => BuildPrefab("Mission_Achievements_Reward_Popup", s_missionRewardPopup));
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

		static readonly string[] s_missionRewardPopup =
		{
			"ItemInfo/lblItemName:UILabel", "ItemInfo/ItemCount/lblItemCount:UILabel", "ItemInfo/Item/item_texture:UITexture",
			"lblDesc:UILabel", "Title/sprite:UISprite", "btn_confirm:UIButton",
		};
	}
}
