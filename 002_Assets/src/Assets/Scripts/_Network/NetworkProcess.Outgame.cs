// The project's packet hub, outgame part (missing from the sources, written from the lobby, the shop and the
// screens of characters, dice, skill cards, missions and options, the callers): the requests those screens send
// to the game server.
using System;
using System.Collections.Generic;
using System.Text;
using GodLib;

public partial class NetworkProcess
{
	/// <summary>Sends a packet to the game server.</summary>
	static void Post(PACKET_BASE packet)
	{
		NetworkManager.Instance.Post_Send(packet.Encoding());
	}

	// ------------------------------------------------------------------------------------------------------------
	// lobby

	/// <summary>Asks for the mails newer than the newest one the mailbox holds.</summary>
	public void Send_CG_USER_MAIL_LIST()
	{
		List<USER_MAIL_INFO> mails = GameGlobal.Instance().Inventory._mailList;
		P_CG_USER_MAIL_LIST packet = new P_CG_USER_MAIL_LIST();
		packet.lastSeq = mails.Count > 0 ? mails[0].seq : 0L;
		Post(packet);
	}

	/// <summary>Takes the item of a mail of the mailbox.</summary>
	public void Send_CG_RECIVE_MAIL(USER_MAIL_INFO mailInfo)
	{
		P_CG_RECEIVE_MAIL packet = new P_CG_RECEIVE_MAIL();
		if (mailInfo != null)
			packet.userMailInfo = mailInfo;
		Post(packet);
	}

	public void Send_CG_SERVER_TIME()
	{
		Post(new P_CG_SERVER_TIME());
	}

	/// <summary>Asks for today's buff event.</summary>
	public void Send_CG_DAY_BUFF_EVENT()
	{
		Post(new P_CG_DAY_BUFF_EVENT());
	}

	/// <summary>Sets the owner's nickname: the first one (productID and userItemSeq -1) or a change bought with the
	/// change product or a change ticket (an other item).</summary>
	public void Send_CG_BUY_ITEM_CHANGE_NICKNAME(int productID, long userItemSeq, string nickName)
	{
		MLog.Log("Send_CG_BUY_ITEM_CHANGE_NICKNAME " + nickName);
		P_CG_BUY_ITEM_CHANGE_NICKNAME packet = new P_CG_BUY_ITEM_CHANGE_NICKNAME();
		packet.productID = productID;
		packet.userItemSeq = userItemSeq;
		byte[] name = Encoding.UTF8.GetBytes(nickName ?? string.Empty);
		Buffer.BlockCopy(name, 0, packet.nickName, 0, Math.Min(name.Length, packet.nickName.Length - 1));
		Post(packet);
	}

	/// <summary>Asks for the owner's guild events newer than lastSeq.</summary>
	public void Send_CG_USER_GUILD_EVENT_LIST(long lastSeq)
	{
		P_CG_USER_GUILD_EVENT_LIST packet = new P_CG_USER_GUILD_EVENT_LIST();
		packet.lastSeq = lastSeq;
		Post(packet);
	}

	public void Send_CG_UPDATE_USER_NATIONAL_FLAG(int nationalFlagID)
	{
		P_CG_UPDATE_USER_NATIONAL_FLAG packet = new P_CG_UPDATE_USER_NATIONAL_FLAG();
		packet.national_flag_id = nationalFlagID;
		Post(packet);
	}

	/// <summary>Sends the owner's settings (the boast and picture refusals) as his user info holds them.</summary>
	public void Send_CG_UPDATE_USER_INFO()
	{
		USER_INFO owner = GameGlobal.Instance().OwnerInfo;
		P_CG_UPDATE_USER_INFO packet = new P_CG_UPDATE_USER_INFO();
		packet.boast_reject_flag = owner.boast_reject_flag;
		packet.picture_reject_flag = owner.picture_reject_flag;
		Post(packet);
	}

	public void Send_CG_ACCOUNT_WITHDRAWAL()
	{
		Post(new P_CG_ACCOUNT_WITHDRAWAL());
	}

	public void Send_CG_USE_NEWBE_STAMP()
	{
		Post(new P_CG_USE_NEWBE_STAMP());
	}

