/*
 * Shows a notice about instance items with a don't-show checkbox whose state is loaded from
 * PlayerPrefs. Tapping the checkbox stores 1 under the notify key and closes, which stops
 * Instance_Item_Buy_Popup from opening this notice again.
 */
using UnityEngine;


public class Instance_Item_Notify_Popup : POPUP_Base  
{
    UIToggle _tgDontShow;

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    void InitComponent()
    {
        _tgDontShow = util.GetComponent<UIToggle>(gameObject, "checkbox");
        UIEventListener.Get(_tgDontShow.gameObject).onClick = OnButton_btn_dontshow;
        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    public override void Initialize()
    {
        base.Initialize();
        InitComponent();

        var value = PlayerPrefs.GetInt(PlayerPrefsKey.INSTANCE_ITEM_NOTIFY_DONT_SHOW, 0) == 1;
        _tgDontShow.value = value;
    }

    private void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    void OnButton_btn_close(GameObject goBtn)
    {
        Close();
    }

    public void OnButton_btn_dontshow(GameObject btnobj)
    {
        // Writes 1 whatever the toggle shows, so a tap here never clears the setting.
        PlayerPrefs.SetInt(PlayerPrefsKey.INSTANCE_ITEM_NOTIFY_DONT_SHOW, 1);
        Close();
    }
}
