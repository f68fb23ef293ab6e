/*
 * Runs the client-side tutorial on top of ingame_main and a dummy_server. Init builds the tutorial
 * UI and popups, and after StartPlayTutorial begins phase 0, the tutorial manager feeds phases to
 * Process (turns, dice, moves, room saves) and guides to Process_G (tooltips, toasts, UI toggles).
 * Phases and guides advance when end triggers fire or when argListEx flags hand control between
 * them. The "saveroom"/SAVEROOM steps record the phase index, guide index and remaining cycle that
 * CoRetryMission and CoCloseRetryPopup later restore. Touch input is gated by ActiveTouchBaseUI
 * and the _waitTooltipTouch flag.
 */
using System.Collections;
using UnityEngine;
using GodLib;
using Aether;
using System.Collections.Generic;

public partial class direction_tutorial : MonoBehaviour
{
	#region 객체 제어

    /// <summary>
    /// Must run before any phase is processed, since every other method reads _main, _dummyServer,
    /// _tooltipBox or _blockTouchBox set here.
    /// </summary>
    public void Init(ingame_main main, dummy_server dummyServer)
    {
        _main = main;
        _dummyServer = dummyServer;

        #region tutorial 기본

		_main.UsePlayerTurnLimiTime = false;

        // Needs _main assigned first because it walks _main.GetPlayers().
        InitEnemyPlayerID();

        _tutorialRoot = NGUITools.AddChild(_main.GetUIRoot(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_INGAME")).transform;
        NGUITools.SetLayer(_tutorialRoot.gameObject, _main.GetUIRoot().layer);
		_tutorialRoot.gameObject.SetActive(true);

		_toastBox = NGUITools.AddChild(_main.GetUINonPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/Common/TutorialToast"));
		NGUITools.SetLayer(_toastBox, _main.GetUINonPopupPanel().layer);
		util.Find(_toastBox, "toast_pop/TouchBlock").SetActive(false);

		_toastBox.SetActive(false);

		_tooltipBox = NGUITools.AddChild(_main.GetUINonPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/Common/Tutorial_Tooltip"));
		NGUITools.SetLayer(_tooltipBox, _main.GetUINonPopupPanel().layer);
        var panel = _tooltipBox.AddComponent<UIPanel>();
        panel.depth = 250;

        _tooltipBox.SetActive(false);
        util.Find(_main.GetUIRoot(), "Anchor/Panel/new_emoticon").SetActive(false);

        _slingshotTouchEffect = util.FindChildRecursive(_tutorialRoot, "touch_effect_10").gameObject;

		// Every UIAnchor under the tutorial root, inactive ones included, is bound to the UI
		// root's camera so the anchors position against that camera.
		Camera cam = _main.GetUIRoot().transform.FindChild("Camera").GetComponent<Camera>();
		UIAnchor[] anchors = _tutorialRoot.GetComponentsInChildren<UIAnchor>(true);
        for (int i = 0; i < anchors.Length; i++)
		{
			anchors[i].uiCamera = cam;
		}

        util.Find(_tutorialRoot.gameObject, "BlockTouchBox_panel").SetActive(true);
        // _blockTouchBox has to be found before ActiveTouchBaseUI, which toggles it; passing false
        // leaves the blocker on, so touches stay blocked until StartPlayTutorial re-enables them.
        _blockTouchBox = util.Find(_tutorialRoot.gameObject, "BlockTouchBox_panel/BlockTouchBox");

        ActiveTouchBaseUI(false);    

        {
            // Two exit popups are registered: the first's callback closes it and opens the second,
            // whose callback leaves for the lobby.
            var popup = _main.InGamePopupManager.AddPopup(
				INGAME_POPUP_TYPE.TUTORIAL_EXIT, 
				"TUTORIAL_POPUP_EXIT", 
				new popup_base.CallBackFunc(OnShowPopupTutotialExitInfo));
			popup.AddComponent<UIPanel>().depth = 110;


            
			popup = _main.InGamePopupManager.AddPopup(
				INGAME_POPUP_TYPE.TUTORIAL_EXIT_REPLAY,
				"TUTORIAL_POPUP_EXIT_REPLAY",
				new popup_base.CallBackFunc(OnExitFromTutorial));
			popup.AddComponent<UIPanel>().depth = 110;
        }
        #endregion tutorial 기본

        // 슬링샷
		_main._diceControl._rollBtn.GetComponent<UISlingShotButton>().ShowGauge = false;

        #region 우 상단 나가기 버튼 ( 예외 처리 )
		string sFirstTuto = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName, -1);

		// The exit button is added when the owner has a nickname and tutorial 3 is finished, or
		// whenever the "tutorial_hide_exit_btn" AB test is not active for this account.
		if (  (string.IsNullOrEmpty(sFirstTuto) == false &&
				GameGuideManager.Instance().IsFinishedTutorial(3) == true)
				|| ABTest.IsActived("tutorial_hide_exit_btn", GameGlobal.Instance()._account_Seq) == false)
		{
			_goBtnExit = NGUITools.AddChild(util.Find(_tutorialRoot.gameObject, "AnchorTop/tutorial_btn_exit"), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_TUTORIAL_BTN_EXIT"));

            UIEventTrigger eventTrigger = util.Find(_goBtnExit, "btn_exit").AddComponent<UIEventTrigger>();
			EventDelegate buttonEvent = new EventDelegate();
			buttonEvent.Set(this, "OnShowPopupTutotialExit");
			eventTrigger.onClick.Add(buttonEvent);
		}

		#endregion

    }

    /// <summary>
    /// Takes the first player whose account differs from the owner's; if every player is the owner,
    /// _enemyPlayerID keeps its previous value, 0 on a fresh object.
    /// </summary>
    public void InitEnemyPlayerID()
    {
        foreach (var pInfo in _main.GetPlayers())
        {
            var player = pInfo.Value;
            if (player.AccountId() != GameGlobal.Instance().OwnerInfo.accountSeq)
            {
                _enemyPlayerID = player.AccountId();
                break;
            }
        }
    }

    public void OnShowPopupTutotialExit()
    {
        var obj = _main.InGamePopupManager.Show(INGAME_POPUP_TYPE.TUTORIAL_EXIT);
		// When tutorial 3 is finished, the question label is replaced with a different string.
		if (GameGuideManager.Instance().IsFinishedTutorial(3) == true)
		{
			util.Find(obj, "text_question").GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_UI_014");
		}
   
    }

    /// <summary>
    /// bShow false only resets the exit popup; true also opens the replay-exit popup.
    /// </summary>
    public void OnShowPopupTutotialExitInfo(bool bShow)
    {
        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.TUTORIAL_EXIT);

		Transform transPopupInfoMenu = util.FindChildRecursive(_main.GetUIPopupPanel().transform, "TUTORIAL_MENU");

		// 팝업이 뜰때 노드 정보 팝업창 막기
		if (transPopupInfoMenu != null && transPopupInfoMenu.gameObject.activeInHierarchy == true)
		{
			// Node info popups stay disabled while the tutorial menu is visible in the hierarchy.
			_main.IsEnableShowPopupBlockInfo = false;
		}

        if (bShow == true )
        {
			string sFirstTuto = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName, -1);
			if ( string.IsNullOrEmpty(sFirstTuto) == true )
			{
				// 우 상단닫기 버튼 눌러서 나왔을떄.
				// 종료
				AnalyticsHelper.TrackEvent(AnalyticsHelper.AnalyticsType.ALL, AnalyticsHelper.EventType.TutorialComplete);
			}
			_main.InGamePopupManager.Show(INGAME_POPUP_TYPE.TUTORIAL_EXIT_REPLAY);
        }
    }

    /// <summary>
    /// The bExit argument is not read; any call clears the tutorial flag, leaves the match room and
    /// loads the lobby.
    /// </summary>
    public void OnExitFromTutorial(bool bExit)
    {
        GameGlobal.Instance().isIngameTutorial = false;
        GameGlobal.Instance().OutMatchRoom();
        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
    }
    /// <summary>
    /// The touch blocker is always the inverse of bActive, and block-info popups follow bActive.
    /// </summary>
    private void ActiveTouchBaseUI(bool bActive)
    {
        _blockTouchBox.SetActive(!bActive);
        _main.IsEnableShowPopupBlockInfo = bActive;
    }
    #endregion

    #region 튜토리얼

    /// <summary>
    /// 튜토리얼 페이즈 데이터 처리
    /// </summary>
    /// <param name="phase"> 페이즈 데이터</param>
    private void ProcessTutorialPhase(PlayTutorialPhase phase)
    {
        StartCoroutine(Process(phase));
    }

    /// <summary>
    /// Does not start until any visible tooltip has closed, so server-side steps never run under an
    /// open tooltip.
    /// </summary>
    private IEnumerator Process(PlayTutorialPhase phase)
    {
        while (_tooltipBox.activeSelf == true)
        {
            yield return null;
        }

        if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SEND_PACKET)
        {
            // GiveTurn arguments: [1] "enemy" or anything else for the owner, [2] an int passed to
            // BroadcastGiveTurn, and an optional [3] "true"/"false" for the my-turn direction,
            // which defaults to true when only three arguments are given.
            if (phase._argList[0] == "GiveTurn")
            {
                long from = 0;
                long to = 0;
                if (phase._argList[1] == "enemy")
                {
                    to = _enemyPlayerID;
                    _dummyServer.CurrentTurnSlot = 1;
                }
                else // 내 턴.
                {
                    to = GameGlobal.Instance().OwnerInfo.accountSeq;
                    _dummyServer.CurrentTurnSlot = 0;
                }

                // With no current turn holder (-1), the turn is given from the receiver to itself.
                if (_main._turnControl.CurrentTurnUserId() != -1)
                {
                    from = _main._turnControl.CurrentTurnUserId();
                }
                else
                {
                    from = to;
                }

                if(phase._argList.Count == 4 )
                {
                    _main.UseMyTurnDirection = phase._argList[3] == "true";
                }
                else
                {
                    _main.UseMyTurnDirection = true;
                }

                _dummyServer.BroadcastGiveTurn(from, to, System.Convert.ToInt32(phase._argList[2]));
                _dummyServer.BroadcastPauseTurn(to, false);
            }
            else if (phase._argList[0] == "ThrowDice")
            {
                // The argument count sets how many dice are fixed: 3 arguments fix one die, 4 fix
                // two, 5 fix three, and any other count zeroes all three.
                if (phase._argList.Count == 3)
                {
                    _dummyServer.diceNum1 = System.Convert.ToInt32(phase._argList[2]);
                    _dummyServer.diceNum2 = 0;
                    _dummyServer.diceNum3 = 0;
                }
                else if(phase._argList.Count == 4)
                {
                    _dummyServer.diceNum1 = System.Convert.ToInt32(phase._argList[2]);
                    _dummyServer.diceNum2 = System.Convert.ToInt32(phase._argList[3]);
                    _dummyServer.diceNum3 = 0;
                }
                else if (phase._argList.Count == 5)
                {
                    _dummyServer.diceNum1 = System.Convert.ToInt32(phase._argList[2]);
                    _dummyServer.diceNum2 = System.Convert.ToInt32(phase._argList[3]);
                    _dummyServer.diceNum3 = System.Convert.ToInt32(phase._argList[4]);
                }
                else
                {
                    _dummyServer.diceNum1 = 0;
                    _dummyServer.diceNum2 = 0;
                    _dummyServer.diceNum3 = 0;
                }

                // "1" marks an AI throw, delayed by a random time between _aiDelayMin and
                // _aiDelayMax; the coroutine waits for the throw before handling end triggers.
                if (phase._argList[1] == "1")
                {
                    float waitTime = Random.Range(_aiDelayMin, _aiDelayMax);
                    yield return StartCoroutine(GameGlobal.Instance().ProcessDelayCoroutine(waitTime, () =>
                    {
                        _dummyServer.ThrowDice();
                    }));
                }
                else
                {
                    _dummyServer.ThrowDice();
                }
            }
            else if (phase._argList[0] == "GoBlockIndex")
            {
                long player;

                // "1" moves the enemy; any other value moves the owner.
                if (phase._argList[1] == "1")
                {
                    player = _enemyPlayerID;
                }
                else // 내 턴
                {
                    player = GameGlobal.Instance().OwnerInfo.accountSeq;
                }

                GoBlockIndex(player, System.Convert.ToInt32(phase._argList[2]));
            }

            //추가 BEGIN: 0005689: [인게임튜토리얼] 클라이언트 튜토리얼 게임이 튕겨서 재시작할 경우 강제로 중단됨, 
			else if (phase._argList[0] == "saveroom")
			{
				// Records where to resume: the current phase and guide indices plus the remaining
				// cycle, which CoRetryMission and CoCloseRetryPopup read back.
				_dummyServer.SaveRoom();
				_savedPhaseIdx = _dummyServer._tutorialManager.CurTutorialPhase.index;
				_savedGuideIdx = _dummyServer._tutorialManager.CurTutorialGuide.index;
				_savedRemainedCycle = _main.GameStatus.RemainedCycle;
			}
			//추가 END: 0005689

			else if (phase._argList[0] == "FixLottoSkill")
			{
				bool result = phase._argList[2] == "true";
				// Only target "0" is applied; the lotto result is forced to win when [2] is
				// "true".
				if (phase._argList[1] == "0")
				{
					_dummyServer.WinLotto = result;
				}
			}
			else if (phase._argList[0] == "SkillRecommand")
			{
				List<int> skillRecommandList = new List<int>();
				// Every argument after the command name is parsed as an int skill ID.
				for (int i = 1; i < phase._argList.Count; ++i)
				{
					skillRecommandList.Add(System.Convert.ToInt32(phase._argList[i]));
				}
				_dummyServer.SetSkillState(skillRecommandList);
			}
		}

		// 가이드 진행중일때는 자동으로 시작하면 안되서 처리해줌
		if (phase._argListEx.Count > 0)
		{
			// A "true" flag enters guide mode, so phase end triggers move guides instead; the next
			// guide is started right away only when it carries no argListEx flags of its own.
			for (int cnt = 0; cnt < phase._argListEx.Count; ++cnt)
			{
				if (phase._argListEx[cnt] == "true")
				{
					_isGuideProcess = true;
					if (_dummyServer._tutorialManager.NextTutorialGuide != null && _dummyServer._tutorialManager.NextTutorialGuide._argListEx.Count == 0)
					{
						_dummyServer._tutorialManager.MoveNextGuide();
					}
				}
			}
		}
		if (phase._endTriggerList.Count > 0)
		{
			// Only the first end trigger is checked; CONTINUOUS advances to the next phase as soon
			// as this one is handled.
			if (phase._endTriggerList[0].type == PLAYTUTORIAL_END_TRIGGER_TYPE.CONTINUOUS)
			{
				_dummyServer._tutorialManager.MoveNextPhase();
			}
		}

    }

    /// <summary>
    /// Picks two dice that move the player exactly onto targetBlockID and throws them. The first
    /// step uses NextAtFirst, then Next, for at most 12 steps; a match counts only from step 2,
    /// which is the lowest two-dice total. If the target is not reached, curIndex stays 0.
    /// </summary>
    private void GoBlockIndex(long player, int targetBlockID)
    {
        ingame_main.Block curBlock = _main.GetBlock(_main.GetPlayers()[player].CurrentBlockId());

        int curIndex = 0;
        for (int i = 1; i < 13; i++)
        {
            if (i == 1)
            {
                curBlock = curBlock.NextAtFirst(player);
            }
            else
            {
                curBlock = curBlock.Next();
            }

            if (i >= 2 && curBlock.Id() == targetBlockID)
            {
                curIndex = i;
                break;
            }
        }

        // Example: target 8 steps away gives min = max(1, 2) = 2 and max = min(6, 4) = 4; the int
        // Random.Range excludes max, so die 1 is 2 or 3 and die 2 is 6 or 5.
        int min = Mathf.Max(1, curIndex - 6);
        int max = Mathf.Min(6, Mathf.CeilToInt(curIndex / 2));
        _dummyServer.diceNum1 = Random.Range(min, max);
        _dummyServer.diceNum2 = curIndex - _dummyServer.diceNum1;
        _dummyServer.diceNum3 = 0;
        _dummyServer.ThrowDice();
    }

    public void AiBettingProcess(int blockID)
    {
        // Reuses the AI delay range from StartPlayTutorial before reporting the betting result.
        float waitTime = Random.Range(_aiDelayMin, _aiDelayMax);
        GameGlobal.Instance().DelayCoroutine(waitTime, () =>
        {
            _dummyServer.BettingResultProcess(2, blockID);
        });
    }

    #endregion

	#region 가이드

	/// <summary>
	/// 튜토리얼 가이드 페이즈 데이터 처리
	/// </summary>
	/// <param name="phase"> 페이즈 데이터</param>
	private void ProcessTutorialGuide(PlayTutorialPhase phase)
	{
		StartCoroutine(Process_G(phase));
	}

	/// <summary>
	/// Handles one guide step, then starts its TIME/ANIMATION_END triggers and, for a "false"
	/// argListEx flag, hands control back to the phase.
	/// </summary>
	private IEnumerator Process_G(PlayTutorialPhase phase)
	{
		GameObject aniObj = null;

		if ( phase.type == PLAYTUTORIAL_PHASE_TYPE.START )
		{
			StartPlayTutorial(System.Convert.ToSingle(phase._argList[0]), System.Convert.ToSingle(phase._argList[1]));
			// START only configures and starts the tutorial; it skips the end-trigger and
			// argListEx handling below.
			yield break;
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SLING_SHOT_LOCK)
		{
            _main.SlingShotLock(phase._argList[0] == "true");
        }
        else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SLING_SHOT_VISIBLE)
		{
            _main.SlingShotVisible(phase._argList[0] == "true");
		}
        else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.FILL_PLAY_MONEY)
        {
            StartCoroutine(_main.CoFillPlayMoneyForTutorial());
        }
        else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SHOW_TOAST)
		{
			// One argument shows the toast for 1.2 seconds; a second argument sets the duration.
			if (phase._argList.Count == 1)
			{
				yield return StartCoroutine(_main.CoShowToastForTutorial(_toastBox, phase._argList[0], 1.2f));
			}
			else if (phase._argList.Count == 2)
			{
				yield return StartCoroutine(_main.CoShowToastForTutorial(_toastBox, phase._argList[0], System.Convert.ToSingle(phase._argList[1])));
			}
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SHOW_TOOLTIP)
		{
			string msg = string.Empty;
			int fontsize = 0;
			string arrowDir = string.Empty;
			float arrowPos = 0;
			int boxGap = 0;
			string targetName = string.Empty;
			float adjPosX = 0;
			float adjPosY = 0;
			string resizeDir = string.Empty;
			int playIdleMotion = 0;
			bool tapToContinue = false;

			// Ten arguments give every tooltip setting inline with font size 30; six arguments
			// take layout from the tooltip table and only text, target, offsets and tap flag from
			// the phase.
			if (phase._argList.Count == 10)
			{
				msg = phase._argList[0];
				fontsize = 30;
				arrowDir = phase._argList[1];
				arrowPos = System.Convert.ToSingle(phase._argList[2]);
				boxGap = System.Convert.ToInt32(phase._argList[3]);
				targetName = phase._argList[4];
				adjPosX = System.Convert.ToSingle(phase._argList[5]);
				adjPosY = System.Convert.ToSingle(phase._argList[6]);
				resizeDir = phase._argList[7];
				playIdleMotion = System.Convert.ToInt32(phase._argList[8]);
				tapToContinue = phase._argList[9] == "true";
			}
			else if (phase._argList.Count == 6)
			{
				// 툴팁에 맞춰진 정보가 변경 됨.
				int _tooltipIdx = System.Convert.ToInt32(phase._argList[1]);

				GAME_GUIDE_TOOLTIP_INFO tooltipInfo;
				// The tooltip ID is 1-based: ID 3 reads entry 2. IDs below 1 or past the table end
				// log an error and fall back to entry 0.
				if ( _tooltipIdx < 1 || DataManager.instance._lstGameGuideTooltipInfo.Count < _tooltipIdx )
				{
					MLog.LogError("Wrong Tooltip ID");
					tooltipInfo = DataManager.instance._lstGameGuideTooltipInfo[0];
				}
				else
				{
					tooltipInfo = DataManager.instance._lstGameGuideTooltipInfo[_tooltipIdx - 1];
				}


				msg = phase._argList[0];
				fontsize = tooltipInfo.fontSize;
				arrowDir = tooltipInfo.arrowDirection;
				arrowPos = tooltipInfo.arrowPosition;
				boxGap = tooltipInfo.gap;
				targetName = phase._argList[2];
				adjPosX = System.Convert.ToSingle(phase._argList[3]);
				adjPosY = System.Convert.ToSingle(phase._argList[4]);
				resizeDir = tooltipInfo.resizeDirection;
				playIdleMotion = tooltipInfo.playIdleMode;
				tapToContinue = phase._argList[5] == "true";
			}
			
			_main.ShowTooltip(_tooltipBox, msg, fontsize, arrowDir, arrowPos, boxGap, targetName, adjPosX, adjPosY, resizeDir, 0, null, playIdleMotion, tapToContinue);
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SKILL_RECOMMAND_TOOLTIP)
		{
			// skillCard 전용 툴팁
			if (phase._argList.Count > 8)
			{
				List<string> recommandList = new List<string>();
				for (int i = 8; i < phase._argList.Count; ++i)
				{
					recommandList.Add(phase._argList[i]);
				}

				CheckRecommandList(ref recommandList);

				int fontsize = 30;
				string arrowDir = phase._argList[0];
				float arrowPos = System.Convert.ToSingle(phase._argList[1]);
				int boxGap = System.Convert.ToInt32(phase._argList[2]);
				string targetName = phase._argList[3];
				float adjPosX = System.Convert.ToSingle(phase._argList[4]);
				float adjPosY = System.Convert.ToSingle(phase._argList[5]);
				string resizeDir = phase._argList[6];
				int playIdleMotion = System.Convert.ToInt32(phase._argList[7]);
				// Shows the last surviving text, which is the first listed pair whose skill the
				// player holds; with no such skill nothing is shown.
				if (recommandList.Count > 0)
				{
					_main.ShowTooltip(_tooltipBox, recommandList[recommandList.Count - 1], fontsize, arrowDir, arrowPos, boxGap, targetName, adjPosX, adjPosY, resizeDir, 0, null, playIdleMotion, false);
				}
			}
		}

		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.HIDE_TOOLTIP)
		{
			yield return StartCoroutine(_main.CoHideTooltip(_tooltipBox));
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.TOUCH_TOOLTIP)
		{
			// Blocks the base UI and waits until Update sees a tap and TouchTooltipTrigger clears
			// _waitTooltipTouch.
			SetTooltipTouchable();
			while (_waitTooltipTouch == true)
			{
				yield return null;
			}

			yield return new WaitForSeconds(0.1f);
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SHOW_BLOCK_TOLL)
		{
			yield return StartCoroutine(_main.CoShowBlockTollForTutorial());
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SHOW_BLOCK_TOLL2)
		{
			yield return StartCoroutine(_main.CoShowBlockTollForTutorial(System.Convert.ToSingle(phase._argList[0]), true));
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.ACTIVE_TOUCH_UI)
		{
			ActiveTouchBaseUI(phase._argList[0] == "true");
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SKILLCARD_UI_VISIBLE)
		{
			StartCoroutine(_main.SkillHud.Show(phase._argList[0] == "true"));
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SUPPLY_SKILLCARD)
		{
			yield return StartCoroutine(_main.SupplySkillCardForTutorial(System.Convert.ToInt32(phase._argList[0]), System.Convert.ToInt32(phase._argList[1]), System.Convert.ToInt32(phase._argList[2]), System.Convert.ToSingle(phase._argList[3])));
		}
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SET_TUTORIAL_BLOCK)
		{
			_dummyServer.SetTutorialStartSetting();
		}
		//추가 BEGIN: 0005689: [인게임튜토리얼] 클라이언트 튜토리얼 게임이 튕겨서 재시작할 경우 강제로 중단됨, 
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.SAVEROOM)
		{
			_dummyServer.SaveRoom();
			_savedPhaseIdx = _dummyServer._tutorialManager.CurTutorialPhase.index;
			_savedGuideIdx = _dummyServer._tutorialManager.CurTutorialGuide.index;
			_savedRemainedCycle = _main.GameStatus.RemainedCycle;
		}
		//추가 END: 0005689
		else if (phase.type == PLAYTUTORIAL_PHASE_TYPE.USE_TOUCH_EFFECT)
		{
			SetSlingShotTouchEffectOption(phase._argList[0], System.Convert.ToSingle(phase._argList[1]));
		}

		if (phase._endTriggerList.Count > 0)
		{
			for (int cnt = 0; cnt < phase._endTriggerList.Count; ++cnt)
			{
				// TIME triggers advance the guide after the given seconds, but only if guide mode
				// is still on then.
				if (phase._endTriggerList[cnt].type == PLAYTUTORIAL_END_TRIGGER_TYPE.TIME)
				{
					float durationTime = System.Convert.ToSingle(phase._endTriggerList[cnt]._argList[0]);
					StartCoroutine(CheckTimeEndTrigger(durationTime));
				}
				else if (phase._endTriggerList[cnt].type == PLAYTUTORIAL_END_TRIGGER_TYPE.ANIMATION_END)
				{
					if (aniObj != null)
					{
						StartCoroutine(CheckAnimationEndTrigger(aniObj, phase._argList[0]));
					}
				}
			}
		}

		if (phase._argListEx.Count > 0)
		{
			for (int cnt = 0; cnt < phase._argListEx.Count; ++cnt)
			{
				// A "false" flag ends guide mode: the slot and the manager's guide position become
				// "done", and a phase waiting on WAIT_GUIDE as its first trigger advances.
				if (phase._argListEx[cnt] == "false")
				{
					_dummyServer._tutorialManager.CurTutorialGuide._argListEx[cnt] = "done";
					_dummyServer._tutorialManager._curGuidePos = "done";
					_isGuideProcess = false;

					if (_dummyServer._tutorialManager.CurTutorialPhase._endTriggerList.Count > 0)
					{
						if (_dummyServer._tutorialManager.CurTutorialPhase._endTriggerList[0].type == PLAYTUTORIAL_END_TRIGGER_TYPE.WAIT_GUIDE)
						{
							_dummyServer._tutorialManager.MoveNextPhase();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing without a tutorial manager; otherwise clears the touch-effect and tooltip-wait
	/// state before phase 0 starts, then unblocks touches.
	/// </summary>
	private void StartPlayTutorial(float aiDelayMin, float aiDelayMax)
	{
		if (_dummyServer._tutorialManager != null)
		{
			_useTouchEffect = 0;
			_waitTooltipTouch = false;
			_activeTouchEffect = false; 
			_aiDelayMin = aiDelayMin;
			_aiDelayMax = aiDelayMax;
			// 데이타 시트의 아이디 갯수랑 ordering 한 갯수랑 다를수 있음.
			_dummyServer._tutorialManager.ProcessPhaseFunc(0);

			ActiveTouchBaseUI(true);
		}
	}

	/// <summary>
	/// Called from Update on a mouse press; besides closing a tap-to-continue tooltip, it hides the
	/// block toll overlay if shown.
	/// </summary>
	private void TouchTooltipTrigger()
	{
		if (_waitTooltipTouch == true)
		{
			ActiveTouchBaseUI(true);
			StartCoroutine(_main.CoHideTooltip(_tooltipBox));
			_waitTooltipTouch = false;
		}

		if (_isShowBlockToll == true)
		{
			StartCoroutine(_main.HideBlockTollForTutorial());
		}
	}
	
	/// <summary>
	/// Pairs with TouchTooltipTrigger: sets the wait flag, blocks the base UI and shows the tap
	/// prompt.
	/// </summary>
	private void SetTooltipTouchable()
	{
		_waitTooltipTouch = true;
		ActiveTouchBaseUI(false);
		util.Find(_tooltipBox, "Tap").SetActive(true);
	}

	/// <summary>
	/// Rebuilds the list in place, walking from the end so appended texts are never revisited.
	/// Example: ["12,a","30,b"] with only skill 12 held becomes ["a"]; with both held it becomes
	/// ["b","a"], reversed from input.
	/// </summary>
	private void CheckRecommandList( ref List<string> list )
	{
		for (int cnt = list.Count - 1; cnt >= 0; --cnt)
		{
			List<int> curSkillList = _main.SkillHud.CurMySkills();

			// 구성이 aaa,bb 이런식으로 그중 aaa 는 확인 용도, bb는 실제 출력용
			string[] strList = list[cnt].Split(new char[] { ',' });

			// 다음 컨디션을 위해 지워버림
			list.Remove(list[cnt]); 
			// strList[0] must parse as an int and strList[1] must exist, or the conversion or
			// index throws.
			if (curSkillList.Contains(System.Convert.ToInt32(strList[0])) == true)
			{
			
				list.Add(strList[1]);
			}
		}
	}

	/// <summary>
	/// _retryCount counts retries for this object's lifetime; it is never reset here.
	/// </summary>
	public void RetryMission()
	{
		++_retryCount;
		StartCoroutine(CoRetryMission());
	}

	/// <summary>
	/// Reloads the saved room and tutorial position, then waits for a tap on the retry popup;
	/// touches stay blocked until CoCloseRetryPopup.
	/// </summary>
	private IEnumerator CoRetryMission()
	{
		ActiveTouchBaseUI(false);

		yield return new WaitForSeconds(3f);
		_main.InGamePopupManager.CloseCurPopupForBattleResult();
		yield return StartCoroutine(_main.ShowBlockInfoPopup(false, 0));

		GameObject retryPopup = NGUITools.AddChild(_main.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_MISSION_RETRY"));
		NGUITools.SetLayer(retryPopup, _main.GetUIPopupPanel().layer);

		util.Find(retryPopup, "1").SetActive(true);
		util.Find(retryPopup, "2").SetActive(false);

		util.Find(retryPopup, "1/label_title").GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_014");
		if (GameGlobal.Instance()._playTutorialStep == 2)
		{
			util.Find(retryPopup, "1/label_hint").GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_024");
		}
		else if (GameGlobal.Instance()._playTutorialStep == 3)
		{
			util.Find(retryPopup, "1/label_hint").GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_033");
		}

		yield return StartCoroutine(util.WaitAnimation(retryPopup.GetComponent<Animation>(), "tutorial_mission_retry_in"));

		// Set before LoadRoom so the wait loop below holds until the reload clears it.
		_waitingLoad = true;
		_dummyServer.LoadRoom();
		{
			// The phase list is chosen by tutorial step 1 to 3; any other step only logs an error
			// and still loads the saved indices.
			if (GameGlobal.Instance()._playTutorialStep == 1)
			{
				_dummyServer._tutorialManager.LoadPhaseList("tutorial_ingame_1");
			}
			else if (GameGlobal.Instance()._playTutorialStep == 2)
			{
				_dummyServer._tutorialManager.LoadPhaseList("tutorial_ingame_2");
			}
			else if (GameGlobal.Instance()._playTutorialStep == 3)
			{
				_dummyServer._tutorialManager.LoadPhaseList("tutorial_ingame_3");
			}
			else
			{
				MLog.LogError("Wrong PlayTutorial Step");
			}


			//추가 BEGIN: 0005689: [인게임튜토리얼] 클라이언트 튜토리얼 게임이 튕겨서 재시작할 경우 강제로 중단됨, 
			_dummyServer._tutorialManager.LoadToIndex(_savedPhaseIdx, _savedGuideIdx);

			// 가이드 진행중일때는 자동으로 시작하면 안되서 처리해줌
			if (_dummyServer._tutorialManager.CurTutorialGuide._argListEx.Count > 0)
			{
				// Pending "false" guide flags are marked done and guide mode is cleared, so the
				// restored guide does not start itself.
				for (int cnt = 0; cnt < _dummyServer._tutorialManager.CurTutorialGuide._argListEx.Count; ++cnt)
				{
					if (_dummyServer._tutorialManager.CurTutorialGuide._argListEx[cnt] == "false")
					{
						_dummyServer._tutorialManager.CurTutorialGuide._argListEx[cnt] = "done";
						_dummyServer._tutorialManager._curGuidePos = "done";
					}
				}
			}

			_isGuideProcess = false;
			//추가 END: 0005689: 
		}

		yield return new WaitForSeconds(3f);

		// _waitLoad 가 false 되기 전에 Init 할수도 있으니 Init 이 끝나기 전까지 Pause

		while (_waitingLoad == true)
		{
			yield return null;
		}

		_main.CancelBankrupt();

		// The tap handler is attached only after loading, so the popup cannot be closed
		// mid-reload; the "text_next" prompt follows half a second later.
		var eventTrigger = util.Find(retryPopup, "img_blackbox").AddComponent<UIEventTrigger>();
		EventDelegate buttonEvent = new EventDelegate();
		buttonEvent.Set(this, "CloseRetryPopup");
		buttonEvent.parameters[0] = util.MakeParameter(retryPopup, typeof(GameObject));
		eventTrigger.onClick.Add(buttonEvent);

		yield return new WaitForSeconds(0.5f);
		if (retryPopup != null)
		{
			util.Find(retryPopup, "text_next").SetActive(true);
		}
		
	}

	/// <summary>
	/// Clears the click handler first so repeat taps cannot start a second close.
	/// </summary>
	private void CloseRetryPopup(GameObject obj)
	{
		util.Find(obj, "img_blackbox").GetComponent<UIEventTrigger>().onClick.Clear();

		StartCoroutine(CoCloseRetryPopup(obj));
	}

	private IEnumerator CoCloseRetryPopup(GameObject obj)
	{
		yield return StartCoroutine(util.WaitAnimation(obj.GetComponent<Animation>(), "tutorial_mission_retry_out"));

		// Replays a give-turn and an unpaused-turn packet to the owner through _main.Receiver,
		// using the remaining cycle recorded at the last save.
		P_GC_GIVE_TURN p = new P_GC_GIVE_TURN();
		p.type = 20090;
		p.playerID = GameGlobal.Instance().OwnerInfo.accountSeq;
		p.toId = GameGlobal.Instance().OwnerInfo.accountSeq;

		p.remainedCycle = _savedRemainedCycle;
		p.diceNum = 2;
        _main.Receiver(20090, p);
		_dummyServer.SetSkillState(new List<int>());

		P_GC_PAUSE_TURN p2 = new P_GC_PAUSE_TURN();
		p2.type = 20091;
		p2.bIs = false;
		p2.playerID = GameGlobal.Instance().OwnerInfo.accountSeq;
        _main.Receiver(20091, p2);

		// Re-runs the restored current phase only after the turn state is rebuilt and recommended
		// skills are cleared.
		_dummyServer._tutorialManager.ProcessPhaseFunc(_dummyServer._tutorialManager.CurTutorialPhase.index);

		ActiveTouchBaseUI(true);

		Destroy(obj);
	}

	public void ShowTutorialMenu()
	{
		StartCoroutine(CoShowTutorialMenu());
	}

	/// <summary>
	/// Closes popups, shows a step-dependent toast (step 3 has its own text), closes popups again,
	/// then opens the tutorial result screen and clears the game.
	/// </summary>
	private IEnumerator CoShowTutorialMenu()
	{
		_main.IsEnableShowPopupBlockInfo = false;
		{
			_main.InGamePopupManager.CloseCurPopupForBattleResult();
			StartCoroutine(_main.ShowBlockInfoPopup(false, 0));
		}

		yield return new WaitForSeconds(1f);

		if (GameGlobal.Instance()._playTutorialStep == 3)
		{
			util.Find(_toastBox, "toast_pop/pivot/label").GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_038");
		}
		else
		{
			util.Find(_toastBox, "toast_pop/pivot/label").GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_020");
		}
		_toastBox.SetActive(true);
		yield return StartCoroutine(util.WaitAnimation(util.Find(_toastBox, "toast_pop").GetComponent<Animation>(), "guide_tutorial_toast_in"));
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(util.WaitAnimation(util.Find(_toastBox, "toast_pop").GetComponent<Animation>(), "guide_tutorial_toast_out"));

		_main.IsEnableShowPopupBlockInfo = false;
		{
			_main.InGamePopupManager.CloseCurPopupForBattleResult();
			StartCoroutine(_main.ShowBlockInfoPopup(false, 0));
		}
		yield return new WaitForSeconds(1f);

		// 튜토리얼 완료 화면으로 전환
		GameObject goPopup = NGUITools.AddChild(_main.GetUIPopupPanel(), 
			ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_RESULT_FREE_WIN"));
		goPopup.GetComponent<popup_result>().InitForTutorial(_main);

        _main.Clear();
	}


    #endregion

	#region 터치 이펙트
	// 슬링샷에 대한 터치 효과를 주기까지의 대기 시간을 설정
	private void SetSlingShotTouchEffectOption(string option, float waitTime)
	{
		// Unknown options switch the effect off (mode 0).
		switch(option)
		{
		case "showSlingShot": _useTouchEffect = 1; break;
		case "useSkillCard": _useTouchEffect = 2; break;
		default: _useTouchEffect = 0; break;	
		}

		_waitTouchEffectTime = waitTime;
	}

	// 슬링샷에 터치 효과를 준다  ( causeType : 1. 슬링샷, 2. 스킬카드 ) 
	public void ShowSlingShotTouchEffect(bool show, int causeType = 0)
	{
		// Mode 0 ignores both show and hide.
		if (_useTouchEffect == 0)
			return;

		if (show == true )
		{
			// Showing needs causeType to match the configured mode and no effect already active.
			if (_useTouchEffect != causeType || _activeTouchEffect == true )
				return;
		}
			

		if (show == true)
		{
			// Started by name so StopCoroutine by name can cancel it; restarting resets the timer.
			StopCoroutine("CoWaitSlingShotForTouchEffect");
			StartCoroutine("CoWaitSlingShotForTouchEffect");
		}
		else
		{
			StopCoroutine("CoWaitSlingShotForTouchEffect");
			_activeTouchEffect = false;
			_slingshotTouchEffect.SetActive(false);
		}
	}
	
	/// <summary>
	/// After _waitTouchEffectTime seconds only the flag is set; Update decides whether the effect
	/// is actually visible.
	/// </summary>
	private IEnumerator CoWaitSlingShotForTouchEffect()
	{
		float countTime = 0f;
		while (countTime < _waitTouchEffectTime)
		{
			countTime += Time.deltaTime;
			yield return null;
		}

		_activeTouchEffect = true;
	}
	#endregion
}
