using System;

/// <summary>What PopupManager.ShowPopupEx opens: the popup's type, its text and buttons, and how it is laid.</summary>
public class PopupInfo
{
	public PopupManager.POPUPTYPE popupType;
	public string message;
	public object arg;
	public Action okAction;
	public Action cancelAction;
	public string okBtnName = "UpdatePopup_button_ok";
	public string cancelBtnName = "UpdatePopup_button_cancel";
	public string taskName;
	public bool isLock;
	public bool alwaysOnTop;
	public bool hasCamera;
	public bool tintBackBoard;
	public bool forceDepth1;
	public bool replace_BtnEventListener;
}
