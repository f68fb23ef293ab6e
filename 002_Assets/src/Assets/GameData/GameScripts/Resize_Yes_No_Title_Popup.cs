/*
 * Two-button confirm popup with a title from _PopupInfo.taskName and the message and button labels
 * from _PopupInfo. Yes runs okAction and No runs cancelAction, and the back button is mapped to
 * the No handler. Each handler skips closing when its callback has already destroyed the popup.
 */
using UnityEngine;
using GameDBData;
using GodLib;

public class Resize_Yes_No_Title_Popup : POPUP_Base
{
	private UILabel _lblTitle = null;
	private UILabel _lblMessage = null;
	private UILabel _lblYes = null;
	private UILabel _lblNo = null;
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		_lblTitle = util.GetComponent<UILabel>(gameObject, "Anchor/title_Bg/label");
		_lblMessage = util.GetComponent<UILabel>(gameObject, "Anchor/set_nick/label");
		_lblYes = util.GetComponent<UILabel>(gameObject, "Anchor/btn_ok/label");
		_lblNo = util.GetComponent<UILabel>(gameObject, "Anchor/btn_cancel/label");
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onClick = OnButton_btn_yes;
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_cancel")).onClick = OnButton_btn_no;

	}
	public override void OnInitialized()
	{
		InitComponent();

		_lblTitle.text = _PopupInfo.taskName;
		_lblYes.text = StringManager.Instance().GetString(_PopupInfo.okBtnName);
		_lblNo.text = StringManager.Instance().GetString(_PopupInfo.cancelBtnName);
		_lblMessage.text = _PopupInfo.message;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_no");
	}

	void OnButton_btn_yes(GameObject btnobj)
	{
		if(_PopupInfo.okAction != null)		_PopupInfo.okAction();

		if (this == null)
			return;

		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}
	void OnButton_btn_no(GameObject btnobj)
	{
		// cancelAction runs before the close, while this popup is still open.
		if(_PopupInfo.cancelAction != null)		_PopupInfo.cancelAction();

		if (this == null)
			return;

		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}

}
