using System;

/// <summary>
/// StringManager, outgame part: messages built from other strings (popup messages that name a product),
/// product names and the count-down texts of the screens.
/// </summary>
public partial class StringManager
{
	/// <summary>The text of key with the values put into it (values the key does not use are left out).</summary>
	public string GetSpecialString(string key, params object[] args)
	{
		return GetString(key, args);
	}

	/// <summary>A popup message that names something: the text of key with the text of nameKey put into it.</summary>
	public string GetPopupMessage(string key, string nameKey)
	{
		return GetString(key, GetString(nameKey));
	}

	/// <summary>The name of a shop product (its name string); the id itself when the shop list has no such product.</summary>
	public string GetProductName(int productID)
	{
		SHOP_INFO info = DataManager.instance.GetShopInfo(productID);
		if (info == null)
			return productID.ToString();
		return GetString(info.nameIndex);
	}

	/// <summary>Seconds as hours:minutes:seconds (the count-down texts).</summary>
	public string TimeToStr(long seconds)
	{
		return TimeToStrHMS(seconds);
	}
	// ------------------------------------------------------------------------------------------------------------
	// nicknames

	/// <summary>A name may hold letters and digits only (of any script), no spaces or signs.</summary>
	public bool CanUseNickName(string name)
	{
		if (string.IsNullOrEmpty(name))
			return false;
		foreach (char c in name)
		{
			if (!char.IsLetterOrDigit(c))
				return false;
		}
		return true;
	}

	/// <summary>Checks a nickname the player typed (defaultText: the input's hint, which counts as nothing typed):
	/// an empty one, one too short or too long (Define's nickname lengths, in letters and in UTF-8 bytes), and one with letters a name may not hold are refused with a popup
	/// that says why; true when the nickname may be used.</summary>
	public bool ProcessCheckNick(string nick, string defaultText = null)
	{
		string name = nick == null ? string.Empty : nick.Trim();
		string message = null;
		if (name.Length == 0 || (!string.IsNullOrEmpty(defaultText) && name == defaultText))
			message = GetString("NICKNAME_EMPTY");
		else if (name.Length < Define.MIN_NICKNAME_LEN || name.Length > Define.MAX_NICKNAME_LEN
			|| System.Text.Encoding.UTF8.GetByteCount(name) > Define.MAX_NICKNAME_BYTE_LEN)
			message = GetString("NICKNAME_LENGTH", Define.MIN_NICKNAME_LEN, Define.MAX_NICKNAME_LEN);
		else if (!CanUseNickName(name))
			message = GetString("ERROR_FILTER_STRING");

		if (message == null)
			return true;

		GodLib.MLog.Log("ProcessCheckNick refused '" + name + "': " + message);
		PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.OK, message = message });
		return false;
	}

	// ------------------------------------------------------------------------------------------------------------
	// VIP

	/// <summary>The VIP mark of the owner's grade.</summary>
	public string GetTextureNameVIP()
	{
		return GetTextureNameVIP(GameGlobal.Instance().curUserVipInfo.grade);
	}

	/// <summary>The VIP mark of the grade; the plain VIP mark for a negative grade.</summary>
	public string GetTextureNameVIP(int grade)
	{
		if (grade < 0)
			return "Sprite/icon_group/img_vip/vip_mark";
		return "Sprite/icon_group/img_vip/vip_" + grade;
	}
	// ------------------------------------------------------------------------------------------------------------
	// items, mails, classes

	/// <summary>The name of an item type (string item_type_NAME, e.g. item_type_gold).</summary>
	public string GetItemTypeString(Define.ITEM_TYPE type, int itemInfoID = 0)
	{
		return GetString("item_type_" + type.ToString().Replace("ITEM_TYPE_", "").ToLowerInvariant());
	}

	/// <summary>What the mailbox shows of a mail: the item's icon, the sender, the message and the item's count.</summary>
	public USER_MAIL_DISP_INFO GetMailDispInfo(USER_MAIL_INFO mailInfo)
	{
		USER_MAIL_DISP_INFO info = new USER_MAIL_DISP_INFO();
		if (mailInfo == null)
		{
			info.icoPath = info.from = info.title = info.count = string.Empty;
			return info;
		}
		Define.ITEM_TYPE type = (Define.ITEM_TYPE)mailInfo.itemType;
		info.icoPath = GetTextureNameFromItemType(type, mailInfo.iteminfo_ID);
		info.from = Utility.ByteToString(mailInfo.nickName, -1);
		info.title = Utility.ByteToString(mailInfo.message, -1);
		info.count = GetCountStringFromItemType(type, mailInfo.itemValue);
		return info;
	}

	/// <summary>The name of a class (string class_name_NAME, e.g. class_name_rookie).</summary>
	public string GetStringClassType(Define.CLASS_TYPE classType)
	{
		return GetString("class_name_" + classType.ToString().ToLowerInvariant());
	}

	/// <summary>The large portrait texture of a character (its table's large portrait).</summary>
	public string GetTextureNameLargeCharacter(int characterID)
	{
		ITEM_CHARACTER info;
		if (DataManager.instance.GetItemInfo(characterID, out info) && !string.IsNullOrEmpty(info.largeportraitName))
			return "Texture/Character/" + info.largeportraitName;
		return "Texture/Character/portrait_large_" + characterID;
	}

	/// <summary>The icon of the money a character sells for.</summary>
	public string GetCharacterPriceIco()
	{
		return GetTextureNameFromItemType(Define.ITEM_TYPE.ITEM_TYPE_GOLD);
	}

	/// <summary>The description of an ability (string ability_desc_N, N the ability type's number).</summary>
	public string GetAbilityDesc(Define.ABILITY_TYPE type)
	{
		return GetString("ability_desc_" + (int)type);
	}

	/// <summary>A VIP benefit line of the grade: a fixed text, or the text with the grade's value of the benefit
	/// (in the order of the VIP table: gold bonus, skill card mileage bonus, free charges, skill card decks, free skill card tickets).</summary>
	public string GetVipBenefitDesc(int index, VipRewardsInfo info, int grade)
	{
		if (info == null)
			return string.Empty;
		if (info.fix_desc != 0)
			return GetString(info.reward_desc_index);
		VIP_INFO vip = DataManager.instance._vipInfoList.Find(x => x.grade == grade);
		long value = 0;
		if (vip != null)
		{
			switch (index)
			{
				case 0: value = vip.goldQuntity; break;
				case 1: value = vip.skillcardMileageQuntity; break;
				case 2: value = vip.freeChargeCount; break;
				case 3: value = vip.skillcardDeckCount; break;
				case 4: value = vip.freeSkillticketCount; break;
			}
		}
		return GetString(info.reward_desc_index, value);
	}

	/// <summary>Seconds as days and hours, put into the string of formatKey when there is one.</summary>
	public string TimeToStrDay(long seconds, string formatKey)
	{
		string time = TimeToStrDay(seconds);
		return string.IsNullOrEmpty(formatKey) ? time : GetString(formatKey, time);
	}
}
