/*
 * Drives one player's in-game HUD card and the effects shown on that player's character. Init
 * stores the player's account, equipment and play data and picks a color set; SetupPlayerHUD then
 * looks up the HUD's child widgets by name, colors them, creates the buff alerts under the UI root
 * and wires the money-panel click, so the HUD property must be assigned between the two calls.
 * OnGetTurn brightens the card and starts the ProcessLimitTime countdown by name, while OnLostTurn
 * and Clear darken it, stop that coroutine and refill the gauges. RefreshPlayerBuffUI and
 * RefreshPlayerAbilityBuffUI read the per-player buff state kept by ingame_main and update panels,
 * alerts and particle effects. A click on the card opens the player-info popup, or picks this
 * player as the skill target while MovePlayerHUDForSkill has opened selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Define;

public class GamePlayer : MonoBehaviour {
	
	/// <summary>
	/// Scene controller supplying roots, cameras, per-player data, HUD indexes and turn state; set
	/// in Init and used by almost every method, so nothing here works before Init.
	/// </summary>
	ingame_main		_main;

	//user info
	USER_EQUIP_INFO 	_equipInfo;
	/// <summary>
	/// Skill deck passed to Init; stored for callers and not read by the methods here.
	/// </summary>
	USER_EQUIP_ITEM_SKILL_LIST_DECK _userSkillDeck;
	USER_INFO		_userInfo;
	/// <summary>
	/// Copied from userInfo.accountSeq in Init; it is the key used for _main.GetPlayers(),
	/// GetHUDIndex and GetCharAlert lookups.
	/// </summary>
	long			_playerID = -1;
	int				_sortIndex = -1;			// key for ingame_main::_player
	/// <summary>
	/// Taken from play info in Init; SetAlertDepth multiplies it by 10 to keep each player's alert
	/// widgets on a separate depth band.
	/// </summary>
	int				_slotIndex = -1;
	/// <summary>
	/// Turn order number from play info, exposed read-only through OrderNum.
	/// </summary>
	int				_orderNum = -1;

	public int		RankInBattle = -1;		// 게임 도중 변하는 순위
	/// <summary>
	/// Final rank, kept apart from RankInBattle and written by callers.
	/// </summary>
	public int		Rank = -1;

	/// <summary>
	/// Picked once in Init from team mode, sort index and character ID; SetupPlayerHUD and the name
	/// alert read it, and SetupPlayerHUD skips recoloring when it is null.
	/// </summary>
	CHARACTER_HUD_COLORSET	_colorSet = null;

	/// <summary>
	/// Set directly by Init-time callers or through the CountryCode property; the property also
	/// reloads the flag texture, while SetupPlayerHUD reads this value to draw the flag once.
	/// </summary>
	public int _countryCode = 1;

	/// <summary>
	/// Exit state received from play info in Init; SetupPlayerHUD turns it into the visible exit
	/// marker by assigning IsExitPlayer, because the HUD does not exist yet when Init runs.
	/// </summary>
	bool			_isExit = false;

	/// <summary>
	/// Root of this player's HUD card; assigned from outside through the HUD property and required
	/// by SetupPlayerHUD, IsExitPlayer and CountryCode before they run.
	/// </summary>
	GameObject		_hud = null;
	/// <summary>
	/// World position of the HUD captured at the end of SetupPlayerHUD, before any MovePlayerHUD
	/// animation changes it.
	/// </summary>
	Vector3			_hudOriginPos;

	long			_curPlayMoneyOnHud = 0;

	/// <summary>
	/// Backing value for IsExitPlayer; its setter also changes HUD objects, so write through the
	/// property once the HUD exists.
	/// </summary>
	bool			_isExitPlayer = false;

	public bool		HasAchieve1stExperience = false;

	public long		maxRankpoint;

	/// <summary>
	/// Projectile effect created hidden in Init under the particle root and reused by the
	/// BFT_BAN_BUYOUT branch, which moves it and hides it again after each shot.
	/// </summary>
	GameObject		_goSkillAnestheticShot;

	/// <summary>
	/// Four nickname colors kept parallel by index with the solo sprite-name tables below, whose
	/// names run red, blue, green, yellow.
	/// </summary>
	static UnityEngine.Color32[] _nickNameColors = new UnityEngine.Color32[] { new Color32(0xFF, 0x4F, 0x4F, 0xFF), new Color32(0x4F, 0x92, 0xFF, 0xFF)
		, new Color32(0x97, 0xD1, 0x41, 0xFF), new Color32(0xFF, 0x8B, 0xAB, 0xFF) };
	/// <summary>
	/// Solo background sprite names; every solo table has four entries in the same color order, one
	/// per player slot.
	/// </summary>
	static string[] _nameBG_String = new string[]{"ingame_frame_user_info_red", "ingame_frame_user_info_blue"
		, "ingame_frame_user_info_green", "ingame_frame_user_info_yellow"
	};
	static string[] _hudBG_String = new string[]{"ingame_frame_hud_moneyinfo_red", "ingame_frame_hud_moneyinfo_blue"
		, "ingame_frame_hud_moneyinfo_green", "ingame_frame_hud_moneyinfo_yellow"
	};
	static string[] _chatacterBG_String = new string[]{"ingame_frame_character_red", "ingame_frame_character_blue"
		, "ingame_frame_character_green", "ingame_frame_character_yellow"
	};
	static string[] _progressBar_String = new string[]{"ingame_hud_gauge_count_red", "ingame_hud_gauge_count_blue"
		, "ingame_hud_gauge_count_green", "ingame_hud_gauge_count_yellow"
	};

	/// <summary>
	/// Widget handles filled by SetupPlayerHUD through child-name lookups; the coloring, gauge,
	/// ranking and click code after it assumes these paths exist in the HUD prefab.
	/// </summary>
	GameObject		_hudBG = null;
	GameObject		_hudMoneyBG = null;
	GameObject		_hudPortrait = null;
	GameObject		_chatacterBG = null;
	GameObject		_nickName = null;
	/// <summary>
	/// Timer gauge driven by ProcessLimitTime; value is the fraction of turn time left, from 1 down
	/// to 0.
	/// </summary>
	GameObject		_limitTimeProgressBar = null;
	/// <summary>
	/// Overlay copy of the timer gauge, hidden at setup and shown by BlinkProgressBar; its active
	/// state is what keeps the blink loop running, so hiding it ends the blink.
	/// </summary>
	GameObject		_limitTimeProgressBarWhite = null;

	// skill buff display
	GameObject _buffInfo = null;
	/// <summary>
	/// Shown for buffs and hidden for debuffs by RefreshPlayerBuffUI; _debuffIcon is set the other
	/// way, so at most one of the two is active.
	/// </summary>
	GameObject _buffIcon = null;
	GameObject _debuffIcon = null;
	ScrollText _buffScrollText = null;

	/// <summary>
	/// Panel for the ability buff; its vertical position depends on whether _buffInfo is shown, so
	/// the two refresh methods both reposition it.
	/// </summary>
	GameObject _abilityBuffInfo = null;
	ScrollText _abilityBuffScrollText = null;
	/// <summary>
	/// World Y of the ability panel recorded at setup; restored when the skill buff panel is
	/// visible so both panels fit, otherwise the panel takes the buff panel's slot.
	/// </summary>
	float	_abilityBuffInfoPosY;

	// skill status alert
	GameObject _curAlert = null;
	/// <summary>
	/// Four alert instances created once in SetupPlayerHUD and toggled afterwards; _curAlert points
	/// at whichever of the buff or debuff alert was shown last and is what UpdateBuffAlertPos
	/// moves.
	/// </summary>
	GameObject _buffAlert = null;
	GameObject _debuffAlert = null;
	GameObject _buffDestroyAlert = null;
	GameObject _debuffDestroyAlert = null;

	/// <summary>
	/// Rank number and its ordinal suffix label; RefreshRankUI writes both, and the suffix is
	/// hidden entirely for Chinese language builds.
	/// </summary>
	UILabel _lbRankingNum = null;
	UILabel _lbRankingSub = null;

	/// <summary>
	/// Component added to render_object in SetupPlayerHUD that plays and clears buff particle
	/// effects on this character.
	/// </summary>
	buffEffect_control _buffEffectControl;

	/// <summary>
	/// Buff type shown at the last refresh; comparing it with the new type is how
	/// RefreshPlayerBuffUI detects a buff being replaced and plays the destroy alert.
	/// </summary>
	BUFF_TYPE _curCharBuffType = BUFF_TYPE.BFT_INVALID;

	/// <summary>
	/// Current darkened state; ChangeDark returns early when it already matches, which keeps the
	/// halve and double color steps paired.
	/// </summary>
	bool _isDark;
	/// <summary>
	/// Set by OnPauseTurn and reset by processClear; while true the countdown and the blink both
	/// freeze.
	/// </summary>
	bool _isPausedTurn;

	/// <summary>
	/// True while this HUD is offered as a skill target; it decides whether a click selects a
	/// target or opens the info popup.
	/// </summary>
	bool _hudBtnWaitingSkillSelect = false;

	/// <summary>
	/// Team-mode sprite names, four entries ordered red, pink, blue, skyblue, so indexes 0 and 1
	/// share the red side and 2 and 3 the blue side, matching the team image choice in
	/// SetupPlayerHUD.
	/// </summary>
	static string[] _nameBG_String_Team = new string[]{"ingame_frame_user_info_red", "ingame_frame_user_info_pink"
		, "ingame_frame_user_info_blue", "ingame_frame_user_info_skyblue"
	};
	static string[] _hudBG_String_Team = new string[]{"ingame_frame_hud_moneyinfo_red", "ingame_frame_hud_moneyinfo_pink"
		, "ingame_frame_hud_moneyinfo_blue", "ingame_frame_hud_moneyinfo_skyblue"
	};
	static string[] _chatacterBG_String_Team = new string[]{"ingame_frame_character_red", "ingame_frame_character_pink"
		, "ingame_frame_character_blue", "ingame_frame_character_skyblue"
	};
	static string[] _progressBar_String_Team = new string[]{"ingame_hud_gauge_count_red", "ingame_hud_gauge_count_pink"
		, "ingame_hud_gauge_count_blue", "ingame_hud_gauge_count_skyblue"
	};
	static UnityEngine.Color32[] _nickNameColors_Team = new UnityEngine.Color32[] { new Color32(0xFF, 0x4F, 0x4F, 0xFF), new Color32(0xFF, 0x8B, 0xAB, 0xFF)
		, new Color32(0x4F, 0x92, 0xFF, 0xFF), new Color32(0x72, 0xD3, 0xFE, 0xFF) };

	/// <summary>
	/// Solo until Init copies the team type from play info; any other value makes SetupPlayerHUD
	/// show a team badge.
	/// </summary>
	TEAM_TYPE _teamType = TEAM_TYPE.TEAM_TYPE_SOLO;

	/// <summary>
	/// Only stores data and creates the hidden projectile effect; no HUD widget is touched here, so
	/// SetupPlayerHUD must follow once HUD has been assigned.
	/// </summary>
	public void Init(ingame_main main, USER_INFO userInfo, USER_PLAY_INFO playInfo
		, USER_EQUIP_INFO equipInfo, USER_EQUIP_ITEM_SKILL_LIST_DECK userSkilDecks, int sortIndex)
	{
		_main = main;
		_sortIndex = sortIndex;

		SlotIndex = playInfo._slotIndex;
		_orderNum = playInfo._orderNum;

		TeamType = (TEAM_TYPE)playInfo._teamType;
		WalletJoy = playInfo._walletJoy;

		_userInfo = userInfo;
		_equipInfo = equipInfo;
		_userSkillDeck = userSkilDecks;
		_playerID = userInfo.accountSeq;

		_isExit = playInfo._isExit;

		// Created once per player and parked inactive; the buy-out branch of RefreshPlayerBuffUI
		// reuses this instance rather than creating new ones.
		_goSkillAnestheticShot = NGUITools.AddChild(_main.ParticleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/skill/eff_skill_AnestheticShotsFired"));
		_goSkillAnestheticShot.SetActive(false);

		bool bTeamMode = DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType);
		// Runs after _equipInfo is assigned because EquipInfo supplies the character ID; the
		// room's play type decides whether the team palette is requested.
		_colorSet = _main.GetColorset(bTeamMode, _sortIndex, EquipInfo.character.iteminfo_char_ID);
	}

	public CHARACTER_HUD_COLORSET ColorSet
	{
		get { return _colorSet; }
	}

	public long PlayerID
	{
		get { return _playerID; }
		set { _playerID = value; }
	}

	public USER_INFO UserInfo
	{
		get { return _userInfo; }
	}

	public USER_EQUIP_INFO EquipInfo
	{
		get { return _equipInfo; }
	}

	public GameObject HUD
	{
		get { return _hud; }
		set { _hud = value; }
	}

	public int SortIndex
	{
		get { return _sortIndex; }
	}

	public Vector3 HUDOriginPos
	{
		get { return _hudOriginPos; }
	}

	public int SlotIndex
	{
		get { return _slotIndex; }
		set { _slotIndex = value; }
	}

	public int OrderNum
	{
		get { return _orderNum; }
	}

	public long CurPlayMoneyOnHud
	{
		get { return _curPlayMoneyOnHud; }
		set { _curPlayMoneyOnHud = value; }
	}

	/// <summary>
	/// Setting true shows the exit marker and hides the flag and bankruptcy marker; setting false
	/// only hides the marker and does not bring the flag back.
	/// </summary>
	public bool IsExitPlayer
	{
		get { return _isExitPlayer; }
		set
		{
			_isExitPlayer = value;
			util.Find(_hud, "exit_player", false).SetActive(_isExitPlayer);

			if (_isExitPlayer)
			{
				util.Find(_hud, "main/national_flag", false).SetActive(false);

				GameObject goBankruptcy = util.FindChildRecursive(_hud.transform, "bankruptcy", false).gameObject;
				goBankruptcy.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The setter needs the HUD to exist; when no flag info exists for the code, the value is still
	/// stored but the previous flag texture stays.
	/// </summary>
	public int CountryCode
	{
		get { return _countryCode; }
		set
		{
			_countryCode = value;
			UITexture flag = util.Find(_hud, "main/national_flag/flag", false).GetComponent<UITexture>();
			NationalFlagInfo nationalFlagInfo = DataManager.instance.GetNationalFlagInfo(_countryCode);
			if (null != nationalFlagInfo)
			{
				string textureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, nationalFlagInfo.resourcePath);
				UtilForNGUI.SetTexture2(flag, textureName);
			}
		}
	}

	/// <summary>
	/// Account numbers strictly between -100 and -10 store a string key in nickName, which is
	/// resolved through StringManager; every other account shows the stored bytes directly. For
	/// example -50 is looked up and -5 or -100 is shown raw.
	/// </summary>
	public string NickName()
	{
		if( _userInfo.accountSeq < -10 && _userInfo.accountSeq > -100 )
		{
			return	StringManager.Instance().GetString(Utility.ByteToString(_userInfo.nickName, -1));
		}
		else
		{
			return Utility.ByteToString(_userInfo.nickName, -1);
		}
	}

	public TEAM_TYPE TeamType
	{
		get{ return _teamType; }
		set{ _teamType = value;}
	}

	public long WalletJoy
	{
		get;
		set;
	}

	public buffEffect_control BuffEffectControl { get { return _buffEffectControl; } }

	/// <summary>
	/// Shifts the depth of every widget in the alert, inactive ones included, by SlotIndex times
	/// 10; slot 2 adds 20. It adds to the current depth, so it must run once per alert, as
	/// SetupPlayerHUD does.
	/// </summary>
	void SetAlertDepth(GameObject alert)
	{
		UIWidget[] objs = alert.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget o in objs)
			o.depth += SlotIndex * 10;
	}

	/// <summary>
	/// Needs Init and the HUD property set first. If the character's item info is missing it
	/// returns after the portrait step, leaving the buff panels, alerts, click trigger and buff
	/// effect control unset, which the buff, click and turn methods rely on.
	/// </summary>
	public void SetupPlayerHUD(int hudIndex)
	{
		_hudBG = util.FindChildRecursive(_hud.transform, "hud_bg", false).gameObject;
		_hudMoneyBG = util.FindChildRecursive(_hud.transform, "bg_moneyinfo", false).gameObject;
		_hudPortrait = util.FindChildRecursive(_hud.transform, "img_portrait", false).gameObject;
		_nickName = util.FindChildRecursive(_hud.transform, "txt_name", false).gameObject;
		_chatacterBG = util.FindChildRecursive(_hud.transform, "bg_character", false).gameObject; 
		_limitTimeProgressBar = util.FindChildRecursive(_hud.transform, "Progress Bar", true).gameObject;
		_limitTimeProgressBarWhite = util.FindChildRecursive(_hud.transform, "Progress Bar_white", true).gameObject;
		_limitTimeProgressBarWhite.SetActive(false);
		_lbRankingNum = util.Find(_hud, "main/ranking/rank_ani/txt_rankingNum", false).gameObject.GetComponent<UILabel>();
		_lbRankingSub = util.Find(_lbRankingNum.gameObject, "txt", false).gameObject.GetComponent<UILabel>();

		// Chinese builds show only the number, without the ordinal suffix label.
		if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_CHINESE)
			_lbRankingSub.gameObject.SetActive(false);

		{
			// update character color

			if (_colorSet != null)
			{
				// Each HUD part takes its own entry of the color set, so the name, backgrounds,
				// ranking, gauge foreground and portrait frame can differ.
				_nickName.GetComponent<UILabel>().color = _colorSet.characterName.rgbColor;

				_hudBG.GetComponent<UISprite>().color = _colorSet.bg.rgbColor;
				_hudMoneyBG.GetComponent<UISprite>().color = _colorSet.moenyBg.rgbColor;
				_chatacterBG.GetComponent<UISprite>().color = _colorSet.portraitBg.rgbColor;

				_lbRankingNum.color = _colorSet.ranking.rgbColor;
				_lbRankingSub.color = _colorSet.ranking.rgbColor;

				util.FindChildRecursive(_limitTimeProgressBar.transform, "Foreground", false).gameObject.GetComponent<UISprite>().color = _colorSet.gauge.rgbColor;
				util.FindChildRecursive(_chatacterBG.transform, "line", false).gameObject.GetComponent<UISprite>().color = _colorSet.portraitFrame.rgbColor;
			}
		}

		// Applied here rather than in Init because the exit marker lives in the HUD, which only
		// exists now.
		if (_isExit)
		{
			IsExitPlayer = true;
		}

		string nickname = NickName();
		_nickName.GetComponent<UILabel>().text = nickname;
		// Switches the label to Arial when StringManager reports that the nickname contains
		// characters from another language.
		_nickName.GetComponent<UILabel>().UseArial = StringManager.Instance().IsExistMismatchedLanguage(nickname);

		ITEM_CHARACTER itemCharacter = null;
		if (!DataManager.instance.GetItemInfo(_equipInfo.character.iteminfo_char_ID, out itemCharacter))
			return;

		_hudPortrait.GetComponent<UITexture>().mainTexture = ResourceManager.Load(string.Format("Sprite/ingame_portrait/{0}", itemCharacter.portraitName)) as Texture;
		// For characters flagged as reversed, the portrait is mirrored only on HUD positions 1 and
		// 2.
		if (DataManager.instance.IsCharPortraitRevere(_equipInfo.character.iteminfo_char_ID))
		{
			int portraitHudIndex = _main.GetHUDIndex(PlayerID);
			if (portraitHudIndex == 1 || portraitHudIndex == 2)
				_hudPortrait.transform.localScale = new Vector3(-1f, 1f, 1f);
		}

		string s;
		GameObject goGrade = util.FindChildRecursive(_hud.transform, "iocn_grade", false).gameObject;
		// Checks icon_grade_1 to icon_grade_8 and activates only the one numbered grade plus 2;
		// grade 0 shows icon_grade_2, and a grade outside -1 to 6 leaves all of them hidden.
		for (int i = 1; i < 9; ++i)
		{
			s = string.Format("icon_grade_{0}", i);
			if (EquipInfo.character.grade + 2 == i)
				goGrade.transform.FindChild(s).gameObject.SetActive(true);
			else
				goGrade.transform.FindChild(s).gameObject.SetActive(false);
		}


		// set hud image - team
		if (TeamType != TEAM_TYPE.TEAM_TYPE_SOLO)
		{
			// In team play sort indexes 0 and 2 get the red badge and 1 and 3 the blue badge, the
			// same pairing as the team color tables.
			if (_sortIndex == 0 || _sortIndex == 2)
				util.FindChildRecursive(_hud.transform, "img_red_team", false).gameObject.SetActive(true);
			else if (_sortIndex == 1 || _sortIndex == 3)
				util.FindChildRecursive(_hud.transform, "img_blue_team", false).gameObject.SetActive(true);
		}

		GameObject goBankruptcy = util.FindChildRecursive(_hud.transform, "bankruptcy", false).gameObject;
		goBankruptcy.SetActive(false);

		// skill buff display
		_buffInfo = util.FindChildRecursive(_hud.transform, "skill_status_infomation", false).gameObject;
		_buffIcon = util.FindChildRecursive(_buffInfo.transform, "img_buff_icon", false).gameObject;
		_debuffIcon = util.FindChildRecursive(_buffInfo.transform, "img_debuff_icon", false).gameObject;
		_buffScrollText = util.FindChildRecursive(_buffInfo.transform, "buff_text", false).gameObject.GetComponent<ScrollText>();

		_abilityBuffInfo = util.FindChildRecursive(_hud.transform, "ability_status_infomation", false).gameObject;
		_abilityBuffScrollText = util.FindChildRecursive(_abilityBuffInfo.transform, "buff_text", false).gameObject.GetComponent<ScrollText>();
		_abilityBuffInfoPosY = _abilityBuffInfo.transform.position.y;

		// Alerts are parented under the shared alert mount of the UI root, not under this HUD, so
		// they stay visible above every card; _curAlert starts on the buff alert so later code
		// always has an alert to work with.
		var alertMount = util.FindChildRecursive(_main.GetUIRoot().transform, "alert_mount", false).gameObject;
		_curAlert = _buffAlert = NGUITools.AddChild(alertMount, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_STATUS_ALERT_SKILL_BUFF"));
		_buffAlert.SetActive(false);
		_debuffAlert = NGUITools.AddChild(alertMount, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_STATUS_ALERT_SKILL_DEBUFF"));
		_debuffAlert.SetActive(false);
		_buffDestroyAlert = NGUITools.AddChild(alertMount, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_STATUS_ALERT_SKILL_BUFF_DESTROY"));
		_buffDestroyAlert.SetActive(false);
		_debuffDestroyAlert = NGUITools.AddChild(alertMount, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_STATUS_ALERT_SKILL_DEBUFF_DESTROY"));
		_debuffDestroyAlert.SetActive(false);

		SetAlertDepth(_buffAlert);
		SetAlertDepth(_debuffAlert);
		SetAlertDepth(_buffDestroyAlert);
		SetAlertDepth(_debuffDestroyAlert);

		// The method name is bound as a string, so renaming Onclik_PlayerHUD would silently break
		// the click; ClearHubButtonEvent removes this trigger.
		UIEventTrigger moneyBgTrigger = _hudMoneyBG.AddComponent<UIEventTrigger>();
		EventDelegate trigger = new EventDelegate();
		trigger.Set(this, "Onclik_PlayerHUD");
		moneyBgTrigger.onClick.Add(trigger);

		_buffEffectControl = util.Find(gameObject, "render_object", false).AddComponent<buffEffect_control>();

		// Captured after setup so callers can return the HUD to its resting place after
		// MovePlayerHUD.
		_hudOriginPos = _hud.transform.position;

		// own block count
		GameObject goBlockCount = util.FindChildRecursive(HUD.transform, "own_building", true).gameObject;
		// Starts at zero; RefreshOwnedBlockCount replaces it with the live count.
		util.Find(goBlockCount, "label", false).GetComponent<UILabel>().text = "0";

		// national flag
		if (!IsExitPlayer)
		{
			// Same flag loading as the CountryCode setter, using the value stored before setup;
			// exited players keep the flag hidden.
			UITexture flag = util.Find(_hud, "main/national_flag/flag", false).GetComponent<UITexture>();
			NationalFlagInfo nationalFlagInfo = DataManager.instance.GetNationalFlagInfo(_countryCode);
			if (null != nationalFlagInfo)
			{
				string textureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, nationalFlagInfo.resourcePath);
				UtilForNGUI.SetTexture2(flag, textureName);
			}
		}

		// start money bonus
		if (!IsExitPlayer)
		{
			GameObject goStartBonus = util.Find(_hud, "START_BONUS", false);
			
			// HUD positions 1 and 2 get the left-hand start-bonus prefabs and every other position
			// the right-hand ones; only position 0 also gets a hidden ability-buff prefab.
			int hIndex = _main.GetHUDIndex(PlayerID);
			if (hIndex == 1 || hIndex == 2)
			{
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_INSTANCES_CITY_CONQUERED_L"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_INSTANCES_FACTOR_L"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_INSTANCES_INCREASE_L"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_START_MONEY_BONUS_L"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_SUPPORT_INVESTMENT_L"));
			}
			else
			{
				if (hIndex == 0)
				{
					GameObject abilityPrefab = util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_ALERT_ITEM_STATUS_SKILL_ABILITYBUFF_HUD"));
					abilityPrefab.SetActive(false);
				}

				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_INSTANCES_CITY_CONQUERED_R"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_INSTANCES_FACTOR_R"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_INSTANCES_INCREASE_R"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_START_MONEY_BONUS_R"));
				util.AddChild(goStartBonus, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_START_ITEM_SUPPORT_INVESTMENT_R"));
			}
		}

		// prepear emotion balloon
		Transform balloonTm = util.FindChildRecursive(_main.GetUIRoot().transform, string.Format("HUD_0{0}_emoticon_balloon", _main.GetHUDIndex(PlayerID) + 1), true);
		// The balloon object name counts from 1, so HUD index 0 uses HUD_01_emoticon_balloon. The
		// emoticon prefab is chosen by the upper-cased character code name.
		GameObject goEmo = util.Find(balloonTm.gameObject, "img_emo", false);
		int charId = _equipInfo.character.iteminfo_char_ID;
		string charCodeName = DataManager.instance._itemCharacterMap[charId].codeName.ToUpper();
		util.AddChild(goEmo, ResourceManager.Load<GameObject>(string.Format("UI/Prefab/InGame/INGAME_EMOTICON_{0}", charCodeName)));
		// HUD indexes 0 and 1 use the bottom balloon and 2 and 3 the top one; any other index
		// leaves both as they are.
		switch (_main.GetHUDIndex(PlayerID))
		{
		case 0:
		case 1:
			util.FindChildRecursive(balloonTm, "up_balloon", false).gameObject.SetActive(false);
			util.FindChildRecursive(balloonTm, "bottom_balloon", false).gameObject.SetActive(true);
			break;
		case 2:
		case 3:
			util.FindChildRecursive(balloonTm, "up_balloon", false).gameObject.SetActive(true);
			util.FindChildRecursive(balloonTm, "bottom_balloon", false).gameObject.SetActive(false);
			break;
		}
		// The balloon is prepared but hidden; ShowEmotionBalloon in ingame_main displays it later.
		balloonTm.gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves and scales the HUD in a straight line at constant speed, keeping its current z. Speed
	/// is distance over moveTime, for example 2 units over 0.5 s gives 4 units per second.
	/// </summary>
	public IEnumerator MovePlayerHUD(Vector3 targetPos, Vector3 targetScale, float moveTime)
	{
		targetPos.z = HUD.transform.position.z;
		float dis = Vector3.Distance(targetPos, HUD.transform.position);
		float moveSpeed = dis / moveTime;

		Vector3 dir = targetPos - HUD.transform.position;
		dir.Normalize();

		float disScale = Vector3.Distance(targetScale, HUD.transform.localScale);
		float moveScaleSpeed = disScale / moveTime;

		Vector3 dirScale = targetScale - HUD.transform.localScale;
		dirScale.Normalize();

		// Steps by frame time, so the last frame can overshoot a little; the assignments after the
		// loop snap to the exact target, and a moveTime of zero or less snaps at once.
		while (0f < moveTime)
		{
			HUD.transform.position += dir * moveSpeed * Time.deltaTime;
			HUD.transform.localScale += dirScale * moveScaleSpeed * Time.deltaTime;

			moveTime -= Time.deltaTime;

			yield return null;
		}

		HUD.transform.position = targetPos;
		HUD.transform.localScale = targetScale;
	}

	public bool WaitingSkillSelect
	{
		get { return _hudBtnWaitingSkillSelect; } 
	}

	/// <summary>
	/// Opens or closes target selection on this HUD and waits for the animation; the flag is set
	/// first so clicks during the animation already use the new mode.
	/// </summary>
	public IEnumerator MovePlayerHUDForSkill(bool active)
	{
		_hudBtnWaitingSkillSelect = active;

		string aniName = "ingame_hud_select_close";
		if (active)
		{
			aniName = "ingame_hud_select_open";

			// 닉네임 알람
			GameObject goAlert = _main.GetCharAlert(PlayerID).OnShowAlert("INGAME_ALERT_CHARACTER_NAME");
			UILabel nameLabel = util.Find(goAlert, "txt_name", false).GetComponent<UILabel>();
			nameLabel.text = NickName();
			nameLabel.color = _colorSet.characterName.rgbColor;
		}
		else
		{
			// Closing removes the name alert, the selection marker and touch effect and hides the
			// owned-block count unless the block toll UI is shown.
			_main.GetCharAlert(PlayerID).OffCurrentAlert();
			if (!_main.IsShowBlockTollUI)
				StartCoroutine(ShowOwnedBlockCount(false));
			util.Find(_hud, "select_target", false).SetActive(false);
			util.Find(_hud, "touch_effect", false).SetActive(false);
		}

		yield return StartCoroutine(util.WaitAnimation(HUD.GetComponent<Animation>(), aniName));

		// Checked again after the wait because a closing call can arrive during the open
		// animation; the marker and touch effect only appear if selection is still open, and the
		// touch effect stays off in the tutorial.
		if (_hudBtnWaitingSkillSelect)
		{
			if (!_main.IsShowBlockTollUI)
				StartCoroutine(ShowOwnedBlockCount(true));
			util.Find(_hud, "select_target", false).SetActive(true);
			util.Find(_hud, "touch_effect", false).SetActive(!GameGlobal.Instance().isIngameTutorial);
		}
	}

	/// <summary>
	/// Called through the UIEventTrigger added in SetupPlayerHUD; the current mode picks a skill
	/// target or opens the info popup.
	/// </summary>
	public void Onclik_PlayerHUD()
	{
		if (_hudBtnWaitingSkillSelect)
		{
			StartCoroutine(ClickPlayerHUDForSkill());
		}
		else
			ClickPlayerHUDForPopup();
	}

	/// <summary>
	/// The popup manager may return null, in which case nothing is shown.
	/// </summary>
	public void ClickPlayerHUDForPopup()
	{
		GameObject goPopup = _main.InGamePopupManager.Show(INGAME_POPUP_TYPE.PLAYER_INFO);
		if (null != goPopup)
		{
			popup_player_info popUp = goPopup.GetComponent<popup_player_info>();
			popUp.Show(this);
		}
	}

	/// <summary>
	/// Turns off the touch effect on every character's HUD so only this click's animation plays,
	/// passes this player's ID to the skill HUD as the target, then hides player selection once the
	/// click animation ends.
	/// </summary>
	public IEnumerator ClickPlayerHUDForSkill()
	{
		// 클릭 연출

		Dictionary<long, GameObject>.Enumerator iter = _main.Characters.GetEnumerator();
		while (iter.MoveNext())
		{
			GameObject go = iter.Current.Value;
			GamePlayer gPlayer = go.GetComponent<GamePlayer>();
			util.Find(gPlayer.HUD, "touch_effect", false).SetActive(false);
		}

		SkillCardHud cardHud = _main.SkillHud;

		// 실드 사용 대상
		cardHud.SetSkillTargetPlayerId(_playerID);

		yield return StartCoroutine(util.WaitAnimation(_hud.GetComponent<Animation>(), "ingame_hud_select_hud_click"));

		cardHud.VisibleUIPlayerSelect(false);
	}

	/// <summary>
	/// Darkens by halving the RGB of every HUD widget and brightens by doubling it. Because the two
	/// steps are exact inverses, the early return on unchanged state is what keeps them paired; two
	/// dark calls in a row would otherwise leave the widgets at a quarter of their color.
	/// </summary>
	public void ChangeDark(bool isDark)
	{
		if (_isDark == isDark)
			return;

		_isDark = isDark;

		UIWidget[] objs = _hud.GetComponentsInChildren<UIWidget>(true);

		foreach (UIWidget obj in objs)
		{
			// Widgets whose full name list, or their parent's, contains START_BONUS or
			// gold_cow_lose_alert keep their colors.
			List<string> names = new List<string>(GameObjectEx.GetFullNames(obj.gameObject));
			if (names.Contains("START_BONUS") || names.Contains("gold_cow_lose_alert"))
				continue;

			List<string> parNames = new List<string>(GameObjectEx.GetFullNames(obj.transform.parent.gameObject));
			if (parNames.Contains("gold_cow_lose_alert"))
				continue;

			if (isDark)
			{
				Color c = obj.color;
				c.r *= 0.5f;
				c.g *= 0.5f;
				c.b *= 0.5f;
				obj.color = c;
			}
			else
			{
				Color c = obj.color;
				c.r *= 2f;
				c.g *= 2f;
				c.b *= 2f;
				obj.color = c;
			}
		}
	}

	/// <summary>
	/// Runs while the white gauge is active. Alpha moves 4 per second between 0 and 1, so each fade
	/// takes about 0.25 s; while the turn is paused alpha is forced to 0 and the fade restarts
	/// upward on resume.
	/// </summary>
	public IEnumerator BlinkProgressBar()
	{
		_limitTimeProgressBarWhite.SetActive(true);

		UISprite progressBarSprite = util.Find(_limitTimeProgressBarWhite, "Foreground", false).GetComponent<UISprite>();
		float alpha = 1f;
		bool down = true;

		while (_limitTimeProgressBarWhite.activeSelf)
		{
			if (!_isPausedTurn && !_main.IsPausedTurnBySkill)
			{
				// The direction flips only at the limits; a frame can push alpha a little past 0
				// or 1 before the next frame turns it back.
				if (1f <= alpha)
					down = true;
				else if (alpha <= 0f)
					down = false;

				if (down)
					alpha -= 4f * Time.deltaTime;
				else
					alpha += 4f * Time.deltaTime;

				progressBarSprite.color = new Color(progressBarSprite.color.r, progressBarSprite.color.g, progressBarSprite.color.b, alpha);
			}
			else
			{
				alpha = 0f;
				progressBarSprite.color = new Color(progressBarSprite.color.r, progressBarSprite.color.g, progressBarSprite.color.b, alpha);
			}

			yield return null;
		}
	}

	/// <summary>
	/// Counts the turn time down on the gauges in 0.1 s steps. Started by name in OnGetTurn so that
	/// StopCoroutine with the same name in processClear can stop it.
	/// </summary>
	public IEnumerator ProcessLimitTime()
	{
		if (!_main.UsePlayerTurnLimiTime)
			yield break;

		int tutorialId = GameGuideManager.Instance().getTutorialID(GAME_GUIDE_TYPE.MATCH_TUTORIAL, 1);
		// No countdown for the owner's turn in the first cycle of a fake play type while the first
		// match tutorial is unfinished.
		if (_main.GameStatus.RemainedCycle == _main.MapLogicInfo.battleTotalCycle && DataManager.instance.IsPlayTypeFake((PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType)
			&& !GameGuideManager.Instance().IsFinishedTutorial(tutorialId) && GameGlobal.Instance().IsOwner(_main._turnControl.CurrentTurnUserId()))
			yield break;

		float remainTime = _main.MapLogicInfo.playerTurnLimiTime;
		int showBalloonType = 0; // 0 : none 1 : show char balloon 2 : show owner balloon

		// Each tick removes 0.1 from the remaining time and then waits 0.1 s, so time is counted
		// in ticks; paused ticks still wait but remove nothing. With a 20 s limit the blink starts
		// after 121 ticks, when 7.9 is left.
		while (0f <= remainTime)
		{
			if (!_isPausedTurn && !_main.IsPausedTurnBySkill)
			{
				remainTime -= 0.1f;
				_limitTimeProgressBar.GetComponent<UISlider>().value = remainTime / _main.MapLogicInfo.playerTurnLimiTime;
				_limitTimeProgressBarWhite.GetComponent<UISlider>().value = remainTime / _main.MapLogicInfo.playerTurnLimiTime;

				// Time-over balloons appear only on other players' turns: the first once elapsed
				// time passes timeOverBalloonTime[0], then the second once it passes [1]; the
				// local counter makes each one appear only once per countdown.
				if (!_main.IsOwnerTurn())
				{
					float elaspedTime = _main.MapLogicInfo.playerTurnLimiTime - remainTime;
					// 타임오버 알림
					if (showBalloonType == 0 && _main.MapLogicInfo.timeOverBalloonTime[0] < elaspedTime)
					{
						StartCoroutine(_main.ShowEmotionBalloon(_playerID, EMOTION_TYPE.ET_TIME_OVER_1, string.Empty, 0, true));
						showBalloonType++;
					}
					if (showBalloonType == 1 && _main.MapLogicInfo.timeOverBalloonTime[1] < elaspedTime)
					{
						StartCoroutine(_main.ShowEmotionBalloon(_playerID, EMOTION_TYPE.ET_TIME_OVER_2, string.Empty, 0, true));
						showBalloonType++;
					}
				}

				// The white gauge's active state keeps a second blink from being started; the
				// blink is started by name so it uses the same string form as the countdown.
				if (!_limitTimeProgressBarWhite.activeSelf && remainTime < 8f)
					StartCoroutine("BlinkProgressBar");
			}

			yield return new WaitForSeconds(0.1f);
		}

		// The loop exits with a value slightly below zero, so both gauges are set to exactly
		// empty.
		_limitTimeProgressBar.GetComponent<UISlider>().value = 0f;
		_limitTimeProgressBarWhite.GetComponent<UISlider>().value = 0f;
	}

	public void OnLostTurn()
	{
		processClear();
	}

	public void Clear()
	{
		processClear();
	}

	/// <summary>
	/// Shared by OnLostTurn and Clear: darkens the card, clears the pause, stops the countdown,
	/// refills both gauges and hides the white gauge, which also ends BlinkProgressBar.
	/// </summary>
	void processClear()
	{
		ChangeDark(true);

		_isPausedTurn = false;

		StopCoroutine("ProcessLimitTime");
		_limitTimeProgressBar.GetComponent<UISlider>().value = 1f;
		_limitTimeProgressBarWhite.GetComponent<UISlider>().value = 1f;

		_limitTimeProgressBarWhite.SetActive(false);
	}

	/// <summary>
	/// Starts the countdown by name; processClear relies on the same name to stop it.
	/// </summary>
	public void OnGetTurn()
	{
		ChangeDark(false);

		StartCoroutine("ProcessLimitTime");
	}

	/// <summary>
	/// Only sets the flag; the running countdown and blink read it on their next tick.
	/// </summary>
	public void OnPauseTurn(bool bIs)
	{
		_isPausedTurn = bIs;
	}

	/// <summary>
	/// Shows the buff currently stored for this player. causeType -1 only refreshes text and
	/// alerts, while any other value also plays the matching particle effect; nothing happens in
	/// simple GUI mode.
	/// </summary>
	public IEnumerator RefreshPlayerBuffUI(int causeType = -1)
	{
		if (_main.simpleGUI)
			yield break;

		ingame_main.Player plData = _main.GetPlayers()[_playerID];
		BUFF_INFO buffInfo = plData.GetBuffInfo();

		// skill buff destroy alert
		if (_curCharBuffType != BUFF_TYPE.BFT_INVALID && buffInfo.buffType != BUFF_TYPE.BFT_INVALID && _curCharBuffType != buffInfo.buffType)
		{
			// A destroy alert plays only when one valid buff replaces a different valid buff; its
			// style follows the previous buff's effect type. The alert is placed by taking the
			// character's viewport position in the world camera, converting it through the UI
			// camera, then moving it 0.1 down.
			BUFF_INFO prevBuffInfo = DataManager.instance.GetBuffInfo(_curCharBuffType);

			GameObject destroyAlert = null;
			if (prevBuffInfo.buffEffectType == BUFF_EFFECT_TYPE.BET_BUFF)
				destroyAlert = _buffDestroyAlert;
			else
				destroyAlert = _debuffDestroyAlert;

			destroyAlert.SetActive(true);
			Camera wCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			Camera uiCamera = NGUITools.FindCameraForLayer(destroyAlert.layer);
			Vector3 pos = uiCamera.ViewportToWorldPoint(wCamera.WorldToViewportPoint(gameObject.transform.position));
			pos.y -= 0.1f;
			pos.z = 0;
			destroyAlert.transform.position = pos;

			_curAlert.GetComponent<Animation>().Play("ingame_alert_out");
			yield return StartCoroutine(util.WaitAnimation(destroyAlert.GetComponent<Animation>(), "ingame_alert_skill_destroy"));

			destroyAlert.SetActive(false);
		}

		// Stored before the new buff is shown so the next refresh compares against it.
		_curCharBuffType = buffInfo.buffType;

		if (buffInfo.buffType != BUFF_TYPE.BFT_INVALID)
		{
			// skill effect
			if (causeType == 4001)
			{
				// With causeType 4001 the target marker on the HUD is shown for 3 seconds and the
				// panel waits until the target effect on the character finishes.
				StartCoroutine(util.DelayDeactive(util.Find(HUD, "eff_Target_hud", false), 3f));
				
				yield return StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_target_character"));
			}

			_buffInfo.SetActive(true);

			if (buffInfo.buffType == BUFF_TYPE.BFT_LOSE_MONEY_BY_DICE || buffInfo.buffType == BUFF_TYPE.BFT_SPEEDING
				|| buffInfo.buffType == BUFF_TYPE.BFT_BAN_PASS_BY)
			{
				ingame_main.Player triggerPl = _main.GetPlayers()[buffInfo.triggerPlayerId];
				// Money in the text is a percentage of the start money for this grade: startJoy
				// 1,000,000 and value 5 give 50,000. These buffs also name the player who applied
				// them.
				long money = (_main.ClassGradeInfo.startJoy * (long)buffInfo.value) / 100;
				_buffScrollText.SetText(string.Format(StringManager.Instance().GetString(buffInfo.buffDesc), StringManager.Instance().GetStringFromMoney(money, false), triggerPl.NickName()));
			}
			else if (buffInfo.buffType == BUFF_TYPE.BFT_HOSTAGE_UNTIL_GET_SKILL || buffInfo.buffType == BUFF_TYPE.BFT_WANTED_UNTIL_PASS_START)
			{
				ingame_main.Player triggerPl = _main.GetPlayers()[buffInfo.triggerPlayerId];
				_buffScrollText.SetText(string.Format(StringManager.Instance().GetString(buffInfo.buffDesc), (int)buffInfo.value, triggerPl.NickName()));
			}
			else if (buffInfo.buffType == BUFF_TYPE.BFT_LUCKY_SEVEN)
			{
				ingame_main.Player triggerPl = _main.GetPlayers()[buffInfo.triggerPlayerId];
				_buffScrollText.SetText(string.Format(StringManager.Instance().GetString(buffInfo.buffDesc), (long)buffInfo.value, triggerPl.NickName()));
			}
			else if (buffInfo.buffType == BUFF_TYPE.BFT_GET_MONEY_BY_DICE || buffInfo.buffType == BUFF_TYPE.BFT_TOUR)
			{
				long money = (_main.ClassGradeInfo.startJoy * (long)buffInfo.value) / 100;
				_buffScrollText.SetText(string.Format(StringManager.Instance().GetString(buffInfo.buffDesc), StringManager.Instance().GetStringFromMoney(money, false)));
			}
			else if (buffInfo.value != 0)
			{
				// Other buffs put the raw value into the text when it is non-zero and show the
				// plain description otherwise.
				_buffScrollText.SetText(string.Format(StringManager.Instance().GetString(buffInfo.buffDesc), (long)buffInfo.value));
			}
			else
			{
				_buffScrollText.SetText((StringManager.Instance().GetString(buffInfo.buffDesc)));
			}

			_buffIcon.SetActive(buffInfo.buffEffectType == BUFF_EFFECT_TYPE.BET_BUFF);
			_debuffIcon.SetActive(buffInfo.buffEffectType == BUFF_EFFECT_TYPE.BET_DEBUFF);

			// Only the alert matching the effect type stays active, and _curAlert is switched to
			// it so UpdateBuffAlertPos and the next destroy step use the right one.
			_buffAlert.SetActive(buffInfo.buffEffectType == BUFF_EFFECT_TYPE.BET_BUFF);
			_debuffAlert.SetActive(buffInfo.buffEffectType == BUFF_EFFECT_TYPE.BET_DEBUFF);
			if (buffInfo.buffEffectType == BUFF_EFFECT_TYPE.BET_BUFF)
				_curAlert = _buffAlert;
			else
				_curAlert = _debuffAlert;
			_curAlert.GetComponent<Animation>().Play("ingame_alert_in");

			UILabel skillNameLabel = util.FindChildRecursive(_curAlert.transform, "skill_name", false).gameObject.GetComponent<UILabel>();
			UILabel skillTurnLabel = util.FindChildRecursive(_curAlert.transform, "skill_turn", false).gameObject.GetComponent<UILabel>();

			StringInfo skillNameStrInfo = StringManager.Instance().GetStringInfo(buffInfo.buffName);
			if (skillNameStrInfo.fontSize != 0)
				skillNameLabel.fontSize = skillNameStrInfo.fontSize;
			// Line breaks in the skill name become spaces so it stays on one line; a font size of
			// 0 keeps the label's own size.
			skillNameLabel.text = skillNameStrInfo.text.Replace("\n", " ");

			// A remaining turn count of 0 shows the count text with 1, a negative count shows it
			// with the infinity sign, and a positive count uses the turn text with the number.
			if (buffInfo.remainTurnCount == 0)
				skillTurnLabel.text = string.Format(StringManager.Instance().GetString("p_skillbuffcount"), 1);
			else if (buffInfo.remainTurnCount < 0)
				skillTurnLabel.text = string.Format(StringManager.Instance().GetString("p_skillbuffcount"), '∞');
			else
				skillTurnLabel.text = string.Format(StringManager.Instance().GetString("p_skillbuffturn"), buffInfo.remainTurnCount);

			// Started by name so the no-buff branch can stop it by the same name.
			StartCoroutine("UpdateBuffAlertPos");

			if (causeType != -1)
			{
				// Clears any running effect first so only the new buff's effect plays.
				_buffEffectControl.ClearBuffEffect();

				switch (buffInfo.buffType)
				{
				case BUFF_TYPE.BFT_STEAL_BLOCK:
					StartCoroutine(StartStealBlockBuffEffect());
					break;
				case BUFF_TYPE.BFT_FIX_DOUBLE_DICE:
					break;
				case BUFF_TYPE.BFT_APPLY_TOLL_INCREASE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("fx_skill_ripOff_use"));
					break;
				case BUFF_TYPE.BFT_APPLY_TOLL_DECREASE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Discount_Coupon_1"));
					break;
				case BUFF_TYPE.BFT_GET_MONEY_FROM_PASSED_CHAR:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Ambush_1"));
					break;
				case BUFF_TYPE.BFT_SPEEDING:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Speeding_1"));
					break;
				case BUFF_TYPE.BFT_HIGH_JUMP:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_High_Jump"));
					break;
				case BUFF_TYPE.BFT_LUCKY_SEVEN:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Lucky_Seven_1"));
					break;
				case BUFF_TYPE.BFT_GET_MONEY_BY_DICE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Dice_of_blessing_1"));
					break;
				case BUFF_TYPE.BFT_LOSE_MONEY_BY_DICE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Divine_Judgment_1"));
					break;
				case BUFF_TYPE.BFT_U_TURN:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Uturn"));

					// U-turn faces the character toward the region of the previous block: a target
					// to the right mirrors render_object and flips the character sprite, otherwise
					// both are reset.
					ingame_main.Block curBlock = _main.GetBlock(plData.CurrentBlockId());
					GameObject nextRegion = _main.GetRegion(curBlock.Prev().Id());
					Transform char_mount = util.FindChildRecursive(nextRegion.transform, "char_mount", false);
					Vector3 dst = char_mount.transform.position;

					GameObject render_object = util.Find(this.gameObject, "render_object", false);
					ingame_character ic = _main.GetIngameCharacter(plData.AccountId());
					if (dst.x > gameObject.transform.position.x)
					{
						render_object.transform.localScale = new Vector3(-1, 1, 1);
						ic.FlipSprite(true);
					}
					else
					{
						render_object.transform.localScale = new Vector3(1, 1, 1);
						ic.FlipSprite(false);
					}

					break;
				case BUFF_TYPE.BFT_CITY_TOUR:
					// The city tour effect plays on the current block's region, not on the
					// character.
					StartCoroutine(_main.GetRegion(plData.CurrentBlockId()).GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_City_Visit"));

					break;
				case BUFF_TYPE.BFT_LIMIT_UPGRADE_BLOCK:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Green_Belt", 0, false));
					break;
				case BUFF_TYPE.BFT_FIX_ODD_DICE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_AllOdd", 0, true, true));
					break;
				case BUFF_TYPE.BFT_FIX_EVEN_DICE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_AllEven", 0, true, true));
					break;
				case BUFF_TYPE.BFT_POWER_BUILD:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_PowerBuild1", 0, false));
					break;
				case BUFF_TYPE.BFT_MOVE_THE_BLESSING:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_MovetheBlessing1", 0, false, true));
					break;
				case BUFF_TYPE.BFT_TOUR:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Tour1", 0));
					break;
				case BUFF_TYPE.BFT_PUSH_MAN:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Pushman", 0, false));
					break;
				case BUFF_TYPE.BFT_FRAUD_DEAL:
					StartCoroutine(_buffEffectControl.StartBuffEffect("Eff_skill_FraudDeal1", 0, false));
					break;
				case BUFF_TYPE.BFT_BAN_PASS_BY:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_YourStop_1", 0, false));
					break;
				case BUFF_TYPE.BFT_BLACK_OUT:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_BlackOut", 0, false));
					break;
				case BUFF_TYPE.BFT_SLOW:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Slow", 0, false));
					break;
				case BUFF_TYPE.BFT_FUNDAGE_COLLECTION:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_XmarsMoney_1", 0, false));
					break;
				case BUFF_TYPE.BFT_DISCHARGE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Discharge_1", 0, false));
					break;
				case BUFF_TYPE.BFT_DICEUPCHAR:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Diceupchar_1", 0, false));
					break;
				case BUFF_TYPE.BFT_DICECONTROL:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_DiceControl", 0, true, true));

					// Shows only the number object from 2 to 12 that equals the buff value, for
					// example value 7 leaves number_7 active; it reads the effect object right
					// after starting it.
					int cnt = 2;
					while (cnt < 13)
					{
						util.Find(_buffEffectControl.CurBuffEffect[0], string.Format("number/number_{0}", cnt), false).SetActive((int)buffInfo.value == cnt);
						++cnt;
					}
					break;
				case BUFF_TYPE.BFT_BAN_BUYOUT:
					GameObject trigger = _main.Characters[buffInfo.triggerPlayerId];
					// The shot flies from the applying player's character to this one over 1
					// second at z -20; its particles are cleared before hiding so the next shot
					// starts clean, then the hit effect plays here.
					_goSkillAnestheticShot.transform.position = new Vector3(trigger.transform.position.x, trigger.transform.position.y, -20);
					_goSkillAnestheticShot.SetActive(true);
					yield return StartCoroutine(util.MovePosition(_goSkillAnestheticShot, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -20), 1f));
					ParticleSystem[] ps = _goSkillAnestheticShot.GetComponentsInChildren<ParticleSystem>(true);
					foreach (ParticleSystem p in ps)
						p.Clear();
					_goSkillAnestheticShot.SetActive(false);

					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_AnestheticShotsFired_2"));
					break;
				case BUFF_TYPE.BFT_HOSTAGE_UNTIL_GET_SKILL:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_SecuringHostages", 0, false));
					break;
				case BUFF_TYPE.BFT_WANTED_UNTIL_PASS_START:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_BountyWanted_1", 0, false));
					break;
				case BUFF_TYPE.BFT_CONFUSION:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_CompassDisappeared"));
					break;
				case BUFF_TYPE.BFT_SHIPWRECK:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Shipwreck"));
					break;
				case BUFF_TYPE.BFT_AVOID_ENEMY_CITY:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_CrewRecruitment"));
					break;
				case BUFF_TYPE.BFT_ARRIVE_ENEMY_CITY:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_MapOfNavy"));
					break;
				case BUFF_TYPE.BFT_EMERGENCE_PIRATE:
					StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_EmergencePirate"));
					break;
				case BUFF_TYPE.BFT_SHARPSHOOTER:
					StartCoroutine(_buffEffectControl.StartBuffEffect("fx_skill_Sharpshooter", 0, false));
					break;
				default:
					break;
				}
			}

			// With the skill buff panel showing, the ability panel returns to its own recorded
			// height.
			if (_abilityBuffInfo.activeInHierarchy)
			{
				Vector3 curPos = _abilityBuffInfo.transform.position;
				curPos.y = _abilityBuffInfoPosY;
				_abilityBuffInfo.transform.position = curPos;
			}
		}
		else
		{
			// No buff: hide the panel and current alert, stop the alert tracking and effects, and
			// move the ability panel into the freed buff slot.
			_buffInfo.SetActive(false);
			_curAlert.SetActive(false);

			StopCoroutine("UpdateBuffAlertPos");

			_buffEffectControl.ClearBuffEffect();

			if (_abilityBuffInfo.activeInHierarchy)
				_abilityBuffInfo.transform.position = _buffInfo.transform.position;
		}
	}

	/// <summary>
	/// Plays the enlarge animation only while the buff panel is shown; HUD indexes 0 and 1 use the
	/// bottom version and others the top version, the same split as the balloons.
	/// </summary>
	public void EnlargeBuffUI()
	{
		if (_buffInfo.activeSelf)
		{
			if (_main.GetHUDIndex(PlayerID) < 2)
				_buffInfo.GetComponent<Animation>().Play("ingame_ui_hud_skill_info_bottom");
			else
				_buffInfo.GetComponent<Animation>().Play("ingame_ui_hud_skill_info_top");
		}
	}

	/// <summary>
	/// Endless loop that keeps _curAlert 0.1 below the character each frame using the same camera
	/// projection as the destroy alert; it ends only through StopCoroutine by name.
	/// </summary>
	public IEnumerator UpdateBuffAlertPos()
	{
		while (true)
		{
			Camera wCamera = NGUITools.FindCameraForLayer(gameObject.layer);
			Camera uiCamera = NGUITools.FindCameraForLayer(_curAlert.layer);
			Vector3 pos = uiCamera.ViewportToWorldPoint(wCamera.WorldToViewportPoint(gameObject.transform.position));
			pos.y -= 0.1f;
			pos.z = 0;
			_curAlert.transform.position = pos;

			yield return null;
		}
	}

	/// <summary>
	/// Shows the ability panel when the player has an ability buff type other than -1 and places it
	/// beside or in place of the skill buff panel. The text only changes when the skill card is
	/// found and has event buffs, taking the third argument of its first event buff; otherwise the
	/// earlier text stays.
	/// </summary>
	public void RefreshPlayerAbilityBuffUI(int skillID = -1)
	{
		ingame_main.Player plData = _main.GetPlayers()[_playerID];

		// ability buff effect
		if (plData.AbilityBuffType != -1)
		{
			_abilityBuffInfo.SetActive(true);
			if (_buffInfo.activeInHierarchy)
			{
				Vector3 curPos = _abilityBuffInfo.transform.position;
				curPos.y = _abilityBuffInfoPosY;
				_abilityBuffInfo.transform.position = curPos;
			}
			else
				_abilityBuffInfo.transform.position = _buffInfo.transform.position;

			ITEM_SKILLCARD skillcardInfo;
			if (DataManager.instance.GetItemInfo(skillID, out skillcardInfo))
			{
				if (skillcardInfo.eventBuffList.Count != 0)
				{
					_abilityBuffScrollText.SetText(string.Format(string.Format(StringManager.Instance().GetString(skillcardInfo.eventStrID), skillcardInfo.eventBuffList[0].args[2])));
				}
			}
		}
		else
			_abilityBuffInfo.SetActive(false);
	}

	/// <summary>
	/// Waits for the first robbery effect to finish, then starts the second without waiting for it.
	/// </summary>
	public IEnumerator StartStealBlockBuffEffect()
	{
		yield return StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Robbery_1"));

		StartCoroutine(_buffEffectControl.StartBuffEffect("eff_skill_Robbery_2", 0, false));
	}

	/// <summary>
	/// Reads the live owned-block count from ingame_main for this player.
	/// </summary>
	public void RefreshOwnedBlockCount()
	{
		GameObject goBlockCount = util.FindChildRecursive(HUD.transform, "own_building", true).gameObject;
		util.Find(goBlockCount, "label", false).GetComponent<UILabel>().text = _main.GetOwnedBlockCount(PlayerID).ToString();
	}

	/// <summary>
	/// Showing activates the count and plays the building-in animation at once; hiding first waits
	/// for the item-in animation.
	/// </summary>
	public IEnumerator ShowOwnedBlockCount(bool bShow)
	{
		GameObject goItem = util.Find(HUD, "ITEM", false);
		GameObject goBlockCount = util.FindChildRecursive(goItem.transform, "own_building", false).gameObject;

		if (bShow)
		{
			goBlockCount.SetActive(true);
			goItem.GetComponent<Animation>().Play("ingame_hud_select_building_in");
		}
		else
		{
			yield return StartCoroutine(util.WaitAnimation(goItem.GetComponent<Animation>(), "ingame_hud_select_item_in"));

 			// The count stays visible only when selection is still open and the toll UI is shown,
 			// because either condition failing hides it.
 			if (!WaitingSkillSelect || !_main.IsShowBlockTollUI)
				goBlockCount.SetActive(false);
		}
	}

	/// <summary>
	/// Ranks 1 to 4 set the number and its ordinal suffix string; any other rank leaves both labels
	/// unchanged.
	/// </summary>
	public void RefreshRankUI(int rank)
	{
		switch (rank)
		{
		case 1:
			_lbRankingNum.text = rank.ToString();
			_lbRankingSub.text = StringManager.Instance().GetString("String_st");
			break;
		case 2:
			_lbRankingNum.text = rank.ToString();
			_lbRankingSub.text = StringManager.Instance().GetString("String_nd");
			break;
		case 3:
			_lbRankingNum.text = rank.ToString();
			_lbRankingSub.text = StringManager.Instance().GetString("String_rd");
			break;
		case 4:
			_lbRankingNum.text = rank.ToString();
			_lbRankingSub.text = StringManager.Instance().GetString("String_th");
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Removes the click trigger added in SetupPlayerHUD so the money panel no longer calls
	/// Onclik_PlayerHUD.
	/// </summary>
	public void ClearHubButtonEvent()
	{
		Destroy(_hudMoneyBG.GetComponent<UIEventTrigger>());
	}
}
