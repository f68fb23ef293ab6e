/*
 * Wraps one item's JSON node, reading its type and id when present and returning the stored node
 * unchanged as JSON.
 */
using SimpleJSON;

public class NewItem
{
	public GAMETOOL_ITEM_TYPE _type;
	public int _id;
	private JSONNode _node;

	public NewItem()
	{
	}

	public string ToJson()
	{
		return _node.ToString();
	}

	public void ParseJson(JSONNode node)
	{
		_node = node;
		if (node["type"] != null)
		{
			_type = (GAMETOOL_ITEM_TYPE)node["type"].AsInt;
		}
		if (node["id"] != null)
		{
			_id = node["id"].AsInt;
		}
	}

	public NewItem ShallowCopy()
	{
		return MemberwiseClone() as NewItem;
	}
}
