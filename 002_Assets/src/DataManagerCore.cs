using UnityEngine;
using System;
using System.Collections.Generic;
using GodLib;

// The core piece of DataManager: the members every other piece (DataManager.cs, SCRIPTS/DataManager.DiceAndSkillCards.cs,
// Assets/Scripts/DataManager.ItemsAndCharacters.cs, ROAD_SIDE_REALESTATE/.../Data_Manager/DataManager.MapsRanksAndMalls.cs) works on,
// and LoadData(), which runs their loaders before LoadCommonData() (see LoadAllData).
public partial class DataManager : MonoBehaviour
{
	#region singleton / state

	private static DataManager _instance = null;

	public bool isLoad = false;

	public GameToolManager _gameToolManager;

	#endregion

	#region tables read by the loaders of the pieces

	// common (LoadCommonData)
	public List<GLOBAL_DATA_INFO> _globalDataList = new List<GLOBAL_DATA_INFO>();
	public Dictionary<int, SHOP_INFO> _shopInfoMap = new Dictionary<int, SHOP_INFO>();
	public Dictionary<int, CHARACTER_SHOP> _charShop = new Dictionary<int, CHARACTER_SHOP>();
	public List<CHARACTER_LEVELUP> _charLevelUp = new List<CHARACTER_LEVELUP>();
	public Dictionary<int, CHARACTER_QUICK_UPGRADE> _charQuickUpgrade = new Dictionary<int, CHARACTER_QUICK_UPGRADE>();
	public Dictionary<int, CHARACTER_UPGRADE> _charUpgrade = new Dictionary<int, CHARACTER_UPGRADE>();
	public Dictionary<int, CharacterStatBuffInfo> _mapCharacterStatBuffInfoMap = new Dictionary<int, CharacterStatBuffInfo>();
	public Dictionary<int, ITEM_DICE_DUST> _itemDiceDustMap = new Dictionary<int, ITEM_DICE_DUST>();
	public Dictionary<int, ITEM_DICE_DUST_TICKET> _itemDiceDustTicketMap = new Dictionary<int, ITEM_DICE_DUST_TICKET>();
	public Dictionary<int, List<DICE_DUST_VALUE_PROBABILITY>> _diceDustValueProbabilityMap = new Dictionary<int, List<DICE_DUST_VALUE_PROBABILITY>>();
	public List<VIP_INFO> _vipInfoList = new List<VIP_INFO>();
	public Dictionary<int, ITEM_DICE> _itemDiceMap = new Dictionary<int, ITEM_DICE>();
	public Dictionary<int, DICE_ABILITY_INFO> _diceAbilityMap = new Dictionary<int, DICE_ABILITY_INFO>();
	public Dictionary<int, List<DICE_REWARD_INFO>> _diceRewardInfoIndexMap = new Dictionary<int, List<DICE_REWARD_INFO>>();
	public Dictionary<int, DICE_ENCHANT_INFO> _diceEnchantInfoMap = new Dictionary<int, DICE_ENCHANT_INFO>();
	public Dictionary<int, DICE_ENCHANT_GOLD> _diceEnchantGoldMap = new Dictionary<int, DICE_ENCHANT_GOLD>();
	public Dictionary<int, DICE_ENCHANT_DICE_DUST> _diceEnchantDiceDustMap = new Dictionary<int, DICE_ENCHANT_DICE_DUST>();
	// key: row index of globaldata__Class_Grade_Info = play type
	public Dictionary<int, CLASS_GRADE_INFO> _classGradeInfoMap = new Dictionary<int, CLASS_GRADE_INFO>();
	// [class index 1..3][row]; the dictionaries are made by LoadMapLogicInfo
	public Dictionary<int, TOLL_INCREASE_CLASS_VALUE>[] _tollIncreaseClassValue = new Dictionary<int, TOLL_INCREASE_CLASS_VALUE>[4];
	public List<SKILLCARD_INVENTORY_INFO> _skillcardInventoryInfoList = new List<SKILLCARD_INVENTORY_INFO>();
	public Dictionary<Define.CLASS_TYPE, CLASS_TICKET_INFO> _classTicketInfoList = new Dictionary<Define.CLASS_TYPE, CLASS_TICKET_INFO>();
	public Dictionary<int, ITEM_SKILLCARD_TICKET> _itemSkillcardTicketMap = new Dictionary<int, ITEM_SKILLCARD_TICKET>();
	// key: skill level, value: dust point
	public Dictionary<int, int> _skillcardDisassembleInfoList = new Dictionary<int, int>();
	public Dictionary<int, ITEM_SKILLCARD> _itemSkillCardMap = new Dictionary<int, ITEM_SKILLCARD>();

