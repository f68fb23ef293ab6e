/*
 * Shows the daily treasure box popup, which has a normal box and a VIP box. Initialize looks up
 * the child objects and wires the buttons. It then calls Refresh, which asks GameGlobal for the
 * current state of each box, switches the matching free, buy, sold-out or lock objects, and starts
 * a reset timer that reruns SetTreasureBox when it fires. Clicking a box looks up its shop product
 * and checks the wallet. A zero-price product is bought at once; any other asks for OK or Cancel
 * first. The chosen product is kept in _requestShopInfo, so SendBuyItem reads whichever box was
 * clicked last.
 */
using UI;
using UnityEngine;

public class Treasurebox_Popup : POPUP_Base
{
    // 일반 보물상자
    GameObject _goNormalBox;
    // 일반 보물상자 : 무료 오픈 상태
    GameObject _goNormalFree;
    // 일반 보물상자 : 구매해야 하는 상태
    GameObject _goNormalBuy;
    // 일반 보물상자 : 매진 상태
    GameObject _goNormalSoldout;
    // 일반 보물상자 : 구매해야 할때 아이콘 텍스쳐 
    UITexture _txNormalBuyIcon;
    // 일반 보물상자 : 구매시 소비해야 하는 값
    UILabel _lbNormalBuyValue;
    // 일반 보물상자 : 매진 레이블
    UILabel _lbNormalSoldout;
    // VIP 보물상자
    GameObject _goVIPBox;
    // VIP 보물상자 : 잠김 상태
    GameObject _goVIPLock;
    // VIP 보물상자 : 무료 오픈 상태
    GameObject _goVIPFree;
    // VIP 보물상자 : 구매해야 하는 상태
    GameObject _goVIPBuy;
    // VIP 보물상자 : 매진 상태
    GameObject _goVIPSoldout;
    // VIP 보물상자 : 구매해야 할때 아이콘 텍스쳐 
    UITexture _txVIPBuyIcon;
    // VIP 보물상자 : 구매시 소비해야 하는 값
    UILabel _lbVIPBuyValue;
    // VIP 보물상자 : 잠김 레이블
    UILabel _lbVIPLock;
    // VIP 보물상자 : 매진 레이블
    UILabel _lbVIPSoldout;
    // VIP 보물상자 : VIP 레벨
    UILabel _lbVIP;
    // 보물상자 오픈 시간 리셋
    UILabel _lbResetTime;

    /// <summary>
    /// Last box states applied to the UI; SetTreasureBox compares against these so it only touches
    /// objects when a state actually changes.
    /// </summary>
    Define.TREASURE_BOX_TYPE _typeNormal;
    Define.TREASURE_BOX_TYPE _typeVIP;

    /// <summary>
    /// Set by each box click and read by SendBuyItem, possibly later from the confirmation popup's
    /// OK action.
    /// </summary>
    SHOP_INFO _requestShopInfo; // 리퀘스트 보낸 상점 정보

    public Treasurebox_Popup()
    {
        // Starting from INVALID means the first SetTreasureBox call applies any other state it
        // gets back. If GameGlobal also reports INVALID, nothing is switched and the objects keep
        // their prefab defaults.
        _typeNormal = Define.TREASURE_BOX_TYPE.INVALID;
        _typeVIP = Define.TREASURE_BOX_TYPE.INVALID;
    }

    protected override void Awake()
    {
        // Set before base.Awake runs, so the base class sees the value during its own Awake; the
        // fields here are filled by InitComponent instead.
        _BindComponent = false;
        base.Awake();
    }

