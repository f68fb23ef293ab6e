/*
 * An info popup that shows how many days remain on the day pass. It closes from its close button
 * or from the back button.
 */
using UnityEngine;

public class Daypass_Info_Popup : POPUP_Base
{
    UILabel _lblRemainTime;

    
    protected override void Awake()
    {
        // The flag is set before base.Awake runs. This class instead finds its label and button
        // itself in InitComponent, which Initialize calls after base.Initialize.
        _BindComponent = false;
        base.Awake();
    }

    void InitComponent()
    {
        _lblRemainTime = util.GetComponent<UILabel>(this.gameObject, "time/Label", false);
        UIEventListener.Get(util.Find(base.gameObject, "btn_close", false)).onClick = OnButton_btn_close;

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    public override void Initialize()
    {
        base.Initialize();

        InitComponent();

        //_lblRemainTime에 ">> 구매 남은시간 : n일" 표기        
        long remainSec = GameGlobal.Instance().GetDayPassRemainTime();
        string remainText = StringManager.Instance().TimeToStrDay(remainSec);
        _lblRemainTime.text = StringManager.Instance().GetSpecialString("LOBBY_DAYPASS_REMAIN_TIME", remainText);
    }

    void OnButton_btn_close(GameObject go)
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject, false);
    }
}
