/*
 * Runs a purchase screen with three ticket buttons (normal, premium and VIP), each buying a
 * dice-dust ticket and then playing a reveal animation. Initialize must run before the first
 * enable, because OnEnable uses the button records and the animation controller it sets up. Each
 * enable restarts the machine animation, resets the controller, clears the confirmation flags and
 * reloads prices, product IDs and currencies from the shop list; every per-ticket array is indexed
 * by ticket grade. A press shows an OK/cancel popup the first time for each type, then checks the
 * wallet, disables the buttons and sends a buy request. On the result, the dust count from before
 * the purchase is saved, and then the animation plays with the before and after counts while the
 * back key is rebound to skip.
 */
using UnityEngine;

public class GUIdice_gacha : UIRootEx
{
    /// <summary>
    /// Sized as the highest ticket type plus one, so each TICKET_TYPE up to DICEDUST_VIP can be
    /// used directly as an index. Ticket grades read from the shop list index these arrays, so they
    /// must be below MAX_TICKET_TYPE.
    /// </summary>
    private const int MAX_TICKET_TYPE = (int)Define.TICKET_TYPE.DICEDUST_VIP + 1;

    UIGrid _gridButton = null;
    GameObject _btnVip = null;
    UITexture _txIcoVip = null;
    GameObject _goBtnInfo = null; // NEW MARK

    DiceDustGachaAnimationControl _diceDustGacahAniCtrl = null;

    UILabel _lblDiceCount = null;

    /// <summary>
    /// Holds the button object and price label for each ticket grade. The entries are created in
    /// Initialize and filled in InitComponent.
    /// </summary>
    GACHA_BTN[] _lstBtn = new GACHA_BTN[MAX_TICKET_TYPE];

    bool _initiazlied = false;
    
    /// <summary>
    /// The dust count captured before a purchase result is applied. Play passes it to the animation
    /// controller alongside the updated count.
    /// </summary>
    long _beforeDiceDustCount = 0;

    /// <summary>
    /// Shop product ID, reward ticket item ID and cost currency type for each grade, all filled by
    /// SetUI_Button. A product ID of 0 means no shop entry was found for that grade.
    /// </summary>
    int[] _productID = new int[MAX_TICKET_TYPE];
    int[] _iteminfoID_ticket = new int[MAX_TICKET_TYPE];
    int[] _costItemType = new int[MAX_TICKET_TYPE];
    /// <summary>
    /// Set when the player accepts the confirmation popup for a ticket type. Cleared on every
    /// enable, so the first purchase of each type after reopening asks again.
    /// </summary>
    bool[] _isConfirmedSkip = new bool[MAX_TICKET_TYPE];

    /// <summary>
    /// The minimum VIP grade for the VIP button. It stays 1 until a VIP shop entry supplies a
    /// value.
    /// </summary>
    int _limitVipGrade = 1;
    bool _isVipPopupClosePressed = false;

    void OnEnable()
    {
        UnityEngine.Animation anim = util.Find(gameObject, "Anchor").GetComponent<UnityEngine.Animation>();
        anim.Stop();
        // Calling Stop before Play restarts the machine-on animation from the beginning each time
        // the screen is shown.
        anim.Play("dice_piece_gacha_machine_on");

        _diceDustGacahAniCtrl.Reset();

        for (int idx = 0; idx < MAX_TICKET_TYPE; idx++)
        {
            _isConfirmedSkip[idx] = false;
        }

        SetUI_Button();

        RefreshDiceCount();
    }

    public override void Initialize()
    {
        for (int i = 0; i < MAX_TICKET_TYPE; i++)
        {
            // The button records must exist before InitComponent assigns their fields.
            _lstBtn[i] = new GACHA_BTN();
        }

        InitComponent();
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back", 0.0f, null);
    }

