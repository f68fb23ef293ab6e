using UnityEngine;

/// <summary>
/// The free joy charge (the project's popup, missing from the sources, written from its callers: the lobby's quick start, the
/// lobby after a game and the class screen open it when the owner's joy is below the rookie class's). While the owner has a free
/// charge (GameGlobal.GetFreeChargeCount) it offers the free charge table's joy and sends CG_USE_FREE_CHARGE; else it tells the
/// time to the next one. The answer (GC_USE_FREE_CHARGE) brings the charge info and the wallet.
/// </summary>
public class Free_Joy_Popup : POPUP_Base
{
	public override void Initialize()
	{
		base.Initialize();
		bool canCharge = GameGlobal.Instance().GetFreeChargeCount() > 0;
		long wait = GameGlobal.Instance().userChargeInfo.limitchargetime_free - TimeManager.GetCurrntUTCTime();
		util.GetComponent<UILabel>(gameObject, "lb_desc").text = canCharge
			? StringManager.Instance().GetString("free_charge_desc", DataManager.instance._freeChargeInfo.chargeItemValue)
			: StringManager.Instance().GetString("free_charge_wait", StringManager.Instance().TimeToStr(wait));
		util.Find(gameObject, "btn_charge").SetActive(canCharge);
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	public void OnButton_btn_charge(GameObject btnObj)
	{
		NetworkProcess.Instance().Send_CG_USE_FREE_CHARGE();
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	public void OnButton_btn_close(GameObject btnObj)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
