/*
 * Holds the in-game scene's shared state: the player, block, character and region maps, the packet
 * queues, phase and UI flags, the four-entry color palettes in team and non-team forms, and the
 * handles to UI objects. It also supplies the guide helpers used by tutorials: a replaceable
 * toast, a black backdrop, spotlights, tooltips, slingshot lock and visibility, and tutorial-only
 * money refill, bankruptcy cancel and skill-card display. Toasts, tooltips and card popups run as
 * coroutines that play an "in" clip, wait, then play an "out" clip. _toastBox and _uiBlackBox
 * start null, and ShowToast, ShowBlackBox and the reset methods dereference them, so they must be
 * set before those calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public partial class ingame_main : MonoBehaviour
{
#region property
	/// <summary>
	/// Returns _uiBlackBox as it stands, so this is null until that field is set.
	/// </summary>
	public GameObject UIBlackBox { get { return _uiBlackBox; } }
#endregion

#region member variable

	// UId와 Tag의 Map
	private Dictionary<GameObject, string> _goWithTagMap = new Dictionary<GameObject, string>();

	private GameObject _toastBox = null;
	private GameObject _uiBlackBox = null;

	/// <summary>
	/// The first entry of each _Team array matches the first entry of its non-team array, and the
	/// third _Team entry matches the second non-team entry; the other entries differ.
	/// </summary>
	public Color32[] _groundColors = new Color32[4]{
		new Color32(231,188,163,255),	// 흙빛 - 빨
		new Color32(216,207,194,255),   // 회색 - 파
        new Color32(210,223,167,255),   // 연두 - 초
        new Color32(233,211,160,255),	// 금색 - 노
    };

    /// <summary>
    /// Entry 2 here is the same gray as entry 1 of _groundColors.
    /// </summary>
    public Color32[] _groundColors_Team = new Color32[4]{
		new Color32(231,188,163,255),	// 흙빛 - 빨
        new Color32(247,197,213,255),   // 핑크 - 보라
        new Color32(216,207,194,255),   // 회색 - 파
        new Color32(210,227,224,255),   // 민트 - 하늘
    };

    public Color32[] _buildingColors = new Color32[4]{
		new Color32(255,97,78,255), // 살구씨분홍
		new Color32(109,173,255,255), // 하늘색
        new Color32(143,219,87,255), // 연두
        new Color32(255,169,77,255), // 연주황
    };

    /// <summary>
    /// Entry 2 repeats entry 1 of _buildingColors, and entry 0 is shared with it.
    /// </summary>
    public Color32[] _buildingColors_Team = new Color32[4]{
        new Color32(255,97,78,255), // 살구씨분홍
		new Color32(255,108,200,255), // 연분홍
        new Color32(109,173,255,255), // 하늘색
        new Color32(69,221,255,255), // 연민트
    };

    /// <summary>
    /// Same four values as _markColors, and _characterColors_Team matches _markColors_Team, so
    /// blink and mark colors currently coincide.
    /// </summary>
    public Color32[] _characterColors = new Color32[4]{
		new Color32(255,97,78,255),	// 캐릭터 blink 색상 - 빨
        new Color32(59,135,233,255),    // 캐릭터 blink 색상 - 파
        new Color32(143,219,87,255),    // 캐릭터 blink 색상 - 초
        new Color32(255,199,77,255)	// 캐릭터 blink 색상 - 노
    };

    public Color32[] _characterColors_Team = new Color32[4]{
		new Color32(255,97,78,255),	// 캐릭터 blink 색상 - 빨
        new Color32(255,139,171,255),    // 캐릭터 blink 색상 - 보라
        new Color32(59,135,233,255),    // 캐릭터 blink 색상 - 파
        new Color32(114,211,254,255)	// 캐릭터 blink 색상 - 하늘
    };

    public Color32[] _markColors = new Color32[4]{
		new Color32(255,97,78,255),	// 캐릭터 mark 색상 - 빨
        new Color32(59,135,233,255),    // 캐릭터 mark 색상 - 파
        new Color32(143,219,87,255),    // 캐릭터 mark 색상 - 초
        new Color32(255,199,77,255)	// 캐릭터 mark 색상 - 노
    };

    public Color32[] _markColors_Team = new Color32[4]{
		new Color32(255,97,78,255),	// 캐릭터 mark 색상 - 빨
        new Color32(255,139,171,255),    // 캐릭터 mark 색상 - 보라
        new Color32(59,135,233,255),    // 캐릭터 mark 색상 - 파
        new Color32(114,211,254,255)	// 캐릭터 mark 색상 - 하늘
    };

	/// <summary>
	/// Characters and their shadows are kept in separate maps under the same long keys.
	/// </summary>
	private Dictionary<long, GameObject> _characters = new Dictionary<long, GameObject>();
	private Dictionary<long, GameObject> _shadows = new Dictionary<long, GameObject>();

	public turn_control _turnControl;			// 턴 컨트롤러

	public dice_control _diceControl;           // 주사위 시스템 제어
    public block_control _blockControl; 		// block 상태 관리
	public money_control _moneyControl; 		// 돈 정보 표시

	public camera_control _cameraControl;		// 카메라 위치 조정
    private bool isCameraZoomEnable = true;

    public bool simpleGUI = false; 				// GUI는 화면에 보기 싫적에 true로

    public bool UseDummyServer = false;			// 더미 서버 사용
    [HideInInspector]
	public dummy_server DummyServer = null; 	// 더미 서버

	List<string> _ingameAnimEventList = new List<string>();
	List<IngameTriggerComponent> _triggerCompList = new List<IngameTriggerComponent>();

	Queue<PACKET_GAME_BASE> _packetQueue = new Queue<PACKET_GAME_BASE>();
    Queue<PACKET_GAME_BASE> _delayChangeBlockOwnerQueue = new Queue<PACKET_GAME_BASE>();

	private int _ownerSlotIndex = -1;


	private Dictionary<int, GameObject> _regionMap = new Dictionary<int, GameObject>();		// region 정보
	private Dictionary<int, GameObject> _regionLineMap = new Dictionary<int, GameObject>(); // region outLine 정보

	private GameObject _particleEffectRoot = null;
    
	private GameObject _goGoldCow = null;
	private GameObject _goGoldCowLevel = null;
	private GameObject _goCrossRoadTrailEffect = null;
	private List< GameObject> _goResortUpgradeTrailEffectList = new List< GameObject >();
	private List< GameObject> _goldCowTrailEffectList = new List<GameObject>();
	/// <summary>
	/// new List&lt;GameObject&gt;[4] makes four null slots, not four lists, so each slot needs its
	/// own list before anything is added.
	/// </summary>
	private List<GameObject>[] _goldCowStandEffectList = new List<GameObject>[4];

	private GameObject _goDropItemSender = null;
	private GameObject _goDropItemGet = null;
	private List< GameObject> _dropItemTrailEffectList = new List< GameObject >();
    private List<GameObject> _movableBlockNumber = new List<GameObject>();
    private Dictionary<int, int> _movableBlockNumberLink = new Dictionary<int, int>();
	private GameObject _changeOwnershipEffect = null;
    private GameObject _startBlock = null;
    private GameObject _turnMark = null;
	[HideInInspector]
	public GameObject _destMark = null;

    private GameObject _goIngameChat = null;
	private ingame_chat _ingame_chat = null;
    private bool firstDice = true;

    // popup blackBox
    private float _blackBoxOriginalAlpha = 0.75f;
    /// <summary>
    /// ResetBlackBoxAlpha and ResetBlackBoxDepth restore the backdrop to these values, an alpha of
    /// 0.75 and a depth of -99.
    /// </summary>
    private int _blackBoxOriginalDepth = -99;
    private bool _popupLock = false;

    // Fake Emoticon
    private Dictionary<long, FakeEmoticonData> _fakeEmoticonDataDIc = new Dictionary<long, FakeEmoticonData>();
    private CLASS_GRADE_INFO _classGradeInfo = null;
    private MAP_LOGIC_INFO _mapLogicInfo = null;
    private MAP_SKIN_INFO _mapSkinBGMInfo = null;


    // popup
    private ingame_popup_manager _popupManager = new ingame_popup_manager();
	private GameObject _goEventDrawSkillToastPopup = null;
	private GameObject _goGetDropItemToastPopup = null;
	private GameObject _goMapAbilityToastPopup = null;
	private GameObject _goWaitingOtherPlayerPopup = null;
	public int _curMouseDownBlock = -1;

    // phase
    TURN_PHASE _curTurnPhase = TURN_PHASE.TURN_PHASE_GAME_INIT;
    bool _isPausedTurn = false;							// 턴 정지 (주사위 굴릴수 없음)
	bool _isPausedTurnBySkill = false;						// 스킬 사용으로 인한 턴 정지
    bool _isEarlierSlingShot = false;					// GS_DICE2에서 미리 주사위 슬링샷을 당겨놨을 때
    bool _isLoadEnd = false;								// 모든 플레이어가 로딩 끝 패킷 보냈는 지 체크
    bool _isGameEnd = false;								// 게임 끝
    bool _isInMoveMoney = false;							// ServerCall/Gameplay - OnMoneyChangeRate에서 Money 이동할때 last turn인 경우 제외
	int _lastMatchTutorialCompleteTurn = 999;				// 매칭 튜토리얼에 뜨는 팝업이 시작되는 턴 (999이면 튜토리얼 세팅이 아님)

    // mini battle
    popup_mini_battle _curMiniBattle = null;
	popup_draw _curDrawPopup;
	
	// golden cow
	long _goldCowPlyerID = -1;
	int _curGoldCowStep = 0;

    // block toll
    bool _isShowBlockTollUI = false;
    bool _isShowBlockTollUIByDice = false;
    bool _bEnableBlockTollUIByDice = true;

    // block info
    GameObject _blockInfoPopup = null;
    bool _isShowBlockInfoPopup = false;
    bool _bEnablePopupBlockInfo = true;

    // turn time limit
    bool _bUsePlayerTurnLimiTime = true;
    bool _bUseMyTurnDirection = true;

    // start item
    int _applyStartItemCount = 0;

    // skill history
    SkillHistory _skillHistory = null;

    // skill card owner
    SkillCardHud _skillCardOwnerHud = null;

    // remained cycle
    int _prevServerRemainedCycle = -1;
    int _serverRemainedCycle = -1;		// 서버로 부터 받은 사이클은 짝수 : 정상(0), 홀수 : 서버에서 사이클 표시는 줄어든 상태

    // turn owner
    long _serverCurPlayerID = -1;
    int _autoPlayOffCalledTurn = -1;

    // camera
    bool _bIsAutoPlay = false;
    bool _isIgnoreCameraZoom = false;

    // mini battle step
    MiniBattleStep _miniBattleStep = null;

    bool _isGameStart = false;

    // pause
    bool _isPauseGame = false;
    
    Dictionary<int, int> _colorSet = new Dictionary<int, int>();
    Dictionary<int, int> _waitColorSet = new Dictionary<int, int>();

    public bool _waitPassStart = false;
    public int _lastWeeklyWinningStreaksRecord = 0;

    bool _onGamePlayDataLoading = false;
    Action _gamePlayDataLoadingCB = null;
    #endregion

    #region UI Object
    private GameObject _reconnectedInfo = null;

	private GameObject _uiRoot = null;
    private GameObject _uiPopupPanel = null;
    private GameObject _uiNonPopupPanel = null;

	// assist UI
	private UIButton _uiBtnToggleTolls = null;   

	// emoticon
	private GameObject _uiBtnEmoticon = null;
    private bool _bShowEmoticonSelect = false;
	private float _lastSendEmotioconTime = -10.0f;
    private GameStatusAlert _gameStatusAlert = null;
    
    // auto play
    private GameObject _uiBtnStopAutoPlay = null;


    // Main UI
    private GameObject[] _hudMainUI = new GameObject[4];
	GameObject _skillDeck = null;
	GameObject _drawedSkillCard = null;
	GameObject _abilityBuffAlert;
	float _current_DeferrendRun_RuningTime = 0f;
	/// <summary>
	/// Starts as PACKET_CONNECT before any deferred packet has been recorded.
	/// </summary>
	public Packet_GC.PACKET_GC _latest_DeferrendRun_GamePacket_type = Packet_GC.PACKET_GC.PACKET_CONNECT; 

    /// <summary>For the Tutorial</summary>
    public bool _tutorialReady = false;
    #endregion
    
    // block, player
    private Dictionary<long, Player> _players = new Dictionary<long, Player>();
    private Dictionary<int, Block> _blocks = new Dictionary<int, Block>();

    // Direction type
    GameObject _directionPlayerRoot = null;
    Dictionary<long, GameObject> _directionPlayerObjects = new Dictionary<long, GameObject>();

    GameObject _directionSkillcardRoot = null;
    Dictionary<long, GameObject> _directionSkillcardObjects = new Dictionary<long, GameObject>();



	/// <summary>
	/// 토스트 보이기, 기존 토스트가 있는 경우 토스트 교체
	/// </summary>
	public void ShowToast(string str, float lifeTime)
	{
		// The text and lifetime are packed into one object[] because the string overload of
		// StartCoroutine passes a single argument. Stopping by name first ends any toast still
		// running, so the new one replaces it. Unity's StopCoroutine(string) only reaches
		// coroutines started with the string overload, so both calls must keep using the name.
		object [] parameters = {
			str,
			lifeTime
		};
		StopCoroutine("CoShowToast");
		StartCoroutine("CoShowToast", parameters);
	}

	private IEnumerator CoShowToast(object[] parameters)
	{
		// The array is unpacked by position, so the order must match ShowToast: the text key first
		// and the lifetime as a boxed float second.
		string str = (string)parameters[0];
		float lifeTime = (float)parameters[1];
		// The argument is a key resolved through StringManager, not text to display as is.
		util.Find(_toastBox, "toast_pop/pivot/label", false).GetComponent<UILabel>().text =
            StringManager.Instance().GetString(str);
		_toastBox.SetActive(true);

		yield return StartCoroutine (util.WaitAnimation (util.Find (_toastBox, "toast_pop", false).GetComponent<Animation> (), "guide_tutorial_toast_in"));
		yield return new WaitForSeconds(lifeTime);
		yield return StartCoroutine (util.WaitAnimation (util.Find (_toastBox, "toast_pop", false).GetComponent<Animation> (), "guide_tutorial_toast_out"));
		// The box is hidden only when the full sequence finishes. If ShowToast stops this run
		// partway, the box stays active and the next run just overwrites its text.
		_toastBox.SetActive(false);
	}

	public void ShowBlackBox( bool b )
	{
		_uiBlackBox.SetActive( b );
	}

    public void ResetBlackBoxAlpha()
    {
		// Sets the backdrop to black at _blackBoxOriginalAlpha. Any alpha changed elsewhere is
		// discarded.
		_uiBlackBox.GetComponent<UISprite>().color = new Color( 0.0f, 0.0f, 0.0f, _blackBoxOriginalAlpha );
	}

    public void ResetBlackBoxDepth()
    {
		_uiBlackBox.GetComponent<UISprite>().depth = _blackBoxOriginalDepth;
	}

	/// <summary>
	/// For type "Block", target is parsed as an int region id and the spotlight sits at panel depth
	/// 1 with 35 added to yOffset. For any other type, target is a path under the UI root and the
	/// panel depth is 101. The spotlight gets the "SpotLight" tag so HideSpotLight can find it.
	/// </summary>
	public void ShowSpotLight(string type, string target, float width, float height, float xOffset, float yOffset, float alpha, GameObject parent)
	{
		// add component
		GameObject spotLightRoot = util.AddChild(parent, ResourceManager.Load<GameObject>("UI/Prefab/Common/SpotLight"));
		spotLightRoot.tag = "SpotLight";

		// control component 
		GUISpotLight spotLightControlle = spotLightRoot.GetComponent<GUISpotLight>();
		UIPanel spotLightPanel = spotLightRoot.GetComponent<UIPanel>();

        // _alpha is forced to 1 here, but the SetAlpha(alpha) call at the end applies the caller's
        // value afterward.
        spotLightControlle._alpha = 1f; // 튜토리얼 배경은 기본적으로 불투명으로
        spotLightControlle._isReplaySpotLight = true;
		
		GameObject targetObject = null;
		if (type == "Block")
		{
			spotLightPanel.depth = 1;
			targetObject = GetRegion(Convert.ToInt32(target));

			yOffset = yOffset + 35;
		}
		else 
		{ 
			spotLightPanel.depth = 101;
			targetObject = util.Find(GetUIRoot(), target, false).gameObject;
		}

		// The target's position goes through the camera that renders its layer into viewport space
		// (0 to 1), then is scaled to a 1280-wide virtual screen whose height keeps the device
		// aspect. Example: on 1920x1080, fixedHeight = 1280*1080/1920 = 720, so viewport (0.5,
		// 0.5) becomes (640, 360).
		Camera cam = NGUITools.FindCameraForLayer(targetObject.layer);
		var screenPos = cam.WorldToViewportPoint(targetObject.transform.position);
		float fixedHeight = 1280f * Screen.height / (float)Screen.width;
		spotLightControlle.Show(1280f * screenPos.x, fixedHeight * screenPos.y, width, height, GUISpotLight.LIGHT_TYPE.CIRCLE, targetObject, xOffset, yOffset);
		
		spotLightControlle.SetAlpha(alpha);
	}

	public void HideSpotLight()
	{
		// FindGameObjectsWithTag returns only active objects, so an inactive spotlight survives
		// this sweep.
		GameObject[] spotLight = GameObject.FindGameObjectsWithTag("SpotLight");
		
		foreach(GameObject go in spotLight)
		{
			UnityEngine.Object.Destroy(go);
		}
	}

    public void ShowTooltip(GameObject goTooltip, string msg, int fontsize, string arrowDir, float arrowPos, int boxGap, string targetName, float offsetX, float offsetY, string resizeDir, float deactiveTime, string parent, int playIdleAnim, bool tapToContinue = false)
    {
        // A thin wrapper that starts the coroutine without waiting. Callers that need to wait on
        // completion use CoShowTooltipMatch directly.
        StartCoroutine(CoShowTooltipMatch(goTooltip, msg, fontsize, arrowDir, arrowPos, boxGap, targetName, offsetX, offsetY, resizeDir, deactiveTime, parent, playIdleAnim, tapToContinue));
    }

    public IEnumerator CoShowTooltipMatch(GameObject goTooltip, string msg, int fontsize, string arrowDir, float arrowPos, int boxGap, string targetName, float offsetX, float offsetY, string resizeDir, float deactiveTime, string parent, int playIdleAnim, bool tapToContinue = false)
    {
        // With no tooltip passed in, one is built from the prefab. "POPUP" puts it under the popup
        // panel at depth 102, "SLINGSHOT" under AnchorBottom at depth 6, and anything else under
        // the UI root at depth 102. It gets its own UIPanel so that depth applies.
        if (goTooltip == null)
        {
            var go = ResourceManager.Load<GameObject>("UI/Prefab/Common/Tutorial_Tooltip");
			GameObject uiRoot = GetUIRoot();

			GameObject goParent = null;
			int depth;
			if (parent == "POPUP")
			{
				goParent = util.Find( uiRoot, "Anchor/popup_panel", false);
				depth = 102;
			}
			else if( parent == "SLINGSHOT" )
			{
				goParent = util.Find( uiRoot, "AnchorBottom", false);
				depth = 6;
			}
			else
			{
				goParent = uiRoot;
				depth = 102;
			}

			goTooltip = NGUITools.AddChild(goParent, go);
			NGUITools.SetLayer(goTooltip, goTooltip.layer);

			goTooltip.AddComponent<UIPanel>().depth = depth;	
        }

        goTooltip.SetActive(true);
        // Stopping the animation first keeps a running clip from overriding the scale and
        // positions set below.
        goTooltip.GetComponent<Animation>().Stop();
        yield return new WaitForEndOfFrame();

        SoundInfo info = new SoundInfo();
        info.soundName = "Sound/FX_Tutorial_BubbleStart";
        info.isBGM = false;
        SoundManager.instance.Play(info);

        goTooltip.transform.localScale = new Vector3(1f, 1f, 1f);
        UILabel lbTooltip = util.Find(goTooltip, "Label", false).GetComponent<UILabel>();
        UISprite spBox = util.Find(goTooltip, "box", false).GetComponent<UISprite>();
        lbTooltip.text = StringManager.Instance().GetString(msg);
        lbTooltip.fontSize = fontsize;

        // The tap hint is switched on here so its label can be measured for layout. It is switched
        // off again before the tooltip appears.
        GameObject goTap = util.Find(goTooltip, "Tap", false);
        goTap.SetActive(true);

        // Without tap-to-continue, the box is the label plus boxGap in each dimension. Example:
        // label 200x40 with gap 30 gives a 230x70 box with the label centered.
        if (!tapToContinue)
        {
            spBox.width = lbTooltip.width + boxGap;
            spBox.height = lbTooltip.height + boxGap;
            lbTooltip.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            // heightTap is the tap label's height plus twice its vertical offset. The wider of the
            // two labels sets the box width, the main label moves up by half of heightTap, and the
            // box height stacks both. Example: tap height 20 at y -10 gives heightTap 40, so a
            // 40-high label with gap 30 makes a 110-high box with the label at y 20.
            UILabel lbTapLabel = util.Find(goTap, "TapLabel", false).GetComponent<UILabel>();
            float heightTap = lbTapLabel.height + (Mathf.Abs(lbTapLabel.transform.localPosition.y)) * 2;
            if (lbTooltip.width > lbTapLabel.width)
            {
                spBox.width = (int)lbTooltip.width + boxGap;
                lbTooltip.transform.localPosition = new Vector3(0f, heightTap * 0.5f, 0f);
                goTap.transform.localPosition = new Vector3(((int)lbTooltip.width - (int)lbTapLabel.width) * 0.5f, ((int)lbTooltip.height) * -0.5f, 0f);
            }
            else
            {
                spBox.width = lbTapLabel.width + boxGap;
                lbTooltip.transform.localPosition = new Vector3(((int)lbTapLabel.width - (int)lbTooltip.width) * 0.5f, heightTap * 0.5f, 0f);
                goTap.transform.localPosition = new Vector3(0f, ((int)lbTooltip.height) * -0.5f, 0f);
            }
            spBox.height = (int)lbTooltip.height + ((int)heightTap) + boxGap;
        }

        // Only the arrow child whose name equals arrowDir stays active. An unmatched arrowDir
        // hides every child.
        for (int i = 0; i < spBox.transform.childCount; ++i)
        {
            spBox.transform.GetChild(i).gameObject.SetActive(spBox.transform.GetChild(i).name == arrowDir);
        }

        // resizeDir changes arrowPos from a distance measured from a box edge to an offset from
        // the box center. With "minus", a 230-wide box (integer half 115) and arrowPos 20 become
        // 95. With "plus", 20 becomes -95. Any other value leaves arrowPos as a center offset.
        switch (resizeDir)
        {
            case "minus":
                if (arrowDir == "top" || arrowDir == "bottom")
                {
                    arrowPos = spBox.width / 2 - arrowPos;
                }
                else if (arrowDir == "left" || arrowDir == "right")
                {
                    arrowPos = spBox.height / 2 - arrowPos;
                }
                break;
            case "plus":
                if (arrowDir == "top" || arrowDir == "bottom")
                {
                    arrowPos = arrowPos - spBox.width / 2;
                }
                else if (arrowDir == "left" || arrowDir == "right")
                {
                    arrowPos = arrowPos - spBox.height / 2;
                }
                break;
        }

        Vector3 tooltipPos = new Vector3(0f, 0f, 0f);
        // The arrow is placed 7 units inside the chosen edge. tooltipPos moves the box away from
        // that side by half the box plus 23 and by -arrowPos along the edge, which puts the arrow
        // tip on the target. Example: "top" with height 70 puts the arrow at y 28 and the box at y
        // -58.
        switch (arrowDir)
        {
            case "top":
                util.Find(spBox.gameObject, arrowDir, false).transform.localPosition = new Vector3(arrowPos, (spBox.height / 2f) - 7f, 0f);
                tooltipPos = new Vector3(-arrowPos, -((spBox.height / 2f) + 23f), 0f);
                break;
            case "bottom":
                util.Find(spBox.gameObject, arrowDir, false).transform.localPosition = new Vector3(arrowPos, -((spBox.height / 2f) - 7f), 0f);
                tooltipPos = new Vector3(-arrowPos, (spBox.height / 2f) + 23f, 0f);
                break;
            case "left":
                util.Find(spBox.gameObject, arrowDir, false).transform.localPosition = new Vector3(-((spBox.width / 2f) - 7f), arrowPos, 0f);
                tooltipPos = new Vector3((spBox.width / 2f) + 23f, -arrowPos, 0f);
                break;
            case "right":
                util.Find(spBox.gameObject, arrowDir, false).transform.localPosition = new Vector3((spBox.width / 2f) - 7f, arrowPos, 0f);
                tooltipPos = new Vector3(-((spBox.width / 2f) + 23f), -arrowPos, 0f);
                break;
        }
        tooltipPos += new Vector3(offsetX, offsetY, 0f);

		GameObject target;
		// "mychar" is matched case-insensitively and means the character of the current turn's
		// user. Any other name goes to GameObject.Find, which only finds active objects.
		if(targetName.ToLower() == "mychar")
            target = Characters[_turnControl.CurrentTurnUserId()].gameObject;
		else
			target = GameObject.Find(targetName);

		// When no parent string is given, the tooltip moves to whichever panel, popup or
		// non-popup, shares the target's layer. Its layer is reset to match so the same UI camera
		// renders it.
		if (string.IsNullOrEmpty(parent))
		{
			if (target.layer == GetUIPopupPanel().layer)
			{
				goTooltip.transform.SetParent( GetUIPopupPanel() );
				NGUITools.SetLayer(goTooltip, GetUIPopupPanel().layer);
			}
			else
			{
				goTooltip.transform.SetParent( GetUINonPopupPanel() );
				NGUITools.SetLayer(goTooltip, GetUINonPopupPanel().layer);
			}
		}

		// The target's world position is projected through its own layer's camera to the viewport,
		// then back out through the UI camera with z flattened to 0. The local offset is converted
		// by TransformVector so the tooltip's scale applies to it.
		Camera wCamera = NGUITools.FindCameraForLayer(target.layer);
		Camera uiCamera = NGUITools.FindCameraForLayer(goTooltip.layer);

		Vector3 viewPos = wCamera.WorldToViewportPoint(target.transform.position);
		Vector3 pos = uiCamera.ViewportToWorldPoint(viewPos);
		pos.z = 0;

		tooltipPos = goTooltip.transform.TransformVector( tooltipPos );
		goTooltip.transform.position = pos + tooltipPos;

        goTap.SetActive(false);

        // The "Tooltip" tag lets SetActiveWithTag reach every shown tooltip at once.
        goTooltip.tag = "Tooltip";
        goTooltip.SetActive(true);
        goTooltip.GetComponent<Animation>().Play("tutorial_tooltip_in");
        float time = goTooltip.GetComponent<Animation>().GetClip("tutorial_tooltip_in").length;

        // The idle clip starts after the length of the in clip. Its name is zero-padded, so
        // playIdleAnim 3 plays "tutorial_tooltip_idle_03". The null check covers a tooltip
        // destroyed during the delay, since a destroyed Unity object compares equal to null.
        if (playIdleAnim > 0)
        {
            GameGlobal.Instance().DelayCoroutine(time, () => 
            {
                if (goTooltip == null)
                    return;

                goTooltip.GetComponent<Animation>().Play(string.Format("tutorial_tooltip_idle_{0:00}", playIdleAnim));
            });
        }

        // Timed auto-hide only applies when a parent string was given. Tooltips placed by target
        // layer stay up until something hides them.
        if (!string.IsNullOrEmpty(parent))
        {
            GameGlobal.Instance().DelayCoroutine(deactiveTime, () => 
            {
                if (goTooltip == null)
                    return;

                goTooltip.SetActive(false);
            });
        }
    }

    public void SetActiveWithTag( string tag, bool b )
    {
        // Only active objects carry the tag in the search results, so passing true cannot bring
        // back objects that are already inactive.
        GameObject[] allGameObject = GameObject.FindGameObjectsWithTag( tag );
        foreach( var go in allGameObject )
            go.SetActive( b );
    }

    public void SlingShotLock( bool isLock )
    {
        var rollBtn = _diceControl._rollBtn.GetComponent<UISlingShotButton>();
        rollBtn.IsEnableSlingShotLock = isLock;
    }

    public void SlingShotVisible( bool visible )
    {
        var rollBtn = _diceControl._rollBtn.GetComponent<UISlingShotButton>();
        rollBtn.SetVisible( visible, true );
        // Hiding the button also forces the slingshot lock, and showing it releases that forced
        // lock. The separate lock set by SlingShotLock is left as it is.
        rollBtn.IsForceEnableSlingShotLock = !visible;
    }


	#region sub function tutorial_common


	// 튜토리얼용 코인 추가 리필
	public IEnumerator CoFillPlayMoneyForTutorial()
	{
		// Takes the first two entries GetPlayers yields, so it needs at least two players. Both
		// money labels count from 0 up to each PlayMoney over 1.0. The first runs alongside while
		// only the second is awaited, and the looping coin sound is stopped after it finishes.
		var it = GetPlayers().GetEnumerator();

		it.MoveNext();
		var pl1 = it.Current.Value;
		var gp1 = GetPlayInfo(pl1.AccountId());

		it.MoveNext();
		var pl2 = it.Current.Value;
		var gp2 = GetPlayInfo(pl2.AccountId());

		UILabel playMoneyLabel1 = util.FindChildRecursive(gp1.HUD.transform, "txt_money", true).gameObject.GetComponent<UILabel>();
		UILabel playMoneyLabel2 = util.FindChildRecursive(gp2.HUD.transform, "txt_money", true).gameObject.GetComponent<UILabel>();

		SoundManager.instance.PlayEffectLoopSound("FX_Money_Up");
		StartCoroutine(util.ChangeNumberLabel(playMoneyLabel1, 0, pl1.PlayMoney, 1.0, true, true));
		yield return StartCoroutine(util.ChangeNumberLabel(playMoneyLabel2, 0, pl2.PlayMoney, 1.0, true, true));
		SoundManager.instance.StopEffectLoopSound("FX_Money_Up");
	}

	// 하단에 뜨는 일반 Toast는 GetUINonPopupPanel 하위로, tap ignore와 일반 팝업의 중간인 Toast는 GetUIPopupPanel하위로,
	public void ShowToastForTutorial(GameObject goToast, string msg, float interval = 1.2f, bool onPopup = false)
	{
		// Changing the layer along with the parent lets the new panel's camera draw the toast.
		if (onPopup)
		{
			goToast.transform.SetParent( GetUIPopupPanel() );
			NGUITools.SetLayer(goToast, GetUIPopupPanel().layer);
		}
		else
		{
			goToast.transform.SetParent( GetUINonPopupPanel() );
			NGUITools.SetLayer(goToast, GetUINonPopupPanel().layer);
		}

		StartCoroutine(CoShowToastForTutorial(goToast, msg, interval, onPopup));
	}

	public IEnumerator CoShowToastForTutorial(GameObject goToast, string msg, float interval = 1.2f, bool onPopup = false)
	{
		// Unlike CoShowToast, this leaves goToast active after the out clip. Nothing stops an
		// earlier run on the same toast.
		if (goToast != null)
		{
            util.Find(goToast, "toast_pop/pivot/label", false).GetComponent<UILabel>().text = StringManager.Instance().GetString(msg);
			goToast.SetActive(true);

			yield return StartCoroutine (util.WaitAnimation (util.Find (goToast, "toast_pop", false).GetComponent<Animation> (), "guide_tutorial_toast_in"));
			yield return new WaitForSeconds(interval);
			yield return StartCoroutine (util.WaitAnimation (util.Find (goToast, "toast_pop", false).GetComponent<Animation> (), "guide_tutorial_toast_out"));
		}
	}

	public IEnumerator CoHideTooltip(GameObject goTooltip)
	{
		// An already hidden tooltip is skipped, so the end sound and out clip play only for a
		// visible one.
		if (goTooltip.activeSelf)
		{
			SoundInfo info = new SoundInfo();
			info.soundName = "Sound/FX_Tutorial_BubbleEnd";
			info.isBGM = false;
			SoundManager.instance.Play(info);

			yield return StartCoroutine(util.WaitAnimation(goTooltip.GetComponent<Animation>(), "tutorial_tooltip_out"));
			goTooltip.SetActive(false);
		}
	}

	// 파산 상황을 풀기 위한 화면 전용 코드
	public void CancelBankrupt()
	{
		// Looks up the local owner by accountSeq. It clears the bankruptcy flag, hides the HUD's
		// bankruptcy marker, and turns the player object and its render_object child back on so
		// the player shows again.
		var pl1 = GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
		var gp1 = GetPlayInfo(GameGlobal.Instance().OwnerInfo.accountSeq);

		pl1.Bankruptcy = false;

		util.FindChildRecursive(gp1.HUD.transform, "bankruptcy", false).gameObject.SetActive(false);
		gp1.gameObject.SetActive(true);
		util.Find(gp1.gameObject, "render_object", false).SetActive(true);	
	}

	#endregion


	public IEnumerator SupplySkillCardForTutorial(int card1, int card2, int card3, float interval)
	{
		// The three card ids go to the tutorial dump popup in the given order. The popup plays in,
		// stays for interval seconds, plays out, and is then destroyed, so a caller that yields on
		// this resumes only after it is gone.
		int[] skillcardIDs = new int[3] {card1, card2, card3};

		GameObject goSkillCard = NGUITools.AddChild(this.GetUIRoot(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_POPUP_TUTORIALCARD_DUMP"));
		goSkillCard.GetComponent<popup_tutorialcard_dump>().Show(skillcardIDs);

		yield return StartCoroutine(util.WaitAnimation(goSkillCard.GetComponent<Animation>(), "ingame_popup_tutorialcard_dump_in"));
		yield return new WaitForSeconds(interval);
		yield return StartCoroutine(util.WaitAnimation(goSkillCard.GetComponent<Animation>(), "ingame_popup_tutorialcard_dump_out"));

		UnityEngine.Object.Destroy(goSkillCard);
	}
}
