// The project's packet hub, the owner's items (missing from the sources, written from their packets): the lists the
// game server sends at login (characters, dice) fill GameGlobal's Inventory, and the login answer's equip info
// says which of them the owner has equipped; the equip answers change the equipped character and the skill card decks; a bought skill card inventory size.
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
			case Packet_GC.PACKET_GC.GC_USER_ITEM_SKILLCARD_LIST:
				foreach (USER_ITEM_SKILL item in ((P_GC_USER_ITEM_SKILLCARD_LIST)obj).itemlList)
				{
					if (item != null && item.seq > 0)
						global.Inventory.AddSkillCard(item);
				}
				return true;
			case Packet_GC.PACKET_GC.GC_USER_ITEM_OTHER_LIST:
				foreach (USER_ITEM_OTHER item in ((P_GC_USER_ITEM_OTHER_LIST)obj).itemlList)
				{
					if (item != null && item.seq > 0)
						global.Inventory.AddOrUpdateOtherItem(item);
				}
				return true;
			case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
				{
					P_GC_LOGIN_USER_INFO info = (P_GC_LOGIN_USER_INFO)obj;
					global.EquipInfo = info.equipInfo;
					global.SkillDeckInfo = info.skillDeckInfo;
					global.Inventory.skillCardMaxCount = info.maxSkillSlotCount;
					return true;
				}
			case Packet_GC.PACKET_GC.GC_BUY_SKILLCARD_SLOT:
				{
					P_GC_BUY_SKILLCARD_SLOT packet = (P_GC_BUY_SKILLCARD_SLOT)obj;
					ReceiveWallet(packet.walletInfo);
					global.Inventory.skillCardMaxCount = packet.maxSkillSlotCount;
					return true;
				}
			case Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_CHARACTER:
				global.EquipInfo.character = ((P_GC_EQUIP_USER_ITEM_CHARACTER)obj).userItemInfo;
				return true;
			case Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_SKILLCARD_DECK:
				{
					P_GC_EQUIP_USER_ITEM_SKILLCARD_DECK packet = (P_GC_EQUIP_USER_ITEM_SKILLCARD_DECK)obj;
					USER_EQUIP_ITEM_SKILL_LIST_DECK decks = global.SkillDeckInfo;
					for (int i = 0; i < packet.userItemSeq.Length; ++i)
					{
						SkillCard card = global.Inventory.GetSkillCard(packet.userItemSeq[i]);
						decks.seq_list[packet.index][i] = packet.userItemSeq[i];
						decks.iteminfo_skill_ID_list[packet.index][i] = card == null ? 0 : card.iteminfo_skill_ID;
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_SKILLCARD:
				{
					// the deck in use: its cards are the equipped skill list
					int index = ((P_GC_EQUIP_USER_ITEM_SKILLCARD)obj).index;
					global.SkillDeckInfo.index = index;
					USER_ITEM_SKILL[] equipped = global.EquipInfo.skillList.skillList;
					for (int i = 0; i < equipped.Length; ++i)
					{
						SkillCard card = global.Inventory.GetSkillCard(global.SkillDeckInfo.seq_list[index][i]);
						equipped[i] = card == null ? new USER_ITEM_SKILL() : new USER_ITEM_SKILL { seq = card.seq, iteminfo_skill_ID = card.iteminfo_skill_ID, grade = card.grade, limittime = card.limittime };
					}
					return true;
				}
		}
		return true;
	}
}
