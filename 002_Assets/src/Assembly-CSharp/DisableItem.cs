/*
 * Wraps one JSON record of a disabled game-tool item, keeping the node so ToJson can return it and
 * copying out the item type and id.
 */
using SimpleJSON;

public class DisableItem
{
	public DisableItem()
	{
	}

	public string ToJson()
	{
		return this._node.ToString();
	}

	public void ParseJson(JSONNode node)
	{
		this._node = node;
		// A key missing from the node leaves its field at the default of 0.
		if (node["type"] != null)
		{
			this._type = (GAMETOOL_ITEM_TYPE)node["type"].AsInt;
		}
		if (node["id"] != null)
		{
			this._id = node["id"].AsInt;
		}
	}

	public DisableItem ShallowCopy()
	{
		return base.MemberwiseClone() as DisableItem;
	}

	public GAMETOOL_ITEM_TYPE _type;

	public int _id;

	private JSONNode _node;
}
