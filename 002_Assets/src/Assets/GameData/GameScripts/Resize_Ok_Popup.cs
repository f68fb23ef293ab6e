/*
 * Shows a one-button message popup whose text, button label and OK callback come from _PopupInfo.
 * OnInitialized finds the labels and fills them. It hooks both the OK button and the back button
 * to the same handler, which runs the callback and then closes the popup.
 */
using UnityEngine;
using GameDBData;
using GodLib;

public class Resize_Ok_Popup : POPUP_Base
{
	private UILabel _lblMessage = null;
	private UILabel _lblOk = null;
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		_lblMessage = util.GetComponent<UILabel>(gameObject, "Anchor/set_nick/label");
		_lblOk = util.GetComponent<UILabel>(gameObject, "Anchor/btn_ok/label");
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onClick = OnButton_btn_ok;

	}
	public override void OnInitialized()
	{
		InitComponent();

		MLog.Log("OK popup OnInitialized");

		_lblOk.text = StringManager.Instance().GetString(_PopupInfo.okBtnName);
		_lblMessage.text = _PopupInfo.message;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok");
	}

	/// <summary>
	/// Raises this popup above others: its own panel gets depth 1000 and a back_board child panel
	/// gets 999, so the board draws just below the message.
	/// </summary>
	public void SetDisconnectPopupMode()
	{
		UIPanel panel = base.gameObject.GetComponent<UIPanel>();
		if(panel == null) panel = base.gameObject.AddComponent<UIPanel>();
		panel.depth = 1000;

		Transform tr = transform.Find("back_board");
		if (tr != null)
		{
			UIPanel uiPanel = tr.GetComponent<UIPanel>();
			if (uiPanel != null) 
			{
				uiPanel.depth = 999;
				uiPanel.Refresh();
			}

			panel.Refresh();
		}
	}

	void OnButton_btn_ok(GameObject btnobj)
	{
		if(_PopupInfo.okAction != null)		_PopupInfo.okAction();

		// Unity's == reports true once the object is destroyed, so if okAction already tore the
		// popup down, the second close is skipped.
		if (this == null)
			return;

		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}
}
