using System.Collections.Generic;

/// <summary>
/// DataManager, outgame look-ups: the user level table, the shop list and the store price tiers.
/// </summary>
public partial class DataManager
{
	/// <summary>The level of the experience (the level table's rows are the levels from 1).</summary>
	public int ExpToUserLevel(long exp)
	{
		return util.GetUserLevel(exp);
	}

	/// <summary>The experience from which the level starts (the last level's for a level past the table; 0 below level 1).</summary>
	public long UserLevelToExp(int level)
	{
		if (_userLevelInfoList.Count == 0 || level < 1)
			return 0L;
		if (level > _userLevelInfoList.Count)
			level = _userLevelInfoList.Count;
		return _userLevelInfoList[level - 1].limitExp;
	}

	/// <summary>The shop product; null when the shop list has none of that id.</summary>
	public SHOP_INFO GetShopInfo(int productID)
	{
		SHOP_INFO info;
		_shopInfoMap.TryGetValue(productID, out info);
		return info;
	}

	/// <summary>The store price of the price tier, in the currency of the game's language.</summary>
	public string GetPriceTierString(int tier)
	{
		PRICE_TIER price;
		if (!_priceTierMap.TryGetValue(tier, out price))
			return tier.ToString();
		switch (ResourceManager.LangType)
		{
			case ResourceManager.LANGUAGE_TYPE.LT_KOREAN: return price.priceWon;
			case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE: return price.priceYen;
			case ResourceManager.LANGUAGE_TYPE.LT_TAIWAN: return price.priceNTD;
			case ResourceManager.LANGUAGE_TYPE.LT_CHINESE: return price.priceYuan;
		}
		return price.priceDollar;
	}

	/// <summary>The MyCard points (the Taiwan dollar price) of the price tier; 0 when the tier is unknown.</summary>
	public int GetPriceTier_MyCardPoint(int tier)
	{
		PRICE_TIER price;
		if (!_priceTierMap.TryGetValue(tier, out price))
			return 0;
		string digits = string.Empty;
		foreach (char c in price.priceNTD ?? string.Empty)
		{
			if (char.IsDigit(c))
				digits += c;
			else if (c == '.')
				break;
		}
		int point;
		int.TryParse(digits, out point);
		return point;
	}
	// ------------------------------------------------------------------------------------------------------------
	// lobby

	/// <summary>A random key of the automatic nickname table (the string table holds the names); empty when there is none.</summary>
	public string GetAutoNickNameKey()
	{
		if (_autoNickNameKeyInfo.Count == 0)
			return string.Empty;
		return _autoNickNameKeyInfo[UnityEngine.Random.Range(0, _autoNickNameKeyInfo.Count)];
	}

	Dictionary<Define.CLASS_TYPE, CLASS_DOWN> _classDownMap;

	/// <summary>The special shop's offer for a class the owner dropped from (Data/Client/class_down__class_down,
	/// read at the first look-up); null when the class has none.</summary>
	public CLASS_DOWN GetClassDown(Define.CLASS_TYPE classType)
	{
		if (_classDownMap == null)
		{
			_classDownMap = new Dictionary<Define.CLASS_TYPE, CLASS_DOWN>();
			Aether.Csv.Table table = new Aether.Csv.Table("Data/Client/class_down__class_down");
			foreach (Aether.Csv.Record record in table.GetRecords())
			{
				CLASS_DOWN info = new CLASS_DOWN();
				Define.CLASS_TYPE type = (Define.CLASS_TYPE)record.GetField("class_type").Get<int>();
				info.productID = record.GetField("product_id").Get<int>();
				info.iapProductID = record.GetField("iap_product_id").Get<int>();
				info.durationTime = record.GetField("duration_time").Get<int>();
				info.coolTime = record.GetField("cool_time").Get<int>();
				info.priority = record.GetField("priority").Get<int>();
				info.probability = record.GetField("probability").Get<int>();
				info.beforeDisplayPrice = record.GetField("before_display_price").Get<int>();
				info.displayPrice = record.GetField("display_price").Get<int>();
				info.buyMax = record.GetField("buy_max").Get<int>();
				info.titleStringIndex = record.GetField("title_string_index").Get<string>();
				info.descStringIndex = record.GetField("desc_string_index").Get<string>();
				_classDownMap[type] = info;
			}
		}
		CLASS_DOWN found;
		_classDownMap.TryGetValue(classType, out found);
		return found;
	}

