/*
 * A static popup that only registers the back button and, on close, runs okAction before closing.
 */
using Network.PACKET.CS;
using Network.PACKET.SC;
using UnityEngine;

public class Dice_Info_Popup : POPUP_Base
{
    public override void Initialize()
    {
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    #region GUI_Event_CallBack
    public void OnButton_btn_close(GameObject btnobj)
    {
        if (_PopupInfo.okAction != null)
        {
            _PopupInfo.okAction();
        }
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
    #endregion GUI_Event_CallBack
}