    void InitComponent()
    {
        _gridButton = util.GetComponent<UIGrid>(gameObject, "Anchor/GridButton");
        _lstBtn[(int)Define.TICKET_TYPE.CHARACTER_NORMAL]._goBtn = util.Find(gameObject, "Anchor/GridButton/btn_normal");
        _lstBtn[(int)Define.TICKET_TYPE.CHARACTER_NORMAL]._lbPrice = util.GetComponent<UILabel>(gameObject, "Anchor/GridButton/btn_normal/money/label");
        _lstBtn[(int)Define.TICKET_TYPE.CHARACTER_CASH]._goBtn = util.Find(gameObject, "Anchor/GridButton/btn_premium");
        _lstBtn[(int)Define.TICKET_TYPE.CHARACTER_CASH]._lbPrice = util.GetComponent<UILabel>(gameObject, "Anchor/GridButton/btn_premium/money/label");
        _lstBtn[(int)Define.TICKET_TYPE.DICEDUST_VIP]._goBtn = util.Find(gameObject, "Anchor/GridButton/btn_vip");
        _lstBtn[(int)Define.TICKET_TYPE.DICEDUST_VIP]._lbPrice = util.GetComponent<UILabel>(gameObject, "Anchor/GridButton/btn_vip/money/label");
        _btnVip = util.Find(gameObject, "Anchor/GridButton/btn_vip");
        _txIcoVip = util.GetComponent<UITexture>(gameObject, "Anchor/GridButton/btn_vip/ico_vip");
        _goBtnInfo = util.Find(gameObject, "Anchor/GridButton/btn_vip/btn_info");

        _txIcoVip.gameObject.SetActive(true);

        _diceDustGacahAniCtrl = util.GetComponent<DiceDustGachaAnimationControl>(gameObject, "Anchor");

        _lblDiceCount = util.GetComponent<UILabel>(gameObject, "AnchorTop/ticket/ico_gold/label");
    }

    public void SetUI_Button(bool checkTutorial = true)
    {
        // 튜토리얼이 끝난 후 New 아이템이라면 버튼에 느낌표 표시
        if (DataManager.instance._gameToolManager.GetNewItem(GAMETOOL_ITEM_TYPE.GIT_DICE) != null)
        {
            // The info badge is shown whenever GetNewItem returns a non-null result for dice.
            _goBtnInfo.SetActive(true);
        }
        else
        {
            _goBtnInfo.SetActive(false);
        }

        var iistDice = DataManager.instance.GetShopList(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET);

        ITEM_DICE_DUST_TICKET diceDustTicket;
        foreach (var ii in iistDice)
        {
            // Shop entries whose reward is not a dice-dust ticket are skipped.
            if (DataManager.instance.GetItemInfo(ii.rewardItemInfo.reward_iteminfoID, out diceDustTicket) == false)
            {
                continue;
            }

            // 구매에 사용하는 화폐종류
            _costItemType[diceDustTicket.grade] = ii.sell_ItemType;

            // With checkTutorial true, the price label is left alone on any button that has a
            // Tutorial_Tooltip child anywhere below it. ShowTutorialEvent passes false so every
            // price is written.
            if (checkTutorial == true)
            {
                Transform childTransform = util.FindChildRecursive(_lstBtn[diceDustTicket.grade]._goBtn.transform, "Tutorial_Tooltip");
                if (childTransform == null)
                {
                    _lstBtn[diceDustTicket.grade]._lbPrice.text = GameGlobal.Instance().CalcGradualSellValue(ii).ToString();
                }
            }
            else
            {
                _lstBtn[diceDustTicket.grade]._lbPrice.text = GameGlobal.Instance().CalcGradualSellValue(ii).ToString();
            }

            // If several shop entries share a grade, later entries overwrite earlier ones, so the
            // last one wins.
            _productID[diceDustTicket.grade] = ii.productID;
            _iteminfoID_ticket[diceDustTicket.grade] = ii.rewardItemInfo.reward_iteminfoID;

            if (diceDustTicket.grade == (int)Define.TICKET_TYPE.DICEDUST_VIP)
            {
                _limitVipGrade = ii.limitVIPGrade;
            }
        }

        // The VIP icon uses _limitVipGrade, which keeps its earlier value (or 1) when no VIP entry
        // was found.
        UtilForNGUI.SetTexture2(_txIcoVip, StringManager.Instance().GetTextureNameVIP(_limitVipGrade));

        _gridButton.repositionNow = true;
    }
    public void SaveDiceDustCount(long seq)
    {
        // Reset to 0 first so a missing inventory item gives 0 instead of a count left over from
        // an earlier purchase.
        _beforeDiceDustCount = 0;

        USER_ITEM_OTHER diceDust = GameGlobal.Instance().Inventory.GetOtherItem(seq);
        if (diceDust != null)
        {
            _beforeDiceDustCount = diceDust.value;
        }
    }

