/*
 * Shows the character summon shop popup, with a premium tab and a normal tab, each offering a
 * single draw and a ten draw. Product data comes from DataManager: a CharacterShopDisplay value
 * indexes the display-info list, and that entry's product_id resolves to a SHOP_INFO, which
 * supplies prices and icons. OnInitialized must run first, because it looks up every child object,
 * wires the click handlers and then calls Refresh. A buy click stores the chosen display and shop
 * info in fields. It then checks the wallet, skipping the check for a VIP-free premium single, and
 * opens an OK/cancel popup whose OK sends the purchase.
 */
using UnityEngine;
using System.Text;

public class Character_Buy_Popup : POPUP_Base
{
    /// <summary>
    /// Each value is cast to int and used as an index into
    /// DataManager.instance._characterGachaDisplayInfoList, so the numbers must follow the order of
    /// that list; this class only selects NORMAL_1, NORMAL_10, PREMIUM_1 and PREMIUM_10_CONTINUE_1.
    /// </summary>
    public enum CharacterShopDisplay
    {
        NORMAL_1 = 0,
        NORMAL_10 = 1,

        PREMIUM_1 = 2,
        PREMIUM_10_CONTINUE_1 = 3,
        PREMIUM_10_CONTINUE_2 = 4,
        PREMIUM_10_CONTINUE_3 = 5,
    }

    /// <summary>
    /// Wraps a tab's btn_on and btn_off children so that exactly one of the two is active after
    /// SetOn.
    /// </summary>
    private class Tab
    {
        GameObject _goOn;
        GameObject _goOff;

        public void Init(GameObject go)
        {
            _goOn = util.Find(go, "btn_on");
            _goOff = util.Find(go, "btn_off");
        }

        public void SetOn(bool flag)
        {
            _goOn.SetActive(flag);
            _goOff.SetActive(!flag);
        }
    }

    Tab _tabPremium = new Tab();
    Tab _tabNormal = new Tab();

    GameObject _goPremium;
    GameObject _goNormal;

    UILabel _lblPre1;
    UILabel _lblPre10;
    UILabel _lblNormal1;
    UILabel _lblNormal10;

    UITexture _texPre1;
    UITexture _texPre10;
    UITexture _texNormal1;
    UITexture _texNormal10;

    GameObject _goEventBalloon;
    UILabel _lblEventTitle;
    UILabel _lblEventDesc;

    GameObject _goEvent1;
    GameObject _goEvent1More;   //10연속 선택 시 표시 - x10 버튼 옆

    GameObject _goVipBenefit;
    UITexture _texVipBenefitIcon;

    UILabel _lblContinue;
    UILabel _lblTimeLimit;

    /// <summary>
    /// Set by each buy button before the confirm popup opens; ShowBuyOKPopup and SendBuyCharacter
    /// read it, so it must be assigned before either runs.
    /// </summary>
    SHOP_INFO _requestShopInfo;

    GameObject _goPopupBuyProductWithReward;
    UILabel _lblItemNamePopupBuyProductWithReward;
    UITexture _txtrItemTypePopupBuyProductWithReward;

    /// <summary>
    /// The last product the player clicked; ProcessCanDraw and SendBuyCharacter test it for the
    /// VIP-free premium single.
    /// </summary>
    public CharacterShopDisplay _CurShopDisplay { get; private set; }

    protected override void Awake()
    {
        // Cleared before base.Awake; this popup looks up its own child objects in InitComponent,
        // which is called from OnInitialized.
        _BindComponent = false;

        base.Awake();
    }