	// DataManager.cs (Data/Client/...)
	public Dictionary<int, DICE_EFFECT> _diceEffectMap = new Dictionary<int, DICE_EFFECT>();
	public List<CharacterAbilityDisplay> _lstCharacterAbilityDisplay = new List<CharacterAbilityDisplay>();
	public Dictionary<Define.DAY_BUFF_EVENT, TodayBuffEventInfo> _dicDayBuffEvent = new Dictionary<Define.DAY_BUFF_EVENT, TodayBuffEventInfo>();
	public Dictionary<int, UrlInfo> _urlList = new Dictionary<int, UrlInfo>();
	public Dictionary<int, List<MAP_SKIN_INFO_LIST>> _mapSkinBGMInfoListMap = new Dictionary<int, List<MAP_SKIN_INFO_LIST>>();
	public Dictionary<int, TICKET_DETAIL_INFO> _mapTicketDetail_SkillCard = new Dictionary<int, TICKET_DETAIL_INFO>();
	public List<JOY_GRADE_DISPLAY_INFO> _joyGradeDisplayInfoList = new List<JOY_GRADE_DISPLAY_INFO>();
	public List<int> _lstUiDefine = new List<int>();
	public Dictionary<string, LOCATION_LIMITED_CONTENTS_INFO> _locationLimitedContentInfo = new Dictionary<string, LOCATION_LIMITED_CONTENTS_INFO>();
	public Dictionary<string, AD_LIMITED_CONTENTS_INFO> _adLimitedContentInfo = new Dictionary<string, AD_LIMITED_CONTENTS_INFO>();
	// key: content id, value: open level
	public Dictionary<string, int> _levelLimitedContentInfo = new Dictionary<string, int>();
	// key: character item info id, value: 1 = reversed portrait
	public Dictionary<int, int> _characterPortraitReverseMap = new Dictionary<int, int>();
	public Dictionary<int, LOCAL_BASIC_PUSH> _dicBasicPush = new Dictionary<int, LOCAL_BASIC_PUSH>();
	public Dictionary<string, ABTest.Mission> _abTestMissions = new Dictionary<string, ABTest.Mission>();
	public List<string> _autoNickNameKeyInfo = new List<string>();
	public Dictionary<int, NationalFlagInfo> _dicNationalFlag = new Dictionary<int, NationalFlagInfo>();
	public List<TitleTipInfo> _titleTipInfoList = new List<TitleTipInfo>();

