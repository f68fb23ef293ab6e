/*
 * Shows a confirmation message; on a button press it runs the matching callback from the popup
 * info and then closes itself.
 */
using UnityEngine;

public class Shop_Buy_Popup : POPUP_Base
{
	private UILabel _lbMessage;

	private void InitComponent()
	{
		_lbMessage = util.GetComponent<UILabel>(base.gameObject, "item_txt/message");
		// Registers the close handler with the back button, so the back key acts like the close
		// button.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	public override void OnInitialized()
	{
		InitComponent();
		_lbMessage.text = _PopupInfo.message;
	}

	/// <summary>
	/// Close and cancel both run cancelAction, so dismissing the popup counts as declining. Each
	/// callback runs before the popup is closed.
	/// </summary>
	public void OnButton_btn_close(GameObject btnobj)
	{
		if (_PopupInfo.cancelAction != null)
		{
			_PopupInfo.cancelAction();
		}
		PopupManager.ClosePopupEx(_PopupInfo, base.gameObject);
	}

	public void OnButton_btn_ok(GameObject btnobj)
	{
		if (_PopupInfo.okAction != null)
		{
			_PopupInfo.okAction();
		}
		PopupManager.ClosePopupEx(_PopupInfo, base.gameObject);
	}

	public void OnButton_btn_cancel(GameObject btnobj)
	{
		if (_PopupInfo.cancelAction != null)
		{
			_PopupInfo.cancelAction();
		}
		PopupManager.ClosePopupEx(_PopupInfo, base.gameObject);
	}
}
