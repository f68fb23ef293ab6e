/*
 * Confirms leaving the game. The constructor marks this as the exit popup and lets the back button
 * close it, and Show records it as the front popup. Both Close(true) and Ok end in
 * ingame_main.OnExit, after storing the battle-lose money when the game is not in free play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 종료 팝업 스크립트
/// </summary>

public class popup_exit : popup_base
{
    public popup_exit()
    {
        _PopupType = INGAME_POPUP.POPUP_EXIT;
        _IsBackBtnClosed = true;
    }

    public override void Show()
    {
        _CurrentFontPopup = _PopupType;

        base.Show();
    }

    /// <summary>
    /// 팝업 닫기 
    /// </summary>
    protected override IEnumerator Close( bool bOk )
    {
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.EXIT);

        SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out" });

        // Close waits for the out animation before exiting or hiding; Ok starts the animation
        // without waiting and never deactivates the object.
        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));

        if (bOk)
        {
            if (DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) == false)
            {
                GameGlobal.Instance().battleLoseMoney = _main.GetCurMyBattleLoseMoney();
            }

            _main.OnExit();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 닫기 함수
    /// </summary>
    public void Ok()
    {
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.EXIT);

        SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out" });

        StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));

        if (DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) == false)
        {
            GameGlobal.Instance().battleLoseMoney = _main.GetCurMyBattleLoseMoney();
        }

        _main.OnExit();
    }
}
