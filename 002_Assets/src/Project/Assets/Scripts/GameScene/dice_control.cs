/*
 * Runs the dice part of a turn: it sets up the slingshot throw button, counts down the turn limit,
 * and plays the presentation of each throw. Init must run first, because every other member uses
 * _main, the UI objects it finds by name, and the DiceManager it adds. ThrowDice starts several
 * coroutines side by side: hiding the slingshot, slow motion, the dice-control banner and the
 * number display. Each of them raises its own completion flag, and ThrowDice polls those flags
 * before it hides the dice and reports the result. The double-dice count is shared state:
 * ThrowDice updates it, ChangeTurn resets it, and both the turn alerts and the number voice read
 * it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Aether.CustomYield;
using GameEnums;
using GodLib;

public class dice_control : MonoBehaviour
{

    #region 변수
    
    /// <summary>
    /// Timing for the dice-control banner; Co_ShowDiceControl waits waitTimeForDiceControl seconds
    /// before it shows the banner.
    /// </summary>
    [Serializable]
    public struct DiceControlDirection
    {
        public bool diceControlAlways;
        public float waitTimeForDiceControl;
    }
    
    /// <summary>
    /// Timings for one throw's presentation; ThrowDice picks one of two instances per throw,
    /// depending on whether dice control succeeded.
    /// </summary>
    [Serializable]
    public struct DiceComonDirection
    {
        /// <summary>
        /// Scaled seconds Co_HideSlingshot waits before it hides the slingshot button.
        /// </summary>
        public float WaitTimeHideSlingshot;
        /// <summary>
        /// Value written to Time.timeScale while the slow motion lasts.
        /// </summary>
        public float slowMotionFactor;
        /// <summary>
        /// Scaled seconds before slow motion starts.
        /// </summary>
        public float waitTimeForSlowMotion;
        /// <summary>
        /// Real-time seconds that slow motion lasts; at 0 or below, ThrowDice skips slow motion
        /// entirely.
        /// </summary>
        public float playTimeForSlowMotion;
        /// <summary>
        /// Scaled seconds before the dice total appears.
        /// </summary>
        public float waitTimeForDiceNumDisplay;
    }
    
    private ingame_main _main;
    DiceManager _diceManager;

    private GameObject _diceNumRoot;
    private GameObject _diceControDisplayGo;
    private GameObject _myTurnAlert;

    private UISlingShotButton _slingshotBtn;
    /// <summary>
    /// Set by OnPauseTurn; while it is true, ProcessLimitTime stops counting down.
    /// </summary>
    private bool _isPausedTurn;


    /// <summary>
    /// Raised each time the turn limit runs out before the dice phase; when it reaches 2, auto play
    /// is switched on and the count goes back to 0. Apart from that branch, only the AutoThrowCount
    /// setter changes it.
    /// </summary>
    private int _autoThrowCount = 0;
    public GameObject _rollBtn;
    public DiceControlDirection diceControlDirection;
    public DiceComonDirection commonControlDirection;
    public DiceComonDirection commonNormalDirection;
    #endregion

    /// <summary>
    /// Completion flags for the four parallel parts of a throw; ThrowDice clears them, each
    /// coroutine sets its own, and ThrowDice waits until all are true.
    /// </summary>
    private bool _hideSloingshotEnd;
    private bool _slowEnd;
    private bool _showDiceControlEnd;
    private bool _showDiceNumEnd;

    /// <summary>
    /// Only ever set to true in this class, so the dice-control tutorial animation starts at most
    /// once per instance.
    /// </summary>
    private bool _showDiceControlTutorial = false;
    
    /// <summary>
    /// Fetches the UISlingShotButton from _rollBtn on first use and caches it; Init sets the cache
    /// to null so the next access reads from the newly found button.
    /// </summary>
    private UISlingShotButton _SlingshotBtn
    {
        get
        {
            if (_slingshotBtn == null)
                _slingshotBtn = _rollBtn.GetComponent<UISlingShotButton>();
            return _slingshotBtn;
        }
        set { _slingshotBtn = value; }
    }

    /// <summary>
    /// -1 until a count is assigned. Assigning through the property also calls
    /// ShowBlockTollUIByDice(true) each time, so ChangeTurn and ChangeDiceCount refresh the toll UI
    /// as a side effect.
    /// </summary>
    private int _currentDiceCount = -1;
    public int CurrentDiceCount
    {
        get { return _currentDiceCount; }
        set
        {
            _currentDiceCount = value;
            
            _main.ShowBlockTollUIByDice(true);
        }
    }

    /// <summary>
    /// -1 means the last throw was not a double; a positive value counts doubles in a row. For
    /// example, (3,3,0) then (2,2,0) gives 2, and a following (1,4,0) resets it to -1.
    /// </summary>
    private int _diceDoubleCount = -1;
    public int DiceDoubleCount
    {
        get { return _diceDoubleCount; }
        set { _diceDoubleCount = value; }
    }

    public int AutoThrowCount
    {
        get { return _autoThrowCount; }
        set { _autoThrowCount = value; }
    }
    
    /// <summary>
    /// True from the point ThrowDice starts its presentation until just before its end-of-alert
    /// events are broadcast.
    /// </summary>
    public bool IsNowDicing { get; set; }

    /// <summary>
    /// Looks up the throw button, the my-turn banner, the dice-number root and the dice-control
    /// banner under the main UI root and hides them all. It then adds the DiceManager that throws
    /// and hides the physical dice.
    /// </summary>
    public void Init(ingame_main main)
    {
        _main = main;

        GameObject canvas = util.Find(_main.GetUIRoot(), "AnchorBottom");
        _rollBtn = util.FindChildRecursive(canvas.transform, "slingshot_rollbutton").gameObject;
        _rollBtn.SetActive(false);

        // Clears the cached button so the lazy property reads it from the _rollBtn just found.
        _SlingshotBtn = null;
        
        _myTurnAlert = util.FindChildRecursive(main.GetUIRoot().transform, "INGAME_UI_EFFECT_MYTURN").gameObject;
        _myTurnAlert.SetActive(false);

        _diceNumRoot = util.FindChildRecursive(main.GetUIRoot().transform, "INGAME_DICE_NUM").gameObject;
        _diceNumRoot.SetActive(false);

        _diceControDisplayGo = util.FindChildRecursive(main.GetUIRoot().transform, "INGAME_DICE_CONTROL").gameObject;
        _diceControDisplayGo.SetActive(false);

        _diceManager = gameObject.AddComponent<DiceManager>();  
    }

    #region 다이스 턴 관련 함수

    /// <summary>
    /// Resets the double chain only when the turn passes to a different player; when from equals
    /// to, as after a double, the count carries on. It also hides the slingshot.
    /// </summary>
    public void ChangeTurn(long from, long to, int diceCount)
    {
        if (from != to)
        {
            _diceDoubleCount = -1;
        }
        
        CurrentDiceCount = diceCount;
        _SlingshotBtn.SetVisible(false);
    }

    /// <summary>
    /// Shows the double alert over the player when the previous throw was a double, then passes the
    /// turn start to that player's GamePlayer. Returns null, so the caller gets no Synchronizer.
    /// </summary>
    public util.Synchronizer OnGetTurn(object obj)
    {
        ingame_main.Player player = (ingame_main.Player)obj;
        
        if (DoubleDiceAtPrevTurn())
        {
            _main.GetCharAlert(player.AccountId()).OnShowAlert("INGAME_STATUS_ALERT_DICE_DOUBLE", 2f);
        }
        
        GamePlayer gamePlayer = _main.GetPlayInfo(player.AccountId());
        gamePlayer.OnGetTurn();


        return null;
    }

    /// <summary>
    /// Same work as OnLostTurn: both clear the player's GamePlayer through processClear.
    /// </summary>
    public util.Synchronizer Clear(object obj)
    {
        processClear(obj);
        return null;
    }

    public util.Synchronizer OnLostTurn(object obj)
    {
        processClear(obj);
        return null;
    }

    /// <summary>
    /// Records the pause flag for the turn countdown and forwards it to the GamePlayer. Work is
    /// done only on resume, and it depends on the phase. Before the skill phase, the owner's
    /// slingshot and gauge are restored, and possibly the tutorial. In the skill phase, the turn
    /// moves on to the dice phase.
    /// </summary>
    public util.Synchronizer OnPauseTurn(object obj, bool bIs)
    {
        var player = (ingame_main.Player)obj;
        _isPausedTurn = bIs;
        
        GamePlayer gamePlayer = _main.GetPlayInfo(player.AccountId());
        gamePlayer.OnPauseTurn(bIs);
        
        if (bIs == false)
        {
            if (_main.CurTurnPhase == ingame_main.TURN_PHASE.BEFORE_SKILL_PHASE)
            {
                if (_main.IsAutoPlay == false)
                {
                    if (_main.IsOwnerTurn())
                    {
                        if (_main.SkillHud.ProcessSkillCardActive())
                        {
                            var effSkillStartTurn = util.Find(_main.SkillHud.gameObject, "eff_start_turn");
                            
                            if (!effSkillStartTurn.activeSelf)
                                effSkillStartTurn.SetActive(true);
                        }
                        
                        // A visible skill card counts as the earthquake case; the slingshot is
                        // then left hidden, and showSlingShot takes whatever SetVisible returns.
                        bool showSlingShot = false;
                        bool showEarthquake = false;

                        if (_main.SkillHud.VisibleSkillCard != null)
                        {
                            showEarthquake = true;
                        }
                        
                        if (showEarthquake == false)
                            showSlingShot = _SlingshotBtn.SetVisible(true);
                      
                        // Only counts of 1 and 2 change the gauge here; any other count, such as
                        // 3, leaves the current gauge in place, unlike ChangeDiceCount.
                        if (CurrentDiceCount == 2)
                        {
                            _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.DOUBLE);
                        }
                        else
                        {
                            //주사위 1개인 경우, 행운칸 위에서는 좋은 불행칸 위에서는 나쁜 건으로 Gauge가 바뀐다.
                            if (CurrentDiceCount == 1)
                            {
                                ingame_main.Player myPlayer = _main.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
                                ingame_main.Block block = _main.GetBlock(myPlayer.CurrentBlockId());

                                if (_main.IsGoodBlock(block.BlockType()))
                                {
                                    _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.FORTUNE);
                                }
                                else if (_main.IsBadBlock(block.BlockType()))
                                {
                                    _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.MISERY);                                    
                                }
                                else
                                {
                                    _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.SINGLE);                                    
                                }
                            }                            
                        }

                        // The tutorial plays only on the owner's turn, while match tutorial step 1
                        // is unfinished, in a fake play type, in the first cycle (remaining cycles
                        // equal the total), and only once.
                        if (showSlingShot || showEarthquake)
                        {
                            int tutorialId = GameGuideManager.Instance().getTutorialID(GAME_GUIDE_TYPE.MATCH_TUTORIAL, 1);

                            if (GameGlobal.Instance().IsOwner(_main._turnControl.CurrentTurnUserId())
                                && !GameGuideManager.Instance().IsFinishedTutorial(tutorialId)
                                && DataManager.instance.IsPlayTypeFake((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType)
                                && _main.MapLogicInfo.battleTotalCycle == _main.GameStatus.RemainedCycle
                                && _showDiceControlTutorial == false)
                            {
                                _showDiceControlTutorial = true;

                                // Closes skill-card selection, popups and the block info before
                                // the tutorial locks input.
                                _main.SkillHud.Empty_Click();
                                _main.InGamePopupManager.CloseAllPopup();
                                _main.HideBlockInfoPopup();
                                StartCoroutine(PlayTutorialDiceAnim(showEarthquake));
                            }
                        }
                    }
                    else
                    {
                        _main.SkillHud.ProcessSkillCardActive();
                    }
                }
            }
            else if (_main.CurTurnPhase == ingame_main.TURN_PHASE.SKILL_PHASE)
            {
                // Resuming from the skill phase moves straight to the phase before the throw and
                // turns the toll toggle back on.
                _main.CurTurnPhase = ingame_main.TURN_PHASE.BEFORE_DICE_PHASE;
                _main.UIBtnToggleTolls.isEnabled = true;

                if (GameGlobal.Instance().IsOwner(player.AccountId()))
                {
                    // The slingshot returns only for an owner who is neither on auto play nor
                    // bankrupt; otherwise the toll UI is hidden.
                    if (_main.IsAutoPlay == false && player.Bankruptcy == false)
                    {
                        _main.SlingShotVisible(true);

                        if (!_main.IsShowBlockTollUIByDice)
                        {
                           _main.ShowBlockTollUIByDice(true);
                        }
                    }
                    else
                    {
                        _main.ShowBlockTollUIByDice(false);
                    }    
                }
            }

        }
        return null;
    }

    /// <summary>
    /// Locks the slingshot and skill-card touches, waits 0.3 s when a skill card had to be
    /// dismissed, then waits two frame ends before it plays the tutorial animation on the button.
    /// Nothing here releases the locks.
    /// </summary>
    IEnumerator PlayTutorialDiceAnim(bool waitDisableSkillCard)
    {
        _main.SlingShotLock(true);
        _main.SkillHud.SkillCardTouchLock = true;

        if (waitDisableSkillCard)
        {
            yield return new WaitForSeconds(0.3f);
        }
        
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        _SlingshotBtn.GetComponent<Animation>().Play("ingame_tutorial_dice_control");
    }

    /// <summary>
    /// Skips the my-turn banner when the turn continues after a double, when the my-turn direction
    /// is off, or under simple GUI. The countdown is started by its string name so that
    /// StopProcessLimitTime can stop it by that name.
    /// </summary>
    public util.Synchronizer OnOwnerGetTurn(object obj)
    {
        if (!DoubleDiceAtPrevTurn() && _main.UseMyTurnDirection  && !_main.simpleGUI)
        {
            StartCoroutine(VisibleUIMyTurnAlert());
        }

        StartCoroutine("ProcessLimitTime");

        return null;
    }

    public void StopProcessLimitTime()
    {
        StopCoroutine("ProcessLimitTime");
    }
    /// <summary>
    /// Counts down the turn limit plus 0.5 s in 0.1 s ticks, and the time does not go down while
    /// the turn or a skill pauses it. A 10 s limit starts at 10.5 and leaves the loop after about
    /// 105–106 unpaused ticks. There is no limit during the first cycle of an unfinished match
    /// tutorial in a fake play type.
    /// </summary>
    public IEnumerator ProcessLimitTime()
    {
        if (!_main.UsePlayerTurnLimiTime)
            yield break;
        
        float limitTime = _main.MapLogicInfo.playerTurnLimiTime + 0.5f;

        int tutorialId = GameGuideManager.Instance().getTutorialID(GAME_GUIDE_TYPE.MATCH_TUTORIAL, 1);

        if (_main.GameStatus.RemainedCycle == _main.MapLogicInfo.battleTotalCycle
            && DataManager.instance.IsPlayTypeFake((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType)
            && !GameGuideManager.Instance().IsFinishedTutorial(tutorialId))
        {
            yield break;
        }

        while (0f <= limitTime)
        {
            if (!_isPausedTurn && !_main.IsPausedTurnBySkill)
                limitTime -= 0.1f;
            
            yield return new WaitForSeconds(0.1f);
        }

        // Acts only if the dice phase has not begun. The first expiry auto-throws; the second
        // switches on auto play instead of throwing.
        if (_main.CurTurnPhase != ingame_main.TURN_PHASE.DICE_PHASE)
        {
            AutoThrowCount++;
            if (AutoThrowCount == 2)
            {
                _main.OnAutoPlay(true);
                AutoThrowCount = 0;
            }
            else
            {
                AutoThrowDice();
            }
        }
    }

    /// <summary>
    /// Ignored when it is not the owner's turn or when the dice are already in flight. The count is
    /// stored, and the toll UI refreshed, before the switch, so even an undefined count is kept.
    /// </summary>
    public void ChangeDiceCount(int count)
    {
        if (_main.IsOwnerTurn() == false)
            return;
        
        if (_main.CurTurnPhase == ingame_main.TURN_PHASE.DICE_PHASE)
        {
            return;
        }

        CurrentDiceCount = count;

        switch (count)
        {
            // With one die, the gauge follows the owner's current block: fortune on a good block,
            // misery on a bad one, single otherwise.
            case 1:
                ingame_main.Player myPlayer = _main.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
                ingame_main.Block block = _main.GetBlock(myPlayer.CurrentBlockId());

                if (_main.IsGoodBlock(block.BlockType()))
                {
                    _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.FORTUNE);
                }
                else if (_main.IsBadBlock(block.BlockType()))
                {
                    _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.MISERY);
                }
                else
                {
                    _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.SINGLE);
                }
                break;
            case 2:
                _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.DOUBLE);
                break;
            case 3:
                _SlingshotBtn.SetGaugeType(UISlingShotButton.GAUGE_TYPE.TRIPLE);
                break;
            default:
                MLog.Log("ERROR: undefined dice count");
                break;
        }
    }

    public void ButtonEnable(bool enable)
    {
        _SlingshotBtn.SetVisible(enable);
    }

    /// <summary>
    /// Sets the button's slingshot lock flag; the button decides what the lock does.
    /// </summary>
    public void ButtonLock(bool isLock)
    {
        _SlingshotBtn.IsEnableSlingShotLock = isLock;
    }
    #endregion

    #region 주사위 관련 함수
    /// <summary>
    /// Test throw on HUD slot 0 with dice 1 and 2; the slingshot reappears after 3 s.
    /// </summary>
    public IEnumerator ThrowDiceDebug()
    {
        _diceManager.ThrowDice(0, 1, 2, 0);

        yield return new WaitForSeconds(3f);

        _SlingshotBtn.SetVisible(true);
    }
    
    /// <summary>
    /// Plays one throw of dice d1..d3 by player id, plus jump, and returns only after the
    /// presentation ends and any game pause is over, so a caller that yields on it waits for both.
    /// fixed_num, when nonzero, replaces the number shown.
    /// </summary>
    public IEnumerator ThrowDice(long id, int d1, int d2, int d3, int jump, bool successControl, int fixed_num = 0)
    {     
        IngameTriggerConditionBase.EventData_DiceControl diceControl;
        IngameTriggerConditionBase.EventData_DiceRandom diceRandom;
        
        // The trigger event goes out before any presentation. The control event's section is read
        // from the button through _main._diceControl, not through this instance's cached button.
        if (successControl)
        {
            diceControl = new IngameTriggerConditionBase.EventData_DiceControl();
            diceControl._playerID = id;
            diceControl._section = _main._diceControl._rollBtn.GetComponent<UISlingShotButton>().DiceControlEffectIdx;

            _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.DICE_CONTROL, diceControl);
        }
        else
        {
            diceRandom = new IngameTriggerConditionBase.EventData_DiceRandom();
            diceRandom._playerID = id;
            
            _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.DICE_RANDOM, diceRandom);
        }
        
        // Cleared here because the waits below finish only once each coroutine has set its flag
        // again.
        _hideSloingshotEnd = false;
        _slowEnd = false;
        _showDiceControlEnd = false;
        _showDiceNumEnd = false;

        IsNowDicing = true;

        // A double means exactly two dice in use, equal, with the third at 0: (4,4,0) qualifies,
        // while (4,4,4) and (0,0,5) do not.
        if (d1 == d2 && d3 == 0 || d1 == d3 && d2 == 0 || d2 == d3 && d1 == 0)
        {
            if (_diceDoubleCount < 0)
            {
                _diceDoubleCount = 1;
            }
            else
            {
                _diceDoubleCount++;
            }
        }
        else
        {
            _diceDoubleCount = -1;
        }
               
        Dictionary<long, ingame_main.Player> players = _main.GetPlayers();
        // Indexing the dictionary throws if id or the owner is not among the players.
        ingame_main.Player pl = players[id];
        ingame_main.Player myPl = players[GameGlobal.Instance().OwnerInfo.accountSeq];


        DiceComonDirection direction = successControl ? commonControlDirection : commonNormalDirection; //다이스 조정기는 무조건 다이스 조정기 연출

        bool diceControlPause = false;
        
        // While the game is paused, hiding the slingshot, and later the control banner, are
        // awaited one after another; otherwise they run alongside the throw.
        if(_main.IsPauseGame)
        {
            diceControlPause = true;
            yield return StartCoroutine(Co_HideSlingshot(direction, successControl));
        }
        else
        {            
            StartCoroutine(Co_HideSlingshot(direction, successControl));
        }

        // The physical dice are thrown on the HUD slot of the throwing player.
        _diceManager.ThrowDice(_main.GetHUDIndex(pl.AccountId()), d1, d2, d3);

        // Slow motion plays only for the local owner's own throw with a positive play time;
        // otherwise its flag is raised at once so the wait below can finish.
        if (direction.playTimeForSlowMotion > 0 && pl.AccountId() == myPl.AccountId())
        {   
            StartCoroutine(Co_SlowMotion(direction));
        }
        else
        {
            _slowEnd = true;   
        }
        
        // The control banner appears only for a successful control without simple GUI; in every
        // other case its flag is raised at once.
        if (successControl && _main.simpleGUI == false)
        {
            if(diceControlPause)
            {
                yield return StartCoroutine(Co_ShowDiceControl(diceControlDirection,id));
            }
            else
            {                 
                StartCoroutine(Co_ShowDiceControl(diceControlDirection,id));
            }
        }
        else
        {
			_showDiceControlEnd = true; 
        }

        // (주사위 숫자 연출)
        StartCoroutine(VisibleDiceNumAlert(direction, d1, d2, d3, jump, successControl, fixed_num));

        // First waits for the number display and the banner so both roots can be hidden, then
        // waits for all four flags before the dice are hidden.
        while (_showDiceNumEnd == false ||  _showDiceControlEnd == false)
        {
            yield return new WaitForEndOfFrame();
        }

        _diceControDisplayGo.SetActive(false);
        _diceNumRoot.SetActive(false);

        while (_hideSloingshotEnd == false || _slowEnd == false || _showDiceControlEnd == false || _showDiceNumEnd == false)
        {
            yield return null;
        }

        AllHideDice();

        _main.GetCharAlert(pl.AccountId()).Off("STATUS_ALERT_JAILBREAK_TRY");

        // For a player still in prison, the double count just updated above decides whether the
        // jailbreak alert reports success or failure.
        if (pl.PrisonRemainedCount() > 0)
        {
            bool doubleDice = DoubleDiceAtPrevTurn();

            if (doubleDice)
            {
                _main.GetCharAlert(id).OnShowAlert("INGAME_STATUS_ALERT_JAILBREAK_SUCCEEDED", 2f);
            }
            else
            {
                _main.GetCharAlert(id).OnShowAlert("INGAME_STATUS_ALERT_JAILBREAK_FAILED", 2f);
            }
        }

        // Cleared before the end-of-alert events, so their listeners see the throw as finished.
        IsNowDicing = false;
        
        if (successControl)
        {
            IngameTriggerConditionBase.EventData_DiceControlAlert diceControlAlert = new IngameTriggerConditionBase.EventData_DiceControlAlert();
            diceControlAlert._playerID = id;
            diceControlAlert._state = (int)IngameTriggerConditionBase.DICE_CONTROL_ALERT_STATE.ALERT_END;
            _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.DICE_CONTROL_ALERT, diceControlAlert);
        }
        else
        {
            IngameTriggerConditionBase.EventData_DiceRandomAlert diceRandomAlert = new IngameTriggerConditionBase.EventData_DiceRandomAlert();
            diceRandomAlert._playerID = id;
            diceRandomAlert._state = (int)IngameTriggerConditionBase.DICE_RANDOM_ALERT_STATE.ALERT_END;
            _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.DICE_RANDOM_ALERT, diceRandomAlert);
        }
        
        // Keeps the coroutine running through a pause, so a caller yielding on ThrowDice resumes
        // only after the game is unpaused.
        while (_main.IsPauseGame)
        {                             
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Shows the banner and starts its animation, then broadcasts the start of the control alert.
    /// It sets its flag once any pause ends, without waiting for the animation.
    /// </summary>
    IEnumerator Co_ShowDiceControl(DiceControlDirection direction,long playerID)
    {
        yield return new WaitForSeconds(direction.waitTimeForDiceControl);

        _diceControDisplayGo.SetActive(true);
        StartCoroutine(Co_AnimateDiceControl());

        IngameTriggerConditionBase.EventData_DiceControlAlert diceControlAlert = new IngameTriggerConditionBase.EventData_DiceControlAlert();
        diceControlAlert._playerID = playerID;
        diceControlAlert._state = (int)IngameTriggerConditionBase.DICE_CONTROL_ALERT_STATE.ALERT_START;
        _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.DICE_CONTROL_ALERT, diceControlAlert);

        while (_main.IsPauseGame)
        {            
            yield return new WaitForEndOfFrame();
        }

        _showDiceControlEnd = true;
    }

    /// <summary>
    /// Plays the intro clip to its end, then starts the idle clip without waiting for it.
    /// </summary>
    IEnumerator Co_AnimateDiceControl()
    {
        Animation animation = _diceControDisplayGo.GetComponent<Animation>();

        yield return StartCoroutine(util.WaitAnimation(animation, "ingame_dice_control_in"));
        StartCoroutine(util.WaitAnimation(animation, "ingame_dice_control_idle"));
    }

    /// <summary>
    /// Skipped in fast sync mode, and the flag is still set. The start delay uses scaled time, but
    /// the slow part waits in real time, so its length does not depend on the factor: factor 0.2
    /// with 0.5 s play time lasts half a real second, during which 0.1 game seconds pass.
    /// </summary>
    IEnumerator Co_SlowMotion(DiceComonDirection direction)
    {
        if (GameGlobal.Instance().FastModeTosyncIngame == false)
        {
            yield return new WaitForSeconds(direction.waitTimeForSlowMotion);

            float originTimeScale = Time.timeScale;
            Time.timeScale = direction.slowMotionFactor;

            yield return new Aether.CustomYield.WaitForSecondsRealtime(direction.playTimeForSlowMotion);

            // Restores the old time scale only if nothing else has changed it in the meantime.
            if (Time.timeScale == direction.slowMotionFactor)
            {
                Time.timeScale = originTimeScale;
            }
        }
        
        _slowEnd = true;
    }

    /// <summary>
    /// For a controlled throw, it shows the control effect on the button first. After the delay and
    /// any pause, it hides both the button and the effect, then sets its flag.
    /// </summary>
    IEnumerator Co_HideSlingshot(DiceComonDirection direction, bool successControl)
    {
        if (successControl)
        {
            _SlingshotBtn.SetVisibleDiceControl(true);
        }

        yield return new WaitForSeconds(direction.WaitTimeHideSlingshot);

        while (_main.IsPauseGame)
        {            
            yield return new WaitForEndOfFrame();
        }

        _SlingshotBtn.SetVisible(false);
        _SlingshotBtn.SetVisibleDiceControl(false);

        _hideSloingshotEnd = true;
    }

    /// <summary>
    /// True when the most recent throw in the chain was a double.
    /// </summary>
    public bool DoubleDiceAtPrevTurn()
    {
        return _diceDoubleCount > 0;
    }

    private IEnumerator VisibleUIMyTurnAlert()
    {
        _myTurnAlert.SetActive(true);
        
        yield return StartCoroutine(util.WaitAnimation(_myTurnAlert.GetComponent<Animation>(), "ingame_my_turn"));
        
        _myTurnAlert.SetActive(false);
    }

    /// <summary>
    /// Sets up debug dice of the given class for every player through DiceManager.
    /// </summary>
    public void SetupDiceDebug(int diceClassNum)
    {
        Dictionary<long, ingame_main.Player> players = _main.GetPlayers();

        foreach (var p in players.Values)
        {
            _diceManager.SetupDiceDebug(_main,p.AccountId(), diceClassNum);
        }
    }

    public void SetupDice()
    {
        Dictionary<long, ingame_main.Player> players = _main.GetPlayers();

        foreach (var p in players.Values)
        {
            _diceManager.SetupDice(_main,p.AccountId());
        }
    }

    /// <summary>
    /// Hides the dice in every player's HUD slot, whoever threw.
    /// </summary>
    public void AllHideDice()
    {
        Dictionary<long, ingame_main.Player> players = _main.GetPlayers();

        foreach (var p in players.Values)
        {
            _diceManager.HideDice(_main.GetHUDIndex(p.AccountId()));
        }
    }


    /// <summary>
    /// Shows the total, d1+d2+d3+jump (3+4+0 with jump 2 gives 9), in the controller or normal
    /// frame, with a label and voice lines, and then plays the in and out animations. With
    /// fixed_num nonzero the label shows fixed_num with the angry_red mark, but the voice still
    /// speaks the real total.
    /// </summary>
    IEnumerator VisibleDiceNumAlert(DiceComonDirection diceDirection, int d1, int d2, int d3, int jump, bool successControl ,int fixed_num = 0)
    {
        yield return new WaitForSeconds(diceDirection.waitTimeForDiceNumDisplay);

        string playInAniName = successControl ? "ingame_dice_num_in_controller" : "ingame_dice_num_in";

        string playOutAniName = "ingame_dice_num_out";

        int num = d1 + d2 + d3 + jump;

        GameObject diceNumGo = null;
        GameObject diceInfo = null;
        GameObject diceText = null;
        GameObject diceEffect = null;
         
        if (_main.simpleGUI == false)
        {
            _diceNumRoot.SetActive(true);
        }

        // Children are looked up even under simple GUI; only their activation is skipped.
        diceInfo = util.FindChildRecursive(_diceNumRoot.transform, "dice_number_frame").gameObject;

        if (diceInfo != null && _main.simpleGUI == false)
        {
            diceInfo.SetActive(true);
        }

        if (successControl)
        {
            util.FindChildRecursive(diceInfo.transform, "img_frame_nomal").gameObject.SetActive(false);
            util.FindChildRecursive(diceInfo.transform, "text_nuber_nomal").gameObject.SetActive(false);

            util.FindChildRecursive(diceInfo.transform, "img_controller_wing_R").gameObject.SetActive(true);
            util.FindChildRecursive(diceInfo.transform, "img_controller_wing_L").gameObject.SetActive(true);
            util.FindChildRecursive(diceInfo.transform, "img_frame_controller").gameObject.SetActive(true);

            diceNumGo = util.FindChildRecursive(diceInfo.transform, "text_nuber_controller").gameObject;
        }
        else
        {
            util.FindChildRecursive(diceInfo.transform, "text_nuber_controller").gameObject.SetActive(false);
            util.FindChildRecursive(diceInfo.transform, "img_frame_controller").gameObject.SetActive(false);

            util.FindChildRecursive(diceInfo.transform, "img_controller_wing_R").gameObject.SetActive(false);
            util.FindChildRecursive(diceInfo.transform, "img_controller_wing_L").gameObject.SetActive(false);

            util.FindChildRecursive(diceInfo.transform, "img_frame_nomal").gameObject.SetActive(true);

            diceNumGo = util.FindChildRecursive(diceInfo.transform, "text_nuber_nomal").gameObject;
        }

        if (diceNumGo != null && _main.simpleGUI == false)
        {
            diceNumGo.SetActive(true);
        }

        if(fixed_num != 0)
        {
            diceNumGo.GetComponent<UILabel>().text = fixed_num.ToString();
            util.FindChildRecursive(diceInfo.transform, "angry_red").gameObject.SetActive(true);
        }
        else
        {
            diceNumGo.GetComponent<UILabel>().text = num.ToString();
            util.FindChildRecursive(diceInfo.transform, "angry_red").gameObject.SetActive(false);
        }

        // The random label is forced on the owner's turn while match tutorial step 13 is
        // unfinished, outside the in-game tutorial, and for uncontrolled throws.
        bool fixDiceTextRandom = false;

        int tutorialId = GameGuideManager.Instance().getTutorialID(GAME_GUIDE_TYPE.MATCH_TUTORIAL, 13);

        if (GameGlobal.Instance().IsOwner(_main._turnControl.CurrentTurnUserId()) && !GameGuideManager.Instance().IsFinishedTutorial(tutorialId))
        {
            if (GameGlobal.Instance().isIngameTutorial == false && successControl == false)
            {
                fixDiceTextRandom = true;
            }
        }

        // Label priority: forced random, then plus when a jump was added, then the dice pattern
        // for uncontrolled throws; a controlled throw without a jump gets no label.
        if (fixDiceTextRandom)
        {
            diceText = util.FindChildRecursive(_diceNumRoot.transform, "dice_random").gameObject;
        }
        else if (jump != 0)
        {
            diceText = util.FindChildRecursive(_diceNumRoot.transform, "dice_plus").gameObject;
        }
        else
        {
            if (successControl == false)
            {
                // Double uses the same test as ThrowDice; single is exactly one nonzero die;
                // triple is all three nonzero. Anything else, such as (2,5,0), is random unless
                // the in-game tutorial is running.
                if (d1 == d2 && d3 == 0 || d1 == d3 && d2 == 0 || d2 == d3 && d1 == 0)
                {
                    diceText = util.FindChildRecursive(_diceNumRoot.transform, "dice_double").gameObject;
                }
                else if (d1 != 0 && d2 == 0 && d3 == 0 || d1 == 0 && d2 != 0 && d3 == 0 || d1 == 0 && d2 == 0 && d3 != 0)
                {
                    diceText = util.FindChildRecursive(_diceNumRoot.transform, "dice_single").gameObject;

                    SoundManager.instance.Play(new SoundInfo()
                    {
                        isBGM = false,
                        soundName = "Sound/Voice_Ingame_Dice_Single",
                        isNext = false,
                        waitSecond = 2.5f
                    });
                }
                else if (d1 != 0 && d2 != 0 && d3 != 0)
                {
                    diceText = util.FindChildRecursive(_diceNumRoot.transform, "dice_triple").gameObject;

                    SoundManager.instance.Play(new SoundInfo()
                    {
                        isBGM = false,
                        soundName = "Sound/Voice_Ingame_Dice_Triple",
                        isNext = false,
                        waitSecond = 2.5f
                    });
                }
                else
                {
                    if (GameGlobal.Instance().isIngameTutorial == false)
                    {
                        diceText = util.FindChildRecursive(_diceNumRoot.transform, "dice_random").gameObject;
                    }
                }
            }            
        }

        if(diceText != null && _main.simpleGUI == false)
        {
            diceText.SetActive(true);
        }

        // A spoken total exists only for 0 to 24; a total outside that range gets no voice.
        if (num >= 0 && num <= 24)
        {
            var sName = $"Sound/Voice_Ingame_Dice_{num}";

            SoundManager.instance.Play(new SoundInfo()
            {
                isBGM = false,
                soundName = sName,
                isNext = false,
                waitSecond = 2f
            });
        }

        // ThrowDice has already updated the double count, so a first double plays voice 1; chains
        // of 4 or more get no voice.
        if (_diceDoubleCount > 0 && _diceDoubleCount < 4)
        {
            SoundManager.instance.Play(new SoundInfo()
            {
                isBGM = false,
                soundName = $"Sound/Voice_Ingame_Dice_Double_{_diceDoubleCount.ToString()}",
                isNext = false,
                waitSecond = 2.5f
            });
        }

        if (successControl)
        {
            diceEffect = util.FindChildRecursive(_diceNumRoot.transform, "eff_num_controller").gameObject;
            util.FindChildRecursive(_diceNumRoot.transform, "eff_num_normal").gameObject.SetActive(false);
        }
        else
        {
            diceEffect = util.FindChildRecursive(_diceNumRoot.transform, "eff_num_normal").gameObject;
            util.FindChildRecursive(_diceNumRoot.transform, "eff_num_controller").gameObject.SetActive(false);
        }

        if (diceEffect != null && _main.simpleGUI == false)
        {
            diceEffect.SetActive(true);
        }

        // Under simple GUI the clip is not played, but its length is still waited, so the timing
        // stays the same.
        if (_main.simpleGUI == false)
        {
            yield return StartCoroutine(util.WaitAnimation(_diceNumRoot.GetComponent<Animation>(), playInAniName));
        }
        else
        {
            yield return new WaitForSeconds(_diceNumRoot.GetComponent<Animation>().GetClip(playInAniName).length);
        }

        if (GameGlobal.Instance().isIngameTutorial)
        {
            // When the in-game tutorial's next guide expects DICE_NUM_ALERT, this marks that
            // position, advances the guide, and holds until the tutorial moves off it.
            if (_main.DummyServer._directionTutorial != null && _main.DummyServer._directionTutorial._isGuideProcess == true &&
                _main.DummyServer._tutorialManager.NextTutorialGuide != null && _main.DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count != 0 && 
                _main.DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "DICE_NUM_ALERT")
            {
                _main.DummyServer._tutorialManager._curGuidePos = "DICE_NUM_ALERT";

                _main.DummyServer._tutorialManager.MoveNextGuide();

                while (_main.DummyServer._tutorialManager._curGuidePos == "DICE_NUM_ALERT")
                {
                    yield return null;
                }
            }
        }

        // The random-alert start uses the current turn user's id, since this coroutine is not
        // given the thrower's id.
        if (successControl == false)
        {
            IngameTriggerConditionBase.EventData_DiceRandomAlert diceRandomAlert = new IngameTriggerConditionBase.EventData_DiceRandomAlert();
            diceRandomAlert._playerID = _main._turnControl.CurrentTurnUserId();
            diceRandomAlert._state = (int)IngameTriggerConditionBase.DICE_RANDOM_ALERT_STATE.ALERT_START;
            _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.DICE_RANDOM_ALERT, diceRandomAlert);
        }
        
        // Holds the number on screen during a pause, before the out animation.
        while (_main.IsPauseGame)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (_main.simpleGUI == false)
        {
            yield return StartCoroutine(util.WaitAnimation(_diceNumRoot.GetComponent<Animation>(), playOutAniName));
        }
        else
        {
            yield return new WaitForSeconds(_diceNumRoot.GetComponent<Animation>().GetClip(playOutAniName).length);
        }

        if (diceText != null)
        {
            diceText.SetActive(false);
        }

        diceEffect.SetActive(false);

        diceInfo.SetActive(false);

        // Raising this flag lets ThrowDice's waits move on.
        _showDiceNumEnd = true;
    }

    /// <summary>
    /// Casts the argument to Player and clears that player's GamePlayer; used by both Clear and
    /// OnLostTurn.
    /// </summary>
    void processClear(object obj)
    {
        var player = (ingame_main.Player)obj;

        GamePlayer gamePlayer = _main.GetPlayInfo(player.AccountId());
        gamePlayer.Clear();
    }
    
    /// <summary>
    /// Fires the slingshot throw with its flag set to true, then clears the button's state;
    /// ProcessLimitTime calls this when the turn time runs out.
    /// </summary>
    public void AutoThrowDice()
    {
        _SlingshotBtn.ThrowDiceSlingShot(true);
        _SlingshotBtn.Clear();
    }
    #endregion
}
