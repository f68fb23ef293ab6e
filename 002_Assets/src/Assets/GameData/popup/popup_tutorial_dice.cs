/*
 * Runs a two-page dice-control tutorial popup with a 20-second limit per page. Show wires the next
 * and OK buttons and starts CheckTime, and Next switches to page 2 and restarts the timer. When
 * time runs out, page 1 advances and page 2 cancels. Close resets the popup, plays the out sound
 * and animation, then broadcasts a popup-hidden trigger event.
 */
using UnityEngine;
using System.Collections;

public class popup_tutorial_dice : popup_base
{
    /// <summary>
    /// 1 while the first page is shown, 2 after Next.
    /// </summary>
    int _page = 0;

    public popup_tutorial_dice()
    {
        _PopupType = INGAME_POPUP.POPUP_TUTORIAL_DICE_CONTORL;
        _IsBackBtnClosed = false;
    }
    public void Show()
    {
        BackButtonController.instance.AddComponentEvent(this, "Cancel");

        _page = 1;
        _limitTime = 20;

        UIEventTrigger eventTrigger = util.Find(gameObject, "01/btn_next", false).AddComponent<UIEventTrigger>();
        EventDelegate d = new EventDelegate();
        d.Set(this, "Next");
        eventTrigger.onClick.Add(d);

        eventTrigger = util.Find(gameObject, "02/btn_ok", false).AddComponent<UIEventTrigger>();
        d = new EventDelegate();
        d.Set(this, "Cancel");
        eventTrigger.onClick.Add(d   );

        // Stopping before starting keeps only one timer running.
        StopCoroutine("CheckTime");
        StartCoroutine("CheckTime");
        base.Show();
    }
    void Next(GameObject obj)
    {
        _page = 2;
        util.Find(gameObject, "01", false).SetActive(false);
        util.Find(gameObject, "02", false).SetActive(true);

        // Page 2 gets a fresh full countdown rather than the time left from page 1.
        StopCoroutine("CheckTime");
        StartCoroutine("CheckTime");
    }

    IEnumerator CheckTime()
    {
        // With a limit of 20 the loop waits one second 20 times (values 19 to 0) and stops when
        // the count reaches -1.
        int limitTime = _limitTime;
        while (true)
        {
            --limitTime;
            if (limitTime < 0)
            {
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }
        if (_page == 1)
        {
            // A timeout on page 1 behaves like pressing next.
            Next(null);
        }
        else
        {
            Cancel();
        }
    }

    override protected IEnumerator Close(bool need)
    {
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL);
        //기본 사운드
        SoundManager.instance.Play(new SoundInfo
        {
            isBGM = false,
            soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out"
        });
        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));
        gameObject.SetActive(false);

        //트리거 종료 알림
        IngameTriggerConditionBase.EventData_IngamePopup data = new IngameTriggerConditionBase.EventData_IngamePopup();
        // Lets trigger conditions waiting on this popup know it has closed.
        data._popupType = (int)_PopupType;
        data._isShow = false;
        _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SHOW_INGAME_POPUP, data);
    }
}
