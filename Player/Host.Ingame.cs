// The game scene's prefabs and its test play switch.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		/// <summary>The game scene's test play switch (ingame_main.UseDummyServer, ticked on the scene to play a game on the client's own
		/// dummy_server instead of the game server): the setting INGAME_TEST_PLAY=1 (environment variable or PlayerPrefs key).</summary>
		public static bool TestPlay = (Environment.GetEnvironmentVariable("INGAME_TEST_PLAY") ?? PlayerPrefs.GetString("INGAME_TEST_PLAY", "")) == "1";

		/// <summary>The scene's dummy_server: in test play it throws the dice set on it (3 and 4).</summary>
		static void SetUpDummyServer(dummy_server server)
		{
			if (!TestPlay)
				return;
			server.diceNum1 = 3;
			server.diceNum2 = 4;
		}

		/// <summary>More objects of the ingame UI root that the board's controls find by searching.</summary>
		static readonly string[] s_ingameRootParts =
		{
			"Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/img_frame_nomal", "Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/text_nuber_nomal:UILabel",
			"Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/img_frame_controller", "Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/text_nuber_controller:UILabel",
			"Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/img_controller_wing_R", "Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/img_controller_wing_L",
			"Anchor/Panel/INGAME_DICE_NUM/dice_number_frame/angry_red", "Anchor/Panel/INGAME_DICE_NUM/dice_random", "Anchor/Panel/INGAME_DICE_NUM/dice_plus",
			"Anchor/Panel/INGAME_DICE_NUM/dice_double", "Anchor/Panel/INGAME_DICE_NUM/dice_single", "Anchor/Panel/INGAME_DICE_NUM/dice_triple",
			"Anchor/Panel/INGAME_DICE_NUM/eff_num_controller", "Anchor/Panel/INGAME_DICE_NUM/eff_num_normal",
			"Anchor/Panel/HUD_Money/effect_MoneyInfo/txt_money:UILabel", "Anchor/Panel/HUD_Money_stat/effect_MoneyInfo/txt_money:UILabel",
			"Anchor/Panel/HUD_Money_stat/effect_MoneyInfo/txt_stat:UILabel",
			"AnchorBottom/HUD_01/main/JAILBREAK_REMAINING_TURN/remaining_turn:UILabel", "AnchorBottom/HUD_02/main/JAILBREAK_REMAINING_TURN/remaining_turn:UILabel",
			"AnchorTop/HUD_03/main/JAILBREAK_REMAINING_TURN/remaining_turn:UILabel", "AnchorTop/HUD_04/main/JAILBREAK_REMAINING_TURN/remaining_turn:UILabel",
			"AnchorBottom/HUD_01/main/move_txt_joy:UILabel", "AnchorBottom/HUD_02/main/move_txt_joy:UILabel",
			"AnchorTop/HUD_03/main/move_txt_joy:UILabel", "AnchorTop/HUD_04/main/move_txt_joy:UILabel",
		};

		/// <summary>The dice button as the scene holds it: the slingshot (UISlingShotButton on "slingshot_rollbutton", which dice_control hides
		/// at the start and SetVisible shows again: the slingshot it shows is that object, with its own animation), its grip "StartPoint" and the
		/// far end of its pull "EndPoint", each with a 2D touch area, and the "Camera_SlingShot" the button finds by name to read touches with
		/// (1 unit a pixel, the screen's centre at the root). AnchorBottom sits at the bottom edge of the screen, where its anchor puts it. At the
		/// button's place and turn (UISlingShotButton's _normalPos, _normalAngle, _normalScale) the pull from the grip to the end point goes
		/// toward the screen's bottom right corner: StartPoint is at screen (1140, 142), EndPoint at about (1223, 56).</summary>
		static GameObject JoinSlingshot(GameObject root)
		{
			var camera = new GameObject("Camera_SlingShot");
			camera.transform.SetParent(root.transform, false);
			camera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
			root.transform.Find("AnchorBottom").localPosition = new Vector3(0f, -Screen.height / 2f, 0f);
			var button = root.transform.Find("AnchorBottom/slingshot_rollbutton");
			var slingshot = button.GetComponent<UISlingShotButton>();
			foreach (var blank in new[] { slingshot._slingshotPrefab, slingshot._playAnimationObject.gameObject })	// the blanks the new component was given
				UnityEngine.Object.DestroyImmediate(blank);
			slingshot._slingshotPrefab = button.gameObject;
			slingshot._playAnimationObject = button.gameObject.AddComponent<Animation>();
			foreach (var point in new[] { "StartPoint", "EndPoint" })
			{
				var area = button.Find(point).gameObject.AddComponent<BoxCollider2D>();
				area.size = new Vector2(1f, 1f);
				area.transform.localPosition = point == "StartPoint" ? Vector3.zero : new Vector3(0f, -2f, 0f);
			}
			button.Find("StartPoint").gameObject.AddComponent<SlingShotStartPoint>();
			button.Find("EndPoint").gameObject.AddComponent<SlingShotEndPoint>();
			return root;
		}

		/// <summary>An ingame question popup: its popup_base with the OK and cancel buttons wired to Ok / Cancel.</summary>
		static GameObject BuildQuestionPopup(string name, string type = "popup_base", params string[] parts)
		{
			var root = BuildPrefab(name, new[] { ":" + type, "btn_ok:UIButton", "btn_cancel:UIButton", "text_question:UILabel" }.Concat(parts).ToArray(), true);
			var popup = root.GetComponent<popup_base>();
			root.transform.Find("btn_ok").GetComponent<UIButton>().onClick.Add(new EventDelegate(popup, "Ok"));
			root.transform.Find("btn_cancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(popup, "Cancel"));
			return root;
		}

		/// <summary>A skill card: its use button wired to the card's OnClick_Use.</summary>
		static GameObject BuildSkillCard()
		{
			var root = BuildPrefab("Skill_Card", new[] { ":UIMessageSkillCard", "btn_use:UIButton" }, true);
			root.transform.Find("btn_use").GetComponent<UIButton>().onClick.Add(new EventDelegate(root.GetComponent<UIMessageSkillCard>(), "OnClick_Use"));
			return root;
		}

		/// <summary>The online game's first popup (who plays first): the seats' HUDs and cards that popup_choose_first_player finds by searching.</summary>
		static GameObject BuildChooseFirstPlayer()
		{
			var parts = new System.Collections.Generic.List<string> { "img_011", "INGAME_LOADING" };
			for (int i = 1; i <= 4; i++)
				foreach (var part in new[] { "HUD_0{0}/text_player_name:UILabel", "HUD_0{0}/guild_name/label:UILabel", "HUD_0{0}/img_name_bar:UISprite",
					"HUD_0{0}/char_portrait:UITexture", "HUD_0{0}/flag:UITexture", "HUD_0{0}/balloon_item", "img_card_back_hud_0{0}/img_card",
					"img_card_back_hud_0{0}/img_card_num/text_num:UILabel" })
					parts.Add(string.Format(part, i));
			return BuildPrefab("INGAME_POPUP_CHOOSE_FIRST_PLAYER", parts.ToArray(), true);
		}

		static partial void RegisterIngamePrefabs()
		{
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_POPUP_CHOOSE_FIRST_PLAYER", BuildChooseFirstPlayer);
			Resources.RegisterPrefab("UI/Prefab/Common/Skill_Card", BuildSkillCard);
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_POPUP_JAILBREAK", () => BuildQuestionPopup("INGAME_POPUP_JAILBREAK", "popup_jail_break", "sp_bg", "money_costs:UILabel"));
			foreach (var popup in new[] { "TUTORIAL_POPUP_EXIT", "TUTORIAL_POPUP_EXIT_REPLAY" })
				Resources.RegisterPrefab("UI/Prefab/InGame/" + popup, () => BuildQuestionPopup(popup));
			foreach (var id in new[] { "05", "06", "07" })
				Resources.RegisterPrefab("Model/character/char_" + id + "/char_" + id + "_ingame", () => BuildPrefab("char_" + id + "_ingame", s_ingameCharacter, true));
			foreach (var alert in new[] { "INGAME_STATUS_ALERT_SKILL_BUFF", "INGAME_STATUS_ALERT_SKILL_DEBUFF" })
				Resources.RegisterPrefab("UI/Prefab/InGame/" + alert, () => BuildPrefab(alert, new[] { "skill_name:UILabel", "skill_turn:UILabel" }, true));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_STATUS_ALERT_PAY_TOLL", () => BuildPrefab("INGAME_STATUS_ALERT_PAY_TOLL", new[] { "txt_money:UILabel", "TOLL_DISCOUNT/text_02:UILabel" }, true));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_OBJECT_BUILDING", () => BuildPrefab("INGAME_OBJECT_BUILDING", new[] { "building4" }, true));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_POPUP_BETTING", () => BuildPrefab("INGAME_POPUP_BETTING", s_bettingPopup, true));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_POPUP_PLAYER_INFO", () => BuildPrefab("INGAME_POPUP_PLAYER_INFO", s_playerInfoPopup, true));
		}

		/// <summary>A player's info popup (a touch on his HUD): the prefab holds popup_player_info, whose Awake finds its buttons and slots.</summary>
		static readonly string[] s_playerInfoPopup =
		{
			":popup_player_info", "btn_add_friends", "btn_add_ing_friends", "btn_my_friends", "btn_npc", "btn_auto_game", "btn_auto_game_ing",
			"btn_auto_game_off", "character_slot/stat_info", "character_slot/3d_root", "character_info/sp_char_name:UILabel",
			"dice_slot/sp_dice_name:UILabel", "sp_bg",
		};

		/// <summary>The betting popup (a block of one's own): the three bets, the bet buttons and the labels popup_betting finds by searching.</summary>
		static readonly string[] s_bettingPopup =
		{
			":popup_betting", "sp_bg", "text_now_toll:UILabel", "text_apply_toll:UILabel", "text_block_name:UILabel", "text_batting:UILabel", "HUD_01_position",
			"betting_button_icon_x1/img_select", "betting_button_icon_x1/button_left",
			"betting_button_icon_x2/img_select", "betting_button_icon_x2/button_left", "betting_button_icon_x2/complete_type/img_x2:UISprite", "betting_button_icon_x2/img_x2:UISprite",
			"betting_button_icon_x4/img_select", "betting_button_icon_x4/button_left", "betting_button_icon_x4/disabled_type/img_4x:UISprite", "betting_button_icon_x4/img_4x:UISprite",
			"betting_button_off", "betting_button_none", "betting_button_on/img_joy_arrow", "betting_button_on/betting_fee:UILabel", "betting_button_on/img_text_FREE:UILabel",
		};
	}
}
