using System.Collections.Generic;

/// <summary>
/// The game's global state, the owner's belongings and the room: the inventory, the equipped items and skill
/// decks, and the users of the current room (the owner first when he plays alone).
/// </summary>
public partial class GameGlobal
{
	public Inventory Inventory = new Inventory();

	/// <summary>The owner's equipped character, dice, skill cards, instance items and channel ticket.</summary>
	public USER_EQUIP_INFO EquipInfo = new USER_EQUIP_INFO();

	/// <summary>The owner's skill card decks and the one in use.</summary>
	public USER_EQUIP_ITEM_SKILL_LIST_DECK SkillDeckInfo = new USER_EQUIP_ITEM_SKILL_LIST_DECK();

	/// <summary>The room (or game) the owner is in.</summary>
	public ROOM_INFO RoomInfo = new ROOM_INFO();

	/// <summary>The users of the room, in slot order.</summary>
	public List<GameUser> Users = new List<GameUser>();

	/// <summary>The seq of the channel ticket (an other item of the inventory) the owner enters the next room with; 0 when none.</summary>
	public long userItemSeq_ticket;

	public bool IsOwner(long accountSeq)
	{
		return accountSeq == OwnerInfo.accountSeq;
	}

	/// <summary>The account is one of the room's users.</summary>
	public bool IsRoomUser(long accountSeq)
	{
		return Users.Exists(x => x._userInfo.accountSeq == accountSeq);
	}

	/// <summary>Describes a room the owner opens himself: its play type, map, user count and state.</summary>
	public void RoomSetting(Define.PLAY_TYPE playType, int mapID, int userCount, Define.ROOM_STATE state)
	{
		CLASS_GRADE_INFO classInfo;
		DataManager.instance._classGradeInfoMap.TryGetValue((int)playType, out classInfo);
		RoomInfo = new ROOM_INFO();
		RoomInfo.playType = (int)playType;
		RoomInfo.mapID = mapID;
		RoomInfo.nowUserCount = userCount;
		RoomInfo.maxUserCount = (classInfo != null && classInfo.maxUserCount > 0) ? classInfo.maxUserCount : userCount;
		RoomInfo.state = (int)state;
		RoomInfo.roomStartTime = TimeManager.GetCurrntUTCTime();
	}

	/// <summary>Makes the owner the room's only user, in the first slot, with copies of his account, equipment and decks
	/// (the play may change them; the owner's own stay as they are).</summary>
	public void MyInfoSetting()
	{
		GameUser owner = new GameUser();
		CopyUserInfo(OwnerInfo, owner._userInfo);
		CopyEquipInfo(EquipInfo, owner._equipInfo);
		CopySkillDeck(SkillDeckInfo, owner._userSkillDeck);
		owner._playInfo._slotIndex = 0;
		owner._playInfo._orderNum = 0;
		owner._inputNum = 0;

		Users.Clear();
		Users.Add(owner);
	}

	static void CopyUserInfo(USER_INFO from, USER_INFO to)
	{
		to.gameDBNo = from.gameDBNo;
		to.accountSeq = from.accountSeq;
		System.Buffer.BlockCopy(from.nickName, 0, to.nickName, 0, System.Math.Min(from.nickName.Length, to.nickName.Length));
		System.Buffer.BlockCopy(from.snsPicURL, 0, to.snsPicURL, 0, System.Math.Min(from.snsPicURL.Length, to.snsPicURL.Length));
		to.serverID = from.serverID;
		to.IAPType = from.IAPType;
		to.logintime = from.logintime;
		to.boast_reject_flag = from.boast_reject_flag;
		to.picture_reject_flag = from.picture_reject_flag;
		to.sex = from.sex;
		to.exp = from.exp;
		to.mcc = from.mcc;
		to.nationalFlag = from.nationalFlag;
		to.guildSeq = from.guildSeq;
		System.Buffer.BlockCopy(from.guildName, 0, to.guildName, 0, System.Math.Min(from.guildName.Length, to.guildName.Length));
	}

	static void CopyEquipInfo(USER_EQUIP_INFO from, USER_EQUIP_INFO to)
	{
		to.character = from.character.ShallowCopy();
		to.dice = from.dice.ShallowCopy();
		for (int i = 0; i < to.skillList.skillList.Length && i < from.skillList.skillList.Length; ++i)
		{
			USER_ITEM_SKILL skill = from.skillList.skillList[i];
			to.skillList.skillList[i] = skill == null ? new USER_ITEM_SKILL() : new USER_ITEM_SKILL { seq = skill.seq, iteminfo_skill_ID = skill.iteminfo_skill_ID, grade = skill.grade, limittime = skill.limittime };
		}
		to.instance = (EQUIP_INSTANCE_ITEM_INFO[])from.instance.Clone();
		to.channelTicket = from.channelTicket;
	}

	static void CopySkillDeck(USER_EQUIP_ITEM_SKILL_LIST_DECK from, USER_EQUIP_ITEM_SKILL_LIST_DECK to)
	{
		to.index = from.index;
		for (int i = 0; i < to.seq_list.Length && i < from.seq_list.Length; ++i)
		{
			to.seq_list[i] = from.seq_list[i] == null ? new long[9] : (long[])from.seq_list[i].Clone();
			to.iteminfo_skill_ID_list[i] = from.iteminfo_skill_ID_list[i] == null ? new long[9] : (long[])from.iteminfo_skill_ID_list[i].Clone();
		}
	}

	/// <summary>The level of the skill card inventory table the owner's inventory size has reached; -1 when none.</summary>
	public int GetCurSkillcardInventoryInfoIndex()
	{
		List<SKILLCARD_INVENTORY_INFO> infos = DataManager.instance._skillcardInventoryInfoList;
		int index = -1;
		for (int i = 0; i < infos.Count; ++i)
		{
			if (infos[i].inventorySize <= Inventory.skillCardMaxCount)
				index = i;
		}
		return index;
	}

	/// <summary>The last level of the skill card inventory table; -1 when the table is empty.</summary>
	public int GetMaxSkillcardInventoryInfoIndex()
	{
		return DataManager.instance._skillcardInventoryInfoList.Count - 1;
	}
}
