/*
 * Asks the player to pay a jail-break cost. Show registers Cancel for the back button, fills in
 * the cost label, opens the base popup and keeps the discount. Close shows any discount in the
 * money HUD, hides the popup and passes the player's answer to the callback given to Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 감옥탈출 비용 요청 팝업 스크립트
/// </summary>

public class popup_jail_break : popup_base
{
    private long _breakAmount;

    private GameObject _goBG = null;

    private int _discountValue = 0;

    public popup_jail_break()
    {
        _PopupType = INGAME_POPUP.POPUP_JAIL_BREAK;
        _IsBackBtnClosed = false;
    }

    /// <summary>
    /// 윈도우 표시 함수
    /// </summary>
    /// <param name="breakAmount"> 탈출 비용 </param>
    /// <param name="func"> 콜백 함수 </param>
    public void Show(long breakAmount, int discountValue, CallBackFunc func)
    {
        BackButtonController.instance.AddComponentEvent(this, "Cancel", 0, null);

        _goBG = util.Find(gameObject, "sp_bg", false);
        _goBG.SetActive(true);

        _breakAmount = breakAmount;
        _callBackFunc = func;

        {
            GameObject goMoneyCost = util.FindChildRecursive(this.transform, "money_costs").gameObject;
            goMoneyCost.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(_breakAmount, true);
        }

        base.Show();

        // Zero means there is no discount, which makes Close skip the money HUD text.
        _discountValue = discountValue;
    }

    /// <summary>
    /// 팝업 닫기 
    /// </summary>
    protected override IEnumerator Close( bool bOk )
    {
        // 할인 수치 대입
        if (bOk == true && _discountValue != 0)
        {
            // Only a confirmed payment with a nonzero discount writes into the money HUD stat
            // label.
            _main._moneyControl.MoneyHUD = util.FindChildRecursive(_main.GetUIRoot().transform, "HUD_Money_stat", true).gameObject;
            UILabel txt_Stat = util.Find(_main._moneyControl.MoneyHUD, "effect_MoneyInfo/txt_stat").GetComponent<UILabel>();
            // The shown value is the discount times the per-ability prison discount, rounded to
            // one decimal: a discount of 3 at 1.25 per point gives 3.75, which is shown as 3.8.
            txt_Stat.text = string.Format(StringManager.Instance().GetString("Ingame_Character_stat_004"), System.Math.Round(_discountValue * DataManager.instance.GetValuePerAbility(Define.VALUE_PER_ABILITY.VALUE_PER_ABILITY_PRISON_DISCOUNT),1));
        }

        IngameTriggerConditionBase.EventData_IngamePopup data = new IngameTriggerConditionBase.EventData_IngamePopup();
        data._popupType = (int)_PopupType;
        data._isShow = false;
        // Tells the in-game triggers that the popup is hidden before the out animation plays.
        _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SHOW_INGAME_POPUP, data);

        _isShow = false;
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.PRISON_BREAK);

        SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out" });

        if (gameObject.GetComponent<Animation>().GetClip("common_popup_out"))
            yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));

        // The callback runs only after the out animation, if there is one, has finished.
        if (_callBackFunc != null)
            _callBackFunc(bOk);
        
        // Deactivation is skipped if _isShow was set again during the animation or the callback.
        if (!_isShow)
            gameObject.SetActive(false);

        // Clears the front-popup marker only if no other popup has taken it in the meantime.
        if (_CurrentFontPopup == _PopupType)
            _CurrentFontPopup = INGAME_POPUP.POPUP_NONE;
    }
}