	// Assets/Scripts/DataManager.ItemsAndCharacters.cs
	public Dictionary<int, PRICE_TIER> _priceTierMap = new Dictionary<int, PRICE_TIER>();
	public Dictionary<int, double> _valuePerAbilityMap = new Dictionary<int, double>();
	public Dictionary<int, ITEM_CHARACTER> _itemCharacterMap = new Dictionary<int, ITEM_CHARACTER>();
	public Dictionary<int, CHARACTER_GRADE_ABILITY> _characterAbilityMap = new Dictionary<int, CHARACTER_GRADE_ABILITY>();
	public Dictionary<int, CHARACTER_EMOTION_INFO> _characterEmotionMap = new Dictionary<int, CHARACTER_EMOTION_INFO>();
	public Dictionary<int, CHARACTER_SKILL_INFO> _characterSkillMap = new Dictionary<int, CHARACTER_SKILL_INFO>();
	public Dictionary<int, ITEM_CHARACTER_TICKET> _itemCharacterTicketMap = new Dictionary<int, ITEM_CHARACTER_TICKET>();
	public Dictionary<int, ITEM_INSTANCE> _itemInstanceMap = new Dictionary<int, ITEM_INSTANCE>();
	public Dictionary<int, ITEM_SKILLCARD_MIX> _itemskillcardMixMap = new Dictionary<int, ITEM_SKILLCARD_MIX>();
	public Dictionary<int, ITEM_DAYPASS> _itemDayPassMap = new Dictionary<int, ITEM_DAYPASS>();
	public Dictionary<int, ITEM_PACKAGE> _itemPackageMap = new Dictionary<int, ITEM_PACKAGE>();
	public Dictionary<int, ITEM_CHANGE_NICKNAME> _itemChangeNickNameMap = new Dictionary<int, ITEM_CHANGE_NICKNAME>();
	public Dictionary<int, ITEM_CHANNEL_TICKET> _itemChannelTicketMap = new Dictionary<int, ITEM_CHANNEL_TICKET>();
	public Dictionary<int, ITEM_RANDOM_BOX> _itemRandomBoxtMap = new Dictionary<int, ITEM_RANDOM_BOX>();
	public Dictionary<int, ITEM_TREASURE_BOX> _itemTreasureBoxtMap = new Dictionary<int, ITEM_TREASURE_BOX>();
	public List<int> _skillCardMix_N_Point = new List<int>();
	public List<int> _skillCardMix_S_Point = new List<int>();
	public List<SKILLCARD_MIX_PRO_INFO> _skillCardMix_N_ProbInfoList = new List<SKILLCARD_MIX_PRO_INFO>();
	public List<SKILLCARD_MIX_PRO_INFO> _skillCardMix_S_ProbInfoList = new List<SKILLCARD_MIX_PRO_INFO>();
	// key: character grade (0..7)
	public Dictionary<int, List<CHARACTER_GRADE_PRICE>> _charGradePriceMap = new Dictionary<int, List<CHARACTER_GRADE_PRICE>>();
	public List<CHARACTER_ENCHANT_INFO> _charEnchantInfoList = new List<CHARACTER_ENCHANT_INFO>();
	public List<CHARACTER_MIX_INFO> _charMixInfo = new List<CHARACTER_MIX_INFO>();
	public List<USER_LEVEL_INFO> _userLevelInfoList = new List<USER_LEVEL_INFO>();
	public Dictionary<int, BUY_TICKET_INFO> _buyTicketInfoMap = new Dictionary<int, BUY_TICKET_INFO>();
	public CONTINUOUS_LOSE_REWARD _continuousLoseReward = new CONTINUOUS_LOSE_REWARD();
	public FREE_CHARGE_INFO _freeChargeInfo = new FREE_CHARGE_INFO();
	public DAILY_REWARD_INFO _dailyRewardInfo = new DAILY_REWARD_INFO();
	public BEGINNER_CHARGE_INFO _beginnerChargeInfo = new BEGINNER_CHARGE_INFO();
	public JOYSHIELD_INFO _joyshieldInfo = new JOYSHIELD_INFO();
	public List<CREATE_SCENE_CHRACTER_INFO> _createSceneCharacterList = new List<CREATE_SCENE_CHRACTER_INFO>();
	public Dictionary<int, BUFF_INFO> _buffInfoMap = new Dictionary<int, BUFF_INFO>();
	public List<MAP_BASE_INFO> _mapBaseInfoList = new List<MAP_BASE_INFO>();
	// key: map id
	public Dictionary<int, List<LoadingTipInfo>> _loadingTipInfoListMap = new Dictionary<int, List<LoadingTipInfo>>();

