/*
 * Drives the skill card screen, which has an equip tab and a disassemble tab over one shared
 * scrolling list of large cards. The list is built by grouping the global inventory's skill cards
 * into SkillCardItem entries, each holding every owned copy of one card id, and a reusable grid
 * renders those entries on demand through OnItemActive. Sorting works on the inventory list itself
 * and then rebuilds the grouped list, so group order follows the sorted inventory. Tab, back and
 * preset buttons first validate the nine equipped slots; if the deck changed they send it and park
 * _State in a PACKET_WAIT value, and OnFinishEquipSkillCard finishes the action when the reply
 * arrives. Equip, disassemble and preset panels are child components that receive this object in
 * Initialize and are called back for clicks, drags and refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIskill : UIRootEx
{
	/// <summary>
	/// EQUIP and DISASSEMBLE are the two visible tabs. Each PACKET_WAIT value is stored while a
	/// deck save is in flight and tells OnFinishEquipSkillCard which action to complete once the
	/// server answers.
	/// </summary>
	public enum SKILL_STATE
	{
		NONE = 0,
		EQUIP,
		DISASSEMBLE,
		PACKET_WAIT_FOR_BACK_BUTTON,
		PACKET_WAIT_FOR_PRESET_BUTTON,
		PACKET_WAIT_FOR_PRESET_CHANGE,
		PACKET_WAIT_FOR_DISASSEMBLE
	}

	//본UI//
	public int			_presetChangeValue;
	/// <summary>
	/// Button handlers assign this directly rather than through SetState, so a PACKET_WAIT value
	/// does not trigger the tab and sort work that SetState does.
	/// </summary>
	public SKILL_STATE	_State;
	private SORT_TYPE 	_sortType;
	
	/// <summary>
	/// Wraps a tab whose "on" and "off" children are shown as opposites.
	/// </summary>
	private class TabButton
	{
		public GameObject	_GoOn;
		public GameObject	_GoOff;
		
		public TabButton() 
		{
		}
		
		public void Init(GameObject go)
		{
			_GoOn = util.Find(go, "on");
			_GoOff = util.Find(go, "off");
		}

		public void SetEnable(bool flag)
		{
            _GoOn.SetActive(flag);
            _GoOff.SetActive(!flag);
		}
	}
	private TabButton _tabBtnEquip = new TabButton();
	private TabButton _tabBtnDisassemble = new TabButton();
	
	/// <summary>
	/// A sort header button: on/off visuals, an arrow flipped for ascending order, and the
	/// direction it last sorted in.
	/// </summary>
	private class SortButton
	{
		public SORT_STATE	_state;
		public GameObject	_goOn;
		public GameObject	_goOff;
		public UISprite		_spOnArrow;
		public UISprite		_spOffArrow;
		
		
		public SortButton()
		{		
		}
		
		public void Init(GameObject go)
		{
			_goOn  			= util.Find(go, "tab_on");
			_goOff 			= util.Find(go, "tab_off");
			_spOnArrow 		= util.GetComponent<UISprite>(go, "tab_on/arrow_updown");
			_spOffArrow 	= util.GetComponent<UISprite>(go, "tab_off/arrow_updown");
			// New buttons start in descending order.
			_state 			= SORT_STATE.DECREASE;
		}
		
		public void SetEnable(bool flag)
		{
			_goOn.SetActive(flag);
			_goOff.SetActive(!flag);
		}
		
		public void SetArrowUp(bool flag)
		{
			if (flag == true)
			{
				_spOnArrow.flip  = UIBasicSprite.Flip.Vertically;
				_spOffArrow.flip = UIBasicSprite.Flip.Vertically;
			}
			else
			{
				_spOnArrow.flip  = UIBasicSprite.Flip.Nothing;
				_spOffArrow.flip = UIBasicSprite.Flip.Nothing;
			}
		}
	}
	/// <summary>
	/// Index 0 is wired to the recent button and index 1 to the level button in InitComponent. The
	/// sort code reaches them through (int)SORT_TYPE.NEW and (int)SORT_TYPE.GRADE, so those enum
	/// values have to match these indices.
	/// </summary>
	private SortButton[] _sortBtn = new SortButton[2];
	
	private UIScrollBar					_scrollBar;
    private UISkillGridReuse            _skillGridReuse;
	private UILabel						_lblPresetName;
	private UILabel						_lblSkillCount;
	private GameObject					_goDetailInfo;
	private GameObject					_goBtnPlus;
	private GameObject					_goBookNew;

	//프리셋용//
	public GUISkillEquip				_guiSkillEquip;
	//분해용//
	public GUISkillDisassemble			_guiSkillDisassemble;
	// 프리셋 클래스//
	public GUISkillPreset 				_guiSkillPreset;
	
	/// <summary>
	/// Must be set before SendBuySkillcard is called; it supplies the product id for the buy
	/// request.
	/// </summary>
	public SHOP_INFO			_requestShopInfo;
	//스킬카드 데이터 리스트//
	

	public class SkillCardItem
	{
		/// <summary>
		/// Number of copies the player has picked for disassembly. The setters keep it between 0
		/// and GetNoDeckCount().
		/// </summary>
		private int							_disassembleCount;
        /// <summary>
        /// Every owned copy of one card. Add keeps it ordered by ascending seq until Sort reorders
        /// it.
        /// </summary>
        private List<SkillCard>				_lstSkillCard = new List<SkillCard>();
		
		
		public SkillCardItem()
		{
		}
		
		/// <summary>
		/// The first copy stands for the whole group in the UI; null when the group is empty.
		/// </summary>
		public SkillCard _SkillCard
		{
			get
			{
				return _lstSkillCard.Count > 0 ? _lstSkillCard[0] : null;
			}
		}
		
		public int _Count
		{
			get
			{
				return _lstSkillCard.Count;
			}
		}
		
		/// <summary>
		/// Returns the first copy, in current list order, that sits in a saved deck, or null if
		/// none does.
		/// </summary>
		public SkillCard GetSkillCardInDeck()
		{
			if (_lstSkillCard.Count == 0)
			{
				return null;
			}
			for (int i=0; i<_lstSkillCard.Count; ++i)
			{
				if (GameGlobal.Instance().Inventory.HasSkillCardInDeck(_lstSkillCard[i].seq))
				{
					return _lstSkillCard[i];
				}
			}
			
			return null;
		}
		
		public void Add(SkillCard skillCard)
		{
			_lstSkillCard.Add(skillCard);
			// Re-sorting after each add keeps the copies in ascending seq order regardless of
			// insertion order.
			_lstSkillCard.Sort(delegate(SkillCard lhs, SkillCard rhs)
                { 
                    return lhs.seq.CompareTo(rhs.seq); 
                }
            );
		}
		
		public void Remove(SkillCard skillCard)
		{
			_lstSkillCard.Remove(skillCard);
		}
		
		/// <summary>
		/// byNew true gives descending seq, so higher seq values come first; false gives ascending.
		/// Equal seqs compare as 0 either way.
		/// </summary>
		public void Sort(bool byNew)
		{
            _lstSkillCard.Sort(delegate(SkillCard lhs, SkillCard rhs) 
                {
                    int value = lhs.seq.CompareTo(rhs.seq); 
                    if (value != 0) 
                    {
                        if (byNew)
                        {
                            return -value;
                        }
                        else
                        {
                            return value;
                        }
                    }
                    
                    return value;
                }
            );
		}
		
		public void ResetDisassembleCount()
		{
            _disassembleCount = 0;
		}
		
		/// <summary>
		/// Selects every copy that is not in a deck. For example, 5 copies with 2 in decks gives a
		/// count of 3.
		/// </summary>
		public int SetMaxDisassembleCount()
		{
			_disassembleCount = GetNoDeckCount();
			return _disassembleCount;
		}
		
		/// <summary>
		/// Negative input becomes 0, and anything above the free copies is capped. With 3 free
		/// copies, 5 gives 3 and -1 gives 0.
		/// </summary>
		public int SetDisassembleCount(int count)
		{
            if (count < 0)
            {
                _disassembleCount = 0;
            }
            else
            {
                _disassembleCount = System.Math.Min(count, GetNoDeckCount());
            }
            
			return _disassembleCount;
		}
		
		public int GetDisassembleCount()
		{
			return _disassembleCount;
		}

		public int AddDisassembleCount()
		{
            _disassembleCount = System.Math.Min(_disassembleCount + 1, GetNoDeckCount());
			return _disassembleCount;
		}
		
		public int ReduceDisassembleCount()
		{
            _disassembleCount = System.Math.Max(_disassembleCount - 1, 0);
			return _disassembleCount;
		}
		
		/// <summary>
		/// Collects the seqs of the first _disassembleCount copies, in list order, that are not in
		/// a deck, skipping deck copies. For copies with seq 3, 5 and 8 where 5 is in a deck and
		/// the count is 2, the result is [3, 8]. Returns null instead of an empty list when the
		/// count is 0.
		/// </summary>
		public List<long> GetDisassembleSeqList()
		{
            int disassembleCount = _disassembleCount;
			if (disassembleCount == 0)
			{
				return null;
			}
			
			List<long> list = new List<long>();
			for (int i=0; i<_lstSkillCard.Count; ++i)
			{
				if (disassembleCount <= 0)
				{
					break;
				}
				if (!GameGlobal.Instance().Inventory.HasSkillCardInDeck(_lstSkillCard[i].seq))
				{
					list.Add(_lstSkillCard[i].seq);
					--disassembleCount;
				}
			}
			return list;
		}
		
		/// <summary>
		/// Deck membership is asked of the global inventory for each copy on every call, so the
		/// result follows deck changes without any cached state.
		/// </summary>
		public int GetNoDeckCount()
		{
			int count = 0;
			for (int i=0; i<_lstSkillCard.Count; ++i)
			{
				if (!GameGlobal.Instance().Inventory.HasSkillCardInDeck(_lstSkillCard[i].seq))
				{
					++count;	
				}
			}
			return count;
		}
	}

	/// <summary>
	/// The grid's data source: grid index i shows entry i. RefreshInventory clears and rebuilds it.
	/// </summary>
	public List<SkillCardItem> 			_lstSkillCardLarge = new List<SkillCardItem>();

	//현재 상태 이전의 정렬상태 기록용//
	private SORT_TYPE 					prevEquipSortType = SORT_TYPE.NONE;
	private SORT_STATE 					prevEquipSortState = SORT_STATE.DECREASE;

	/// <summary>
	/// Makes the component lookup and grid setup in CoInitialize run only on the first enable.
	/// </summary>
	private bool						_initialized = false;

	protected override void Awake()
	{
		// Cleared before base.Awake runs so the base class reads the false value.
		_BindComponent = false;
		base.Awake();
	}

	/// <summary>
	/// Must run after CoInitialize has created the two SortButton objects, because Init is called
	/// on the array entries here.
	/// </summary>
	void InitComponent()
	{
		GameObject go;

		go = util.Find(gameObject, "Anchor/Right/tab/btn_level");
		_sortBtn[1].Init(go);
		UIEventListener.Get(go).onClick = OnButton_btn_level;

		go = util.Find(gameObject, "Anchor/Right/tab/btn_recent");
		_sortBtn[0].Init(go);
		UIEventListener.Get(go).onClick = OnButton_btn_recent;

		_goBtnPlus = util.Find(gameObject, "AnchorTop/SKill_count/btn_plus");
		UIEventListener.Get(_goBtnPlus).onClick = OnButton_btn_plus;

		_tabBtnEquip.Init(util.Find(gameObject, "Anchor/Left/tab/btn_tab_equip"));
		_tabBtnDisassemble.Init(util.Find(gameObject, "Anchor/Left/tab/btn_tab_mix"));


		go = util.Find(gameObject, "Anchor/Left/Skill_Equip");
		// The equip and disassemble panels are added at runtime and handed this object, so they
		// can call back into it.
		_guiSkillEquip = go.AddComponent<GUISkillEquip>();
		_guiSkillEquip.Initialize(this);

		go = util.Find(gameObject, "Anchor/Left/Skill_Disassemble");
		_guiSkillDisassemble = go.AddComponent<GUISkillDisassemble>();
		_guiSkillDisassemble.Initialize(this);

		_lblPresetName = util.GetComponent<UILabel>(gameObject, "Anchor/Left/Skill_Equip/card_preset/btn_preset/Label");
		_lblSkillCount = util.GetComponent<UILabel>(gameObject, "AnchorTop/SKill_count/ico_gold/lblCount");
		_goDetailInfo = util.Find(gameObject, "Anchor/Right/DetailInfo");
		_goBookNew = util.Find(gameObject, "Anchor/Right/btn_book/new");


		//Button
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/Skill_title/btn_back")).onClick = OnButton_btn_back;
		UIEventListener.Get(util.Find(gameObject, "Anchor/Left/tab/btn_tab_equip")).onClick = OnButton_btn_tab_equip;
		UIEventListener.Get(util.Find(gameObject, "Anchor/Left/tab/btn_tab_mix")).onClick = OnButton_btn_tab_disassemble;
		UIEventListener.Get(util.Find(gameObject, "Anchor/Right/btn_book")).onClick = OnButton_btn_book;

		UIEventListener.Get(util.Find(gameObject, "Anchor/Left/Skill_Equip/card_preset/btn_preset")).onClick = OnButton_btn_preset;
		UIEventListener.Get(util.Find(gameObject, "Anchor/Left/Skill_Equip/btn_guide")).onClick = OnButton_btn_guide;

	}
	
	void InitComponent_SkillPreset()
	{
		GameObject go = util.Find(gameObject, "Anchor/Left/Skill_Equip/card_preset");
		_guiSkillPreset = go.AddComponent<GUISkillPreset>();
		_guiSkillPreset.Initialize(this);
	}
	
	void InitComponent_SkillList()
	{
		GameObject go;
		go = util.Find(gameObject, "Anchor/Right/ScrollView/ScrollView/Grid");
        // Reuses the grid component if one is already present, so repeated setup does not stack
        // components.
        _skillGridReuse = util.GetOrAddComponent<UISkillGridReuse>(go);

		UIViewport viewport = util.GetComponent<UIViewport>(gameObject, "Anchor/Right/ScrollView/CameraClipping");
		// The clipping viewport renders through the UI root camera.
		viewport.sourceCamera = GUIManager.Instance._CameraUIRoot;
	}
	


	void Test()
	{
		GameGlobal.Instance().Inventory._skillCardList.Clear();
		for (int i=9; i<200; ++i)
		{
			USER_ITEM_SKILL	usrSkill	= new USER_ITEM_SKILL();
			usrSkill.seq			= i;
			usrSkill.iteminfo_skill_ID	= UnityEngine.Random.Range(1, 50);
			usrSkill.limittime			= 0;
			usrSkill.grade				= UnityEngine.Random.Range(2, 5);

			SkillCard skillCardInfo = SkillCard.Create(usrSkill);
			GameGlobal.Instance().Inventory._skillCardList.Add(skillCardInfo);
		}
	}
	
	void OnEnable()
	{
		// Started on every enable, so state and sorting are reset each time the screen opens.
		StartCoroutine("CoInitialize");
	}
	
	void OnDisable()
	{
		// The preset panel exists only after the first initialization, so the null check covers a
		// disable before that point.
		if (_guiSkillPreset != null) 
		{
			_guiSkillPreset.Close(true);
		}
		// Leaves the panel invisible so the next enable starts hidden until CoInitialize finishes.
		SetGameObjectAlpha(0.0f);
	}
	
	IEnumerator CoInitialize()
	{
		// Hides the panel and waits one frame before building or sorting, so the user never sees a
		// half-built screen.
		SetGameObjectAlpha(0.0f);
		yield return null;

		// Makes the next RefreshInventory reset the grid position instead of keeping the scroll
		// offset.
		_firstLoad = true;

		if (!_initialized)
		{
			for (int i = 0; i < 2; ++i)
			{
				_sortBtn[i] = new SortButton();
			}

			InitComponent();
			
			InitComponent_SkillPreset();
			// One frame passes between preset setup and list setup.
			yield return null;

			InitComponent_SkillList();
			_skillGridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Large_List") as GameObject;
            _skillGridReuse.Initialize(OnItemActive, 1.0f);
			_skillGridReuse.ResetPosition(0);

			_initialized = true;
		}

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back");

        RefreshBookNew();

		// Forcing NONE first means SetState(EQUIP) does not return early when the previous session
		// ended in EQUIP.
		_State = SKILL_STATE.NONE;
		SetState(SKILL_STATE.EQUIP);
		// Reopening the screen ends in grade order, applied with the grade button's stored
		// direction.
		_sortType = SORT_TYPE.GRADE;
		Sort();
		
		SetGameObjectAlpha(1.0f);
		
	}

	public void SendBuySkillcard()
	{
		NetworkProcess.Instance().Send_CG_BUY_ITEM(_requestShopInfo.productID);
	}

	public void SetScrollEnable(bool flag)
	{
		_skillGridReuse._ScrollView.enabled = flag;
	}

	/// <summary>
	/// A repeated state is ignored. EQUIP restores the saved sort only when a saved type between
	/// NEW and GRADE exists, so the first entry keeps the current sort. DISASSEMBLE saves the equip
	/// sort and then forces grade ascending.
	/// </summary>
	public void SetState(SKILL_STATE state)
	{
		if (_State == state)
		{
			return;
		}
		
		_State = state;
		TabEnable();

		if (_State == SKILL_STATE.EQUIP)
		{
			if ((int)prevEquipSortType >= (int)SORT_TYPE.NEW && (int)prevEquipSortType <= (int)SORT_TYPE.GRADE)
			{
				_sortType = prevEquipSortType;
				_sortBtn[(int)_sortType]._state = prevEquipSortState;
			}
			_guiSkillEquip.Show();
			_guiSkillDisassemble.Hide();
			Sort();
			RefreshLargeCard();
		}
		else if (_State == SKILL_STATE.DISASSEMBLE)
		{
			prevEquipSortType = _sortType;
			prevEquipSortState = _sortBtn[(int)_sortType]._state;

			_guiSkillEquip.Hide();
			_guiSkillDisassemble.Show();
			// The state is set before SortByGrade because, when the current type is NEW,
			// SortByGrade only switches the type and reads the button's stored direction instead
			// of its argument.
			_sortBtn[(int)SORT_TYPE.GRADE]._state = SORT_STATE.INCREASE;
			SortByGrade(SORT_STATE.INCREASE);
		}
	}
	
	public SKILL_STATE GetState()
	{
		return _State;
	}
	
	private void TabEnable()
	{
		bool flag = (_State == SKILL_STATE.EQUIP);
		_tabBtnEquip.SetEnable(flag);
		_tabBtnDisassemble.SetEnable(!flag);
	}
	
	//스킬카드 리스팅할때 이벤트리스터도 등록하기//
	private void OnItemActive(int index, GameObject itm_object)
	{
		ITEM_skillcard_large_list SmallSkill = util.GetOrAddComponent<ITEM_skillcard_large_list>(itm_object);
		SkillCardItem data = GetLargeSkillCardItemByIndex(index);
		SmallSkill.Initialize(data, index);
		SmallSkill._UsePressToDrag = true;
		//다음 카드까지 너무 가까움 보상만큼 이동간격을 넓혀주자. 
		SmallSkill._DeltaWeightX = 2.7f;  
		SmallSkill.SetClickCb(OnLargeItemClick, true);
		SmallSkill.SetClickDeassembleAddCb(OnLargeItemDisassembAddClick);
		SmallSkill.SetClickDeassembleReduceCb(OnLargeItemDisassembleReduceClick);


		if (_State == SKILL_STATE.DISASSEMBLE)
		{
			if (data != null)
			{
				if (data._SkillCard != null)
				{
					// In disassemble mode the row's picked and free counts are pushed from its
					// SkillCardItem.
					setDisassembleInventory(data._SkillCard.iteminfo_skill_ID);
				}
			}
		}
		ITEM_skillcard_small_list equip_skillcard_small_list;
		equip_skillcard_small_list = _guiSkillEquip.GetSkillCardBySeq(SmallSkill._SkillCardItem._SkillCard.seq);

		bool flag = (equip_skillcard_small_list != null);
		SmallSkill.SetSelected(flag);
	}
	
	public void SetNormal()
	{
		for (int i=0; i<_skillGridReuse._LstItem.Count; ++i)
		{
            var item = _skillGridReuse._LstItem[i];
			ITEM_skillcard_large_list itemSkillLarge = item.GetComponent<ITEM_skillcard_large_list>();
			if (itemSkillLarge == null)
			{
				continue;
			}
			itemSkillLarge.SetSelected(false);
			itemSkillLarge.SetBlind(false);
		}
	}
	
	public void OnEquipColliderClick()
	{
		SetNormal();
	}
	
	/// <summary>
	/// Only acts on the equip tab. The row whose _SlotIndex matches selectedItem is highlighted and
	/// every other visible row is dimmed; a null selectedItem dims all rows.
	/// </summary>
	public void SetHighlightOrBlind(ITEM_skillcard_large_list selectedItem)
	{
		if (_State == SKILL_STATE.EQUIP)
		{
			for (int i=0; i<_skillGridReuse._LstItem.Count; ++i)
			{
                var item = _skillGridReuse._LstItem[i];
				ITEM_skillcard_large_list itemSkillLarge = item.GetComponent<ITEM_skillcard_large_list>();
				if (itemSkillLarge == null)
				{
					continue;
				}
				bool selected = selectedItem != null && selectedItem._SlotIndex == itemSkillLarge._SlotIndex;
				itemSkillLarge.SetSelected(selected);
				itemSkillLarge.SetBlind(!selected);
			}
		}
	}
	
	private void ProcessLargeItemClick(ITEM_skillcard_large_list clickItem)
	{
		// Remembered so deck-save replies and the back button can clear it.
		_clickLargeItem = clickItem;
		SetHighlightOrBlind(clickItem);
		
		if (_State == SKILL_STATE.EQUIP)
		{
			_guiSkillEquip.ProcessLargeItemClick(clickItem);
		}
		else if (_State == SKILL_STATE.DISASSEMBLE)
		{
			_guiSkillDisassemble.ProcessLargeItemClick(clickItem);
		}
	}
	
	private void ProcessLargeItemDrag(ITEM_skillcard_large_list dragItem)
	{
		SetHighlightOrBlind(dragItem);
		
		if (_State == SKILL_STATE.EQUIP)
		{
			_guiSkillEquip.ProcessLargeItemDrag(dragItem);
		}
	}
	
	/// <summary>
	/// While an equipped card is dragged, each visible large row is highlighted if the equip panel
	/// says it can be dropped into the dragged slot, and dimmed if not.
	/// </summary>
	public void ProcessEquipItemDrag(ITEM_skillcard_small_list dragItem)
	{
		_guiSkillEquip.ProcessEquipItemDrag(dragItem);

		for (int i=0; i<_skillGridReuse._LstItem.Count; ++i)
		{
            var item = _skillGridReuse._LstItem[i];
			ITEM_skillcard_large_list itemSkillLarge = item.GetComponent<ITEM_skillcard_large_list>();
			if (itemSkillLarge == null)
			{
				continue;
			}
			bool selected = _guiSkillEquip.CanDropEquipSkill(itemSkillLarge._SkillCardItem._SkillCard, dragItem._SlotIndex);
			itemSkillLarge.SetSelected(selected);
			itemSkillLarge.SetBlind(!selected);
		}
	}

	private void OnLargeItemClick(ITEM_skillcard_large_list item)
	{
		ProcessLargeItemClick(item);
	}

    public Skillcard_Detail_Popup	_PopupDetail;
    public ITEM_skillcard_large_list	_clickLargeItem;
    public ITEM_skillcard_large_list clicked_Item;
    public bool isLargeSkill;


	/// <summary>
	/// Shows the detail popup for clicked_Item only when isLargeSkill is true and no such popup is
	/// open. The flag is cleared after showing, so it has to be set true again before the next
	/// popup.
	/// </summary>
	public void ShowPressHoldPopup()
	{ 
		Skillcard_Detail_Popup check_popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SKILLCARD_DETAIL) as Skillcard_Detail_Popup; 
		if(check_popup != null || isLargeSkill == false)
			return;

		GameObject inst = PopupManager.ShowPopupEx(new PopupInfo()
		{
			isLock = true,  
			popupType = PopupManager.POPUPTYPE.SKILLCARD_DETAIL
		});
		
		if (inst != null)
		{	
			_PopupDetail = inst.GetComponent<Skillcard_Detail_Popup>();
			_PopupDetail.Initialize();
			_PopupDetail.Show(clicked_Item._SkillCardItem._SkillCard.skillCardInfo.type);
			isLargeSkill = false;
		}
	} 


	public void RefreshBookNew()
	{ 
		_goBookNew.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.InventorySkillcardCollection));
	}

	/// <summary>
	/// Rebuilds the drawn cards from the inventory by seq, skipping entries with seq 0 or below, so
	/// the inventory must already hold the new cards. It then refreshes any open drawing popup and
	/// opens the result popup, whose OK action refreshes the disassemble panel.
	/// </summary>
	public void OnFinishGacha(USER_ITEM_SKILL[] userItemSkills, int productID = -1)
	{
        _guiSkillEquip.RefreshFreeGachaNew();

		List<SkillCard> list = new List<SkillCard>();
		
		for (int i = 0; i < userItemSkills.Length; ++i)
		{
			if( userItemSkills[i].seq <= 0)
				continue;

			SkillCard skillCard = GameGlobal.Instance().Inventory.GetSkillCard(userItemSkills[i].seq);
			list.Add(skillCard);

            GodLib.MLog.Log("OnFinishGacha. skillcard seq : "+userItemSkills[i].seq);
		}
		
		Skillcard_Drawing_Popup drawingPopup = (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SKILLCARD_DRAWING) as Skillcard_Drawing_Popup);
		if (drawingPopup != null)
		{
			drawingPopup.Refresh();
		}
       
		Skillcard_Gacha_Result_Popup.ARG arg;
		arg = new Skillcard_Gacha_Result_Popup.ARG();
		arg._OneMore = false;
		arg._ShopInfo = DataManager.instance.GetShopInfo(productID);
		arg._LstSkillCard = list;
		arg._productID = productID;
		PopupManager.ShowPopupEx(new PopupInfo() {
			popupType = PopupManager.POPUPTYPE.SKILLCARD_GACHA_RESULT,hasCamera = true,
			okAction = this.OnFinishSkillcardGachaResult, arg = arg});

		GUIManager.Instance.UpdateBaseHud();
    }

	public void OnFinishSkillcardGachaResult()
	{
		if (_guiSkillDisassemble != null && _guiSkillDisassemble.gameObject.activeSelf)
		{
			_guiSkillDisassemble.Refresh();
		}
	}

	/// <summary>
	/// Called after a disassembly reply. The completion toast appears only when BuySkillCardByDust
	/// returns false.
	/// </summary>
	public void OnFinishDisenchant()
	{
		RefreshDeck();
        RefreshBookNew();
		
		_guiSkillDisassemble.Refresh();
        if (!_guiSkillDisassemble.BuySkillCardByDust())
        {
            PopupManager.ShowToastID("decompose_complete");
        }
	}

	/// <summary>
	/// A deck save reply clears the remembered clicked row.
	/// </summary>
	public void OnFinishEquipSkillCardDeck(P_GC_EQUIP_USER_ITEM_SKILLCARD_DECK packet)
	{
		_clickLargeItem = null;
	}

	/// <summary>
	/// Completes whichever action was waiting for the deck save. Back leaves the scene; preset
	/// reopens equip and shows presets; preset change applies _presetChangeValue first; disassemble
	/// switches tabs. A reply while already in EQUIP only refreshes presets and the deck.
	/// </summary>
	public void OnFinishEquipSkillCard(P_GC_EQUIP_USER_ITEM_SKILLCARD packet)
	{
		if (_State == SKILL_STATE.PACKET_WAIT_FOR_BACK_BUTTON)
		{
			GameGlobal.Instance().PrevScene();
		}
		else if (_State == SKILL_STATE.PACKET_WAIT_FOR_PRESET_BUTTON)
		{
			SetState(SKILL_STATE.EQUIP);
			_guiSkillPreset.Show();
		}
		else if (_State == SKILL_STATE.PACKET_WAIT_FOR_PRESET_CHANGE)
		{
			// The preset choice is processed before SetState(EQUIP) so the equip tab is rebuilt
			// from the newly chosen preset.
			_guiSkillPreset.ProcessItemClick(_presetChangeValue);
			SetState(SKILL_STATE.EQUIP);
			_guiSkillPreset.Show();
		}
		else if (_State == SKILL_STATE.PACKET_WAIT_FOR_DISASSEMBLE)
		{
			SetState(SKILL_STATE.DISASSEMBLE);
		}
		else if (_State == SKILL_STATE.EQUIP) {
            _guiSkillPreset.Refresh();
            RefreshDeck();
		}
	}
	
	//기존 리스팅 정보에서 찾아오기//
	public SkillCardItem GetLargeCardItem(int skillCardID)
	{
		for (int i=0; i<_lstSkillCardLarge.Count; ++i)
		{
			SkillCardItem item = _lstSkillCardLarge[i];
			if (item._SkillCard.skillCardInfo.id == skillCardID)
			{
				return item;
			}
		}
		
		return null;
	}

    private bool _firstLoad = true;

    /// <summary>
    /// Rebuilds _lstSkillCardLarge from the already sorted inventory. Cards equipped on the equip
    /// panel (EQUIP) or in any deck (DISASSEMBLE) are left out, copies are grouped by card id in
    /// order of first appearance, and when asked, the picked disassemble counts are carried over by
    /// iteminfo_skill_ID and re-clamped to the new free copies.
    /// </summary>
    public void RefreshInventory(bool bRetainDisassembleCount)
    {
        SetPresetName();

        Dictionary<int, int> dicDisassembleCount = null;
        // Counts are saved before the list is cleared because clearing drops the SkillCardItem
        // objects that hold them.
        if (bRetainDisassembleCount && _lstSkillCardLarge.Count > 0)
        {
            dicDisassembleCount = new Dictionary<int, int>();
            for (int i = 0; i < _lstSkillCardLarge.Count; ++i)
            {
                SkillCardItem cardItem = _lstSkillCardLarge[i];
                if (cardItem == null || cardItem._SkillCard == null || cardItem._Count == 0)
                {
                    continue;
                }
                int type = cardItem._SkillCard.iteminfo_skill_ID;
                int disassembleCount = cardItem.GetDisassembleCount();
                dicDisassembleCount.Add(type, disassembleCount);
            }
        }

        int skillCardCount = GameGlobal.Instance().Inventory._skillCardList.Count;
        _lstSkillCardLarge.Clear();

        for (int i = 0; i < skillCardCount; ++i)
        {
            SkillCard skillCard = GameGlobal.Instance().Inventory._skillCardList[i];

            if (_State == SKILL_STATE.EQUIP && _guiSkillEquip.HasSkillCard(skillCard.seq))
            {
                continue;
            }
            if (_State == SKILL_STATE.DISASSEMBLE && GameGlobal.Instance().Inventory.HasSkillCardInDeck(skillCard.seq))
            {
                continue;
            }

            // Grouping uses the list being built, so the first copy of an id creates its group and
            // later copies join it.
            SkillCardItem cardItem = GetLargeCardItem(skillCard.skillCardInfo.id);
            if (cardItem == null)
            {
                cardItem = new SkillCardItem();
                cardItem.Add(skillCard);
                _lstSkillCardLarge.Add(cardItem);
            }
            else
            {
                cardItem.Add(skillCard);
            }
        }

        if (dicDisassembleCount != null && dicDisassembleCount.Count > 0)
        {
            for (int i = 0; i < _lstSkillCardLarge.Count; ++i)
            {
                SkillCardItem cardItem = _lstSkillCardLarge[i];
                if (cardItem == null || cardItem._SkillCard == null || cardItem._Count == 0)
                {
                    continue;
                }
                int type = cardItem._SkillCard.iteminfo_skill_ID;
                if (!dicDisassembleCount.ContainsKey(type))
                {
                    continue;
                }
                int disassembleCount = dicDisassembleCount[type];
                // SetDisassembleCount re-clamps the count. A card type that had 4 picked but now
                // has 2 free copies comes back with 2.
                cardItem.SetDisassembleCount(disassembleCount);
            }
        }

        for (int i = 0; i < _lstSkillCardLarge.Count; ++i)
        {
            SkillCardItem item = _lstSkillCardLarge[i];

            // The NEW button's direction orders the copies inside each group even when the list is
            // sorted by grade, so it decides which copy is picked first for disassembly.
            if (_sortBtn[(int)SORT_TYPE.NEW]._state == SORT_STATE.INCREASE)
            {
                item.Sort(true);
            }
            else if (_sortBtn[(int)SORT_TYPE.NEW]._state == SORT_STATE.DECREASE)
            {
                item.Sort(false);
            }
        }

        _skillGridReuse._ScrollView.panel.Refresh();



        // The first refresh after opening resets the grid. Later refreshes update the rows and
        // extend the range before the final reset below.
        if (_firstLoad)
        {
            _skillGridReuse.ResetPosition(_lstSkillCardLarge.Count);
        }
        else
        {
            _skillGridReuse.Refresh(_lstSkillCardLarge.Count);
            _skillGridReuse.SetAdditionalRange();
        }
        _firstLoad = false;

        RefreshInventorySize();
        
        _skillGridReuse.ResetPosition(_lstSkillCardLarge.Count);
    }

	public void RefreshInventorySize()
	{
		int	invenCount = GameGlobal.Instance().Inventory._skillCardList.Count;
		int	maxCount = GameGlobal.Instance().Inventory.skillCardMaxCount;

        // The MAX string is chosen only when the count equals the limit exactly.
        if (invenCount == maxCount)
        {
            _lblSkillCount.text = StringManager.Instance().GetSpecialString("SKILL_COUNT_MAX", invenCount.ToString(), maxCount);
        }
        else
        {
            _lblSkillCount.text = StringManager.Instance().GetSpecialString("SKILL_COUNT", invenCount.ToString(), maxCount);
        }
    }

	/// <summary>
	/// Scrolls the grid to the given group. If the group is not in the list, index ends at Count.
	/// </summary>
	public void SetPosInventory(SkillCardItem item)
	{
        int index = 0;
        for (; index < _lstSkillCardLarge.Count; ++index)
        {
            if (_lstSkillCardLarge[index] == item)
            {
                break;
            }
        }
        
        _skillGridReuse.MoveToIndex(index);
	}

	/// <summary>
	/// Clears the selected mark on every visible row without touching the dim state.
	/// </summary>
	private void RefreshLargeCard()
	{
		for (int i=0; i<_skillGridReuse._LstItem.Count; ++i)
		{
            var item = _skillGridReuse._LstItem[i];
			ITEM_skillcard_large_list itemSkillLarge = item.GetComponent<ITEM_skillcard_large_list>();
			if (itemSkillLarge == null)
			{
				continue;
			}
			
			itemSkillLarge.SetSelected(false);
		}
	}
	
	private SkillCardItem GetLargeSkillCardItemByIndex(int index)
	{
		// Indices past the end, which the grid may request, give null. Negative indices are not
		// guarded.
		if (index >= _lstSkillCardLarge.Count)
		{
			return null;
		}
		return _lstSkillCardLarge[index];
	}

	/// <summary>
	/// Dragging is handled only on the equip tab, and the work is split by whether a large
	/// inventory card or a small equipped card is dragged.
	/// </summary>
	public void OnSkillCardDragStart(GUIGodDragDropItem item)
	{
		if (_State != SKILL_STATE.EQUIP)
		{
			return;
		}
		
		if (item._Type == GUIGodDragDropItem.Type.SKILL_LARGE)
		{
			ProcessLargeItemDrag(item as ITEM_skillcard_large_list);
		}
		else if (item._Type == GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP)
		{
			ProcessEquipItemDrag(item as ITEM_skillcard_small_list);
		}
	}
	
	public void OnSkillCardRelease(GUIGodDragDropItem item)
	{
		SetNormal();
		
		if (_State == SKILL_STATE.EQUIP)
		{
			_guiSkillEquip.SetNormal();
		}
	}
	
	public void OnSkillCardDrop(GUIGodDragDropItem srcItem, GUIGodDragDropItem targetItem)
	{
		if (_State != SKILL_STATE.EQUIP)
		{
			return;
		}
		
		_guiSkillEquip.OnSkillCardDrop(srcItem, targetItem);
	}
	
	public void ShowDetailInfo(SkillCard skillCard)
	{
		GameObject ins = PopupManager.ShowPopupEx(new PopupInfo()
		{
			popupType = PopupManager.POPUPTYPE.SKILL_LARGE
		});
		
		if (ins != null)
		{
			Skill_Large_Popup skill_large = ins.GetComponent<Skill_Large_Popup>();
			if (skill_large != null)
				skill_large.Set(_goDetailInfo, skillCard);
		}
	}
	
	/// <summary>
	/// Any type other than GRADE or NEW falls back to SortByGrade. Because that call switches the
	/// type, it uses the grade button's stored direction rather than DECREASE.
	/// </summary>
	public void Sort()
	{
		if (_sortType == SORT_TYPE.GRADE)
		{
			SortByGrade(_sortBtn[(int)_sortType]._state);
		}
		else if (_sortType == SORT_TYPE.NEW)
		{
			SortByNew(_sortBtn[(int)_sortType]._state);
		}
		else
		{
			SortByGrade(SORT_STATE.DECREASE);
		}
	}
		
	/// <summary>
	/// When NEW is already active, sortState is stored. When switching from grade, only the type
	/// changes and the button keeps its previous direction, so the first click on the recent tab
	/// only switches tabs. Ascending means lower seq first.
	/// </summary>
	private void SortByNew(SORT_STATE sortState)
	{
		if (_sortType == SORT_TYPE.NEW)
		{
			_sortBtn[(int)SORT_TYPE.NEW]._state = sortState;
		}
		else
		{
			_sortType = SORT_TYPE.NEW;
		}
		_sortBtn[(int)SORT_TYPE.NEW].SetEnable(true);
		_sortBtn[(int)SORT_TYPE.GRADE].SetEnable(false);
		
		bool isSortUp = (_sortBtn[(int)SORT_TYPE.NEW]._state == SORT_STATE.INCREASE);
		_sortBtn[(int)SORT_TYPE.NEW].SetArrowUp(isSortUp);
		
		GameGlobal.Instance().Inventory._skillCardList.Sort
		(
			(lhs, rhs) =>
			{
				int result = lhs.seq.CompareTo(rhs.seq);
				if (result != 0) 
				{
					return (_sortBtn[(int)SORT_TYPE.NEW]._state == SORT_STATE.INCREASE) ? result : -result;
				}

				return result;
			}
		);
		
		// Disassemble picks survive a re-sort only on the disassemble tab.
		RefreshInventory(_State == SKILL_STATE.DISASSEMBLE ? true : false);
		RefreshLargeCard();
	}
	
	/// <summary>
	/// Compares grade and then skill type, both in the button's direction. For example, grades 3
	/// and 5 give 3 first when ascending and 5 first when descending. Cards equal in both compare
	/// as 0, and List.Sort may leave them in any order.
	/// </summary>
	public void SortByGrade(SORT_STATE sortState)
	{
		if (_sortType == SORT_TYPE.GRADE)
		{
			_sortBtn[(int)SORT_TYPE.GRADE]._state = sortState;
		}
		else
		{
			_sortType = SORT_TYPE.GRADE;
		}
		_sortBtn[(int)SORT_TYPE.NEW].SetEnable(false);
		_sortBtn[(int)SORT_TYPE.GRADE].SetEnable(true);
		
		bool isSortUp = (_sortBtn[(int)SORT_TYPE.GRADE]._state == SORT_STATE.INCREASE);
		_sortBtn[(int)SORT_TYPE.GRADE].SetArrowUp(isSortUp);

		GameGlobal.Instance().Inventory._skillCardList.Sort
		(
			(lhs, rhs) =>
			{
				int result = lhs.grade.CompareTo(rhs.grade);
				if (result != 0) 
				{
					return (_sortBtn[(int)SORT_TYPE.GRADE]._state == SORT_STATE.INCREASE) ? result : -result;
				}
				
                result = lhs.skillCardInfo.type.CompareTo(rhs.skillCardInfo.type);
                if (result != 0)
                {
                    return (_sortBtn[(int)SORT_TYPE.GRADE]._state == SORT_STATE.INCREASE) ? result : -result;
                }
                
				return result;
			}
		);
		
		RefreshInventory(_State == SKILL_STATE.DISASSEMBLE ? true : false);
		RefreshLargeCard();
	}

	//유효성 검사//
	public bool IsValidEquipSkillCard()
	{	
		// Every one of the 9 slots must hold a card that is still in the inventory, can be
		// equipped, and has a skill type not used by an earlier slot. The first failure shows a
		// toast and stops. For example, two slots of the same type fail at the second one.
		List<int> typeList = new List<int>();

		for (int i=0; i<9; ++i)
		{
			ITEM_skillcard_small_list itemSkillSmall = _guiSkillEquip.GetSkillCardBySlotIndex(i);
			if (itemSkillSmall._SkillCard == null)
			{
				PopupManager.ShowToastID("r_skill_set_error");
				return false;
			}
			
			if ( GameGlobal.Instance().Inventory.HasSkillCard(itemSkillSmall._SkillCard.seq) == false )
			{
				PopupManager.ShowToastID("r_skill_set_error");
				return false;
			}
			
            if (itemSkillSmall._SkillCard.skillCardInfo.equip_flag == 0)
			{
				PopupManager.ShowToastID("r_skill_set_error5");
				return false;
			}
			
			if (typeList.Contains(itemSkillSmall._SkillCard.skillCardInfo.type))
			{
				PopupManager.ShowToastID("r_skill_set_error");
				return false;
			}
			
			typeList.Add(itemSkillSmall._SkillCard.skillCardInfo.type);
		}
		
		
		return true;
		
	}
	
	public void SendEquipSkillcardItem()
	{
		// Sends 9 seqs, one per slot in slot order, with 0 for an empty slot, under the current
		// deck index.
		long[] list = new long[9];
		for (int i=0; i<9; ++i)
		{
			ITEM_skillcard_small_list itemSkillSmall = _guiSkillEquip.GetSkillCardBySlotIndex(i);
			if (itemSkillSmall._SkillCard == null)
			{
				list[i] = 0;
			}
			else
			{
				list[i] = itemSkillSmall._SkillCard.seq;
			}
		}
		
		NetworkProcess.Instance().Send_CG_EQUIP_USER_SKILLCARD_DECK(GameGlobal.Instance().SkillDeckInfo.index, list);
	}
	
	public bool IsCombineList(long seq)
	{
		return false;
	}
	
	
	public void SetPresetName()
	{
		int index = GameGlobal.Instance().SkillDeckInfo.index;
		// The stored index starts at 0, so deck index 0 is shown as 1.
		_lblPresetName.text = StringManager.Instance().GetSpecialString("SKILL_PRESET_NAME", index+1);
	}
	
	public void RefreshDeck()
	{
		_guiSkillEquip.RefreshEquiplSkill();
		RefreshInventory(true);
		RefreshLargeCard();
	}
	
	
	void OnButton_btn_tab_equip(GameObject goBtn)
	{
		SetState(SKILL_STATE.EQUIP);
	}
	
	void OnButton_btn_tab_disassemble(GameObject goBtn)
	{
		// The deck must be valid before leaving the equip tab. The guide manager may then take the
		// touch, and a changed deck is saved first, with the switch finished in
		// OnFinishEquipSkillCard.
		if (IsValidEquipSkillCard() == false)
		{
			return;
		}

		if (GameGuideManager.Instance().OnTouchButton(name, goBtn.name))
			return;

		if (_guiSkillEquip.EquipSkillCardChanged())
		{
			_State = SKILL_STATE.PACKET_WAIT_FOR_DISASSEMBLE;
			SendEquipSkillcardItem();
		}
		else
		{
			SetState(SKILL_STATE.DISASSEMBLE);
		}
	}

    void OnButton_btn_recent(GameObject goBtn)
    {
        // Flips the recent button's stored direction. When grade is active, SortByNew ignores this
        // value and only switches tabs.
        SORT_STATE sortState = (_sortBtn[(int)SORT_TYPE.NEW]._state == SORT_STATE.INCREASE) ? SORT_STATE.DECREASE : SORT_STATE.INCREASE;
        SortByNew(sortState);
    }

    void OnButton_btn_level(GameObject goBtn)
    {
        SORT_STATE sortState = (_sortBtn[(int)SORT_TYPE.GRADE]._state == SORT_STATE.INCREASE) ? SORT_STATE.DECREASE : SORT_STATE.INCREASE;
        SortByGrade(sortState);
    }


    void OnButton_btn_book(GameObject btnobj)
    {
        PopupManager.ShowPopupEx(new PopupInfo() {isLock = true, popupType = PopupManager.POPUPTYPE.SKILL_BOOK});
    }
    
	/// <summary>
	/// Validation comes first so an invalid deck blocks leaving. Highlights are cleared, and a
	/// changed deck is saved before the scene changes on the reply.
	/// </summary>
	void OnButton_btn_back(GameObject goBtn)
	{
		if (IsValidEquipSkillCard() == false)
		{
			return;
		}
		
		_clickLargeItem = null;
		OnSkillCardRelease(null);
		
		if (_guiSkillEquip.EquipSkillCardChanged())
		{
			_State = SKILL_STATE.PACKET_WAIT_FOR_BACK_BUTTON;
			SendEquipSkillcardItem();
		}
		else
		{
			GameGlobal.Instance().PrevScene();
		}
	}
	
	void OnButton_btn_preset(GameObject goBtn)
	{
		if (IsValidEquipSkillCard() == false)
		{
			return;
		}
		
		if (_guiSkillEquip.EquipSkillCardChanged())
		{
			_State = SKILL_STATE.PACKET_WAIT_FOR_PRESET_BUTTON;
			SendEquipSkillcardItem();
		}
		else
		{
			_guiSkillPreset.Show();
		}
	}
	
	void OnButton_btn_guide(GameObject goBtn)
	{
		PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.SKILLCARD_GUIDE
			}
		);
	}

	/// <summary>
	/// Opens the inventory expansion popup only when a larger tier exists. The next tier's size is
	/// capped at 300. For example, a current limit of 150 and a next tier of 200 opens the popup,
	/// while a limit of 300 and a next tier of 350 (capped to 300) shows the max toast.
	/// </summary>
	void OnButton_btn_plus(GameObject goBtn)
	{
		int			cur_count = GameGlobal.Instance().Inventory._skillCardList.Count;
		int			cur_info = GameGlobal.Instance().GetCurSkillcardInventoryInfoIndex();
		int			max_info = GameGlobal.Instance().GetMaxSkillcardInventoryInfoIndex();

		// -1 from either index lookup means the tier data cannot be used, so nothing is shown.
		if (cur_info == -1 || max_info == -1)
		{
			GodLib.MLog.Log("SkillCard Inventory Data is Wrong");
			return;
		}
		
		//스킬카드 최대인벤 체크//
		if (cur_info >= max_info)
		{
			PopupManager.ShowToast(StringManager.Instance().GetString("SKILLCARD_INVENTORY_IS_MAX_SIZE"));
			return;
		}

		int maxSkillcardInventoryCount = GameGlobal.Instance().Inventory.skillCardMaxCount;
		int buySkillcardInventoryCount = DataManager.instance._skillcardInventoryInfoList[cur_info+1].inventorySize;
		if (buySkillcardInventoryCount > 300)
		{
			buySkillcardInventoryCount = 300;
		}

		if (maxSkillcardInventoryCount >= buySkillcardInventoryCount)
		{
			PopupManager.ShowToast(StringManager.Instance().GetString("SKILLCARD_INVENTORY_IS_MAX_SIZE"));
			return;
		}

		//인벤 확장 팝업 보여주기//
		PopupManager.ShowPopupEx(new PopupInfo()
		{
			popupType = PopupManager.POPUPTYPE.INC_SKILLCARD_INVENTORY
		}
	    );
	}

	//분해 유물 업데이트//
	public void setDisassembleInventory(int id = -1)
	{
		if (_State != SKILL_STATE.DISASSEMBLE)
		{
			return;
		}
		
		for (int i=0; i<_skillGridReuse._LstItem.Count; ++i)
		{
            var item = _skillGridReuse._LstItem[i];
			ITEM_skillcard_large_list itemSkillLarge = item.GetComponent<ITEM_skillcard_large_list>();
			if (itemSkillLarge == null || itemSkillLarge._SkillCardItem._SkillCard == null)
			{
				continue;
			}
			
			
			int skillCardId = itemSkillLarge._SkillCardItem._SkillCard.iteminfo_skill_ID;
			if ( id != -1 && skillCardId != id)
			{
				continue;
			}
			
			SkillCardItem item2 = GetLargeCardItem(skillCardId);
			if (item2 == null)
			{
				continue;
			}
			
			int disassembleCount 	= item2.GetDisassembleCount();
			int noDeckCount			= item2.GetNoDeckCount();
			itemSkillLarge.SetDisassembleCount(disassembleCount, noDeckCount);
		}
	}
	
	private void OnLargeItemDisassembAddClick(ITEM_skillcard_large_list item)
	{
		if (_State != SKILL_STATE.DISASSEMBLE)
		{
			return;
		}
		_guiSkillDisassemble.ProcessLargeItemAddClick(item);
		
	}
	
	private void OnLargeItemDisassembleReduceClick(ITEM_skillcard_large_list item)
	{
		if (_State != SKILL_STATE.DISASSEMBLE)
		{
			return;
		}
		_guiSkillDisassemble.ProcessLargeItemReduceClick(item);
	}
	
	/// <summary>
	/// Fades the whole screen through its UIPanel; without a panel the call does nothing.
	/// </summary>
	private void SetGameObjectAlpha(float value)
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel)
		{
			panel.alpha = value;
		}	
	}
	
	public bool _bShowSkillcardNoticeCytavikTemp = false;
}
