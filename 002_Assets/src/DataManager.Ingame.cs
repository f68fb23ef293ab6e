using System.Collections.Generic;
using GodLib;

/// <summary>
/// DataManager, ingame look-ups: the kinds of play types, buffs, map abilities, event skill cards, dice abilities, the
/// characters' HUD colours and the value of an ability point.
/// </summary>
public partial class DataManager
{
	/// <summary>Map abilities of a map ability id (MAP_LOGIC_INFO.mapAbilityID), in their order.</summary>
	public Dictionary<int, List<MAP_ABILITY_INFO>> _mapAbilityInfoListMap = new Dictionary<int, List<MAP_ABILITY_INFO>>();

	/// <summary>The HUD colours of each character (key: character item info id).</summary>
	public Dictionary<int, CHARACTER_HUD_COLOR> _characterHudColorMap = new Dictionary<int, CHARACTER_HUD_COLOR>();

	/// <summary>The characters' HUD colours (Data/Client/character_hud_color__*): each character's colour id a HUD kind,
	/// and each colour id's set of colours (hex, without alpha).</summary>
	void LoadCharacterHudColor()
	{
		_characterHudColorMap.Clear();
		foreach (Aether.Csv.Record record in new Aether.Csv.Table("Data/Client/character_hud_color__character").GetRecords())
		{
			CHARACTER_HUD_COLOR color = new CHARACTER_HUD_COLOR();
			color.characterID = record.GetField("character_ID").Get<int>();
			color.isNumerousMaterials = record.GetField("numerous_materials").Get<int>() == 1;
			for (HUD_TYPE type = HUD_TYPE.HT_SOLO_1; type < HUD_TYPE.HT_MAX; type++)
				color.colorID[type] = record.GetField(type.ToString()).Get<int>();
			_characterHudColorMap[color.characterID] = color;
		}

		_characterHudColorset.Clear();
		foreach (Aether.Csv.Record record in new Aether.Csv.Table("Data/Client/character_hud_color__colorset").GetRecords())
		{
			CHARACTER_HUD_COLORSET colorset = new CHARACTER_HUD_COLORSET();
			colorset.colorID = record.GetField("color_ID").Get<int>();
			colorset.paintColor = record.GetField("paint_color").Get<string>();
			for (int i = 0; i < colorset.materialColor.Length; i++)
				colorset.materialColor[i] = record.GetField("material_" + (i + 1)).Get<string>();
			foreach (System.Reflection.FieldInfo field in typeof(CHARACTER_HUD_COLORSET).GetFields())
				if (field.FieldType == typeof(COLORSET))
					((COLORSET)field.GetValue(colorset)).Init(record.GetField(field.Name).Get<string>(), 0.0f);
			_characterHudColorset[colorset.colorID] = colorset;
		}
	}

	// ------------------------------------------------------------------------------------------------------------
	// play types

	/// <summary>A free play type: no joy is at stake (free individual and team games, and the invite games).</summary>
	public bool IsPlayTypeFree(Define.PLAY_TYPE playType)
	{
		switch (playType)
		{
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_4:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_4:
			case Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4:
				return true;
		}
		return false;
	}

	/// <summary>A team play type (team games, their fake user games and the team invite game).</summary>
	public bool IsPlayTypeTeam(Define.PLAY_TYPE playType)
	{
		if (playType > Define.PLAY_TYPE.PLAY_TYPE_TEAM_BEGIN && playType < Define.PLAY_TYPE.PLAY_TYPE_TEAM_END)
			return true;
		if (playType > Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_BEGIN && playType < Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_END)
			return true;
		return playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4;
	}

	/// <summary>A single play type (the server's test and AI games).</summary>
	public bool IsPlayTypeSingle(Define.PLAY_TYPE playType)
	{
		return playType > Define.PLAY_TYPE.PLAY_TYPE_SINGLE_BEGIN && playType < Define.PLAY_TYPE.PLAY_TYPE_SINGLE_END;
	}

	/// <summary>A play type against fake users (the server's own players).</summary>
	public bool IsPlayTypeFake(Define.PLAY_TYPE playType)
	{
		return (playType > Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_BEGIN && playType < Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_END)
			|| (playType > Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_BEGIN && playType < Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_END)
			|| (playType > Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_BEGIN && playType < Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_END);
	}

	// ------------------------------------------------------------------------------------------------------------
	// items and tables

