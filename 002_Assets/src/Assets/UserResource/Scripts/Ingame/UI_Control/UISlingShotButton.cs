/*
 * Runs an in-game slingshot-style roll button. The player presses the button, drags it down and to
 * the right until it is nearly fully pulled, and releases to throw the dice with a value taken
 * from a gauge that bounces back and forth while the pull is held. The public mouse callbacks and
 * the per-frame Update drive one state machine (INIT, FREE, PULL_LEVEL1, PULL_LEVEL2, FIRE).
 * Except for Clear, the state only changes through ChangeState, which also plays sounds and
 * animations and rescales or resets the gauge. Awake must link the gauge bars, the number objects
 * and the dice-control effects before SetGaugeType or Update use them. Entering FIRE calls
 * ThrowDiceSlingShot, which turns the gauge position into a 0..100 value for
 * ingame_main.OnDiceButton.
 */
using UnityEngine;
using GodLib;

public class UISlingShotButton : MonoBehaviour
{
    /// <summary>
    /// Root of the slingshot UI. Its active flag is what IsActive reports, and gauge bars, leader
    /// line and dice-control effects are all looked up beneath it.
    /// </summary>
    public GameObject _slingshotPrefab;
    /// <summary>
    /// Carries the pull, hold and fire clips. Awake sets the pull clip's speed to 0 so that Update
    /// can scrub it by normalizedTime instead of letting it play on its own.
    /// </summary>
    public Animation _playAnimationObject = null; //!< playing animation

    /// <summary>
    /// Animation component of _curProgressEffect, cached by SetGaugeType;
    /// UpdateActiveProgressEffect scrubs its clip to follow the gauge.
    /// </summary>
    private Animation _curProgressEffectAni = null; //!< currently activated progress effect animation

    /// <summary>
    /// The single leader-line object found in Awake; SetGaugeType assigns it to _curProgressEffect
    /// whatever gauge type is chosen.
    /// </summary>
    private GameObject _progressEffectList = null; //!< leader line effect(progress effect)
    private GameObject _curProgressEffect = null; //!< currently activated progress effect

    /// <summary>
    /// Found by name in Awake; it receives the final dice value and the trigger events, and answers
    /// autoplay, popup-block and player queries.
    /// </summary>
    private ingame_main _main = null;

    [HideInInspector]
    public SlingShotStartPoint _startPoint = null;
    [HideInInspector]
    public SlingShotEndPoint _endPoint = null;

    //! 슬링샷 게이지의 종류 
    public enum GAUGE_TYPE
    {
        /// <summary>
        /// The order of these values indexes _gaugeList and _gaugeSliderList, and it must match the
        /// switch in Awake that finds each bar under "rollbutton/...".
        /// </summary>
        DOUBLE = 0,
        FORTUNE,
        MISERY,
        TRIPLE,
        SINGLE,
        /// <summary>
        /// Count of real gauge types, used as the array size and the loop bound; it is not a gauge
        /// itself.
        /// </summary>
        MAX,
    }

    //! 슬링샷 게이지 별 게이지 바
    private GameObject[] _gaugeList = new GameObject[(int)GAUGE_TYPE.MAX];

    //! 현재 활성화 된 게이지
    private GameObject _curGauge = null;

    //! 슬링샷 게이지의 숫자
    private GameObject[] _gaugeNumbers_Foreground = new GameObject[4];

    //! 슬링샷 게이지의 숫자
    private GameObject[] _gaugeNumbers_Background = new GameObject[4];

    //! 슬링샷 게이지 별 게이지 바
    private UISlider[] _gaugeSliderList = new UISlider[(int)GAUGE_TYPE.MAX];    

    //! 슬링샷 게이지 바
    private UISlider _curGaugeSlider = null;

    private bool _gaugeDirectionUp = true; //!< Gauge bar up-to-down flag

    //===========================================
    // Dice Control
    //===========================================
    private int _diceControlEffectIdx = -1; //!< Dice Control effect index [-1 : disable], [0~3 : quarter the gauge bar]

    private GameObject _gaugeNumbersDiceControlRoot = null; //!< for Dice Control effect
    /// <summary>
    /// Sized TRIPLE * 4 = 12: three rows of four band effects (single-like, double, triple), filled
    /// in that order in Awake and indexed as band + row * 4 in Update.
    /// </summary>
    private GameObject[] _gaugeNumbers_DiceControl = new GameObject[(int)GAUGE_TYPE.TRIPLE * 4];

    /// <summary>
    /// Written by Update every frame in PULL_LEVEL2: -1 when off, otherwise the gauge band 0..3 the
    /// slider sits in.
    /// </summary>
    public int DiceControlEffectIdx { get { return _diceControlEffectIdx; } set { _diceControlEffectIdx = value; } }

    /// <summary>
    /// Showing the dice-control effect with a valid band hides that band's foreground and
    /// background number objects, so the effect takes their place; hiding only turns the effect
    /// root off and leaves the numbers as they are. The foreground and background arrays are filled
    /// by Update, so they hold objects only after a PULL_LEVEL2 frame has run.
    /// </summary>
    public void SetVisibleDiceControl(bool active)
    {
        if (active && _diceControlEffectIdx > -1 && _diceControlEffectIdx < 4) // if quarter prepared and it's not straight number
        {
            _gaugeNumbers_Foreground[_diceControlEffectIdx].SetActive(false);
            _gaugeNumbers_Background[_diceControlEffectIdx].SetActive(false);
        }

        _gaugeNumbersDiceControlRoot.SetActive(active);
    }