	// ROAD_SIDE_REALESTATE/.../DataManager.MapsRanksAndMalls.cs
	public Dictionary<int, MAP_LOGIC_INFO> _mapLogicInfoMap = new Dictionary<int, MAP_LOGIC_INFO>();
	public Dictionary<int, EVENT_GET_SKILL_CARD_INFO> _eventGetSkillCardInfoMap = new Dictionary<int, EVENT_GET_SKILL_CARD_INFO>();
	public Dictionary<int, List<EVENT_DROP_ITEM_PROB_INFO>> _eventDropItemProbInfoListMap = new Dictionary<int, List<EVENT_DROP_ITEM_PROB_INFO>>();
	public Dictionary<int, BLOCK_TOLL_INFO> _blockTollInfoMap = new Dictionary<int, BLOCK_TOLL_INFO>();
	public RANK_INFO _rankInfo = null;
	public Dictionary<int, RANK_REWARD_INFO> _rankRewardInfoMap = new Dictionary<int, RANK_REWARD_INFO>();
	public Dictionary<int, RANK_REWARD_INFO> _rankRewardCapitalInfoMap = new Dictionary<int, RANK_REWARD_INFO>();
	public Dictionary<int, RANK_REWARD_INFO> _rankRewardAccrueJoyInfoMap = new Dictionary<int, RANK_REWARD_INFO>();
	public List<BATTLE_REWARD_INFO> _battleRewardInfo = new List<BATTLE_REWARD_INFO>();
	public Dictionary<int, TUTORIAL_INFO> _tutorialList = new Dictionary<int, TUTORIAL_INFO>();
	// key: month 1..12
	public Dictionary<int, List<MONTH_STAMP_INFO>> _monthstampMap = new Dictionary<int, List<MONTH_STAMP_INFO>>();
	public List<NEWBE_STAMP_INFO> _newbestampList = new List<NEWBE_STAMP_INFO>();
	public Dictionary<int, SINGLE_NPC> _singleNpcMap = new Dictionary<int, SINGLE_NPC>();
	public Dictionary<int, FAKEUSER_EMOTICON> _fakeUserEmoticon = new Dictionary<int, FAKEUSER_EMOTICON>();
	public List<SNS_REWARD_INFO> _snsRewardInfoList = new List<SNS_REWARD_INFO>();
	public Dictionary<int, CHAT_EVENT_INFO> _chateventList = new Dictionary<int, CHAT_EVENT_INFO>();
	public List<JOY_MALL_GRADE_INFO> _joymallGradeList = new List<JOY_MALL_GRADE_INFO>();
	// key: mall group
	public Dictionary<int, List<JOY_MALL_INFO>> _joymallMap = new Dictionary<int, List<JOY_MALL_INFO>>();
	// key: MILEAGE_MALL_TYPE
	public Dictionary<int, List<MILEAGE_MALL_INFO>> _mileageMallMap = new Dictionary<int, List<MILEAGE_MALL_INFO>>();

	#endregion

	#region tables other classes read (DataManager.instance._xxx) that no loader in the tree fills

