/*
 * Polls each frame to refresh block toll labels, show the slingshot touch effect and catch tooltip
 * taps, and moves the tutorial manager forward when end triggers fire. Time and animation triggers
 * advance guides only in guide mode; click triggers advance the guide or the phase depending on
 * _isGuideProcess, with GIVE_TURN always advancing the phase.
 */
using System.Collections;
using UnityEngine;

using GodLib;
using Aether;
using System.Collections.Generic;

public partial class direction_tutorial : MonoBehaviour
{
    #region system

    void Update()
    {
        // While the toll overlay is shown, each owned block with a positive toll has alert slot
        // 1's money text rewritten every frame.
        if (_isShowBlockToll == true)
        {
            foreach (KeyValuePair<int, ingame_main.Block> pair in _main.GetBlocks())
            {
                ingame_main.Block block = pair.Value;
                long toll = _main.GetBlockTollByCurGrade(block);
                if (!block.IsEmpty() && 0 < toll)
                {
                    GameObject go_block = _main.GetRegion(block.Id());
                    alert_control ac = go_block.GetComponent<alert_control>();
                    if (ac.CurAlerts[1] != null)
                    {
                        ac.CurAlerts[1].transform.Find("text_money").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(toll, true);
                    }
                }
            }
        }

		// Once the wait timer has run, the effect is visible only while the roll button is active
		// and in the free slingshot state.
		if (_activeTouchEffect == true)
		{
			// 슬링샷/스킬카드를 선택할 수 있는 상태인지 체크
			if (_main._diceControl._rollBtn.GetComponent<UISlingShotButton>().CurSlingShotState == SLINGSHOT_STATE.SLINGSHOT_FREE &&
				_main._diceControl._rollBtn.GetComponent<UISlingShotButton>().IsActive == true)
			{
				_slingshotTouchEffect.SetActive(true);
			}
			else
			{
				_slingshotTouchEffect.SetActive(false);
			}
		}
			

		// Any left mouse press counts as a tooltip tap; there is no hit test.
		if ( _waitTooltipTouch == true && Input.GetMouseButtonDown(0) )
		{
			TouchTooltipTrigger();
		}
    }





    #endregion

    #region EndTrigger CoRoutine
    /// <summary>
    /// Fires once after the given time; nothing happens if guide mode ended meanwhile.
    /// </summary>
    private IEnumerator CheckTimeEndTrigger(float time)
    {
        yield return new WaitForSeconds(time);

		if (_isGuideProcess == true)
		{
			_dummyServer._tutorialManager.MoveNextGuide();
		}
    }
    private IEnumerator CheckAnimationEndTrigger(GameObject go, string aniName)
    {
        yield return StartCoroutine(util.WaitAnimation(go.GetComponent<Animation>(), aniName));

		if (_isGuideProcess == true)
		{
			_dummyServer._tutorialManager.MoveNextGuide();
		}
	}
    #endregion
    #region EndTrigger

    /// <summary>
    /// Acts only on the first phase end trigger matching the type, then returns.
    /// </summary>
    public void OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE endTriggerType)
    {
        PlayTutorialPhase curPhase = _dummyServer._tutorialManager.CurTutorialPhase;
        if (curPhase != null && curPhase._endTriggerList.Count > 0 )
        {
            for (int i = 0; i < curPhase._endTriggerList.Count; ++i)
            {


                if (curPhase._endTriggerList[i].type == endTriggerType)
                {
                    // GIVE_TURN advances the phase even in guide mode.
                    if (endTriggerType == PLAYTUTORIAL_END_TRIGGER_TYPE.GIVE_TURN)
                    {
                        _dummyServer._tutorialManager.MoveNextPhase();
                        return;
                    }
                    else if(endTriggerType == PLAYTUTORIAL_END_TRIGGER_TYPE.ROLL_BTN_CLICK )
                    {
                        // A roll-button click re-enables the money info collider on the owner's
                        // HUD when it exists.
                        GameObject goHUD = _main.GetPlayInfo(GameGlobal.Instance()._account_Seq).HUD;
                        
                        if (goHUD != null )
                        {
                            GameObject goMoneyInfoBG = util.FindChildRecursive(goHUD.transform, "bg_moneyinfo").gameObject;
                            
                            if (goMoneyInfoBG != null )
                            {
                                BoxCollider boxCol = goMoneyInfoBG.gameObject.GetComponent<BoxCollider>();
                                if (boxCol != null)
                                {
                                    boxCol.enabled = true;
                                }
                            }
                        }
                    }

					// Guide mode routes the trigger to the next guide; otherwise the phase
					// advances.
					if (_isGuideProcess == true)
					{
						_dummyServer._tutorialManager.MoveNextGuide();
					}
					else
					{
						_dummyServer._tutorialManager.MoveNextPhase();
					}
					return;
                }
            }
        }
    }

    /// <summary>
    /// Matches against the current guide's triggers but never advances; it only hides the tooltip
    /// for the slingshot and betting triggers.
    /// </summary>
    public void OnClick_EndTrigger_Guide(PLAYTUTORIAL_END_TRIGGER_TYPE endTriggerType)
    {
        PlayTutorialPhase curPhase = _dummyServer._tutorialManager.CurTutorialGuide;
        if (curPhase != null && curPhase._endTriggerList.Count > 0)
        {
            for (int i = 0; i < curPhase._endTriggerList.Count; ++i)
            {
                if (curPhase._endTriggerList[i].type == endTriggerType)
                {
                    // 툴팁일 경우 막아야하는 것들
                    if (endTriggerType == PLAYTUTORIAL_END_TRIGGER_TYPE.SKILLCARD_SLINGSHOT || endTriggerType == PLAYTUTORIAL_END_TRIGGER_TYPE.BETTING_CLICK )
                    {
                        StartCoroutine(_main.CoHideTooltip(_tooltipBox));
                    }
                }
            }
        }
    }

    #endregion
}
