/*
 * Shows an urgent notice whose title, message and callback come from the Arg given to SetPopupArg,
 * which runs before OnInitialized reads it. A short OK click closes the popup and runs the
 * callback. Holding OK for over three seconds instead tells UpdateLogic the notice was ignored and
 * closes the popup without running the callback.
 */
using System;
using UI;
using UnityEngine;

public class Urgent_Notice_Popup : POPUP_Base
{
    public class Arg
    {
        public string title;
        public string message;
        public Action callback;
    }

    Urgent_Notice_Popup.Arg _arg;

    UILabel _lbTitle;
    UILabel _lbMessage;

    float _elapsedTime;
    bool _onPress;

    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);

        // The argument must be an Urgent_Notice_Popup.Arg, or this cast throws.
        _arg = (Urgent_Notice_Popup.Arg)arg;
    }

    void InitComponent()
    {
        _lbTitle = util.GetComponent<UILabel>(gameObject, "Anchor/title/label");
        _lbMessage = util.GetComponent<UILabel>(gameObject, "Anchor/lblMessage");

        UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onClick = OnButton_btn_ok;
        UIEventListener.Get(util.Find(gameObject, "Anchor/btn_ok")).onPress = OnPress_btn_ok;
    }

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    public override void OnInitialized()
    {
        InitComponent();

        _lbTitle.text = _arg.title;
        _lbMessage.text = _arg.message;

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok");
    }

    void OnButton_btn_ok(GameObject btnobj)
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);

        if (_arg.callback != null)
        {
            _arg.callback();
        }
    }

    // 확인 버튼을 3초 이상 누르고 있으면 공지를 무시하고 팝업을 닫는다
    void Update()
    {
        if (_onPress)
        {
            _elapsedTime += Time.deltaTime;

            // Time is only counted while the button is held, so a hold of 3.01 seconds closes the
            // popup once; releasing earlier resets the count to 0.
            if (_elapsedTime > 3)
            {
                var updateLogic = UnityEngine.Object.FindObjectOfType(typeof(UpdateLogic)) as UpdateLogic;

                if (updateLogic != null)
                {
                    updateLogic.CheckUrgentNoticeResult = true;
                }

                _elapsedTime = 0;
                _onPress = false;

                PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);

                GodLib.MLog.LogInfo("Notice Ignore");
            }
        }
    }

    void OnPress_btn_ok(GameObject go, bool b)
    {
        if (b)
        {
            _onPress = true;
        }
        else
        {
            _onPress = false;
            _elapsedTime = 0;
        }
    }
}
