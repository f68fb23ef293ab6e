/*
 * Drives the skill card draw screen. On each enable it filters the skill card ticket shop list
 * into a premium list and a unique list, then fills a pooled scroll grid of list items for the
 * selected tab, reusing rows across tab switches. After a draw, OnFinishGacha refreshes the rows,
 * looks up the drawn cards in the inventory and opens the result popup. The popup's OK action
 * plays a gold egg flight effect for non-unique products, or just updates the HUD. The effect
 * reads _goldEggIncCount, which other code raises through AddGoldEggIncCount, and anchor points
 * placed by SetEventObjects; cached components exist only after the first OnEnable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GodLib;
using System.Linq;

public class GUIskill_gacha : UIRootEx
{
    public bool _IsRedraw { get; set; }

	/// <summary>
	/// Tab keys. UNSELECTED (0) is what GetSelTab returns when no tab is on, which makes
	/// MakeItemList show no rows.
	/// </summary>
	private enum ENUM_TAB
	{
		UNSELECTED = 0,
        PREMIUM,
		UNIQUE,
	};
	private ENUM_TAB _tab = ENUM_TAB.UNSELECTED;
    /// <summary>
    /// One Tab per registered key, filled by AddTab in InitComponent; a tab whose button object is
    /// not found in the hierarchy is never added.
    /// </summary>
    private Dictionary<ENUM_TAB, Tab> _Tabs = new Dictionary<ENUM_TAB, Tab>();

    //! ------------------------------------------------------------------------------------------
    // 연출에 대한 정보들
    public float EFFECT_USE_START_TICK = 0.1f;                              // 번갠 이팩트 시작
    public float EFFECT_GET_START_TICK = 0.9f;                              // 번갠 이팩트 시작이 끝나고 존속시키는 시간
    public float EFFECT_TRAIL_START_TICK = 0.1f;                            // 꼬리 이펙트 시작
    public float EFFECT_TRAIL_DURATION = 0.8f;                              // 꼬리 이펙트 시간
    /// <summary>
    /// Together with EFFECT_NOISE_TICK_MAX, bounds the spread used in ShowEffect and
    /// ShowGoldEggMovingEffect: the spread grows linearly from this value at one egg towards MAX as
    /// the egg count approaches MAX_TRAIL_EFFECT_COUNT.
    /// </summary>
    public float EFFECT_NOISE_TICK_MIN = 0.3f;                              // 이펙트간 소음 타이밍 최소
    public float EFFECT_NOISE_TICK_MAX = 0.8f;                              // 이펙트간 소음 타이밍 최대
    public float EFFECT_FINISH_TICK = 0.5f;                                 // 다 끝나고 기다리는 시간
    /// <summary>
    /// ShowEffect clamps _goldEggIncCount to this before sizing the trail pool, so it also bounds
    /// how many trail objects are ever created.
    /// </summary>
    public int MAX_TRAIL_EFFECT_COUNT = 15;                                 // 연출 최대 횟수
    public int MAX_FLYING_SOUND_COUNT = 8;                                  // 날아가는 이펙트 중에서 소리가 나는 횟수
    public int MAX_LANDING_SOUND_COUNT = 15;                                // 도착해서 소리가 나는 횟수
    /// <summary>
    /// Eggs to animate in the next ShowEffect. AddGoldEggIncCount adds to it, the tutorial path
    /// sets it directly, and enabling the screen zeroes it; ShowEffect leaves it as is when it
    /// ends.
    /// </summary>
    private int _goldEggIncCount = 0;                                       // 연출 횟수
    private GameObject _goEffectRoot = null;                                // 연출 이펙트 최상위 오브젝트
    private GameObject _goEffectUse = null;                                 // 연출 이펙트 사용점
    private GameObject _goEffectGet = null;                                 // 연출 이펙트 획득점
    //! ------------------------------------------------------------------------------------------

    private UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();  // 스크롤뷰 정보
    private UILabel _lblSkillCount;                                             // 스킬개수
	private GameObject _goBtnPlus;                                              // 스킬 카드 확장 버튼
    private UILabel _lblCaution = null;                                         // 주의사항 문구

    /// <summary>
    /// Guards only InitComponent; the shop lists are rebuilt on every call to Initialize.
    /// </summary>
    private bool _initiazlied = false;
    private GameObject _prefab;
    /// <summary>
    /// Pooled list rows: row i shows entry i of the active tab's list, and rows beyond that count
    /// stay alive but inactive.
    /// </summary>
    private List<GameObject> _lstGrid = new List<GameObject>();
    /// <summary>
    /// Pooled trail objects under _goEffectRoot; the pool grows on demand and never shrinks.
    /// </summary>
    private List<GameObject> _lstMovingEffect = new List<GameObject>();

    private List<SHOP_INFO> _lstPremiumItem = new List<SHOP_INFO>();
    private List<SHOP_INFO> _lstUniqueItem = new List<SHOP_INFO>();

    /// <summary>
    /// Product shown in the result popup when OnFinishGacha gets -1 outside the tutorial; it is set
    /// from outside and reset to -1 on each enable.
    /// </summary>
    public int _privilegeProductID = -1;

    protected override void Awake()
    {
        // Set before base.Awake runs so the base class sees it as false; this screen resolves its
        // own components in InitComponent.
        _BindComponent = false;
        base.Awake();
    }
    /// <summary>
    /// Resolves children by fixed hierarchy paths, loads the row prefab, registers both tabs and
    /// wires the buttons; Initialize calls it once.
    /// </summary>
    void InitComponent()
    {
		_scrollAlways._scrollview = util.GetComponent<UIScrollView>(gameObject, "Anchor/ScrollView");
		_scrollAlways._grid = util.GetComponent<UIGrid>(gameObject, "Anchor/ScrollView/Grid");

        _goEffectRoot = util.Find(gameObject, "Anchor/effect");
        _goEffectUse = util.Find(gameObject, "Anchor/effect/goldEgg_use");
        _goEffectGet = util.Find(gameObject, "Anchor/effect/goldEgg_get");

        _lblCaution = util.GetComponent<UILabel>(gameObject, "AnchorBottom/label_caution");

        _prefab = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Drawing_Popup_List_Item") as GameObject;

        AddTab(ENUM_TAB.PREMIUM, util.Find(gameObject, "Anchor/tab/btn_tab_premium"), OnClickTab);
        AddTab(ENUM_TAB.UNIQUE, util.Find(gameObject, "Anchor/tab/btn_tab_unique"), OnClickTab);

        _lblSkillCount = util.GetComponent<UILabel>(gameObject, "AnchorTop/SKill_count/ico_gold/lblCount");
        _goBtnPlus = util.Find(gameObject, "AnchorTop/SKill_count/btn_plus");

        UIEventListener.Get(_goBtnPlus).onClick = OnButton_btn_plus;
        UIEventListener.Get(util.Find(gameObject, "AnchorTop/btn_back")).onClick = OnButton_Btn_Close;
        UIEventListener.Get(util.Find(gameObject, "AnchorBottom/btn_collection")).onClick = OnButton_Btn_collection;
    }

    void OnEnable()
    {
        // Registers this component's OnButton_Btn_Close by name with BackButtonController.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_Btn_Close", 0.0f);
		
        // Must come before the lines below, because on the first enable it assigns _scrollAlways,
        // the effect objects and the label that they use.
        Initialize();

        // The list is hidden here, and CoShowGameObject shows it again a few frames later.
        SetScrollviewAlpha(0.0f);
        _goEffectRoot.SetActive(false);
        _goEffectGet.SetActive(false);
        _goEffectUse.SetActive(false);

        RefreshInventorySize();
        _IsRedraw = false;
        // Clears any egg count left from an earlier visit, so a stale count cannot feed the next
        // ShowEffect.
        ResetGoldEggIncCount();
        _privilegeProductID = -1;

        // The screen always opens on the premium tab: this selects it, rebuilds the rows and sets
        // the caution text.
        OnClickTab(ENUM_TAB.PREMIUM);

        StartCoroutine("CoShowGameObject");
    }
    /// <summary>
    /// Waits for the end of three frames before making the list visible. The rows rebuilt by
    /// OnClickTab therefore stay transparent during those frames.
    /// </summary>
    private IEnumerator CoShowGameObject()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        SetScrollviewAlpha(1.0f);
    }
    void OnDisable()
    {
        SetScrollviewAlpha(0.0f);
    }

    /// <summary>
    /// Rebuilds both product lists from the skill card ticket shop entries. An entry joins at most
    /// one list, chosen by sell_ItemType, and only when its saleType is 1.
    /// </summary>
    void Initialize()
    {
        if (_initiazlied == false)
        {
            InitComponent();
        }

        _lstPremiumItem.Clear();
        _lstUniqueItem.Clear();

        List<SHOP_INFO> shopInfoList = DataManager.instance.GetShopList(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET);
        for (int i = 0; i < shopInfoList.Count; ++i)
        {
            SHOP_INFO shopInfo = shopInfoList[i];

            //! 프리미엄 스킬 카드(Type 3), 프리미엄 강화 스킬 카드(Type 1), 유저 맞춤 스킬 카드(Type 1), 스테미나 뽑기(type 2)
            if (shopInfo.sell_ItemType == 3 || shopInfo.sell_ItemType == 1 || shopInfo.sell_ItemType == 2)
            {
                //! Saletype이 가챠 상품으로만 판매여야 함.
                if (shopInfo.saleType != 1)
                    continue;
                

                //! 스팸 방지
                if ((int)shopInfo.limitClass == 0)
                {
                    //! 현재 클래스 정보
                    Define.CLASS_TYPE curClassType = GameGlobal.Instance().GetCurClassType();

                    //! ClassTicketInfo -> 클래스별 스토어 판매 정보
                    CLASS_TICKET_INFO info = DataManager.instance._classTicketInfoList[curClassType];
                    // A missing class ticket entry drops the unrestricted product rather than
                    // showing it.
                    if (info == null)
                        continue;

                    //! 클래스별 최고 단계가 현재 클래스면 안됨.
                    if ((int)(curClassType) >= info.highest_package_class)
                    {
                        // Example: if the current class value is 3 and highest_package_class is 3,
                        // the product is hidden; at 4 it is kept.
                        continue;
                    }
                }

                // A product locked to a class is shown only while that class is the current one.
                // limitClass 0 passes this check once it has passed the block above.
                if ((int)shopInfo.limitClass != 0 && shopInfo.limitClass != GameGlobal.Instance().GetCurClassType())
                    continue;

                _lstPremiumItem.Add(shopInfo);
            }
            //! 유니크 카드(Type 20)
            else if (shopInfo.sell_ItemType == 20)
            {
                //! Saletype이 가챠 상품으로만 판매여야 함.
                if (shopInfo.saleType != 1)
                    continue;

                //! 오픈된 클래스의 가챠 상품만 표시한다.
                if (GameGlobal.Instance().IsOpenedClass(shopInfo.limitClass) == false)
                    continue;

                // Unique products are filtered only by saleType and opened class, not by the
                // current class.
                _lstUniqueItem.Add(shopInfo);
            }
        }

        _initiazlied = true;
    }

    /// <summary>
    /// Handles tab clicks and is also called from OnEnable. SelectTab must run before MakeItemList,
    /// because MakeItemList reads the selected tab back through GetSelTab.
    /// </summary>
    private void OnClickTab(ENUM_TAB idx)
    {
        SelectTab(idx);
        MakeItemList();
        
        string caution = string.Empty;
        if(idx == ENUM_TAB.PREMIUM)
        {
            caution = StringManager.Instance().GetString("card_pack_desc");
        }
        else if(idx == ENUM_TAB.UNIQUE)
        {
            caution = StringManager.Instance().GetString("unique_tab_desc");
        }

        // Any other key, such as UNSELECTED, clears the caution label.
        _lblCaution.SetText(caution);
    }
    /// <summary>
    /// Fits the pooled rows to the active list without destroying any: existing rows are
    /// reinitialized, missing ones are instantiated and spare ones are deactivated. Example: with 5
    /// rows and a unique list of 3, rows 0 to 2 are reinitialized and rows 3 and 4 are hidden.
    /// Switching to a premium list of 7 then reactivates rows 0 to 4 and creates rows 5 and 6.
    /// </summary>
    void MakeItemList()
    {
        ENUM_TAB tabType = (ENUM_TAB)GetSelTab();

        int preCnt = _lstGrid.Count;
        int newCount = 0;

        switch (tabType)
        {
        case ENUM_TAB.PREMIUM:
            newCount = _lstPremiumItem.Count;
            break;

        case ENUM_TAB.UNIQUE:
            newCount = _lstUniqueItem.Count;
            break;
        }

        int i = 0;
        for (; i < newCount; ++i)
        {
            if (i < preCnt)
                ChangeItemList(tabType, i);
            else
                AddItemList(tabType, i);
        }
        // i continues from newCount, so only the surplus rows are hidden.
        for (; i < _lstGrid.Count; ++i)
            _lstGrid[i].SetActive(false);


        // Repositions only after every row is active or hidden, then keeps the scroll view within
        // its bounds so a shorter list does not leave the view scrolled past its end.
        _scrollAlways._grid.Reposition();
        _scrollAlways.Reposition(false);
        _scrollAlways._scrollview.RestrictWithinBounds(false);
    }
    /// <summary>
    /// Creates the row for index and appends it to _lstGrid, so callers must add rows in index
    /// order, as MakeItemList does.
    /// </summary>
    void AddItemList(ENUM_TAB tabType, int index)
    {
        SHOP_INFO shopInfo = null;
        bool isUniqueType = false;
        switch (tabType)
        {
        case ENUM_TAB.PREMIUM:
            shopInfo = _lstPremiumItem[index];
            break;
        case ENUM_TAB.UNIQUE:
            shopInfo = _lstUniqueItem[index];
            isUniqueType = true;
            break;
        }

        // Reached only for the UNSELECTED key, which MakeItemList never passes with a nonzero
        // count.
        if (shopInfo == null)
            return;

        GameObject go = GameObject.Instantiate(_prefab);
        go.name = string.Format("Shop_List ({0})", index);

        Skillcard_Drawing_Popup_List_Item item = go.AddComponent<Skillcard_Drawing_Popup_List_Item>();
        item.Initialize(shopInfo, isUniqueType);

        _lstGrid.Add(go);
        go.transform.parent = _scrollAlways._grid.transform;
        // The row starts to the right of the grid; the Reposition in MakeItemList then moves it
        // into place.
        go.transform.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
        go.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Reuses an existing row for another product. The row is reactivated first, since MakeItemList
    /// may have hidden it on an earlier tab switch.
    /// </summary>
    void ChangeItemList(ENUM_TAB tabType, int index)
    {
        _lstGrid[index].SetActive(true);

        SHOP_INFO shopInfo = null;
        bool isUniqueType = false;
        switch (tabType)
        {
        case ENUM_TAB.PREMIUM:
            shopInfo = _lstPremiumItem[index];
            break;
        case ENUM_TAB.UNIQUE:
            shopInfo = _lstUniqueItem[index];
            isUniqueType = true;
            break;
        }

        Skillcard_Drawing_Popup_List_Item item = _lstGrid[index].GetComponent<Skillcard_Drawing_Popup_List_Item>();
        // A row without the item component stays active but keeps its old product.
        if (item == null)
            return;

        item.Initialize(shopInfo, isUniqueType);
    }

    void OnButton_Btn_Close(GameObject goBtn)
    {
        Close();
    }
    /// <summary>
    /// Leaves this screen through GameGlobal's PrevScene.
    /// </summary>
    void Close()
    {
        GameGlobal.Instance().PrevScene();
    }
    void OnButton_Btn_collection(GameObject goBtn)
    {
        PopupManager.ShowPopupEx(new PopupInfo()
        {
            isLock = true,
            popupType = PopupManager.POPUPTYPE.SKILL_BOOK
        });
    }

    /// <summary>
    /// Receives the drawn skills after a purchase; productID -1 means the caller named no product.
    /// Tutorial draws also pass an egg count and a product position, which ShowEffect uses in place
    /// of a shop lookup.
    /// </summary>
    public void OnFinishGacha(USER_ITEM_SKILL[] userItemSkills, int productID = -1, bool isTutorial = false
        , int tutorialGoldEgg = 0, int tutorialProductPos = 0)
    {
        //! 이전에 생성된 뽑기 리스트 화면 상태(개수 남은 개수)를 갱신함.
        for (int i = 0; i < _lstGrid.Count; i++)
        {
            // Every pooled row is refreshed, including inactive ones; the flag passed is false
            // only for tutorial draws.
            _lstGrid[i].GetComponent<Skillcard_Drawing_Popup_List_Item>().Refresh(!isTutorial);
        }

        //! 가차로 뽑은 획득 스킬 카드 리스트 얻어옴.
        List<SkillCard> lstSkillCard = new List<SkillCard>();
        for (int i = 0; i < userItemSkills.Length; i++)
        {
            // Entries with a seq of zero or less are skipped, so the popup can receive fewer cards
            // than the array holds.
            if (userItemSkills[i].seq <= 0) continue;

            SkillCard skillCard = GameGlobal.Instance().Inventory.GetSkillCard(userItemSkills[i].seq);
            lstSkillCard.Add(skillCard);
            MLog.Log("OnFinishGacha. skillcard seq : " + userItemSkills[i].seq);
        }

        //! ㅎㄴ번 뽑기 버튼 클릭시 선택했던 가챠 상품 ID는 따로 설정 안되므로 구분
        if (!isTutorial && productID == -1)
            productID = _privilegeProductID;

        //! 뽑기 결과 화면 Popup 띄움.
        ShowGachaResultPopup(productID, lstSkillCard, isTutorial, tutorialGoldEgg, tutorialProductPos);
    }
    /// <summary>
    /// Chooses between two popup setups. If a shop entry is found for a non-tutorial draw, the
    /// popup offers another draw for non-unique products, and on OK it plays the egg effect or
    /// updates the HUD. Otherwise the popup has no product and no further draw, and on OK it plays
    /// the effect only when a tutorial egg count is given.
    /// </summary>
    void ShowGachaResultPopup(int productID, List<SkillCard> lstSkillCard, bool isTutorial, int tutorialGoldEgg, int tutorialProductPos)
    {
        SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(productID);
        if (shopInfo != null && !isTutorial)
        {
            // Type 20 is the same value Initialize uses to route products to the unique tab.
            bool bIsUnique = shopInfo.sell_ItemType == 20;

            Skillcard_Gacha_Result_Popup.ARG arg = new Skillcard_Gacha_Result_Popup.ARG();
            arg._OneMore = !bIsUnique;
            arg._ShopInfo = shopInfo;
            arg._LstSkillCard = lstSkillCard;
            arg._productID = productID;

            PopupManager.ShowPopupEx(new PopupInfo()
            {
                popupType = PopupManager.POPUPTYPE.SKILLCARD_GACHA_RESULT,
                hasCamera = true,
                arg = arg,
                okAction = () =>
                {
                    StopCoroutine("ShowEffect");

                    if (!bIsUnique)
                    {
                        // An egg count of 0 makes ShowEffect use _goldEggIncCount as accumulated
                        // so far and place the anchors from productID.
                        StartCoroutine(ShowEffect(productID, 0, 0));
                    }                    
                    else
                    {
                        GUIManager.Instance.UpdateBaseHud();
                    }

                    //for ui update
                    RefreshInventorySize();
                }
            });
        }
        else
        {
            Skillcard_Gacha_Result_Popup.ARG arg = new Skillcard_Gacha_Result_Popup.ARG();
            arg._OneMore = false;
            arg._ShopInfo = null;
            arg._LstSkillCard = lstSkillCard;
            arg._productID = -1;

            PopupManager.ShowPopupEx(new PopupInfo()
            {
                popupType = PopupManager.POPUPTYPE.SKILLCARD_GACHA_RESULT,
                hasCamera = true,
                arg = arg,
                okAction = () =>
                {
                    StopCoroutine("ShowEffect");
                    if (tutorialGoldEgg > 0)
                    {
                        // productID here may be -1 or a product with no shop entry. Because the
                        // egg count is above zero, ShowEffect ignores the shop lookup and places
                        // the anchors by tutorialProductPos.
                        StartCoroutine(ShowEffect(productID, tutorialGoldEgg, tutorialProductPos));
                    }
                    //for ui update
                    RefreshInventorySize();
                }
            });

            //for ui update
            RefreshInventorySize();
        }
    }

    /// <summary>
    /// Opens the inventory expansion popup only when a larger tier exists and its size, capped at
    /// 300, is above the current capacity. Otherwise it shows the max size toast, or only logs when
    /// either tier index is -1. Example: a next tier of 320 is capped to 300, so with a capacity of
    /// 300 the toast is shown.
    /// </summary>
    private void OnButton_btn_plus(GameObject goBtn)
    {
        int curSkillCardCount = GameGlobal.Instance().Inventory._skillCardList.Count;
		int curSkillCardInventoryIndex = GameGlobal.Instance().GetCurSkillcardInventoryInfoIndex();
		int maxSkillCardInventoryIndex = GameGlobal.Instance().GetMaxSkillcardInventoryInfoIndex();

		if( curSkillCardInventoryIndex == -1 || maxSkillCardInventoryIndex == -1 )
		{
			MLog.Log("SkillCard Inventory Data is Wrong");
			return;
		}
		if(curSkillCardInventoryIndex >= maxSkillCardInventoryIndex)
		{
			PopupManager.ShowToast(StringManager.Instance().GetString("SKILLCARD_INVENTORY_IS_MAX_SIZE"));
			return;
		}	

        int skillCardInventorySize = GameGlobal.Instance().Inventory.skillCardMaxCount;

        // The +1 index stays within the maximum index because of the check above.
        int nextSkillCardCount = DataManager.instance._skillcardInventoryInfoList[curSkillCardInventoryIndex + 1].inventorySize;
        if( nextSkillCardCount > 300 )
            nextSkillCardCount = 300;

        if (skillCardInventorySize >= nextSkillCardCount)
        {
            PopupManager.ShowToast(StringManager.Instance().GetString("SKILLCARD_INVENTORY_IS_MAX_SIZE"));
            return;
        }

        PopupManager.ShowPopupEx(new PopupInfo()
        {
            popupType = PopupManager.POPUPTYPE.INC_SKILLCARD_INVENTORY
        });
    }

	/// <summary>
	/// Uses the SKILL_COUNT_MAX text only when the card count exactly equals capacity; any other
	/// count, including one above capacity, uses SKILL_COUNT.
	/// </summary>
	public void RefreshInventorySize()
	{
		int curSkillCardCount = GameGlobal.Instance().Inventory._skillCardList.Count;
		int skillCardInventorySize = GameGlobal.Instance().Inventory.skillCardMaxCount;
		
		if(curSkillCardCount == skillCardInventorySize)
			_lblSkillCount.text = StringManager.Instance().GetSpecialString("SKILL_COUNT_MAX", curSkillCardCount.ToString(), skillCardInventorySize);
		else
			_lblSkillCount.text = StringManager.Instance().GetSpecialString("SKILL_COUNT", curSkillCardCount.ToString(), skillCardInventorySize);
	}

    /// <summary>
    /// Entry point for a repeat draw of productID.
    /// </summary>
    public void RedrawByPopupResult(int productID)
    {
        StopCoroutine(CoRedraw(productID));
        StartCoroutine(CoRedraw(productID));
    }
    /// <summary>
    /// Checks every 0.1 s whether the result popup is still present, and stops waiting after
    /// roughly one second even if it is. It then tries one draw on the first row whose product ID
    /// matches; if no row matches, nothing happens.
    /// </summary>
    IEnumerator CoRedraw(int productID)
    {
        float time = 0.0f;
        while (true)
        {
            Skillcard_Gacha_Result_Popup popupRoot = GUIManager.Instance.GetPopupRoot<Skillcard_Gacha_Result_Popup>();
            if (popupRoot == null)
                break;

            yield return new WaitForSeconds(0.1f);
            if (time >= 1.0f)
                break;

            time += 0.1f;
        }

        for (int i = 0; i < _lstGrid.Count; ++i)
        {
            //! 다시 뽑기에 쓰일 뽑기 상품 정보를 찾는다.
            if (_lstGrid[i].GetComponent<Skillcard_Drawing_Popup_List_Item>().GetProductID() == productID)
            {
                //! 1회 뽑기를 sell_PriceType에 정의된 값으로 뽑기를 시도한다.
                bool ret = _lstGrid[i].GetComponent<Skillcard_Drawing_Popup_List_Item>().TryPurchace(null);
                
                //! 시도 했음에도 뽑기가 안되었을 경우.
                if (!ret)
                {
                    //! 시도 불가능한 이유를 팝업으로 띄운다.
                    SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(productID);
                    // When TryPurchace returns false, the screen still plays the egg effect for
                    // non-unique products or updates the HUD for unique ones, and it refreshes the
                    // count label.
                    if (shopInfo != null)
                    {
                        bool bIsUnique = shopInfo.sell_ItemType == 20;
                        if (!bIsUnique)
                        {
                            StartCoroutine(ShowEffect(productID, 0, 0));
                        }
                        else
                        {
                            GUIManager.Instance.UpdateBaseHud();
                        }
                    }

                    //to clear pop local data
                    RefreshInventorySize();
                }

                // Only the first matching row is tried.
                break;
            }
        }
    }

    /// <summary>
    /// Places the two effect anchors for productID and reports whether it could. It needs both
    /// anchors, the HUD gold egg icon and a row whose product matches. _goEffectUse is paired with
    /// that row's bonus icon and _goEffectGet with the HUD icon through util.TransToUIWorldPoint;
    /// the trail later flies from the first to the second.
    /// </summary>
    private bool SetEventObjects(int productID)
    {
        if (_goEffectUse == null || _goEffectGet == null)
            return false;

        GameObject goStart = GUIManager.Instance.GetGoldEggIcon();
        if (goStart == null)
            return false;
        
        GameObject goEnd = null;
        for (int i = 0; i < _lstGrid.Count; ++i)
        {
            Skillcard_Drawing_Popup_List_Item item = _lstGrid[i].GetComponent<Skillcard_Drawing_Popup_List_Item>();
            if (item != null && item.GetProductID() == productID)
            {
                goEnd = item.GetBonusIcon().gameObject;
                break;
            }
        }
        if (goEnd == null)
            return false;

        util.TransToUIWorldPoint(_goEffectUse, goEnd);
        util.TransToUIWorldPoint(_goEffectGet, goStart);

        return true;
    }

    /// <summary>
    /// Plays the gold egg flight for one draw. With a tutorial egg count it sets the count directly
    /// and places the anchors by tutorialProductPos without checking the result. Otherwise a
    /// missing shop entry or a failed placement just updates the HUD and stops. It then starts
    /// three child coroutines, waits only for the get effect plus EFFECT_FINISH_TICK, and finally
    /// updates the HUD and hides everything.
    /// </summary>
    private IEnumerator ShowEffect(int productID, int tutorialGoldEggCount, int tutorialProductPos)
    {
        SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(productID);
      
        //! 가져오는 황금알 개수가 지정된 상항인 경우
        // 튜토리얼 가챠는 연출하지 않고 hud만 갱신해준다.
        if (0 < tutorialGoldEggCount)
        {
            _goldEggIncCount = tutorialGoldEggCount;
            SetEventObjects(tutorialProductPos);
        }
        else if (null == shopInfo || false == SetEventObjects(productID))
        {
            GUIManager.Instance.UpdateBaseHud();

            yield break;
        }

        // Clamping happens before SetGoldEggMovingEffect, so the trail pool never needs more than
        // MAX_TRAIL_EFFECT_COUNT objects.
        if (_goldEggIncCount > MAX_TRAIL_EFFECT_COUNT)
        {
            _goldEggIncCount = MAX_TRAIL_EFFECT_COUNT;
        }

        // hud의 황금알 위에 이팩트 추가
        _goEffectRoot.SetActive(false);
        _goEffectUse.SetActive(false);
        _goEffectGet.SetActive(false);
        // Switching the root off before on makes it go through a fresh activation, even if an
        // earlier run left it active.
        _goEffectRoot.SetActive(true);

        // Must come before ShowGoldEggMovingEffect, which indexes _lstMovingEffect up to
        // _goldEggIncCount.
        SetGoldEggMovingEffect();

        // 연출의 신빙성을 높이기 위해 일정 텀을 잡아서 연출
        float term = 0.0f;
        // Worked example with the default values and 4 eggs: tick = 0.3 + 0.5 * 3 / 15 = 0.4 and
        // term = 0.4 / 4 = 0.1, which the line below turns into 0.1 * 4 + 0.2 = 0.6 s. With 1 egg,
        // term stays 0 and ends as 0.2 s.
        float effectNoiseTick = EFFECT_NOISE_TICK_MIN + (EFFECT_NOISE_TICK_MAX - EFFECT_NOISE_TICK_MIN) * (_goldEggIncCount - 1) / MAX_TRAIL_EFFECT_COUNT;
        if (effectNoiseTick > 0.0f && _goldEggIncCount > 1)
        {
            term = effectNoiseTick / _goldEggIncCount;
        }
        // 연출량에 이팩트들이 왔다갔다 하므로 적당히 그 시간을 더해줌
        term = (term * _goldEggIncCount) + 0.2f;

        // 꼬리 연출
        StartCoroutine(ShowGoldEggMovingEffect(EFFECT_TRAIL_START_TICK, EFFECT_TRAIL_DURATION));
        // 버튼 이팩트
        StartCoroutine(ShowGoldEggEffect(EFFECT_USE_START_TICK, _goEffectUse));
        // 얻은 이팩트
        yield return StartCoroutine(ShowGoldEggEffectTerm(EFFECT_GET_START_TICK, term, _goEffectGet));

        // 실제 연출 끝나고 기다리는 시간
        yield return new WaitForSeconds(EFFECT_FINISH_TICK);

        //! 황금알 연출(황금알이 보너스 버튼에서 생성되서 적용된 아이콘으로 이동) 후 아이콘을 HUD 갱신
        GUIManager.Instance.UpdateBaseHud();
        // In the 4-egg example this cleanup runs about 0.9 + 0.6 + 0.5 = 2.0 s after the effect
        // starts; the trail and use coroutines are not waited on.
        _goEffectRoot.SetActive(false);
        _goEffectUse.SetActive(false);
        _goEffectGet.SetActive(false);
        // Removes each trail's CBezier and hides it, keeping the objects in the pool for the next
        // run.
        ClearMovingEffect();
    }
    /// <summary>
    /// Hides the effect, waits delayTime if it is positive, then shows it; used for the anchor at
    /// the row's bonus icon.
    /// </summary>
    private IEnumerator ShowGoldEggEffect(float delayTime, GameObject goEffect)
    {
        if (goEffect == null)
            yield break;

        goEffect.SetActive(false);

        if (delayTime > 0.0f)
            yield return new WaitForSeconds(delayTime);

        goEffect.SetActive(true);
    }
    /// <summary>
    /// Works like ShowGoldEggEffect, but also plays the object's ParticleSystem for term seconds
    /// and then stops it. The object stays active after the stop.
    /// </summary>
    private IEnumerator ShowGoldEggEffectTerm(float delayTime, float term, GameObject goEffect)
    {
        if (goEffect == null)
            yield break;

        goEffect.SetActive(false);

        if (delayTime > 0.0f)
            yield return new WaitForSeconds(delayTime);

        goEffect.SetActive(true);
        goEffect.GetComponent<ParticleSystem>().Play();

        if (term > 0.0f)
            yield return new WaitForSeconds(term);

        goEffect.GetComponent<ParticleSystem>().Stop();
    }
    /// <summary>
    /// Prepares the trail pool for _goldEggIncCount eggs: a negative count is reset to 0, existing
    /// trails are cleared, and only the shortfall is instantiated. Example: with 6 trails pooled
    /// and 9 eggs, 3 new inactive trails are added under _goEffectRoot.
    /// </summary>
    private void SetGoldEggMovingEffect()
    {
        if (_goldEggIncCount <= 0)
            ResetGoldEggIncCount();

        ClearMovingEffect();

        if (_goldEggIncCount > _lstMovingEffect.Count())
        {
            for (int i = 0, cnt = _goldEggIncCount - _lstMovingEffect.Count(); i < cnt; ++i)
            {
                GameObject goPrefab = ResourceManager.Load<GameObject>("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardGacha_goldEgg_trail");
                GameObject go = ResourceManager.Instantiate(goPrefab, _goEffectRoot.transform, _goEffectRoot.layer);
                go.SetActive(false);
                _lstMovingEffect.Add(go);
            }
        }
    }
    /// <summary>
    /// Moves each trail from _goEffectUse to _goEffectGet. First every trail gets a CBezier with
    /// its own value i * noize; with 4 eggs and the default values, noize is 0.4 / 4 = 0.1, giving
    /// 0, 0.1, 0.2 and 0.3. After delayTime, every trail is placed at the start point, shown and
    /// started in a single pass.
    /// </summary>
    private IEnumerator ShowGoldEggMovingEffect(float delayTime, float showTime)
    {
        GameObject goFrom = _goEffectUse;
        GameObject goTo = _goEffectGet;

        float noize = 0.0f;
        float effectNoiseTick = EFFECT_NOISE_TICK_MIN + (EFFECT_NOISE_TICK_MAX - EFFECT_NOISE_TICK_MIN) * (_goldEggIncCount - 1) / MAX_TRAIL_EFFECT_COUNT;
        if (effectNoiseTick > 0.0f && _goldEggIncCount > 0)
        {
            noize = effectNoiseTick / _goldEggIncCount;
        }

        for (int i = 0; i < _goldEggIncCount; ++i)
        {
            CBezier bezier = util.GetOrAddComponent<CBezier>(_lstMovingEffect[i]);

            // Only the first MAX_LANDING_SOUND_COUNT trails get the landing sound callback; with
            // the default values this covers all 15 possible trails.
            if (i < MAX_LANDING_SOUND_COUNT)
                bezier.SetData(goFrom.transform, goTo.transform, _lstMovingEffect[i], i * noize, showTime, EndGoldEggSound);
            else
                bezier.SetData(goFrom.transform, goTo.transform, _lstMovingEffect[i], i * noize, showTime, null);
        }

        if (delayTime > 0.0f)
            yield return new WaitForSeconds(delayTime);

        for (int i = 0; i < _goldEggIncCount; ++i)
        {
            CBezier bezier = util.GetComponent<CBezier>(_lstMovingEffect[i]);

            _lstMovingEffect[i].transform.position = goFrom.transform.position;
            _lstMovingEffect[i].SetActive(true);
            bezier.StartMoving();

            // Flying sounds start for at most MAX_FLYING_SOUND_COUNT trails, all at the same
            // moment.
            if (i < MAX_FLYING_SOUND_COUNT)
                StartGoldEggSound();
        }
    }

    private void ClearMovingEffect()
    {
        for (int i = 0; i < _lstMovingEffect.Count(); ++i)
        {
            // Removing CBezier makes the next ShowGoldEggMovingEffect add a new one through
            // GetOrAddComponent.
            GameObjectEx.RemoveComponent(_lstMovingEffect[i], typeof(CBezier));
            _lstMovingEffect[i].SetActive(false);
        }
    }
    private void StartGoldEggSound()
    {
        SoundInfo soundInfo = new SoundInfo()
        {
            isBGM = false,
            soundName = "Sound/UI_GoldenEgg_Flying_Dust"
        };

        SoundManager.instance.Play(soundInfo);
    }
    private void EndGoldEggSound()
    {
        SoundInfo soundInfo = new SoundInfo()
        {
            isBGM = false,
            soundName = "Sound/UI_GoldenEgg_Landing_Dust"
        };

        SoundManager.instance.Play(soundInfo);
    }

    /// <summary>
    /// Raises the egg count for the next ShowEffect; repeated calls add up until a reset or the
    /// next enable.
    /// </summary>
    public void AddGoldEggIncCount(int cnt)
    {
        _goldEggIncCount += cnt;
    }
    public void ResetGoldEggIncCount()
    {
        _goldEggIncCount = 0;
    }

    private Coroutine _coSkillCardClassUpEffect;
    /// <summary>
    /// Restarts the class change animation on the rows, first stopping any run still in progress
    /// through the kept handle.
    /// </summary>
    public void ShowSkillCardClassUpEffect()
    {
        if(_coSkillCardClassUpEffect != null)
        {
            StopCoroutine(_coSkillCardClassUpEffect);
            _coSkillCardClassUpEffect = null;
        }

        _coSkillCardClassUpEffect = StartCoroutine("CoSkillCardClassUpEffect");
    }

    /// <summary>
    /// Sets the alpha of the whole list through the scroll view's UIPanel, and does nothing if
    /// there is no panel; InitComponent must have run first.
    /// </summary>
    private void SetScrollviewAlpha(float value)
    {
        UIPanel panel = _scrollAlways._scrollview.GetComponent<UIPanel>();
        if (panel)
        {
            panel.alpha = value;
        }
    }
    /// <summary>
    /// Shows every row as the previous class (current value minus one), waits 0.7 s, plays each
    /// row's change effect, waits another 0.7 s, then shows the current class, about 1.4 s after
    /// the first frame.
    /// </summary>
    private IEnumerator CoSkillCardClassUpEffect()
    {
        yield return null;

        Define.CLASS_TYPE curClassType = GameGlobal.Instance().GetCurClassType();
        // 이전 클래스 모습 보여 주기.
        for(int itemIndex = 0; itemIndex < _lstGrid.Count; ++itemIndex)
        {
            Skillcard_Drawing_Popup_List_Item item = _lstGrid[itemIndex].GetComponent<Skillcard_Drawing_Popup_List_Item>();
            item.forcedChangeClass((Define.CLASS_TYPE)((int)curClassType-1));
        }

        // 변화를 보여 주기 전 대기
        yield return new WaitForSeconds(0.7f);

        // 변화 보여 주기
        for(int itemIndex = 0; itemIndex < _lstGrid.Count; ++itemIndex)
        {
            Skillcard_Drawing_Popup_List_Item item = _lstGrid[itemIndex].GetComponent<Skillcard_Drawing_Popup_List_Item>();
            item.showChangeClassEffect();
        }

        // 이펙트 타임 만큼 대기.
        yield return new WaitForSeconds(0.7f);

        // 변한 이후 display class로 변경
        for(int itemIndex = 0; itemIndex < _lstGrid.Count; ++itemIndex)
        {
            Skillcard_Drawing_Popup_List_Item item = _lstGrid[itemIndex].GetComponent<Skillcard_Drawing_Popup_List_Item>();
            item.forcedChangeClass(curClassType);
        }
    }

	/// <summary>
	/// Wraps one tab button: its on and off children show the selected state, and a click reports
	/// the tab's key through the callback given to Init.
	/// </summary>
	class Tab
	{
		private ENUM_TAB _idx;
		private GameObject _goSelf;
		private GameObject _goOn;
		private GameObject _goOff;
        private bool _status;

		System.Action<ENUM_TAB> _cb = null;

        public Tab()
        {

        }

		public void Init(ENUM_TAB idx, GameObject go, System.Action<ENUM_TAB> cb)
		{
			_idx = idx;
            _goSelf = go;
			_goOn = util.Find(go, "on");
			_goOff = util.Find(go, "off");
			_cb = cb;
            _status = false;

            // A click only reports the key; the selection state changes when the callback reaches
            // SelectTab.
            UIEventListener.Get(_goSelf).onClick = OnButton_Click_Tab;
        }

		/// <summary>
		/// Shows exactly one of the on and off children and records the state that GetSelTab reads.
		/// </summary>
		public void SetStatus(bool flag)
		{
			_goOn.SetActive(flag);
			_goOff.SetActive(!flag);
            _status = flag;
        }
        public bool GetStatus()
        {
            return _status;
        }
        public ENUM_TAB GetTabIdx()
        {
            return _idx;
        }

        void OnButton_Click_Tab(GameObject go)
        {
            if (_cb != null)
            {
                _cb(_idx);
            }
        }
	}
	/// <summary>
	/// Ignores a key that is already present and a button object that was not found, so a missing
	/// tab simply does not exist in _Tabs.
	/// </summary>
	void AddTab(ENUM_TAB idx, GameObject go, System.Action<ENUM_TAB> cb)
	{
		if (_Tabs.ContainsKey(idx) || go == null)
			return;
		Tab tab = new Tab();
		tab.Init(idx, go, cb);
		_Tabs.Add(idx, tab);
	}
	/// <summary>
	/// Turns on only the tab with the given key and turns off all the others; passing UNSELECTED
	/// turns every tab off.
	/// </summary>
	void SelectTab(ENUM_TAB selected_idx)
	{
		Dictionary<ENUM_TAB, Tab>.Enumerator it = _Tabs.GetEnumerator();
		while (it.MoveNext())
		{
			ENUM_TAB idx = it.Current.Key;
            Tab tab = it.Current.Value;

			if (idx == selected_idx)
			{
                tab.SetStatus(true);
			}	
			else
			{
                tab.SetStatus(false);
            }
        }
    }
	/// <summary>
	/// Returns the key of the first tab found switched on, or UNSELECTED if none is.
	/// </summary>
	ENUM_TAB GetSelTab()
	{
		Dictionary<ENUM_TAB, Tab>.Enumerator it = _Tabs.GetEnumerator();
		while (it.MoveNext())
		{
            Tab tab = it.Current.Value;
            if (tab.GetStatus())
            {
                return tab.GetTabIdx();
            }
        }

		return ENUM_TAB.UNSELECTED;
	}
}