    public void Play(int itemInfoID_DiceDust, long updatedDiceDustCount)
    {
        _diceDustGacahAniCtrl.Play(itemInfoID_DiceDust, updatedDiceDustCount, _beforeDiceDustCount);

        // While the animation plays, the back key calls OnButton_SkipPlay. OnButton_btn_skip
        // rebinds it to OnButton_btn_back.
        BackButtonController.instance.SetComponentEvent(this, "OnButton_SkipPlay", 0.0f);
    }

    public void OnButton_btn_back(GameObject btnobj)
    {
        GameGlobal.Instance().PrevScene();
    }

    public void OnButton_btn_normal(GameObject btnobj)
    {
        // Presses are ignored while the animation controller is locked.
        if (_diceDustGacahAniCtrl._isLock)
        {
            return;
        }

        int ticketType = (int)Define.TICKET_TYPE.CHARACTER_NORMAL;

        if (_isConfirmedSkip[ticketType] == false)
        {
            ShowConfirmGachaPopup(ticketType);
            return;
        }

        DoGachaAndCheckType(ticketType);
    }

    public void OnButton_btn_premium(GameObject btnobj)
    {
        if (_diceDustGacahAniCtrl._isLock)
        {
            return;
        }

        // The premium press goes to the game guide first. If the guide consumes it, the purchase
        // flow stops here.
        if (GameGuideManager.Instance().OnTouchButton(gameObject.name, btnobj.name, string.Empty, string.Empty))
        {
            return;
        }

        int ticketType = (int)Define.TICKET_TYPE.CHARACTER_CASH;

        if (_isConfirmedSkip[ticketType] == false)
        {
            ShowConfirmGachaPopup(ticketType);
            return;
        }

        DoGachaAndCheckType(ticketType);
    }

    public void OnButton_btn_vip(GameObject btnobj)
    {
        if (_diceDustGacahAniCtrl._isLock)
        {
            return;
        }

        // The user's VIP grade must be at least _limitVipGrade. Example: a limit of 3 and a grade
        // of 2 shows the toast and returns.
        if (_limitVipGrade > GameGlobal.Instance().curUserVipInfo.grade)
        {
            string str = StringManager.Instance().GetString("need_higher_VIP");
            PopupManager.ShowToast(str);
            return;
        }

        int ticketType = (int)Define.TICKET_TYPE.DICEDUST_VIP;

        if (_isConfirmedSkip[ticketType] == false)
        {
            ShowConfirmGachaPopup(ticketType);
            return;
        }

        DoGachaAndCheckType(ticketType);
    }

    public void OnButton_TouchArea(GameObject btnObj)
    {
    }

    public void OnButton_btn_skip(GameObject btnObj)
    {
        BackButtonController.instance.SetComponentEvent(this, "OnButton_btn_back", 0.0f);
        _diceDustGacahAniCtrl.DoSkipPlay();
    }

