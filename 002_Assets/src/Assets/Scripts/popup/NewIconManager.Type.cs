// The kinds of "new" marks of NewIconManager (IsNewIcon / SetServerSync), as its callers name them.
public partial class NewIconManager
{
	public enum Type
	{
		Inventory,
		InventorySkillcard,
		InventorySkillcardCollection,
		InventoryTreasurebox,
		Community,
		CommunityFriends,
		CommunityFriendsGamefriends,
		CommunityGuild,
		CommunityGuildInvite,
		Mail,
		Mission,
	}
}