	Dictionary<string, int> _mccRegionMap;

	/// <summary>The region of the client's country (Data/Client/region__mcc_region: region_id, mcc list split by ';'); 0 when unknown.</summary>
	public int GetMyRegionID()
	{
		if (_mccRegionMap == null)
		{
			_mccRegionMap = new Dictionary<string, int>();
			Aether.Csv.Table table = new Aether.Csv.Table("Data/Client/region__mcc_region");
			foreach (Aether.Csv.Record record in table.GetRecords())
			{
				int regionID = record.GetField("region_id").Get<int>();
				foreach (string mcc in (record.GetField("mcc").Get<string>() ?? string.Empty).Split(';'))
				{
					if (!string.IsNullOrEmpty(mcc))
						_mccRegionMap[mcc.Trim()] = regionID;
				}
			}
		}
		int region;
		return _mccRegionMap.TryGetValue(WebNetworkMgr.instance._MCC ?? string.Empty, out region) ? region : 0;
	}

	/// <summary>Whether a special shop event shows in the client's region: an event without a region (0 or less) shows
	/// everywhere; otherwise only in that region, or (isNot) everywhere but there.</summary>
	public bool CheckRegionID(int regionID, bool isNot)
	{
		if (regionID <= 0)
			return true;
		bool match = GetMyRegionID() == regionID;
		return isNot ? !match : match;
	}

	// ------------------------------------------------------------------------------------------------------------
	// ranking (accrued joy)

