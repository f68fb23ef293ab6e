/*
 * Asks the player to confirm a loan of a given amount. Show registers Cancel for the back button,
 * shows the amount and opens the base popup. Close hides the popup and passes the player's answer
 * to the callback given to Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 대출 요청 팝업 스크립트
/// </summary>

public class popup_loan : popup_base
{
    private long _loanAmount;

    private GameObject _goBG = null;

    public popup_loan()
    {
        _PopupType = INGAME_POPUP.POPUP_LOAN;
        _IsBackBtnClosed = false;
    }

    /// <summary>
    /// 윈도우 표시 함수
    /// </summary>
    /// <param name="loanAmount"> 대출 금액 </param>
    /// <param name="func"> 콜백 함수 </param>
    public void Show(long loanAmount, CallBackFunc func)
    {
        BackButtonController.instance.AddComponentEvent(this, "Cancel", 0, null);

        _goBG = util.Find(gameObject, "sp_bg", false);
        _goBG.SetActive(true);

        _loanAmount = loanAmount;
        _callBackFunc = func;

        {
            GameObject goMoneyCost = util.FindChildRecursive(this.transform, "money_costs").gameObject;
            goMoneyCost.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(_loanAmount, true);
        }

        base.Show();
    }

    /// <summary>
    /// 팝업 닫기 
    /// </summary>
    protected override IEnumerator Close(bool bOk)
    {

        IngameTriggerConditionBase.EventData_IngamePopup data = new IngameTriggerConditionBase.EventData_IngamePopup();
        data._popupType = (int)_PopupType;
        data._isShow = false;
        // Broadcasts the hide event and releases the manager's LOAN slot before the out animation
        // plays.
        _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SHOW_INGAME_POPUP, data);

        _isShow = false;
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.LOAN);

        SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out" });

        if (gameObject.GetComponent<Animation>().GetClip("common_popup_out"))
            yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));

        // The callback runs only after the out animation, if there is one, has finished.
        if (_callBackFunc != null)
            _callBackFunc(bOk);
        
        // Skipped if _isShow was set again during the animation or the callback, which leaves the
        // popup on screen.
        if (!_isShow)
            gameObject.SetActive(false);

        // Clears the front-popup marker only if it still names this popup.
        if (_CurrentFontPopup == _PopupType)
            _CurrentFontPopup = INGAME_POPUP.POPUP_NONE;
    }
}
