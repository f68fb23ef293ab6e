// The project's web request manager, game tool part (missing from the sources, written from GameToolManager,
// the lobby, the shop and the special shop popups, the callers): the special shop (its events and products, kept
// in DataManager's GameToolManager), buying its products, and the shop items the server switches off or marks new.
using System;
using GodLib;
using ObveVik;
using ObveVik.Packet;

public partial class WebNetworkMgr
{
	/// <summary>Fetches the special shop; on success GameToolManager holds its events and products (the old ones
	/// dropped), then finishCb runs (also on failure).</summary>
	public void SendGetGameToolSpecialShop(Action<PacketWrapper> finishCb)
	{
		SendGetGameToolSpecialShop packet = new SendGetGameToolSpecialShop();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		Send<ReceiveGetGameToolSpecialShop>(packet, (packetWrapper) =>
		{
			ReceiveGetGameToolSpecialShop receive = packetWrapper._ReceivePacket as ReceiveGetGameToolSpecialShop;
			if (packetWrapper._Success && receive != null)
			{
				GameToolManager manager = DataManager.instance._gameToolManager;
				manager.ClearSpecialShop();
				foreach (SpecialEventID eventID in receive.lstEvent)
					manager.AddSpecialShopData(eventID);
				foreach (SpecialListID listID in receive.lstList)
					manager.AddSpecialShopData(listID);
				MLog.Log("special shop: events " + receive.lstEvent.Count + ", products " + receive.lstList.Count);
			}
			if (finishCb != null)
				finishCb(packetWrapper);
		});
	}

	/// <summary>Buys a special shop product: with rubies (payType GEM), or with the store payment the arguments carry.</summary>
	public void SendBuyGameToolSpecialShop(Action<PacketWrapper> finishCb, int eventSeq, int listSeq, int payType, string url, string paymentKey, int DoNotifyToHatch, string AppEnv, string AccessToken, string ClientBundleId)
	{
		SendBuyGameToolSpecialShop packet = new SendBuyGameToolSpecialShop();
		FillBuySpecialShop(packet, eventSeq, listSeq, payType, url, paymentKey, DoNotifyToHatch, AppEnv, AccessToken, ClientBundleId);
		SendLocked<ReceiveBuyGameToolSpecialShop>(packet, finishCb);
	}

	/// <summary>The same purchase without the store payment (test purchases): the server decides whether it goes through.</summary>
	public void SendBuyGameToolSpecialShopDradevoSkip(Action<PacketWrapper> finishCb, int eventSeq, int listSeq, int payType, int DoNotifyToHatch, string AppEnv, string AccessToken, string ClientBundleId, int marketCode)
	{
		SendBuyGameToolSpecialShopDradevoSkip packet = new SendBuyGameToolSpecialShopDradevoSkip();
		FillBuySpecialShop(packet, eventSeq, listSeq, payType, string.Empty, string.Empty, DoNotifyToHatch, AppEnv, AccessToken, ClientBundleId);
		packet.marketCode = marketCode;
		SendLocked<ReceiveBuyGameToolSpecialShop>(packet, finishCb);
	}

	static void FillBuySpecialShop(SendBuyGameToolSpecialShop packet, int eventSeq, int listSeq, int payType, string url, string paymentKey, int doNotifyToHatch, string appEnv, string accessToken, string clientBundleId)
	{
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		packet.eventSeq = eventSeq;
		packet.listSeq = listSeq;
		packet.payType = payType;
		packet.receiptUrl = url;
		packet.paymentKey = paymentKey;
		packet.doNotifyToHatch = doNotifyToHatch;
		packet.appEnv = appEnv;
		packet.accessToken = accessToken;
		packet.clientBundleId = clientBundleId;
	}

	/// <summary>Sends with the waiting popup held until the answer arrives.</summary>
	void SendLocked<T>(BaseSendPacket packet, Action<PacketWrapper> finishCb) where T : BaseReceivePacket, new()
	{
		PopupManager.ShowWaitLockPacket();
		Send<T>(packet, (packetWrapper) =>
		{
			PopupManager.HideWaitLockPacket();
			if (finishCb != null)
				finishCb(packetWrapper);
		});
	}

	/// <summary>Fetches the shop items the server switches off and the ones it marks new into GameToolManager
	/// (its loadState says how it went), then runs callback.</summary>
	public void SendGetGameToolItemStatus(Action callback)
	{
		SendGetGameToolItemStatus packet = new SendGetGameToolItemStatus();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		Send<ReceiveGetGameToolItemStatus>(packet, (packetWrapper) =>
		{
			GameToolManager manager = DataManager.instance._gameToolManager;
			ReceiveGetGameToolItemStatus receive = packetWrapper._ReceivePacket as ReceiveGetGameToolItemStatus;
			if (packetWrapper._Success && receive != null)
			{
				manager.ClearItemStatus();
				foreach (DisableItem item in receive.lstDisable)
					manager.AddDisableItem(item);
				foreach (NewItem item in receive.lstNew)
					manager.AddNewItem(item);
				manager.CompleteItemStatus();
			}
			else
			{
				manager.FailItemStatus();
			}
			if (callback != null)
				callback();
		});
	}
}
