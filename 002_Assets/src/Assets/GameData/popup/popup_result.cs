/*
 * Runs the end-of-match result popup. Init stores the result array and this player's index, hides
 * the base UI and may enable a share button; Start then runs Show, or ShowForTutorial when
 * InitForTutorial was used instead. Show plays the win or lose animation, fills in money, EXP and
 * gold for non-free play types, hides the HUD, and wires the popup body, the back button and an
 * optional win_key shortcut to TryClose. TryClose may show a winning-streak popup first, then goes
 * through ShowAd to Close, which leaves the match room, picks the next scene and destroys the
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;

public class popup_result : MonoBehaviour
{

    /// <summary>
    /// In-game controller set by Init or InitForTutorial; Show and the close paths use it for the
    /// HUD root and the popup panel.
    /// </summary>
    protected ingame_main _main;

    /// <summary>
    /// Results for every player in the match; each read in this class goes through the entry at
    /// _myIdx.
    /// </summary>
    BATTLE_RESULT_PLAYER_INFO[] _resultInfoList;
    int _myIdx;

    GameObject _goShareBtn;
	/// <summary>
	/// Set only by InitForTutorial; Start reads it to choose between Show and ShowForTutorial.
	/// </summary>
	bool _isTutorial = false;

	/// <summary>
	/// Snapshot of the global streak flag taken in Init; Close clears the global flag but still
	/// reads this copy afterwards.
	/// </summary>
	bool _isWinningStreaks = false;

	/// <summary>
	/// Set only when ShowIngameWinningStreaksPopup builds a popup; when non-null, Close follows
	/// that popup's _returnScene instead of the usual scene routing.
	/// </summary>
	popup_winning_streak _popupWinningStreaks = null;
    /// <summary>
    /// Must be called before Start runs, because Show reads _main and the result entry stored here.
    /// </summary>
    public void Init(ingame_main main, BATTLE_RESULT_PLAYER_INFO[] resultInfoList, int myIdx)
	{
        _main = main;
        _main.ActiveBaseUI(false);
		_isTutorial = false;
        _resultInfoList = resultInfoList;
        _myIdx = myIdx;

        _goShareBtn = util.Find(gameObject, "btn_share", true);

		_isWinningStreaks = GameGlobal.Instance()._isWinningStreaksMode;

        if (_goShareBtn != null)
        {
            // Hidden by default so it only appears when the share check below passes.
            _goShareBtn.SetActive(false);
        }
        // Net money change of this match, e.g. 1000 before and 1500 after gives 500; a loss gives
        // a negative value.
        long earnMoney = (_resultInfoList[_myIdx]._currentJoy - _resultInfoList[_myIdx]._originalJoy);
        long bestEarnMoney = GameGlobal.Instance().gameRecordInfo.maxRankPoint;
        if (Aether.Facebook.Manager.userAdapter.IsLogined)
        {
			// The debug flag forces the button on; otherwise this needs a button, a gain at least
			// equal to the stored best (a tie qualifies) and not being in winning-streak mode.
			if ((_goShareBtn != null && bestEarnMoney <= earnMoney && !_isWinningStreaks) || DebugConsole._isBoastAlways)
            {
				_goShareBtn.SetActive(true);
                UIEventTrigger shareButtonEventTrigger = util.Find(_goShareBtn, "btn_ok", false).AddComponent<UIEventTrigger>();
                EventDelegate shareButtonEvent = new EventDelegate();
                shareButtonEvent.Set(this, "Share");
                // Share receives the popup GameObject as its argument.
                shareButtonEvent.parameters[0] = util.MakeParameter(gameObject, typeof(GameObject));
                shareButtonEventTrigger.onClick.Clear();
                shareButtonEventTrigger.onClick.Add(shareButtonEvent);
            }
        }
	}

	// Use this for initialization
	void Start ()
	{
		if(!_isTutorial)
        {
            StartCoroutine("Show");
        }
		else
        {
            StartCoroutine("ShowForTutorial");
        }
	}
	
	public IEnumerator Show()
	{
		// Started without waiting, so it runs alongside the result animation below.
		StartCoroutine(_main.ShowBlockInfoPopup(false, 0));

        // Free play types only play the win or lose animation and skip the money and reward
        // section.
        if (DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
        {
            if (_resultInfoList[_myIdx]._isWin)
            {
                yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_result_win_popup"));
            }
            else
            {
                yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_result_lose_popup"));
            }
        }
        else
        {
            UILabel moneyLabel = util.FindChildRecursive(gameObject.transform, "text_money", false).gameObject.GetComponent<UILabel>();
            moneyLabel.text = StringManager.Instance().GetStringFromMoney(_resultInfoList[_myIdx]._currentJoy - _resultInfoList[_myIdx]._originalJoy, true);

            if (_resultInfoList[_myIdx]._isWin)
			{
				GamePlayer myPlayer = _main.GetPlayInfo(GameGlobal.Instance()._account_Seq);
				// Strictly greater than the previous best, so earning exactly the old maximum,
				// e.g. 500 against 500, does not show the record mark.
				bool breakRankPoint = myPlayer.maxRankpoint < (_resultInfoList[_myIdx]._currentJoy - _resultInfoList[_myIdx]._originalJoy);

				util.Find(gameObject, "title_win/record", false).SetActive(breakRankPoint && !_isWinningStreaks);

				yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_result_win_popup"));
			}
			else
			{
				// Stored as a positive amount, e.g. 1000 before and 600 after gives 400.
				GameGlobal.Instance().battleLoseMoney = _resultInfoList[_myIdx]._originalJoy - _resultInfoList[_myIdx]._currentJoy;
				yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_result_lose_popup"));
			}

			GameObject goReward = util.Find(gameObject, "item_flag/item", false);
			GameObject goGoldDim = util.Find(goReward, "icon_gold_dim", false);
			util.Find(goReward, "text_EXP", false).GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("p_EXP"), _resultInfoList[_myIdx]._exp);

			// Zero gold is shown as the gold limit case: the next-step text and gold count are
			// hidden and a tip naming the limit level from global data is shown.
			if(_resultInfoList[_myIdx]._gold == 0)
			{
				util.Find(gameObject, "Anchor/text_next", false).SetActive(false);

				goGoldDim.SetActive(true);
				GameObject goGoldLimited = util.Find(gameObject, "text_gold_limited", false);
				goGoldLimited.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("Gold_limit_tip"), DataManager.instance._globalDataList[(int)Define.GLOBAL_DATA.GLOBALDATA_GAME_GOLD_LIMIT_LEVEL].value);
				goGoldLimited.SetActive(true);
				util.Find(goReward, "text_gold", false).SetActive(false);
				util.Find(goReward, "bg02", false).SetActive(false);
			}
			else
			{
				goGoldDim.SetActive(false);
				util.Find(gameObject, "Anchor/text_next", false).SetActive(true);
				util.Find(gameObject, "text_gold_limited", false).SetActive(false);
				util.Find(goReward, "text_gold", false).GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("p_goldcount"), _resultInfoList[_myIdx]._gold);
			}

            // The item animation starts only after the popup animation has finished, and is not
            // waited for.
            if (_resultInfoList[_myIdx]._isWin)
            {
                this.gameObject.GetComponent<Animation>().Play("ingame_result_win_item");
            }
            else
            {
                this.gameObject.GetComponent<Animation>().Play("ingame_result_lose_item");
            }
        }

        GameObject goUIROOT = _main.GetUIRoot();
		// Hides the four in-game HUD groups so only the result popup stays visible.
		util.Find(goUIROOT, "AnchorBottom/HUD_01", false).SetActive(false);
		util.Find(goUIROOT, "AnchorBottom/HUD_02", false).SetActive(false);
		util.Find(goUIROOT, "AnchorTop/HUD_03", false).SetActive(false);
		util.Find(goUIROOT, "AnchorTop/HUD_04", false).SetActive(false);


		// Tapping anywhere on the popup closes it; because the popup object itself is passed,
		// Close's name check decides the scene, and any name other than the three shortcut names
		// leads to the lobby.
		UIEventTrigger eventTrigger = gameObject.AddComponent<UIEventTrigger>();
		EventDelegate buttonEvent = new EventDelegate();
		buttonEvent.Set(this, "TryClose");
        buttonEvent.parameters[0] = util.MakeParameter(this.gameObject, typeof(GameObject));
		eventTrigger.onClick.Add(buttonEvent);

		// The device back button takes the same TryClose path.
		BackButtonController.instance.AddComponentEvent(this, "TryClose", 0f, util.MakeParameter(gameObject, typeof(GameObject)));

        GameObject goWinKey = util.Find(gameObject, "win_key", true);
        // The shortcut appears only for players at or above the level limit for "LOSE_Result" and
        // never in winning-streak mode.
        if (goWinKey != null && CheckLimitLevel(GameGlobal.Instance().GetLimitedContentLevel("LOSE_Result"))
			&& !_isWinningStreaks)
        {
            //리워드 획득
            GameObject goCur = null;
            // Range with int bounds excludes the maximum, so rNum is 0, 1 or 2; each picks a child
            // whose name Close maps to the skill, dice or character scene.
            int rNum = UnityEngine.Random.Range(0, 3);//0~2
            switch (rNum)
            {
                case 0:
                    goCur = util.Find(goWinKey, "skillcard", false);
                    break;

                case 1:
                    goCur = util.Find(goWinKey, "dice", false);
                    break;

                case 2:
                    goCur = util.Find(goWinKey, "character", false);
                    break;
            }

            goCur.SetActive(true);
            eventTrigger = goCur.AddComponent<UIEventTrigger>();
            EventDelegate buttonEvent1 = new EventDelegate();
            buttonEvent1.Set(this, "TryClose");
            buttonEvent1.parameters[0] = util.MakeParameter(goCur, typeof(GameObject));
            eventTrigger.onClick.Add(buttonEvent1);


            // Frame 0 of the intro is applied before activation so the object appears in its
            // starting pose, then after a short wait the intro plays fully before the win_key
            // animation starts.
            goWinKey.GetComponent<Animation>().GetClip("ingame_alert_in").SampleAnimation(goWinKey, 0.0f);
            goWinKey.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            yield return StartCoroutine(util.WaitAnimation(goWinKey.GetComponent<Animation>(), "ingame_alert_in"));
            goWinKey.GetComponent<Animation>().Play("ingame_result_lose_win_key");
        }
    }

    /// <summary>
    /// True when the player's level meets or exceeds the limit, e.g. level 10 against limit 10
    /// passes.
    /// </summary>
    bool CheckLimitLevel(int limitLevel)
    {
        if (GameGlobal.Instance().GetMyLevel() >= limitLevel)
        {
            return true;
        }
        return false;
    }

	/// <summary>
	/// Clears the popup root's click list so further taps on the body cannot start the close
	/// sequence again; obj is passed through unchanged to Close.
	/// </summary>
	public void TryClose(GameObject obj)
	{
        gameObject.GetComponent<UIEventTrigger>().onClick.Clear();

		System.Action closeCB = () => {
			Close(obj);
		};

		// In streak mode with matches still left today, the result contents are hidden and the
		// streak popup runs first, with the ad and Close chained after it.
		if(_isWinningStreaks && !Singleton<WinningStreaksManager>.instance.IsTodayAllDefeated())
		{
			util.HideChilds(transform);

			ShowIngameWinningStreaksPopup(() => { ShowAd(closeCB); });
		}
		else
		{
			ShowAd(closeCB);
		}
    }

	/// <summary>
	/// The callback is invoked on every branch, right after ShowAd returns when an ad is shown, so
	/// the close does not depend on an ad being available.
	/// </summary>
	private void ShowAd(System.Action callback)
	{
		var hatchManager = Singleton<DralaTo.HatchManager>.instance;

		bool isAdReady = hatchManager.IsAdReady("LevelStartInterstitial.Afterplay");

		MLog.LogInfo("[AD] " + (isAdReady ? "Ready to show Ads." : "No ads to show."));

		if(isAdReady)
		{
			// On the review server a ready ad is always shown, skipping the content permission
			// check.
			if(GameGlobal.Instance()._isReviewServer)
			{
				hatchManager.ShowAd("LevelStartInterstitial.Afterplay");
				callback?.Invoke();
			}
			else
			{
				// playCount is only written to the log line below.
				int playCount = PlayerPrefs.GetInt(PlayerPrefsKey.INGAME_RESULT_AD, 0);
				bool isAllowed = GameGlobal.IsAllowedContentInAD("gameresult_playcount");

				MLog.LogInfo("[AD] is Allowed Playcount = " + isAllowed + "(" + playCount + ")");

				if(isAllowed)
				{
					hatchManager.ShowAd("LevelStartInterstitial.Afterplay");
					callback?.Invoke();
				}
				else
				{
					callback?.Invoke();
				}
			}
		}
		else
		{
			callback?.Invoke();
		}
	}

    /// <summary>
    /// Order matters here: the login reward check and leaving the match room happen before the
    /// scene change, and the global streak flag is cleared for later matches.
    /// </summary>
    void Close(GameObject obj)
	{
        WebNetworkMgr.instance.SendCheckLoginReward();

		MLog.Log("popup_result   " + GameGlobal.Instance()._account_Seq + ResourceManager.LangType);

        GameGlobal.Instance().OutMatchRoom();

		GameGlobal.Instance()._isWinningStreaksMode = false;

		// A streak popup's _returnScene takes priority; SCENE_NONE means no scene change from
		// here.
		if(_popupWinningStreaks != null)
		{
			if(_popupWinningStreaks._returnScene != GameGlobal.SCENE.SCENE_NONE)
			{
				GameGlobal.Instance().ChangeScene(_popupWinningStreaks._returnScene, false);
			}
		}
		else
		{
			// When all of today's streak matches are used up, the lobby is told to open the streak
			// popup at its next-start case.
			if(_isWinningStreaks && Singleton<WinningStreaksManager>.instance.IsTodayAllDefeated())
			{
				GameGlobal.Instance()._autoWinningStreaksPopupCase = (int)WinningStreaksManager.WINNING_CASE.NEXT_START;
			}

			// A null obj, as from the share path, falls through to the lobby.
			if(obj != null)
			{
				if (obj.name == "character")
				{
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_CHARACTER, false);
				}
				else if (obj.name == "dice")
				{
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_DICE, false);
				}
				else if (obj.name == "skillcard")
				{
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SKILL, false);
				}
				else
				{
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false);
				}
			}
			else
			{
				GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false);
			}
		}
		
		// Deactivated first so it disappears immediately, since Destroy takes effect at the end of
		// the frame.
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}

    /// <summary>
    /// Needs a logged-in social account; if permission is granted, a screenshot is taken and the
    /// popup closes through TryClose(null), otherwise an OK error popup is shown and the result
    /// stays open.
    /// </summary>
    public void Share(GameObject obj)
    {
        MLog.Log("Share Click");
        if (Aether.Facebook.Manager.userAdapter.IsLogined)
        {
            Aether.Facebook.Manager.userAdapter.RequestPermissionAndDo("publish_actions", delegate (bool success)
            {
                if (success)
                {
                    Singleton<ScreenshotController>.instance.TakeScreenshot(SNS_REWARD_TYPE.SNS_REWARD_TYPE_BEGIN, delegate (bool screenshotResult)
                    {
						TryClose(null);
					});
                }
                else
                {
                    PopupInfo info = new PopupInfo();
                    info.popupType = PopupManager.POPUPTYPE.OK;
                    info.message = StringManager.Instance().GetString("China_ui_error_001");
                    PopupManager.ShowPopupEx(info);
                }
            }, false);
        }
	}
	
	/// <summary>
	/// A win gives WIN_TYPE, a loss with streak matches left today gives END_TYPE, and any other
	/// loss gives LOSE_TYPE; each type loads its own prefab under the popup panel.
	/// </summary>
	void ShowIngameWinningStreaksPopup(System.Action finishCB)
	{
		popup_winning_streak.POPUP_TYPE currentStreaks = popup_winning_streak.POPUP_TYPE.WIN_TYPE;

		if(_resultInfoList[_myIdx]._isWin)
		{
			currentStreaks = popup_winning_streak.POPUP_TYPE.WIN_TYPE;
		}
		else if(!Singleton<WinningStreaksManager>.instance.IsTodayAllDefeated())
		{
			currentStreaks = popup_winning_streak.POPUP_TYPE.END_TYPE;
		}
		else
		{
			currentStreaks = popup_winning_streak.POPUP_TYPE.LOSE_TYPE;
		}

		GameObject targetObject = null;
		switch(currentStreaks)
		{
		case popup_winning_streak.POPUP_TYPE.WIN_TYPE:
			targetObject = NGUITools.AddChild(_main.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_WINNING_STREAK_RESULT_POPUP"));	
			break;

		case popup_winning_streak.POPUP_TYPE.END_TYPE:
			targetObject = NGUITools.AddChild(_main.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_WINNING_STREAK_END_POPUP"));	
			break;

		case popup_winning_streak.POPUP_TYPE.LOSE_TYPE:
			targetObject = NGUITools.AddChild(_main.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_WINNING_STREAK_LOSE_POPUP"));	
			break;
		}

		if(targetObject != null)
		{
			// Matches the new popup's layer to the popup panel so it renders with the other
			// popups.
			NGUITools.SetLayer(targetObject, _main.GetUIPopupPanel().layer);

			_popupWinningStreaks = targetObject.GetComponent<popup_winning_streak>();
			// finishCB is handed to the streak popup, so the ad and Close continue only through
			// that popup.
			_popupWinningStreaks.Init(_main, currentStreaks, finishCB);
		}
		else
		{
			MLog.LogError("INGAME_WINNING_STREAK_ prefab Load Fail");
		}
	}

	/// <summary>
	/// Leaves the result list unset, so only the tutorial show and close paths may run after this.
	/// </summary>
	public void InitForTutorial(ingame_main main)
    {
		_isTutorial = true;
        _main = main;
        _main.ActiveBaseUI(false);
        util.Find(gameObject, "text_next", false).GetComponent<UILabel>().text = StringManager.Instance().GetString("new_tuto_play_121");
    }
	/// <summary>
	/// Unlike Show, the whole popup closes through CloseForTutorial, which takes no parameter.
	/// </summary>
	IEnumerator ShowForTutorial()
	{
        SoundManager.instance.StopBGM();
        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_result_win_popup"));

        UIEventTrigger eventTrigger = gameObject.AddComponent<UIEventTrigger>();
        EventDelegate buttonEvent = new EventDelegate();
        buttonEvent.Set(this, "CloseForTutorial");
        eventTrigger.onClick.Add(buttonEvent);
    }
    void CloseForTutorial()
    {
        gameObject.GetComponent<UIEventTrigger>().onClick.Clear();
        // If tutorial 1 is not finished yet and the A/B test is active, the tutorial ends straight
        // to the lobby; otherwise the tutorial menu opens at the current step.
        if (GameGuideManager.Instance().IsFinishedTutorial(1) == false && ABTest.IsActived("simplify_play_tutorial", GameGlobal.Instance()._account_Seq))
        {
            StartCoroutine(CoExitTutorial());
            return;
        }
        GameObject gm = NGUITools.AddChild(_main.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_MENU"));
        gm.GetComponent<Tutorial_Menu>().Initialize(GameGlobal.Instance()._playTutorialStep, _main, false);
        NGUITools.SetLayer(gm, _main.GetUIPopupPanel().layer);
        gm.GetComponent<Animation>().Play("tutorial_menu_in");
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

    IEnumerator CoExitTutorial()
    {
        GAME_GUIDE_OVERVIEW_INFO _tutorialInfo = null;
        // Scans the whole list, so when several entries have ID 1 the last one is used.
        foreach (GAME_GUIDE_OVERVIEW_INFO info in DataManager.instance._lstGameGuideOverviewInfo)
        {
            if (info.tutorial_ID == 1)
            {
                _tutorialInfo = info;
            }
        }
        if (_tutorialInfo == null)
        {
            MLog.LogError("Wrong Tutorial ID");
            yield break;
        }
        // Completion is sent and tracked first, then the short waits separate leaving the room,
        // changing scene and destroying the popup.
        NetworkProcess.Instance().Send_CG_COMPLETE_TUTORIAL(_tutorialInfo.type, _tutorialInfo.index, -1, 0, 0, false, false);
        Aether.AnalyticsHelper.TrackEvent(Aether.AnalyticsHelper.AnalyticsType.ALL, Aether.AnalyticsHelper.EventType.TutorialComplete);
        yield return new WaitForSeconds(0.1f);
        GameGlobal.Instance().OutMatchRoom();
        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false);
        yield return new WaitForSeconds(0.1f);

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
