// The room and match screens' prefabs: the objects their code finds by searching the hierarchy
// (util.FindChildRecursive); the rest, and components, are added when asked for.
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		/// <summary>The room settings popup: its steps' buttons (map, game, opponent).</summary>
		static readonly string[] s_settingPopup =
		{
			"Anchor/step0/step0_map/btn_original", "Anchor/step0/step0_map/btn_small", "Anchor/step0/step0_map/lock",
			"Anchor/step0/step0_guild/btn_minor", "Anchor/step0/step0_guild/btn_major",
			"Anchor/step1/step1_free/btn_1vs1vs1", "Anchor/step1/step1_free/btn_2vs2", "Anchor/step1/step1_free/btn_AI",
			"Anchor/step1/step1_ranking/btn_1vs1vs1", "Anchor/step1/step1_ranking/btn_2vs2",
			"Anchor/step1/step1_free_small/btn_1vs1", "Anchor/step1/step1_free_small/btn_1vs1vs1", "Anchor/step1/step1_free_small/btn_AI",
			"Anchor/step1/step1_ranking_small/btn_1vs1", "Anchor/step1/step1_ranking_small/btn_1vs1vs1",
			"Anchor/step2/step2_ai/user_me", "Anchor/step2/step2_ai/user_ai",
			"Anchor/step2/step2_user/btn_team", "Anchor/step2/step2_user/btn_random",
		};

		/// <summary>The room's invitation popup (its buttons are bound by name: only the listed objects have one).</summary>
		static readonly string[] s_roomInvitePopup =
		{
			"popup_invite:UIPanel", "popup_invite_guild", "popup_invite/lb_title:UILabel",
			"popup_invite/list/ScrollView:UIScrollView", "popup_invite/list/ScrollView/Grid:UIGrid",
			"popup_invite/tab/tab1:UIButton", "popup_invite/tab/tab1/on", "popup_invite/tab/tab1/off",
			"popup_invite/tab/tab2:UIButton", "popup_invite/tab/tab2/on", "popup_invite/tab/tab2/off",
			"popup_invite/tab/tab3:UIButton", "popup_invite/tab/tab3/on", "popup_invite/tab/tab3/off",
			"popup_invite/nickname/ToggleNickName:UIToggle", "popup_invite/nickname/search/Input/label:UILabel",
			"popup_invite/nickname/search/Input:UIInput", "popup_invite/nickname/search/btn_search:UIButton",
			"popup_invite/nickname/label_desc:UILabel", "popup_invite/nickname/label_desc2", "popup_invite/nickname/Label_search_info01",
			"popup_invite/nickname/list/ScrollView/Grid:UIGrid", "popup_invite/Empty", "popup_invite/Empty/lb_empty:UILabel",
			"popup_invite/btn_close:UIButton",
		};

		/// <summary>The match popup (its buttons are bound by name) and its flipping texts' animated objects.</summary>
		static readonly string[] s_matchPopup =
		{
			"title/Label:UILabel", "title/option/info_solo", "title/option/info_team", "tip/Label:UILabel", "tip/Label_2:UILabel",
			"btn_cancel:UIButton", "eff_end_match_2sec", "flip/none", "flip/KOR_01", "flip/KOR_02", "flip/ENG_01", "flip/ENG_02",
		};

		static partial void RegisterRoomPrefabs()
		{
			Resources.RegisterPrefab("UI/Prefab/OutGame/Setting_Popup", () => BuildPrefab("Setting_Popup", s_settingPopup, true));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Room_Waiting_User_Popup", () => BuildPrefab("Room_Waiting_User_Popup", new string[0]));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Instance_Item_Buy_Popup", () => BuildPrefab("Instance_Item_Buy_Popup", new[] { "ad" }, true));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Match_Popup", () =>
			{
				var popup = BuildPrefab("Match_Popup", s_matchPopup);
				foreach (Transform flip in popup.transform.Find("flip"))
					flip.gameObject.AddComponent<Animation>();
				return popup;
			});
			Resources.RegisterPrefab("UI/Prefab/OutGame/Room_Invite_Popup", () =>
			{
				var popup = BuildPrefab("Room_Invite_Popup", s_roomInvitePopup);
				popup.transform.Find("popup_invite").gameObject.AddComponent<Animation>();
				return popup;
			});
			// a member's character in his room slot: the mount its shadow stands on
			Resources.RegisterPrefab("Model/character/char_01/char_01_lobby", () => BuildPrefab("char_01_lobby", new[] { "shadow_mount" }, true));
		}
	}
}
