/*
 * Builds a special-shop product list from a JSON node: price, payment type, sell limit, display
 * order, per-store product ids, text keys and reward goods. GameToolManager orders lists by
 * displayOrder, compares sellMax with an event's sold count and picks product_id_google_east or
 * product_id_apple_east for billing.
 */
using System.Collections.Generic;
using SimpleJSON;

public class SpecialListID
{
	public SpecialListID()
	{
	}

	public string ToJson()
	{
		return this._node.ToString();
	}

	public void ParseJson(JSONNode node)
	{
		this._node = node;
		if (node["seq"] != null)
		{
			this.seq = node["seq"].AsInt;
		}
		if (node["display_order"] != null)
		{
			this.displayOrder = node["display_order"].AsInt;
		}
		// The JSON sell_count is the limit for this list and is stored as sellMax. The running
		// count comes from the event's purchase_info.
		if (node["sell_count"] != null)
		{
			this.sellMax = node["sell_count"].AsInt;
		}
		if (node["pay_type"] != null)
		{
			this.paymentType = (SpecialListID.PAY_TYPE)node["pay_type"].AsInt;
		}
		// pay_cost is the price charged and goes to discountValue; pay_cost_before_discount goes
		// to UndiscountValue.
		if (node["pay_cost"] != null)
		{
			this.discountValue = node["pay_cost"].AsInt;
		}
		if (node["pay_cost_before_discount"] != null)
		{
			this.UndiscountValue = node["pay_cost_before_discount"].AsInt;
		}
		if (node["product_id_google_east"] != null)
		{
			this.product_id_google_east = node["product_id_google_east"];
		}
		if (node["product_id_apple_east"] != null)
		{
			this.product_id_apple_east = node["product_id_apple_east"];
		}
		if (node["product_id_google_west"] != null)
		{
			this.product_id_google_west = node["product_id_google_west"];
		}
		if (node["product_id_apple_west"] != null)
		{
			this.product_id_apple_west = node["product_id_apple_west"];
		}
		if (node["product_id_apple_china"] != null)
		{
			this.product_id_apple_china = node["product_id_apple_china"];
		}
		// goods_list is read with no presence check. Each entry becomes one Reward in array order.
		JSONArray asArray = node["goods_list"].AsArray;
		foreach (JSONNode jsonnode in asArray)
		{
			SpecialListID.Reward reward = new SpecialListID.Reward();
			reward.itemType = jsonnode["item_type"].AsInt;
			reward.itemInfo = jsonnode["item_info"].AsInt;
			reward.itemValue = jsonnode["item_value"].AsLong;
			// Rewards are appended, so calling ParseJson twice on one object lists each reward
			// twice.
			this.lstReward.Add(reward);
		}
		if (node["vip_exp"] != null)
		{
			this.rewardVipValue = node["vip_exp"].AsInt;
		}
		if (node["mail_name_text"] != null)
		{
			this.mailNameStringIndex = node["mail_name_text"];
		}
		if (node["mail_msg_text"] != null)
		{
			this.mailMessageStringIndex = node["mail_msg_text"];
		}
		if (node["title_text"] != null)
		{
			this.titleStringIndex = node["title_text"];
		}
	}

	/// <summary>
	/// The copy shares lstReward and _node with the original.
	/// </summary>
	public SpecialListID ShallowCopy()
	{
		return base.MemberwiseClone() as SpecialListID;
	}

	public int seq;

	public int displayOrder;

	public int sellMax;

	public SpecialListID.PAY_TYPE paymentType;

	public int UndiscountValue;

	public int discountValue;

	public string product_id_google_east;

	public string product_id_apple_east;

	public string product_id_google_west;

	public string product_id_apple_west;

	public string product_id_apple_china;

	public int rewardVipValue;

	public string titleStringIndex;

	public string mailMessageStringIndex;

	public string mailNameStringIndex;

	public List<SpecialListID.Reward> lstReward = new List<SpecialListID.Reward>();

	private JSONNode _node;

	/// <summary>
	/// GEM purchases are checked against the wallet; any other value, CASH included, goes through
	/// the billing controller. A pay_type outside these values is still cast and stored.
	/// </summary>
	public enum PAY_TYPE
	{
		GEM = 1,
		CASH
	}

	/// <summary>
	/// Rewards with itemType 9 are matched against skill cards in
	/// GameToolManager.IsExceptableActivation.
	/// </summary>
	public class Reward
	{
		public Reward()
		{
		}

		public int itemType;

		public int itemInfo;

		public long itemValue;
	}
}
