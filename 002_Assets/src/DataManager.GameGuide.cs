/// <summary>
/// DataManager, game guide look-ups: a map's logic row and a skill card's item row by id.
/// </summary>
public partial class DataManager
{
	/// <summary>The logic row of the map (map_info map_logic_info); null when the table has none of that map id.</summary>
	public MAP_LOGIC_INFO GetMapLogicInfo(int mapID)
	{
		MAP_LOGIC_INFO info;
		_mapLogicInfoMap.TryGetValue(mapID, out info);
		return info;
	}

	/// <summary>The skill card item row of the item info id; false when the table has none.</summary>
	public bool GetItemInfo(int itemInfoID, out ITEM_SKILLCARD info)
	{
		return _itemSkillCardMap.TryGetValue(itemInfoID, out info);
	}
}
