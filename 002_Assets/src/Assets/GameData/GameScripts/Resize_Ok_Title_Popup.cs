/*
 * Works like the untitled one-button message popup, plus a title label filled from
 * _PopupInfo.taskName. The OK and back buttons share one handler that runs okAction and then
 * closes through PopupManager.
 */
using UnityEngine;
using GameDBData;
using GodLib;

public class Resize_Ok_Title_Popup : POPUP_Base
{
	private UILabel _lblTitle = null;
	private UILabel _lblMessage = null;
	private UILabel _lblOk = null;
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		_lblTitle = util.GetComponent<UILabel>(gameObject, "Anchor/title_Bg/label");
		_lblMessage = util.GetComponent<UILabel>(gameObject, "Anchor/set_nick/label");
		_lblOk = util.GetComponent<UILabel>(gameObject, "Anchor/btn_ok/label");
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onClick = OnButton_btn_ok;

	}
	public override void OnInitialized()
	{
		InitComponent();

		_lblTitle.text = _PopupInfo.taskName;
		_lblOk.text = StringManager.Instance().GetString(_PopupInfo.okBtnName);
		_lblMessage.text = _PopupInfo.message;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok");
	}

	void OnButton_btn_ok(GameObject btnobj)
	{
		if(_PopupInfo.okAction != null)		_PopupInfo.okAction();

		// Skips the close when okAction has destroyed this popup, since Unity's == compares true
		// with null for destroyed objects.
		if (this == null)
			return;

		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}
}
