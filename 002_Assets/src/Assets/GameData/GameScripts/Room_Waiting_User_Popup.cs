/*
 * Popup with no content of its own; Close hands it back to PopupManager.
 */
using UnityEngine;
using GameDBData;

public class Room_Waiting_User_Popup : POPUP_Base
{
	private void InitComponent()
	{
	}

	public override void Initialize()
	{
		base.Initialize();

		InitComponent();
	}

	public void Close()
	{
		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}
}