    /// <summary>
    /// All paths are relative to the popup root, so renaming a child in the prefab means editing
    /// the matching string here. Only each tab's btn_off child gets a handler, so clicking the tab
    /// that is already on does nothing.
    /// </summary>
    private void InitComponent()
    {
        _tabPremium.Init(util.Find(gameObject, "tab/tab1"));
        _tabNormal.Init(util.Find(gameObject, "tab/tab2"));

        _goPremium = util.Find(gameObject, "premium");
        _goNormal = util.Find(gameObject, "normal");

        _lblPre1 = util.GetComponent<UILabel>(gameObject, "premium/btn_gach1/price/label");
        _lblPre10 = util.GetComponent<UILabel>(gameObject, "premium/btn_gach10/price/label");
        _lblNormal1 = util.GetComponent<UILabel>(gameObject, "normal/btn_gach1/price/label");
        _lblNormal10 = util.GetComponent<UILabel>(gameObject, "normal/btn_gach10/price/label");

        _texPre1 = util.GetComponent<UITexture>(gameObject, "premium/btn_gach1/price/ico");
        _texPre10 = util.GetComponent<UITexture>(gameObject, "premium/btn_gach10/price/ico");
        _texNormal1 = util.GetComponent<UITexture>(gameObject, "normal/btn_gach1/price/ico");
        _texNormal10 = util.GetComponent<UITexture>(gameObject, "normal/btn_gach10/price/ico");

        _goEventBalloon = util.Find(gameObject, "premium/event_balloon");
        _lblEventTitle = util.GetComponent<UILabel>(gameObject, "premium/event_label/Label");
        _lblEventDesc = util.GetComponent<UILabel>(gameObject, "premium/event_label/sub/Label");

        _goEvent1 = util.Find(gameObject, "premium/btn_gach10/event/event_1");
        _goEvent1More = util.Find(gameObject, "premium/btn_gach10/event/event_continue");

        _goVipBenefit = util.Find(gameObject, "premium/vip_benefit");
        _texVipBenefitIcon = util.GetComponent<UITexture>(gameObject, "premium/vip_benefit/ico_vip");

        _lblContinue = util.GetComponent<UILabel>(gameObject, "premium/btn_gach10/event/event_continue/Label");
        _lblTimeLimit = util.GetComponent<UILabel>(gameObject, "premium/btn_gach10/event/event_continue/time");

        _goPopupBuyProductWithReward = util.Find(gameObject, "premium/event_label/sub2");
        _lblItemNamePopupBuyProductWithReward = util.GetComponent<UILabel>(gameObject, "premium/event_label/sub2/Label");
        _txtrItemTypePopupBuyProductWithReward = util.GetComponent<UITexture>(gameObject, "premium/event_label/sub2/icon");

        _goPopupBuyProductWithReward.SetActive(false);

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;

        UIEventListener.Get(util.Find(gameObject, "premium/btn_gach1")).onClick = OnButton_btn_pre1;
        UIEventListener.Get(util.Find(gameObject, "premium/btn_gach10")).onClick = OnButton_btn_pre10;
        UIEventListener.Get(util.Find(gameObject, "normal/btn_gach1")).onClick = OnButton_btn_normal1;
        UIEventListener.Get(util.Find(gameObject, "normal/btn_gach10")).onClick = OnButton_btn_normal10;

        UIEventListener.Get(util.Find(gameObject, "tab/tab1/btn_off")).onClick = OnButton_btn_tab_pre;
        UIEventListener.Get(util.Find(gameObject, "tab/tab2/btn_off")).onClick = OnButton_btn_tab_normal;
    }

