using GodLib;

/// <summary>
/// A character the player owns (or one shown as if owned): the server's USER_ITEM_CHARACTER with its grade
/// as a CHARACTER_GRADE_TYPE and its ITEM_CHARACTER table row.
/// </summary>
public class Character
{
	/// <summary>The abilities a character shows, in the order of the character ability display table
	/// (CHARACTER_ABILITY_TYPE index -> ABILITY_TYPE).</summary>
	public static readonly Define.ABILITY_TYPE[] _arrCharacterAbility = new Define.ABILITY_TYPE[]
	{
		Define.ABILITY_TYPE.ABILITY_START_MONEY_BONUS,
		Define.ABILITY_TYPE.ABILITY_PRISON_DISCOUNT,
		Define.ABILITY_TYPE.ABILITY_TAX_DISCOUNT,
		Define.ABILITY_TYPE.ABILITY_DEAL_TOLL_INCREASE,
		Define.ABILITY_TYPE.ABILITY_RESORT_TOLL_INCREASE,
		Define.ABILITY_TYPE.ABILITY_TOLL_DISCOUNT,
		Define.ABILITY_TYPE.ABILITY_DICE_CONTROL,
	};

	public int iteminfo_char_ID;
	public Define.CHARACTER_GRADE_TYPE grade;
	public long enchant_value;

	/// <summary>The table row of the character (null when the table has no such character).</summary>
	public ITEM_CHARACTER charaterInfo;

	/// <summary>Just got: the lists mark it as new.</summary>
	public bool isNew;

	/// <summary>Set when it becomes the equipped character; the lobby rebuilds its model once and clears it.</summary>
	public bool isEquipChange;

	public static Character Create(USER_ITEM_CHARACTER info, bool isNew = false)
	{
		Character character = new Character();
		character.isNew = isNew;
		character.iteminfo_char_ID = info.iteminfo_char_ID;
		character.grade = (Define.CHARACTER_GRADE_TYPE)info.grade;
		character.enchant_value = info.enchant_value;

		ITEM_CHARACTER row;
		if (!DataManager.instance._itemCharacterMap.TryGetValue(info.iteminfo_char_ID, out row))
		{
			MLog.LogWarning("Character: no item info " + info.iteminfo_char_ID);
		}
		character.charaterInfo = row;
		return character;
	}

	/// <summary>The packet form of the character (what the equip info holds).</summary>
	public USER_ITEM_CHARACTER ToUserItem()
	{
		USER_ITEM_CHARACTER info = new USER_ITEM_CHARACTER();
		info.iteminfo_char_ID = iteminfo_char_ID;
		info.grade = (int)grade;
		info.enchant_value = enchant_value;
		return info;
	}

	/// <summary>
	/// The value of the character's ability at the index of _arrCharacterAbility, at its grade and level: the
	/// character's grade ability table (DataManager._characterAbilityMap) row of that ability, at level enchant_value.
	/// </summary>
	public int GetAbility(int abilityIndex)
	{
		CHARACTER_GRADE_ABILITY gradeAbility;
		if (!DataManager.instance._characterAbilityMap.TryGetValue(iteminfo_char_ID, out gradeAbility) || gradeAbility == null)
			return 0;

		int gradeIndex = (int)grade;
		if (gradeIndex < 0 || gradeIndex >= gradeAbility.abilityInfo.Length || gradeAbility.abilityInfo[gradeIndex] == null)
			return 0;

		int abilityType = (int)_arrCharacterAbility[abilityIndex];
		foreach (CHARACTER_ABILITY ability in gradeAbility.abilityInfo[gradeIndex].ability)
		{
			if (ability == null || ability.abilityType != abilityType)
				continue;
			long level = System.Math.Min(System.Math.Max(enchant_value - 1, 0), ability.abilityValue.Length - 1);
			return ability.abilityValue[level];
		}
		return 0;
	}
}
