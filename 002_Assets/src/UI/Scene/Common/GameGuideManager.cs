/*
 * Runs table-driven tutorial guides from one persistent manager. Initialize turns DataManager's
 * overview, out-game step and lobby tooltip tables into per-tutorial lists of GameGuideInfo steps
 * keyed by tutorial ID, plus a finished flag per ID. DoGameGuide shows one step's event (toast,
 * tooltip, label text, input block, effect, custom UI action or server completion request) and
 * then arranges how the step finishes: at once, after a timer, on a screen tap or on an outside
 * custom call. OnFinishGameGuide chains into the next order number for AFTER_PREVIOUS and
 * AFTER_PREVIOUS_KEEP steps. Button, popup and custom callbacks advance only when the step after
 * lastTutorialID/lastOrder waits for exactly that trigger. Finished state comes from server bit
 * masks, completion packets, rollbacks and a PlayerPrefs list of pending completions, and it feeds
 * the filters that pick which guide or lobby tooltip to show when a UI is entered.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using GodLib;
using SimpleJSON;

/// <summary>
/// Created lazily by Instance on its own GameObject. Start keeps that object across scene loads, so
/// all state below lives for the whole session.
/// </summary>
public class GameGuideManager : MonoBehaviour
{
	public GameGuideManager ()
	{
	}

	// static var
	static private GameGuideManager _instance = null;

	/// <summary>
	/// Host object that Instance creates to carry the single manager component.
	/// </summary>
	static private GameObject _container = null;

    // instance var
    private List<GameObject> _lstTooltipNormal = new List<GameObject> ();

	/// <summary>
	/// Tooltips made for TOOL_TIP_TOUCH_MARK steps, kept apart from normal tooltips because a
	/// screen tap removes only these; while any are listed, IsEnableBackButton returns false.
	/// </summary>
	private List<GameObject> _lstTooltipTouchMark = new List<GameObject> ();

	/// <summary>
	/// Effect instances created by addDynamicEffect; resetGameGuideUI destroys them.
	/// </summary>
	private List<GameObject> _lstDynaimcEffect = new List<GameObject> ();

	/// <summary>
	/// Objects that already exist in the UI and were switched on by addStaticEffect;
	/// resetGameGuideUI only deactivates them because they were not created here.
	/// </summary>
	private List<GameObject> _lstStaticEffect = new List<GameObject> ();
	/// <summary>
	/// Steps of each tutorial keyed by tutorial ID, in table order. Lookups search by the order
	/// field, so the list need not be sorted. Every overview tutorial ID has a list, which may be
	/// empty when all of its rows were dropped.
	/// </summary>
	private Dictionary<int, List<GameGuideInfo>> _dicGameGuideInfo = new Dictionary<int, List<GameGuideInfo>> ();

    /// <summary>
    /// Finished flag per tutorial ID, seeded false for every overview ID by MakeGameGuideInfo.
    /// setTutorialStatus and SetFinishTutorial only touch IDs already present, while
    /// OnReceiveComplete and OnRollBackTutorial add missing ones.
    /// </summary>
    private Dictionary<int, bool> _dicFinishTutorial = new Dictionary<int, bool> ();


	/// <summary>
	/// Loaded once in Initialize and instantiated under each tooltip target by GenerateTooltip.
	/// </summary>
	private GameObject _tooltipPrefab = null;

	/// <summary>
	/// Sequence given to the client-side skill card that doCustom adds for the gacha tutorial;
	/// OnReceiveComplete removes the card with this sequence when the server sends the real one.
	/// </summary>
	const long	TEMP_SKILLCARD_SEQ = 0x7FFFFFFFFFFFFFFE;

	/// <summary>
	/// Last completion packet from an out-game tutorial; the DICE_GACHA and DICE_COMPOSE custom
	/// steps read dice dust and the free dice from it.
	/// </summary>
	private P_GC_COMPLETE_TUTORIAL	_recvPacket = null;
	
	/// <summary>
	/// Tutorial and order of the step most recently started by DoGameGuide. The touch, popup and
	/// custom callbacks look for the step at lastOrder + 1 of this tutorial; both start at 0.
	/// </summary>
	private int lastTutorialID = 0;
	
	private int lastOrder = 0;

	/// <summary>
	/// Character ID taken from a CHARACTER_LEVEL_UP or CHARACTER_UPGRADE button touch, -1 when
	/// none. It goes into the completion request and is handed to GUIcharacter by the custom steps.
	/// </summary>
	private int _freeLevelUpCharacterID = -1;

	/// <summary>
	/// True when the free enchant came from the upgrade button rather than the level-up button.
	/// </summary>
	private bool _isCharacterUpgrade = false;

	/// <summary>
	/// Dice ID and dice dust sequence parsed from a DICE_COMPOSE touch value; the next COMPLETE
	/// step sends them and then zeroes both.
	/// </summary>
	private int _freeMakeDiceID = 0;
	private long _freeMakeDiceDustSeq = 0;

    /// <summary>
    /// Product ID from a CLIENT_SKILL_GACHA_1EA touch. The triggers that reset the other free-event
    /// fields leave this one alone, so it keeps its value until the next such touch.
    /// </summary>
    private int _SkillGachaProductID = 0;

    /// <summary>
    /// Dice dust count held before the last completion packet changed it; DICE_GACHA shows only the
    /// gained amount and then zeroes this.
    /// </summary>
    private long _diceDustOldCount = 0;

	/// <summary>
	/// Returns the single manager, creating its host object on first use. If a manager exists but
	/// no tutorial IDs were loaded, it runs Initialize again, and it repeats this on each call
	/// until the overview table yields at least one ID.
	/// </summary>
	public static GameGuideManager Instance ()
	{
		// Unity's object test is used, so a destroyed manager also counts as missing and a new one
		// is built.
		if (!_instance) {
			_container = new GameObject ();
			_container.name = "GameGuideContainer";
			_instance = _container.AddComponent<GameGuideManager> ();
			_instance.Initialize ();
			MLog.Log ("GameGuideManager was created");
		} else if (_instance._dicGameGuideInfo.Count == 0) {
			MLog.Log ("GameGuideManager Is NOT Set Yet !!!!!!!!!");
			_instance.Initialize();
		}
		return _instance;
	}

	/// <summary>
	/// Loads the tooltip prefab and rebuilds both step tables. Every lookup depends on these
	/// tables, and Instance makes sure this has run.
	/// </summary>
	private void Initialize ()
	{
		_tooltipPrefab = ResourceManager.Load ("UI/Prefab/Common/Tutorial_Tooltip") as GameObject;

		MakeGameGuideInfo ();

		MakeLobbyUITooltipInfo ();
	}

	void Start ()
	{
		// Applied to a component, this also keeps its host GameObject alive across scene loads.
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// Starts the game guide. (In/Out)
	/// </summary>
	/// <returns><c>true</c>, if game guide start was succeed, <c>false</c> otherwise.</returns>
	/// <param name="tutorialID">튜토리얼 ID.</param>
	/// <param name="order">Order.</param>
	public bool StartGameGuide (int tutorialID, int order)
	{
		// 시작하기 전 튜토리얼 박스와 임시이펙트를 없애준다.
		_freeLevelUpCharacterID = -1;
		// Clears free level-up and dice data left by an earlier trigger, so a step started
		// directly never sends stale values with a later COMPLETE.
		_isCharacterUpgrade = false;
		_freeMakeDiceID = 0;
		_freeMakeDiceDustSeq = 0;

		// Removes the previous step's tooltips, effects and input block before the new step shows.
		resetGameGuideUI ();
		
		// False when the tutorial has no step with this order or when the step's event data is
		// malformed.
		return DoGameGuide (tutorialID, order);
	}

	/// <summary>
	/// Callback : Closed Popup (In/Out)
	/// </summary>
	/// <returns><c>true</c>, if close popup was succeed, <c>false</c> otherwise.</returns>
	/// <param name="popupName">팝업 이름.</param>
	public bool OnClosePopup (string popupName)
	{
		// Check Last
		if (GetGameGuideInfo (lastTutorialID, lastOrder) == null) {
			return false;
		}

		// Check Next
		GameGuideInfo info = GetGameGuideInfo (lastTutorialID, (lastOrder + 1));
		// A popup close can advance only the step right after the current one; the current step's
		// own condition is not looked at.
		if (info == null) {
			return false;
		}

		// Check condition
		if (info.condition != GAME_GUIDE_CONDITION_TYPE.ON_CLOSE_POPUP) {
			return false;
		}

		// conditionSubData[0] holds the popup name that this step waits for.
		if (info.conditionSubData [0] != popupName) {
			return false;
		}

		// 모든 조건에 만족하면 튜토리얼 시작
        _freeLevelUpCharacterID = -1;
		_isCharacterUpgrade = false;
		_freeMakeDiceID = 0;
		_freeMakeDiceDustSeq = 0;
		
		// DoGameGuide's result is ignored here; true means the trigger matched, not that the step
		// showed.
		DoGameGuide (info.tutorialID, info.order);
		return true;
	}

	/// <summary>
	/// Callbacks : Touched Button (In/Out)
	/// </summary>
	/// <returns><c>true</c>, if touch button was processed, <c>false</c> otherwise.</returns>
	/// <param name="rootName">Name of the root UI.</param>
	/// <param name="type">Event Type defined GameGuideDefine<para>(Optional)</para></param>
	/// <param name="value">Defined based on type</param>
	public bool OnTouchButton (string rootName, string btnName, string eventType = "", string value = "")
	{
		// Check Last
		if (GetGameGuideInfo (lastTutorialID, lastOrder) == null) {
			return false;
		}

		// Check Next
		GameGuideInfo info = GetGameGuideInfo (lastTutorialID, (lastOrder + 1));
		if (info == null) {
			return false;
		}

		// Check condition
		if (info.condition != GAME_GUIDE_CONDITION_TYPE.ON_TOUCH_BUTTON) {
			return false;
		}

		// Root names may carry a _LetterboxSize suffix; it is stripped so table data can name the
		// plain root.
		string replaced_rootName = rootName.Replace ("_LetterboxSize", string.Empty);

		// conditionSubData is [root name, button name, handled flag]; this line reads the first
		// two entries and the flag is read after the step starts.
		if (info.conditionSubData [0] != replaced_rootName || info.conditionSubData [1] != btnName) {
			return false;
		}

		// 모든 조건에 만족하면 튜토리얼 시작
        _freeLevelUpCharacterID = -1;
		_isCharacterUpgrade = false;
		_freeMakeDiceID = 0;
		_freeMakeDiceDustSeq = 0;

		// value depends on eventType: a character ID for the two character events,
		// "diceID,dustSeq" for DICE_COMPOSE (for example "12,345" gives ID 12 and sequence 345),
		// and a product ID for the skill gacha. int.Parse and long.Parse throw on any other text.
		if (eventType == "CHARACTER_LEVEL_UP") {	// 무료 레벨업 처리
			_freeLevelUpCharacterID = int.Parse (value);
			_isCharacterUpgrade = false;
		} if (eventType == "CHARACTER_UPGRADE") {	// 무료 레벨업 처리
			_freeLevelUpCharacterID = int.Parse (value);
			_isCharacterUpgrade = true;
		} else if (eventType == "DICE_COMPOSE") {	// 무료 주사위 제작
			string[] arr = value.Split (',');
			_freeMakeDiceID = int.Parse (arr [0]);
			_freeMakeDiceDustSeq = long.Parse (arr [1]);
        }
		else if (eventType == "CLIENT_SKILL_GACHA_1EA") 
		{
			_SkillGachaProductID = int.Parse(value);
        }

		// Runs only after the free-event data is stored, so a COMPLETE step started here sends it.
		DoGameGuide (info.tutorialID, info.order);

		// The third condition entry, when exactly "true", tells the caller that the guide handled
		// the touch.
		if (info.conditionSubData [2] == "true") {
			return true;
		}
		else
			return false;
	}

    /// <summary>
    /// Customs the condition.
    /// </summary>
    /// <param name="args">Arguments.</param>
    public void OnCustomCondition(List<string> args)
    {
        // Check Last
        if (GetGameGuideInfo(lastTutorialID, lastOrder) == null)
        {
            return;
        }

        // Check Next
        GameGuideInfo info = GetGameGuideInfo(lastTutorialID, (lastOrder + 1));
        if (info == null)
        {
            return;
        }

        // Check condition
        if (info.condition != GAME_GUIDE_CONDITION_TYPE.ON_CUSTOM)
        {
            return;
        }

        // Each condition entry must equal the argument at the same position, and extra arguments
        // are ignored. For example, entries ["A","B"] match args ["A","B","C"] but not ["A"] or
        // ["B","A"].
        if (args.Count < info.conditionSubData.Count)
        {
            return;
        }

        for (int i = 0; i < info.conditionSubData.Count; ++i)
        {
            if (args[i] != info.conditionSubData[i])
            {
                return;
            }
        }

		// Unlike the touch and popup callbacks, this leaves the free-event fields as they are.
		DoGameGuide(info.tutorialID, info.order);
    }

    /// <summary>
    /// Callbacks - FinishType Custom (Out Game)
    /// </summary>
    public void OnFinishTypeCustom()
    {
		// Finishes the current step rather than the next, and only when its finish type is CUSTOM;
		// OnReceiveComplete reaches this for COMPLETE steps.
		GameGuideInfo info = GetGameGuideInfo (lastTutorialID, lastOrder);
		if (info == null || info.finishType != GAME_GUIDE_FINISH_TYPE.CUSTOM) {
			return;
		}

		OnFinishGameGuide (lastTutorialID, lastOrder);
	}

	/// <summary>
	/// Shows one step and arms its finish. The step is recorded as current before anything else, so
	/// callbacks and timers refer to it even if its event then fails. A handler that finds bad data
	/// returns false before the finish section, and the step then gets no finish trigger. Tooltip
	/// failures are only logged, and event type NONE goes straight to the finish section.
	/// </summary>
	private bool DoGameGuide (int tutorialID, int order)
	{
		GameGuideInfo info = GetGameGuideInfo (tutorialID, order);
		if (info == null) {
			return false;
		}

		lastTutorialID = tutorialID;
		lastOrder = order;

		// 결과 처리
		if (info.eventType == GAME_GUIDE_EVENT_TYPE.TOAST_ALERT) {
            // Toast time defaults to 2 seconds. eventSubData2[0] overrides it when present, and if
            // that entry fails to parse TryParse leaves 0.
            float toast_delay = 2f;
            if (info.eventSubData2.Count >= 1)
            {
                float.TryParse(info.eventSubData2[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out toast_delay);
            }

			// eventSubData1 is [string key, format args...]. With one entry the localized text
			// shows as is; with more entries the rest fill {0}, {1} and so on. For example
			// ["KEY","3"] with text "Get {0} cards" gives "Get 3 cards".
			if (info.eventSubData1.Count == 1) {
				
				string toastMsg = StringManager.Instance ().GetString (info.eventSubData1 [0]);

				showToast (toastMsg, toast_delay);

			} else if (info.eventSubData1.Count > 1) {

				string[] arrParam = new string[info.eventSubData1.Count - 1];

				for (int i = 1; i < info.eventSubData1.Count; i++)
					arrParam [i - 1] = info.eventSubData1 [i];
				
				string toastMsg = String.Format (StringManager.Instance ().GetString (info.eventSubData1 [0]), arrParam);
				
				showToast (toastMsg, toast_delay);

			} else {
				MLog.LogError ("GameGuideManager DoGameGuide - TOAST_ALERT eventSubData is null !! (" + tutorialID + ")");
				return false;
			}
		}

		// The dice focus runs even when the tooltip could not be made.
		if (info.eventType == GAME_GUIDE_EVENT_TYPE.TOOL_TIP_NORMAL) {
			GenerateTooltip(info.eventSubData1, info.eventSubData2, tutorialID, false, 0f);

			MoveDiceItemPos(info);
		}

		if (info.eventType == GAME_GUIDE_EVENT_TYPE.TOOL_TIP_TOUCH_MARK) {
			// finishSubData[0] becomes the tooltip's touch delay only for finish types other than
			// IMMEDIATELY, IMM_TOUCH_SCREEN and CUSTOM; of the types the table parser sets, these
			// are TIME_END and WAIT_TOUCH_SCREEN. Any other case uses 0.
			float delayed_touch = 0f;

			if (info.finishType != GAME_GUIDE_FINISH_TYPE.IMMEDIATELY 
				&& info.finishType != GAME_GUIDE_FINISH_TYPE.IMM_TOUCH_SCREEN
				&& info.finishType != GAME_GUIDE_FINISH_TYPE.CUSTOM
				&& info.finishSubData.Count > 0)
			{
				float.TryParse (info.finishSubData [0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out delayed_touch);
			}
			
			GenerateTooltip (info.eventSubData1, info.eventSubData2, tutorialID, true, delayed_touch);

			MoveDiceItemPos (info);
		}

		// eventSubData1 is [root, label path, string key, format args...]; the localized,
		// formatted text replaces the label's text.
		if (info.eventType == GAME_GUIDE_EVENT_TYPE.SET_UI_LABEL) {
			if (info.eventSubData1.Count == 3) {
				string sAppendedMsg = StringManager.Instance ().GetString (info.eventSubData1 [2]);

				setUILabel (info.eventSubData1 [0], info.eventSubData1 [1], sAppendedMsg);
			} else if (info.eventSubData1.Count > 3) {
				string[] arrParam = new string[info.eventSubData1.Count - 3];
				for (int i = 3; i < info.eventSubData1.Count; i++)
						arrParam [i - 3] = info.eventSubData1 [i];

				string sAppendedMsg = String.Format (StringManager.Instance ().GetString (info.eventSubData1 [2])
				                                     , arrParam);

				setUILabel (info.eventSubData1 [0], info.eventSubData1 [1], sAppendedMsg);
			}

			// Checked after the two branches above, which both need at least three entries, so a
			// short list reaches this error and nothing else.
			if (info.eventSubData1.Count < 3) {
				MLog.LogError ("GameGuideManager DoGameGuide - SET_UI_LABEL eventSubData is less than 3 !! (" + tutorialID + ")");
				return false;
			}
		}
		
		// The blocker stays until OnFinishGameGuide finishes this step or resetGameGuideUI runs.
		if (info.eventType == GAME_GUIDE_EVENT_TYPE.BLOCK_INPUT) {
			setBlockInput (true);
		}
		
		// With eventSubData2 present, [root, parent path] plus eventSubData2[0] name a prefab to
		// instantiate. Without it, the path names an existing object to switch on.
		if (info.eventType == GAME_GUIDE_EVENT_TYPE.SHOW_EFFECT) {
			if (info.eventSubData1.Count >= 2 && info.eventSubData2.Count >= 1) {
				addDynamicEffect (info.eventSubData1 [0], 
					info.eventSubData1 [1], info.eventSubData2 [0]);
			} else if (info.eventSubData1.Count >= 2) {
				addStaticEffect (info.eventSubData1 [0], info.eventSubData1 [1]);
			} else {
				var sub1count = info.eventSubData1.Count;
				var sub2count = info.eventSubData2.Count;
				var message = string.Format (
					"GameGuideManager DoGameGuide - SHOW_EFFECT eventSubData countError !! ({0}) - {1} , {2}",
					tutorialID,
					sub1count,
					sub2count
				);
				MLog.LogError (message);

				return false;
			}
		}

		if (info.eventType == GAME_GUIDE_EVENT_TYPE.CUSTOM) {
			if (info.eventSubData1.Count < 1) {
				MLog.LogError ("GameGuideManager DoGameGuide - CUSTOM eventSubData1 is less than 1 !! (" + tutorialID + ")");
				return false;
			}

            // A failed custom action skips the finish setup below.
            if(doCustom(info) == false)
                return false;
        }

		// COMPLETE asks the server to mark the tutorial done. The dice fields are captured and
		// zeroed now so no later step resends them, while the character fields stay until the
		// chain ends. Any pending SendComplete is stopped first, so only the latest request goes
		// out.
		if (info.eventType == GAME_GUIDE_EVENT_TYPE.COMPLETE) {
			int		freeMakeDiceID = _freeMakeDiceID;
			long	freeMakeDiceDustSeq = _freeMakeDiceDustSeq;

			_freeMakeDiceID = 0;
			_freeMakeDiceDustSeq = 0;

			StopCoroutine ("SendComplete");
			// Boxed in this order because SendComplete unpacks by index and casts each slot to
			// int, int, int, long and bool.
			object[] parameters = new object[5] {
				tutorialID,
				_freeLevelUpCharacterID,
				freeMakeDiceID,
				freeMakeDiceDustSeq,
				_isCharacterUpgrade
			};
			StartCoroutine ("SendComplete", parameters);
		}

		// The table parser gives COMPLETE steps the finish type CUSTOM, so they continue only when
		// OnReceiveComplete calls OnFinishTypeCustom.
		if (info.finishType == GAME_GUIDE_FINISH_TYPE.IMMEDIATELY) {
			OnFinishGameGuide (tutorialID, order);
		} else if (info.finishType == GAME_GUIDE_FINISH_TYPE.TIME_END) {
			// Only one timer runs at a time: a newer TIME_END step cancels the finish of an older
			// one.
			StopCoroutine ("OnTimeOutGameGuide");
			
			float delay = 0f;
			// finishSubData[0] holds seconds and must parse. The invariant culture makes "1.5"
			// mean one and a half seconds whatever the device locale is.
			if (!float.TryParse (info.finishSubData [0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out delay)) {
				MLog.LogError ("GameGuideManager DoGameGuide - finish_type time is not FLOAT TYPE !! (" + tutorialID + ")");
				return false;
			}
			object[] args = new object[3] {delay, tutorialID, order};
			StartCoroutine ("OnTimeOutGameGuide", args);
		} else if (info.finishType == GAME_GUIDE_FINISH_TYPE.IMM_TOUCH_SCREEN) {
			// The touch screen finishes this step on the first tap.
			setTouchScreen (true, tutorialID, order);
		} else if (info.finishType == GAME_GUIDE_FINISH_TYPE.WAIT_TOUCH_SCREEN) {
			float touch_delay = 0f;
			if (!float.TryParse (info.finishSubData [0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out touch_delay)) {
				MLog.LogError ("GameGuideManager DoGameGuide - finish_type time is not FLOAT TYPE !! (" + tutorialID + ")");
				return false;
			}
			// Here the tap only counts once touch_delay seconds have passed.
			setTouchScreen (true, tutorialID, order, touch_delay);
		} else if (info.finishType == GAME_GUIDE_FINISH_TYPE.CUSTOM) {
			//custom
		}
		
		return true;
	}

	/// <summary>
	/// 기존 다이스 위치 변경 (튜토리얼 완료시 자동으로 이전 위치로 복귀) 
	/// </summary>
	/// <param name="info"></param>
	private void MoveDiceItemPos (GameGuideInfo info)
	{
		// Looks in the target path eventSubData1[1] for a segment "DICE_ITEM_<number>", for
		// example "List/DICE_ITEM_2", and asks the current GUIdice root to focus that item. Only
		// the first qualifying segment is used, and nothing happens when none qualifies.
		string[] objPath = info.eventSubData1 [1].Split ('/');
		foreach (string path in objPath) {
			if (path.IndexOf ("DICE_ITEM_") != 0)
				continue;

			string substr = path.Replace ("DICE_ITEM_", string.Empty);

			int itemCnt = -1;
			if (!int.TryParse (substr, out itemCnt))
				continue;

			var guiDice = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIdice> ();
			// The current root may not be the dice screen; then nothing is focused.
			if (guiDice)
				guiDice.SetFocusing (path);

			break;
		}
	}


	/// <summary>
	/// Builds one tooltip under a UI object and tracks it for removal. eventSubData1 is [root,
	/// target path, two numbers, tooltip table ID], and eventSubData2 is [string key, format
	/// args...]. Arrow, gap, font and clipping values come from the tooltip table row whose id
	/// matches entry 4. Returns false after logging when any part is missing, and nothing is
	/// created then.
	/// </summary>
	private bool GenerateTooltip (List<string> eventSubData1, List<string> eventSubData2, int tutorialID, bool bTouchMark, float delayedTouch)
	{
		if (eventSubData1.Count < 5) {
			MLog.Log ("GameGuideManager DoGameGuide - TOOL_TIP_NORMAL eventSubData is less than 5 !! (" + tutorialID + ")");
			return false;
		}

		var targetRootUI = GetTargetUIRoot (eventSubData1 [0]);
		if (targetRootUI == null) {
			string errorMsg = "[" + eventSubData1 [0] + "," + eventSubData1 [1] + "]";
			MLog.Log ("GameGuideManager DoGameGuide - TOOL_TIP_NORMAL root is null !! (" + tutorialID + ")" + errorMsg);
			return false;
		}

		var obj = util.Find (targetRootUI, eventSubData1 [1]);
		if (obj == null) {
			MLog.Log ("GameGuideManager DoGameGuide - TOOL_TIP_NORMAL parent is null !! (" + tutorialID + ")");
			return false;
		}

		// 문자열 확인
		string tooltipMsg = string.Empty;
		if (eventSubData2.Count == 1) {
			tooltipMsg = StringManager.Instance ().GetString (eventSubData2 [0]);
		} else if (eventSubData2.Count > 1) {
			string[] arrParam = new string[eventSubData2.Count - 1];
			
			for (int i = 1; i < eventSubData2.Count; i++)
				arrParam [i - 1] = eventSubData2 [i];
			
			tooltipMsg = String.Format (StringManager.Instance ().GetString (eventSubData2 [0]), arrParam);
		} else {
			MLog.Log ("GameGuideManager DoGameGuide - TOOL_TIP_NORMAL eventSubData2 is null !! ( " + tutorialID + " )");
			return false;
		}
		
		// TABLE ID 확인
		GAME_GUIDE_TOOLTIP_INFO goinfo = null;
		// Linear search in which the first row with the ID wins. int.Parse runs on every pass and
		// throws if entry 4 is not an integer.
		foreach (GAME_GUIDE_TOOLTIP_INFO info in DataManager.instance._lstGameGuideTooltipInfo) {
			if (info.id == int.Parse (eventSubData1 [4])) {
				goinfo = info;
				break;
			}
		}

		if (goinfo == null) {
			MLog.Log ("GameGuideManager DoGameGuide - TOOL_TIP_NORMAL no freeset !! (" + tutorialID + " / " + eventSubData1 [4] + " )");
			return false;
		}
		
		// 툴팁 생성
		GameObject tooltip = ResourceManager.Instantiate (_tooltipPrefab, obj.transform, obj.layer);
		var tutorialtooltip = tooltip.AddComponent<GameGuideLobbyTooltip> ();
		// Entries 2 and 3 are parsed with the invariant culture, so "-12.5" reads the same on any
		// locale; float.Parse throws on other text.
		tutorialtooltip.Initialize (tooltipMsg, goinfo.arrowDirection, goinfo.arrowPosition
		                            , goinfo.gap, float.Parse (eventSubData1 [2], CultureInfo.InvariantCulture), float.Parse (eventSubData1 [3], CultureInfo.InvariantCulture)
		                            , goinfo.fontSize, goinfo.needClipping, goinfo.resizeDirection, goinfo.playIdleMode
		                            , bTouchMark, delayedTouch);

		// Touch-mark tooltips are listed apart because OnClick_TouchScreen removes only those.
		if (bTouchMark)
			this._lstTooltipTouchMark.Add (tooltip);
		else
			this._lstTooltipNormal.Add (tooltip);
		
		MLog.Log ("Finish Making GameTutorial Tooltip");

		return true;
	}

	/// <summary>
	/// Started by name with a boxed [delay, tutorialID, order] array; the casts need exactly float,
	/// int, int.
	/// </summary>
	private IEnumerator OnTimeOutGameGuide (object[] parameters)
	{
		float delay = (float)parameters [0];
		int tutorialID = (int)parameters [1];
		int order = (int)parameters [2];

		yield return new WaitForSeconds (delay);

		// Finishes the step it was armed for even if other steps ran since, unless a later
		// TIME_END step stopped this coroutine.
		OnFinishGameGuide (tutorialID, order);
	}

	/// <summary>
	/// Ends a step and decides whether the chain goes on. It lifts this step's input block and then
	/// looks up order + 1. A next step starts at once only for AFTER_PREVIOUS, which first clears
	/// the UI, or AFTER_PREVIOUS_KEEP, which keeps tooltips and effects up. Any other condition
	/// waits for its callback.
	/// </summary>
	private void OnFinishGameGuide (int tutorialID, int order)
	{
		//모든 UI타입 초기화
		GameGuideInfo thisInfo = GetGameGuideInfo (tutorialID, order);
		if (thisInfo != null) {
			if (thisInfo.eventType == GAME_GUIDE_EVENT_TYPE.BLOCK_INPUT)
				setBlockInput (false);
		}

		// 다음 튜토리얼 확인 (다음 또는 다음 유지)
		int nextOrder = order + 1;
		GameGuideInfo nextInfo = GetGameGuideInfo (tutorialID, nextOrder);
		if (nextInfo == null) {
			// Chain ends here and the character fields clear; lastTutorialID and lastOrder keep
			// pointing at this last step.
			_freeLevelUpCharacterID = -1;
			_isCharacterUpgrade = false;
			return;
		}

		// 다음 튜토리얼 실행
		if (nextInfo.condition == GAME_GUIDE_CONDITION_TYPE.AFTER_PREVIOUS) {
			resetGameGuideUI ();
			DoGameGuide (tutorialID, nextOrder);
		} else if (nextInfo.condition == GAME_GUIDE_CONDITION_TYPE.AFTER_PREVIOUS_KEEP) {
			DoGameGuide (tutorialID, nextOrder);
		}
	}
	
	/// <summary>
	/// Returns the first step of the tutorial whose order matches, or null for an unknown tutorial
	/// or order.
	/// </summary>
	private GameGuideInfo GetGameGuideInfo (int tutorialID, int order)
	{
		if (!_dicGameGuideInfo.ContainsKey (tutorialID)) {
			return null;
		}

		List<GameGuideInfo> list = _dicGameGuideInfo [tutorialID];
		foreach (GameGuideInfo info in list) {
			if (order == info.order)
				return info;
		}

		return null;
	}

	/// <summary>
	/// Applies the server's bit masks: bit i of a type's state marks the tutorial at overview index
	/// i of that type as finished. For example, state 5 (binary 101) finishes indexes 0 and 2 and
	/// clears index 1. Every known index up to the type's highest is overwritten, and IDs missing
	/// from _dicFinishTutorial are skipped.
	/// </summary>
	public void setTutorialStatus (USER_TUTORIAL_INFO info)
	{
        // type1, type2 and type3 states map to the in-game, out-game and match tutorials, in that
        // order.
        Dictionary<GAME_GUIDE_TYPE, long> dicType = new Dictionary<GAME_GUIDE_TYPE, long>();
        dicType.Add(GAME_GUIDE_TYPE.INGAME_TUTORIAL, info.type1_state);
        dicType.Add(GAME_GUIDE_TYPE.OUTGAME_TUTORIAL, info.type2_state);
        dicType.Add(GAME_GUIDE_TYPE.MATCH_TUTORIAL, info.type3_state);

        foreach (var keypair in dicType) {
            GAME_GUIDE_TYPE type = keypair.Key;
            long state = keypair.Value;

            int maxIndex = getMaxIndex(type);
            for (int i = 0; i <= maxIndex; i++) {
                int tutorialID = getTutorialID(type, i);
                // Indexes with no overview row get -1 from getTutorialID and are skipped.
                if (0 >= tutorialID)
                    continue;
                if (!_dicFinishTutorial.ContainsKey(tutorialID))
                    continue;

                // Mask of bit i; for example i = 3 gives 8.
                long checker = (long)Math.Pow(2, i);
                bool bResult = ((state & checker) > 0) ? true : false;

                _dicFinishTutorial[tutorialID] = bResult;
            }
        }
	}

	/// <summary>
	/// Highest overview index of the given type, or -1 when the type has no rows, which makes
	/// setTutorialStatus's loop run zero times.
	/// </summary>
	private int getMaxIndex (GAME_GUIDE_TYPE type)
	{
		int maxIndex = -1;

		foreach (GAME_GUIDE_OVERVIEW_INFO info in DataManager.instance._lstGameGuideOverviewInfo) {
			if (info.type != (int)type) {
				continue;
			} else {
				if (maxIndex > info.index)
					continue;

				maxIndex = info.index;
			}
		}

		return maxIndex;
	}

	/// <summary>
	/// The first overview row matching both type and index gives the tutorial ID; -1 when none
	/// matches.
	/// </summary>
	public int getTutorialID (GAME_GUIDE_TYPE type, int index)
	{
		int type2 = (int)type;
		foreach (GAME_GUIDE_OVERVIEW_INFO info in DataManager.instance._lstGameGuideOverviewInfo) {
			if (info.type == type2 && info.index == index)
				return info.tutorial_ID;
		}

		return -1;
	}

	/// <summary>
	/// A tutorial counts as finished if the stored pending list names it or its flag is true;
	/// unknown IDs count as unfinished. The PlayerPrefs check parses the whole stored list on every
	/// call.
	/// </summary>
	public bool IsFinishedTutorial (int tutorial_ID)
	{
        if (IsFinishedTutorialByPlayerPrefs (tutorial_ID))
			return true;

		if (_dicFinishTutorial.ContainsKey (tutorial_ID))
			return _dicFinishTutorial [tutorial_ID];
		else
			return false;
	}

	/// <summary>
	/// Changes only IDs already in the flag table; other IDs are ignored.
	/// </summary>
	public void SetFinishTutorial (int tutorial_ID, bool value)
	{
		if (!_dicFinishTutorial.ContainsKey (tutorial_ID))
			return;

		_dicFinishTutorial [tutorial_ID] = value;
	}

	/// <summary>
	/// Picks the out-game step to start when the UI named sUIName is entered. Candidates are
	/// ENTER_SCENE steps naming that UI whose tutorial is unfinished and out-game, and whose level,
	/// previous tutorial and limitation checks pass. Writes the choice to the ref parameters and
	/// returns true; otherwise it leaves them untouched and returns false.
	/// </summary>
	public bool FindEnterUIGameGuide (string sUIName, ref int tutorialID, ref int order)	
	{
		if (GameGlobal.Instance ()._dbgIgnoreTutorial) {
			return false;
		}

		int selectedID = -1;
		int selectedOrder = -1;
		int selectedPriority = -1;

		foreach (KeyValuePair<int, List<GameGuideInfo>> keypair in _dicGameGuideInfo) {
			if (keypair.Value.Count == 0)
				continue;

			if (IsFinishedTutorial (keypair.Key))
				continue;

			// The type is read from the first step; every step of a tutorial gets the same type
			// from the overview row.
			if (keypair.Value [0].type != GAME_GUIDE_TYPE.OUTGAME_TUTORIAL)
				continue;

			for (int i = 0; i < keypair.Value.Count; ++i) {

				GameGuideInfo info = keypair.Value [i];

				// Each step is filtered on its own, so within one tutorial only the steps that
				// pass compete.
				if (info.userLevel > GameGlobal.Instance ().GetMyLevel ())
					continue;

				if (keypair.Value [i].prevTutorialID > 0) {
					if (!IsFinishedTutorial (keypair.Value [i].prevTutorialID)) {
						continue;
					}
				}

				if (!CheckLimitation (info.limitation))
					continue;

				if (info.condition != GAME_GUIDE_CONDITION_TYPE.ENTER_SCENE)
					continue;

				if (info.conditionSubData.Count == 0 || info.conditionSubData [0] != sUIName)
					continue;

				// 우선 순위 비교
				int lobbyPriority = GetLobbyPriority (info.tutorialID);
				if (lobbyPriority > 0) {
					if (selectedPriority > 0 && lobbyPriority >= selectedPriority)
						continue;
				} else {
					if (selectedPriority > 0)
						continue;
				}

				// 우선 순위 같은 경우 튜토리얼 아이디 확인
				if (tutorialID == info.tutorialID && selectedOrder > 0) {
					if (info.order > selectedOrder)
						continue;
				}

				selectedID = info.tutorialID;
				selectedOrder = info.order;
				selectedPriority = lobbyPriority;
			}
		}

		if (selectedID > -1 && selectedOrder > -1) {
			tutorialID = selectedID;
			order = selectedOrder;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Priority of the first lobby tooltip row for the tutorial, or -1 when it has none.
	/// </summary>
	private int GetLobbyPriority (int tutorialID)
	{
		foreach (LobbyUITooltipInfo info in _lstLobbyUITooltipInfo) {
			if (info == null || info.tutorialID != tutorialID)
				continue;

			return info.priority;
		}

		return -1;
	}

	/// <summary>
	/// Tests a limitation map against the player's state. The first key that matches a case decides
	/// the result by itself; keys without a case are skipped. An empty map, or one with only
	/// unknown keys, returns defaultValue. Values go through int.Parse, which throws on
	/// non-numbers.
	/// </summary>
	private bool CheckLimitation (Dictionary<string, string> args, bool defaultValue = true)
	{
		foreach (KeyValuePair<string, string> keypair in args) {
			switch (keypair.Key) {
			// _max keys fail when the count is above the value and _min keys fail when it is
			// below; for example skillcard_count_max 5 with 6 cards fails.
			case "skillcard_count_max":
			{
				int nowCount = GameGlobal.Instance ().Inventory._skillCardList.Count;
				int value = int.Parse (keypair.Value);
				if (nowCount > value)
					return false;

				return true;
			}
			case "skillcard_count_min":
				{
					int nowCount = GameGlobal.Instance ().Inventory._skillCardList.Count;
					int value = int.Parse (keypair.Value);
					if (nowCount < value)
						return false;

					return true;
				}
			case "dice_count_max":
				{
					int nowCount = GameGlobal.Instance ().Inventory._diceList.Count;
					int value = int.Parse (keypair.Value);
					if (nowCount > value)
						return false;

					return true;
				}
			case "dice_count_min":
				{
					int nowCount = GameGlobal.Instance ().Inventory._diceList.Count;
					int value = int.Parse (keypair.Value);
					if (nowCount < value)
						return false;

					return true;
				}
			// class_min and class_max fail when either the player's class or the value lies
			// outside the range strictly between CLASS_NONE and CLASS_COUNT.
			case "class_min":
				{
					Define.CLASS_TYPE nowClassType = GameGlobal.Instance ().GetCurClassType ();
					int value = int.Parse (keypair.Value);

					if (nowClassType <= Define.CLASS_TYPE.CLASS_NONE || nowClassType >= Define.CLASS_TYPE.CLASS_COUNT)
						return false;
					if (value <= (int)Define.CLASS_TYPE.CLASS_NONE || value >= (int)Define.CLASS_TYPE.CLASS_COUNT)
						return false;

					if (nowClassType < (Define.CLASS_TYPE)value)
						return false;

					return true;
				}
			case "class_max":
				{
					Define.CLASS_TYPE nowClassType = GameGlobal.Instance ().GetCurClassType ();
					int value = int.Parse (keypair.Value);
					
					if (nowClassType <= Define.CLASS_TYPE.CLASS_NONE || nowClassType >= Define.CLASS_TYPE.CLASS_COUNT)
						return false;
					if (value <= (int)Define.CLASS_TYPE.CLASS_NONE || value >= (int)Define.CLASS_TYPE.CLASS_COUNT)
						return false;
					
					if (nowClassType > (Define.CLASS_TYPE)value)
						return false;

					return true;
				}
			// Passes when any skill card ID is held at least n times. For example, n = 2 with
			// counts {101:1, 102:3} passes because of 102.
			case "skillcard_duplication_min":
				{
					int nDuplication = int.Parse (keypair.Value);
					
					Dictionary<int, int> sMap = GetMySkillcardCountDic ();
					foreach (int count in sMap.Values) {
						if (count >= nDuplication) {
							return true;
						}
					}

					return false;
				}
			// Passes when some card held two or more times is held at most n times; a value of 1
			// or less always fails. For example, n = 3 with counts {101:1, 102:4} fails, since 101
			// is skipped and 4 is above 3.
			case "skillcard_duplication_max":
				{
					int nDuplication = int.Parse (keypair.Value);

					if (nDuplication <= 1)
						return false;

					Dictionary<int, int> sMap = GetMySkillcardCountDic ();
					foreach (int count in sMap.Values) {
						if (count == 1)
							continue;
						if (count <= nDuplication) {
							return true;
						}
					}
					
					return false;
				}
			// Passes when the map's level limit is at or below the player's level; an unknown map
			// ID fails.
			case "enable_enter_map":
				{
					int mapId = int.Parse (keypair.Value);

					MAP_LOGIC_INFO mapInfo = DataManager.instance.GetMapLogicInfo (mapId);
					int myLevel = GameGlobal.Instance ().GetMyLevel ();

					if (mapInfo != null && mapInfo.limitLevel <= myLevel) {
						return true;
					}

					return false;
				}
			// The value must be "enable". Passes as soon as one owned character's enchant value
			// equals the limit for its grade; characters below the limit are skipped.
			case "character_upgrade":
				{
					if (keypair.Value != "enable")
						return false;

					foreach (KeyValuePair<int, ITEM_CHARACTER> item_pair in DataManager.instance._itemCharacterMap) {
						var char_info = item_pair.Value;

						var my_char = GameGlobal.Instance ().Inventory.GetCharacter (char_info.itemInfoID);
						if (my_char == null)
							continue;

						int myCharGrade = (int)my_char.grade;
						int myCharEnchant = (int)my_char.enchant_value;
						int myCharLimit = DataManager.instance._charEnchantInfoList [myCharGrade].limitLevel;

						// A character at the limit whose grade has no _charUpgrade entry is
						// skipped, so only grades with an upgrade entry can satisfy this check.
						if (!DataManager.instance._charUpgrade.ContainsKey (myCharGrade) && myCharEnchant == myCharLimit)
							continue;

						if (myCharEnchant < myCharLimit)
							continue;

						if (myCharEnchant == myCharLimit)
							return true;
					}

					return false;
				}
			}
		}

		return defaultValue;
	}

	/// <summary>
	/// Counts held skill cards per skill item ID, skipping null cards and cards with a non-positive
	/// sequence or ID. For example, cards with IDs 101, 101 and 102 give {101: 2, 102: 1}.
	/// </summary>
	private Dictionary<int, int> GetMySkillcardCountDic ()
	{
		Dictionary<int, int> dic = new Dictionary<int, int> ();
		
		for (int i = 0; i < GameGlobal.Instance ().Inventory._skillCardList.Count; ++i) {
			SkillCard card = GameGlobal.Instance ().Inventory._skillCardList [i];
			
			if (card == null || card.seq <= 0 || card.iteminfo_skill_ID <= 0)
				continue;
			
			if (dic.ContainsKey (card.iteminfo_skill_ID))
				dic [card.iteminfo_skill_ID]++;
			else
				dic.Add (card.iteminfo_skill_ID, 1);
		}

		return dic;
	}
	
	/// <summary>
	/// Rebuilds both dictionaries from DataManager. Every overview row gets an empty step list and
	/// an unfinished flag, so all finished flags return to false here. Each out-game row becomes a
	/// GameGuideInfo with its JSON columns decoded. A row is logged and dropped when its condition
	/// or event type is unknown, or when its tutorial is missing from the overview or has a type
	/// other than 1 to 3.
	/// </summary>
	private void MakeGameGuideInfo ()
	{
		// 딕셔너리 초기화
		foreach (KeyValuePair<int, List<GameGuideInfo>> keypair in _dicGameGuideInfo) {
			keypair.Value.Clear ();
		}
		
		_dicGameGuideInfo.Clear ();
		_dicFinishTutorial.Clear();
		
		foreach (GAME_GUIDE_OVERVIEW_INFO info in DataManager.instance._lstGameGuideOverviewInfo) {
			var list = new List<GameGuideInfo>();
			// Dictionary.Add throws if the overview lists the same tutorial ID twice.
			_dicGameGuideInfo.Add (info.tutorial_ID, list);
			_dicFinishTutorial.Add(info.tutorial_ID, false);
		}

		for (int i = 0; i < DataManager.instance._lstGameGuideOutgameInfo.Count; ++i) {
			GameGuideInfo tutorialInfo = new GameGuideInfo ();
			tutorialInfo.tutorialID = DataManager.instance._lstGameGuideOutgameInfo [i].tutorial_ID;
			tutorialInfo.prevTutorialID = DataManager.instance._lstGameGuideOutgameInfo [i].prev_tuto_ID;
			tutorialInfo.order = DataManager.instance._lstGameGuideOutgameInfo [i].order;
			tutorialInfo.userLevel = DataManager.instance._lstGameGuideOutgameInfo [i].user_level;
			// The limitation column is a JSON object with one key/value pair, such as
			// {"key":"dice_count_min","value":"3"}; only that single pair is stored.
			if (DataManager.instance._lstGameGuideOutgameInfo [i].limitation.Length > 0) {
				var jsonNode = JSONNode.Parse (DataManager.instance._lstGameGuideOutgameInfo [i].limitation);
				string key = (string)jsonNode ["key"];
				string value = (string)jsonNode ["value"];

				if (tutorialInfo.limitation.ContainsKey (key)) {
					tutorialInfo.limitation [key] = value;
				} else {
					tutorialInfo.limitation.Add (key, value);
				}
			}
			
			if (DataManager.instance._lstGameGuideOutgameInfo [i].forcedCompleteCondition.Length > 0) {
				var jsonNode = JSONNode.Parse (DataManager.instance._lstGameGuideOutgameInfo [i].forcedCompleteCondition);
				string key = (string)jsonNode ["key"];
				string value = (string)jsonNode ["value"];
				
				if (tutorialInfo.forcedCompleteCondition.ContainsKey (key)) {
					tutorialInfo.forcedCompleteCondition [key] = value;
				} else {
					tutorialInfo.forcedCompleteCondition.Add (key, value);
				}
			}

			// 조건 확인
			bool bConditionError = false;
			// Condition names must match exactly; an unknown name drops the row.
			string conditionType = DataManager.instance._lstGameGuideOutgameInfo [i].condition;
			switch (conditionType) {
			case "ENTER_SCENE":
				tutorialInfo.condition = GAME_GUIDE_CONDITION_TYPE.ENTER_SCENE;
				break;
			case "AFTER_PREVIOUS":	//이전 튜토리얼 완료 후 (기존 UI Change 포함)
				tutorialInfo.condition = GAME_GUIDE_CONDITION_TYPE.AFTER_PREVIOUS;
				break;
			case "AFTER_PREVIOUS_KEEP":	//이전 튜토리얼 완료 후 (기존 UI kepp)
				tutorialInfo.condition = GAME_GUIDE_CONDITION_TYPE.AFTER_PREVIOUS_KEEP;
				break;
			case "ON_TOUCH_BUTTON":	//이전 튜토리얼 완료 후 터치한 버튼(이벤트 유도) 
				tutorialInfo.condition = GAME_GUIDE_CONDITION_TYPE.ON_TOUCH_BUTTON;
				break;
			case "ON_CLOSE_POPUP":	// 팝업 닫은 후
				tutorialInfo.condition = GAME_GUIDE_CONDITION_TYPE.ON_CLOSE_POPUP;
				break;
			case "ON_CUSTOM":	// 커스텀 조건
				tutorialInfo.condition = GAME_GUIDE_CONDITION_TYPE.ON_CUSTOM;
				break;
			default:
				bConditionError = true;
				break;
			}
			
			if (bConditionError) {
				MLog.LogError ("GameGuideManager MakeGameGuideInfo - undefined condition error (" + tutorialInfo.tutorialID + ")");
				continue;
			}
			
			// Subdata columns are JSON arrays whose items are stored as strings, for example
			// ["Lobby","btn_shop","true"].
			if (DataManager.instance._lstGameGuideOutgameInfo [i].condition_subdata.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideOutgameInfo [i].condition_subdata).AsArray;
				for (int j = 0; j < subDataArray.Count; j++)
					tutorialInfo.conditionSubData.Add (subDataArray [j].Value);
			}

			// 이벤트 타입 확인
			bool bEventError = false;
			string eventType = DataManager.instance._lstGameGuideOutgameInfo [i].event_type;
			switch (eventType) {
			// An empty event column gives a step with no visible event.
			case "":
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.NONE;
				break;
			case "TOAST_ALERT":
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.TOAST_ALERT;
				break;
			case "TOOL_TIP_NORMAL":	//튜토리얼(툴팁 & 컨테이너) 
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.TOOL_TIP_NORMAL;
				break;
			case "TOOL_TIP_TOUCH_MARK":	//튜토리얼(툴팁 & 전체 클릭딜레이 시작시간 효과) 
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.TOOL_TIP_TOUCH_MARK;
				break;
			case "SET_UI_LABEL":	//UI 문자열 추가 변경
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.SET_UI_LABEL;
				break;
			case "BLOCK_INPUT":	//클릭 딜레이 효과
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.BLOCK_INPUT;
				break;
			case "SHOW_EFFECT":
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.SHOW_EFFECT;
				break;
			case "CUSTOM":
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.CUSTOM;
				break;
			case "COMPLETE":
				tutorialInfo.eventType = GAME_GUIDE_EVENT_TYPE.COMPLETE;
				break;
			default:
				bEventError = true;
				break;
			}
			if (bEventError) {
				MLog.LogError ("GameGuideManager MakeGameGuideInfo - undefined event error (" + tutorialInfo.tutorialID + ")");
				continue;
			}
			
			if (DataManager.instance._lstGameGuideOutgameInfo [i].event_subdata_1.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideOutgameInfo [i].event_subdata_1).AsArray;
				for (int j = 0; j < subDataArray.Count; j++)
					tutorialInfo.eventSubData1.Add (subDataArray [j].Value);
			}
			
			if (DataManager.instance._lstGameGuideOutgameInfo [i].event_subdata_2.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideOutgameInfo [i].event_subdata_2).AsArray;
				for (int j = 0; j < subDataArray.Count; j++)
					tutorialInfo.eventSubData2.Add (subDataArray [j].Value);
			}

			// Finish 타입 확인
			string finishType = DataManager.instance._lstGameGuideOutgameInfo [i].finish_type;
			// Any empty or unrecognised finish type becomes IMMEDIATELY.
			switch (finishType) {
			case "TIME_END":	//Time Out
				tutorialInfo.finishType = GAME_GUIDE_FINISH_TYPE.TIME_END;
				break;
			case "IMM_TOUCH_SCREEN":	//터치 화면시 (즉시시작) 
				tutorialInfo.finishType = GAME_GUIDE_FINISH_TYPE.IMM_TOUCH_SCREEN;
				break;
			case "WAIT_TOUCH_SCREEN":	//터치 화면시 (효과 후 시작) 
				tutorialInfo.finishType = GAME_GUIDE_FINISH_TYPE.WAIT_TOUCH_SCREEN;
				break;
			case "CUSTOM":	//커스텀
				tutorialInfo.finishType = GAME_GUIDE_FINISH_TYPE.CUSTOM;
				break;
			default:
				tutorialInfo.finishType = GAME_GUIDE_FINISH_TYPE.IMMEDIATELY;
				break;
			}
			// Custom(FinishType)으로 이벤트(완료 통지) 발생시
			if (tutorialInfo.eventType == GAME_GUIDE_EVENT_TYPE.COMPLETE) {
				tutorialInfo.finishType = GAME_GUIDE_FINISH_TYPE.CUSTOM;
			}

			if (DataManager.instance._lstGameGuideOutgameInfo [i].finish_args.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideOutgameInfo [i].finish_args).AsArray;
				for (int j = 0; j < subDataArray.Count; j++)
					tutorialInfo.finishSubData.Add (subDataArray [j].Value);
			}

			// Copies type and index from the row's overview entry; completion requests and packets
			// identify tutorials by this pair.
			int type = 0;
			int index = 0;
			bool found = false;
			foreach (GAME_GUIDE_OVERVIEW_INFO oitm in DataManager.instance._lstGameGuideOverviewInfo) {
				if (oitm.tutorial_ID == tutorialInfo.tutorialID) {
					type = oitm.type;
					index = oitm.index;
					found = true;
					break;
				}
			}
			
			if (found) {
				tutorialInfo.index = index;
				switch (type) {
				case 1:
					tutorialInfo.type = GAME_GUIDE_TYPE.INGAME_TUTORIAL;
					break;
				case 2:
					tutorialInfo.type = GAME_GUIDE_TYPE.OUTGAME_TUTORIAL;
					break;
				case 3:
					tutorialInfo.type = GAME_GUIDE_TYPE.MATCH_TUTORIAL;
					break;
				default:
					MLog.LogError ("GameGuideManager MakeGameGuideInfo - type error (" + tutorialInfo.tutorialID + ")");
					// This continue applies to the outer for loop, so the row is dropped.
					continue;
				}
			} else {
				MLog.LogError ("GameGuideManager MakeGameGuideInfo - Can't find tutorial_ID in overview table (" + tutorialInfo.tutorialID + ")");
				continue;
			}

			// The key exists because the tutorial was found in the overview table, and
			// MakeGameGuideInfo added every overview ID above.
			_dicGameGuideInfo [tutorialInfo.tutorialID].Add (tutorialInfo);
		}
	}

	/// <summary>
	/// Lobby tooltip rows in table order, each with a 1-based index that ShowLobbyUITooltip uses to
	/// find the chosen row again.
	/// </summary>
	private List<LobbyUITooltipInfo> _lstLobbyUITooltipInfo = new List<LobbyUITooltipInfo> ();
	/// <summary>
	/// Rebuilds the lobby tooltip list. Of the enter_location JSON array only the first item is
	/// kept, and the tooltip subdata uses the same layout as GenerateTooltip expects.
	/// </summary>
	public void MakeLobbyUITooltipInfo ()
	{
		_lstLobbyUITooltipInfo.Clear ();

		for (int i = 0; i < DataManager.instance._lstGameGuideLobbyUITooltipInfo.Count; ++i) {
			LobbyUITooltipInfo lobby_info = new LobbyUITooltipInfo ();
			// 1-based, so the -1 of an empty selection in ShowLobbyUITooltip never matches a row.
			lobby_info.index = i + 1;
			lobby_info.tutorialID = DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].tutorial_ID;
			lobby_info.priority = DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].priority;
			if (DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].enter_location.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].enter_location).AsArray;
				lobby_info.enterLocation = subDataArray [0].Value;
			}

			if (DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].tooltip_subdata_1.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].tooltip_subdata_1).AsArray;
				for (int j = 0; j < subDataArray.Count; j++)
					lobby_info.eventSubData1.Add (subDataArray [j].Value);
			}
			if (DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].tooltip_subdata_2.Length > 0) {
				var subDataArray = JSON.Parse (DataManager.instance._lstGameGuideLobbyUITooltipInfo [i].tooltip_subdata_2).AsArray;
				for (int j = 0; j < subDataArray.Count; j++)
					lobby_info.eventSubData2.Add (subDataArray [j].Value);
			}

			_lstLobbyUITooltipInfo.Add (lobby_info);
		}
	}

	/// <summary>
	/// Returns true only when it hands control to the in-game tutorial.
	/// </summary>
	public bool ProcessTutorialInGame ()
	{
		if (GameGlobal.Instance ()._dbgIgnoreTutorial) {
			return false;
		}

		// 인게임 튜토리얼 3번 미완 & 닉네임 빈칸
		if (Instance ().IsFinishedTutorial (3))
			return false;

		// nickName is a byte buffer; an empty decoded name lets the tutorial start.
		string nickName = Utility.ByteToString (GameGlobal.Instance ().OwnerInfo.nickName, -1);
		if (!string.IsNullOrEmpty (nickName))
			return false;

		// Resume point: 3 once tutorial 2 is done, 2 once tutorial 1 is done, otherwise -1.
		int tutorialType = -1;
		if (Instance ().IsFinishedTutorial (2))
			tutorialType = 3;
		else if (Instance ().IsFinishedTutorial (1))
			tutorialType = 2;

		GameGlobal.Instance ().PlayTutorialInGame (tutorialType);

		return true;
	}

	/// <summary>
	/// Clears the guide UI and then shows one tooltip for the UI named sUIName. Among the rows at
	/// that location whose tutorial passes IsEnableLobbyTutorial, the lowest priority wins and
	/// equal priorities go to the lower tutorial ID; for example, rows (ID 20, priority 1) and (ID
	/// 10, priority 1) pick ID 10. Logs and shows nothing when no row qualifies.
	/// </summary>
	public void ShowLobbyUITooltip (string sUIName)
	{
		MLog.Log ("ShowLobbyUITooltip - [" + sUIName + "]");

		if (GameGlobal.Instance ()._dbgIgnoreTutorial) {
			MLog.Log ("_dbgIgnoreTutorial is true !!!");
			return;
		}

		resetGameGuideUI ();

		int selectedID = -1;
		int selectedPriority = -1;
		int selectedIndex = -1;
		foreach (LobbyUITooltipInfo info in _lstLobbyUITooltipInfo) {

			if (!IsEnableLobbyTutorial (info.tutorialID))
				continue;

			if (sUIName != info.enterLocation)
				continue;

			if (selectedID == -1) {
				selectedID = info.tutorialID;
				selectedPriority = info.priority;
				selectedIndex = info.index;
			} else if (selectedPriority > info.priority) {
				selectedID = info.tutorialID;
				selectedPriority = info.priority;
				selectedIndex = info.index;
			} else if (selectedPriority == info.priority && selectedID > info.tutorialID) {
				selectedID = info.tutorialID;
				selectedPriority = info.priority;
				selectedIndex = info.index;
			}
		}

		MLog.Log ("ShowLobbyUITooltip - selectedIndex = " + selectedIndex);

		// Found again by index rather than ID because several rows can share a tutorial ID.
		foreach (LobbyUITooltipInfo info in _lstLobbyUITooltipInfo) {
			if (info.index != selectedIndex)
				continue;
			
			GenerateTooltip (info.eventSubData1, info.eventSubData2, selectedID, false, 0f);

			return;
		}

		MLog.Log ("ShowLobbyUITooltip - can't find selectedIndex!! _lstLobbyUITooltipInfo is total " + _lstLobbyUITooltipInfo.Count);
	}
	
	/// <summary>
	/// Applies FindEnterUIGameGuide's filters to the tutorial's first step only, without its
	/// condition or priority checks; false for unknown IDs or empty step lists.
	/// </summary>
	public bool IsEnableLobbyTutorial (int tutorialID)
	{
		int myLevel = GameGlobal.Instance ().GetMyLevel ();

		foreach (KeyValuePair<int, List<GameGuideInfo>> keypair in _dicGameGuideInfo) {

			if (keypair.Key != tutorialID)
				continue;

			if (keypair.Value.Count == 0)
				return false;
			
			if (IsFinishedTutorial (keypair.Key))
				return false;
			
			if (keypair.Value [0].type != GAME_GUIDE_TYPE.OUTGAME_TUTORIAL)
				return false;
			
			if (keypair.Value [0].prevTutorialID > 0) {
				if (!IsFinishedTutorial (keypair.Value [0].prevTutorialID)) {
					return false;
				}
			}
			
			if (keypair.Value [0].userLevel > myLevel)
				return false;

			if (!CheckLimitation (keypair.Value [0].limitation))
				return false;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Marks unfinished the first tutorial with a step whose type and index match the packet. Every
	/// step of a tutorial carries the same pair, so one match is enough.
	/// </summary>
	public void OnRollBackTutorial (P_GC_ROLLBACK_TUTORIAL recvPacket)
	{
		foreach (KeyValuePair<int, List<GameGuideInfo>> keypair in _dicGameGuideInfo) {
			for (int i = 0; i < keypair.Value.Count; ++i) {
				if ((int)keypair.Value [i].type == recvPacket.rollbackType && keypair.Value [i].index == recvPacket.rollbackIndex) {
					int tutorialID = keypair.Value [i].tutorialID;
					if (!_dicFinishTutorial.ContainsKey (tutorialID))
						_dicFinishTutorial.Add (tutorialID, false);
					else
						_dicFinishTutorial [tutorialID] = false;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Back is refused while a touch screen or input blocker is active, or while any touch-mark
	/// tooltip is still listed.
	/// </summary>
	public bool IsEnableBackButton ()
	{
		var touchScreen = util.FindChildRecursive (GUIManager.Instance._PivotAlwaysOnTop, "TutorialTouchScreen");
		if (touchScreen != null && touchScreen.gameObject.activeSelf)
			return false;

		var blockInput = util.FindChildRecursive (GUIManager.Instance._PivotAlwaysOnTop, "TutorialBlockInput");
		if (blockInput != null && blockInput.gameObject.activeSelf)
			return false;

		if (_lstTooltipTouchMark.Count > 0)
			return false;

		return true;
	}

	/// <summary>
	/// Tears down what steps created: tooltips play their out animation and are destroyed, dynamic
	/// effects are destroyed, static effects are switched off and the input blocker goes. The touch
	/// screen is left in place. Entries that are already destroyed or detached are skipped.
	/// </summary>
	public void resetGameGuideUI ()
	{
		for (int i = 0; i < _lstTooltipNormal.Count; ++i) {
			// A missing parent counts as already gone; Unity's == also matches destroyed objects.
			if (_lstTooltipNormal [i] == null || _lstTooltipNormal [i].transform == null || _lstTooltipNormal [i].transform.parent == null)
				continue;

			var tooltip = _lstTooltipNormal [i].GetComponent<GameGuideLobbyTooltip> ();
			if (tooltip == null)
				continue;

			// Stops the tooltip's own coroutines before its out animation starts.
			tooltip.StopAllCoroutines ();

			// The removal coroutine runs on this manager, so it is not affected by the tooltip's
			// stopped coroutines.
			StartCoroutine (removeTooltip (_lstTooltipNormal [i]));
		}

		for (int i = 0; i < _lstTooltipTouchMark.Count; ++i) {
			if (_lstTooltipTouchMark [i] == null || _lstTooltipTouchMark [i].transform == null || _lstTooltipTouchMark [i].transform.parent == null)
				continue;
			
			var tooltip = _lstTooltipTouchMark [i].GetComponent<GameGuideLobbyTooltip> ();
			if (tooltip == null)
				continue;
			
			tooltip.StopAllCoroutines ();
			
			StartCoroutine (removeTooltip (_lstTooltipTouchMark [i]));
		}

		// Plays the close sound once if anything was listed, even entries skipped above, unless it
		// is already playing.
		if (_lstTooltipNormal.Count > 0 || _lstTooltipTouchMark.Count > 0) {
			if (!SoundManager.instance.IsPlaySound ("Sound/FX_Tutorial_BubbleEnd")) {
				SoundManager.instance.Play (new SoundInfo () { 
						isBGM = false
						, soundName = "Sound/FX_Tutorial_BubbleEnd"
				});
			}
		}

		// The lists clear at once while the removal coroutines still hold their objects.
		_lstTooltipNormal.Clear ();
		_lstTooltipTouchMark.Clear ();
		
		for (int i = 0; i < _lstDynaimcEffect.Count; ++i) {
			if (_lstDynaimcEffect [i] == null || _lstDynaimcEffect [i].transform == null || _lstDynaimcEffect [i].transform.parent == null)
				continue;
			
			Destroy (_lstDynaimcEffect [i]);
		}
		
		_lstDynaimcEffect.Clear ();

		for (int i = 0; i < _lstStaticEffect.Count; ++i) {
			if (_lstStaticEffect [i] == null || _lstStaticEffect [i].transform == null || _lstStaticEffect [i].transform.parent == null)
				continue;
			
			_lstStaticEffect [i].SetActive (false);
		}
		
		_lstStaticEffect.Clear ();

		setBlockInput (false);
	}

	/// <summary>
	/// Plays the out animation, waits for it only when the tooltip is active in the hierarchy, then
	/// destroys the tooltip; an inactive one is destroyed without waiting.
	/// </summary>
	IEnumerator removeTooltip (GameObject tooltip)
	{
		// The tooltip prefab must carry an Animation with a tutorial_tooltip_out clip.
		tooltip.GetComponent<Animation> ().Play ("tutorial_tooltip_out");
		if (tooltip.activeInHierarchy) {
			yield return StartCoroutine (util.WaitAnimation (tooltip.GetComponent<Animation> (), "tutorial_tooltip_out"));
		}
		
		Destroy (tooltip);
	}

    /// <summary>
    /// 터치화면 효과 (위치, 크기는 임시임)
    /// </summary>
    /// <param name="value"></param>

	private Coroutine _touchScreenCoroutine;
	/// <summary>
	/// Step that the current touch screen finishes; 0 means the screen only closes.
	/// </summary>
	private int	_touchScreenTutorialID = 0;
	private int _touchScreenOrder = 0;

	/// <summary>
	/// Always removes the existing touch screen and cancels its pending delay first, so at most one
	/// exists. With value true it creates a full-screen widget and collider on the always-on-top
	/// pivot. It wires the tap to OnClick_TouchScreen, either at once or after touch_delay seconds;
	/// the fixed name is how other methods find it.
	/// </summary>
	private void setTouchScreen (bool value, int tutorialID = 0, int order = 0, float touch_delay = 0f)
	{
		if (_touchScreenCoroutine != null) {
			StopCoroutine (_touchScreenCoroutine);
			_touchScreenCoroutine = null;
		}

		var touchScreen = util.FindChildRecursive (GUIManager.Instance._PivotAlwaysOnTop, "TutorialTouchScreen");
		if (touchScreen != null) {
			Destroy (touchScreen.gameObject);
		}

		if (!value)
			return;
		
		_touchScreenTutorialID = tutorialID;
		_touchScreenOrder = order;

		GameObject touchObj = new GameObject ();
		touchObj.name = "TutorialTouchScreen";
		touchObj.transform.parent = GUIManager.Instance._PivotAlwaysOnTop;
		touchObj.layer = GUIManager.Instance._PivotAlwaysOnTop.gameObject.layer;

		var widget = util.GetOrAddComponent<UIWidget> (touchObj);
		widget.width = 10000;
		widget.height = 10000;

		BoxCollider bc = util.GetOrAddComponent<BoxCollider> (touchObj);
		bc.size = new Vector3 (10000, 10000, 0);
		
		if (touch_delay <= 0f) {
			var btn = touchObj.AddComponent<UIButton> ();
			EventDelegate buttonEvent = new EventDelegate ();
			buttonEvent.Set (this, "OnClick_TouchScreen");
			btn.onClick.Add (buttonEvent);
		} else {
			// Until the delay ends the screen has no button, so taps do not finish the step.
			_touchScreenCoroutine = StartCoroutine("CoSetTouchScreenDelegate", touch_delay);
		}
	}

	/// <summary>
	/// Adds the tap handler after the delay, looking the screen up again by name; if it was removed
	/// meanwhile, nothing is added.
	/// </summary>
	IEnumerator CoSetTouchScreenDelegate(float touch_delay)
	{
		if (touch_delay > 0f) {
			yield return new WaitForSeconds(touch_delay);
		}
		
		Transform trfTutorialTouchScreen = util.FindChildRecursive(GUIManager.Instance._PivotAlwaysOnTop, "TutorialTouchScreen");
		if (trfTutorialTouchScreen == null)
		{
			yield break;
		}
		
		var btn = trfTutorialTouchScreen.gameObject.AddComponent<UIButton> ();
		EventDelegate buttonEvent = new EventDelegate ();
		buttonEvent.Set (this, "OnClick_TouchScreen");
		btn.onClick.Add (buttonEvent);
	}

	/// <summary>
	/// Handles the tap: it removes the touch screen and the touch-mark tooltips, then finishes the
	/// step recorded by setTouchScreen.
	/// </summary>
	private void OnClick_TouchScreen ()
	{
		setTouchScreen (false);

		// 툴팁
		for (int i = 0; i < _lstTooltipTouchMark.Count; ++i) {
			if (_lstTooltipTouchMark [i] == null || _lstTooltipTouchMark [i].transform == null || _lstTooltipTouchMark [i].transform.parent == null)
				continue;
			
			var tooltip = _lstTooltipTouchMark [i].GetComponent<GameGuideLobbyTooltip> ();
			if (tooltip == null)
				continue;

			tooltip.StopAllCoroutines ();

			StartCoroutine (removeTooltip (_lstTooltipTouchMark [i]));
		}

		if (_lstTooltipTouchMark.Count > 0) {
			if (!SoundManager.instance.IsPlaySound ("Sound/FX_Tutorial_BubbleEnd")) {
				SoundManager.instance.Play (new SoundInfo () { 
					isBGM = false
					, soundName = "Sound/FX_Tutorial_BubbleEnd"
				});
			}
		}

		_lstTooltipTouchMark.Clear ();

		// 터치 화면 종료 처리
		if (_touchScreenTutorialID > 0 && _touchScreenOrder > 0) {
			int tutorialId = _touchScreenTutorialID;
			int order = _touchScreenOrder;
			_touchScreenTutorialID = 0;
			_touchScreenOrder = 0;
			OnFinishGameGuide (tutorialId, order);
		}
	}

	/// <summary>
	/// Replaces any toast already shown, instantiates the toast prefab under the always-on-top
	/// pivot on the ALWAYSONTOP layer and shows msg for duration seconds. The fixed name is how the
	/// next call finds the old toast.
	/// </summary>
	private void showToast (string msg, float duration = 2f)
	{
		var tutorialToast = util.FindChildRecursive (GUIManager.Instance._PivotAlwaysOnTop, "TutorialToast");
		if (tutorialToast != null) {
			Destroy (tutorialToast.gameObject);
		}

		GameObject tutorialToastPrefab = ResourceManager.Load<GameObject> ("UI/Prefab/Common/TutorialToast");
		var tutorialToastObj = NGUITools.AddChild (GUIManager.Instance._PivotAlwaysOnTop.gameObject, tutorialToastPrefab);
		NGUITools.SetLayer (tutorialToastObj, LayerMask.NameToLayer ("ALWAYSONTOP"));
		tutorialToastObj.name = "TutorialToast";

		var toast = util.GetOrAddComponent<GUITutorialToast> (tutorialToastObj);
		toast.Hide (false);
		toast.Show (true, msg, duration);
	}

	/// <summary>
	/// 문자열 변경
	/// </summary>
	/// <param name="path">GameObject이름/GameObject이름 형식으로 상대로 위치를 적음 (RootUI : CurrentRootUI)</param>
	/// <param name="msg"></param>
	private void setUILabel (string root, string path, string msg)
	{
		// Each missing piece (root, path or label) is logged and leaves the text unchanged.
		var targetRootUI = GetTargetUIRoot (root);
		if (targetRootUI == null) {
			MLog.LogError ("GameGuideManager setUILabel - Can't find root (" + root + ")");
			return;
		}

		if (path == null) {
			MLog.LogError ("GameGuideManager setUILabel - Can't find path (" + path + ")");
			return;
		}

		var target = util.GetComponent<UILabel> (targetRootUI, path);
		if (target == null) {
			MLog.LogError ("GameGuideManager setUILabel - Can't find UILabel (" + root + " , " + path + ")");
			return;
		}
		
		target.text = msg;
	}

    /// <summary>
    /// 터치 딜레이(투명 박스)
    /// </summary>
    /// <param name="value"></param>
	private void setBlockInput (bool value)
	{
		// Builds the same full-screen collider as the touch screen but with no tap handler. Any
		// old blocker is destroyed first, and false only removes it. OnFinishGameGuide removes it
		// for BLOCK_INPUT steps, as does resetGameGuideUI.
		var blockInput = util.FindChildRecursive (GUIManager.Instance._PivotAlwaysOnTop, "TutorialBlockInput");
		if (blockInput != null) {
			Destroy (blockInput.gameObject);
		}

		if (!value)
			return;
		
		GameObject touchObj = new GameObject ();
		touchObj.name = "TutorialBlockInput";
		touchObj.transform.parent = GUIManager.Instance._PivotAlwaysOnTop;
		touchObj.layer = GUIManager.Instance._PivotAlwaysOnTop.gameObject.layer;
		
		var widget = util.GetOrAddComponent<UIWidget> (touchObj);
		widget.width = 10000;
		widget.height = 10000;
		
		BoxCollider bc = util.GetOrAddComponent<BoxCollider> (touchObj);
		bc.size = new Vector3 (10000, 10000, 0);
	}

	/// <summary>
	/// Instantiates an effect prefab under a UI object and tracks it. It tries the letterbox
	/// variant of the prefab name first and falls back to the plain name; any miss returns null
	/// with a log.
	/// </summary>
	private GameObject addDynamicEffect (string root, string effectPath, string effectName)
	{
		var targetRootUI = GetTargetUIRoot (root);
		if (targetRootUI == null) {
			MLog.LogError ("GameGuideManager addDynamicEffect - Can't find root (" + root + ")");
			return null;
		}

		var parent = util.Find (targetRootUI, effectPath, true);
		if (parent == null) {
			MLog.LogError ("GameGuideManager addDynamicEffect - Can't find parent (" + root + " , " + effectPath + ")");
			return null;
		}

		string letterBoxEffectName = ResourceManager.Get_ConsiderLetterboxSize (effectName);
		var effectPrefab = ResourceManager.Load (letterBoxEffectName) as GameObject;
		if (effectPrefab == null) {
			effectPrefab = ResourceManager.Load (effectName) as GameObject;
		}
		if (effectPrefab == null) {
			MLog.LogError ("GameGuideManager addDynamicEffect - Can't find effect prefab (" + effectName + ")");
			return null;
		}

		GameObject effect = ResourceManager.Instantiate (effectPrefab, parent.transform, parent.layer);
		effect.SetActive (true);
		_lstDynaimcEffect.Add (effect);
		return effect;
	}

	/// <summary>
	/// Switches on an existing object under the root instead of creating one, trying the letterbox
	/// variant of the path first. The object is tracked so resetGameGuideUI can switch it off.
	/// </summary>
	private GameObject addStaticEffect (string root, string effectPath)
	{
		var targetRootUI = GetTargetUIRoot (root);
		if (targetRootUI == null) {
			MLog.LogError ("GameGuideManager addStaticEffect - Can't find root (" + root + ")");
			return null;
		}
		
		var effectObj = util.Find (targetRootUI, ResourceManager.Get_ConsiderLetterboxSize (effectPath), true);
		if (effectObj == null) {
			effectObj = util.Find (targetRootUI, effectPath, true);
		}
		
		if (effectObj == null) {
			MLog.LogError ("GameGuideManager addStaticEffect - Can't find effect (" + root + " , " + effectPath + ")");
			return null;
		}
		
		effectObj.SetActive (true);
		
		_lstStaticEffect.Add (effectObj);
		
		return effectObj;
	}

    /// <summary>
    /// Runs the UI action named by eventSubData1[0], with the later entries as its arguments, on
    /// the current root UI or an open popup. Returns false when the needed screen is missing or an
    /// argument fails to parse, which makes DoGameGuide skip the finish setup. Unknown commands do
    /// nothing and return true.
    /// </summary>
    private bool doCustom(GameGuideInfo info)
    {
        if (info == null)
        {
            return false;
        }

        List<string> args = info.eventSubData1;
        if (args.Count < 0)
        {
            return false;
        }

        string cmd = args[0];

        // args are [cmd, skill item ID, gold egg cost]. Builds a one-card gacha result whose slot
        // 0 holds the given card with the temporary sequence, adds that card to the inventory and
        // hands the result to the gacha screen with the product ID captured at the button touch.
        // OnReceiveComplete later swaps the card for the server's.
        if (cmd.Equals("CLIENT_SKILL_GACHA_1EA"))
        {
            var skillGacha = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIskill_gacha>();
            if (skillGacha == null)
            {
                return false;
            }

            int id = 0;
            if (!int.TryParse(args[1], out id))
            {
                MLog.LogError("CLIENT_SKILL_GACHA_1EA parsing Error.");
                return false;
            }

            ITEM_SKILLCARD card;
            if (!DataManager.instance.GetItemInfo(id, out card))
            {
                MLog.LogError("CLIENT_SKILL_GACHA_1EA GetItemInfo Error:" + id);
                return false;
            }

            // Ten empty entries are made, and only slot 0 is filled with the card.
            USER_ITEM_SKILL[] info_skills = new USER_ITEM_SKILL[10];
			for (int i = 0; i < 10; ++i) {
				info_skills [i] = new USER_ITEM_SKILL ();
			}
            info_skills[0].iteminfo_skill_ID = id;
            info_skills[0].limittime = -1;
            info_skills[0].seq = TEMP_SKILLCARD_SEQ;

			SkillCard cardItem = SkillCard.Create(info_skills[0]);
			// The add is skipped when a card with the temporary sequence is already held, so
			// replaying the step adds no second copy.
			if(LinqEx.Any(GameGlobal.Instance().Inventory._skillCardList, (SkillCard x) => x.seq == info_skills[0].seq) == false)
			{
				GameGlobal.Instance().Inventory._skillCardList.Add(cardItem);
			}

            int goldEggCost = 0;
            // A bad cost is only logged, and TryParse leaves 0 to pass on.
            if (!int.TryParse(args[2], out goldEggCost))
            {
                MLog.LogError("CLIENT_SKILL_GACHA_1EA parsing Error. - No GoldEgg !!!");
            }
            skillGacha.OnFinishGacha(info_skills, -1, true, goldEggCost, _SkillGachaProductID);
        }
        else if (cmd.Equals("DICE_GACHA"))
        {
            // Shows the dice dust gained from the last completion packet: the packet's value minus
            // the count held before it, floored at 0. For example, 130 after and 100 before shows
            // 30.
            var diceGacha = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIdice_gacha>();
            if (diceGacha == null)
            {
                return false;
            }
            GAME_GUIDE_OVERVIEW_INFO overviewInfo = null;
            // The loop keeps the last matching overview row, which only serves as an existence
            // check here.
            for (int i = 0; i < DataManager.instance._lstGameGuideOverviewInfo.Count; i++)
            {
                GAME_GUIDE_OVERVIEW_INFO sInfo = DataManager.instance._lstGameGuideOverviewInfo[i];
                if (sInfo == null || sInfo.tutorial_ID != info.tutorialID)
                {
                    continue;
                }
                overviewInfo = sInfo;
            }

            if (overviewInfo == null)
            {
                return false;
            }

            USER_ITEM_OTHER info_other = new USER_ITEM_OTHER();
            if (_recvPacket != null)
            {
                info_other.itemtype = _recvPacket.userItemInfo_DiceDust.itemtype;
                info_other.iteminfo_ID = _recvPacket.userItemInfo_DiceDust.iteminfo_ID;
                info_other.value = Math.Max(0, _recvPacket.userItemInfo_DiceDust.value - _diceDustOldCount);
            }
            // Reset after use; OnReceiveComplete sets it again when the next packet carries dice
            // dust.
            _diceDustOldCount = 0;

            if (_recvPacket != null && info_other != null && info_other.iteminfo_ID > 0)
                diceGacha.ShowTutorialEvent(info_other);
        }
        else if (cmd.Equals("CHARACTER_LEVEL_UP"))
        {
			// Puts the character screen in level-up state and reports the free level-up for the
			// character captured at the button touch.
			GUIcharacter charScript = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIcharacter>();
			if (charScript == null) {
				return false;
			}
			
			charScript._state = GUIcharacter.STATE.LEVELUP;
			charScript.OnFinishLevelUp(_freeLevelUpCharacterID, true);			
        }
		else if (cmd.Equals("CHARACTER_UPGRADE"))
		{
			GUIcharacter charScript = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIcharacter>();
			if (charScript == null) {
				return false;
			}
			
			// Same as level-up but in upgrade state, using the same captured character.
			charScript._state = GUIcharacter.STATE.UPGRADE;
			charScript.OnFinishLevelUp(_freeLevelUpCharacterID, true);
		}
        else if (cmd.Equals("DICE_COMPOSE"))
        {
            // Shows the dice made for free, taken from the last stored completion packet.
            GUIdice dice = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIdice>();
            if (dice == null)
            {
                return false;
            }

            dice.OnResultComposeDiceDust(_recvPacket.freeMakeDice, Dice_Dust_Compose_Popup.COMPOSE_RESULT_TOAST.CREATED);
        }
        else if (cmd.Equals("INSTANCE_ITEM_SELECT"))
        {
			// args[1] set to "item1", "item2" or "item3" presses the matching slot button of the
			// open buy popup; any other value presses nothing.
			Instance_Item_Buy_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM) as Instance_Item_Buy_Popup;
			if(popup == null)
			{
				return false;
			}

			string order = args[1];
			if(order.Equals("item1"))
			{
				popup.OnButton_btn_item_0(null);
			}

			if(order.Equals("item2"))
			{
				popup.OnButton_btn_item_1(null);
			}

			if(order.Equals("item3"))
			{
				popup.OnButton_btn_item_2(null);
			}
		}
		else if (cmd.Equals("SHOW_SKILLCARD_CLASSUP_EFFECT"))
		{
			GUIskill_gacha skillGacha = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIskill_gacha>();
			if (skillGacha == null)
			{
				return false;
			}

			skillGacha.ShowSkillCardClassUpEffect();
        }
        else if (cmd.Equals("SKILL_BOOK_POPUP"))
        {
            // args[1] is a class type, clamped to CLASS_COUNT - 1 above and set to CLASS_FREE at 0
            // or below. An open skill book switches to that tab; otherwise the popup opens on that
            // class.
            int classType = 0;
            if (!int.TryParse(args[1], out classType))
            {
                MLog.LogError("SKILL_BOOK_POPUP parsing Error.");
                return false;
            }

            if(classType >= (int)Define.CLASS_TYPE.CLASS_COUNT)
            {
            	classType = (int)Define.CLASS_TYPE.CLASS_COUNT - 1;
            }
            
            if(0 >= classType)
            {
            	classType = (int)Define.CLASS_TYPE.CLASS_FREE;
            }
			Skillcard_Book_Popup sPopup = PopupManager.GetPopupRoot (PopupManager.POPUPTYPE.SKILL_BOOK) as Skillcard_Book_Popup;
			if (sPopup != null) {
				sPopup.OnClick_Tab ((Define.CLASS_TYPE)classType);
			} else {
				PopupManager.ShowPopupEx (new PopupInfo () {
					isLock = true,
					popupType = PopupManager.POPUPTYPE.SKILL_BOOK,
					arg = classType
				});
			}
        }
        else if (cmd.Equals("CHECK_DICE_COMPOSE_POPUP"))
        {
            // Asks the open compose popup whether it is in tutorial mode for the given step. If it
            // is not, the current step is cleared, so no callback can advance this tutorial, and
            // false is returned.
            int iTutorialStep = 0;
            if (!int.TryParse(args[1], out iTutorialStep))
            {
                MLog.LogError("CHECK_DICE_COMPOSE_POPUP parsing Error.");
                return false;
            }

            var diceDustComposePopup =
                PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.DICE_DUST_COMPOSE) as Dice_Dust_Compose_Popup;
            if (diceDustComposePopup == null)
            {
                MLog.LogError("CHECK_DICE_COMPOSE_POPUP Setting Error.");
                return false;
            }

            if (!diceDustComposePopup.CheckTutorialMode(iTutorialStep))
            {
                lastTutorialID = 0;
                lastOrder = 0;
                return false;
            }
        }

        return true;
    }

	/// <summary>
	/// Sends a completion for the tutorial in forced mode (last flag true) with no free rewards,
	/// using the type and index of its order-1 step. It waits while the network is locked, and a
	/// tutorial without an order-1 step sends nothing.
	/// </summary>
	private IEnumerator SendForcedComplete (int tutorialID)
	{
		// 정보 확인
		GameGuideInfo info = GetGameGuideInfo (tutorialID, 1);
		if (info == null) {
			yield break;
		}

		while (NetworkProcess.Instance ().IsLock) {
			// 패킷 종료 대기
			yield return null;
		}

		// C->S 완료 통지 프로토콜
		if (!NetworkProcess.Instance ().Send_CG_COMPLETE_TUTORIAL ((int)info.type, info.index, 0, 0, 0, false, true)) {
			MLog.LogError (string.Format (
				"Send_CG_COMPLETE_TUTORIAL Failed.... " +
				"tutorial_id : {0} / Mode : Forced",
				tutorialID));
			yield break;
		}
	}

	/// <summary>
	/// Unpacks DoGameGuide's boxed array after a short frame wait and any network lock, then sends
	/// the completion with the free character and dice data. Type and index come from the order-1
	/// step, so a tutorial without one sends nothing.
	/// </summary>
	private IEnumerator SendComplete (object[] parameters)
	{
		// 튜토리얼의 실 완료와 그에 따른 서버 갱신 시간간격
		// In-Game 없으므로 2-3 Frame Wait
		int i = 0;
		while (i < 3) {
			yield return new WaitForEndOfFrame ();
			++i;
		}

		// 파라미터 확인
		int tutorialID = (int)parameters [0];
		int freeLevelUpCharacterID = (int)parameters [1];
		int freeMakeDiceID = (int)parameters [2];
		long freeMakeDiceDustSeq = (long)parameters [3];
		bool bIsCharUpgrade = (bool)parameters [4];

		// 정보 확인
		GameGuideInfo info = GetGameGuideInfo (tutorialID, 1);
		if (info == null) {
			yield break;
		}
		
		while (NetworkProcess.Instance ().IsLock) {
			// 패킷 종료 대기
			yield return null;
		}

		// C->S 완료 통지 프로토콜 (진행 or 완료 or 시간으로 완료 처리 - 거의 아웃게임)
		if (!NetworkProcess.Instance ().Send_CG_COMPLETE_TUTORIAL	((int)info.type, info.index,
		                                                             freeLevelUpCharacterID, freeMakeDiceID, freeMakeDiceDustSeq, bIsCharUpgrade,
		                                                             false)) {
			MLog.LogError (string.Format (
				"Send_CG_COMPLETE_TUTORIAL Failed.... " +
				"tutorial_id : {0}",
				tutorialID));
			yield break;
		}
	}

	/// <summary>
	/// Same wait and send as SendComplete, but type and index are given directly and no free
	/// rewards are sent (-1 character, 0 dice); it resends completions stored in PlayerPrefs.
	/// </summary>
	private IEnumerator SendCompleteByIdx (int type, int index)
	{
		// 튜토리얼의 실 완료와 그에 따른 서버 갱신 시간간격
		// In-Game 없으므로 2-3 Frame Wait
		int i = 0;
		while (i < 3) {
			yield return new WaitForEndOfFrame ();
			++i;
		}

		while (NetworkProcess.Instance ().IsLock) {
			// 패킷 종료 대기
			yield return null;
		}

		// C->S 완료 통지 프로토콜
		if (!NetworkProcess.Instance ().Send_CG_COMPLETE_TUTORIAL	(type, index,
				                                                       -1, 0, 0, false,
		                                                             false)) {
			MLog.LogError (string.Format (
				"Send_CG_COMPLETE_TUTORIAL Failed.... " +
				"tutorial_id : {0} tutorial idx : {1}",
				type, index));
			yield break;
		}
	}

	/// <summary>
	/// 완료
	/// </summary>
	/// <param name="recvPacket"></param>
    public void OnReceiveComplete(P_GC_COMPLETE_TUTORIAL recvPacket, bool isInGameTutorial = false)
	{
		// Applies a completion reply: marks the tutorial finished, stores the packet for later
		// custom steps unless it came from an in-game tutorial, and merges each reward the packet
		// carries into the inventory. A reward is present when its ID or sequence is positive. An
		// unknown type and index give ID -1, which is still added as a key.
		int tutorialID = getTutorialID ((GAME_GUIDE_TYPE)recvPacket.completedType, recvPacket.completedIndex);

		if (!_dicFinishTutorial.ContainsKey (tutorialID))
			_dicFinishTutorial.Add (tutorialID, false);
		
		_dicFinishTutorial [tutorialID] = true;
        if(isInGameTutorial == false)
		    _recvPacket = recvPacket;

		// A skill card reward passes false as ReceiveWallet's second argument; every other reply
		// passes true.
		bool update = true;

		if (recvPacket.userItemInfo_Character.iteminfo_char_ID > 0) {
			GameGlobal.Instance ().Inventory.AddCharacter (recvPacket.userItemInfo_Character, true);
		}

		if (recvPacket.userItemInfo_SkillCard.seq > 0) {
			update = false;

			// Swaps the temporary card made by doCustom for the server's card.
			GameGlobal.Instance ().Inventory.RemoveSkillCard (TEMP_SKILLCARD_SEQ);
			GameGlobal.Instance ().Inventory.AddSkillCard (recvPacket.userItemInfo_SkillCard);
		}

		if (recvPacket.userItemInfo_DiceDust.iteminfo_ID > 0) {
			Define.ITEM_TYPE itemType = (Define.ITEM_TYPE)recvPacket.userItemInfo_DiceDust.itemtype;
			int itemInfoID = recvPacket.userItemInfo_DiceDust.iteminfo_ID;
			USER_ITEM_OTHER info_other = GameGlobal.Instance ().Inventory.GetOtherItem (itemType, itemInfoID);
			// The old dust count is kept before the update so DICE_GACHA can show the difference.
			if (info_other != null)
				_diceDustOldCount = info_other.value;
			GameGlobal.Instance ().Inventory.AddOrUpdateOtherItem (recvPacket.userItemInfo_DiceDust);
		}

		if (recvPacket.freeEnchantCharacter.iteminfo_char_ID > 0) {
			int charID = recvPacket.freeEnchantCharacter.iteminfo_char_ID;

			//무료 강화가 레벨업(강화)일수도있고 성장(진급)일수도 있다.
			if (GameGlobal.Instance ().Inventory._characterList.ContainsKey (charID))
				GameGlobal.Instance ().Inventory._characterList [charID] = Character.Create (recvPacket.freeEnchantCharacter);
			
			if (GameGlobal.Instance ().EquipInfo.character.iteminfo_char_ID == charID) {
				GameGlobal.Instance ().EquipInfo.character = recvPacket.freeEnchantCharacter.ShallowCopy ();
			}
		}

		if (recvPacket.freeMakeDice.iteminfo_dice_ID > 0) {
			GameGlobal.Instance ().Inventory.AddDice (recvPacket.freeMakeDice);
			GameGlobal.Instance ().Inventory.AddOrUpdateOtherItem (recvPacket.freeMakeDiceSrc);

			// When the free dice is already equipped its copy is refreshed; otherwise the client
			// asks the server to equip it.
			if (GameGlobal.Instance ().EquipInfo.dice.seq == recvPacket.freeMakeDice.seq) {
				GameGlobal.Instance ().EquipInfo.dice = recvPacket.freeMakeDice.ShallowCopy ();
			} else {
				NetworkProcess.Instance ().Send_CG_EQUIP_USER_DICE (recvPacket.freeMakeDice.seq);
			}
		}
		
		NetworkProcess.Instance ().ReceiveWallet (recvPacket.userWalletInfo, update);

		// Runs after state and rewards are applied, so the next step sees them, then checks forced
		// completion against the updated inventory.
		OnFinishTypeCustom ();
		CheckForcedComplete();
	}

	/// <summary>
	/// Looks for the first unfinished tutorial whose forced-complete condition holds and sends at
	/// most one forced completion per call. CheckLimitation gets a default of false here, so a
	/// condition with no known key never forces completion.
	/// </summary>
	private void CheckForcedComplete ()
	{
		foreach (KeyValuePair<int, List<GameGuideInfo>> keypair in _dicGameGuideInfo) {
			if (keypair.Value.Count == 0)
				continue;

			if (keypair.Value [0].forcedCompleteCondition.Count == 0)
				continue;
			
			if (IsFinishedTutorial (keypair.Value [0].tutorialID))
				continue;

			bool value = CheckLimitation (keypair.Value [0].forcedCompleteCondition, false);
			if (value) {
				StartCoroutine (SendForcedComplete(keypair.Value[0].tutorialID));
				break;
			}
		}
	}

	/// <summary>
	/// Resolves a root name from table data: "CurrentRootUI" and "Hud" are special names, and any
	/// other name is looked up as an open popup; the result may be null.
	/// </summary>
	private GameObject GetTargetUIRoot (string targetRootUI)
	{
		GameObject targetRootUIObject = null;
		
		if (targetRootUI.Equals ("CurrentRootUI")) {
			targetRootUIObject = GUIManager.Instance._goCurrentRootUI;
		} else if (targetRootUI.Equals ("Hud")) {
			targetRootUIObject = GUIManager.Instance._guiHud.gameObject;
		} else {
			targetRootUIObject = GUIManager.Instance.GetPopupByName (targetRootUI);
		}
		
		return targetRootUIObject;
	}
	
	/// <summary>
	/// Loads the match tutorial JSON from resources and hands the parsed triggers to the in-game
	/// main object found by name; false when the file, object or component is missing.
	/// </summary>
	public bool LoadMatchTutorial ()
	{
		string jsonName = "Data/Tutorial/tutorial_match";		// 폴더, 파일 이름은 외부 데이터 기준 이름으로
		TextAsset textasset = ResourceManager.Load<TextAsset> (jsonName);
		
		if (null == textasset) {
			MLog.LogError("Not Exist Tutorial JSON : " + jsonName);
			return false;
		}
		
		string rjsonData = textasset.text;
		
		GameObject ingameMainObj = GameObject.Find ("MainMessage");
		if (ingameMainObj == null) {
			return false;
		}
		
		ingame_main ingameMain = ingameMainObj.GetComponent<ingame_main> ();
		if (ingameMain == null) {
			return false;
		}
		
		ingameMain.AddTrigger (JSON.Parse(rjsonData));
		return true;
	}

    public enum STEP			// the steps of the ingame tutorial menu (Tutorial_Menu._finishStep; 4: all done, DataManager.TUTORIAL_STEP_GROUP.FREE_CAMERA)
    {
        NONE = 0,
        STEP_1 = 1,
        STEP_2 = 2,
        STEP_3 = 3,
    }

    public enum MATCH_TUTORIAL_TYPE
    {
        BUYOUT = 0,
        DICE_CONTROL,
        GOOD_ROAD,
        BAD_ROAD,
        PRISON_BREAK,
        MIGTHY_EAGLE,
        RESORT,
        TAX_BANK,
        LOAN,
        COLOR_MONOPOLY,
        RESORT_SMALL_MAP,
        GOOD_ROAD_SMALL_MAP,
        BAD_ROAD_SMALL_MAP,
        DICE_RANDOM,
    }

	/// <summary>
	/// Resends completions stored in PlayerPrefs under COMPLETED_TUTORIAL_INFO as comma-terminated
	/// "account_type_index" entries, so "42_3_5," means account 42, type 3, index 5. Only the
	/// current account's entries are sent and removed; entries of other accounts stay.
	/// </summary>
	public void SendCompleteMatchTutorial ()
	{
		// 패킷 보내기 실패한 것들 패킷 보내기
		string total = PlayerPrefs.GetString ("COMPLETED_TUTORIAL_INFO");
		
		string[] arr = total.Split (',');
		foreach (string item in arr) {
			if (item.Length == 0)
				continue;

			string pre = item.Substring (0, item.IndexOf ('_'));
			int type = System.Convert.ToInt32 (item.Substring (item.IndexOf ('_') + 1, item.LastIndexOf ('_') - item.IndexOf ('_') - 1));
			int index = System.Convert.ToInt32 (item.Substring (item.LastIndexOf ('_') + 1, item.Length - item.LastIndexOf ('_') - 1));
			
			if (pre != GameGlobal.Instance ()._account_Seq.ToString ())
				continue;
			
			StartCoroutine (Instance ().SendCompleteByIdx (type, index));
			
			// Each entry is removed with its trailing comma, and the string is saved after every
			// entry.
			total = total.Replace (item + ",", string.Empty);
			PlayerPrefs.SetString ("COMPLETED_TUTORIAL_INFO", total);
		}
	}

	/// <summary>
	/// Reads the same stored list: an entry of the current account counts its tutorial as finished,
	/// so pending completions count as done before the server confirms them.
	/// </summary>
	public bool IsFinishedTutorialByPlayerPrefs (int id)
	{
		string total = PlayerPrefs.GetString ("COMPLETED_TUTORIAL_INFO");
		
		string[] arr = total.Split (',');
		HashSet<int> hs = new HashSet<int> ();
		foreach (string item in arr) {
			if (item.Length == 0)
				continue;
			
			string pre = item.Substring (0, item.IndexOf ('_'));
			string type = item.Substring (item.IndexOf ('_') + 1, item.LastIndexOf ('_') - item.IndexOf ('_') - 1);
			string index = item.Substring (item.LastIndexOf ('_') + 1, item.Length - item.LastIndexOf ('_') - 1);
			
			if (pre != GameGlobal.Instance ()._account_Seq.ToString ())
				continue;
			
			int tutoID = Instance().getTutorialID ((GAME_GUIDE_TYPE)System.Convert.ToInt32 (type), System.Convert.ToInt32 (index));
			hs.Add(tutoID);
		}
		
		return hs.Contains (id);
	}
}
