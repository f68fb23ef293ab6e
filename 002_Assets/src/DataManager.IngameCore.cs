using System;
using System.Collections.Generic;
using GodLib;

/// <summary>DataManager: the look-ups of the ingame board (block tolls, map, character / dice abilities).</summary>
public partial class DataManager
{
	/// <summary>The tutorial steps that the ingame starts with (ProcessGuideFunc / Tutorial_Menu.Initialize).</summary>
	public static class TUTORIAL_STEP_GROUP
	{
		public const int FREE_CAMERA = 0;		// the first guide of the play tutorial (the menu's first step, Tutorial_Menu STEP.NONE)
	}

	/// <summary>The standard times in seconds (GAME_END_AD: one day between two result ads).</summary>
	public Dictionary<Define.STANDARD_TIME, long> _lstStandardTIme = new Dictionary<Define.STANDARD_TIME, long>
	{
		{ Define.STANDARD_TIME.GAME_END_AD, 24L * 60L * 60L },
	};

	/// <summary>The tolls of a deal or resort block by its toll id (block_deal._tollID; Data/block_tolls__block_tolls).</summary>
	public BLOCK_TOLL_INFO GetBlockTollInfo(int tollID)
	{
		BLOCK_TOLL_INFO info;
		if (!_blockTollInfoMap.TryGetValue(tollID, out info))
		{
			MLog.LogWarning("GetBlockTollInfo: no toll " + tollID);
			info = new BLOCK_TOLL_INFO();
		}
		return info;
	}

	public MAP_BASE_INFO GetMapBaseInfo(int mapID)
	{
		foreach (MAP_BASE_INFO info in _mapBaseInfoList)
		{
			if (info.id == mapID)
				return info;
		}
		MLog.LogWarning("GetMapBaseInfo: no map " + mapID);
		return null;
	}

	/// <summary>The value of the character's ability at his grade and enchant; -1 when he has no such ability.</summary>
	public int GetCharacterAbilityValue(Define.ABILITY_TYPE abilityType, int grade, long enchantValue, int charID)
	{
		return GetCharacterAbilityValue((int)abilityType, grade, enchantValue, charID);
	}

	public int GetCharacterAbilityValue(int abilityType, int grade, long enchantValue, int charID)
	{
		CHARACTER_GRADE_ABILITY gradeAbility;
		if (!_characterAbilityMap.TryGetValue(charID, out gradeAbility) || gradeAbility.abilityInfo == null)
			return -1;
		if (grade < 0 || grade >= gradeAbility.abilityInfo.Length || gradeAbility.abilityInfo[grade] == null)
			return -1;

		foreach (CHARACTER_ABILITY ability in gradeAbility.abilityInfo[grade].ability)
		{
			if (ability == null || ability.abilityType != abilityType)
				continue;
			int idx = (int)Math.Max(0L, Math.Min(enchantValue, ability.abilityValue.Length - 1));
			return ability.abilityValue[idx];
		}
		return -1;
	}

	/// <summary>The value of the dice's ability at its enchant grade; -1 when the dice has no such ability.</summary>
	public int GetDiceAbilityIdx(int diceItemInfoID, long enchantValue, Define.ABILITY_TYPE abilityType)
	{
		ITEM_DICE dice;
		if (!_itemDiceMap.TryGetValue(diceItemInfoID, out dice))
			return -1;
		DICE_ABILITY_INFO info;
		if (!_diceAbilityMap.TryGetValue(dice.abilityIndex, out info) || info.abilityInfo == null)
			return -1;

		foreach (DICE_ABILITY ability in info.abilityInfo)
		{
			if (ability == null || ability.abilityType != (int)abilityType)
				continue;
			int idx = (int)Math.Max(0L, Math.Min(enchantValue, ability.abilityValue.Length - 1));
			return ability.abilityValue[idx];
		}
		return -1;
	}
}

public partial class DataManager
{
	/// <summary>The grade of the gift box a drop item shows in a game of the play type (the prob list probID, the item
	/// dropItemID; map_info drop item tables); -1 when the item is not in the list.</summary>
	public int GetEventDropItemGrade(int probID, int dropItemID, Define.PLAY_TYPE playType)
	{
		List<EVENT_DROP_ITEM_PROB_INFO> list;
		if (!_eventDropItemProbInfoListMap.TryGetValue(probID, out list))
			return -1;

		foreach (EVENT_DROP_ITEM_PROB_INFO info in list)
		{
			if (info.dropItemID != dropItemID)
				continue;
			string name = playType.ToString();
			DROP_ITEM_INFO drop = info.dropItemInfoInRookie;
			if (name.Contains("ADVANCED")) drop = info.dropItemInfoInAdvanced;
			else if (name.Contains("PRO")) drop = info.dropItemInfoInPro;
			else if (name.Contains("MASTER")) drop = info.dropItemInfoInMaster;
			else if (name.Contains("GRAND")) drop = info.dropItemInfoInGrand;
			else if (name.Contains("UNIVERS") || name.Contains("HEAVEN")) drop = info.dropItemInfoInUnivers;
			return drop != null ? drop.grade : -1;
		}
		return -1;
	}
}
