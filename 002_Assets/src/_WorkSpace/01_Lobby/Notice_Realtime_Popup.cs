/*
 * Shows a short real-time notice text at the top of the screen when _Type is "top" and in the
 * center for any other value, then closes itself after three seconds and the out animation.
 * SetPopupArg writes the text to both labels and restarts the coroutine by name, so a new notice
 * restarts the timer.
 */
using System.Collections;
using UnityEngine;

public class Notice_Realtime_Popup : POPUP_Base
{
    public struct ARG
    {
        public string _Notice;
        public string _Type;
    }
    private ARG _arg;

    private GameObject _pivotCenter;
    private GameObject _pivotTop;
    private UILabel _lblNoticeCenter;
    private UILabel _lblNoticeTop;

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    public override void Initialize()
    {
        base.Initialize();
        _pivotCenter = util.Find(gameObject, "Anchor/pivotCenterType", false);
        _pivotTop = util.Find(gameObject, "AnchorTop/pivotTopType", false);

        // Both pivots start hidden, and the coroutine activates only the chosen one.
        _pivotCenter.gameObject.SetActive(false);
        _pivotTop.gameObject.SetActive(false);

        _lblNoticeCenter = util.GetComponent<UILabel>(_pivotCenter, "lblMessage", false);
        _lblNoticeTop = util.GetComponent<UILabel>(_pivotTop, "lblMessage", false);
    }

    public override void SetPopupArg(System.Object arg)
    {
        base.SetPopupArg(arg);
        _arg = (ARG)GetPopupArg();

        _lblNoticeCenter.text = _arg._Notice;
        _lblNoticeTop.text = _arg._Notice;

        StopCoroutine("CoWaitAndClose");
        StartCoroutine("CoWaitAndClose");
    }

    IEnumerator CoWaitAndClose()
    {
        GameObject pivot = (_arg._Type == "top") ? _pivotTop : _pivotCenter;
        pivot.gameObject.SetActive(true);
        pivot.GetComponent<Animation>().Play("common_popup_in_notice");
        yield return new WaitForSeconds(3f);

        pivot.GetComponent<Animation>().Play("common_popup_out");
        // Waits one frame at a time until the out animation ends, then hides the pivot and closes
        // the popup.
        while(pivot.GetComponent<Animation>().IsPlaying("common_popup_out"))
        {
            yield return null;
        }
        pivot.gameObject.SetActive(false);

        PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
    }

}