	/// <summary>The dice item row of the item info id; false when the table has none.</summary>
	public bool GetItemInfo(int itemInfoID, out ITEM_DICE info)
	{
		return _itemDiceMap.TryGetValue(itemInfoID, out info);
	}

	/// <summary>The buff row of the buff type (buff__buff_list); null when the table has none.</summary>
	public BUFF_INFO GetBuffInfo(BUFF_TYPE buffType)
	{
		BUFF_INFO info;
		if (!_buffInfoMap.TryGetValue((int)buffType, out info))
		{
			MLog.LogWarning("GetBuffInfo: no buff info " + buffType);
			return null;
		}
		return info;
	}

	/// <summary>The abilities of the map ability id; an empty list when it has none.</summary>
	public List<MAP_ABILITY_INFO> GetMapAbilityInfoList(int mapAbilityID)
	{
		List<MAP_ABILITY_INFO> list;
		if (!_mapAbilityInfoListMap.TryGetValue(mapAbilityID, out list))
		{
			list = new List<MAP_ABILITY_INFO>();
		}
		return list;
	}

	/// <summary>The event frame of a skill card that an event gives (map_info event skill cards); null when the card is not one.</summary>
	public EVENT_GET_SKILL_CARD_INFO GetEventSkillCardInfo(int skillID)
	{
		EVENT_GET_SKILL_CARD_INFO info;
		_eventGetSkillCardInfoMap.TryGetValue(skillID, out info);
		return info;
	}

	/// <summary>
	/// The ability in the slot (0..3) of the dice ability group (ITEM_DICE.abilityIndex) at the enchant grade (0..9):
	/// its type (-1 when the slot is empty) and value.
	/// </summary>
	public void GetDiceAbility(int abilityIndex, int slot, int diceItemInfoID, long enchantGrade, out int abilityType, out long abilityValue)
	{
		abilityType = -1;
		abilityValue = 0L;

		DICE_ABILITY_INFO info;
		if (!_diceAbilityMap.TryGetValue(abilityIndex, out info))
		{
			MLog.LogWarning(string.Format("GetDiceAbility: no ability group {0} (dice {1})", abilityIndex, diceItemInfoID));
			return;
		}
		if (slot < 0 || slot >= info.abilityInfo.Length || info.abilityInfo[slot] == null)
			return;

		DICE_ABILITY ability = info.abilityInfo[slot];
		int grade = (int)System.Math.Max(0L, System.Math.Min(enchantGrade, ability.abilityValue.Length - 1));
		abilityType = ability.abilityType;
		abilityValue = ability.abilityValue[grade];
	}

	/// <summary>The value one point of the ability is worth (character__Value_Per_Ability; 0 when the table lacks it).</summary>
	public double GetValuePerAbility(Define.VALUE_PER_ABILITY type)
	{
		double value;
		_valuePerAbilityMap.TryGetValue((int)type, out value);
		return value;
	}

	// ------------------------------------------------------------------------------------------------------------
	// character HUD colours

	/// <summary>The colour set of the character in a HUD slot of the kind; null when the character has none for it.</summary>
	public CHARACTER_HUD_COLORSET GetCharacterHudColorset(HUD_TYPE type, int charID)
	{
		CHARACTER_HUD_COLOR color;
		int colorID;
		CHARACTER_HUD_COLORSET colorset;
		if (_characterHudColorMap.TryGetValue(charID, out color)
			&& color.colorID.TryGetValue(type, out colorID)
			&& _characterHudColorset.TryGetValue(colorID, out colorset))
		{
			return colorset;
		}
		return null;
	}

	/// <summary>The character's own colour: the colour id of its first HUD (HT_SOLO_1); 0 when it has none.</summary>
	public int GetCharacterOriginColor(int charID)
	{
		CHARACTER_HUD_COLOR color;
		int colorID;
		if (_characterHudColorMap.TryGetValue(charID, out color) && color.colorID.TryGetValue(HUD_TYPE.HT_SOLO_1, out colorID))
		{
			return colorID;
		}
		return 0;
	}

	/// <summary>The character's model has more materials than the first (each takes the colour set's material colours).</summary>
	public bool GetCharacterNumerousMaterials(int charID)
	{
		CHARACTER_HUD_COLOR color;
		return _characterHudColorMap.TryGetValue(charID, out color) && color.isNumerousMaterials;
	}
}
