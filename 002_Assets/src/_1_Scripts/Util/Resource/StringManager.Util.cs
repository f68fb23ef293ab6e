using System;
using System.Globalization;

public partial class StringManager
{
	/// <summary>The resource path of a texture of the kind.</summary>
	public string GetFullTextureName(UITEXTURE_PATH_TYPE type, string name)
	{
		switch (type)
		{
			case UITEXTURE_PATH_TYPE.SHOP: return "Sprite/icon_group/img_shop/" + name;
			case UITEXTURE_PATH_TYPE.DICE_DUST: return "Sprite/icon_group/img_dice_dust/" + name;
			case UITEXTURE_PATH_TYPE.NATIONAL_FLAG: return "Sprite/icon_group/img_national_flag/" + name;
			case UITEXTURE_PATH_TYPE.RANK_ICON: return "Sprite/icon_group/img_rank/" + name;
		}
		return "Sprite/" + name;
	}

	/// <summary>The icon of an item type (money icons by type; items by their item info id).</summary>
	public string GetTextureNameFromItemType(Define.ITEM_TYPE type, int itemInfoID = 0)
	{
		string name = type.ToString().Replace("ITEM_TYPE_", "").ToLowerInvariant();
		if (itemInfoID == 0)
			return "Sprite/icon_group/icon_money/common_icon_" + name;
		return "Sprite/icon_group/img_shop/" + name + "_" + itemInfoID;
	}

	/// <summary>The toast that says the wallet lacks the item.</summary>
	public string GetLowWalletMessage(Define.ITEM_TYPE type)
	{
		return GetString("low_wallet_" + type.ToString().Replace("ITEM_TYPE_", "").ToLowerInvariant());
	}

	public string GetStringThousandMarking(long value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>Seconds as days and hours.</summary>
	public string TimeToStrDay(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		return GetString("time_day_hour", span.Days, span.Hours);
	}

	/// <summary>Seconds as hours:minutes:seconds.</summary>
	public string TimeToStrHMS(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
	}
}
