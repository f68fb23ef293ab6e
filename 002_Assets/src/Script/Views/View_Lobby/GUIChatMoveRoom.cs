/*
 * Runs a popup where the player types a chat room number and joins that room. Initialize must run
 * once before Show, because it resolves the child objects and wires Enter-submit, OK and close.
 * Show plays the in-animation, fills the room range label and starts a per-frame loop that slides
 * the panel to the top pivot while the input has focus. A valid number goes to
 * ChatManager.JoinRoom and then to Close, which stops that loop and hides the object only after
 * the out-animation ends.
 */
using UnityEngine;
using System.Collections; 
using System.Collections.Generic;

public class GUIChatMoveRoom : MonoBehaviour
{  
    private GameObject _goBtnOK = null; 
    private UIInput     _uiInput = null;
    private UILabel _lblRoomInfo = null;

    private bool _isInputSelected = false;

    private Transform _pivotTop = null;
    private Transform _pivotCenter = null;
    private SpringPosition _springPos = null;

    private void InitComponent()
    {
        _goBtnOK = util.Find(gameObject, "Anchor/moveObj/btn_ok");
        _uiInput = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/Input");
		_lblRoomInfo = util.GetComponent<UILabel>(gameObject, "Anchor/moveObj/insert/label");

        _pivotTop = util.Find(gameObject, "AnchorTop/PivotTop").transform;
        _pivotCenter = util.Find(gameObject, "Anchor/PivotCenter").transform;
        _springPos = util.GetComponent<SpringPosition>(gameObject, "Anchor/moveObj");

        // Pressing Enter in the field and tapping OK both end in OnSubmit, so validation lives in
        // one place.
        _uiInput.onSubmit = new List<EventDelegate>() { new EventDelegate(OnSubmit) };

        UIEventListener.Get(_goBtnOK).onClick         = OnButton_btn_ok;
        UIEventListener.Get(util.Find(gameObject, "Anchor/moveObj/btn_close")).onClick = OnButton_btn_close;
    }

    public void Initialize()
    {
        InitComponent();
    }

    void OnSubmit()
    {
        int inputRoomID = -1;
        // Text that is not an integer, such as "abc" or an empty field, shows a toast and keeps
        // the popup open; "12" joins room 12 and closes.
        if (!int.TryParse(_uiInput.value, out inputRoomID))
        {
            PopupManager.ShowToastID("r_error_number");
            return;
        }

        ChatManager.Instance.JoinRoom(inputRoomID);
        Close();
    }

    public void Show()
    { 
        this.gameObject.SetActive(true);
        GetComponent<Animation>().Play("common_popup_in");

        int maxRoomID = ChatManager.Instance.GetMaxRoomID();
        // A result of -1 from GetMaxRoomID selects the error string instead of the formatted upper
        // bound.
        if (maxRoomID == -1)
            _lblRoomInfo.text = StringManager.Instance().GetString("r_chat_error6");
        else
        {
            string roomInfoString = StringManager.Instance().GetString("s1934");
            _lblRoomInfo.text = string.Format(roomInfoString, maxRoomID);
        }

        // Registers the close handler by method name so the device back button also closes this
        // popup.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");

        // Stopping first keeps a repeated Show from running two copies of the loop.
        StopCoroutine("CoSticker");
        StartCoroutine("CoSticker");
    }
    
    IEnumerator CoSticker()
    {
        while (true)
        {
            if (_uiInput.isSelected == _isInputSelected)
            {
                yield return null;
            }

            _isInputSelected = _uiInput.isSelected;
            if (_isInputSelected)
            {
                _springPos.target = _pivotTop.position;
            }
            else
            {
                _springPos.target = _pivotCenter.position;
            }

            _springPos.enabled = true;

            yield return null;
        }
    }

    void OnButton_btn_ok(GameObject go)
    {
        OnSubmit();
    }

    void Close()
    {
        StopCoroutine("CoSticker");

        StopCoroutine("CoClose");
        StartCoroutine("CoClose");
    }

    IEnumerator CoClose()
    {
        yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "common_popup_out"));
        this.gameObject.SetActive(false);
    }

    void OnButton_btn_close(GameObject go)
    {
        Close();
    }
}
