using UnityEngine;

/// <summary>
/// The app review popup (the project's popup, missing from the sources, written from its callers: the lobby after a won game,
/// from the fifth game on, while the owner's privileges have no app review, and the debug console's showappreview). It asks for
/// a review: its review button opens the store's review page (the URL table's MARKET_REVIEW) and sends CG_USE_APP_REVIEW, whose
/// answer (GC_USE_APP_REVIEW) brings the privileges with the review, so the lobby does not ask again.
/// </summary>
public class App_Review_Popup : POPUP_Base
{
	public override void Initialize()
	{
		base.Initialize();
		util.GetComponent<UILabel>(gameObject, "lb_desc").text = StringManager.Instance().GetString("app_review_desc");
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	public void OnButton_btn_review(GameObject btnObj)
	{
		Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.MARKET_REVIEW));
		NetworkProcess.Instance().Send_CG_USE_APP_REVIEW();
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	public void OnButton_btn_close(GameObject btnObj)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