    private void InitComponent()
    {
        // Every path after the first is relative to the box object found on the line before, so
        // the normal and VIP boxes can share the same child names.
        _goNormalBox = util.Find(gameObject, "treasurebox/btn_normal");
        _goNormalFree = util.Find(_goNormalBox, "free");
        _goNormalBuy = util.Find(_goNormalBox, "btn_buy");
        _goNormalSoldout = util.Find(_goNormalBox, "sold_out");
        _txNormalBuyIcon = util.GetComponent<UITexture>(_goNormalBuy, "price/ico_coin");
        _lbNormalBuyValue = util.GetComponent<UILabel>(_goNormalBuy, "price/lblValue");
        _lbNormalSoldout = util.GetComponent<UILabel>(_goNormalSoldout, "label_sold_out");

        _goVIPBox = util.Find(gameObject, "treasurebox/btn_vip");
        _goVIPLock = util.Find(_goVIPBox, "lock");
        _goVIPFree = util.Find(_goVIPBox, "free");
        _goVIPBuy = util.Find(_goVIPBox, "btn_buy");
        _goVIPSoldout = util.Find(_goVIPBox, "sold_out");
        _txVIPBuyIcon = util.GetComponent<UITexture>(_goVIPBuy, "price/ico_coin");
        _lbVIPBuyValue = util.GetComponent<UILabel>(_goVIPBuy, "price/lblValue");
        _lbVIPLock = util.GetComponent<UILabel>(_goVIPLock, "btn_disable/label");
        _lbVIPSoldout = util.GetComponent<UILabel>(_goVIPSoldout, "label_sold_out");
        _lbVIP = util.GetComponent<UILabel>(_goVIPBox, "lb_vip");

        _lbResetTime = util.GetComponent<UILabel>(gameObject, "treasurebox/lb_reset_time");

        // The free button and the buy button both call the same handler, which decides what to do
        // from the cached box state rather than from which button was pressed.
        UIEventListener.Get(util.Find(_goNormalFree, "btn_open_free")).onClick = OnButton_btn_normal;
        UIEventListener.Get(_goNormalBuy).onClick = OnButton_btn_normal;

        UIEventListener.Get(util.Find(_goVIPFree, "btn_open_free")).onClick = OnButton_btn_vip;
        UIEventListener.Get(_goVIPBuy).onClick = OnButton_btn_vip;

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
    }