    //===========================================
    // Slingshot
    //===========================================
    public void ThrowDiceSlingShot(bool isForce = false)
    {
        // slingshot tutorial end trigger (Use Force(Auto)Throw)
        if (GameGlobal.Instance().isIngameTutorial && _main.DummyServer._directionTutorial != null)
        {
            // Any throw, forced or released by the player, ends a running slingshot tutorial
            // guide.
            _main.DummyServer._directionTutorial.OnClick_EndTrigger_Guide(PLAYTUTORIAL_END_TRIGGER_TYPE.SKILLCARD_SLINGSHOT);
        }

        // Stays 0 when the gauge is hidden, so a throw without a gauge sends 0.
        float curDiceValue = 0;

        if (_showGauge)
        {
            // A forced throw ignores the gauge: the integer overload of Random.Range gives 0..99,
            // and the button is hidden at once so the player cannot also release it.
            if (isForce)
            {
                curDiceValue = Random.Range(0, 100);
                SetVisible(false); //!< prevent sling shot button 
            }
            else
            {
                // If the button is released before Update has lifted the slider to the minimum (it
                // is zeroed on each state change), treat the pull as the lowest gauge point and
                // move the leader line there.
                if (_curGaugeSlider.value < MinGaugeValue)   // in case of user tap in a very short time(not reached min-point)
                {
                    _curGaugeSlider.value = MinGaugeValue;

                    UpdateActiveProgressEffect();
                }

                // A slider below the minimum counts as the minimum, so the value sent is never
                // negative.
                float usableGauageValue = (_curGaugeSlider.value >= MinGaugeValue) ? _curGaugeSlider.value : MinGaugeValue;  //!< prohibit negative value, if(_curGaugeSlider.value < MinGaugeValue)
                // Maps the MinGaugeValue..MaxGaugeValue range onto 0..100. Example: slider 0.379
                // gives (0.379 - 0.158) / 0.442 * 100 = 50. When only Update moves the slider it
                // is capped at MaxGaugeValue, so the result stays within 0..100.
                curDiceValue = (usableGauageValue - MinGaugeValue) / MinMaxGapGaugeValue * 100f;

                // Only a throw the player releases resets the auto-throw counter; a forced throw
                // leaves it unchanged.
                _main._diceControl.AutoThrowCount = 0; //!< reset auto throw   //!< keep dice control state(force initiate)
            }
        }

        // Called while the state is still the one before FIRE (ChangeState stores the new state
        // after this), so the slider still holds the released value.
        _main.OnDiceButton(curDiceValue);
    }

    //! 드래그할 수 있는 범위 조절
    public float _pullLimitRate = 0.6f; //!< drag limit rate of the screen width

    /// <summary>
    /// Base of the easing in Update: each frame closes 1 - (1/_pullGradient)^(deltaTime *
    /// _pullSpeed) of the gap between the current and target pull.
    /// </summary>
    public float _pullGradient = 3f; //!< 낮을 수록 기울기가 작아지며, 목표지점 부분에서 속도가 느려짐
    /// <summary>
    /// Together with _pullGradient, sets how fast the pull animation follows the cursor; higher is
    /// faster.
    /// </summary>
    public float _pullSpeed = 10f;

    //! 슬링샷 초기화시 표시될 위치, 각도, 스케일
    public Vector3 _normalPos = new Vector3(500f, 142f, 0f);
    /// <summary>
    /// The angle and the scale on the next line are applied with _normalPos to the prefab every
    /// time the component is enabled.
    /// </summary>
    public Vector3 _normalAngle = new Vector3(0f, 0f, 44f);
    public Vector3 _normalScale = new Vector3(60f, 60f, 60f);


    //====================================================================
    // Member Variables
    //====================================================================
    //! enable slingshot state tries to change as exceptional state.
    private bool _bForceEnableSlingShotLock = false;

    /// <summary>
    /// Setting this sets the normal lock to the same value, and while it is true the
    /// IsEnableSlingShotLock setter ignores writes; SetVisible also refuses unless called with
    /// force. Clear resets only this flag, not the normal lock.
    /// </summary>
    public bool IsForceEnableSlingShotLock
    {
        get
        {
            return _bForceEnableSlingShotLock;
        }
        set
        {
            _bEnableSlingShotLock = _bForceEnableSlingShotLock = value;
        }
    }


    private bool _bEnableSlingShotLock = false;      //!< [lock] to block(prohibit) slingshot pull
    /// <summary>
    /// While true, both mouse-down handlers return early, so a new pull cannot begin; mouse-up
    /// handling and Update still run.
    /// </summary>
    public bool IsEnableSlingShotLock
    {
        get
        {
            return _bEnableSlingShotLock;
        }

        set
        {
            if (_bForceEnableSlingShotLock == true)
                return;

            _bEnableSlingShotLock = value;
        }
    }

    /// <summary>
    /// Set only when a press starts a pull from FREE, and cleared on either mouse-up and in Clear.
    /// Update changes state from the cursor position only while it is true; the pull ratio and the
    /// easing run either way.
    /// </summary>
    private bool _effectiveMouseDown = false; //!< it turns true when exactly clicked sangle shot display area

    //===========================================
    // Pull Level and current state of slingshot
    //===========================================
    SLINGSHOT_STATE _slingshotState = SLINGSHOT_STATE.SLINGSHOT_INIT;

    

    /// <summary>
    /// Pull position the easing aims for, 0..1: 0 in FREE, the drag ratio in the two pull levels,
    /// and unchanged in FIRE.
    /// </summary>
    private float _targetPullingT = 0f;
    /// <summary>
    /// Eased pull position written into the pull clip's normalizedTime; ChangeState resets both
    /// values to 0 when leaving INIT or FIRE.
    /// </summary>
    private float _curPullingT = 0f;

    /**
    Attributes & Properties
    */
    public bool IsActive
    {
        // Reports the prefab's own active flag, which SetVisible sets.
        get { return _slingshotPrefab.activeSelf; }
    }

    public SLINGSHOT_STATE CurSlingShotState
    {
        // [Q] (확장성을 위해) 언제든지 열어줄 수 있는 형태로 Property 유지
        get { return _slingshotState; }
    }

    /// <summary>
    /// When false, SetGaugeType hides every gauge bar, Update skips the gauge sweep and numbers,
    /// and ThrowDiceSlingShot sends 0.
    /// </summary>
    private bool _showGauge = true;	//!< whether show gauge bar and numbers or not(JUST SHOW CASE)
    public bool ShowGauge { get { return _showGauge; } set { _showGauge = value; } }


    /// <summary>
    /// Gauge rise per second as a share of the min-max gap: at 1.38 a sweep from min to max takes
    /// about 1 / 1.38 ≈ 0.72 s.
    /// </summary>
    public float _gaugeVelocity = 1.38f;	//!< rate of velocity that gauge bar grows

    #region Gauge bar constants