	/// <summary>The accrued joy reward whose rank range (or, without one, score range) holds the rank and the accrued joy.</summary>
	public RANK_REWARD_INFO GetContainAccrueJoyRankRewardInfo(long rank, long accrueJoy)
	{
		foreach (RANK_REWARD_INFO info in _rankRewardAccrueJoyInfoMap.Values)
		{
			if (info.rank_min >= 0 && info.rank_max >= 0)
			{
				if (rank >= info.rank_min && rank <= info.rank_max)
					return info;
			}
			else if (info.score_min >= 0 && accrueJoy >= info.score_min && (info.score_max < 0 || accrueJoy <= info.score_max))
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>The last (lowest) accrued joy reward; null when the table is empty.</summary>
	public RANK_REWARD_INFO GetLastAccrueJoyRankRewardInfo()
	{
		RANK_REWARD_INFO last = null;
		foreach (RANK_REWARD_INFO info in _rankRewardAccrueJoyInfoMap.Values)
		{
			if (last == null || info.rank_id > last.rank_id)
				last = info;
		}
		return last;
	}

	/// <summary>The lowest rank that a rank range of the accrued joy rewards still holds (the ranks shown by number).</summary>
	public long GetSignificantMaxAccrueJoyRank()
	{
		long max = 0;
		foreach (RANK_REWARD_INFO info in _rankRewardAccrueJoyInfoMap.Values)
		{
			if (info.rank_min >= 0 && info.rank_max > max)
				max = info.rank_max;
		}
		return max;
	}
	// ------------------------------------------------------------------------------------------------------------
	// shop boxes, stamps

	/// <summary>The shop product that sells today's treasure box of the kind; 0 when the shop list has none.</summary>
	public int GetShopProductID(Define.TREASURE_BOX_TYPE type)
	{
		foreach (ITEM_TREASURE_BOX box in _itemTreasureBoxtMap.Values)
		{
			if (box.buy_Type != type)
				continue;
			foreach (SHOP_INFO info in _shopInfoMap.Values)
			{
				if (info.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_TREASURE_BOX && info.rewardItemInfo.reward_iteminfoID == box.itemInfo_ID)
					return info.productID;
			}
		}
		return 0;
	}

	/// <summary>The stamp of the day (0 is the first day) of the month (1..12); null when the month table has no such day.</summary>
	public MONTH_STAMP_INFO GetMonthStampInfo(int month, int dayIndex)
	{
		List<MONTH_STAMP_INFO> list;
		if (!_monthstampMap.TryGetValue(month, out list) || dayIndex < 0 || dayIndex >= list.Count)
			return null;
		return list[dayIndex];
	}

	// ------------------------------------------------------------------------------------------------------------
	// dice and dice dust

	public bool GetItemInfo(int itemInfoID, out ITEM_DICE_DUST info)
	{
		return _itemDiceDustMap.TryGetValue(itemInfoID, out info);
	}

	public bool GetItemInfo(int itemInfoID, out ITEM_SKILLCARD_TICKET info)
	{
		return _itemSkillcardTicketMap.TryGetValue(itemInfoID, out info);
	}

	public bool GetItemInfo(int itemInfoID, out ITEM_DICE_DUST_TICKET info)
	{
		return _itemDiceDustTicketMap.TryGetValue(itemInfoID, out info);
	}

	/// <summary>The dice dust of a dice (the dust item shares the dice's item info ID); 0 when the dice has none.</summary>
	public int GetDiceDustItemInfoID(int itemInfoID_Dice)
	{
		return _itemDiceDustMap.ContainsKey(itemInfoID_Dice) ? itemInfoID_Dice : 0;
	}

	/// <summary>The dice a dice dust makes (the same item info ID); 0 when no dice has it.</summary>
	public int GetDiceDustOwnerDiceInfoID(int itemInfoID_DiceDust)
	{
		return _itemDiceMap.ContainsKey(itemInfoID_DiceDust) ? itemInfoID_DiceDust : 0;
	}

	/// <summary>The effects of a dice; null when the effect table has none for it.</summary>
	public DICE_EFFECT GetDiceEffect(int itemInfoID_Dice)
	{
		DICE_EFFECT effect;
		_diceEffectMap.TryGetValue(itemInfoID_Dice, out effect);
		return effect;
	}

	/// <summary>The rewards of a dice's treasure (ITEM_DICE.rewardIndex); an empty list when there are none.</summary>
	public List<DICE_REWARD_INFO> GetDiceTreasureRewardItem(int rewardIndex)
	{
		List<DICE_REWARD_INFO> list;
		if (!_diceRewardInfoIndexMap.TryGetValue(rewardIndex, out list))
			list = new List<DICE_REWARD_INFO>();
		return list;
	}

	/// <summary>How many abilities the dice has at the enchant grade (the slots of its ability group with a value there).</summary>
	public int GetDiceAbilityCount(int itemInfoID_Dice, int grade)
	{
		ITEM_DICE dice;
		DICE_ABILITY_INFO info;
		if (!_itemDiceMap.TryGetValue(itemInfoID_Dice, out dice) || !_diceAbilityMap.TryGetValue(dice.abilityIndex, out info))
			return 0;
		int count = 0;
		foreach (DICE_ABILITY ability in info.abilityInfo)
		{
			if (ability == null || ability.abilityType < 0)
				continue;
			int g = System.Math.Max(0, System.Math.Min(grade, ability.abilityValue.Length - 1));
			if (ability.abilityValue[g] != 0)
				count++;
		}
		return count;
	}

	// ------------------------------------------------------------------------------------------------------------
	// characters

	/// <summary>The price of leveling a character of the grade up from the level; null when the table has none.</summary>
	public CHARACTER_LEVELUP GetCharacterLevelUp(int grade, int level)
	{
		return _charLevelUp.Find(x => x.grade == grade && x.level == level);
	}

	public CHARACTER_LEVELUP GetCharacterLevelUp(Define.CHARACTER_GRADE_TYPE grade, int level)
	{
		return GetCharacterLevelUp((int)grade, level);
	}
	// ------------------------------------------------------------------------------------------------------------
	// ingame logic values the guides show

	/// <summary>The ingame logic values the guide popups show, from the map logic table (the small island map, Define.MAP_ID.SMALL,
	/// or the first map there is): TAX_RATE is the tax (percent of the money).</summary>
	public Dictionary<INGAME_LOGIC, double> _lstIngameLogic
	{
		get
		{
			Dictionary<INGAME_LOGIC, double> values = new Dictionary<INGAME_LOGIC, double>();
			MAP_LOGIC_INFO info;
			if (!_mapLogicInfoMap.TryGetValue((int)Define.MAP_ID.SMALL, out info))
			{
				foreach (MAP_LOGIC_INFO first in _mapLogicInfoMap.Values)
				{
					info = first;
					break;
				}
			}
			values[INGAME_LOGIC.TAX_RATE] = info != null ? info.taxMoneyValue : 0.0;
			return values;
		}
	}
}