	/// <summary>Uses the owner's free joy charge (Free_Joy_Popup).</summary>
	public void Send_CG_USE_FREE_CHARGE()
	{
		Post(new P_CG_USE_FREE_CHARGE());
	}

	/// <summary>Tells the server the owner reviewed the app (App_Review_Popup).</summary>
	public void Send_CG_USE_APP_REVIEW()
	{
		Post(new P_CG_USE_APP_REVIEW());
	}

	public void Send_CG_USE_VIP_PRIVILEGE(Define.VIP_PRIVILEGE_TYPE type)
	{
		P_CG_USE_VIP_PRIVILEGE packet = new P_CG_USE_VIP_PRIVILEGE();
		packet.vipPrivilegeType = (int)type;
		Post(packet);
	}

	// ------------------------------------------------------------------------------------------------------------
	// shop

	/// <summary>Buys a shop product (the server takes its price from the wallet).</summary>
	public void Send_CG_BUY_ITEM(int productID)
	{
		MLog.Log("Send_CG_BUY_ITEM " + productID);
		P_CG_BUY_ITEM packet = new P_CG_BUY_ITEM();
		packet.productID = productID;
		Post(packet);
	}

	/// <summary>Asks the server for the owner's store purchases again (after a store purchase or restore).</summary>
	public void Send_CG_UPDATE_IAP_INFO()
	{
		Post(new P_CG_UPDATE_IAP_INFO());
	}

	/// <summary>Asks for the instance item an ad that was watched gives.</summary>
	public void Send_CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM()
	{
		Post(new P_CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM());
	}

	// ------------------------------------------------------------------------------------------------------------
	// characters

	public void Send_CG_BUY_ITEM_CHARACTER(int iteminfoID_Character, int gradeSet)
	{
		P_CG_BUY_ITEM_CHARACTER packet = new P_CG_BUY_ITEM_CHARACTER();
		packet.iteminfoID_Character = iteminfoID_Character;
		packet.gradeSet = gradeSet;
		Post(packet);
	}

	/// <summary>Levels the character up (isUpgrade false) or raises its grade (isUpgrade true).</summary>
	public void Send_CG_ENCHANT_CHARACTER(int characterID, bool isUpgrade)
	{
		P_CG_ENCHANT_CHARACTER packet = new P_CG_ENCHANT_CHARACTER();
		packet.characterID = characterID;
		packet.isUpgrade = isUpgrade;
		Post(packet);
	}

	public void Send_CG_EQUIP_USER_CHARACTER(int characterID)
	{
		P_CG_EQUIP_USER_CHARACTER packet = new P_CG_EQUIP_USER_CHARACTER();
		packet.characterID = characterID;
		Post(packet);
	}

	// ------------------------------------------------------------------------------------------------------------
	// dice

	/// <summary>Makes a dice out of its dice dust (an other item).</summary>
	public void Send_CG_BUY_ITEM_DICE(int iteminfoID_Dice, long userItemSeq_DiceDust)
	{
		P_CG_BUY_ITEM_DICE packet = new P_CG_BUY_ITEM_DICE();
		packet.iteminfoID_Dice = iteminfoID_Dice;
		packet.userItemSeq_DiceDust = userItemSeq_DiceDust;
		Post(packet);
	}

	/// <summary>Enchants an owned dice with its dice dust.</summary>
	public void Send_CG_ENCHANT_DICE(long userItemSeq_Dice, long userItemSeq_DiceDust)
	{
		P_CG_ENCHANT_DICE packet = new P_CG_ENCHANT_DICE();
		packet.userItemSeq_Dice = userItemSeq_Dice;
		packet.userItemSeq_DiceDust = userItemSeq_DiceDust;
		Post(packet);
	}

	/// <summary>Sells dice dust (its item seq) back for its resell value.</summary>
	public void Send_CG_RESELL_DICE_DUST(long userItemSeq, long resellValue)
	{
		P_CG_RESELL_DICE_DUST packet = new P_CG_RESELL_DICE_DUST();
		packet.userItemSeq = userItemSeq;
		packet.resellValue = resellValue;
		Post(packet);
	}

	// ------------------------------------------------------------------------------------------------------------
	// skill cards

	/// <summary>Buys one more skill card slot of the inventory.</summary>
	public void Send_CG_BUY_SKILLCARD_SLOT()
	{
		Post(new P_CG_BUY_SKILLCARD_SLOT());
	}

