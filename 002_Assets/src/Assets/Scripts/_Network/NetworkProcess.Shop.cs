using GodLib;

public partial class NetworkProcess
{
	/// <summary>The shop's part of the common work on a game packet: the login and a treasure box opened
	/// (GC_BUY_ITEM_TREASURE_BOX) bring today's boxes and their reset time; an opened box also the wallet, and its reward is shown in the
	/// box result popup over the box popup.</summary>
	public void ProcessShop(Packet_GC.PACKET_GC type, object obj)
	{
		if (type == Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO)
			SetTodayTreasureBox(((P_GC_LOGIN_USER_INFO)obj).todayTreasureBoxInfo);
		if (type != Packet_GC.PACKET_GC.GC_BUY_ITEM_TREASURE_BOX)
			return;
		P_GC_BUY_ITEM_TREASURE_BOX packet = (P_GC_BUY_ITEM_TREASURE_BOX)obj;
		ReceiveWallet(packet.walletInfo);
		SetTodayTreasureBox(packet.todayTreasureBoxInfo);
		MLog.Log("treasure box opened: item type " + packet.userMailInfo.itemType + " value " + packet.userMailInfo.itemValue);
		PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.TODAY_TREASURE_RESULT });
		Treasurebox_Result_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.TODAY_TREASURE_RESULT) as Treasurebox_Result_Popup;
		if (popup != null)
			popup.SetTreasureboxData(packet.userMailInfo);
	}

	/// <summary>Today's boxes; their resetTime (server time) is when the box timer (TIMER_TYPE.TREASURE_BOX) is due.</summary>
	static void SetTodayTreasureBox(USER_TODAY_TREASURE_BOX_INFO info)
	{
		GameGlobal.Instance().todayTreasureBoxInfo = info;
		GameGlobal.Instance()._remindEndTime[GameGlobal.TIMER_TYPE.TREASURE_BOX] = ServerTimeToUTC(info.resetTime);
	}
}
