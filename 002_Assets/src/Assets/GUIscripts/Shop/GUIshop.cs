/*
 * Runs the shop screen, which shows four product lists (gem, gold, joy, subscription) one at a
 * time in a scroll grid that reuses a shared pool of row objects. Each time the object is enabled,
 * CoInitialize runs. On the first run it also loads the row prefab and binds child objects and
 * click handlers. On every run it refills the lists from DataManager, filtered by sale type and
 * player level and sorted by displayOrder, then picks the tab from GameGlobal's current shop type.
 * Tab clicks go through ProcessOnButton, which switches the tab visuals and bottom panels,
 * rebuilds the rows and, on the subscription tab only, starts a coroutine that keeps polling
 * purchase state. A separate golden egg sequence places effect anchors on a row and a HUD icon,
 * flies pooled trail effects between them with sounds, then updates the HUD and calls the caller's
 * callback.
 */
using System;
using System.Linq;
using System.Text;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GUIshop : UIRootEx
{
    /// <summary>
    /// Holds the scroll view and the grid that rows are parented under; Reposition is called after
    /// every change to the set of visible rows.
    /// </summary>
    private UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();
    private GameObject _prefab;
    /// <summary>
    /// Row pool shared by all tabs. It only grows: rows past the current tab's item count are
    /// deactivated, not destroyed, so row i always pairs with item i of the selected list.
    /// </summary>
    private List<GameObject> _lstGrid = new List<GameObject>();
    /// <summary>
    /// Product lists for each tab, rebuilt by InitShopList and cleared by the back button.
    /// </summary>
    private List<IAP_INFO> _lstInapInfo = new List<IAP_INFO>();
    private List<SHOP_INFO> _lstShopGoldInfo = new List<SHOP_INFO>();
    private List<SHOP_INFO> _lstShopJoyInfo = new List<SHOP_INFO>();
    private List<IAP_INFO> _lstInapSubscriptionInfo = new List<IAP_INFO>();
    private UILabel _lbVipExp;
    private UIProgressBar _pgbVipExp;
    private GameObject _goAlarm;
    private UISprite _spIconVip;
    private GameObject _goVipInfo;
    private GameObject _goVipInfoCaution;
    private GameObject _goSubscriptionInfo;
    private GameObject _goEmpty;
    private Dictionary<Define.VIP_LEVEL, string> _strVipGrade = new Dictionary<Define.VIP_LEVEL, string>();
    /// <summary>
    /// Set true at the end of CoInitialize, so the prefab load and component binding happen once;
    /// later enables only refresh the lists and the tab.
    /// </summary>
    private bool _initialized = false;

    /// <summary>
    /// Values double as indices into the tab object arrays below, and MAX gives their length.
    /// </summary>
    public enum TAB_TYPE
    {
        GEM = 0,
        GOLD,
        JOY,
        SUBSCRIPTION,
        MAX,
    }

    GameObject[] _goTab = new GameObject[(int)TAB_TYPE.MAX];
    GameObject[] _goTabOn = new GameObject[(int)TAB_TYPE.MAX];
    GameObject[] _goTabOff = new GameObject[(int)TAB_TYPE.MAX];
    GameObject _goSpecialNew;
    /// <summary>
    /// The subscription tab's starting position is captured once, so it can be put back after it
    /// was moved into the hidden joy tab's slot.
    /// </summary>
    bool _bMakeOriginalSubscriptionPos = false;
    Vector3 _originalSubscriptionPos;

    GameObject _goEffectRoot;
    GameObject _goEffectUse;
    GameObject _goEffectGet;
    /// <summary>
    /// Number of trail effects to fly. ShowEffect sets it from the product's goldenegg_value,
    /// capped at MAX_TRAIL_EFFECT_COUNT.
    /// </summary>
    int _goldEggIncCount;
    /// <summary>
    /// Timings are in seconds. They are public, so Unity serialises them and they can be tuned per
    /// instance in the Inspector.
    /// </summary>
    public float EFFECT_USE_START_TICK = 0.1f;
    public float EFFECT_GET_START_TICK = 0.9f;
    public float EFFECT_TRAIL_START_TICK = 0.1f;
    public float EFFECT_TRAIL_DURATION = 0.8f;
    public float EFFECT_NOISE_TICK_MIN = 0.3f;
    public float EFFECT_NOISE_TICK_MAX = 0.8f;
    public float EFFECT_FINISH_TICK = 0.5f;
    public int MAX_TRAIL_EFFECT_COUNT = 15;
    public int MAX_FLYING_SOUND_COUNT = 8;
    public int MAX_LANDING_SOUND_COUNT = 15;
    /// <summary>
    /// Pool of trail effect instances. It grows to the largest count requested and is hidden
    /// between runs, not destroyed.
    /// </summary>
    List<GameObject> _lstMovingEffect = new List<GameObject>();

    protected override void Awake()
    {
        // Set before base.Awake runs, so the base initialisation already sees the value; this
        // class resolves its own child objects in InitComponent.
        _BindComponent = false;
        base.Awake();
    }

    /// <summary>
    /// Resolves child objects by hierarchy path and wires click handlers. The paths must match the
    /// prefab layout. It must run before any field below is used, and CoInitialize calls it only on
    /// the first enable.
    /// </summary>
    void InitComponent()
    {
        _scrollAlways._scrollview = util.GetComponent<UIScrollView>(gameObject, "Anchor/ScrollView");
        _scrollAlways._grid = util.GetComponent<UIGrid>(gameObject, "Anchor/ScrollView/Grid");
        _goAlarm = util.Find(gameObject, "AnchorBottom/my_grade_dia/my_status/alarm");

        _lbVipExp = util.GetComponent<UILabel>(gameObject, "AnchorBottom/my_grade_dia/my_status/progress/lb_gauge");
        _pgbVipExp = util.GetComponent<UIProgressBar>(gameObject, "AnchorBottom/my_grade_dia/my_status/progress");
        _spIconVip = util.GetComponent<UISprite>(gameObject, "AnchorBottom/my_grade_dia/sp_icon_vip");

        _goTab[(int)TAB_TYPE.GEM] = util.Find(gameObject, "Anchor/tab/btn_tab_gem");
        _goTab[(int)TAB_TYPE.GOLD] = util.Find(gameObject, "Anchor/tab/btn_tab_gold");
        _goTab[(int)TAB_TYPE.JOY] = util.Find(gameObject, "Anchor/tab/btn_tab_joy");
        _goTab[(int)TAB_TYPE.SUBSCRIPTION] = util.Find(gameObject, "Anchor/tab/btn_tab_special");

        _goTabOn[(int)TAB_TYPE.GEM] = util.Find(gameObject, "Anchor/tab/btn_tab_gem/on");
        _goTabOn[(int)TAB_TYPE.GOLD] = util.Find(gameObject, "Anchor/tab/btn_tab_gold/on");
        _goTabOn[(int)TAB_TYPE.JOY] = util.Find(gameObject, "Anchor/tab/btn_tab_joy/on");
        _goTabOn[(int)TAB_TYPE.SUBSCRIPTION] = util.Find(gameObject, "Anchor/tab/btn_tab_special/on");
        _goTabOff[(int)TAB_TYPE.GEM] = util.Find(gameObject, "Anchor/tab/btn_tab_gem/off");
        _goTabOff[(int)TAB_TYPE.GOLD] = util.Find(gameObject, "Anchor/tab/btn_tab_gold/off");
        _goTabOff[(int)TAB_TYPE.JOY] = util.Find(gameObject, "Anchor/tab/btn_tab_joy/off");
        _goTabOff[(int)TAB_TYPE.SUBSCRIPTION] = util.Find(gameObject, "Anchor/tab/btn_tab_special/off");

        _goVipInfo = util.Find(gameObject, "AnchorBottom/my_grade_dia");
        _goVipInfoCaution = util.Find(gameObject, "AnchorBottom/my_grade_dia/caution");
        _goVipInfoCaution.SetActive(true);
        _goSubscriptionInfo = util.Find(gameObject, "AnchorBottom/subscription");
        _goEmpty = util.Find(gameObject, "Anchor/empty");
        _goSpecialNew = util.Find(gameObject, "Anchor/tab/btn_tab_special/sp_ico_new");

        // Guarded so a later call cannot record the position after CoInitialize has already moved
        // the tab into the joy slot.
        if (!_bMakeOriginalSubscriptionPos) {
            _bMakeOriginalSubscriptionPos = true;
            _originalSubscriptionPos = _goTab[(int)TAB_TYPE.SUBSCRIPTION].transform.localPosition;
        }

        // Binds the golden egg effect anchors under Anchor and hides them until a purchase effect
        // is shown.
        EffectInitComponent(util.Find(gameObject, "Anchor"));

        UIEventListener.Get(_goTab[(int)TAB_TYPE.GEM]).onClick = OnButton_btn_tab_gem;
        UIEventListener.Get(_goTab[(int)TAB_TYPE.GOLD]).onClick = OnButton_btn_tab_gold;
        UIEventListener.Get(_goTab[(int)TAB_TYPE.JOY]).onClick = OnButton_btn_tab_joy;
        UIEventListener.Get(_goTab[(int)TAB_TYPE.SUBSCRIPTION]).onClick = OnButton_btn_tab_subscription;

        GameObject goBtnVipBenefit = util.Find(gameObject, "AnchorBottom/my_grade_dia/my_status/btn_benefit");
        UIEventListener.Get(goBtnVipBenefit).onClick = OnButton_Button_benefit;

        UIEventListener.Get(util.Find(gameObject, "AnchorTop/TOP/btn_back")).onClick = OnButton_btn_back;

        UIEventListener.Get(util.Find(gameObject, "AnchorBottom/subscription/btn_restore")).onClick = OnButton_btn_restore;
        UIEventListener.Get(util.Find(gameObject, "AnchorBottom/subscription/btn_subscription")).onClick = OnButton_btn_subscription;
    }

    void OnEnable()
    {
        // Started on every enable, not just the first, so the lists are rebuilt each time the shop
        // opens.
        StartCoroutine(CoInitialize());
    }

    IEnumerator CoInitialize()
    {
        // Keeps the panel nearly invisible, and its camera off, while the lists and tab are built;
        // alpha 1 restores both at the end.
        SetGameObjectAlpha(0.01f);

        if (_initialized == false)
        {
            _prefab = ResourceManager.Load("UI/Prefab/OutGame/Shop_List") as GameObject;

            InitComponent();

            _lstInapInfo.Clear();
            _lstShopGoldInfo.Clear();
            _lstShopJoyInfo.Clear();
            _lstInapSubscriptionInfo.Clear();

            // All tab on and off visuals start hidden; SetTab then turns on exactly one set
            // through ProcessOnButton.
            for (TAB_TYPE tabIndex = TAB_TYPE.GEM; tabIndex < TAB_TYPE.MAX; ++tabIndex)
            {
                _goTabOn[(int)tabIndex].SetActive(false);
                _goTabOff[(int)tabIndex].SetActive(false);
            }

            _goVipInfo.SetActive(false);
            _goSubscriptionInfo.SetActive(false);

            // Waits one frame between the first-time setup and filling the lists.
            yield return null;
        }

        InitShopList();
        SetTab();

        // When the MCC flag is set or the language is Korean, the joy tab is hidden and the
        // subscription tab takes its position; otherwise both are shown and the subscription tab
        // returns to its recorded position.
        if (GameGlobal.IsAllowedContentByMCC("shop_hide_joy") || ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_KOREAN)
        {
            _goTab[(int)TAB_TYPE.JOY].SetActive(false);
            _goTab[(int)TAB_TYPE.SUBSCRIPTION].transform.localPosition = _goTab[(int)TAB_TYPE.JOY].transform.localPosition;
        }
        else
        {
            _goTab[(int)TAB_TYPE.JOY].SetActive(true);
            _goTab[(int)TAB_TYPE.SUBSCRIPTION].transform.localPosition = _originalSubscriptionPos;
        }

        _scrollAlways.Reposition();

        // Registers the back handler by method name, so the hardware back button closes the shop
        // through the same path as the on-screen button.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back");

        _initialized = true;

        SetGameObjectAlpha(1f);
    }

    /// <summary>
    /// The art camera is active only at exactly 1, so the 0.01 used during loading turns it off.
    /// </summary>
    void SetGameObjectAlpha(float value)
    {
        UIPanel goUIPanel = gameObject.GetComponent<UIPanel>();
        if (goUIPanel)
        {
            goUIPanel.alpha = value;
        }

        GameObject goCamera = util.Find(gameObject, "art_cam_4");
        if (goCamera)
        {
            goCamera.SetActive(value == 1f);
        }
    }

    /// <summary>
    /// Selects the tab that matches GameGlobal's current shop type; any other value leaves the tab
    /// visuals as they are. Null is passed as the button because the handlers ignore it.
    /// </summary>
    public void SetTab()
    {
        switch(GameGlobal.Instance().currentShopType)
        {
            case GameGlobal.SHOP_SLOT_TYPES.INAP:
                OnButton_btn_tab_gem(null);
                break;

            case GameGlobal.SHOP_SLOT_TYPES.GOLD:
                OnButton_btn_tab_gold(null);
                break;

            case GameGlobal.SHOP_SLOT_TYPES.JOY:
                OnButton_btn_tab_joy(null);
                break;

            case GameGlobal.SHOP_SLOT_TYPES.IAP_SUBSCRIPTION:
                OnButton_btn_tab_subscription(null);
                break;
        }
    }

    /// <summary>
    /// Refreshes the VIP panel and the data lists. Rows already on screen are rebuilt only when a
    /// tab is next selected, since MakeItemList is not called here.
    /// </summary>
    public void RefreshIAP()
    {        
        SetVipInfo();
        InitShopList();
    }

    /// <summary>
    /// Fits the row pool to the tab's item count. Example: with 5 pooled rows and 3 items, rows 0
    /// to 2 are re-initialised and rows 3 and 4 are hidden; with 7 items, all 5 rows are reused and
    /// 2 new rows are added.
    /// </summary>
    void MakeItemList(TAB_TYPE tabType)
    {
        // Captured before the loop because AddItemList appends to _lstGrid while it runs.
        int addItemCount = _lstGrid.Count;
        int tabItemCount = 0;
        switch (tabType)
        {
            case TAB_TYPE.GEM:
                tabItemCount = _lstInapInfo.Count;
                break;

            case TAB_TYPE.GOLD:
                tabItemCount = _lstShopGoldInfo.Count;
                break;
            case TAB_TYPE.JOY:
                tabItemCount = _lstShopJoyInfo.Count;
                break;

            case TAB_TYPE.SUBSCRIPTION:
                tabItemCount = _lstInapSubscriptionInfo.Count;
                break;
        }

        int itemIndex = 0;
        for (; itemIndex < tabItemCount; itemIndex++)
        {
            if (itemIndex < addItemCount)
            {
                ChangeItemList(tabType, itemIndex);
            }
            else
            {
                AddItemList(tabType, itemIndex);
            }
        }

        // Continues from the first index past the tab's items and hides every remaining pooled
        // row.
        for (; itemIndex < _lstGrid.Count; itemIndex++)
        {
            _lstGrid[itemIndex].SetActive(false);
        }
        _goEmpty.SetActive(tabItemCount == 0);
        _scrollAlways.Reposition();
    }

    /// <summary>
    /// Reactivates a pooled row and re-initialises its ITEM_shop_list, added earlier by
    /// AddItemList, with the item at the same index in the selected tab's list.
    /// </summary>
    void ChangeItemList(TAB_TYPE tabType, int index)
    {
        _lstGrid[index].SetActive(true);
        if (index < _lstGrid.Count)
        {
            ITEM_shop_list itemComponent = null;
            itemComponent = _lstGrid[index].GetComponent<ITEM_shop_list>();
            switch (tabType)
            {
                case TAB_TYPE.GEM:
                    itemComponent.Initialize(_lstInapInfo[index]);
                    break;

                case TAB_TYPE.GOLD:
                    itemComponent.Initialize(_lstShopGoldInfo[index]);
                    break;

                case TAB_TYPE.JOY:
                    itemComponent.Initialize(_lstShopJoyInfo[index]);
                    break;

                case TAB_TYPE.SUBSCRIPTION:
                    itemComponent.Initialize(_lstInapSubscriptionInfo[index]);
                    break;
            }
        }
    }

    /// <summary>
    /// Instantiates a new row, attaches and initialises ITEM_shop_list, and appends the row to the
    /// pool. Rows are added in index order, so the pool index stays equal to the item index.
    /// </summary>
    void AddItemList(TAB_TYPE tabType, int index)
    {
        GameObject goItem = null;
        switch (tabType)
        {
            case TAB_TYPE.GEM:
                goItem = GameObject.Instantiate(_prefab) as GameObject;
                goItem.name = "Shop_List";
                var listitemGem = goItem.AddComponent<ITEM_shop_list>();
                listitemGem.Initialize(_lstInapInfo[index]);
                break;

            case TAB_TYPE.GOLD:
                goItem = GameObject.Instantiate(_prefab) as GameObject;
                goItem.name = "Shop_List";
                var listitemGold = goItem.AddComponent<ITEM_shop_list>();
                listitemGold.Initialize(_lstShopGoldInfo[index]);
                break;

            case TAB_TYPE.JOY:
                goItem = GameObject.Instantiate(_prefab) as GameObject;
                goItem.name = "Shop_List";
                var listitemJoy = goItem.AddComponent<ITEM_shop_list>();
                listitemJoy.Initialize(_lstShopJoyInfo[index]);
                break;

            case TAB_TYPE.SUBSCRIPTION:
                goItem = GameObject.Instantiate(_prefab) as GameObject;
                goItem.name = "Shop_List";
                var listitemSubscription = goItem.AddComponent<ITEM_shop_list>();
                listitemSubscription.Initialize(_lstInapSubscriptionInfo[index]);
                break;
        }

        if (goItem != null)
        {          
            _lstGrid.Add(goItem);
            goItem.transform.parent = _scrollAlways._grid.transform;
            // Placed far to the side until the grid's Reposition lays it out with the others.
            goItem.transform.localPosition = new UnityEngine.Vector3(1500f, 0f, 0f);
            goItem.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Rebuilds all four lists in four passes. Each pass keeps only entries with saleType 1 whose
    /// limitLevel the player has reached. IAP entries with reward type 16 go only to the
    /// subscription list, and those with reward type 25 appear in no list. Shop entries go to gold
    /// with reward type 3 or to joy with reward type 4.
    /// </summary>
    void InitShopList()
    {
        _lstInapInfo.Clear();
        DataManager.instance._iapInfoMap.Each(x =>
        {
            if (x.Value.saleType == 1 && GameGlobal.Instance().GetMyLevel() >= x.Value.limitLevel)
            {
                // 16 -> Subscription
                if (x.Value.rewardItemInfo.reward_ItemType == 16
                || x.Value.rewardItemInfo.reward_ItemType == 25)
                {
                    // Returning from the lambda skips only this entry; Each moves on to the next
                    // one.
                    return;
                }
                _lstInapInfo.Add(x.Value);
            }
        });

        SortDisplayOrder(GameGlobal.SHOP_SLOT_TYPES.INAP);

        _lstShopGoldInfo.Clear();
        DataManager.instance._shopInfoMap.Each(x =>
        {
            if (x.Value.saleType == 1 && x.Value.rewardItemInfo.reward_ItemType == 3 && GameGlobal.Instance().GetMyLevel() >= x.Value.limitLevel)
            {
                _lstShopGoldInfo.Add(x.Value);
            }
        });

        SortDisplayOrder(GameGlobal.SHOP_SLOT_TYPES.GOLD);

        _lstShopJoyInfo.Clear();
        DataManager.instance._shopInfoMap.Each(x =>
        {
            if (x.Value.saleType == 1 && x.Value.rewardItemInfo.reward_ItemType == 4 && GameGlobal.Instance().GetMyLevel() >= x.Value.limitLevel)
            {
                _lstShopJoyInfo.Add(x.Value);
            }
        });

        SortDisplayOrder(GameGlobal.SHOP_SLOT_TYPES.JOY);

        _lstInapSubscriptionInfo.Clear();
        DataManager.instance._iapInfoMap.Each(x =>
        {
            if (x.Value.saleType == 1 && GameGlobal.Instance().GetMyLevel() >= x.Value.limitLevel &&
                x.Value.rewardItemInfo.reward_ItemType == 16)
            {
                _lstInapSubscriptionInfo.Add(x.Value);
            }
        });

        SortDisplayOrder(GameGlobal.SHOP_SLOT_TYPES.IAP_SUBSCRIPTION);
        // The new badge on the subscription tab is hidden after every rebuild.
        _goSpecialNew.SetActive(false);
    }

    //===========================================================================
    // Control
    //===========================================================================

    public void OnButton_btn_back(GameObject btnobj)
    {
        // Clears the lists and stops the polling coroutine before leaving; CoInitialize refills
        // the lists on the next enable.
        _lstInapInfo.Clear();
        _lstShopGoldInfo.Clear();
        _lstShopJoyInfo.Clear();
        _lstInapSubscriptionInfo.Clear();
        StopCoroutine("CoRefreshIAP");

        GameGlobal.Instance().PrevScene();
    }

    /// <summary>
    /// Fills the VIP panel. The target grade is the entry with grade + 1; when there is none, the
    /// alarm is hidden and the current grade's limit is the target. The player counts as maxed when
    /// the current limit equals the last entry's. Example: with vip_exp 1500 and a next limit of
    /// 3000, the label shows 1,500 / 3,000 with the first number in NGUI colour markup, and the bar
    /// shows 0.5.
    /// </summary>
    void SetVipInfo()
    {
        USER_PRIVILEGE_INFO userVipInfo = GameGlobal.Instance().privileageInfo;
        VIP_INFO curVip = GameGlobal.Instance().curUserVipInfo;
        // Base Check
        VIP_INFO limitVip = DataManager.instance._vipInfoList.FirstOrDefault(x => x.grade == curVip.grade + 1);
        VIP_INFO maxVip = DataManager.instance._vipInfoList.LastOrDefault();

        if(limitVip == null)
        {
            _goAlarm.SetActive(false);
            limitVip = curVip;
        }
        else
        {
            _goAlarm.SetActive(true);
        }

        if (curVip.limitVipExp == maxVip.limitVipExp)
        {
            _lbVipExp.text = StringManager.Instance().GetString("s2310");
        }
        else
        {
            _lbVipExp.text = string.Format("[e5bb59]{0}[-] / {1}", userVipInfo.vip_exp.ToString("N0"), limitVip.limitVipExp.ToString("N0"));
        }

        _pgbVipExp.value = (float)userVipInfo.vip_exp / (float)limitVip.limitVipExp;

        // Zero-padded to two digits, so grade 3 gives icon_vip_03.
        string iconVip = string.Format("icon_vip_{0:00}", curVip.grade);
        _spIconVip.spriteName = iconVip;
    }

    void ProcessOnButton(TAB_TYPE tabType)
    {
        // Stopped first so that at most one polling loop runs, whichever tab was selected before.
        StopCoroutine("CoRefreshIAP");

        _goTabOn[(int)TAB_TYPE.GEM].SetActive(tabType == TAB_TYPE.GEM);
        _goTabOn[(int)TAB_TYPE.GOLD].SetActive(tabType == TAB_TYPE.GOLD);
        _goTabOn[(int)TAB_TYPE.JOY].SetActive(tabType == TAB_TYPE.JOY);
        _goTabOn[(int)TAB_TYPE.SUBSCRIPTION].SetActive(tabType == TAB_TYPE.SUBSCRIPTION);
        _goTabOff[(int)TAB_TYPE.GEM].SetActive(tabType != TAB_TYPE.GEM);
        _goTabOff[(int)TAB_TYPE.GOLD].SetActive(tabType != TAB_TYPE.GOLD);
        _goTabOff[(int)TAB_TYPE.JOY].SetActive(tabType != TAB_TYPE.JOY);
        _goTabOff[(int)TAB_TYPE.SUBSCRIPTION].SetActive(tabType != TAB_TYPE.SUBSCRIPTION);

        // Called after the on and off visuals are set, so anything reading NeedToShowHudJoy during
        // this call sees the new tab.
        GUIManager.Instance.SetJoyHud();

        if (tabType == TAB_TYPE.GEM)
        {
            _goVipInfo.SetActive(true);
            _goSubscriptionInfo.SetActive(false);
            SetVipInfo();
        }
        else if (tabType == TAB_TYPE.SUBSCRIPTION)
        {
            _goVipInfo.SetActive(false);
        }
        else
        {
            _goVipInfo.SetActive(false);
            _goSubscriptionInfo.SetActive(false);
        }

        MakeItemList(tabType);

        // Polling starts only after the rows are built, so it reads the new subscription rows.
        if (tabType == TAB_TYPE.SUBSCRIPTION)
        {
            StartCoroutine("CoRefreshIAP");
        }
    }

    /// <summary>
    /// Loops until stopped: every 0.1 seconds it calls SetInapState on each active row that has
    /// ITEM_shop_list, skipping hidden pool rows. It is started by name so StopCoroutine with the
    /// same name can end it, and Unity also stops it when the object is deactivated.
    /// </summary>
    IEnumerator CoRefreshIAP()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            int itemIndex = 0;
            for (; itemIndex < _lstGrid.Count; itemIndex++)
            {
                if (_lstGrid[itemIndex].activeSelf == false)
                {
                    continue;
                }

                ITEM_shop_list item = _lstGrid[itemIndex].GetComponent<ITEM_shop_list>();
                if (item == null)
                {
                    continue;
                }

                item.SetInapState();
            }
        }
    }

    /// <summary>
    /// True only while the joy tab's on visual is active, which ProcessOnButton sets for the
    /// selected tab.
    /// </summary>
    public bool NeedToShowHudJoy()
    {
        return _goTabOn[(int)TAB_TYPE.JOY].activeSelf;
    }

    public void OnButton_btn_tab_gem(GameObject btnobj)
    {
        ProcessOnButton(TAB_TYPE.GEM);
    }

    public void OnButton_btn_tab_gold(GameObject btnobj)
    {
        ProcessOnButton(TAB_TYPE.GOLD);
    }

    public void OnButton_btn_tab_joy(GameObject btnobj)
    {
        ProcessOnButton(TAB_TYPE.JOY);
    }

    public void OnButton_btn_tab_subscription(GameObject btnobj)
    {
        ProcessOnButton(TAB_TYPE.SUBSCRIPTION);
    }

    /// <summary>
    /// Shows the VIP level-up popup for the step into the current grade, so grade 4 shows 3 to 4.
    /// Grade 1 has no earlier grade, so it returns early. Input is locked on the popup only if one
    /// was created.
    /// </summary>
    public void OnButton_VIP_card(GameObject btnobj)
    {
        VIP_INFO curVip = GameGlobal.Instance().curUserVipInfo;
        if(curVip.grade == 1)
        {
            return;
        }
        PopupInfo info = new PopupInfo();
        info.popupType = PopupManager.POPUPTYPE.VIP_LEVEL_UP;
        info.hasCamera = true;
        Vip_Levelup_Popup.ARG arg = new Vip_Levelup_Popup.ARG();
        arg._PrevLevel = curVip.grade - 1;
        arg._Level = curVip.grade;
        info.arg = arg;
        GameObject goPopup = PopupManager.ShowPopupEx(info);
        if (goPopup != null)
        {
            util.AddLockInput(goPopup);
        }
    }

    public void OnButton_Button_benefit(GameObject btnobj)
    {
        PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.VIP, arg = false });
    }

    /// <summary>
    /// Sorts the chosen list by ascending displayOrder. List.Sort is not stable, so entries with
    /// equal displayOrder may appear in any order.
    /// </summary>
    void SortDisplayOrder(GameGlobal.SHOP_SLOT_TYPES shopSlotType)
    {
        switch (shopSlotType)
        {
            case GameGlobal.SHOP_SLOT_TYPES.INAP:
                _lstInapInfo.Sort(delegate (IAP_INFO lhs, IAP_INFO rhs) {
                    int iCompareResult = lhs.displayOrder.CompareTo(rhs.displayOrder);
                    return iCompareResult;
                });
                break;
            case GameGlobal.SHOP_SLOT_TYPES.GOLD:
                _lstShopGoldInfo.Sort(delegate (SHOP_INFO lhs, SHOP_INFO rhs) {
                    int iCompareResult = lhs.displayOrder.CompareTo(rhs.displayOrder);
                    return iCompareResult;
                });
                break;
            case GameGlobal.SHOP_SLOT_TYPES.JOY:
                _lstShopJoyInfo.Sort(delegate (SHOP_INFO lhs, SHOP_INFO rhs) {
                    int iCompareResult = lhs.displayOrder.CompareTo(rhs.displayOrder);
                    return iCompareResult;
                });
                break;
            case GameGlobal.SHOP_SLOT_TYPES.IAP_SUBSCRIPTION:
                _lstInapSubscriptionInfo.Sort(delegate (IAP_INFO lhs, IAP_INFO rhs) {
                    int iCompareResult = lhs.displayOrder.CompareTo(rhs.displayOrder);
                    return iCompareResult;
                });
                break;
        }
    }

    public void OnButton_btn_restore(GameObject btnObj)
    {
        // The global flag is set before the billing restore starts; the result comes back through
        // OnRestored.
        GameGlobal.Instance()._RestoreItemExcuted = true;
        DradevoBillingController.instance.RestoreItem(OnRestored);
    }

    /// <summary>
    /// A result of 0 means success: it asks the server for the special shop data again and shows a
    /// toast. A result of 1 shows that nothing needed restoring, and any other value shows an error
    /// toast.
    /// </summary>
    void OnRestored(int ret)
    {
        if (ret == 0)
        {
            WebNetworkMgr.instance.SendGetGameToolSpecialShop(null);
            PopupManager.ShowToastID("restore_success");
        }
        else if (ret == 1)
        {
            PopupManager.ShowToastID("restore_not_need");
        }
        else
        {
            PopupManager.ShowToastID("restore_error");
        }
    }

    public void OnButton_btn_subscription(GameObject btnObj)
    {
        PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SHOP_SUBSCRIPTION_INFO });
    }

    void EffectInitComponent(GameObject go)
    {
        _goEffectRoot = util.Find(go, "effect");
        _goEffectUse = util.Find(go, "effect/goldEgg_use");
        _goEffectGet = util.Find(go, "effect/goldEgg_get");

        _goEffectRoot.SetActive(false);
        _goEffectGet.SetActive(false);
        _goEffectUse.SetActive(false);
    }

    /// <summary>
    /// Stops any earlier run by name, then starts the sequence; finishAction is invoked when it
    /// ends, including the early exit.
    /// </summary>
    public void ShowGoldenEggEffect(int productID, System.Action finishAction)
    {
        StopCoroutine("ShowEffect");
        StartCoroutine(ShowEffect(productID, finishAction));
    }

    /// <summary>
    /// When the product data or either effect anchor cannot be found, the HUD is still updated and
    /// the callback still runs, so callers always get finishAction.
    /// </summary>
    IEnumerator ShowEffect(int productID, System.Action finishAction)
    {
        var iapInfo = DataManager.instance._iapInfoMap[productID];
        if (iapInfo == null || SetEventObjects(productID) == false)
        {
            GUIManager.Instance.UpdateBaseHud();
            if (finishAction != null)
            {
                finishAction();
            }
            yield break;
        }

        // Capped so at most MAX_TRAIL_EFFECT_COUNT trails fly; a goldenegg_value of 40 gives 15.
        _goldEggIncCount = iapInfo.goldenegg_value;
        if (_goldEggIncCount > MAX_TRAIL_EFFECT_COUNT)
        {
            _goldEggIncCount = MAX_TRAIL_EFFECT_COUNT;
        }
        // Every effect object is hidden first and only the root is then shown; the use and get
        // effects are switched on later by their own coroutines.
        _goEffectRoot.SetActive(false);
        _goEffectUse.SetActive(false);
        _goEffectGet.SetActive(false);
        _goEffectRoot.SetActive(true);

        SetGoldEggMovingEffect();

        float term = 0.0f;
        // Sets how long the get particles run. With default ticks and 15 trails, effectNoiseTick =
        // 0.3 + 0.5 × 14 / 15 ≈ 0.767, so term ≈ 0.767 / 15 × 15 + 0.2 ≈ 0.967. With a single
        // trail the division is skipped, leaving term = 0.2.
        float effectNoiseTick = EFFECT_NOISE_TICK_MIN + (EFFECT_NOISE_TICK_MAX - EFFECT_NOISE_TICK_MIN) * (_goldEggIncCount - 1) / MAX_TRAIL_EFFECT_COUNT;
        if (effectNoiseTick > 0 && _goldEggIncCount > 1)
        {
            term = effectNoiseTick / _goldEggIncCount;
        }
        term = term * _goldEggIncCount + 0.2f;

        // The trail and use coroutines run on their own; only the get effect is awaited. With
        // default values it stops at about 0.9 + 0.967 seconds, and the finish wait of 0.5
        // follows.
        StartCoroutine(ShowGoldEggMovingEffect(EFFECT_TRAIL_START_TICK, EFFECT_TRAIL_DURATION));
        StartCoroutine(ShowGoldEggEffect(EFFECT_USE_START_TICK, _goEffectUse));
        yield return StartCoroutine(ShowGoldEggEffectTerm(EFFECT_GET_START_TICK, term, _goEffectGet));

        yield return new WaitForSeconds(EFFECT_FINISH_TICK);
        GUIManager.Instance.UpdateBaseHud();
        _goEffectRoot.SetActive(false);
        _goEffectUse.SetActive(false);
        _goEffectGet.SetActive(false);
        ClearMovingEffect();

        if (finishAction != null)
        {
            finishAction();
        }
    }

    /// <summary>
    /// Hides the effect, waits delayTime, then shows it.
    /// </summary>
    IEnumerator ShowGoldEggEffect(float delayTime, GameObject goEffect)
    {
        if (goEffect == null)
        {
            yield break;
        }

        goEffect.SetActive(false);
        if (delayTime > 0.0f)
        {
            yield return new WaitForSeconds(delayTime);
        }
        goEffect.SetActive(true);
    }

    /// <summary>
    /// Like ShowGoldEggEffect, but it also plays the object's ParticleSystem for term seconds and
    /// then stops it, so the object needs that component.
    /// </summary>
    IEnumerator ShowGoldEggEffectTerm(float delayTime, float term, GameObject goEffect)
    {
        if (goEffect == null)
        {
            yield break;
        }

        goEffect.SetActive(false);
        if (delayTime > 0.0f)
        {
            yield return new WaitForSeconds(delayTime);
        }
        goEffect.SetActive(true);
        goEffect.GetComponent<ParticleSystem>().Play();

        if (term > 0.0f)
        {
            yield return new WaitForSeconds(term);
        }

        goEffect.GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// A count of zero or less is reset to 0, which leaves no trails to fly. Otherwise the pool is
    /// cleared and topped up: with 10 pooled and 15 needed, 5 new trails are loaded and
    /// instantiated under the effect root.
    /// </summary>
    void SetGoldEggMovingEffect()
    {
        if (_goldEggIncCount <= 0)
        {
            ResetGoldEggIncCount();
        }

        ClearMovingEffect();

        if (_goldEggIncCount > _lstMovingEffect.Count())
        {
            int addCnt = _goldEggIncCount - _lstMovingEffect.Count();
            for (int i = 0; i < addCnt; ++i)
            {
                GameObject goEffectPrefab = ResourceManager.Load<GameObject>("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardGacha_goldEgg_trail");
                GameObject goEffect = ResourceManager.Instantiate(goEffectPrefab, _goEffectRoot.transform, _goEffectRoot.layer);
                goEffect.SetActive(false);
                _lstMovingEffect.Add(goEffect);
            }
        }
    }

    /// <summary>
    /// Configures a CBezier on each trail before the delay, each with i × noize as its offset
    /// value, spacing the trails evenly. After delayTime, every trail is placed at the use effect,
    /// shown and started. Only the first MAX_FLYING_SOUND_COUNT trails play the flying sound, and
    /// EndGoldEggSound is handed to CBezier as its callback.
    /// </summary>
    IEnumerator ShowGoldEggMovingEffect(float delayTime, float showTime)
    {
        GameObject goFrom = _goEffectUse;
        GameObject goTo = _goEffectGet;
        float noize = 0.0f;

        float effectNoiseTick = EFFECT_NOISE_TICK_MIN + (EFFECT_NOISE_TICK_MAX - EFFECT_NOISE_TICK_MIN) * (_goldEggIncCount - 1) / MAX_TRAIL_EFFECT_COUNT;
        if (effectNoiseTick > 0 && _goldEggIncCount > 0)
        {
            noize = effectNoiseTick / _goldEggIncCount;
        }

        for (int i = 0; i < _goldEggIncCount; ++i)
        {
            CBezier bezier = util.GetOrAddComponent<CBezier>(_lstMovingEffect[i]);
            bezier.SetData(goFrom.transform, goTo.transform, _lstMovingEffect[i], i * noize, showTime, EndGoldEggSound);
        }

        if (delayTime > 0.0f)
        {
            yield return new WaitForSeconds(delayTime);
        }

        for (int i = 0; i < _goldEggIncCount; ++i)
        {
            CBezier bezier = util.GetComponent<CBezier>(_lstMovingEffect[i], false);
            _lstMovingEffect[i].transform.position = goFrom.transform.position;
            _lstMovingEffect[i].SetActive(true);
            bezier.StartMoving();
            if (i < MAX_FLYING_SOUND_COUNT)
            {
                StartGoldEggSound();
            }
        }
    }

    /// <summary>
    /// Removes each trail's CBezier and hides the trail, so the next run adds a fresh CBezier
    /// through GetOrAddComponent.
    /// </summary>
    void ClearMovingEffect()
    {
        for (int i = 0; i < _lstMovingEffect.Count(); ++i)
        {
            GameObjectEx.RemoveComponent(_lstMovingEffect[i], typeof(CBezier));
            _lstMovingEffect[i].SetActive(false);
        }
    }

    void StartGoldEggSound()
    {
        SoundInfo param = new SoundInfo();
        param.isBGM = false;
        param.soundName = "Sound/UI_GoldenEgg_Flying_Dust";
        SoundManager.instance.Play(param);
    }

    void EndGoldEggSound()
    {
        SoundInfo param = new SoundInfo();
        param.isBGM = false;
        param.soundName = "Sound/UI_GoldenEgg_Landing_Dust";
        SoundManager.instance.Play(param);
    }

    /// <summary>
    /// ShowEffect sets the count from product data, replacing any value added here.
    /// </summary>
    public void AddGoldEggIncCount(int cnt)
    {
        _goldEggIncCount += cnt;
    }

    public void ResetGoldEggIncCount()
    {
        _goldEggIncCount = 0;
    }

    /// <summary>
    /// Moves the use anchor onto the golden egg icon of the first pooled row, hidden rows included,
    /// whose IAP product ID matches, and the get anchor onto the HUD's gold egg icon. It returns
    /// false if either anchor, the HUD icon or a matching row is missing.
    /// </summary>
    bool SetEventObjects(int productID)
    {
        if (_goEffectUse == null || _goEffectGet == null)
        {
            return false;
        }

        GameObject goGoldEggSrc = GUIManager.Instance.GetGoldEggIcon();
        if (goGoldEggSrc == null)
        {
            return false;
        }
        //goldEgg_use position to targetBtn's gold egg item icon's position
        GameObject targetObj = null;
        for (int i = 0; i < _lstGrid.Count; ++i)
        {
            ITEM_shop_list itemComponent = _lstGrid[i].GetComponent<ITEM_shop_list>();
            if (itemComponent != null && itemComponent.GetIAPProductID() == productID)
            {
                targetObj = itemComponent.GetGoldenEggIcon().gameObject;
                break;
            }
        }

        if (targetObj == null)
        {
            return false;
        }

        util.TransToUIWorldPoint(_goEffectUse, targetObj);
        util.TransToUIWorldPoint(_goEffectGet, goGoldEggSrc);
        return true;
    }
}
