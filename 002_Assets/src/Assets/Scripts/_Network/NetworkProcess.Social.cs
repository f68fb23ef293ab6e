// The project's packet hub, guild and mailbox part (missing from the sources, written from the guild scenes, GuildManager
// and the mailbox popup): the owner's guild from the guild answers, his guild events, a mail's wallet item taken,
// the chat event's reward (ChatManager), and the friends' joy gifts sent and taken (the friends popup and its rows).
using System;

public partial class NetworkProcess
{
	/// <summary>The owner's guild, guild events and mails (the packet goes on to the scene).</summary>
	void ProcessSocial(Packet_GC.PACKET_GC type, object obj)
	{
		GameGlobal global = GameGlobal.Instance();
		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_CREATE_GUILD:
				{
					P_GC_CREATE_GUILD packet = (P_GC_CREATE_GUILD)obj;
					SetOwnerGuild(packet.guildSeq, packet.guildName);
					ReceiveWallet(packet.walletInfo);
					break;
				}
			case Packet_GC.PACKET_GC.GC_JOIN_GUILD:
				{
					P_GC_JOIN_GUILD packet = (P_GC_JOIN_GUILD)obj;
					SetOwnerGuild(packet.guildSeq, packet.guildName);
					break;
				}
			case Packet_GC.PACKET_GC.GC_LEAVE_GUILD:
			case Packet_GC.PACKET_GC.GC_DELETE_GUILD:
				SetOwnerGuild(0, new byte[0]);
				break;
			case Packet_GC.PACKET_GC.GC_USER_GUILD_EVENT_LIST:
				GuildManager.instance.AddEvent((P_GC_USER_GUILD_EVENT_LIST)obj);
				GuildManager.instance.OnFinish_GC_USER_GUILD_EVENT_LIST();
				break;
			case Packet_GC.PACKET_GC.GC_USE_CHAT_EVENT:
				ChatManager.Instance.On_GC_USE_CHAT_EVENT((P_GC_USE_CHAT_EVENT)obj);
				break;
			case Packet_GC.PACKET_GC.GC_SEND_FRIEND_GIFT_JOY:
				{
					P_GC_SEND_FRIEND_GIFT_JOY packet = (P_GC_SEND_FRIEND_GIFT_JOY)obj;
					Friends_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.FRIENDS) as Friends_Popup;
					if (popup == null)
						break;
					UserInfo friend = popup.GetFriendInfo(packet.updateUserKey).userInfo;
					if (friend != null)
						friend.giftJoyRecord.sendCoolTime = packet.sendCoolTime;
					popup._SendGiftCnt++;
					popup.RefreshUi();
					break;
				}
			case Packet_GC.PACKET_GC.GC_RECEIVE_FRIEND_GIFT_JOY:
				{
					P_GC_RECEIVE_FRIEND_GIFT_JOY packet = (P_GC_RECEIVE_FRIEND_GIFT_JOY)obj;
					ReceiveWallet(packet.walletInfo);
					ITEM_Freinds_Popup_List item = ITEM_Freinds_Popup_List.s_clickedListItem;
					ITEM_Freinds_Popup_List.s_clickedListItem = null;
					if (item != null)
						item.OnFinishReceiveGiftJoy(packet);
					Friends_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.FRIENDS) as Friends_Popup;
					if (popup != null)
						popup.RefreshUi();
					break;
				}
			case Packet_GC.PACKET_GC.GC_RECEIVE_FRIEND_GIFT_JOY_ALL:
				{
					P_GC_RECEIVE_FRIEND_GIFT_JOY_ALL packet = (P_GC_RECEIVE_FRIEND_GIFT_JOY_ALL)obj;
					ReceiveWallet(packet.walletInfo);
					Friends_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.FRIENDS) as Friends_Popup;
					if (popup != null)
						popup.OnFinishReceiveGiftJoyAll(packet);
					break;
				}
			case Packet_GC.PACKET_GC.GC_ERROR:
				// a refused gift: its row takes a touch again
				if (((P_GC_ERROR)obj).errorValue == (int)Packet_CG.PACKET_CG.CG_RECEIVE_FRIEND_GIFT_JOY)
					ITEM_Freinds_Popup_List.s_clickedListItem = null;
				break;
			case Packet_GC.PACKET_GC.GC_RECEIVE_MAIL_WALLET:
				{
					P_GC_RECEIVE_MAIL_WALLET packet = (P_GC_RECEIVE_MAIL_WALLET)obj;
					global.Inventory._mailList.RemoveAll(x => x.seq == packet.mailSeq);
					ReceiveWallet(packet.walletInfo);
					Mailbox_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.MAIL) as Mailbox_Popup;
					if (popup != null)
						popup.OnMailItemWalletReceive(packet);
					break;
				}
		}
	}

	static void SetOwnerGuild(long guildSeq, byte[] guildName)
	{
		USER_INFO owner = GameGlobal.Instance().OwnerInfo;
		owner.guildSeq = guildSeq;
		Array.Clear(owner.guildName, 0, owner.guildName.Length);
		Buffer.BlockCopy(guildName, 0, owner.guildName, 0, Math.Min(guildName.Length, owner.guildName.Length));
	}
}
