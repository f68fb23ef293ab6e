/*
 * A popup whose OK button closes it and opens the OPTION popup through PopupManager, while the
 * close button and the registered back button only close it.
 */
using UnityEngine;

public class Account_Connection_Check_Popup : POPUP_Base
{
	bool _initialized = false;

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	void InitComponent()
	{
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onClick = OnButton_btn_ok;
		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
	}

	public override void Initialize()
	{
		// Click handlers are bound only on the first Initialize, but the back-button hook is added
		// again on every call.
		if(!_initialized)
		{
			InitComponent();
			_initialized = true;
		}
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
	}

	void OnButton_btn_ok(GameObject btnobj)
	{
		PopupManager.CloseAndShowPopupEx(_PopupInfo, gameObject, new PopupInfo() { popupType = PopupManager.POPUPTYPE.OPTION });
	}

	void OnButton_btn_close(GameObject goBtn)
	{
		Close();
	}

	public void Close()
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
	}
}
