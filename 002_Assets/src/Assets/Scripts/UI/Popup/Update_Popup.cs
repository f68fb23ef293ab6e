/*
 * Shows the notice dialog used while the game updates. Initialize wires the buttons and hides the
 * dialog. Show is a coroutine that waits until the update scene is active, then opens the dialog
 * with one or two buttons and optional size text. Pressing OK or Cancel starts a close coroutine
 * that plays the out animation if the clip exists, hides the dialog, waits briefly and then
 * invokes the stored callback.
 */
using System.Collections;
using System;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Update_Popup : POPUP_Base
{
    System.Action okAction;
    System.Action cancelAction;
    GameObject _goNotice;
    GameObject _goOneButton;
    UILabel _lbOneButtonOk;
    GameObject _goTwoButton;
    UILabel _lbTwoButtonOk;
    UILabel _lbTwoButtonCancel;
    UILabel _lbTitle;
    UILabel _lbMessage;
    GameObject _goSize;
    UILabel _lbSize;

    void InitComponent()
    {
        _goNotice = util.Find(gameObject, "notice_popup");
        _goOneButton = util.Find(_goNotice, "one_button");
        _lbOneButtonOk = util.GetComponent<UILabel>(_goOneButton, "btn_ok/label");
        _goTwoButton = util.Find(_goNotice, "two_button");
        _lbTwoButtonOk = util.GetComponent<UILabel>(_goTwoButton, "btn_ok/label");
        _lbTwoButtonCancel = util.GetComponent<UILabel>(_goTwoButton, "btn_cancel/label");
        _lbTitle = util.GetComponent<UILabel>(_goNotice, "title_Bg/label");
        _lbMessage = util.GetComponent<UILabel>(_goNotice, "set_nick/label");
        _goSize = util.Find(_goNotice, "size_label");
        _lbSize = util.GetComponent<UILabel>(_goSize, "label");

        UIEventListener.Get(util.Find(_goOneButton, "btn_ok")).onClick = OnButton_btn_ok;
        UIEventListener.Get(util.Find(_goTwoButton, "btn_ok")).onClick = OnButton_btn_ok;

        UIEventListener.Get(util.Find(_goTwoButton, "btn_ok")).onClick = OnButton_btn_ok;
        UIEventListener.Get(util.Find(_goTwoButton, "btn_cancel")).onClick = OnButton_btn_cancel;

        UpdateFont();
    }

    public void UpdateFont()
    {
        // Passing true includes inactive labels, so labels inside the hidden one-button or
        // two-button groups also get the font.
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(true);
        foreach (var label in labels)
        {
            label.trueTypeFont = ResourceManager.GetFont();
        }
    }

    // BasePopup에 새로운 Initialize가 생겨서 알림 팝업 이름을 변경
    public void Initialize()
    {
        InitComponent();
        GodLib.MLog.LogInfo("Update Notice Popup OnInitialized");

        _goNotice.SetActive(false);

        // The back button behaves like OK, and the method is given by name as a string.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok");
    }

    public IEnumerator Show(
        string titleIndex,
        string messageIndex,
        System.Action ok,
        string okIndex,
        System.Action cancel = null,
        string cancelIndex = "",
        bool useStringIndex = true,
        bool showSizeLabel = false)
    {
        GodLib.MLog.LogInfo($"UpdateLogic : ShowPopup {titleIndex}, {messageIndex}, {messageIndex}");

        // Checks the active scene once per second, so the dialog can appear up to about one second
        // after scene_update becomes active.
        while (!SceneManager.GetActiveScene().name.Equals("scene_update"))
        {
            yield return new UnityEngine.WaitForSeconds(1);
        }

        _goNotice.SetActive(true);

        if (_goNotice.GetComponent<Animation>() && _goNotice.GetComponent<Animation>().GetClip("common_update_popup_in"))
        {
            _goNotice.GetComponent<Animation>().Play("common_update_popup_in");
        }

        _goSize.SetActive(false);

        this.okAction = ok;
        this.cancelAction = cancel;

        // A null cancel callback selects the single OK layout; cancelIndex is only read in the
        // two-button case.
        if (cancel == null)
        {
            _goOneButton.SetActive(true);
            _goTwoButton.SetActive(false);
            _lbOneButtonOk.SetText(StringManager.Instance().GetString(okIndex));
        }
        else
        {
            _goOneButton.SetActive(false);
            _goTwoButton.SetActive(true);
            _lbTwoButtonOk.SetText(StringManager.Instance().GetString(okIndex));
            _lbTwoButtonCancel.SetText(StringManager.Instance().GetString(cancelIndex));
        }

        string title = titleIndex;
        string message = messageIndex;

        // When useStringIndex is false, titleIndex and messageIndex are shown as literal text.
        if (useStringIndex)
        {
            title = StringManager.Instance().GetString(titleIndex);
            message = StringManager.Instance().GetString(messageIndex);
        }

        _lbTitle.text = title;
        _lbMessage.text = message;

        if (showSizeLabel)
        {
            ShowSizeLabel();
        }
    }

    public void ShowSizeLabel()
    {
        _goSize.SetActive(true);

        // A total of 0 leaves the size label visible but empty.
        if (ResourceManager._totalDownloadBundleSize == 0)
        {
            _lbSize.SetText(string.Empty);
        }
        else
        {
            // Uses decimal megabytes and integer division, so 2,500,000 bytes shows as 2Mb and
            // 400,000 bytes would give 0 before being raised to 1.
            long totalMegaByte = ResourceManager._totalDownloadBundleSize / 1000 / 1000;

            if (totalMegaByte < 1)
            {
                totalMegaByte = 1; // 100kb가 있을경우 0이 표시되므로 강제로 1로 만들어준다
            }

            _lbSize.SetText(totalMegaByte.ToString() + "Mb");
        }
    }

    IEnumerator CoOkClose()
    {
        if (_goNotice.GetComponent<Animation>() && _goNotice.GetComponent<Animation>().GetClip("common_update_popup_out"))
        {
            yield return StartCoroutine(util.WaitAnimation(_goNotice.GetComponent<Animation>(), "common_update_popup_out"));
        }

        _goNotice.SetActive(false);

        // The callback runs 0.1 seconds after the dialog is hidden, not in the same frame.
        yield return new UnityEngine.WaitForSeconds(0.1f);

        if (okAction != null)
        {
            okAction();
        }
    }

    IEnumerator CoCancelClose()
    {
        if (_goNotice.GetComponent<Animation>() && _goNotice.GetComponent<Animation>().GetClip("common_update_popup_out"))
        {
            yield return StartCoroutine(util.WaitAnimation(_goNotice.GetComponent<Animation>(), "common_update_popup_out"));
        }

        _goNotice.SetActive(false);

        yield return new UnityEngine.WaitForSeconds(0.1f);

        if (cancelAction != null)
        {
            cancelAction();
        }
    }

    private void OnButton_btn_ok(UnityEngine.GameObject btnobj)
    {
        // The coroutine is started by name as a string, so renaming CoOkClose also needs this
        // string changed.
        StartCoroutine("CoOkClose");
    }

    private void OnButton_btn_cancel(UnityEngine.GameObject btnobj)
    {
        StartCoroutine("CoCancelClose");
    }
}