	/// <summary>Makes the deck the one in use.</summary>
	public void Send_CG_EQUIP_USER_SKILLCARD(int index)
	{
		P_CG_EQUIP_USER_SKILLCARD packet = new P_CG_EQUIP_USER_SKILLCARD();
		packet.index = index;
		Post(packet);
	}

	/// <summary>Puts the skill cards (their seqs, 0 for an empty slot; nine slots) into the deck.</summary>
	public void Send_CG_EQUIP_USER_SKILLCARD_DECK(int index, long[] userItemSeq)
	{
		P_CG_EQUIP_USER_SKILLCARD_DECK packet = new P_CG_EQUIP_USER_SKILLCARD_DECK();
		packet.index = index;
		if (userItemSeq != null)
			Array.Copy(userItemSeq, packet.userItemSeq, Math.Min(userItemSeq.Length, packet.userItemSeq.Length));
		Post(packet);
	}

	/// <summary>Chooses the deck to play with in the room.</summary>
	public void Send_CG_GAME_EQUIP_USER_SKILLCARD(int index)
	{
		P_CG_GAME_EQUIP_USER_SKILLCARD packet = new P_CG_GAME_EQUIP_USER_SKILLCARD();
		packet.index = index;
		Post(packet);
	}

	/// <summary>Breaks the skill cards (their seqs) into skill card dust.</summary>
	public void Send_CG_DISENCHANT_SKILLCARD(List<long> seqList)
	{
		P_CG_DISENCHANT_SKILLCARD packet = new P_CG_DISENCHANT_SKILLCARD();
		packet.seqList = seqList ?? new List<long>();
		Post(packet);
	}

	// ------------------------------------------------------------------------------------------------------------
	// missions

	public void Send_CG_RECEIVE_USER_MISSION_REWARD(int missionSeq)
	{
		P_CG_RECEIVE_USER_MISSION_REWARD packet = new P_CG_RECEIVE_USER_MISSION_REWARD();
		packet.missionSeq = missionSeq;
		Post(packet);
	}

	public void Send_CG_DELETE_USER_MISSION(int missionSeq)
	{
		P_CG_DELETE_USER_MISSION packet = new P_CG_DELETE_USER_MISSION();
		packet.missionSeq = missionSeq;
		Post(packet);
	}
	// ------------------------------------------------------------------------------------------------------------
	// matching

	/// <summary>The instance items the owner takes into a game (GameGlobal._curInstanceDic by slot): an owned item by its
	/// seq, one to buy by its item info id.</summary>
	static void FillInstanceItems(int[] itemInfoID, long[] userItemSeq_instance)
	{
		foreach (KeyValuePair<int, KeyValuePair<bool, long>> slot in GameGlobal.Instance()._curInstanceDic)
		{
			if (slot.Key < 0 || slot.Key >= itemInfoID.Length)
				continue;
			if (slot.Value.Key)
				userItemSeq_instance[slot.Key] = slot.Value.Value;
			else
				itemInfoID[slot.Key] = (int)slot.Value.Value;
		}
	}

	/// <summary>Asks for a match of the play type on the map, with the owner's channel ticket and the instance items he takes.</summary>
	public void Send_CG_AUTO_MATCH(Define.PLAY_TYPE playType, Define.MAP_ID mapID)
	{
		P_CG_AUTO_MATCH packet = new P_CG_AUTO_MATCH();
		packet.playType = (int)playType;
		packet.mapID = (int)mapID;
		packet.userItemSeq_ticket = GameGlobal.Instance().userItemSeq_ticket;
		FillInstanceItems(packet.itemInfoID, packet.userItemSeq_instance);
		MLog.Log("Send_CG_AUTO_MATCH " + playType + " map " + mapID);
		Post(packet);
	}
	// ------------------------------------------------------------------------------------------------------------
	// answers

	/// <summary>The error the game server answers a nickname with that another account has (GC_ERROR.errorCode; its
	/// errorValue is the request's packet type).</summary>
	public const int ERROR_NICKNAME_ALREADY_USED = 20034;

