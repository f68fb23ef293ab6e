using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// StringManager, chat part: the check of a chat line, the loaded table (notice keys are looked up in it)
/// and the texts of an item and its count (chat rewards, pushes).
/// </summary>
public partial class StringManager
{
	/// <summary>The loaded string table of the current language: key → text.</summary>
	public Dictionary<string, string> StringList
	{
		get { return _stringTable; }
	}

	/// <summary>Whether the text may go to the chat: not blank and without control characters (line breaks, tabs, ...).</summary>
	public bool CanUseChatString(string text)
	{
		if (string.IsNullOrWhiteSpace(text))
			return false;
		foreach (char c in text)
		{
			if (char.IsControl(c))
				return false;
		}
		return true;
	}

	/// <summary>The count of an item type as the screens show it: money with thousands separators, other items as "x3".</summary>
	public string GetCountStringFromItemType(Define.ITEM_TYPE type, long value)
	{
		if (IsMoneyType(type))
			return value.ToString("N0", CultureInfo.InvariantCulture);
		return "x" + value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>The name of an item type with its count ("1,000 Gold", "Character x1").</summary>
	public string GetItemCountString(Define.ITEM_TYPE type, long value, int itemInfoID, bool isMailType = false)
	{
		string name = GetString("item_type_" + type.ToString().Replace("ITEM_TYPE_", "").ToLowerInvariant());
		if (IsMoneyType(type))
			return GetCountStringFromItemType(type, value) + " " + name;
		return name + " " + GetCountStringFromItemType(type, value);
	}

	/// <summary>The name and count of a reward (its own name string when the reward row has one).</summary>
	public string GetItemCountString(REWARD_ITEM_INFO reward, bool isMailType = false)
	{
		if (reward == null)
			return string.Empty;
		Define.ITEM_TYPE type = (Define.ITEM_TYPE)reward.reward_ItemType;
		if (string.IsNullOrEmpty(reward.nameIndex))
			return GetItemCountString(type, reward.reward_iteminfo_value, reward.reward_iteminfoID, isMailType);
		return GetString(reward.nameIndex) + " " + GetCountStringFromItemType(type, reward.reward_iteminfo_value);
	}

	static bool IsMoneyType(Define.ITEM_TYPE type)
	{
		switch (type)
		{
			case Define.ITEM_TYPE.ITEM_TYPE_CASH:
			case Define.ITEM_TYPE.ITEM_TYPE_CASH_P:
			case Define.ITEM_TYPE.ITEM_TYPE_GOLD:
			case Define.ITEM_TYPE.ITEM_TYPE_JOY:
			case Define.ITEM_TYPE.ITEM_TYPE_DUST:
			case Define.ITEM_TYPE.ITEM_TYPE_MILEAGE_POINT:
			case Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_DUST:
				return true;
		}
		return false;
	}
}
