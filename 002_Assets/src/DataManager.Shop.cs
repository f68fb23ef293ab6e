/// <summary>
/// DataManager, the shop's in-app products (the store's products that GUIshop's gem and special tabs list),
/// and the VIP benefits the VIP popups list.
/// </summary>
public partial class DataManager
{
	/// <summary>The VIP benefits (globaldata__vip_rewards), one row a benefit in the order GetVipBenefitDesc reads them
	/// (gold bonus, skill card mileage bonus, free charges, skill card decks, free skill card tickets, then fixed texts);
	/// the columns are named like VipRewardsInfo's fields.</summary>
	private void LoadVipRewardsInfo()
	{
		_vipRewardsList = LoadRows<VipRewardsInfo>("Data/globaldata__vip_rewards");
	}

	/// <summary>The in-app products (shoptable__IAP_List), by product id; the shop table's column names.</summary>
	private void LoadIapInfo()
	{
		_iapInfoMap.Clear();
		var table = new Aether.Csv.Table("Data/shoptable__IAP_List");
		foreach (var record in table.GetRecords())
		{
			IAP_INFO info = new IAP_INFO();
			info.productID = record.GetField("product_ID").Get<int>();
			info.saleType = record.GetField("saleType").Get<int>();
			info.ribbonType = (Define.RIBBON_TYPE)record.GetField("ribbonType").Get<int>();
			info.limitLevel = record.GetField("limitLevel").Get<int>();
			info.rewardItemInfo.reward_ItemType = record.GetField("reward_itemType").Get<int>();
			info.rewardItemInfo.reward_iteminfoID = record.GetField("reward_iteminfo").Get<int>();
			info.rewardItemInfo.reward_iteminfo_value = record.GetField("reward_iteminfo_value").Get<long>();
			info.bonusItemInfo.reward_ItemType = record.GetField("bonus_itemtype").Get<int>();
			info.bonusItemInfo.reward_iteminfo_value = record.GetField("bonus_iteminfo_value").Get<long>();
			info.goldenegg_value = record.GetField("goldenegg_value").Get<int>();
			info.displayOrder = record.GetField("Display_order").Get<int>();
			info.displayPrice = record.GetField("DisplayPrice").Get<int>();
			info.productID_Google_East = record.GetField("productID_Google_East").Get<string>();
			info.nameIndex = record.GetField("NameStringIndex").Get<string>();
			info.displayResource = record.GetField("DisplayResource").Get<string>();
			_iapInfoMap[info.productID] = info;
		}
	}
}