    public void OnButton_btn_info(GameObject goBtn)
    {
        var newItem = DataManager.instance._gameToolManager.GetNewItem(GAMETOOL_ITEM_TYPE.GIT_DICE);
        if(newItem != null)
            PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.DICE_DUST_INFORMATION, arg = new Dice_Dust_Information_Popup.ARG() { _itemInfoID_Dice = newItem[0]._id, _isNew = true } });
    }    

    void ShowConfirmGachaPopup(int ticketType)
    {
        // If ticketType matches none of the three cases, itemName keeps this initial value and
        // action stays null.
        string itemName = "T:BBOB-KI";

        System.Action action = null;
        switch ((Define.TICKET_TYPE)ticketType)
        {
            case Define.TICKET_TYPE.CHARACTER_NORMAL:
                itemName = StringManager.Instance().GetString("s1667");
                action = GachaNormal;
                break;
            case Define.TICKET_TYPE.CHARACTER_CASH:
                itemName = StringManager.Instance().GetString("s1668");
                action = GachaPrimium;
                break;
            case Define.TICKET_TYPE.DICEDUST_VIP:
                itemName = StringManager.Instance().GetString("s1669");
                action = GachaVip;
                break;
        }

        string message = StringManager.Instance().GetSpecialString("DICE_PIECE_BUY", itemName);
        // Cancel re-enables the grid buttons. OK runs the matching Gacha method for the type.
        PopupManager.ShowPopupEx( new PopupInfo() { popupType = PopupManager.POPUPTYPE.OKCANCEL, message = message, okAction = action, cancelAction = () => 
            {
                SetActiveGridButton(true);
            } 
        });
    }

    void GachaNormal()
    {
        int ticketType = (int)Define.TICKET_TYPE.CHARACTER_NORMAL;

        // Marking the type confirmed before buying means later presses of this button skip the
        // popup until the next enable.
        _isConfirmedSkip[ticketType] = true;

        DoGachaAndCheckType(ticketType);
    }

    void GachaPrimium()
    {
        int ticketType = (int)Define.TICKET_TYPE.CHARACTER_CASH;

        _isConfirmedSkip[ticketType] = true;

        DoGachaAndCheckType(ticketType);
    }

    void GachaVip()
    {
        int ticketType = (int)Define.TICKET_TYPE.DICEDUST_VIP;

        _isConfirmedSkip[ticketType] = true;

        DoGachaAndCheckType(ticketType);
    }

    public void RefreshDiceCount()
    {
        _lblDiceCount.text = GameGlobal.Instance().Inventory.GetOwnDiceCount().ToString();
    }

    void DoGachaAndCheckType(int ticketType)
    {
        // A product ID of zero or less means SetUI_Button found no shop entry for this grade.
        if (_productID[ticketType] <= 0)
        {
            PopupManager.ShowToast("T:Invalid ProductID:" + _productID[ticketType]);
            return;
        }

        SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(_productID[ticketType]);

        // The price is recomputed from shop data at purchase time instead of being read from the
        // label text.
        long retValue = GameGlobal.Instance().CalcGradualSellValue(shopInfo);

        if (util.CheckWallet((Define.ITEM_TYPE)_costItemType[ticketType], retValue) == false)
        {
            return;
        }

        // The buttons are disabled only after the wallet check passes, just before the buy request
        // is sent.
        SetActiveGridButton(false);

        NetworkProcess.Instance().Send_CG_BUY_ITEM(_productID[ticketType]);
    }

    public void OnResultDiceDustGacha_SaveDiceDustCount(USER_ITEM_OTHER userItemOther_DiceDust)
    {
        // Must run before OnResultDiceDustGacha, because Play passes the count saved here.
        SaveDiceDustCount(userItemOther_DiceDust.seq);
    }

    public void OnResultDiceDustGacha(USER_ITEM_OTHER userItemOther_DiceDust)
    {
        Play(userItemOther_DiceDust.iteminfo_ID, userItemOther_DiceDust.value);
    }

    public void SetActiveGridButton(bool flag)
    {
        _diceDustGacahAniCtrl.SetActiveGridButton(flag);
    }

    public void ShowTutorialEvent(USER_ITEM_OTHER diceDust)
    {
        // The tutorial path writes every price without regard to tooltips, then plays the
        // animation for the given dust using whatever before count was last saved.
        SetUI_Button(false);
        Play(diceDust.iteminfo_ID, diceDust.value);
    }

    public class GACHA_BTN
    {
        public GameObject _goBtn = null;
        public UILabel _lbPrice = null;
    }
}
