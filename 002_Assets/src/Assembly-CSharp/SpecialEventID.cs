/*
 * Builds a special-shop event from a JSON node. It keeps the node for ToJson and copies known keys
 * into fields, and it turns purchase_info into a map from list seq to sold count. GameToolManager
 * stores these events by seq and checks each count against the sellMax of the matching
 * SpecialListID.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class SpecialEventID
{
	public SpecialEventID()
	{
	}

	public string ToJson()
	{
		return this._node.ToString();
	}

	public void ParseJson(JSONNode node)
	{
		this._node = node;
		// A key missing from the node leaves its field at the default.
		if (node["seq"] != null)
		{
			this.seq = node["seq"].AsInt;
		}
		if (node["popup_show_region_idx"] != null)
		{
			this.popupShowRegionIdx = node["popup_show_region_idx"].AsInt;
		}
		if (node["popup_show_condition__is_not"] != null)
		{
			this.popupShowConditionIsNot = node["popup_show_condition__is_not"].AsBool;
		}
		if (node["exceptable_activation"] != null)
		{
			this.exceptableActivation = node["exceptable_activation"].AsBool;
		}
		if (node["priority"] != null)
		{
			this.priority = node["priority"].AsInt;
		}
		if (node["finish_time"] != null)
		{
			this.endTime = node["finish_time"].AsLong;
		}
		if (node["ui_type"] != null)
		{
			this.uiType = node["ui_type"].AsInt;
		}
		if (node["title_text"] != null)
		{
			this.titleStringIndex = node["title_text"];
		}
		// purchase_info is read with no presence check. Its keys are list seqs and its values sold
		// counts, both converted with Convert.ToInt32, which throws on non-numeric text. Example:
		// {"12":"3"} gives listID 12 and sellCount 3.
		JSONClass asObject = node["purchase_info"].AsObject;
		foreach (KeyValuePair<string, JSONNode> keyValuePair in asObject)
		{
			SpecialEventID.PurchaseList purchaseList = new SpecialEventID.PurchaseList();
			purchaseList.listID = Convert.ToInt32(keyValuePair.Key);
			purchaseList.sellCount = Convert.ToInt32((string)keyValuePair.Value);
			// Dictionary.Add throws on a repeated list id, so a second ParseJson on the same
			// object throws when it adds its keys again.
			this.lstPurchase.Add(purchaseList.listID, purchaseList);
		}
	}

	/// <summary>
	/// The copy shares lstPurchase and _node with the original.
	/// </summary>
	public SpecialEventID ShallowCopy()
	{
		return base.MemberwiseClone() as SpecialEventID;
	}

	public int seq;

	public int popupShowRegionIdx;

	public bool popupShowConditionIsNot;

	public bool exceptableActivation;

	public long endTime;

	public int uiType;

	/// <summary>
	/// ParseJson never sets this field, so it stays 0 unless a caller assigns it.
	/// </summary>
	public int specialType;

	public int priority;

	public string titleStringIndex;

	public Dictionary<int, SpecialEventID.PurchaseList> lstPurchase = new Dictionary<int, SpecialEventID.PurchaseList>();

	private JSONNode _node;

	public class PurchaseList
	{
		public PurchaseList()
		{
		}

		public int listID;

		public int sellCount;
	}
}
