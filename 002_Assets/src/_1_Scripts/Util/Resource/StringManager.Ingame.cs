using System.Collections.Generic;

/// <summary>
/// StringManager, the texts of the ingame screens: ability names, skill card descriptions, the joy grade of an amount, and
/// whether a text needs the Arial font (it has letters the font of the game's language lacks).
/// </summary>
public partial class StringManager
{
	const string _abilityNameKeyFormat = "ability_name_{0}";

	/// <summary>The name of the ability (string ability_name_N, N the ability type's number).</summary>
	public string GetAbilityName(Define.ABILITY_TYPE type)
	{
		return GetString(string.Format(_abilityNameKeyFormat, (int)type));
	}

	/// <summary>
	/// The description of the skill card: its description text with the arguments of its effect script (the last script; the
	/// first one names the card's targets); while the card's event lasts (time before eventEndTime) the event's scripts count.
	/// </summary>
	public string GetSkillCardDesc(ITEM_SKILLCARD skillInfo, long time)
	{
		if (skillInfo == null)
			return string.Empty;

		List<SKILL_SCRIPT> scripts = skillInfo.scriptList;
		if (time < skillInfo.eventEndTime && skillInfo.eventScriptList.Count > 0)
			scripts = skillInfo.eventScriptList;

		if (scripts.Count == 0 || scripts[scripts.Count - 1].args == null)
			return GetString(skillInfo.descStrID);

		string[] args = scripts[scripts.Count - 1].args;
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; ++i)
			values[i] = args[i];
		return GetString(skillInfo.descStrID, values);
	}

	/// <summary>The joy grade text of the amount (its row of the joy grade display table); empty when no row holds it.</summary>
	public string GetJoyGrade(long joy)
	{
		foreach (JOY_GRADE_DISPLAY_INFO info in DataManager.instance._joyGradeDisplayInfoList)
		{
			if (joy >= info.min && (info.max <= 0 || joy <= info.max))
				return GetString(info.dispIndex);
		}
		return string.Empty;
	}

	/// <summary>Puts the text of the key into the label, with the Arial font when the text needs it.</summary>
	public void FillUILabel(UILabel label, string key)
	{
		if (label == null)
			return;
		string text = GetString(key);
		label.UseArial = IsExistMismatchedLanguage(text);
		label.text = text;
	}

	/// <summary>The resource path of an item's picture of the item kind.</summary>
	public string GetFullTextureName(Define.ITEM_TYPE type, string name)
	{
		switch (type)
		{
			case Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD: return "Sprite/icon_group/img_skillcard/" + name;
			case Define.ITEM_TYPE.ITEM_TYPE_CHARACTER: return "Sprite/icon_group/img_character/" + name;
		}
		return "Sprite/icon_group/img_shop/" + name;
	}

	/// <summary>
	/// The text has letters that the font of the game's language does not have (e.g. Hangul in an English game, Latin
	/// accents or Cyrillic anywhere): a label shows such a text with the Arial font.
	/// </summary>
	public bool IsExistMismatchedLanguage(string text)
	{
		if (string.IsNullOrEmpty(text))
			return false;

		ResourceManager.LANGUAGE_TYPE lang = ResourceManager.LangType;
		foreach (char c in text)
		{
			if (c < 0x80)
				continue;

			bool hangul = (c >= 0xAC00 && c <= 0xD7A3) || (c >= 0x1100 && c <= 0x11FF) || (c >= 0x3130 && c <= 0x318F);
			bool kana = c >= 0x3040 && c <= 0x30FF;
			bool han = c >= 0x4E00 && c <= 0x9FFF;
			bool symbol = (c >= 0x3000 && c <= 0x303F) || (c >= 0xFF00 && c <= 0xFFEF);

			switch (lang)
			{
				case ResourceManager.LANGUAGE_TYPE.LT_KOREAN:
					if (hangul || symbol) continue;
					break;
				case ResourceManager.LANGUAGE_TYPE.LT_JAPANESE:
					if (kana || han || symbol) continue;
					break;
				case ResourceManager.LANGUAGE_TYPE.LT_CHINESE:
				case ResourceManager.LANGUAGE_TYPE.LT_TAIWAN:
					if (han || symbol) continue;
					break;
			}
			return true;
		}
		return false;
	}
}