	public List<ChannelTicketDisplayInfo> _channelTicketDisplayInfoList = new List<ChannelTicketDisplayInfo>();
	public List<CharacterEyesInfo> _charEyesList = new List<CharacterEyesInfo>();
	public List<CharacterBookInfo> _characterBookInfoList = new List<CharacterBookInfo>();
	public List<CharacterGachaDisplayInfo> _characterGachaDisplayInfoList = new List<CharacterGachaDisplayInfo>();
	public List<CharacterGachaSoundFirst> _characterGachaSoundFirst = new List<CharacterGachaSoundFirst>();
	public List<CharacterGachaSoundSecond> _characterGachaSoundSecond = new List<CharacterGachaSoundSecond>();
	public Dictionary<int, CHARACTER_HUD_COLORSET> _characterHudColorset = new Dictionary<int, CHARACTER_HUD_COLORSET>();
	public Dictionary<int, List<IdleMotionInfo>> _characterIdleMotionMap = new Dictionary<int, List<IdleMotionInfo>>();
	public Dictionary<int, string> _interactionMotionMap = new Dictionary<int, string>();
	public Dictionary<string, COMPLETE_ITEM_INFO> _completeItemNoLimitInfoMap = new Dictionary<string, COMPLETE_ITEM_INFO>();
	public Dictionary<string, COMPLETE_ITEM_INFO> _completeItemLimitInfoMap = new Dictionary<string, COMPLETE_ITEM_INFO>();
	public Dictionary<string, COMPLETE_ITEM_INFO> _completeItemLimitVipInfoMap = new Dictionary<string, COMPLETE_ITEM_INFO>();
	public Dictionary<string, COMPLETE_ITEM_INFO> _completeItemLimitCharacterInfoMap = new Dictionary<string, COMPLETE_ITEM_INFO>();
	public Dictionary<string, COMPLETE_ITEM_INFO> _completeItemLimitSkillCardInfoMap = new Dictionary<string, COMPLETE_ITEM_INFO>();
	public Dictionary<string, COMPLETE_ITEM_INFO> _completeItemLimitSeasonInfoMap = new Dictionary<string, COMPLETE_ITEM_INFO>();
	public GUILD_CREATE_INFO _guildCreateInfo = new GUILD_CREATE_INFO();
	public List<GUILD_STAMP_INFO> _guildStampInfoList = new List<GUILD_STAMP_INFO>();
	public List<RANK_REWARD_GUILD_INFO> _rankRewardGuildInfoList = new List<RANK_REWARD_GUILD_INFO>();
	// key: skill card hot deal ticket item info id
	public Dictionary<int, HotDealSkillCardInfo> _hotDealSkillCardInfoMap = new Dictionary<int, HotDealSkillCardInfo>();
	// key: product id
	public IapInfoMap _iapInfoMap = new IapInfoMap();
	public Dictionary<int, CHEAT_POPUP_INFO> _lstCheatPopup = new Dictionary<int, CHEAT_POPUP_INFO>();
	public Dictionary<int, CHEAT_TOAST_INFO> _lstCheatToast = new Dictionary<int, CHEAT_TOAST_INFO>();
	public List<GAME_GUIDE_OVERVIEW_INFO> _lstGameGuideOverviewInfo = new List<GAME_GUIDE_OVERVIEW_INFO>();
	public List<GAME_GUIDE_OUTGAME_INFO> _lstGameGuideOutgameInfo = new List<GAME_GUIDE_OUTGAME_INFO>();
	public List<GAME_GUIDE_LOBBY_UI_TOOLTIP_INFO> _lstGameGuideLobbyUITooltipInfo = new List<GAME_GUIDE_LOBBY_UI_TOOLTIP_INFO>();
	public List<GAME_GUIDE_TOOLTIP_INFO> _lstGameGuideTooltipInfo = new List<GAME_GUIDE_TOOLTIP_INFO>();
	public List<WINNING_STREAKS_REWARD_INFO> _lstWinningStreaksDailyRewardInfo = new List<WINNING_STREAKS_REWARD_INFO>();
	public List<WINNING_STREAKS_REWARD_INFO> _lstWinningStreaksWeeklyRewardInfo = new List<WINNING_STREAKS_REWARD_INFO>();
	// key: achievement seq
	public Dictionary<int, AchievementInfo> _mapFacebookAchievementInfo = new Dictionary<int, AchievementInfo>();
	// key: MISC_SERVER_DATA name
	public Dictionary<string, string> _mapMiscServerData = new Dictionary<string, string>();
	public Dictionary<int, TICKET_DETAIL_CHAR_INFO> _mapTicketDetail_Character = new Dictionary<int, TICKET_DETAIL_CHAR_INFO>();
	public NETWORK_STATUS _networkStatusInfo = new NETWORK_STATUS();
	public List<SkillCardBookInfo> _skillCardBookInfoList = new List<SkillCardBookInfo>();
	public List<SPECIAL_SHOP_DISPLAY_ITEM> _specialShopDisplay = new List<SPECIAL_SHOP_DISPLAY_ITEM>();
	// key: special shop ui type
	public Dictionary<int, SPECIAL_SHOP_UI> _specialShopUI = new Dictionary<int, SPECIAL_SHOP_UI>();
	public List<VipRewardsInfo> _vipRewardsList = new List<VipRewardsInfo>();

