/*
 * Manages the local player's hand of skill-card objects on the in-game HUD. It creates the cards
 * and places them on fixed slot transforms, shows or hides the deck, and opens one card's detail
 * view. It also handles the cancel button, pick-target results and the server's answers about
 * using cards. Awake reads the map's HUD type to choose a LEFT or CENTER layout. LoadPrefab must
 * run next, because it fills the slot arrays, the cancel button, the empty-click catcher and the
 * dump-wait popup that the other methods use. The list of card objects is the shared state, and a
 * card's index in it decides its slot and which server state entry it reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;

public partial class SkillCardHud : MonoBehaviour {


	//! Visible Control.
	private GameObject 	_mySkillRoot = null;

	/// <summary>
	/// Cancel button whose click is bound to OnClick_Cancel in LoadPrefab; it is hidden there and
	/// again when a cancel completes.
	/// </summary>
	private GameObject 	_hudMySkillCancel = null;

	private GameObject 	_hudMySkillSB = null;

	/// <summary>
	/// Five small slot transforms, filled by LoadPrefab in screen order: left01, left02, center,
	/// right02, right01. The layout code picks among indices 0 to 4.
	/// </summary>
	private Transform[] _hudMySkillCardsLocation = new Transform[5];

	/// <summary>
	/// Large (detail) positions parallel to the small slots. In LEFT mode all five entries point to
	/// the same center transform.
	/// </summary>
	private Transform[] _hudMySkillCardsLocationLarge = new Transform[5];

	/// <summary>
	/// Click catcher that is active while a card's detail is open. The block-info popup is kept
	/// disabled whenever it is active.
	/// </summary>
	private GameObject 	_emptyCLick = null;

	private GameObject 	_visibleSkillCard = null; // 현재 자신의 턴에 상세정보가 보이는 카드

	/// <summary>
	/// Card whose use is in progress; Recv_GC_USE_SKILLCARD finds it by reference and removes it
	/// from the hand.
	/// </summary>
	private GameObject 	_curUseSkillCard = null;

	/// <summary>
	/// Waiting popup shown while another live player holds more than three cards; it is created
	/// once in LoadPrefab and reused.
	/// </summary>
	private GameObject _popupSkillCardDumpWait = null;

    public GameObject VisibleSkillCard
    {
        get { return _visibleSkillCard; }
	}

	private bool 	_skillCardTouchLock = false;

	public bool SkillCardTouchLock
	{
		get { return _skillCardTouchLock; }
		set { _skillCardTouchLock = value; }
	}

	private ingame_main _inGame = null;


	//! Own Data.
	private SKILL_PICK_PHASE 	_skillPickPhase = SKILL_PICK_PHASE.NONE_PICK;

	public SKILL_PICK_PHASE SkillPickPhase
	{
		get { return _skillPickPhase; }
		set { _skillPickPhase = value; }
	}

	/// <summary>
	/// The hand in slot order. Removing an entry shifts later cards down, so every removal is
	/// followed by a re-layout.
	/// </summary>
	private List<GameObject> _mySkills = new List<GameObject>();

	private SORT_TYPE			_sortType = SORT_TYPE.NONE;


	//! In Use
	[HideInInspector]public bool 		InUseSkill = false;

	//! Current Phase.
	public enum SKILL_PICK_PHASE
	{
		NONE_PICK = 0,		// Normal Phase.
		BLOCK_PICK,			// 대상 블럭 선택중.
		CHAR_PICK,			// 대상 캐릭터 선택중.
	};

	public enum SORT_TYPE
	{
		NONE = 0,
		CENTER, // 주사위 UI가 중앙,
		LEFT,
	};

	//! 스킬카드 덱을 보이거나 숨긴다.
	public IEnumerator Show(bool bShow)
	{
		if(bShow)
		{
			// Cards are placed only after the root's slide-in animation has finished.
			yield return StartCoroutine(util.WaitAnimation(_mySkillRoot.GetComponent<Animation>(), "ingame_skill_bottomslot_in"));

			for(int cnt=0; cnt<_mySkills.Count; cnt++)
			{
				if(_mySkills[cnt] == null) continue;

				_mySkills[cnt].SetActive(bShow);
				_mySkills[cnt].GetComponent<Animation>().Play("ingame_skillcard_normal");

				// Slot choice for each card. In LEFT mode, one card goes to slot 0 and two or
				// three cards go to cnt*2 (0,2 or 0,2,4). In CENTER mode, one card goes to 2, two
				// cards to 1 and 3, and three cards to 0, 2 and 4.
				int target = 0;
				if(_sortType == SORT_TYPE.LEFT)
				{
					if(_mySkills.Count == 1) target = 0;
					else if(_mySkills.Count >= 2) target = cnt * 2;
				}
				else if(_sortType == SORT_TYPE.CENTER)
				{
					if(_mySkills.Count == 1) target = 2;
					else if(_mySkills.Count == 2) target = cnt * 2 + 1;
					else if(_mySkills.Count == 3) target = cnt * 2;
				}

				// Cards snap to their slot here with no tween, unlike VisibleUISkillDeck. The card
				// stores both slot transforms so it knows where to rest and where to enlarge.
				_mySkills[cnt].transform.localScale = _hudMySkillCardsLocation[target].localScale;
				_mySkills[cnt].transform.rotation = _hudMySkillCardsLocation[target].rotation;
				_mySkills[cnt].transform.position = _hudMySkillCardsLocation[target].position;
				_mySkills[cnt].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[target];
				_mySkills[cnt].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[target];
			}

			// Usable state is re-evaluated once every card has its new slot.
			ProcessSkillCardActive();
		}
		else
		{
			// On hide, the cards are deactivated first and then the root's out animation is
			// awaited.
			for(int cnt=0; cnt<_mySkills.Count; cnt++)
			{
				if(_mySkills[cnt] == null) continue;
				_mySkills[cnt].SetActive(bShow);
			}

			yield return StartCoroutine(util.WaitAnimation(_mySkillRoot.GetComponent<Animation>(), "ingame_skill_bottomslot_out"));
		}
	}

	void Awake()
	{
		// Needs a scene object named MainMessage carrying ingame_main and Block_Pick. Awake sets
		// the sort type that LoadPrefab later reads to choose the large slots.
		GameObject msgObj = GameObject.Find("MainMessage");
		_inGame = msgObj.GetComponent<ingame_main>();

		// HUD type 2 gives LEFT and type 1 gives CENTER. Any other value is logged and the type
		// stays NONE, so LoadPrefab fills no large slots and Show puts every card on slot 0.
		if(_inGame.MapLogicInfo.skillCardHudType == 2) // 디폴트
		{
			_sortType = SORT_TYPE.LEFT;
		}
		else if(_inGame.MapLogicInfo.skillCardHudType == 1) // 1대1 라이벌전
		{
			_sortType = SORT_TYPE.CENTER;
		}
		else
		{
			MLog.LogError("Not Found SkillCard Hud Type " + _inGame.MapLogicInfo.skillCardHudType);
		}

		// Registers this HUD with Block_Pick so block picks can reach it.
		msgObj.GetComponent<Block_Pick>().SkilldHud = this;
	}

	//! 입력.
	public void SetActiveEmptyClick(bool active)
	{
		// The empty-click catcher and the block-info popup are always set opposite to each other.
		_emptyCLick.SetActive(active);
		_inGame.IsEnableShowPopupBlockInfo = !active;
	}


	//------------------//
	// Prefab Setting.	//
	//------------------//
	GameObject _uiRoot;
	public void LoadPrefab(GameObject uiRoot)
	{
		_uiRoot = uiRoot;
		// With no UI root it returns early and leaves every reference unset, and the rest of this
		// class depends on those references.
		if (!_uiRoot)
		{
			return;
		}

		// Small slots come from the in-game skill HUD; large slots and buttons come from the given
		// UI root.
		_mySkillRoot = _inGame.SkillHud.gameObject;

		// The slot marker objects are hidden; only their transforms serve as positions.
		_hudMySkillCardsLocation[0] = _mySkillRoot.transform.Find("SkillCard_small_left01");
		_hudMySkillCardsLocation[0].gameObject.SetActive(false);
		_hudMySkillCardsLocation[1] = _mySkillRoot.transform.Find("SkillCard_small_left02");
		_hudMySkillCardsLocation[1].gameObject.SetActive(false);
		_hudMySkillCardsLocation[2] = _mySkillRoot.transform.Find("SkillCard_small_center");
		_hudMySkillCardsLocation[2].gameObject.SetActive(false);
		_hudMySkillCardsLocation[3] = _mySkillRoot.transform.Find("SkillCard_small_right02");
		_hudMySkillCardsLocation[3].gameObject.SetActive(false);
		_hudMySkillCardsLocation[4] = _mySkillRoot.transform.Find("SkillCard_small_right01");
		_hudMySkillCardsLocation[4].gameObject.SetActive(false);

		GameObject selectObj = util.FindChildRecursive(_uiRoot.transform, "skillcard_select_center", false).gameObject;
		// In LEFT mode every card enlarges to the same center spot.
		if(_sortType == SORT_TYPE.LEFT)
		{
			_hudMySkillCardsLocationLarge[0] = selectObj.transform.Find("SkillCard_large_center");
			_hudMySkillCardsLocationLarge[0].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[1] = selectObj.transform.Find("SkillCard_large_center");
			_hudMySkillCardsLocationLarge[1].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[2] = selectObj.transform.Find("SkillCard_large_center");
			_hudMySkillCardsLocationLarge[2].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[3] = selectObj.transform.Find("SkillCard_large_center");
			_hudMySkillCardsLocationLarge[3].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[4] = selectObj.transform.Find("SkillCard_large_center");
			_hudMySkillCardsLocationLarge[4].gameObject.SetActive(false);
		}
		else if(_sortType == SORT_TYPE.CENTER)
		{
			_hudMySkillCardsLocationLarge[0] = selectObj.transform.Find("SkillCard_large_left01");
			_hudMySkillCardsLocationLarge[0].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[1] = selectObj.transform.Find("SkillCard_large_left02");
			_hudMySkillCardsLocationLarge[1].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[2] = selectObj.transform.Find("SkillCard_large_center");
			_hudMySkillCardsLocationLarge[2].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[3] = selectObj.transform.Find("SkillCard_large_right02");
			_hudMySkillCardsLocationLarge[3].gameObject.SetActive(false);
			_hudMySkillCardsLocationLarge[4] = selectObj.transform.Find("SkillCard_large_right01");
			_hudMySkillCardsLocationLarge[4].gameObject.SetActive(false);
		}

		_hudMySkillCancel = util.FindChildRecursive(_uiRoot.transform, "btn_SkillCancel", false).gameObject;

		// NGUI binds the click handler by method name, so renaming OnClick_Cancel breaks the
		// binding without a compile error.
		EventDelegate ed = new EventDelegate();
		ed.Set(this, "OnClick_Cancel");
		_hudMySkillCancel.GetComponent<UIButton>().onClick.Add(ed);

		_hudMySkillCancel.SetActive(false);
		
		_hudMySkillSB = _mySkillRoot.transform.Find("SB").gameObject;
		_hudMySkillSB.SetActive(false);

		_emptyCLick = util.FindChildRecursive(_uiRoot.transform, "Empty_Click", false).gameObject;
		_emptyCLick.GetComponent<Empty_Click>().SkilldHud = this;
		_emptyCLick.SetActive(false);

		_popupSkillCardDumpWait = NGUITools.AddChild(_inGame.GetUIPopupPanel(), 
			ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_POPUP_SKILLCARD_DUMP_WAIT"));
		_popupSkillCardDumpWait.SetActive(false);
	}

	//! 내 스킬카드 생성
	GameObject _newCard;
	/// <summary>
	/// Depth offset counter. It is never decremented, so each new card is offset 10 above the
	/// previous one created, even after removals; the third card created gets +20.
	/// </summary>
	private int _skillDepthCount = 0;
	public void CreateMySkillCard(int skillId, Transform transform)
	{
		// The new card is kept in _newCard for ProcessNewSkillCard, which acts on the most
		// recently created card.
		_newCard = NGUITools.AddChild(_uiRoot, ResourceManager.Load<GameObject>("UI/Prefab/Common/Skill_Card"));
		// Optional start position; VisibleUISkillDeck later tweens the card from here to its slot.
		if (transform)
			_newCard.transform.position = transform.position;

		UIMessageSkillCard uiCard = _newCard.GetComponent<UIMessageSkillCard>();
		uiCard.SkillID = skillId;
		uiCard.SetSkillHud(this);

		//! 뎁스처리
		UIWidget[] widgets = _newCard.GetComponentsInChildren<UIWidget>(true);
		foreach(UIWidget widget in widgets)
		{
			// Raises every widget depth by 10 per card created, so later cards draw above earlier
			// ones.
			widget.depth = widget.depth + (_skillDepthCount * 10);
		}
		_skillDepthCount++;

		_mySkills.Add(_newCard);
	}

	public void RemoveMySkillCard(int skillIdx)
	{
		// The index is a position in the hand. Cards after it shift down and are re-slotted by
		// Show unless autoplay is on.
		_mySkills[skillIdx].SetActive(false);
		NGUITools.Destroy(_mySkills[skillIdx]);
		_mySkills.RemoveAt(skillIdx);
		
		// visible
		if(_inGame.IsAutoPlay == false) 
			StartCoroutine(Show(true));
	}

	public void RemoveAllMySkillCard()
	{
		foreach(GameObject goSkillCard in _mySkills)
		{
			goSkillCard.SetActive(false);
			NGUITools.Destroy(goSkillCard);			
		}
		_mySkills.Clear();
	}

	public void SetSkillCardTouch(bool b)
	{
		for(int i=0; i<_mySkills.Count; i++)
		{
			// Only the first three cards get their collider toggled; a fourth card is left as it
			// is.
			if(i<3) _mySkills[i].GetComponent<BoxCollider>().enabled = b;
		}
	}

	#region UI Visible Start

	//! 카드가 생기거나 없어질때 가운데 재정렬 시킨다.
	private void VisibleUISkillDeck(float time)
	{
		// Tweens cards to their slots over `time`, using the same mapping as Show. Three cards use
		// 0, 2 and 4 whatever the sort type. With zero or four cards no branch matches and nothing
		// moves.
		if(_mySkills.Count == 1)
		{
			if(_sortType == SORT_TYPE.LEFT)
			{
				StartCoroutine(util.UIMoveTo(_mySkills[0], _hudMySkillCardsLocation[0], time));
				_mySkills[0].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[0];
				_mySkills[0].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[0];
			}
			else if(_sortType == SORT_TYPE.CENTER)
			{
				StartCoroutine(util.UIMoveTo(_mySkills[0], _hudMySkillCardsLocation[2], time));
				_mySkills[0].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[2];
				_mySkills[0].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[2];
			}
		}
		else if(_mySkills.Count == 2)
		{
			if(_sortType == SORT_TYPE.LEFT)
			{
				StartCoroutine(util.UIMoveTo(_mySkills[0], _hudMySkillCardsLocation[0], time));
				StartCoroutine(util.UIMoveTo(_mySkills[1], _hudMySkillCardsLocation[2], time));

				_mySkills[0].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[0];
				_mySkills[1].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[2];

				_mySkills[0].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[0];
				_mySkills[1].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[2];
			}
			else if(_sortType == SORT_TYPE.CENTER)
			{
				StartCoroutine(util.UIMoveTo(_mySkills[0], _hudMySkillCardsLocation[1], time));
				StartCoroutine(util.UIMoveTo(_mySkills[1], _hudMySkillCardsLocation[3], time));

				_mySkills[0].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[1];
				_mySkills[1].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[3];

				_mySkills[0].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[1];
				_mySkills[1].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[3];
			}
			
		}
		else if(_mySkills.Count == 3)
		{
			StartCoroutine(util.UIMoveTo(_mySkills[0], _hudMySkillCardsLocation[0], time));
			StartCoroutine(util.UIMoveTo(_mySkills[1], _hudMySkillCardsLocation[2], time));
			StartCoroutine(util.UIMoveTo(_mySkills[2], _hudMySkillCardsLocation[4], time));
			
			_mySkills[0].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[0];
			_mySkills[1].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[2];
			_mySkills[2].GetComponent<UIMessageSkillCard>().Location = _hudMySkillCardsLocation[4];
			
			_mySkills[0].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[0];
			_mySkills[1].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[2];
			_mySkills[2].GetComponent<UIMessageSkillCard>().LocationLarge = _hudMySkillCardsLocationLarge[4];
		}
	}

	//! 새 스킬카드가 들어왔다!
	public void ProcessNewSkillCard( float time )
	{
		// In autoplay the new card is hidden and no dump prompt is shown.
		if(_inGame.IsAutoPlay)
		{
			_newCard.SetActive(false);
		}
		else
		{
			// Closes any open card detail before the hand changes.
			if(_visibleSkillCard)
			{
				Empty_Click();
			}
			
			// 스킬카드가 넘친다.
			if(_mySkills.Count == 4)
			{
				StartCoroutine(Show(false));
				
				GameObject obj = (GameObject) _inGame.InGamePopupManager.Show(INGAME_POPUP_TYPE.SKILLCARD_DUMP);
				if(obj != null)
				{
					popup_skillcard_dump dump = obj.GetComponent<popup_skillcard_dump>();
					dump.Show(_inGame, _mySkills);
				}			
			}
			else
			{
				_newCard.SetActive(true);
			}
		}

		// Runs in every case; with four cards it moves nothing.
		VisibleUISkillDeck(time);
	}
	#endregion

	public void ProcessPopupSkillCardDumpWait()
	{
		// While the local player's own dump popup is open, the waiting popup is not shown.
		if(_inGame.InGamePopupManager.CurPopupType == INGAME_POPUP_TYPE.SKILLCARD_DUMP)
		{
			return;
		}

		// Skips bankrupt players and the owner's account. The first other player with more than
		// three cards shows the popup and returns, and its animation starts only when the popup is
		// first activated. If no such player is found, the popup is stopped and hidden.
		foreach(ingame_main.Player itPlayer in _inGame.GetPlayers().Values)
		{
			if (itPlayer.Bankruptcy)
			{
				continue;
			}
			if (GameGlobal.Instance().OwnerInfo.accountSeq == itPlayer.AccountId())
			{
				continue;
			}
			if(3 < itPlayer.SkillCount())
			{
				if(_popupSkillCardDumpWait.activeSelf == false)
				{
					_popupSkillCardDumpWait.SetActive(true);
					_popupSkillCardDumpWait.GetComponent<Animation>().Play("ingame_popup_skillcard_dump_waiting");
				}
				return;
			}
		}

		// 없으면 숨김.
		if(_popupSkillCardDumpWait.activeSelf)
		{
			_popupSkillCardDumpWait.GetComponent<Animation>().Stop();
			_popupSkillCardDumpWait.SetActive(false);
		}
	}

	//! 스킬카드를 사용할 수 있는가 아닌가?
	public bool ProcessSkillCardActive()
	{
		// Every card is evaluated, with no early exit, so each one updates its own state. The
		// result is true if any card reports it can be used.
		bool bRecommend = false;
		foreach(GameObject goSkillCard in _mySkills)
		{
			UIMessageSkillCard uiSkillCard = goSkillCard.GetComponent<UIMessageSkillCard>();
			if(uiSkillCard.ProcessSkillCardActive()) bRecommend = true;
		}
		return bRecommend;
	}

	//! 스킬카드 상세정보를 보이거나 숨긴다
	//! 스킬카드 피킹 보이거나 숨김 
	public void SetVisibleSkillCardObj(GameObject obj)
	{
		// Only one card's detail can be open; the previous one is closed through Empty_Click
		// first.
		if (_visibleSkillCard)
		{
			Empty_Click();
		}

		this.gameObject.GetComponent<SoundsList>().PlaySoundInOrder();
		_visibleSkillCard = obj;
		
		// Opening a detail enables the click catcher, blocks the block-info popup and disables the
		// dice button; CallBackDisableSkillCard re-enables the dice button later.
		_emptyCLick.SetActive(true);
		_inGame.IsEnableShowPopupBlockInfo = false;
		_inGame._diceControl.ButtonEnable(false);
	}

	//! 블럭 고르기 취소 버튼
	public void OnClick_Cancel()
	{
		// Nothing to cancel when no card is open or in use.
		if(_visibleSkillCard == null && _curUseSkillCard == null) return;

		StartCoroutine(CoOnClick_Cancel());
	}

	IEnumerator CoOnClick_Cancel()
	{
		InUseSkill = false;

		//! 피킹 마무리.
		if(SkillPickPhase == SKILL_PICK_PHASE.BLOCK_PICK)
		{
			_inGame.VisibleBlockLine(ingame_main.Block.Type.BT_NONE);
		}
		else if(SkillPickPhase == SKILL_PICK_PHASE.CHAR_PICK)
		{
			VisibleUIPlayerSelect(false);

			foreach(GameObject goCard in _mySkills)
			{
				// Cards hidden during the player pick come back, except one that is both in use
				// and open, which is reactivated below.
				if(goCard == _curUseSkillCard && goCard == _visibleSkillCard) continue;
				goCard.SetActive(true);
			}
		}

		SkillPickPhase = SKILL_PICK_PHASE.NONE_PICK;
		_inGame.IsEnableShowPopupBlockInfo = true;

		_hudMySkillCancel.SetActive(false);

		_inGame.SlingShotVisible(true);

		if(_visibleSkillCard != null)
		{
			_visibleSkillCard.SetActive(true);
			// The field is checked again after the yield because Empty_Click or
			// Recv_GC_USE_SKILLCARD can clear it while the animation runs.
			yield return StartCoroutine(util.WaitAnimation(_visibleSkillCard.GetComponent<Animation>(), "ingame_skillcard_normal"));
			if(_visibleSkillCard != null)
			{
				UIMessageSkillCard skillCardMsg = _visibleSkillCard.GetComponent<UIMessageSkillCard>();
				skillCardMsg.ProcessSkillCardActive();
			}
		}

		if(_curUseSkillCard != null)
		{
			_curUseSkillCard.SetActive(true);
			yield return StartCoroutine(util.WaitAnimation(_curUseSkillCard.GetComponent<Animation>(), "ingame_skillcard_normal"));
			if(_curUseSkillCard != null)
			{
				UIMessageSkillCard skillCardMsg = _curUseSkillCard.GetComponent<UIMessageSkillCard>();
				skillCardMsg.ProcessSkillCardActive();
			}
		}
		// Closes the detail view last, once both cards have played their normal animation.
		Empty_Click();
	}

	//! 스킬카드가 눌리면
	public void OnClick_Use(GameObject goSkillCard, int skillCardID)
	{
		StartCoroutine(ProcessSkillUse(goSkillCard, skillCardID));
	}


	//! 블럭 피킹 결과.
	private int _skillTargetBlockId = -1;

	public void OnClick_BlockPick(int blockID)
	{

		SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/FX_Skill_Character" });
		// Stores the chosen block, leaves the block-pick phase and hides the block highlight.
		_skillTargetBlockId = blockID;
		
		SkillPickPhase = SKILL_PICK_PHASE.NONE_PICK;
		_inGame.VisibleBlockLine(ingame_main.Block.Type.BT_NONE);
	}
	
	//! 캐릭터 피킹 결과.
	private long _skillTargetPlayerId = -1;

	public void SetSkillTargetPlayerId(long playerID)
	{

		SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/FX_Skill_Character" });
		// Stores the chosen player and leaves the character-pick phase.
		_skillTargetPlayerId = playerID;

		SkillPickPhase = SKILL_PICK_PHASE.NONE_PICK;
	}

	private List<long> _skillTargetCandidateIdList = new List<long>();

	//! Alert UI
	public void VisibleUIPlayerSelect(bool active)
	{
		if(active) 
		{
			// On show, it sends the shared status once per turn, shows the alert unless simpleGUI
			// is set, and hides the slingshot. On hide, the alert is deactivated regardless of
			// simpleGUI.
			_inGame.SendOnceInTurn_CG_SHARED_STATUS("INGAME_STATUS_ALERT_SKILL_TARGET_PLAYER");

            if (_inGame.simpleGUI == false)
            {
                //! UI 호출
                GameObject selectHud = util.Find(_inGame.GetUIRoot(), "Anchor/Panel/select_target_alert", false);
                selectHud.SetActive(true);
            }

			//! skillpick slingshot off
			_inGame.SlingShotVisible(false);
		}
		else
		{
            GameObject selectHud = util.Find(_inGame.GetUIRoot(), "Anchor/Panel/select_target_alert", false);
            selectHud.SetActive(false);
		}

		// Every candidate's HUD is moved, including the owner's. Only players that are not the
		// owner get ChangeDark with the inverse of active.
		foreach(long id in _skillTargetCandidateIdList)
		{
			GamePlayer player = _inGame.GetPlayInfo(id);
			if(GameGlobal.Instance().IsOwner(id) == false)
			{
				player.ChangeDark(!active);
			}
			StartCoroutine(player.MovePlayerHUDForSkill(active));
		}
	}

	public bool IsVisibleUIPlayerSelect()
	{
		// Reads the alert object directly, so under simpleGUI, where showing never activates it,
		// this stays false.
		GameObject selectHud = util.Find(_inGame.GetUIRoot(), "Anchor/Panel/select_target_alert", false);
		return selectHud.activeSelf;
	}

	//! 스킬카드를 고르시오.
	public void Empty_Click()
	{
        // Does nothing when no card detail is open.
        if (_visibleSkillCard == null) return;

		UIMessageSkillCard msgSkillCard = _visibleSkillCard.GetComponent<UIMessageSkillCard>();
		if(msgSkillCard != null)
		{
			// A running disable coroutine is stopped before a new one starts, so fast reselection
			// never runs two at once.
			if(disableCoroutine !=null) StopCoroutine(disableCoroutine);
			disableCoroutine = msgSkillCard.DisableSkillCard();
			StartCoroutine(disableCoroutine);
		}
		
		// The reference is cleared at once while the card's disable animation continues.
		_visibleSkillCard = null;			
		_emptyCLick.SetActive(false);
		_inGame.IsEnableShowPopupBlockInfo = true;
	}
	
	private IEnumerator disableCoroutine = null;

	#region Response From Server

	//! 스킬카드 사용
	public void Recv_GC_USE_SKILLCARD(int result, int skillId, float time)
	{
		MLog.Log( string.Format("Recv_GC_USE_SKILLCARD {0}", skillId));
		
		// Matches the in-use card by reference, and skillId is only logged. If no card is in use,
		// it logs and returns with the hand unchanged.
		int find = -1;
		for(int i=0; i<_mySkills.Count; i++)
		{
			if(_mySkills[i] == _curUseSkillCard)
			{
				find = i;
				_curUseSkillCard = null;
				break;
			}
		}
		
		if(find == -1)
		{
			MLog.Log( string.Format("recv use skillcard Error skillid {0}", skillId));
			return;
		}

		// Clears the detail reference as well if it points at the card being removed.
		if (_visibleSkillCard == _mySkills[find])
			_visibleSkillCard = null;
		
		_mySkills[find].SetActive(false);
		NGUITools.Destroy(_mySkills[find]);
		_mySkills.RemoveAt(find);
		
		// Remaining cards tween to the layout for the smaller hand, then their usable state is
		// refreshed.
		VisibleUISkillDeck(time);
	
		ProcessSkillCardActive();
	}
	
	//! 스킬카드 사용 가능 상태 왔을때
	public void ProcessSkillCardState(P_GC_SKILL_STATE p)
	{
		for(int i=0; i<_mySkills.Count; i++)
		{
			// The server's state arrays are indexed by hand position, and only the first three
			// cards read them.
			if(i < 3)
			{
				UIMessageSkillCard uiSkillCard = _mySkills[i].GetComponent<UIMessageSkillCard>();
				uiSkillCard.SetSkillState(p.useRestriction[i], p.isRecommend[i]);
			}
		}
	}


	public List<int> CurMySkills()
	{
		// IDs are returned in hand order, including a fourth overflow card if one is held.
		List<int> skillIds = new List<int>();

		for(int i=0; i<_mySkills.Count; i++)
		{
			skillIds.Add(_mySkills[i].GetComponent<UIMessageSkillCard>().SkillID);
		}

		return skillIds;
	}

	#endregion

	public void CallBackDisableSkillCard()
	{
		// Re-enables the dice only on the owner's turn in the before-dice or action phase, and
		// only if no card detail was reopened meanwhile.
		if (_inGame.IsOwnerTurn())
		{
			if (_inGame.CurTurnPhase == ingame_main.TURN_PHASE.BEFORE_DICE_PHASE ||
				_inGame.CurTurnPhase == ingame_main.TURN_PHASE.PLAYER_ACTION_PHASE)
			{
				if (VisibleSkillCard == null)
				{
					_inGame._diceControl.ButtonEnable(true);
				}
			}
		}
	}
}
