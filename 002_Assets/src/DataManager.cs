/*
 * Loads the game's CSV data tables into in-memory dictionaries and lists on a persistent
 * singleton, then answers lookups against them. The instance getter creates the hosting GameObject
 * and a GameToolManager; Init then calls LoadAllData, which runs LoadData and then LoadCommonData
 * in one try block. Most loaders clear their collection and refill it from one table, so a second
 * call rebuilds it rather than appending. The shop and dice loaders ask the GameToolManager
 * whether an entry is disabled, so it must exist before loading. isLoad becomes true only after a
 * load with no exception, and ExpToVipInfo returns null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Custom;
using System.Text;
using System;
using GodLib;
using DamageNumbersPro;
using UnityStandardAssets.ImageEffects;
using Facebook.Unity;
using static ABTest;

public partial class DataManager : MonoBehaviour
{
    private void LoadDiceEffect()
    {
        // Clearing first lets a reload rebuild the map; otherwise Add would throw on the first
        // ItemInfoID already present.
        _diceEffectMap.Clear();

        var table = new Aether.Csv.Table("Data/Client/dice_effect__Dice_Effect");
        foreach (var record in table.GetRecords())
        {
            DICE_EFFECT data = new DICE_EFFECT();
            data.itemInfoID = record.GetField("ItemInfoID_Dice").Get<int>();
            data.bouncePoint = record.GetField("Bounce_Point").Get<int>();
            data.bouncePointSound = record.GetField("Bounce_Point_Sound").Get<string>();

            // Columns are numbered 1 to 6 in the table but stored at array index 0 to 5, so each
            // per-grade array on DICE_EFFECT must hold at least six slots. For example,
            // TailEffect_Grade_3 lands in tailEffectName[2].
            for (int i = 0; i < 6; ++i)
            {
                var tail = record.GetField(string.Format("TailEffect_Grade_{0}", i + 1)).Get<string>();
                var bounce = record.GetField(string.Format("BounceEffect_Grade_{0}", i + 1)).Get<string>();
                var bs = record.GetField(string.Format("BounceSpecialEffect_Grade_{0}", i + 1)).Get<string>();
                var bounceGlobalEffect = record.GetField(string.Format("BounceGlobalEffect_Grade_{0}", i + 1)).Get<string>();

                var sound = record.GetField(string.Format("Bounce_Sound_{0}", i + 1)).Get<string>();
                var bsSound = record.GetField(string.Format("Bounce_Special_Sound_{0}", i + 1)).Get<string>();

                // Null cells become empty strings, so callers can test for length instead of null
                // before loading an effect or sound.
                data.tailEffectName[i] = (tail == null) ? string.Empty : tail;
                data.bounceEffectName[i] = (bounce == null) ? string.Empty : bounce;
                data.bounceSpecialEffectName[i] = (bs == null) ? string.Empty : bs;
                data.bounceGlobalEffectName[i] = (bounceGlobalEffect == null) ? string.Empty : bounceGlobalEffect;
                data.bounceSoundName[i] = (sound == null) ? string.Empty : sound;
                data.bounceSpecialSoundName[i] = (bsSound == null) ? string.Empty : bsSound;
            }
            // Keyed by dice item ID; a second row with the same ID makes Dictionary.Add throw.
            _diceEffectMap.Add(data.itemInfoID, data);
        }
    }

    private void LoadCharacterAbilityDisplay()
    {
        _lstCharacterAbilityDisplay.Clear();

        var table = new Aether.Csv.Table("Data/Client/display_info__character_ability_display");

        foreach (var record in table.GetRecords())
        {
            CharacterAbilityDisplay data = new CharacterAbilityDisplay();
            data.abilityType = record.GetField("ability_type").Get<int>();
            data.abilityDisplay = record.GetField("ability_display").Get<int>();
            data.disableNameColor = record.GetField("disable_name_color").Get<string>();
            data.disableString = record.GetField("disable_string").Get<string>();
            // Stored in file order as a list, so duplicate ability types are kept rather than
            // rejected.
            _lstCharacterAbilityDisplay.Add(data);
        }
    }

    private void LoadDayBuffEvent()
    {
        _dicDayBuffEvent.Clear();

        var table = new Aether.Csv.Table("Data/Client/day_buff_event__day_buff_event");

        foreach (var record in table.GetRecords())
        {
            TodayBuffEventInfo data = new TodayBuffEventInfo();
            data.dayBuffEvent = (Define.DAY_BUFF_EVENT)record.GetField("dayBuffIndex").Get<int>();
            data.textureName = record.GetField("textureName").Get<string>();
            data.titleIndex = record.GetField("titleIndex").Get<string>();
            data.descIndex = record.GetField("descIndex").Get<string>();
            // The table's integer column is cast straight to the enum, and duplicate indexes make
            // Add throw.
            _dicDayBuffEvent.Add(data.dayBuffEvent, data);
        }
    }

    private void LoadUrl()
    {
        _urlList.Clear();

        // The table name depends on the current language, so each language has its own URL table
        // and a reload after a language change picks up different rows.
        var table = new Aether.Csv.Table(string.Format("Data/Client/url_info__url_{0}", ResourceManager.GetLanguage(ResourceManager.LangType)));

        foreach (var record in table.GetRecords())
        {
            UrlInfo info = new UrlInfo();
            info.index = record.GetField("index").Get<int>();

            string urlArea = string.Empty;
            // The region prefix is fixed here, so only the east_url_android and east_url_ios
            // columns are ever read.
            urlArea = "east";

            info.url_android = record.GetField(string.Format("{0}_url_android", urlArea)).Get<string>();
            info.url_ios = record.GetField(string.Format("{0}_url_ios", urlArea)).Get<string>();
            // Only the value 1 enables the button; 0, any other number or whatever Get<int> yields
            // for an empty cell counts as disabled.
            info.btn_enable = (record.GetField("btn_enable").Get<int>() == 1) ? true : false;
            _urlList.Add(info.index, info);
        }
    }

    public TodayBuffEventInfo GetTodayBuffEventInfo(Define.DAY_BUFF_EVENT eventType)
    {
        // Returns null instead of throwing when the event type has no row, so callers must check
        // the result.
        if (!_dicDayBuffEvent.ContainsKey(eventType))
            return null;
        return _dicDayBuffEvent[eventType];
    }

    /// <summary>
    /// Scans all flags: an exact MCC match returns at once, otherwise the last entry seen with mcc
    /// 0 is kept as the fallback. With no match and no zero entry the result is null. Which zero
    /// entry wins depends on dictionary enumeration order if there are several.
    /// </summary>
    public NationalFlagInfo GetNationalMccInfo(int mcc)
    {
        NationalFlagInfo data = null;
        foreach (NationalFlagInfo flagInfo in _dicNationalFlag.Values)
        {
            if(flagInfo.mcc == mcc)
                return flagInfo;
            if(flagInfo.mcc == 0)
                data = flagInfo;
        }
        return data;
    }
    /// <summary>
    /// Same scan as the MCC lookup but on flagID, with the flagID 0 entry as the fallback when no
    /// ID matches.
    /// </summary>
    public NationalFlagInfo GetNationalFlagInfo(int flagID)
    {
        NationalFlagInfo data = null;
        foreach(NationalFlagInfo flagInfo in _dicNationalFlag.Values)
        {
            if (flagInfo.flagID == flagID)
                return flagInfo;
            if (flagInfo.flagID == 0)
                data = flagInfo;
        }
        return data;
    }
    public NationalFlagInfo GetNationalFlagInfo(string countryCode)
    {
        NationalFlagInfo data = null;
        foreach (NationalFlagInfo flagInfo in _dicNationalFlag.Values)
        {
            // The comparison lowercases both sides, so "KR" and "kr" match. A null countryCode
            // never matches and only the flagID 0 fallback can be returned.
            if (countryCode != null && flagInfo.countryCode.ToLower().Equals(countryCode.ToLower()))
                return flagInfo;
            if (flagInfo.flagID == 0)
                data = flagInfo;
        }
        return data;
    }

    /// <summary>
    /// A URL type with no row reports false, the same as a row whose btn_enable was not 1.
    /// </summary>
    public bool	GetUseURL(Define.eURL_TYPE type)
    {
        if (!_urlList.ContainsKey((int)type))
            return false;

        return _urlList[(int)type].btn_enable;
    }

    /// <summary>
    /// Missing types give an empty string rather than null.
    /// </summary>
    public	string 	GetUrl(Define.eURL_TYPE type)
    {
        if (!_urlList.ContainsKey((int)type))
            return string.Empty;

        // Only the iPhone player gets the iOS URL; every other platform, the editor included, gets
        // the Android one.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            return _urlList[(int)type].url_ios;

        return _urlList[(int)type].url_android;
    }

    /// <summary>
    /// Each record is one play type, and its position in the list becomes the playType index used
    /// by GetMapSkinBGMInfo, so table row order matters. This loader does not clear
    /// _mapSkinBGMInfoListMap, so loading the same mapID twice makes Add throw.
    /// </summary>
    private void LoadMapSkinBGMInfo(int mapID)
    {
        var table = new Aether.Csv.Table(string.Format("Data/Client/map_skin_bgm_info__map_skin_bgm_info_{0}", mapID));
        List<MAP_SKIN_INFO_LIST> playTypeMapSkinInfoList = new List<MAP_SKIN_INFO_LIST>();
        foreach (var record in table.GetRecords())
        {
            MAP_SKIN_INFO_LIST playTypeMapSkinInfo = new MAP_SKIN_INFO_LIST();
            int nUseVignetting = record.GetField("Use_Vignetting").Get<int>();
            // Setting_Count says how many numbered column groups to read. With a count of 2,
            // Map_BackGround_1/2, Map_BGM_1/2 and Map_Rate_1/2 are read, and a count of 0 leaves
            // the play type with an empty list.
            int count = record.GetField("Setting_Count").Get<int>();

            for (int i = 1; i <= count; ++i)
            {
                MAP_SKIN_INFO info = new MAP_SKIN_INFO();
                // The choose-popup background and the vignetting flag are per record, so every
                // setting in the row gets the same values.
                info.ChooseBGName = record.GetField("BG_Choose_Popup").Get<string>();
                info.mapBGImageName = record.GetField(string.Format("Map_BackGround_{0}", i)).Get<string>();
                info.mapBGMName = record.GetField(string.Format("Map_BGM_{0}", i)).Get<string>();
                info.rate = record.GetField(string.Format("Map_Rate_{0}", i)).Get<int>();
                info.useVignetting = (nUseVignetting == 1) ? true : false;

                playTypeMapSkinInfo.list.Add(info);
            }
            playTypeMapSkinInfoList.Add(playTypeMapSkinInfo);
        }
        _mapSkinBGMInfoListMap.Add(mapID, playTypeMapSkinInfoList);
    }

    private void LoadTicketDetail()
    {
        _mapTicketDetail_SkillCard.Clear();

        var table = new Aether.Csv.Table("Data/Client/ticket_detail__TicketDetail_SkillCard");

        foreach (var record in table.GetRecords())
        {
            TICKET_DETAIL_INFO ticketInfo = new TICKET_DETAIL_INFO();
            ticketInfo.index = record.GetField("iteminfo_ID").Get<int>();
            // The cell holds skill card IDs separated by semicolons, such as "101;102;205".
            // int.Parse throws on any entry that is not a number, blank entries included.
            string ticketContainsIDList = record.GetField("Contain_SkillCard_ID_List").Get<string>();
            var idList = ticketContainsIDList.Split(';');
            for(int i = 0; i < idList.Length; ++i)
                ticketInfo.lstTicketContainsID.Add(int.Parse(idList[i]));

            _mapTicketDetail_SkillCard.Add(ticketInfo.index, ticketInfo);
        }
    }

    /// <summary>
    /// Picks one skin setting at random, weighted by each entry's rate. Returns null for an
    /// unloaded map or an empty setting list. playType must be a valid index into the map's list.
    /// </summary>
    public MAP_SKIN_INFO GetMapSkinBGMInfo(int mapID, int playType)
    {
        if (!_mapSkinBGMInfoListMap.ContainsKey(mapID))
            return null;

        int count = _mapSkinBGMInfoListMap[mapID][playType].list.Count;
        if (count == 0)
            return null;

        // Unity's integer Random.Range excludes the upper bound, so the roll is 0 to 98.
        int rate = UnityEngine.Random.Range(0, 99);
        int total = 0;
        // Rates are summed until the running total passes the roll. With rates 30 and 70, a roll
        // of 45 skips the first entry (total 30) and returns the second (total 100).
        for (int i = 0; i < count; ++i)
        {
            total += _mapSkinBGMInfoListMap[mapID][playType].list[i].rate;
            if (rate < total)
                return _mapSkinBGMInfoListMap[mapID][playType].list[i];
        }
        // Reached only when the rates add up to no more than the roll, for example when all rates
        // are 0; the first setting is then the default.
        return _mapSkinBGMInfoListMap[mapID][playType].list[0];
    }

    /// <summary>
    /// Finds the channel ticket product for a play type. The play type selects a class grade, the
    /// grade's limitJoyMin is turned into a ticket item ID, and the first channel-ticket shop entry
    /// rewarding that item is returned, or null if none does.
    /// </summary>
    public SHOP_INFO GetChannelTicketShopInfo(Define.PLAY_TYPE playType)
    {
        CLASS_GRADE_INFO info = GetClassGradeInfo((int)playType);
        List<SHOP_INFO> lstShopInfo = GetShopList(Define.ITEM_TYPE.ITEM_TYPE_CHANNEL_TICKET);
        for (int i = 0, count = lstShopInfo.Count; i < count; ++i)
        {
            if (GetChannelTicketItemID(info.limitJoyMin) == lstShopInfo[i].rewardItemInfo.reward_iteminfoID)
                return lstShopInfo[i];
        }
        return null;
    }

    private void LoadJoyGradeDisplayInfo()
    {
        // Rows are kept in file order as min/max JOY ranges with a display string index; nothing
        // here checks that the ranges are sorted or non-overlapping.
        _joyGradeDisplayInfoList.Clear();

        var table = new Aether.Csv.Table("Data/Client/joy_grade_display_info__joy_grade_display_info");

        foreach (var record in table.GetRecords())
        {
            JOY_GRADE_DISPLAY_INFO info = new JOY_GRADE_DISPLAY_INFO();
            info.min = record.GetField("Current_JOY_MIN").Get<long>();
            info.max = record.GetField("Current_JOY_MAX").Get<long>();
            info.dispIndex = record.GetField("DisplayStringIndex").Get<string>();

            _joyGradeDisplayInfoList.Add(info);
        }
    }

    /// <summary>
    /// _lstUiDefine is indexed by the enum's integer value, so type 5 needs at least six entries.
    /// An out-of-range type is logged as critical and yields 0 instead of throwing.
    /// </summary>
    public int GetUiDefineValue(UIDefine.TYPE type)
    {
        int typeNumber = (int)type;
        if (_lstUiDefine.Count < typeNumber + 1)
        {
            MLog.LogCritical("Invalid UIDefine.TYPE: " + type);
            return 0;
        }
        return _lstUiDefine[typeNumber];
    }

    private void LoadLocationLimitedContentsInfo()
    {
        _locationLimitedContentInfo.Clear();

        // Each row maps a content ID to allowed and denied region ID lists.
        var table = new Aether.Csv.Table("Data/Client/limited_contents__location_limited_contents");

        foreach (var record in table.GetRecords())
        {
            LOCATION_LIMITED_CONTENTS_INFO info = new LOCATION_LIMITED_CONTENTS_INFO();
            string key = record.GetField("id").Get<string>();
            string allowedRegionID = record.GetField("allowed_region_id").Get<string>();
            string deniedRegionID = record.GetField("denied_region_id").Get<string>();

            // Treating a null cell as empty makes Split return one empty entry, which fails
            // TryParse, so the list simply stays empty.
            if (allowedRegionID == null)
                allowedRegionID = string.Empty;
            var allowedStrList = allowedRegionID.Split(';');
            for (int i = 0; i < allowedStrList.Length; ++i)
            {
                int id;
                // Entries that are not numbers or are not positive are dropped. For example
                // "3;;7;-1" yields 3 and 7.
                if (int.TryParse(allowedStrList[i], out id) && id > 0)
                    info.lstAllowedRegionID.Add(id);
            }

            if (deniedRegionID == null)
                deniedRegionID = string.Empty;
            var deniedStrList = deniedRegionID.Split(';');
            for (int i = 0; i < deniedStrList.Length; ++i)
            {
                int id;
                // The denied list follows the same rules as the allowed list: semicolon-separated,
                // and only positive integers kept.
                if (int.TryParse(deniedStrList[i], out id) && id > 0)
                    info.lstDeniedRegionID.Add(id);
            }

            // Keyed by the raw id string with no trimming, and duplicate IDs make Add throw.
            _locationLimitedContentInfo.Add(key, info);
        }
    }

    private void LoadAdLimitedContentsInfo()
    {
        _adLimitedContentInfo.Clear();

        var table = new Aether.Csv.Table("Data/Client/limited_contents__ad_limited_contents");

        foreach (var record in table.GetRecords())
        {
            AD_LIMITED_CONTENTS_INFO info = new AD_LIMITED_CONTENTS_INFO();
            string key = record.GetField("id").Get<string>();
            string adValue = record.GetField("value").Get<string>();

            if (adValue == null)
                adValue = string.Empty;
            // Unlike the region lists, these values are separated by commas. For example
            // "10,0,x,25" keeps 10 and 25.
            var valStrList = adValue.Split(',');
            for (int i = 0; i < valStrList.Length; ++i)
            {
                int value;
                if (int.TryParse(valStrList[i], out value) && value > 0)
                    info.lstValue.Add(value);
            }

            _adLimitedContentInfo.Add(key, info);
        }
    }

    private void LoadLevelLimitedContentsInfo()
    {
        _levelLimitedContentInfo.Clear();

        var table = new Aether.Csv.Table("Data/Client/limited_contents__level_limited_contents");

        foreach (var record in table.GetRecords())
        {
            AD_LIMITED_CONTENTS_INFO info = new AD_LIMITED_CONTENTS_INFO();
            string key = record.GetField("id").Get<string>();
            // The map stores only the opening level per content key.
            int value = record.GetField("open_level").Get<int>();

            // Keys are trimmed so stray spaces in the sheet don't create distinct keys, and rows
            // whose id is blank after trimming are skipped instead of adding an empty key.
            key = key.Trim();
            if (key.Length <= 0)
                continue;

            _levelLimitedContentInfo.Add(key, value);
        }
    }

    private void LoadCharPortraitReverse()
    {
        _characterPortraitReverseMap.Clear();

        var table = new Aether.Csv.Table("Data/Client/character_portrait_reverse__portrait_reverse");

        foreach (var record in table.GetRecords())
        {
            int itemInfoID = record.GetField("ItemInfoID").Get<int>();
            int isReverse = record.GetField("portrait_reverse").Get<int>();

            // Stores the raw integer; IsCharPortraitRevere treats only 1 as reversed.
            _characterPortraitReverseMap.Add(itemInfoID, isReverse);
        }
    }

    /// <summary>
    /// Characters without a row and any value other than 1 report false.
    /// </summary>
    public bool IsCharPortraitRevere(int itemInfoID)
    {
        if (_characterPortraitReverseMap.ContainsKey(itemInfoID))
            return (_characterPortraitReverseMap[itemInfoID]) == 1 ? true : false;
        return false;
    }

    private void LoadBasicPushInfo()
    {
        _dicBasicPush.Clear();

        var table = new Aether.Csv.Table("Data/Client/local_push__basic_push");

        foreach(var record in table.GetRecords())
        {
            LOCAL_BASIC_PUSH data = new LOCAL_BASIC_PUSH();

            data.index = record.GetField("index").Get<int>();
            data.titleStringIndex = record.GetField("titleStringIndex").Get<string>();
            data.descStringIndex = record.GetField("descStringIndex").Get<string>();

            // Keyed by push index; duplicates make Add throw.
            _dicBasicPush.Add(data.index, data);
        }
    }

    void LoadABTestInfo()
    {
        _abTestMissions.Clear();
        
        var table = new Aether.Csv.Table("Data/Client/abtest__missions");

        foreach (var record in table.GetRecords())
        {
            // Mission is assigned field by field without new, which C# allows only for a struct,
            // so each Add stores its own copy.
            Mission data;

            data.missionId = record.GetField("mission_id").Get<string>();
            data.slotDivisor = record.GetField("slot_divisor").Get<int>();
            data.slotResult = record.GetField("slot_result").Get<int>();

            // Keyed by mission_id string; a repeated mission ID makes Add throw.
            _abTestMissions.Add(data.missionId, data);           
        }
        
    }

    void LoadAutoNickNameKeyInfo()
    {
        _autoNickNameKeyInfo.Clear();

        var table = new Aether.Csv.Table("Data/Client/globaldata__auto_nickname");

        foreach (var record in table.GetRecords())
        {
            // Only the nickname key strings are kept, in table order.
            string data = record.GetField("nick_name_key").Get<string>();
            _autoNickNameKeyInfo.Add(data);
        }

    }
#region members...

#region singleton...
	public static DataManager instance
	{
		// The first access builds the singleton lazily. The container object survives scene loads,
		// and the GameToolManager is created and its lists cleared before any loader asks it about
		// disabled items.
		get
		{
			// if the member variable is null then create a new instance
			if ( _instance == null )
			{
				GameObject obj = new GameObject();
				obj.name = "DataManagerContainer";
				DontDestroyOnLoad( obj );
				_instance = obj.AddComponent(typeof(DataManager )) as DataManager;
				_instance._gameToolManager = new GameToolManager();
				_instance._gameToolManager.ClearAllList();
			}
			// return the instance of the singleton
			return _instance;
		}
	}
#endregion

	// Use this for initialization
	public void Init()
	{
		LoadAllData();
	}

	public	void	LoadAllData()
	{
		// Repeat calls return early once a load has succeeded, so the tables are not reread.
		if( isLoad )
		{
			MLog.Log( "Data already Loaded" );
			return;
		}
		
		// LoadData runs before LoadCommonData. Any exception in either stops all later loaders and
		// lands in the catch below.
		try
		{
			//common
			LoadData();
			LoadCommonData();
		}
		catch(Exception ex)
		{
			MLog.LogCritical("DataManager_Common::LoadAllData Error - " + ex.ToString());
			MLog.LogCritical("DataManager_Common::LoadAllData Stack - " + ex.StackTrace);

			// 패치 간 데이터 호환성 문제로 인한 초기 로딩 에러 시 캐시 정보를 초기화하도록 표시
			PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);

			// 데이터 로딩 실패로 명시적 에러 팝업
			UpdateLogic _updateLogic = (UpdateLogic)FindObjectOfType(typeof(UpdateLogic));

			// The error popup is shown only when an UpdateLogic object exists in the scene;
			// otherwise the failure is only logged and flagged in PlayerPrefs.
			if (_updateLogic)
			{
				GameGlobal.Instance().StartCoroutine(_updateLogic._popup.Show(
					string.Empty,
					StringManager.Instance().GetString("Restart_notice_02", null),
					() =>
					{ // 확인 버튼 누른후 clear 씬으로 다시 시작
						UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear");
					},
					"UpdatePopup_button_ok",
					null,
					string.Empty,
					true,
					false));
			}			

			// Returning here leaves isLoad false, so a later LoadAllData call tries the whole load
			// again.
			return;
		}

		MLog.Log("***********data load complete");
		// Set only after both loaders finished without throwing; ExpToVipInfo checks this flag.
		isLoad	= true;
	}

	#region "load common data"
	
	/// <summary>
	/// Runs every shared table loader in a fixed sequence. An exception in one skips all the
	/// loaders after it.
	/// </summary>
	public void LoadCommonData()
	{
		LoadGlobalData();
		LoadShopinfo();
		LoadCharacterShop();
		LoadCharacterLevelUp();
		LoadCharacterUpgrade();
		LoadCharacterAdvance();
		LoadItemDiceDust();
		LoadItemDiceDustTicket();
		LoadVipInfoList();
		LoadItemDice();
		LoadDiceEnchant();
		LoadDiceEnchantGold();
		LoadDiceEnchantDiceDust();
		LoadClassGradeInfo();
		LoadTollIncreaseClassValue();
		LoadSkillcardInventoryInfo();
		LoadClassTicketInfo();
		LoadItemSkillcardTicket();
		LoadSkillCardDivInfo();
		LoadItemSkillcard();
	}

	private void LoadCharacterShop()
	{
		_charShop.Clear();

		var table = new Aether.Csv.Table("Data/character__Character_Shop");

		foreach (var record in table.GetRecords()) 
		{
			CHARACTER_SHOP info = new CHARACTER_SHOP();

			info.characterID		= record.GetField("ItemInfoID").Get<int>();
            info.order              = record.GetField("Order").Get<int>();
            // The table stores a display grade that is converted to the real grade before storing,
            // so info.grade is never the raw column value.
            info.grade              = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("Grade").Get<int>());
			info.sellAssetType		= record.GetField("sell_asset_type").Get<int>();
			info.sellPrice			= record.GetField("sell_price").Get<int>();
			info.newProductFlag			= record.GetField("NewProductflag").Get<int>();

			// Keyed by character item ID; a duplicate ID makes Add throw.
			_charShop.Add(info.characterID, info);
		}
	}

	private void LoadCharacterLevelUp()
	{
		_charLevelUp.Clear();

		var table = new Aether.Csv.Table("Data/character__Character_Level_Price");
		
		foreach (var record in table.GetRecords()) 
		{
			CHARACTER_LEVELUP info = new CHARACTER_LEVELUP();
			
			info.grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("group").Get<int>());
			info.level			= record.GetField("Level").Get<int>();
			info.assetType		= record.GetField("LevelUp_asset_type").Get<int>();
			info.assetPrice		= record.GetField("LevelUp_price").Get<long>();
		
			// Kept as a list, so one entry per grade and level can be stored without key clashes.
			_charLevelUp.Add(info);
		}
	}

    private void LoadCharacterUpgrade()
    {
        _charQuickUpgrade.Clear();

        var table = new Aether.Csv.Table("Data/character__Character_Upgrade_Price");

        foreach (var record in table.GetRecords())
        {
            CHARACTER_QUICK_UPGRADE info = new CHARACTER_QUICK_UPGRADE();

            info.grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("group").Get<int>());
            info.assetType = record.GetField("Upgrade_asset_type").Get<int>();
            info.assetPrice = record.GetField("Upgrade_asset_price").Get<long>();

            // Keyed by the converted grade, so two rows whose display grades convert to the same
            // grade make Add throw.
            _charQuickUpgrade.Add(info.grade, info);
        }
    }

    private void LoadCharacterAdvance()
    {
        _charUpgrade.Clear();

        var table = new Aether.Csv.Table("Data/character__Character_Advance_Price");

        foreach (var record in table.GetRecords())
        {
            CHARACTER_UPGRADE info = new CHARACTER_UPGRADE();

            info.grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("group").Get<int>());
            info.assetType = record.GetField("AdcanceInRank_asset_type").Get<int>();
            info.assetPrice = record.GetField("AdcanceInRank_asset_price").Get<long>();

            // Advance prices also use the converted grade as the key, with the same duplicate rule
            // as the quick-upgrade table.
            _charUpgrade.Add(info.grade, info);
        }
    }

    private void LoadItemDiceDust()
    {
        _itemDiceDustMap.Clear();

        var table = new Aether.Csv.Table("Data/dicedust__Item_Dice_Dust");
        foreach (var record in table.GetRecords())
        {
            ITEM_DICE_DUST info = new ITEM_DICE_DUST();
            info.itemInfoID     = record.GetField("iteminfo_ID").Get<int>();
            info.resell_ItemType = record.GetField("resell_itemtype").Get<int>();
            info.resell_value = record.GetField("resell_itemvalue").Get<long>();
            info.nameIndex = record.GetField("Name_stringindex").Get<string>();
            info.descIndex = record.GetField("descIndex").Get<string>();
            info.prefabName = record.GetField("DisplayResource").Get<string>();
            info.displayOrder = record.GetField("DisplayOrder").Get<int>();
            info.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            info.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();
            info.nameStringIndex = record.GetField("NameStringIndex").Get<string>();

            // Keyed by item ID; a duplicate ID makes Add throw.
            _itemDiceDustMap.Add(info.itemInfoID, info);
        }
    }

    private void LoadItemDiceDustTicket()
    {
        _itemDiceDustTicketMap.Clear();
        // The probability map is cleared together with the ticket map because its groups are
        // loaded on demand, one per ticket row.
        _diceDustValueProbabilityMap.Clear();

        var table = new Aether.Csv.Table("Data/shoptable__Item_Dice_Dust_Ticket");
        foreach (var record in table.GetRecords())
        {
            ITEM_DICE_DUST_TICKET info      = new ITEM_DICE_DUST_TICKET();
            info.itemInfoID                 = record.GetField("iteminfo_ID").Get<int>();
            info.grade                      = record.GetField("grade").Get<int>();
            info.probability_dust           = record.GetField("probability_dice_dust").Get<int>();
            info.probability_value          = record.GetField("probability_dice_dust_value").Get<int>();
            info.mail_DisplayResource       = record.GetField("mail_DisplayResource").Get<string>();
            info.mail_NameStringIndex       = record.GetField("mail_NameStringIndex").Get<string>();
            info.nameStringIndex            = record.GetField("NameStringIndex").Get<string>();

            // Loads the value-probability group this ticket refers to before the ticket is stored.
            LoadDiceDustValueProbability(info.probability_value);

            _itemDiceDustTicketMap.Add(info.itemInfoID, info);
        }
    }

    /// <summary>
    /// Reads the whole value-probability table and keeps only the rows whose group equals
    /// prob_value. A group already in the map returns early, so tickets sharing a group read the
    /// table once. A group with no rows never enters the map, so it is scanned again for every
    /// ticket that names it.
    /// </summary>
    private void LoadDiceDustValueProbability(int prob_value)
    {
        if (_diceDustValueProbabilityMap.ContainsKey(prob_value))
            return;

        var table = new Aether.Csv.Table("Data/dicedust__Dice_Dust_Value_Prob");
        foreach (var record in table.GetRecords())
        {  
            List<DICE_DUST_VALUE_PROBABILITY> list;

            int group = record.GetField("group").Get<int>();
            if(prob_value == group)
            {              
                // Rows of one group are appended in table order to a single list, and the list is
                // created when the first matching row is met.
                if (!_diceDustValueProbabilityMap.ContainsKey(group))
                {
                    list = new List<DICE_DUST_VALUE_PROBABILITY>();
                    _diceDustValueProbabilityMap.Add(group, list);
                }
                else
                {
                    list = _diceDustValueProbabilityMap[group];
                }

                DICE_DUST_VALUE_PROBABILITY info = new DICE_DUST_VALUE_PROBABILITY();
                info.value = record.GetField("DicePieceValue").Get<int>();
                info.rate  = record.GetField("rate").Get<int>();

                list.Add(info);
            }  
        }
    }

    private void LoadShopinfo()
    {
        _shopInfoMap.Clear();
        
        var table = new Aether.Csv.Table("Data/shoptable__Shop_List");
        
        foreach (var record in table.GetRecords()) {
            SHOP_INFO info = new SHOP_INFO();

            var productId = record.GetField("product_ID").Get<int>();
			// Products disabled by the game tool are skipped before any other field is read, so
			// they never appear in _shopInfoMap or in GetShopList.
			var isDisable = _gameToolManager.IsDisableItem(GAMETOOL_ITEM_TYPE.GIT_SHOP, productId);
			if (isDisable) continue;

			info.productID          = productId;
            info.saleType			= record.GetField("saleType").Get<int>();
            info.ribbonType			= (Define.RIBBON_TYPE)record.GetField("ribbonType").Get<int>();
            info.canPresent			= record.GetField("canPresent").Get<int>();

            info.limitLevel			= record.GetField("limitLevel").Get<int>();
            info.limitVIPGrade		= record.GetField("limitLevel_Vip").Get<int>();

            info.sell_ItemType		= record.GetField("sell_ItemType").Get<int>();
            info.sell_value			= record.GetField("sell_Value").Get<long>();

            info.sell_ItemType2		= record.GetField("sell_ItemType2").Get<int>();
            info.sell_value2		= record.GetField("sell_Value2").Get<long>();

            info.mileage_value      = record.GetField("mileage_value").Get<long>();

            // Each product carries a reward and a bonus item, and each has its own mail name and
            // message string indexes.
            info.rewardItemInfo.reward_ItemType		  = record.GetField("reward_itemType").Get<int>();
		    info.rewardItemInfo.reward_iteminfoID     = record.GetField("reward_iteminfo").Get<int>();
		    info.rewardItemInfo.reward_iteminfo_value = record.GetField("reward_iteminfo_value").Get<long>();
            info.rewardItemInfo.nameIndex		      = record.GetField("mail_NickNameStringIndex").Get<string>();
            info.rewardItemInfo.messageIndex		  = record.GetField("mail_MessageStringIndex").Get<string>();

            info.bonusItemInfo.reward_ItemType		  = record.GetField("bonus_itemtype").Get<int>();
			info.bonusItemInfo.reward_iteminfoID      = record.GetField("bonus_iteminfo").Get<int>();
			info.bonusItemInfo.reward_iteminfo_value  = record.GetField("bonus_iteminfo_value").Get<long>();

            info.bonusItemInfo.nameIndex		      = record.GetField("bonus_mail_NickNameStringIndex").Get<string>();
            info.bonusItemInfo.messageIndex		      = record.GetField("bonus_mail_MessageStringIndex").Get<string>();
            info.displayOrder		      = record.GetField("Display_order").Get<int>();
            info.displayBonus		      = record.GetField("Display_BONUS").Get<int>();

            info.nameIndex 			= record.GetField("NameStringIndex").Get<string>();
            info.itemDescIndex		= record.GetField("DescStringIndex").Get<string>();
            info.displayResource	= record.GetField("DisplayResource").Get<string>();
            info.gradualGroupNo		= record.GetField("gradual_group_no").Get<int>();
            info.limitClass			= (Define.CLASS_TYPE)record.GetField("limitClass").Get<int>();

            // Keyed by product ID; a duplicate product ID makes Add throw.
            _shopInfoMap.Add(info.productID, info);
        }
    }

    /// <summary>
    /// Builds a new list on each call, holding every shop entry whose reward item type matches. Its
    /// order follows the dictionary's enumeration.
    /// </summary>
    public List<SHOP_INFO> GetShopList(Define.ITEM_TYPE itemType)
    {
        List < SHOP_INFO > list = _shopInfoMap.Where(pair => pair.Value.rewardItemInfo.reward_ItemType == (int)itemType).Select(pair => pair.Value).ToList();
        return list;
    }
    private void LoadVipInfoList()
    {
        _vipInfoList.Clear();

        var table = new Aether.Csv.Table("Data/globaldata__vip_info");

        foreach (var record in table.GetRecords()) {
            VIP_INFO info = new VIP_INFO();

            info.grade                  = record.GetField("vip_grade").Get<int>();
            info.limitVipExp			= record.GetField("limit_vip_exp").Get<long>();
            info.goldQuntity			= record.GetField("gold_quantity").Get<int>();
            info.skillcardMileageQuntity= record.GetField("skillcardmileage_quantity").Get<int>();
            info.freeChargeCount        = record.GetField("free_charge_coumt").Get<int>();
            info.skillcardDeckCount     = record.GetField("skill_card_deck_count").Get<int>();
            info.freeSkillticketCount   = record.GetField("free_skill_ticket_count").Get<int>();

            // Rows are kept in file order; ExpToVipInfo relies on that order when it picks a
            // grade.
            _vipInfoList.Add(info);
        }
    }

    /// <summary>
    /// Returns null before a successful load or for negative experience.
    /// </summary>
    public VIP_INFO	ExpToVipInfo(long vipExp)
    {
        if (!isLoad)
            return null;
        if (vipExp < 0) return null;

        int resultIndex = 0;
        // Keeps the last row whose threshold the experience reaches, which gives the highest grade
        // only when thresholds ascend in file order. With thresholds 0, 100 and 500, an experience
        // of 250 picks index 1. An experience below every threshold falls back to index 0.
        for (int i = 0; i < _vipInfoList.Count; ++i )
        {
            if (vipExp >= _vipInfoList[i].limitVipExp)
            {
                resultIndex = i;
            }
        }
        return _vipInfoList[resultIndex];
    }

    private void LoadItemDice()
    {
        _itemDiceMap.Clear();

        var table = new Aether.Csv.Table("Data/dice__Item_Dice");
        foreach (var record in table.GetRecords()) {
            ITEM_DICE info = new ITEM_DICE();

            var itemInfoId = record.GetField("ItemInfoID_Dice").Get<int>();
			// Disabled dice are skipped, as in the shop loader, here through the singleton's
			// GameToolManager.
			var isDisable = instance._gameToolManager.IsDisableItem(GAMETOOL_ITEM_TYPE.GIT_DICE, itemInfoId);
			if (isDisable) continue;

            info.itemInfoID         = itemInfoId;
            info.displayOrder       = record.GetField("DisplayOrder").Get<int>();
            info.abilityIndex		= record.GetField("ability_index").Get<int>();
            info.rewardIndex        =record.GetField("reward_index").Get<int>();
            info.rewardUnlockGrade  =record.GetField("Reward_UnLock_Grade").Get<int>();
            info.rewardChargeTime   = record.GetField("reward_change_time").Get<int>();
            info.effectIndex       = record.GetField("effectIndex").Get<int>();
            info.effectIndex_enchant = record.GetField("effectIndex_enchant").Get<int>();
            info.nameIndex		    = record.GetField("Name_stringindex").Get<string>();
            info.explainIndex		    = record.GetField("Explain_stringindex").Get<string>();
            info.prefabName		    = record.GetField("prefabName").Get<string>();
            info.swingSoundName     = record.GetField("SwingSound").Get<string>();
            info.equipEffect        = record.GetField("equipEffectName").Get<string>();

            // Unlike the other loaders, a duplicate dice ID is ignored instead of throwing, so the
            // first row for an ID wins.
            if (!_itemDiceMap.ContainsKey(info.itemInfoID))
                _itemDiceMap.Add(info.itemInfoID, info);
		}

        // The ability and reward tables load only after the dice map is complete.
        LoadDiceAbility();
        LoadDiceReward();
    }

    #endregion
#endregion
}