	static readonly DateTime s_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>A server time as UTC seconds: the server sends DateTime ticks (a value far past any second count).</summary>
	public static long ServerTimeToUTC(long serverTime)
	{
		if (serverTime > 100000000000000L)
			return (serverTime - s_unixEpoch.Ticks) / TimeSpan.TicksPerSecond;
		return serverTime;
	}

	/// <summary>The outgame part of the common work on a game packet (the owner's state that the lobby, the shop and the
	/// item screens read): called by ProcessCommon for every packet; false when the packet stops here.</summary>
	public bool ProcessOutgame(Packet_GC.PACKET_GC type, object obj)
	{
		GameGlobal global = GameGlobal.Instance();
		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_ERROR:
				{
					P_GC_ERROR error = (P_GC_ERROR)obj;
					if (error.errorCode == ERROR_NICKNAME_ALREADY_USED)
					{
						FinishNickNameInput(false);
						return false;
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
				{
					// the server's clock, the owner's privileges (VIP points, day pass), free charge times and subscriptions
					P_GC_LOGIN_USER_INFO info = (P_GC_LOGIN_USER_INFO)obj;
					if (info.serverTime > 0)
						TimeManager.SetUTCStandard(ServerTimeToUTC(info.serverTime));
					global.privileageInfo = info.privilegeInfo;
					global.userChargeInfo = info.userChargeInfo;
					global.lstSubscriptionInfo.Clear();
					if (info.subscriptionItems != null)
						global.lstSubscriptionInfo.AddRange(info.subscriptionItems);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_SERVER_TIME:
				{
					P_GC_SERVER_TIME packet = (P_GC_SERVER_TIME)obj;
					if (packet.serverTime > 0)
						TimeManager.SetUTCStandard(ServerTimeToUTC(packet.serverTime));
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USER_MAIL_LIST:
				{
					P_GC_USER_MAIL_LIST packet = (P_GC_USER_MAIL_LIST)obj;
					foreach (USER_MAIL_INFO mail in packet.mailList)
					{
						if (mail != null && mail.seq > 0)
							global.Inventory.AddMail(mail);
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_DAY_BUFF_EVENT:
				{
					P_GC_DAY_BUFF_EVENT packet = (P_GC_DAY_BUFF_EVENT)obj;
					global.todayBuffEvent = (Define.DAY_BUFF_EVENT)packet.dayBuffIndex;
					global.todayBuffEventLimitTime = ServerTimeToUTC(packet.limitTime);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USER_LEVEL_UP:
				global.levelUp = ((P_GC_USER_LEVEL_UP)obj).level;
				return true;
			case Packet_GC.PACKET_GC.GC_UPDATE_USER_NATIONAL_FLAG:
				global.OwnerInfo.nationalFlag = ((P_GC_UPDATE_USER_NATIONAL_FLAG)obj).national_flag_id;
				return true;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_CHANGE_NICKNAME:
				{
					P_GC_BUY_ITEM_CHANGE_NICKNAME packet = (P_GC_BUY_ITEM_CHANGE_NICKNAME)obj;
					Buffer.BlockCopy(packet.nickName, 0, global.OwnerInfo.nickName, 0, Math.Min(packet.nickName.Length, global.OwnerInfo.nickName.Length));
					ReceiveWallet(packet.walletInfo);
					if (packet.otherItemInfo != null && packet.otherItemInfo.seq > 0)
						global.Inventory.AddOrUpdateOtherItem(packet.otherItemInfo);
					MLog.Log("nickname is now " + Utility.ByteToString(global.OwnerInfo.nickName, -1));
					FinishNickNameInput(true);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_WALLET:
				{
					P_GC_BUY_ITEM_WALLET packet = (P_GC_BUY_ITEM_WALLET)obj;
					ReceiveWallet(packet.walletInfo);
					global.userChargeInfo = packet.userChargeInfo;
					global.Inventory.AddMail(packet.userMailInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_OTHER:
				{
					P_GC_BUY_ITEM_OTHER packet = (P_GC_BUY_ITEM_OTHER)obj;
					ReceiveWallet(packet.walletInfo);
					global.userChargeInfo = packet.userChargeInfo;
					GUIdice_gacha diceGacha = global.currentSceneMsg == null ? null : global.currentSceneMsg._CurrentRoot as GUIdice_gacha;
					if (diceGacha != null && packet.userItemInfo != null)
						diceGacha.OnResultDiceDustGacha_SaveDiceDustCount(packet.userItemInfo);	// the dust before the draw, which its result shows against
					if (packet.userItemInfo != null && packet.userItemInfo.seq > 0)
						global.Inventory.AddOrUpdateOtherItem(packet.userItemInfo);
					global.Inventory.AddMail(packet.userMailInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USE_FREE_CHARGE:
				{
					P_GC_USE_FREE_CHARGE packet = (P_GC_USE_FREE_CHARGE)obj;
					global.userChargeInfo = packet.chargeInfo;
					ReceiveWallet(packet.walletInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USE_APP_REVIEW:
				global.privileageInfo = ((P_GC_USE_APP_REVIEW)obj).privilegeInfo;
				return true;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_SKILLCARD:
				{
					P_GC_BUY_ITEM_SKILLCARD packet = (P_GC_BUY_ITEM_SKILLCARD)obj;
					ReceiveWallet(packet.walletInfo);
					foreach (USER_ITEM_SKILL skill in packet.userItemInfo)
					{
						if (skill != null && skill.seq > 0)
							global.Inventory.AddSkillCard(skill);
					}
					global.Inventory.AddMail(packet.userMailInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_DISENCHANT_SKILLCARD:
				{
					P_GC_DISENCHANT_SKILLCARD packet = (P_GC_DISENCHANT_SKILLCARD)obj;
					ReceiveWallet(packet.walletInfo);
					for (int i = 0; i < packet.seqCount && i < packet.seqList.Length; ++i)
						global.Inventory.RemoveSkillCard(packet.seqList[i]);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_CHARACTER:
				{
					P_GC_BUY_ITEM_CHARACTER packet = (P_GC_BUY_ITEM_CHARACTER)obj;
					ReceiveWallet(packet.walletInfo);
					if (packet.userItemInfo != null && packet.userItemInfo.iteminfo_char_ID > 0)
						global.Inventory.AddCharacter(packet.userItemInfo, true);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_ENCHANT_CHARACTER:
				{
					P_GC_ENCHANT_CHARACTER packet = (P_GC_ENCHANT_CHARACTER)obj;
					ReceiveWallet(packet.walletInfo);
					if (packet.userItemInfo != null && packet.userItemInfo.iteminfo_char_ID > 0)
						global.Inventory.AddCharacter(packet.userItemInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_DICE:
				{
					P_GC_BUY_ITEM_DICE packet = (P_GC_BUY_ITEM_DICE)obj;
					ReceiveWallet(packet.walletInfo);
					if (packet.userItemInfo_Dice != null && packet.userItemInfo_Dice.seq > 0)
						global.Inventory.AddDice(packet.userItemInfo_Dice);
					if (packet.userItemInfo_DiceDust != null && packet.userItemInfo_DiceDust.seq > 0)
						global.Inventory.AddOrUpdateOtherItem(packet.userItemInfo_DiceDust);
					global.Inventory.AddMail(packet.userMailInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_ENCHANT_DICE:
				{
					P_GC_ENCHANT_DICE packet = (P_GC_ENCHANT_DICE)obj;
					ReceiveWallet(packet.walletInfo);
					if (packet.userItemInfo != null && packet.userItemInfo.seq > 0)
						global.Inventory.AddDice(packet.userItemInfo);
					if (packet.otherItemInfo != null && packet.otherItemInfo.seq > 0)
						global.Inventory.AddOrUpdateOtherItem(packet.otherItemInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_RESELL_DICE_DUST:
				{
					P_GC_RESELL_DICE_DUST packet = (P_GC_RESELL_DICE_DUST)obj;
					ReceiveWallet(packet.walletInfo);
					if (packet.userItemInfo != null && packet.userItemInfo.seq > 0)
						global.Inventory.AddOrUpdateOtherItem(packet.userItemInfo);
					return true;
				}
		}
		return true;
	}

	/// <summary>Tells the open nickname popup how its nickname went (the lobby opened it for the first nickname).</summary>
	static void FinishNickNameInput(bool success)
	{
		Nickname_Input_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.NICKNAME_INPUT) as Nickname_Input_Popup;
		if (popup != null)
			popup.OnFinishNickNameInput(success);
	}
}