	#endregion

	#region load

	// Every loader of the pieces except LoadCommonData's (LoadAllData runs that right after).
	// Order: LoadMapLogicInfo makes _tollIncreaseClassValue before LoadCommonData's
	// LoadTollIncreaseClassValue adds to it; LoadMapBaseInfo also loads the map skins and tips.
	private void LoadData()
	{
		// client tables (Data/Client/...)
		LoadUrl();
		LoadTitleTipInfo();
		LoadCharacterHudColor();
		LoadUiDefine();
		LoadNationalFlagInfo();
		LoadDiceEffect();
		LoadCharacterAbilityDisplay();
		LoadDayBuffEvent();
		LoadTicketDetail();
		LoadJoyGradeDisplayInfo();
		LoadLocationLimitedContentsInfo();
		LoadAdLimitedContentsInfo();
		LoadLevelLimitedContentsInfo();
		LoadCharPortraitReverse();
		LoadCharacterIdleMotion();
		LoadInteractionMotion();
		LoadBookInfo();
		LoadBasicPushInfo();
		LoadABTestInfo();
		LoadAutoNickNameKeyInfo();
		LoadGameGuideInfo();

		// items, characters, shop
		LoadPriceTier();
		LoadIapInfo();
		LoadValuePerAbility();
		LoadItemCharacter();
		LoadItemCharacterTicket();
		LoadItemInstance();
		LoadItemSkillCardMix();
		LoadItemDayPass();
		LoadItemPackage();
		LoadItemChangeNickName();
		LoadItemChannelTicket();
		LoadItemRandomBox();
		LoadItemTreasureBox();
		LoadSKillMixPoint();
		LoadCharacterGradePrice();
		LoadCharacterEnchantInfo();
		LoadCharacterGradeInfo();
		LoadCreateSceneCharacterinfo();
		LoadBuyTicketInfo();
		LoadVipRewardsInfo();

		// user, charges, rewards
		LoadUserLevelInfo();
		LoadContinuousLoseReward();
		LoadFreeChargeInfo();
		LoadDailyRewardInfo();
		LoadBeginnerChargeInfo();
		LoadJoyShieldInfo();
		LoadSNSRewardInfo();
		LoadChatEventInfo();
		LoadTutorialList();
		LoadMonthStampList();
		LoadNewBeStampList();
		LoadGuildData();
		LoadWinningStreaksRewardInfo();
		LoadCheatInfo();

		// maps and play
		LoadMapLogicInfo();
		LoadMapBaseInfo();
		LoadBuffInfo();
		LoadEventGetSkillCardInfo();
		LoadEventDropItemSettingInfo();
		LoadBlockTollInfo();
		LoadBattleRewardInfoList();
		LoadSingleNpcMap();
		LoadFakeUserEmoticon();

		// ranking and malls
		LoadRankInfo();
		LoadRankRewardInfo();
		LoadRankRewardCapitalInfo();
		LoadRankRewardAccrueJoyInfo();
		LoadJoymallGradeList();
		LoadJoymallList();
		LoadMileageMallList();
	}

