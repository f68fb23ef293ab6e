// The project's packet hub, the owner's items (missing from the sources, written from their packets): the lists the
// game server sends at login (characters, dice) fill GameGlobal's Inventory, and the login answer's equip info
// says which of them the owner has equipped.
using GodLib;

public partial class NetworkProcess
{
	/// <summary>The owner's item lists and equip info; false when the packet stops here.</summary>
	bool ProcessInventory(Packet_GC.PACKET_GC type, object obj)
	{
		GameGlobal global = GameGlobal.Instance();
		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_USER_ITEM_CHARACTER_LIST:
				{
					P_GC_USER_ITEM_CHARACTER_LIST packet = (P_GC_USER_ITEM_CHARACTER_LIST)obj;
					foreach (USER_ITEM_CHARACTER item in packet.itemlList)
					{
						if (item != null && item.iteminfo_char_ID > 0)
							global.Inventory.AddCharacter(item);
					}
					MLog.Log("GC_USER_ITEM_CHARACTER_LIST characters " + global.Inventory._characterList.Count);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USER_ITEM_DICE_LIST:
				{
					P_GC_USER_ITEM_DICE_LIST packet = (P_GC_USER_ITEM_DICE_LIST)obj;
					foreach (USER_ITEM_DICE item in packet.itemlList)
					{
						if (item != null && item.iteminfo_dice_ID > 0)
							global.Inventory.AddDice(item);
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
				global.EquipInfo = ((P_GC_LOGIN_USER_INFO)obj).equipInfo;
				return true;
		}
		return true;
	}
}