    public override void Initialize()
    {
        base.Initialize();
        // InitComponent must run before Refresh, because Refresh dereferences every field it
        // fills.
        InitComponent();

        _goNormalBox.SetActive(true);
        _goVIPBox.SetActive(true);
        Refresh();

        // The close handler is passed by name as a string, so renaming OnButton_btn_close also
        // needs this string changed.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    /// <summary>
    /// Used by this popup's Initialize and by the result popup's close handler, so the boxes
    /// reflect a purchase that just finished.
    /// </summary>
    public void Refresh()
    {
        SetTreasureBox();
        TimeSetting();
    }

    // 현재 상태를 따져 보물상자를 셋팅해 준다
    public void SetTreasureBox()
    {
        Define.TREASURE_BOX_TYPE typeNormal = Define.TREASURE_BOX_TYPE.INVALID;
        Define.TREASURE_BOX_TYPE typeVIP = Define.TREASURE_BOX_TYPE.INVALID;
        // Both locals start as INVALID and are filled by reference. A state with no case below is
        // still cached, but leaves the objects as they were.
        GameGlobal.Instance().GetBoxType(ref typeNormal, ref typeVIP);

        // 일반 보물상자 타입 설정
        if (_typeNormal != typeNormal)
        {
            _typeNormal = typeNormal;

            switch (typeNormal)
            {
                // READY and the sold-out state show the same sold-out panel and label text for the
                // normal box.
                case Define.TREASURE_BOX_TYPE.READY:
                case Define.TREASURE_BOX_TYPE.SALE_NORMAL_SOLDOUT:
                    _goNormalFree.SetActive(false);
                    _goNormalBuy.SetActive(false);
                    _goNormalSoldout.SetActive(true);

                    _lbNormalSoldout.text = StringManager.Instance().GetString("tbox_ui_005");
                    break;
                case Define.TREASURE_BOX_TYPE.SALE_NORMAL:
                    _goNormalFree.SetActive(true);
                    _goNormalBuy.SetActive(false);
                    _goNormalSoldout.SetActive(false);
                    break;
                case Define.TREASURE_BOX_TYPE.SALE_NORMAL_P:
                    _goNormalFree.SetActive(false);
                    _goNormalBuy.SetActive(false);
                    _goNormalSoldout.SetActive(true);

                    _lbNormalSoldout.text = StringManager.Instance().GetString("tbox_ui_005");
                    break;
            }
        }

        // VIP 보물상자 타입 설정
        if (_typeVIP != typeVIP)
        {
            _typeVIP = typeVIP;

            switch (typeVIP)
            {
                // A VIP box that is not yet available is shown locked, with the VIP label
                // formatted with the fixed grade 2 rather than the user's grade.
                case Define.TREASURE_BOX_TYPE.READY:
                    _goVIPLock.SetActive(true);
                    _goVIPFree.SetActive(false);
                    _goVIPBuy.SetActive(false);
                    _goVIPSoldout.SetActive(false);

                    _lbVIPLock.text = StringManager.Instance().GetString("tbox_ui_006");
                    _lbVIP.gameObject.SetActive(true);
                    _lbVIP.text = StringManager.Instance().GetString("tbox_free_vip_001", 2);
                    break;
                case Define.TREASURE_BOX_TYPE.SALE_VIP:
                    _goVIPLock.SetActive(false);
                    _goVIPFree.SetActive(true);
                    _goVIPBuy.SetActive(false);
                    _goVIPSoldout.SetActive(false);

                    _lbVIP.gameObject.SetActive(true);
                    // For an open VIP box the label shows the player's own grade from
                    // curUserVipInfo, for example grade 5 instead of the fixed 2 used when locked.
                    _lbVIP.text = StringManager.Instance().GetString("tbox_free_vip_001", GameGlobal.Instance().curUserVipInfo.grade);
                    break;
                case Define.TREASURE_BOX_TYPE.SALE_VIP_P:
                    _goVIPLock.SetActive(false);
                    _goVIPFree.SetActive(false);
                    _goVIPBuy.SetActive(false);
                    _goVIPSoldout.SetActive(true);

                    _lbVIPSoldout.text = StringManager.Instance().GetString("tbox_ui_005");
                    // Both VIP sold-out states hide the VIP grade label, which the READY and
                    // SALE_VIP cases turn back on.
                    _lbVIP.gameObject.SetActive(false);
                    break;
                case Define.TREASURE_BOX_TYPE.SALE_VIP_SOLDOUT:
                    _goVIPLock.SetActive(false);
                    _goVIPFree.SetActive(false);
                    _goVIPBuy.SetActive(false);
                    _goVIPSoldout.SetActive(true);

                    _lbVIPSoldout.text = StringManager.Instance().GetString("tbox_ui_005");
                    _lbVIP.gameObject.SetActive(false);
                    break;
            }
        }
    }

    // switch 문 보다 함수로 빼 두는게 유지보수에 좋은듯 합니다 ^^
    private void SetPrice(Define.TREASURE_BOX_TYPE type, UILabel label, UITexture tex)
    {
        int productID = DataManager.instance.GetShopProductID(type);
        var shopInfo = DataManager.instance.GetShopInfo(productID);

        label.text = shopInfo.sell_value.ToString();

        tex.gameObject.SetActive(true);
        string strTex = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)shopInfo.sell_ItemType);
        UtilForNGUI.SetTexture2(tex, strTex);
    }

    // 뒤로가기 버튼
    private void OnButton_btn_close(GameObject go)
    {
        // Refreshes the new-item icons on the inventory popup when it is open; a null result just
        // means it is not open.
        Inventory_Popup HeroInventoryList = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.INVENTORY) as Inventory_Popup;
        if (HeroInventoryList != null)
        {
            HeroInventoryList.RefreshAllButtonsNewIcon();
        }

        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }

    // 일반 보물상자의 박스 버튼 클릭
    private void OnButton_btn_normal(GameObject go)
    {
        // 샤용 불가능한 상태
        if(_typeNormal == Define.TREASURE_BOX_TYPE.INVALID || _typeNormal == Define.TREASURE_BOX_TYPE.SALE_NORMAL_SOLDOUT)
        {
            return;
        }

        // The product is found from the cached box state, so the price and reward come from the
        // state shown when the button was clicked.
        int productID = DataManager.instance.GetShopProductID(_typeNormal);
        _requestShopInfo = DataManager.instance.GetShopInfo(productID);

        if (ProcessCanBuy(_requestShopInfo))
        {
            // A free box, where sell_value is 0, is bought immediately without a confirmation
            // popup; any price above 0 goes through the OK/Cancel dialog below.
            if(_requestShopInfo.sell_value == 0)
            {
                SendBuyItem();
                return;
            }
            
            var name = StringManager.Instance().GetString(_requestShopInfo.nameIndex);
            var purchase = StringManager.Instance().GetString("s_buy_popup");
            var message = string.Format("{0}\n{1}", name, purchase);

            PopupManager.ShowPopupEx(
                new PopupInfo() {
                    okAction = () => {
                        SendBuyItem();
                    },
                    popupType = PopupManager.POPUPTYPE.OKCANCEL,
                    message = message
                }
            );
        }
    }

    // VIP 보물상자의 박스 버튼 클릭
    private void OnButton_btn_vip(GameObject go)
    {
        // 샤용 불가능한 상태
        if (_typeVIP == Define.TREASURE_BOX_TYPE.INVALID || _typeVIP == Define.TREASURE_BOX_TYPE.SALE_VIP_SOLDOUT)
        {
            return;
        }

        int productID = DataManager.instance.GetShopProductID(_typeVIP);
        _requestShopInfo = DataManager.instance.GetShopInfo(productID);

        if (ProcessCanBuy(_requestShopInfo))
        {
            if (_requestShopInfo.sell_value == 0)
            {
                SendBuyItem();
                return;
            }

            // The VIP product name is formatted with the player's VIP grade, unlike the normal
            // box's name.
            var name = StringManager.Instance().GetString(_requestShopInfo.nameIndex, GameGlobal.Instance().curUserVipInfo.grade);
            var purchase = StringManager.Instance().GetString("s_buy_popup");
            var message = string.Format("{0}\n{1}", name, purchase);

            PopupManager.ShowPopupEx(
                new PopupInfo()
                {
                    okAction = () => {
                        SendBuyItem();
                    },
                    popupType = PopupManager.POPUPTYPE.OKCANCEL,
                    message = message
                }
            );
        }
    }

    private void SendBuyItem()
    {
        // The reward item id is stored globally before the request goes out; the result popup
        // later reads _selectTreasureBoxID to choose which 3D box to show.
        GameGlobal.Instance()._selectTreasureBoxID = _requestShopInfo.rewardItemInfo.reward_iteminfoID;
        NetworkProcess.Instance().Send_CG_BUY_ITEM(_requestShopInfo.productID);
    }

    private bool ProcessCanBuy(SHOP_INFO shopInfo)
    {
        // CheckWallet is given this popup along with the currency type and price, and its result
        // decides whether the purchase goes ahead.
        if (!util.CheckWallet((Define.ITEM_TYPE)shopInfo.sell_ItemType, shopInfo.sell_value, this))
            return false;

        return true;
    }

    public void TimeSetting()
    {
        // The timer writes to _lbResetTime using the string key, and its callback reruns only
        // SetTreasureBox, which changes objects only for states that actually changed.
        GameGlobal.Instance().SetTimer(
            GameGlobal.TIMER_TYPE.TREASURE_BOX,
            _lbResetTime,
            "tbox_ui_004",
            () =>
            {
                SetTreasureBox();
            });
    }
}
