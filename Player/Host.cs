// The host's part of what Unity's player and the game's scenes and prefabs would do: the build settings
// of a player build, the scene table (which objects each scene holds) and the prefabs whose objects
// the code needs. Everything else comes from the game's own code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	public static partial class Host
	{
		public const string FirstScene = "scene_splash";

		/// <summary>Scene name to the scene message component its "MainMessage" object holds.</summary>
		static readonly Dictionary<string, string> s_sceneMessages = new Dictionary<string, string>
		{
			{ "scene_login", "LoginSceneMessage" },
			{ "scene_charcreate", "CreateSceneMessage" },
			{ "scene_lobby", "LobbySceneMessage" },
			{ "scene_room", "RoomSceneMessage" },
			{ "scene_shop", "ShopSceneMessage" },
			{ "scene_guild", "GuildSceneMessage" },
			{ "scene_guild_create", "GuildCreateSceneMessage" },
			{ "scene_inventory", "InventorySceneMessage" },
			{ "scene_class", "ClassSceneMessage" },
			{ "scene_complete", "CompleteSceneMessage" },
			{ "scene_dice", "DiceSceneMessage" },
			{ "scene_dice_gacha", "DiceGachaSceneMessage" },
			{ "scene_character", "CharacterSceneMessage" },
			{ "scene_skill", "SkillSceneMessage" },
			{ "scene_skill_gacha", "SkillGachaSceneMessage" },
		};

		/// <summary>Scene name to the objects the scene holds besides its "MainMessage": where the character screen stands the equipped 3D
		/// character (GUIcharacter finds "character_3D"; the lobby's seat is its UI root's).</summary>
		static readonly Dictionary<string, string> s_sceneObjects = new Dictionary<string, string>
		{
			{ "scene_character", "character_3D" },
		};

		/// <summary>Sets up the player (build settings, scenes, prefabs) and loads the first scene.</summary>
		public static void Boot(string firstScene = FirstScene)
		{
			// A player build without asset bundles: everything loads from Resources; the log is on.
			BuildSetting._useResources = true;
			BuildSetting._isShowLog = true;
			BuildSetting._isLiveBinary = false;
			PlayerPrefs.SetInt(PlayerPrefsKey.LOG_ON, 1);

			RegisterScenes();
			RegisterPrefabs();
			RegisterLobbyPrefabs();
			RegisterRoomPrefabs();
			RegisterIngamePrefabs();
			RegisterInventoryPrefabs();
			RegisterShopPrefabs();
			RegisterSocialPrefabs();
			RegisterOptionsPrefabs();
			SceneManager.LoadNow(firstScene);
		}

		static void RegisterScenes()
		{
			SceneManager.Register(GameGlobal.GetSceneName(GameGlobal.SCENE.SCENE_GAME), BuildGame);
			SceneManager.Register("scene_splash", BuildSplash);
			SceneManager.Register("testapp", BuildTestApp);
			SceneManager.Register("scene_update", () => { });
			SceneManager.Register("scene_clear", () => { });
			foreach (GameGlobal.SCENE scene in Enum.GetValues(typeof(GameGlobal.SCENE)))
			{
				string name = GameGlobal.GetSceneName(scene);
				if (name == "scene_splash" || name == "scene_none" || scene == GameGlobal.SCENE.SCENE_GAME)
					continue;
				string message;
				s_sceneMessages.TryGetValue(name, out message);
				SceneManager.Register(name, () => BuildSceneMessage(name, message));
			}
		}

		/// <summary>The first scene: the splash screen's UI Root with the Splash script and its logos.</summary>
		static void BuildSplash()
		{
			var root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			AddChild<UITexture>(root, "title_bg");
			AddChild<UIWidget>(root, "cytavik_ci").alpha = 0f;
			AddChild<UIWidget>(root, "welmeza_ci").alpha = 0f;
			root.AddComponent<Splash>();
		}

		/// <summary>The game scene: the board's camera (camera_control finds "Main Camera"), the client's own server for tutorial and test play
		/// (ingame_main finds it in its Awake) and the "MainMessage" object with the game itself.</summary>
		static void BuildGame()
		{
			var camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>().orthographic = true;
			// the client's own server on an object of its own: dummy_server.BuildBlockMap names its object after the blocks it reads
			SetUpDummyServer(new GameObject("dummy_server").AddComponent<dummy_server>());
			var go = new GameObject("MainMessage");
			go.SetActive(false);	// the scene's values are set before Awake
			go.AddComponent<Block_Pick>();
			go.AddComponent<ingame_main>().UseDummyServer = TestPlay;
			go.SetActive(true);
		}

		/// <summary>The SDK test screens: the SDK sample's menu with every test view of the game.</summary>
		static void BuildTestApp()
		{
			var go = new GameObject("TutorialMenu");
			go.AddComponent<TutorialMenu>();
			foreach (var type in typeof(GameGlobal).Assembly.GetTypes())
				if (typeof(TutorialView).IsAssignableFrom(type) && !type.IsAbstract)
					go.AddComponent(type);
		}

		/// <summary>A game scene: its "MainMessage" object with the scene's message component.</summary>
		static void BuildSceneMessage(string scene, string messageType)
		{
			string objects;
			if (s_sceneObjects.TryGetValue(scene, out objects))
			{
				Transform parent = null;
				foreach (var part in objects.Split('/'))
				{
					var child = new GameObject(part);
					child.transform.SetParent(parent, false);
					parent = child.transform;
				}
			}
			var go = new GameObject("MainMessage");
			Type type = messageType == null ? null : typeof(GameGlobal).Assembly.GetType(messageType);
			if (type == null)
			{
				Debug.Log("[host] scene " + scene + " holds no scene message in this build");
				return;
			}
			go.AddComponent(type);
		}

		// each screen group's prefab tables, in Host.<Topic>.cs
		static partial void RegisterLobbyPrefabs();
		static partial void RegisterRoomPrefabs();
		static partial void RegisterIngamePrefabs();
		static partial void RegisterInventoryPrefabs();
		static partial void RegisterShopPrefabs();
		static partial void RegisterSocialPrefabs();
		static partial void RegisterOptionsPrefabs();

		static void RegisterPrefabs()
		{
			// The sound mixer asset: its master group with the BGM, SFX and Voice groups.
			var mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("ExcludeAssetBundle/Sound/AudioMixer/AM_Default");
			foreach (var group in new[] { "BGM", "SFX", "Voice" })
				mixer.AddGroup("Master/" + group);

			Resources.RegisterPrefab("UI/Prefab/OutGame/Login_UI_Root", () => BuildPrefab("Login_UI_Root", s_loginRoot));
			// GUIManager's root: each popup layer's camera draws over the others, clearing the depth only (as NGUI's cameras do); the screens'
			// camera is NGUI's event camera (UICamera.mainCamera, which the details popup's skill card wheel places itself by)
			Resources.RegisterPrefab("ExcludeAssetBundle/UIRoot", () =>
			{
				var root = GameObject.CreatePlaceholder("UIRoot");
				for (int layer = 1; layer <= 5; layer++)
					root.transform.Find("PivotPopup/Popup" + layer + "/Camera").gameObject.AddComponent<Camera>().clearFlags = CameraClearFlags.Depth;
				var camera = root.transform.Find("PivotUIRoot/Camera").gameObject;
				camera.AddComponent<Camera>().orthographic = true;
				camera.AddComponent<UICamera>();
				return root;
			});
			// the toast: its clip's event at the clip's end closes it (the toast's time: 2 s, the game guide's toast time when its row names none)
			Resources.RegisterPrefab("UI/Prefab/Common/Resize_Toast_Popup", () =>
			{
				var toast = BuildPrefab("Resize_Toast_Popup", new string[0], true);
				var clip = new AnimationClip { name = "common_popup_toast", length = 2f };
				clip.AddEvent(new AnimationEvent { functionName = "OnFinishToast", time = 2f });
				toast.AddComponent<Animation>().AddClip(clip, clip.name);
				return toast;
			});
			Resources.RegisterPrefab("UI/Prefab/OutGame/Lobby_UI_Root", () =>
			{
				var lobby = BuildPrefab("Lobby_UI_Root", s_lobbyRoot);
				// the side menu's clips: "android_show" shows its buttons, "android_hide" hides them at its end; closed until it is opened
				var menu = lobby.transform.Find("AnchorTop/google_sidemenu/btn_android/menu");
				var animation = menu.gameObject.AddComponent<Animation>();
				foreach (var (clip, shown) in new[] { ("android_show", 1f), ("android_hide", 0f) })
				{
					var c = new AnimationClip { name = clip, length = 0.3f };
					foreach (Transform button in menu)
						c.SetCurve(button.name, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.3f, shown)));
					animation.AddClip(c, clip);
				}
				foreach (Transform button in menu)
					button.gameObject.SetActive(false);
				return lobby;
			});
			// popups and screens whose root holds only the components the code adds (GetPopupRoot<T> and GetComponent<T> find no other screen's
			// script on them); what lies under the root is found or made as asked
			Resources.RegisterPrefab("UI/Prefab/OutGame/Community_Popup", () => KnownRoot(BuildPrefab("Community_Popup", s_communityPopup, true)));
			Resources.RegisterPrefab("UI/Prefab/OutGame/SkillGacha_UI_Root", () => KnownRoot(BuildPrefab("SkillGacha_UI_Root", new string[0], true)));
			Resources.RegisterPrefab("UI/Prefab/OutGame/Inventory_Popup", () => BuildPrefab("Inventory_Popup", s_inventoryPopup, true));
			Resources.RegisterPrefab("UI/Prefab/OutGame/User_Info_Popup", () => BuildPrefab("User_Info_Popup", s_userInfoPopup, true));
			Resources.RegisterPrefab("UI/Prefab/OutGame/User_Character_Popup", () => BuildPrefab("User_Character_Popup", new[] { "btn_close:UIButton" }));
			Resources.RegisterPrefab("UI/Prefab/OutGame/National_Flag_Setting_Popup", () => BuildPrefab("National_Flag_Setting_Popup", s_nationalFlagPopup));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_UI_ROOT", () =>
			{
				var root = BuildPrefab("INGAME_UI_ROOT", IngameRootObjects(), true);
				for (int hud = 1; hud <= 4; hud++)	// the emoticon balloons start hidden: an emoticon shows its player's a while
					root.transform.Find("Anchor/Panel/HUD_0" + hud + "_emoticon_balloon").gameObject.SetActive(false);
				return JoinSlingshot(root);
			});
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_POPUP_BLOCK_INFO", () => BuildPrefab("INGAME_POPUP_BLOCK_INFO", s_blockInfoPopup, true));
			Resources.RegisterPrefab("Model/character/char_01/char_01_ingame", () => BuildPrefab("char_01_ingame", s_ingameCharacter, true));
			Resources.RegisterPrefab("UI/Prefab/InGame/TUTORIAL_INGAME", () => BuildPrefab("TUTORIAL_INGAME", s_tutorialIngame, true));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_MAP_BLOCK_WORLD", () => BuildBoard("INGAME_MAP_BLOCK_WORLD", "Map_Data/world_map"));
			Resources.RegisterPrefab("UI/Prefab/InGame/INGAME_MAP_BLOCK_SMALL", () => BuildBoard("INGAME_MAP_BLOCK_SMALL", "Map_Data/small_map"));
			Resources.RegisterPrefab("ExcludeAssetBundle/UpdateLogic", () =>
			{
				var go = new GameObject("UpdateLogic");
				var popup = GameObject.CreatePlaceholder("Update_Popup");
				popup.addsMissingComponents = false;
				popup.transform.SetParent(go.transform, false);
				var logic = go.AddComponent<UpdateLogic>();
				logic._popup = popup.AddComponent<Update_Popup>();
				return go;
			});
		}

		/// <summary>The objects of the login screen's prefab that the login code looks up by path (component after ':').</summary>
		static readonly string[] s_loginRoot =
		{
			"_GoBI/LOGIN_TITLE",
			"_GoBI/LOGIN_TITLE_EN",
			"_GoBI/LOGIN_TITLE_JP",
			"_GoBI/LOGIN_TITLE_CS",
			"_GoBI/LOGIN_TITLE_CT",
			":BIControl",
			"Anchor/Login/Background:UITexture",
			"Anchor/Login/Anchor - TopRight/Panel/Label:UILabel",
			"Anchor/Login/Anchor - TopRight/Panel/lbl_TempStringKey_checker:UILabel",
			"Anchor/Create",
			"Anchor_Fake/FakeLogin/Label:UILabel",
			"Anchor_Fake/FakeLogin/Tab",
			"Anchor_Fake/FakeLogin/lbl_cur_server_info:UILabel",
			"Anchor_Fake/FakeLogin/lbl_ip:UILabel",
			"Anchor_Fake/FakeLogin/input_id/lbl_id:UILabel",
			"Anchor_Fake/FakeLogin/input_ip/lbl_ip:UILabel",
			"Anchor_Fake/FakeLogin/input_uselocalwebserver/btn_uselocalwebserver:UIToggle",
			"Anchor_Fake/FakeLogin/input_developer_log/btn_developer_log:UIToggle",
			"Anchor_Fake/FakeLogin/input_create/btn_create:UIToggle",
			"Anchor_Fake/FakeLogin/input_tutorial/btn_tutorial:UIToggle",
			"Anchor_Fake/FakeLogin/Tab/btn_language/lblName:UILabel",
			"Anchor_bottom/panel/TouchScreen:UIButton",
			"Anchor_bottom/panel/Progress Bar:UISlider",
			"Anchor_bottom/panel/Progress Bar/Label:UILabel",
			"Anchor_bottom/panel/JoypleLogin/btn_GuestLogin:UIButton",
			"Anchor_bottom/panel/JoypleLogin/btn_GuestLogin/Label:UILabel=Guest",
			"Anchor_bottom/panel/JoypleLogin/btn_FacebookLogin:UIButton",
			"Anchor_bottom/panel/JoypleLogin/btn_FacebookLogin/Label:UILabel=Facebook",
			"Anchor_bottom/panel/JoypleLogin/btn_EmailLogin:UIButton",
			"Anchor_bottom/panel/JoypleLogin/btn_EmailLogin/Label:UILabel=E-mail",
			"Anchor_bottom/panel/JoypleLogin_china",
			"Anchor_Contract/panel/Terms/check_privacy:UIToggle",
			"Anchor_Contract/panel/Terms/check_provision:UIToggle",
			"Anchor_China_License/panel/china/lb_china_license:UILabel",
			"SocFX_text_logo/SocFX_text_angryBirds",
			"SocFX_text_logo/SocFX_text_neonDice",
		};

		/// <summary>The objects of the lobby's prefab that GUIlobby looks up by path or by name (component after ':').</summary>
		static readonly string[] s_lobbyRoot =
		{
			"Anchor/User_Info/user_name/lb_nickname:UILabel",
			"Anchor/User_Info/user_name/ico_vip:UITexture",
			"Anchor/User_Info/Level/lb_level:UILabel",
			"Anchor/User_Info/Level_gauge:UIProgressBar",
			"Anchor/User_Info/Level_gauge/lb_gauge:UILabel",
			"Anchor/User_Info/btn_vip",
			"Anchor/User_Info/national_flag/tx_flag:UITexture",
			"Anchor/character_info/joy/lb_joy:UILabel",
			"Anchor/character_info/dice_info/dice_Texture:UITexture",
			"Anchor/Menu/btn_inventory:UIButton",
			"Anchor/Menu/btn_community:UIButton",
			"Anchor/Menu/btn_shop:UIButton",
			"Anchor/Menu/btn_mission:UIButton",
			"Anchor/Menu/btn_mailbox",
			"Anchor/Game_start/btn_quick_start",
			"Anchor/Game_start/btn_champion:UIButton",
			"Anchor/Game_start/btn_champion/notice/balloon/lb_time:UILabel",
			"Anchor/CharacterRoot/SeatPosition",	// where the equipped 3D character stands (GameObject.Find, once a login)
			"AnchorTop/grp_notice",
			"AnchorTop/google_sidemenu/menu_1",
			"AnchorTop/google_sidemenu/menu_2",
			"AnchorTop/google_sidemenu/btn_android/menu/btn_achievement",
			"AnchorTop/google_sidemenu/btn_android/menu/btn_ranking",
		};

		/// <summary>The objects of the game scene's UI root that ingame_main looks up by path or by (part of) its name; the
		/// code finds them by searching the hierarchy, so they must exist (their components are added when asked for).</summary>
		static readonly string[] s_ingameRoot =
		{
			"Anchor/popup_panel/img_blackbox",
			"Anchor/Reconnected/Sprite",
			"Anchor/Panel/btn_movable_tolls",
			"Anchor/Panel/new_emoticon/btn_emoticon",
			"Anchor/Panel/new_emoticon/emo_btn_1",
			"Anchor/Panel/new_emoticon/emo_btn_2",
			"Anchor/Panel/new_emoticon/emo_btn_3",
			"Anchor/Panel/new_emoticon/emo_btn_4",
			"Anchor/Panel/auto_progress/btn_auto_progress",
			"Anchor/Panel/alert_mount",
			"Anchor/Panel/ingame_chat",
			"Anchor/Panel/game_finish_alert",
			"Anchor/Panel/select_target_alert",
			"Anchor/Panel/INGAME_UI_EFFECT_MYTURN",
			"Anchor/Panel/INGAME_UI_EFFECT_DANGER_TURN_END",
			"Anchor/Panel/INGAME_UI_EFFECT_TOLL_INCREASE",
			"Anchor/Panel/INGAME_DICE_NUM",
			"Anchor/Panel/INGAME_DICE_CONTROL",
			"Anchor/Panel/Empty_Click",
			"Anchor/Panel/HUD_Money",
			"Anchor/Panel/HUD_Money_stat",
			"Anchor/Panel/btn_SkillCancel",
			"Anchor/Panel/skill_history",
			"Anchor/Panel/skillcard_select_center",
			"Anchor/Panel/turn_info/bg_turn",
			"Anchor/Panel/turn_info/count_flip",
			"Anchor/Panel/turn_info/draw_turn_remaining_label",
			"Anchor/Panel/turn_info/total_betting_money_label",
			"Anchor/Panel/turn_info/txt_type_betting",
			"Anchor/Panel/turn_info/txt_type_default",
			"Anchor/Panel/turn_info/txt_type_skillcard_drow",
			"Anchor/Panel/turn_info/txt_type_skillcard_next_drow",
			"Anchor/Panel/turn_info/txt_type_turn_remaining",
			"AlwaysOnTop/Panel",
			"AnchorTop/HUD_03",
			"AnchorTop/HUD_04",
			"AnchorTop/ai_mode_btn_exit",
			"AnchorBottom/HUD_01/gold_cow_lose_alert",
			"AnchorBottom/HUD_02",
			"AnchorBottom/btn_exit/main/btn_exit",
			"AnchorBottom/slingshot_rollbutton/StartPoint",
			"AnchorBottom/slingshot_rollbutton/EndPoint",
			"AnchorBottom/slingshot_rollbutton:UISlingShotButton",
		};

		/// <summary>The ingame UI root's objects, with the digit flips of the turn counter (GameStatusAlert.SetFlip: "01"/"02", flip_00..flip_09).</summary>
		static string[] IngameRootObjects()
		{
			var objects = new List<string>(s_ingameRoot);
			objects.AddRange(s_ingameRootParts);
			foreach (var digit in new[] { "01", "02" })
				for (int i = 0; i <= 9; i++)
					objects.Add("Anchor/Panel/turn_info/count_flip/" + digit + "/flip_0" + i);
			for (int hud = 1; hud <= 4; hud++)
			{
				var root = (hud <= 2 ? "AnchorBottom" : "AnchorTop") + "/HUD_0" + hud + "/";
				foreach (var part in s_ingameHud)
					objects.Add(root + part);
				foreach (var part in new[] { "img_emo", "up_balloon", "bottom_balloon", "img_emo_1", "img_emo_2", "img_emo_3", "img_emo_4" })
					objects.Add("Anchor/Panel/HUD_0" + hud + "_emoticon_balloon/" + part);
			}
			return objects.ToArray();
		}

		/// <summary>A player's HUD: the objects GamePlayer.SetupPlayerHUD finds by searching.</summary>
		static readonly string[] s_ingameHud =
		{
			"main/hud_bg", "main/bg_moneyinfo", "main/img_portrait:UITexture", "main/txt_name:UILabel", "main/bg_character/line:UISprite",
			"main/Progress Bar/Foreground:UISprite", "main/Progress Bar_white", "main/iocn_grade", "main/img_red_team", "main/img_blue_team",
			"main/bankruptcy", "main/skill_status_infomation/img_buff_icon", "main/skill_status_infomation/img_debuff_icon",
			"main/skill_status_infomation/buff_text:ScrollText", "main/ability_status_infomation/buff_text:ScrollText",
			"ITEM/own_building/label:UILabel", "main/ranking/rank_ani/txt_rankingNum/txt:UILabel", "main/BuyoutInfo/label:UILabel", "main/SkillInfo/label:UILabel",
			"main/bg_moneyinfo/txt_money:UILabel", "main/bg_moneyinfo/txt_joy:UILabel", "main/bg_moneyinfo/img_text_FREE", "main/JAILBREAK_REMAINING_TURN",
			"main/INGAME_MONEY_IN/Label:UILabel", "main/INGAME_MONEY_OUT/Label:UILabel", "main/INGAME_LOAN_IN/Label:UILabel", "main/INGAME_LOAN_OUT/Label:UILabel",
			"main/INGAME_MONEY_IN/group", "main/INGAME_MONEY_OUT/group", "main/INGAME_LOAN_IN/group", "main/INGAME_LOAN_OUT/group",
		};

		/// <summary>The ingame block info popup: the boards' labels and sprites that popup_block_info finds by searching.</summary>
		static readonly string[] s_blockInfoPopup =
		{
			"main/special_block/img_explanation:UISprite", "main/special_block/text_explanation:UILabel",
			"main/special_block/text_name:UILabel", "main/special_block/text_name2:UILabel",
			"main/resort_block/text_name:UILabel", "main/resort_block/text_money:UILabel", "main/resort_block/text_tolls_increase:UILabel",
			"main/normal_block/text_name:UILabel", "main/normal_block/text_money:UILabel", "main/normal_block/text_tolls_increase:UILabel",
		};

		/// <summary>A character's board model: its "main_root" bone with the model under it (ingame_character takes the object after
		/// main_root as its animated root) and the mounts its shadow and marks stand on.</summary>
		static readonly string[] s_ingameCharacter = { "main_root/model", "shadow_mount", "mark_mount" };

		/// <summary>The ingame tutorial's root: what direction_tutorial finds by searching.</summary>
		static readonly string[] s_tutorialIngame = { "touch_effect_10" };

		/// <summary>The lobby's popups: the objects their code finds by searching the hierarchy (the rest, and components, are added when asked for).</summary>
		static readonly string[] s_communityPopup = { "btn_friend", "btn_ranking", "btn_guild", "btn_close" };
		static readonly string[] s_inventoryPopup = { "btn_dice", "btn_character", "btn_skillcard", "btn_treasure_box", "btn_close" };
		static readonly string[] s_nationalFlagPopup = { "panel/Grid", "btn_close:UIButton" };
		static readonly string[] s_userInfoPopup =
		{
			"btn_close", "lb_user_nick", "txtr_char", "lb_user_level", "national_flag", "btn_vip_info", "btn_change_nick",
			"lblRemainDay", "ico_record", "lb_record_value", "lb_no_record_value:UILabel=user_info_no_record", "btn_share_record", "sp_vip_card",
		};

		static GameObject KnownRoot(GameObject root)
		{
			root.addsMissingComponents = false;
			return root;
		}

		/// <summary>A prefab: a placeholder root with the named objects (path[:Component[=label text, or its string table key]]).</summary>
		static GameObject BuildPrefab(string name, string[] objects, bool addsMissingComponents = false)
		{
			var root = GameObject.CreatePlaceholder(name);
			root.addsMissingComponents = addsMissingComponents;
			foreach (var entry in objects)
			{
				var parts = entry.Split(new[] { ':' }, 2);
				var child = parts[0].Length == 0 ? root : root.transform.Find(parts[0]).gameObject;
				for (var t = child.transform; t != root.transform; t = t.parent)
					t.gameObject.addsMissingComponents = addsMissingComponents;
				if (parts.Length < 2)
					continue;
				var comp = parts[1].Split(new[] { '=' }, 2);
				var type = typeof(UIWidget).Assembly.GetType(comp[0]) ?? typeof(GameGlobal).Assembly.GetType(comp[0]);
				var component = child.AddComponent(type);
				if (comp.Length > 1 && component is UILabel label)
					label.text = StringManager.Instance().GetString(comp[1]);
			}
			return root;
		}

		/// <summary>A map's block prefab, from the same map JSON that dummy_server.LoadMap reads: a root whose children are
		/// the blocks in id order ("START" first, as ingame_main.AllocBlockID numbers them), each with its block_link (type,
		/// next/prev/by wired), block_deal (toll id, group) or block_resort (toll id) and its "block_ani" with the "char_mount" the
		/// pieces stand on, the "ground" (a resort's with its animation) and the "building_mount" buildings go on; a prison has its
		/// animation, its front and back bars and its "fish" with theirs.
		/// The blocks go round a square ring, a side a quarter of them; a block with a "position" stands on that block's place
		/// (the small board's cross side, where one block of a place shows): each block of such a place has the animation its change
		/// plays and the parts of its kind that ingame_main.UniqueActiveBlock shows or hides.</summary>
		static GameObject BuildBoard(string name, string mapJson)
		{
			var map = System.Text.Json.JsonDocument.Parse(Resources.Load<TextAsset>(mapJson).text).RootElement.GetProperty("BLOCKS");
			var root = new GameObject(name);
			var blocks = new Dictionary<int, GameObject>();
			var places = map.EnumerateArray().Select(b => b.TryGetProperty("position", out var p) ? p.GetInt32() : b.GetProperty("id").GetInt32()).ToList();
			int side = Math.Max(1, places.Distinct().Count() / 4), index = 0;
			foreach (var b in map.EnumerateArray())
			{
				int id = b.GetProperty("id").GetInt32(), place = places[index++], along = place % side, edge = place / side;
				var go = new GameObject(b.GetProperty("name").GetString());
				go.transform.SetParent(root.transform, false);
				float x = edge == 0 ? -along : edge == 1 ? -side : edge == 2 ? -side + along : 0f;
				float y = edge == 0 ? 0f : edge == 1 ? along : edge == 2 ? side : side - along;
				go.transform.position = new Vector3(x, y, 0f);
				var ani = new GameObject("block_ani");
				ani.transform.SetParent(go.transform, false);
				foreach (var part in new[] { "char_mount", "ground", "building_mount" })
					new GameObject(part).transform.SetParent(ani.transform, false);
				if ((ingame_main.Block.Type)b.GetProperty("type").GetInt32() == ingame_main.Block.Type.BT_MINI_BATTLE)
				{
					var number = new GameObject("minibattle_number");
					number.transform.SetParent(ani.transform, false);
					for (int i = 0; i < 3; i++)
					{
						var position = new GameObject("number_position_" + i);
						position.transform.SetParent(number.transform, false);
						for (int j = 0; j < 10; j++)
							new GameObject("number_" + j).transform.SetParent(position.transform, false);
					}
					number.AddComponent<MiniBattleStep>();
				}
				var link = go.AddComponent<block_link>();
				link.blockType = (ingame_main.Block.Type)b.GetProperty("type").GetInt32();
				link.blockName = go.name;
				if (link.blockType == ingame_main.Block.Type.BT_DEAL)
				{
					var deal = go.AddComponent<block_deal>();
					deal._tollID = b.GetProperty("tollID").GetInt32();
					deal._group = b.GetProperty("group").GetInt32();
				}
				else if (link.blockType == ingame_main.Block.Type.BT_RESORT)
				{
					go.AddComponent<block_resort>()._tollID = b.GetProperty("tollID").GetInt32();
					ani.transform.Find("ground").gameObject.AddComponent<Animation>();	// the resort's ground clips (ingame_main.Clear plays its disappearing)
				}
				else if (link.blockType == ingame_main.Block.Type.BT_PRISON || link.blockType == ingame_main.Block.Type.BT_PRISON_TAX)
				{
					// the prison's bounce clips, its front and back bars' lock clips and its fish's (block_control.DirectionPrison plays them)
					go.AddComponent<Animation>();
					foreach (var bars in new[] { "INGAME_OBJECT_PRISON_FRONT", "INGAME_OBJECT_PRISON_BACK" })
						AddChild<Animation>(ani, bars);
					AddChild<Animation>(go, "fish");
				}
				if (places.Count(p => p == place) > 1)
				{
					go.AddComponent<Animation>();
					foreach (var part in s_crossParts.TryGetValue(link.blockType, out var parts) ? parts : new string[0])
						new GameObject(part).transform.SetParent(ani.transform, false);
				}
				blocks[id] = go;
			}
			foreach (var b in map.EnumerateArray())
			{
				var link = blocks[b.GetProperty("id").GetInt32()].GetComponent<block_link>();
				link.nextBlock = blocks[b.GetProperty("next").GetInt32()];
				link.prevBlock = blocks[b.GetProperty("prev").GetInt32()];
				if (b.TryGetProperty("by", out var by))
					link.byBlock = blocks[by.GetInt32()];
			}
			return root;
		}

		/// <summary>The parts of a cross side's block that ingame_main.UniqueActiveBlock shows or hides, by its kind (others: its block_ani).</summary>
		static readonly Dictionary<ingame_main.Block.Type, string[]> s_crossParts = new Dictionary<ingame_main.Block.Type, string[]>
		{
			{ ingame_main.Block.Type.BT_GOOD_CROSS, new[] { "block_cross1", "tile00_d_01_00" } },
			{ ingame_main.Block.Type.BT_BAD_CROSS, new[] { "block_cross2", "name_019" } },
			{ ingame_main.Block.Type.BT_TRIP_WORLD, new[] { "block_cross1", "tile00_d_01_00", "fx_block_change_good" } },
			{ ingame_main.Block.Type.BT_EXEC_GOLD_COW, new[] { "block_2way_y", "name01_01", "fx_block_change_goldcow" } },
		};

		static T AddChild<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}
	}
}