    public override void OnInitialized()
    {
        base.OnInitialized();

        InitComponent();

        // Fields are only valid after InitComponent, so Refresh must come after it; the popup
        // opens with the premium single as the current display.
        _CurShopDisplay = CharacterShopDisplay.PREMIUM_1;
        Refresh();

        // The back-button handler is given by method name as a string, so renaming
        // OnButton_btn_close must be mirrored here.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    /// <summary>
    /// Fills the four price buttons from their display entries; the premium ten-draw button uses
    /// the PREMIUM_10_CONTINUE_1 entry. It then reapplies the current tab from _IsPre.
    /// </summary>
    public void Refresh()
    {
        SHOP_INFO shopInfo;

        shopInfo = GetShopInfo(CharacterShopDisplay.PREMIUM_1);
        SetInfo(shopInfo, _lblPre1, _texPre1);

        shopInfo = GetShopInfo(CharacterShopDisplay.PREMIUM_10_CONTINUE_1);
        SetInfo(shopInfo, _lblPre10, _texPre10);

        shopInfo = GetShopInfo(CharacterShopDisplay.NORMAL_1);
        SetInfo(shopInfo, _lblNormal1, _texNormal1);

        shopInfo = GetShopInfo(CharacterShopDisplay.NORMAL_10);
        SetInfo(shopInfo, _lblNormal10, _texNormal10);

        SetTab(_IsPre);

        _goEventBalloon.SetActive(true);

        SetUI_VipBenefit();
    }

    /// <summary>
    /// The price is formatted with N0, so a sell_value of 12000 shows with group separators, such
    /// as 12,000 in an English culture; the icon texture name comes from the item type that the
    /// product is sold for.
    /// </summary>
    private void SetInfo(SHOP_INFO shopInfo, UILabel label, UITexture tex)
    {
        string texName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)shopInfo.sell_ItemType, 0);
        label.text = shopInfo.sell_value.ToString("N0");
        UtilForNGUI.SetTexture2(tex, texName);
    }

    /// <summary>
    /// Loads the VIP icon and then hides the whole VIP benefit block.
    /// </summary>
    private void SetUI_VipBenefit()
    {
        UtilForNGUI.SetTexture2(_texVipBenefitIcon, StringManager.Instance().GetTextureNameVIP(-1));
        _goVipBenefit.SetActive(false);
    }

    private ITEM_CHARACTER_TICKET GetTicket(int iteminfoID)
    {
        if (false == DataManager.instance._itemCharacterTicketMap.ContainsKey(iteminfoID))
        {
            return null;
        }

        return DataManager.instance._itemCharacterTicketMap[iteminfoID];
    }

    /// <summary>
    /// For example, PREMIUM_10_CONTINUE_1 reads index 3 of the display list and then looks up the
    /// shop info for that entry's product_id.
    /// </summary>
    private SHOP_INFO GetShopInfo(CharacterShopDisplay order)
    {
        CharacterGachaDisplayInfo characterGachaDisplayInfo = DataManager.instance._characterGachaDisplayInfoList[(int)order];
        return DataManager.instance.GetShopInfo(characterGachaDisplayInfo.product_id);
    }

    /// <summary>
    /// 캐릭터 소환 버튼 클릭 시 (효과를 받을 수 있으면서 무료인 경우도 체크)
    /// </summary>
    /// <param name="shopInfo">상점 정보</param>
    /// <returns></returns>
    private bool ProcessCanDraw(SHOP_INFO shopInfo)
    {
        // A premium single that the VIP benefit makes free skips the wallet check entirely; every
        // other case needs CheckWallet to pass for the product's currency and price.
        if (_CurShopDisplay == CharacterShopDisplay.PREMIUM_1 && util.IsAbleVipEnhanceFreeCharacter())
        {
            return true;
        }

        if (false == util.CheckWallet((Define.ITEM_TYPE)shopInfo.sell_ItemType, shopInfo.sell_value, this))
        {
            return false;
        }

        return true;
    }

    private void OnButton_btn_close(GameObject go)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    /// <summary>
    /// The message is the product name on one line and the confirmation text below it; only the OK
    /// button leads to SendBuyCharacter.
    /// </summary>
    void ShowBuyOKPopup()
    {
        string nameStr = StringManager.Instance().GetString(_requestShopInfo.nameIndex);
        string buyPopup = StringManager.Instance().GetString("s_buy_popup");
        string str = string.Format("{0}\n{1}", nameStr, buyPopup);
		PopupManager.ShowPopupEx(new PopupInfo(){okAction =
		() => 
			{
        		SendBuyCharacter();
			}, popupType = PopupManager.POPUPTYPE.OKCANCEL, message = str});
    }

    /// <summary>
    /// Fills the event title and subtitle from the two string indices of the given display entry.
    /// </summary>
    private void SetEventDesc(CharacterShopDisplay display)
    {
        CharacterGachaDisplayInfo characterGachaDisplayInfo = DataManager.instance._characterGachaDisplayInfoList[(int)display];

        _lblEventTitle.text = StringManager.Instance().GetString(characterGachaDisplayInfo.desc_index1);
        _lblEventDesc.text = StringManager.Instance().GetString(characterGachaDisplayInfo.desc_index2);
    }

    /// <summary>
    /// Sends the buy request for the stored product, except when the current display is the premium
    /// single and the VIP free draw applies; in that case no request is sent here.
    /// </summary>
    private void SendBuyCharacter()
    {
        if (_CurShopDisplay != CharacterShopDisplay.PREMIUM_1 || false == util.IsAbleVipEnhanceFreeCharacter())
        {
            NetworkProcess.Instance().Send_CG_BUY_ITEM(_requestShopInfo.productID);
        }
    }

    #region tab process

    /// <summary>
    /// Public and defaulting to the premium tab; Refresh applies it through SetTab.
    /// </summary>
    public bool _IsPre = true;

    /// <summary>
    /// Keeps the tab buttons and the two panels in step, so that only the selected side is visible.
    /// </summary>
    public void SetTab(bool isPre)
    {
        _tabPremium.SetOn(isPre);
        _tabNormal.SetOn(!isPre);

        _goPremium.SetActive(isPre);
        _goNormal.SetActive(!isPre);
    }

    /// <summary>
    /// Every buy handler follows the same order: record the display, resolve its shop info, stop if
    /// the draw cannot be paid, otherwise ask for confirmation.
    /// </summary>
    private void OnButton_btn_pre1(GameObject go)
    {
        _CurShopDisplay = CharacterShopDisplay.PREMIUM_1;
        _requestShopInfo = GetShopInfo(_CurShopDisplay);

        if (false == ProcessCanDraw(_requestShopInfo))
        {
            return;
        }

        ShowBuyOKPopup();
    }

    private void OnButton_btn_pre10(GameObject go)
    {
        // The ten-draw premium button always resolves to the first continue entry.
        _CurShopDisplay = CharacterShopDisplay.PREMIUM_10_CONTINUE_1;
        _requestShopInfo = GetShopInfo(_CurShopDisplay);

        if (false == ProcessCanDraw(_requestShopInfo))
        {
            return;
        }

        ShowBuyOKPopup();
    }

    private void OnButton_btn_normal1(GameObject go)
    {
        _CurShopDisplay = CharacterShopDisplay.NORMAL_1;
        _requestShopInfo = GetShopInfo(_CurShopDisplay);

        if (false == ProcessCanDraw(_requestShopInfo))
        {
            return;
        }

        ShowBuyOKPopup();
    }

    private void OnButton_btn_normal10(GameObject go)
    {
        // Normal products have no VIP exemption, so the wallet check in ProcessCanDraw always
        // applies here.
        _CurShopDisplay = CharacterShopDisplay.NORMAL_10;
        _requestShopInfo = GetShopInfo(_CurShopDisplay);

        if (false == ProcessCanDraw(_requestShopInfo))
        {
            return;
        }

        ShowBuyOKPopup();
    }

    /// <summary>
    /// Tab handlers update _IsPre before calling SetTab, so a later Refresh keeps the chosen tab.
    /// </summary>
    private void OnButton_btn_tab_pre(GameObject go)
    {
        _IsPre = true;
        SetTab(_IsPre);
    }

    private void OnButton_btn_tab_normal(GameObject go)
    {
        _IsPre = false;
        SetTab(_IsPre);
    }

    #endregion
}
