/*
 * Lets the player type a nickname and sends it to the server as a nickname-change purchase request
 * with -1, -1 as the first two arguments. Initialize must run before SetPopupArg, because
 * SetPopupArg calls SetState, which uses the objects found in InitComponent. Start runs after the
 * argument is set and picks either the first-nickname layout or the ordinary layout. The OK button
 * is routed by _state: INPUT validates the text and then either sends it or moves to CONFIRM, and
 * CONFIRM sends it. OnFinishNickNameInput takes the outcome as a bool: success closes the popup,
 * and failure shows a toast and returns to INPUT.
 */
using System;
using UnityEngine;


public class Nickname_Input_Popup : POPUP_Base
{
    /// <summary>
    /// Popup Argument Data
    /// </summary>
    public struct ARG
    {
        /// <summary>
        /// When true, Start shows the background and hides the close button, and OK sends the name
        /// straight away without the CONFIRM step.
        /// </summary>
        public bool _isCreateFirstNick;
        /// <summary>
        /// Start reads this only together with _isCreateFirstNick; when both are set, the UI is
        /// hidden and a name is sent without user input.
        /// </summary>
        public bool _isAutoCreateNick;
    }

    private enum STATE
    {
        INPUT,
        CONFIRM
    }
    
    ARG                 _arg;
    GameObject          _goBtnOK;
    GameObject          _goBtnOKPrice;
    GameObject          _goBtnOKTicket;
    GameObject          _goInsertNick;
    GameObject          _goConfirmNick;
    UIInput             _input;
    UILabel             _lblNick;
    STATE               _state;
    /// <summary>
    /// Holds the input selection state last acted on, so Update starts a spring only when the
    /// selection changes.
    /// </summary>
    bool                _isInputSelected;
    
    Transform           _pivotTop;
    Transform           _pivotCenter;
    SpringPosition      _springPos;

    void InitComponent()
    {
        _goBtnOK = util.Find(gameObject, "Anchor/moveObj/btn_ok", false);
        // The price and ticket buttons are null-checked everywhere they are used, so the popup
        // also works without them; all OK variants share one handler.
        _goBtnOKPrice   = util.Find(gameObject, "Anchor/moveObj/btn_ok_price", true);
        _goBtnOKTicket  = util.Find(gameObject, "Anchor/moveObj/btn_ok_ticket", true);
        _goInsertNick = util.Find(gameObject, "Anchor/moveObj/insert_nick", false);
        _goConfirmNick = util.Find(gameObject, "Anchor/moveObj/check_nick", false);
        _input = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert_nick/Input", false);
        _lblNick = util.GetComponent<UILabel>(gameObject, "Anchor/moveObj/check_nick/title_label", false);
        _pivotTop = util.Find(gameObject, "AnchorTop/PivotTop", false).transform;
        _pivotCenter = util.Find(gameObject, "Anchor/PivotCenter", false).transform;
        _springPos = util.GetComponent<SpringPosition>(gameObject, "Anchor/moveObj", false);

        UIEventListener.Get(_goBtnOK).onClick = OnButton_btn_ok;
        if (_goBtnOKPrice != null)      UIEventListener.Get(_goBtnOKPrice).onClick = OnButton_btn_ok;
        if (_goBtnOKTicket != null)      UIEventListener.Get(_goBtnOKTicket).onClick = OnButton_btn_ok;
        UIEventListener.Get(util.Find(gameObject, "Anchor/moveObj/btn_close", false)).onClick = OnButton_btn_close;
    }

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    void Start()
    {
        // In the character-creation scene the camera clears to transparent black; Close later
        // switches it back to Depth.
        GameObject goCamera = util.Find(gameObject.transform.parent.gameObject, "Camera", false);
        Camera kCamera = goCamera.GetComponent<Camera>();

        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_CHARCREATE)
        {
            kCamera.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            kCamera.clearFlags = CameraClearFlags.Color;
        }

        if (_arg._isCreateFirstNick)
        {
            util.Find(gameObject, "Anchor/sprite_bg", false).SetActive(true);
            util.Find(gameObject, "Anchor/moveObj/btn_close", false).SetActive(false);
        }
        else
        {
            util.Find(gameObject, "Anchor/sprite_bg", false).SetActive(false);
            util.Find(gameObject, "Anchor/moveObj/btn_close", false).SetActive(true);
            // Only the closable layout registers the back button, so a first-nickname popup cannot
            // be dismissed that way.
            BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");            
        }

