/*
 * Shows a two-button confirm popup with the message and button labels from _PopupInfo. Yes runs
 * okAction, while No and the device back button run cancelAction. Each handler then closes the
 * popup through Close.
 */
using UnityEngine;
using GameDBData;
using GodLib;

public class Resize_Yes_No_Popup : POPUP_Base
{
	private UILabel _lblMessage = null;
	private UILabel _lblYes = null;
	private UILabel _lblNo = null;

	private void InitComponent()
	{
		_lblMessage = util.GetComponent<UILabel>(gameObject, "Anchor/set_nick/label");
		_lblYes = util.GetComponent<UILabel>(gameObject, "Anchor/btn_ok/label");
		_lblNo = util.GetComponent<UILabel>(gameObject, "Anchor/btn_cancel/label");
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onClick = OnButton_btn_yes;
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_cancel")).onClick = OnButton_btn_no;

		// Back is routed to the No handler, so pressing it counts as cancelling.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_no");
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void OnInitialized()
	{
		InitComponent();

		_lblYes.text = StringManager.Instance().GetString(_PopupInfo.okBtnName);
		_lblNo.text = StringManager.Instance().GetString(_PopupInfo.cancelBtnName);
		_lblMessage.text = _PopupInfo.message;
	}

	public void Close()
	{
		// A callback may already have destroyed this popup. Unity's == then compares true with
		// null, and the close is skipped.
		if (this == null)
			return;

		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}

	void OnButton_btn_yes(GameObject btnobj)
	{
		if (_PopupInfo.okAction != null)	_PopupInfo.okAction();
		Close();
	}
	void OnButton_btn_no(GameObject btnobj)
	{
		if (_PopupInfo.cancelAction != null) _PopupInfo.cancelAction();
		Close();
	}

}