    /// <summary>
    /// Together with MaxGaugeValue this bounds the sweep in Update and the throw range; the gap
    /// constant equals 0.6 - 0.158 and must be changed along with them.
    /// </summary>
    private const float MinGaugeValue = 0.158f; //!< Minimum bound point of gauge bar
    private const float MaxGaugeValue = 0.6f; //!< Maximum bound point of gauge bar
    private const float MinMaxGapGaugeValue = 0.44200003f; //!< MIN&MAX gap value

    #endregion


    #region Member functions

    /// <summary>
    /// Everything here is found by GameObject name or child path, and both points are handed this
    /// component through Initialize.
    /// </summary>
    private void Awake()
    {
        _startPoint = GameObject.Find("StartPoint").GetComponent<SlingShotStartPoint>();
        _endPoint = GameObject.Find("EndPoint").GetComponent<SlingShotEndPoint>();
        _main = GameObject.Find("MainMessage").GetComponent<ingame_main>();

        // Gives the start and end point components this button, so they can report to it.
        _startPoint.Initialize(this);
        _endPoint.Initialize(this);

        //===========================================
        // Link gauge bar & numbers
        //===========================================
        for( int i = 0; i < (int)(GAUGE_TYPE.MAX); ++i )
        {
            // Each gauge type has its own bar under "rollbutton"; TRIPLE and SINGLE also get an
            // extra skill effect instantiated as a child.
            switch( (GAUGE_TYPE) i )
            {
                case GAUGE_TYPE.DOUBLE:
                    _gaugeList[i] = util.Find(_slingshotPrefab, "rollbutton/double");
                    break;

                case GAUGE_TYPE.FORTUNE:
                    _gaugeList[i] = util.Find(_slingshotPrefab, "rollbutton/fortune");
                    break;

                case GAUGE_TYPE.MISERY:
                    _gaugeList[i] = util.Find(_slingshotPrefab, "rollbutton/misery");
                    break;

                case GAUGE_TYPE.TRIPLE:
                    _gaugeList[i] = util.Find(_slingshotPrefab, "rollbutton/triple");
                    util.AddChild(_gaugeList[i], ResourceManager.Load<GameObject>("Effect/Prefab/skill/eff_skill_Triple"));
                    break;

                case GAUGE_TYPE.SINGLE:
                    _gaugeList[i] = util.Find(_slingshotPrefab, "rollbutton/single");
                    util.AddChild(_gaugeList[i], ResourceManager.Load<GameObject>("Effect/Prefab/skill/eff_skill_Single"));
                    break;
            }

            // Gauge Bar (over Gauge Bar)
            _gaugeSliderList[i] = util.Find(_gaugeList[i], "front_gauge").GetComponent<UISlider>();
        }


        // Leader line effect(progress effect)
        _progressEffectList = util.Find(_slingshotPrefab, "rollbutton/leader_line");

        // for gauge bar animation
        _playAnimationObject["slingshot_rollbutton_pull"].speed = 0f;

        // Parent of the twelve dice-control effects; it starts hidden and SetVisibleDiceControl
        // shows it.
        _gaugeNumbersDiceControlRoot = util.Find(_slingshotPrefab, "SocFX_tutorial_slingshot");

        _gaugeNumbersDiceControlRoot.SetActive(false);

        //===========================================
        // Single
        //===========================================
        _gaugeNumbers_DiceControl[0] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_single_13"))));
        _gaugeNumbers_DiceControl[1] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_single_24"))));
        _gaugeNumbers_DiceControl[2] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_single_35"))));
        _gaugeNumbers_DiceControl[3] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_single_46"))));

        //===========================================
        // Double
        //===========================================
        _gaugeNumbers_DiceControl[4] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_double_24"))));
        _gaugeNumbers_DiceControl[5] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_double_57"))));
        _gaugeNumbers_DiceControl[6] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_double_79"))));
        _gaugeNumbers_DiceControl[7] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_double_1012"))));

        //===========================================
        // Triple
        //===========================================
        _gaugeNumbers_DiceControl[8] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_triple_36"))));
        _gaugeNumbers_DiceControl[9] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_triple_710"))));
        _gaugeNumbers_DiceControl[10] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_triple_1114"))));
        _gaugeNumbers_DiceControl[11] = util.AddChild(_gaugeNumbersDiceControlRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/Tutorial_ab/{0}",ResourceManager.Get_ConsiderLetterboxSize("fx_slingshot_triple_1518"))));

        // All effects start hidden; Update shows at most one of them at a time.
        foreach(GameObject slingshotObject in _gaugeNumbers_DiceControl)
        {
            slingshotObject.SetActive(false);
        }
    }

    /// <summary>
    /// The slingshot camera is picked by name from Camera.allCameras; if none matches, the one
    /// found before is kept.
    /// </summary>
    private void OnEnable()
    {
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.gameObject.name == CameraGoName)
                _slingshotCamera = cam;
        }

        // Resets the prefab to the inspector position, angle and scale on every enable.
        _slingshotPrefab.transform.localPosition = _normalPos;
        _slingshotPrefab.transform.localEulerAngles = _normalAngle;
        _slingshotPrefab.transform.localScale = _normalScale;