        if (_arg._isCreateFirstNick && _arg._isAutoCreateNick )
        {
            util.Find(gameObject, "Anchor", false).SetActive(false);
            // The account sequence number becomes the nickname as its decimal text, e.g. 12345
            // gives "12345".
            string _name = string.Format("{0}", GameGlobal.Instance()._account_Seq);
            NetworkProcess.Instance().Send_CG_BUY_ITEM_CHANGE_NICKNAME(-1, -1, _name);
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        InitComponent();
    }

    public override void SetPopupArg(System.Object arg)
    {
        base.SetPopupArg(arg);
        _arg = (ARG)GetPopupArg();

        SetState(STATE.INPUT);
    }

    void Update()
    {
        // While a spring is still moving, _isInputSelected is left unchanged, so a selection
        // change made mid-motion is picked up on a later frame.
        if (_input.isSelected == _isInputSelected)  return;     // return when button state not changed 
        if (_springPos.enabled == true)  return;                // return when playing spring position
        _isInputSelected = _input.isSelected;

        // A selected input slides the panel to the top pivot, for example to keep the field clear
        // of an on-screen keyboard; deselecting slides it back to the center.
        Vector3 pos = _isInputSelected ? _pivotTop.position : _pivotCenter.position;
        SpringPosition.Begin(_springPos.gameObject, pos, 10.0f);
    }

    void SetState(STATE state)
    {
        // Every section is hidden first and only the one for the new state is shown; SetState
        // never re-activates the price and ticket buttons.
        _goBtnOK.SetActive(false);
        if (_goBtnOKPrice != null)      _goBtnOKPrice.SetActive(false);
        if (_goBtnOKTicket != null)      _goBtnOKTicket.SetActive(false);
        _goInsertNick.SetActive(false);
        _goConfirmNick.SetActive(false);
        _state = state;

        GetComponent<Animation>().Play("common_popup_in");
        if (_state == STATE.INPUT)
        {
            // Entering INPUT clears the text, so after a failed request the player types the name
            // again.
            _input.value = string.Empty;
            _goInsertNick.SetActive(true);
            _goBtnOK.SetActive(true);
        }
        else if (_state == STATE.CONFIRM)
        {
            _goBtnOK.SetActive(true);
            _goConfirmNick.SetActive(true);
            // The label only displays the name; the CONFIRM branch of OnButton_btn_ok still sends
            // _input.value.
            _lblNick.text = _input.value;
        }
    }

    public void OnFinishNickNameInput(bool isSuccess)
    {
        if (isSuccess == true)
        {
            if (_arg._isCreateFirstNick)
            {
                // ロビーにいる場合、最初のニックネームページの最後なので作成完了状態にする
                LobbySceneMessage lbsm = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
                if (lbsm != null)
                    lbsm.OnMakeCreateFirstNick();
            }

            // true skips the close animation.
            Close(true);
        }
        else
        {
            PopupManager.ShowToastID("s1948");
            SetState(STATE.INPUT);
        }
    }

    // router
    void OnButton_btn_ok(GameObject go)
    {
        if (_state == STATE.INPUT)
        {
            //入力された値をチェックして結果を返してくれる
            if (StringManager.Instance().ProcessCheckNick(_input.value, _input.defaultText))
            {
                if (_arg._isCreateFirstNick)
                {
                    NetworkProcess.Instance().Send_CG_BUY_ITEM_CHANGE_NICKNAME(-1, -1, _input.value);
                }
                else
                {
                    SetState(STATE.CONFIRM);
                }
            }
        }
        else if (_state == STATE.CONFIRM)
        {
            NetworkProcess.Instance().Send_CG_BUY_ITEM_CHANGE_NICKNAME(-1, -1, _input.value);
        }
        
    }
    public void Close(bool skipCloseAnimation)
    {
        // The popup is closed by its NICKNAME_INPUT type through a new PopupInfo.
        var popupInfo = new PopupInfo();
        popupInfo.popupType = PopupManager.POPUPTYPE.NICKNAME_INPUT;
        PopupManager.ClosePopupEx(popupInfo, gameObject, skipCloseAnimation);

        GameObject goCamera = util.Find(gameObject.transform.parent.gameObject, "Camera", false);
        Camera kCamera = goCamera.GetComponent<Camera>();

        // Change ClearFlags
        if (kCamera != null && kCamera.clearFlags != CameraClearFlags.Depth)
        {
            kCamera.clearFlags = CameraClearFlags.Depth;

            if (Aether.Facebook.Manager.userAdapter.IsLogined)
            {
                Aether.Facebook.Manager.userAdapter.Logout();
            }
        }
    }

    void OnButton_btn_close(GameObject go)
    {
        Close(false);
    }
}
