/*
 * A confirmation popup with two buttons. Cancel only closes it. OK adds one to the saved
 * grand_alert count (GetInt gives 0 when the key is missing, so the first OK stores 1), opens the
 * settings popup with _IsFree false, and then closes itself.
 */
using UnityEngine;

public class Channel_Warning_Popup : POPUP_Base 
{
    public void OnButton_btn_cancel(GameObject btnobj)
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject, false);
    }

    public void OnButton_btn_ok(GameObject btnobj)
    {
        //title화면에서 그랜드슬램선택부분과 비교
        PlayerPrefs.SetInt("grand_alert", 
            PlayerPrefs.GetInt("grand_alert") + 1);
        
        //설정창 오픈
        PopupManager.ShowPopupEx(new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.SETTINGS,
            arg = new Setting_Popup.ARG
            {
                _IsFree = false,
            }
        });

        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject, false);
    }

}