        // Brings gauge scale, leader line and slider back in line with the current state after
        // enabling.
        RefreshCurGauge();
    }

    //====================================================================
    // Events
    //====================================================================
    #region Slingshot
    /**
    SetVisible()
    Description
    - set visible of slingshot button
    */
    public bool SetVisible(bool active, bool force = false)
    {
        if (_bForceEnableSlingShotLock && !force)
            return false;

        if (_main.IsAutoPlay && active && _main.GetPlayers()[GameGlobal.Instance()._account_Seq].Bankruptcy)
            return false;

        // The prefab is shown or hidden before ChangeState runs, so the FREE transition starts the
        // pull clip on a visible object.
        _slingshotPrefab.SetActive(active);

        if( active )
        {
            ChangeState(SLINGSHOT_STATE.SLINGSHOT_FREE);
        }

        //===========================================
        // Sling shot에 대한 튜토리얼이 진행중일 때
        //===========================================
        if(GameGlobal.Instance().isIngameTutorial && _main.DummyServer._directionTutorial != null)
        {
            // Keeps the tutorial's touch effect in step with the button's visibility.
            _main.DummyServer._directionTutorial.ShowSlingShotTouchEffect(active);
        }

        //===========================================
        // VariableSlingShot Tutorial이 진행중이 아닐 때만 ShowSlingShot 트리거를 활성
        //===========================================
        if( active )
        {
            // The guide ID of the variable-slingshot-ready step in the match tutorial; it is used
            // to check whether that step is finished.
            int matchID = GameGuideManager.Instance().getTutorialID(GAME_GUIDE_TYPE.MATCH_TUTORIAL, (int)Define.TUTORIAL_INDEX.VARIABLE_SLINGSHOT_READY);
            // On the first cycle of a fake-play-type room, on the local owner's turn and with that
            // step unfinished, the SHOW_SLINGSHOT trigger waits for the dice-control tutorial clip
            // plus 0.1 s; in all other cases it fires at once.
            if (GameGlobal.Instance().IsOwner(_main._turnControl.CurrentTurnUserId()) &&
                GameGuideManager.Instance().IsFinishedTutorial(matchID) == false &&
                DataManager.instance.IsPlayTypeFake((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) &&
                _main.GameStatus.RemainedCycle == _main.MapLogicInfo.battleTotalCycle)
            {
                GameGlobal.Instance().DelayCoroutine(_slingshotPrefab.GetComponent<Animation>().GetClip("ingame_tutorial_dice_control").length + 0.1f, ()=>
                {
                    _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SHOW_SLINGSHOT);
                });
            }
            else
            {
                _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SHOW_SLINGSHOT);            
            }
        }

        return true;
    }

    /**
    SetGaugeType()
    */
    public void SetGaugeType(GAUGE_TYPE btnType)
    {
        // Only the chosen type's bar stays active, and only when _showGauge is set; otherwise
        // every bar is hidden.
        for( int i = 0; i < (int)(GAUGE_TYPE.MAX); ++i )
        {
            if (i == (int)btnType && _showGauge)
            {
                //===========================================
                // Gauge Bar
                //===========================================
                if ( _curGauge != _gaugeList[i])
                {
                    // The previous bar goes back to normal scale, so a bar left enlarged by
                    // PULL_LEVEL2 does not stay enlarged when it shows again.
                    if( _curGauge != null )
                        _curGauge.transform.localScale = GaugeOriginalScale;

                    _curGauge = _gaugeList[i];                    
                }

                //===========================================
                // Gauge Slider
                //===========================================
                if (_curGaugeSlider != _gaugeSliderList[i])
                {
                    // The previous slider is zeroed before switching, so a hidden bar keeps no
                    // stale fill.
                    if (_curGaugeSlider != null)
                        _curGaugeSlider.value = 0f;

                    _curGaugeSlider = _gaugeSliderList[i];
                }

                //===========================================
                // The effect of reaching at max dragging point(ADD symbol) 
                //===========================================
                if (_curProgressEffect != null)
                    _curProgressEffect.SetActive(false);

                // There is one leader-line object for every gauge type; its old active state is
                // cleared above before it is chosen again.
                _curProgressEffect = _progressEffectList;
                _curProgressEffectAni = _curProgressEffect.GetComponent<Animation>();

                //===========================================
                // Gauge Numnber that is active depends on current dragging point
                //===========================================
                ResetGaugeNumbers();

                _gaugeList[i].SetActive(true);
            }
            else
            {
                _gaugeList[i].SetActive(false);
            }

        }

        // Brings the new bar's scale and slider in line with the current state; it also zeroes the
        // slider.
        RefreshCurGauge();
    }


    //------------------------------------------------------------------
    // Events
    //------------------------------------------------------------------
    /*
    OnStartMouseDown()/OnEndMouseDown()/OnStartMouseUp()/OnEndMouseUp()
    */
    public void OnStartMouseDown()
    {
        // When this flag is false the press is ignored.
        if (_main.IsEnableShowPopupBlockInfo == false)
            return;

        // when lock
        if (_bEnableSlingShotLock == true)
            return;

        switch(_slingshotState )
        {
            case SLINGSHOT_STATE.SLINGSHOT_FREE:
                // [HOW]
                ChangeState(SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1, true);

                _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SLINGSHOT_TOUCH);

                _effectiveMouseDown = true;
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
                // A press while already pulling is logged as an error and does not change the
                // state.
                MLog.LogError("Is it possible?");
                break;

			case SLINGSHOT_STATE.SLINGSHOT_FIRE:
                break;

            default:
                MLog.LogError("invalid state");
                break;
        }
    }

    /// <summary>
    /// Never changes the state; it applies the same guards as OnStartMouseDown and only logs the
    /// pull states as unexpected.
    /// </summary>
    public void OnEndMouseDown()
    {
        if (_main.IsEnableShowPopupBlockInfo == false)
            return;

        // when lock
        if (_bEnableSlingShotLock == true)
            return;

        switch (_slingshotState)
        {
            case SLINGSHOT_STATE.SLINGSHOT_FREE:
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:				
					MLog.LogError("Is it possible?");
                break;

			case SLINGSHOT_STATE.SLINGSHOT_FIRE:
                break;

            default:
                MLog.LogError("invalid state");
                break;
        }
    }

    /// <summary>
    /// Both release callbacks do the same thing: they apply the release to the state and then end
    /// the effective press.
    /// </summary>
    public void OnStartMouseUp()
    {
        OnMouseUpProcess();

        _effectiveMouseDown = false;
    }

    public void OnEndMouseUp()
    {
        OnMouseUpProcess();

        _effectiveMouseDown = false;
    }

    /// <summary>
    /// Releasing in PULL_LEVEL1 cancels back to FREE; releasing in PULL_LEVEL2 moves to FIRE, which
    /// throws the dice. Releases in FREE, FIRE or INIT do nothing.
    /// </summary>
    public void OnMouseUpProcess()
    {
        switch (_slingshotState)
        {
            case SLINGSHOT_STATE.SLINGSHOT_FREE:
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
                // [HOW]
                ChangeState(SLINGSHOT_STATE.SLINGSHOT_FREE);
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
                // [HOW]
                ChangeState(SLINGSHOT_STATE.SLINGSHOT_FIRE);
                break;

			case SLINGSHOT_STATE.SLINGSHOT_FIRE:
				break;

            case SLINGSHOT_STATE.SLINGSHOT_INIT:
				GodLib.MLog.Log("OnMouseUpProcess() when SLINGSHOT_STATE.SLINGSHOT_INIT");
				break;

            default:
                MLog.LogError("invalid state");
                break;
        }
    }

    #endregion

    /// <summary>
    /// Name of the camera object that OnEnable searches for; it converts between screen and world
    /// space for the start point and the raycast.
    /// </summary>
    private const string CameraGoName = "Camera_SlingShot";

    Camera _slingshotCamera = null;

    /// <summary>
    /// Normal gauge bar scale; RefreshCurGauge multiplies it by GaugeChangeScaleFactor only in
    /// PULL_LEVEL2.
    /// </summary>
    readonly Vector3 GaugeOriginalScale = new Vector3(0.01f, 0.01f, 0.01f);
    const float GaugeChangeScaleFactor = 1.5f;

    /// <summary>
    /// Nothing runs in INIT, so after Clear the button stays still until SetVisible(true) moves it
    /// to FREE. Each frame works out a pull ratio, then cursor-driven state changes, then easing,
    /// then the gauge sweep in PULL_LEVEL2.
    /// </summary>
    void Update()
    {
        // On mouse down, applying user control
        if (_slingshotState != SLINGSHOT_STATE.SLINGSHOT_INIT)
        {
            float ratio = 0f;   // DragRate of the arrow for gradually changing(including 'timming plan')
            bool bShowPullLevel2 = false;   // whether dragging reached at max dragging point
            // A ratio of 0.98 or more counts as a full pull.
            float maxCancelBufferRate = 0.02f;  //!< Decrease the maximum rate when [drag make magnitude] to reach that certain rate

            // The start point's screen position is the origin of the drag; z is dropped so that
            // only x and y take part in the math.
            Vector3 startPtScreenPos = _slingshotCamera.WorldToScreenPoint(_startPoint.transform.position);  // Slingshot origin position
            startPtScreenPos.z = 0f;
            Vector3 curMouseScreenPos = Input.mousePosition - startPtScreenPos; //!< current dragging point(mouse cursor position) in screen projection space

            curMouseScreenPos.z = 0f;   //!< not necessary code(ignore)(Input.mousePosition of z is a 0)

            // Only a cursor to the right of and at or below the start point counts (screen y
            // points up); any other position leaves the ratio at 0.
            if ( curMouseScreenPos.x >= 0f && curMouseScreenPos.y <= 0f ) // only as long as pulling a slingshot in first quadrant of texture space
            {
				// The drag axis runs from the start point to the bottom-right screen corner
				// (Screen.width, 0), shortened by _pullLimitRate. Example: width 1280 and start
				// (400, 300) with rate 0.6 give (528, -180).
				Vector3 MAX_DRAG_VECTOR = (new Vector3( (float)Screen.width, 0f, 0f ) - startPtScreenPos) * _pullLimitRate;    //!< MAX_DRAG_VECTOR; maximum drag vector from the slingshot origin to the right screen border

                if (Vector3.Dot(curMouseScreenPos, MAX_DRAG_VECTOR) > 0)
                {
                    // The ratio is the length of the cursor offset projected onto the drag axis,
                    // divided by the axis length. Example: with the axis above and the cursor at
                    // (800, 100) the offset is (400, -200); the projection is about 443 of 558, a
                    // ratio of about 0.79, below full pull.
                    Vector3 proj = Vector3.Project(Input.mousePosition - startPtScreenPos, MAX_DRAG_VECTOR);
                    ratio = proj.magnitude / MAX_DRAG_VECTOR.magnitude;

                    ratio = Mathf.Min(ratio, 1f);

                    if (ratio >= (1f - maxCancelBufferRate))
                    {
                        bShowPullLevel2 = true;
                    }
                }
            }

            if (_effectiveMouseDown)
            {
                // The cursor is converted to world space and tested with a zero-length 2D raycast,
                // which reports the collider under that point.
                Vector2 touchPos = _slingshotCamera.ScreenToWorldPoint(Input.mousePosition);   //!< point change from screen space to world space
                Ray2D touchRay = new Ray2D(touchPos, Vector2.zero);

                RaycastHit2D hit2d = Physics2D.Raycast(touchRay.origin, touchRay.direction);

                bool bRaycastHitStartPoint = false;
                bool bRaycastHitEndPoint = false;

                if (hit2d.collider != null)
                {
                    // Colliders are identified by the name of their GameObject, which must match
                    // the objects Awake found.
                    if (hit2d.collider.name == "StartPoint")
                    {
                        bRaycastHitStartPoint = true;
                    }
                    else if (hit2d.collider.name == "EndPoint")
                    {
                        bRaycastHitEndPoint = true;
                    }
                }

                // Philosophy: When the cursor came to area that CANNOT DO during in the proces of applying de-release point to variable-tensioned rubber
                // (to consider Physical - world space First)
                switch (_slingshotState)
                {
                    case SLINGSHOT_STATE.SLINGSHOT_FREE:
                        if (bRaycastHitStartPoint) // when user place a mouse cursor on start point, that is in start point collider
                        {
                            // No withMouseDown flag is passed, so entering the pull by hovering
                            // does not play the touch sound.
                            ChangeState(SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1);
                        }
                        else if (bShowPullLevel2)   //!< over 98%
                        {
                            ChangeState(SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2);
                        }
                        else
                        {
                            // stay free State
                        }
                        break;

                    case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
                        if (bRaycastHitStartPoint)  // when user place a mouse cursor on start point, that is in start point collider
                        {
                            // stay pull state level 1
                        }
                        else if (bRaycastHitEndPoint)   // when user place a mouse cursor on end point, that is in end point collider
                        {
                            if (bShowPullLevel2)    //!< over 98%
                            {
                                // pull level 1 -> pull level 2
                                ChangeState(SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2);
                            }
                            else
                            {
                                // stay pull state level 1
                            }
                        }
                        else    // when user place a mouse cursor on other collider areas that left empty by flag 'RaycastHitStartPoint'(refer to above if cond) and 'RaycastHitEndPoint'(refer ot above else if cond)
                        {
                            // pull level 1 -> slingshot free state(initial state)
                            ChangeState(SLINGSHOT_STATE.SLINGSHOT_FREE);
                        }
                        break;

                    case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
                        if (bRaycastHitStartPoint)
                        {
                            ChangeState(SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1);
                        }
                        else if (bRaycastHitEndPoint)
                        {
                            if (bShowPullLevel2)
                            {
                                // stay pull state level 2
                            }
                            else
                            {
                                ChangeState(SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1);
                            }
                        }
                        else
                        {
                            ChangeState(SLINGSHOT_STATE.SLINGSHOT_FREE);
                        }
                        break;

                    case SLINGSHOT_STATE.SLINGSHOT_FIRE:
                        break;

                    default:
                        MLog.LogError("invalid state");
                        break;
                }
            }

		
            //-------------------------
            // tween
            //-------------------------
			switch( _slingshotState )
			{
				case SLINGSHOT_STATE.SLINGSHOT_FREE:
					_targetPullingT = 0f;
					break;

				case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
				case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
					_targetPullingT = ratio;
					break;

				case SLINGSHOT_STATE.SLINGSHOT_FIRE:
					break;

				default:
					// Error!
					MLog.LogError("invalid state");
					break;
			}

            float deferenceVelocity = _targetPullingT - _curPullingT;
            // Frame-rate independent easing. Example: with gradient 3, speed 10 and deltaTime
            // 1/60, the factor is 1 - (1/3)^(1/6) ≈ 0.167, so about 17% of the remaining gap
            // closes each frame.
            _curPullingT += (deferenceVelocity) * (1 - Mathf.Pow(1f / _pullGradient, Time.deltaTime * _pullSpeed));

            // The pull clip runs at speed 0, so this line alone moves it; once the hold or fire
            // clip replaces it, the scrub stops.
            if (_playAnimationObject.IsPlaying("slingshot_rollbutton_pull"))
            {
                _playAnimationObject["slingshot_rollbutton_pull"].normalizedTime = _curPullingT;
            }

            //======================================
            // Only in case of pulling a stated
            //======================================
            if (_slingshotState == SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2 && _showGauge)
            {
                // Increase the flowing numbers for the dice console while sling shot stage

                float gaugeAccel = MinMaxGapGaugeValue * Time.deltaTime * _gaugeVelocity;

                if (_gaugeDirectionUp == true)
                {
                    _curGaugeSlider.value += gaugeAccel;

                }
                else
                {
                    _curGaugeSlider.value -= gaugeAccel;
                }

                // On reaching the top the sweep reverses and the value is clamped; on reaching the
                // bottom it reverses, is clamped and plays the roll sound, so the sound plays once
                // per bounce at the minimum.
                if (_curGaugeSlider.value >= MaxGaugeValue)
                {
                    _gaugeDirectionUp = false;

                    _curGaugeSlider.value = MaxGaugeValue;
                }
                else if (_curGaugeSlider.value <= MinGaugeValue)
                {
                    SoundManager.instance.Play(new SoundInfo()
                    {
                        isBGM = false,
                        soundName = "Sound/FX_Btn_Roll"
                    });

                    _gaugeDirectionUp = true;
                    _curGaugeSlider.value = MinGaugeValue;
                }

                //=========================================================================
                // ADD(+) symbol effect(When reached in min-point or max-point cause slot machine stop sequence)
                //=========================================================================
                UpdateActiveProgressEffect();    // show the symbol when reached in max point

                // Check number of current cut
                int curCut = 0;
                // The number objects are looked up each frame under whichever bar is active;
                // curCut picks the dice-control row, with 0 for FORTUNE, MISERY and SINGLE, 1 for
                // DOUBLE and 2 for TRIPLE.
                for (int gaugeIdx = 0; gaugeIdx < (int)(GAUGE_TYPE.MAX); ++gaugeIdx)
                {
                    if (_gaugeList[gaugeIdx].activeSelf == true)
                    {
                        switch ((GAUGE_TYPE)gaugeIdx)
                        {
                            case GAUGE_TYPE.DOUBLE:
                                _gaugeNumbers_Foreground[0] = util.Find(_gaugeList[gaugeIdx], "front_gauge/2_3");
                                _gaugeNumbers_Foreground[1] = util.Find(_gaugeList[gaugeIdx], "front_gauge/4_6");
                                _gaugeNumbers_Foreground[2] = util.Find(_gaugeList[gaugeIdx], "front_gauge/7_9");
                                _gaugeNumbers_Foreground[3] = util.Find(_gaugeList[gaugeIdx], "front_gauge/10_12");

                                // The background children are looked up under "back_guage",
                                // spelled this way in every case, so the child objects must carry
                                // that name.
                                _gaugeNumbers_Background[0] = util.Find(_gaugeList[gaugeIdx], "back_guage/2_3");
                                _gaugeNumbers_Background[1] = util.Find(_gaugeList[gaugeIdx], "back_guage/4_6");
                                _gaugeNumbers_Background[2] = util.Find(_gaugeList[gaugeIdx], "back_guage/7_9");
                                _gaugeNumbers_Background[3] = util.Find(_gaugeList[gaugeIdx], "back_guage/10_12");

                                curCut = 1;
                                break;

                            case GAUGE_TYPE.TRIPLE:

                                _gaugeNumbers_Foreground[0] = util.Find(_gaugeList[gaugeIdx], "front_gauge/3_6");
                                _gaugeNumbers_Foreground[1] = util.Find(_gaugeList[gaugeIdx], "front_gauge/7_10");
                                _gaugeNumbers_Foreground[2] = util.Find(_gaugeList[gaugeIdx], "front_gauge/11_14");
                                _gaugeNumbers_Foreground[3] = util.Find(_gaugeList[gaugeIdx], "front_gauge/15_18");

                                _gaugeNumbers_Background[0] = util.Find(_gaugeList[gaugeIdx], "back_guage/3_6");
                                _gaugeNumbers_Background[1] = util.Find(_gaugeList[gaugeIdx], "back_guage/7_10");
                                _gaugeNumbers_Background[2] = util.Find(_gaugeList[gaugeIdx], "back_guage/11_14");
                                _gaugeNumbers_Background[3] = util.Find(_gaugeList[gaugeIdx], "back_guage/15_18");

                                curCut = 2;
                                break;

                            case GAUGE_TYPE.FORTUNE:
                            case GAUGE_TYPE.MISERY:
                            case GAUGE_TYPE.SINGLE:
                                _gaugeNumbers_Foreground[0] = util.Find(_gaugeList[gaugeIdx], "front_gauge/1_3");
                                _gaugeNumbers_Foreground[1] = util.Find(_gaugeList[gaugeIdx], "front_gauge/2_4");
                                _gaugeNumbers_Foreground[2] = util.Find(_gaugeList[gaugeIdx], "front_gauge/3_5");
                                _gaugeNumbers_Foreground[3] = util.Find(_gaugeList[gaugeIdx], "front_gauge/4_6");

                                _gaugeNumbers_Background[0] = util.Find(_gaugeList[gaugeIdx], "back_guage/1_3");
                                _gaugeNumbers_Background[1] = util.Find(_gaugeList[gaugeIdx], "back_guage/2_4");
                                _gaugeNumbers_Background[2] = util.Find(_gaugeList[gaugeIdx], "back_guage/3_5");
                                _gaugeNumbers_Background[3] = util.Find(_gaugeList[gaugeIdx], "back_guage/4_6");

                                curCut = 0;
                                break;
                        }
                    }
                }

                // Activate solicitaion-look(gauge numbers) for Dice control
                _diceControlEffectIdx = -1;

                int gaugeListOffset = -1;

                if (_curGaugeSlider.value >= 0.47898f)
                {
                    _diceControlEffectIdx = 3;

                    if (_curGaugeSlider.value >= 0.53949f)
                    {
                        gaugeListOffset = 3;
                    }
                    else
                    {
                        gaugeListOffset = 2;
                    }
                }
                else if (_curGaugeSlider.value >= 0.379f)
                {
                    _diceControlEffectIdx = 2;

                    if (_curGaugeSlider.value >= 0.42899f)
                    {
                        gaugeListOffset = 2;
                    }
                    else
                    {
                        gaugeListOffset = 1;
                    }
                }
                else if (_curGaugeSlider.value >= 0.274997f)
                {
                    _diceControlEffectIdx = 1;

                    if (_curGaugeSlider.value >= 0.3269985f)
                    {
                        gaugeListOffset = 1;
                    }
                    else
                    {
                        gaugeListOffset = 0;
                    }
                }
                else
                {
                    _diceControlEffectIdx = 0;

                    if (_curGaugeSlider.value >= 0.2164985f)
                    {
                        gaugeListOffset = 0;

                    }
                }

                // Exactly one dice-control effect is active, at index band + row × 4. Example:
                // band 3 on a DOUBLE gauge (row 1) shows effect 7, which is "double_1012" as
                // loaded in Awake.
                for (int diceControlNumbersIdx = 0; diceControlNumbersIdx < _gaugeNumbers_DiceControl.Length; ++diceControlNumbersIdx)
                {
                    _gaugeNumbers_DiceControl[diceControlNumbersIdx].SetActive(diceControlNumbersIdx == _diceControlEffectIdx + (curCut * 4));
                }

                // Numbers up to the offset show their foreground object and the rest show their
                // background object, so the lit part grows with the gauge.
                for (int numberIdx = 0; numberIdx < 4; ++numberIdx)
                {

                    _gaugeNumbers_Foreground[numberIdx].SetActive(numberIdx <= gaugeListOffset);
                    _gaugeNumbers_Background[numberIdx].SetActive(numberIdx > gaugeListOffset);
                }
            }
        }
    }

    //===========================================
    // Inactive function
    //===========================================
    public void Clear()
    {
        TurnOnDragMaxSound(false);

        _slingshotState = SLINGSHOT_STATE.SLINGSHOT_INIT;
        _effectiveMouseDown = false;

        _targetPullingT = 0f;
        _curPullingT = 0f;

        _gaugeDirectionUp = true;

        _bForceEnableSlingShotLock = false; //!< force state initiation

        if (_curGaugeSlider != null)
            _curGaugeSlider.value = 0f;

        if (_curProgressEffect != null)
        {
            _curProgressEffect.SetActive(false);
        }


        ResetGaugeNumbers();
    }

    /// <summary>
    /// Only PULL_LEVEL2 enlarges the bar by GaugeChangeScaleFactor and keeps the leader line. Every
    /// other state restores the scale, hides the leader line and resets the numbers, and every call
    /// zeroes the slider.
    /// </summary>
    private void RefreshCurGauge()
    {
        // Gauge bar scaling
        if( _curGauge != null )
        {
            switch( _slingshotState )
            {
                case SLINGSHOT_STATE.SLINGSHOT_INIT:
                case SLINGSHOT_STATE.SLINGSHOT_FREE:
                case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
                case SLINGSHOT_STATE.SLINGSHOT_FIRE:
                    _curGauge.transform.localScale = GaugeOriginalScale;
                    break;

                case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
                    _curGauge.transform.localScale = GaugeOriginalScale * GaugeChangeScaleFactor;
                    break;

                default:
                    MLog.LogError("invalid state");
                    break;
            }
        }

        // Progres Effect
        if (_curProgressEffect != null)
        {
            if( _slingshotState != SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2 )
            {
                ResetGaugeNumbers();
                _curProgressEffect.SetActive(false);
            }
        }

        // GaugeSlider value 0 initailize
        if (_curGaugeSlider != null)
            _curGaugeSlider.value = 0f;
    }

    #endregion

    //===========================================
    // State
    //===========================================
    private void ChangeState(SLINGSHOT_STATE newSlingshotState, bool withMouseDown = false)
    {
        // Re-entering the current state is ignored, so sounds and clips do not restart every
        // frame.
        if (_slingshotState == newSlingshotState)
            return;

        //************************
        // Clear tweener, velocity
        //************************
        switch (_slingshotState)
        {
            // Leaving INIT or FIRE starts the next pull from an un-pulled animation; leaving
            // PULL_LEVEL2 stops the looping drag-max sound.
            case SLINGSHOT_STATE.SLINGSHOT_INIT:
            case SLINGSHOT_STATE.SLINGSHOT_FIRE:
                _targetPullingT = 0f;
                _curPullingT = 0f;
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
                TurnOnDragMaxSound(false);
                break;
        }

        //************************
        // Logical operation 
        //************************
        switch (newSlingshotState)
        {
            case SLINGSHOT_STATE.SLINGSHOT_FREE:
                MLog.Log("SLINGSHOT_FREE");

                // The pull clip is started only if it is not already playing, and it is rewound to
                // 0 so that Update's easing scrubs it from the start.
                if (_playAnimationObject.IsPlaying("slingshot_rollbutton_pull") == false)
                {
                    _playAnimationObject.Play("slingshot_rollbutton_pull");
                    _playAnimationObject["slingshot_rollbutton_pull"].normalizedTime = 0;
                }
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1:
                MLog.Log("SLINGSHOT_PULL_LEVEL1");
                if (_playAnimationObject.IsPlaying("slingshot_rollbutton_pull") == false)
                    _playAnimationObject.Play("slingshot_rollbutton_pull");
                break;

            case SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2:
                MLog.Log("SLINGSHOT_PULL_LEVEL2");
                // Holding a full pull switches to the hold clip and starts the ready sound and the
                // looping drag-max sound, which stay on until the state leaves PULL_LEVEL2 or
                // Clear runs.
                if (_playAnimationObject.IsPlaying("slingshot_rollbutton_pull_hold") == false)
                    _playAnimationObject.Play("slingshot_rollbutton_pull_hold");

                // SFX (tested)
                SoundInfo soundInfo06 = new SoundInfo();
                soundInfo06.isBGM = false;
                soundInfo06.soundName = "Sound/FX_Sling_Ready";
                SoundManager.instance.Play(soundInfo06);

                TurnOnDragMaxSound(true);

                break;

            case SLINGSHOT_STATE.SLINGSHOT_FIRE:
                MLog.Log("SLINGSHOT_FIRE");
                // Plays the fire clip and sound, then throws; the throw reads the slider before
                // RefreshCurGauge could zero it.
                _playAnimationObject.Play("slingshot_rollbutton_fire");

                // SFX (tested)
                SoundInfo soundInfo07 = new SoundInfo();
                soundInfo07.isBGM = false;
                soundInfo07.soundName = "Sound/FX_Sling_fire";
                SoundManager.instance.Play(soundInfo07);

                ThrowDiceSlingShot();

                break;

            default:
                MLog.LogError("invalid state");
                break;
        }

        // check on
        if (_slingshotState == SLINGSHOT_STATE.SLINGSHOT_FREE
            && (newSlingshotState == SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL1 || newSlingshotState == SLINGSHOT_STATE.SLINGSHOT_PULL_LEVEL2)
            && withMouseDown == true)
        {
            // SFX (tested)
            SoundInfo soundInfo02 = new SoundInfo();
            soundInfo02.isBGM = false;
            soundInfo02.soundName = "Sound/FX_Sling_Touch";
            SoundManager.instance.Play(soundInfo02);
        }

        // The state is stored only after the entry actions, so code running inside them
        // (ThrowDiceSlingShot) still sees the previous state.
        _slingshotState = newSlingshotState;


        // FIRE skips RefreshCurGauge, so the released gauge value and bar scale stay on screen
        // until the next state change.
        if (_slingshotState == SLINGSHOT_STATE.SLINGSHOT_FIRE)
        {
        }
        else
        {
            RefreshCurGauge();  //!< scaling Gauge Bar and initiate numbers
        }
    }


    /// <summary>
    /// The leader line is shown only while the slider is within the min-max range, with its clip
    /// paused, and is scrubbed to the slider's share of that range. Example: 0.379 → (0.379 -
    /// 0.158) / 0.442 = 0.5, and values outside the range are clamped to 0 or 1.
    /// </summary>
    private void UpdateActiveProgressEffect()
    {
        // Update ADD symbol state
        if (MinGaugeValue <= _curGaugeSlider.value && _curGaugeSlider.value <= MaxGaugeValue)
        {
            if (_curProgressEffect.activeSelf == false)
            {
                _curProgressEffect.SetActive(true);

                _curProgressEffectAni.Play("btn_roll_gauge_leader_line");
                _curProgressEffectAni["btn_roll_gauge_leader_line"].speed = 0f;
            }
        }
        else
        {
            _curProgressEffect.SetActive(false);
        }

        // Update normalized time
        float normalizedTime = (_curGaugeSlider.value - MinGaugeValue) / MinMaxGapGaugeValue;

        if (_curGaugeSlider.value < MinGaugeValue)
        {
            normalizedTime = 0f;
        }
        else if (_curGaugeSlider.value > MaxGaugeValue)
        {
            normalizedTime = 1f;
        }

        _curProgressEffectAni["btn_roll_gauge_leader_line"].normalizedTime = normalizedTime;
    }

    //===========================================
    // Animation Event
    //===========================================
    private void SlingShotFireAnimationEvent()
    {
    }


    //===========================================
    // SFX
    //===========================================
    private void TurnOnDragMaxSound(bool on)
    {
        // The loop is started or stopped only when its playing state differs, so repeated calls do
        // not stack or double-stop it.
        if (on == true)
        {
            if (SoundManager.instance.IsPlaySound("FX_Sling_DragMax") == false)
                SoundManager.instance.PlayEffectLoopSound("FX_Sling_DragMax");
        }
        else
        {
            if (SoundManager.instance.IsPlaySound("FX_Sling_DragMax") == true)
                SoundManager.instance.StopEffectLoopSound("FX_Sling_DragMax");
        }
    }

    /// <summary>
    /// Returns the numbers to their idle look: every foreground object off, every background object
    /// on. Empty slots, from before the first PULL_LEVEL2 frame, are skipped.
    /// </summary>
    private void ResetGaugeNumbers()
    {
        // reset numbers
        for (int i = 0; i < _gaugeNumbers_Foreground.Length; ++i)
        {
            if (_gaugeNumbers_Foreground[i] != null)
                _gaugeNumbers_Foreground[i].SetActive(false);
        }

        // reset background numbers
        for (int i = 0; i < _gaugeNumbers_Background.Length; ++i)
        {
            if (_gaugeNumbers_Background[i] != null)
                _gaugeNumbers_Background[i].SetActive(true);
        }
    }
}