	// Tips shown under the progress bar of the login screen.
	// The UI's tuning values, one row a UIDefine.TYPE in its order (GetUiDefineValue).
	private void LoadUiDefine()
	{
		_lstUiDefine.Clear();

		var table = new Aether.Csv.Table("Data/Client/ui_define__ui_define");
		foreach (var record in table.GetRecords())
		{
			_lstUiDefine.Add(record.GetField("value").Get<int>());
		}
	}

	private void LoadTitleTipInfo()
	{
		_titleTipInfoList.Clear();

		var table = new Aether.Csv.Table("Data/Client/tip_info__title_tip");
		foreach (var record in table.GetRecords())
		{
			TitleTipInfo info = new TitleTipInfo();
			info.tip_stringIndex = record.GetField("tip_stringIndex").Get<string>();
			info.randomRatio = record.GetField("randomRatio").Get<int>();
			_titleTipInfoList.Add(info);
		}
	}

	// Tips of the ingame loading screen of a map (called by LoadMapBaseInfo).
	private void LoadTipInfoList(int mapID)
	{
		var table = new Aether.Csv.Table(string.Format("Data/Client/tip_info__loading_tip_{0}", mapID));
		List<LoadingTipInfo> list = new List<LoadingTipInfo>();
		foreach (var record in table.GetRecords())
		{
			LoadingTipInfo info = new LoadingTipInfo();
			info.type = (LOADING_TIP_INFO_TYPE)record.GetField("type").Get<int>();
			info.prefabName = record.GetField("prefabName").Get<string>();
			info.tip_stringIndex = record.GetField("tip_stringIndex").Get<string>();
			info.randomRatio = record.GetField("randomRatio").Get<int>();
			info.limitUserLevel = record.GetField("limitUserLevel").Get<int>();
			info.limitPlayCount = record.GetField("limitPlayCount").Get<int>();
			list.Add(info);
		}
		_loadingTipInfoListMap[mapID] = list;
	}

	// National flags; the row with flagID 0 (mcc 0) is the default that
	// GetNationalMccInfo / GetNationalFlagInfo fall back to.
	private void LoadNationalFlagInfo()
	{
		_dicNationalFlag.Clear();

		var table = new Aether.Csv.Table("Data/Client/national_flag__national_flag");
		foreach (var record in table.GetRecords())
		{
			NationalFlagInfo info = new NationalFlagInfo();
			info.flagID = record.GetField("flagID").Get<int>();
			info.mcc = record.GetField("mcc").Get<int>();
			info.countryCode = record.GetField("countryCode").Get<string>();
			info.stringIndex = record.GetField("stringIndex").Get<string>();
			info.resourcePath = record.GetField("resourcePath").Get<string>();
			_dicNationalFlag[info.flagID] = info;
		}
	}

	#endregion

	#region look-ups used by the pieces

	// The dynamic font of a language (ResourceManager.GetFont, Font_local/{name}); the game ships one.
	public string GetFontType(ResourceManager.LANGUAGE_TYPE langType)
	{
		return "font_joyple";
	}

	// Class grade info of a play type (= row of globaldata__Class_Grade_Info).
	public CLASS_GRADE_INFO GetClassGradeInfo(int playType)
	{
		CLASS_GRADE_INFO info;
		if (!_classGradeInfoMap.TryGetValue(playType, out info))
		{
			MLog.LogError("GetClassGradeInfo: no class grade info for play type " + playType);
			return null;
		}
		return info;
	}

	// Item info id of the channel ticket worth joyValue (a class's Limit_Joy_Min); 0 if none.
	public int GetChannelTicketItemID(long joyValue)
	{
		foreach (ITEM_CHANNEL_TICKET ticket in _itemChannelTicketMap.Values)
		{
			if (ticket.joyValue == joyValue)
			{
				return ticket.itemInfoID;
			}
		}
		return 0;
	}

	#endregion
}
