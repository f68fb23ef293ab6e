/*
 * Runs the dice dust ticket shop popup, where the normal, premium and VIP buttons map to indexes
 * 0, 1 and 2 into parallel arrays that SetUI_Button fills from the shop list. The first press of a
 * button type shows an OK/Cancel confirmation. Once the player confirms, later presses of that
 * type buy directly for as long as this popup instance lives. DoGacha checks the product ID and
 * the wallet, then sends the buy request. Play passes the count last stored by SaveDiceDustCount
 * (0 if none), so that call must come first for the animation to get the pre-purchase count. While
 * the animation plays, the back button skips it; skipping rebinds the back button to closing the
 * popup.
 */
using System;
using System.Collections.Generic;

using GodLib;

using UnityEngine;
using System.Collections;

public class Dice_Dust_Gacha_Popup : POPUP_Base
{
    /// <summary>
    /// Sizes every per-ticket array. The button handlers use index 0 for normal, 1 for premium and
    /// 2 for VIP.
    /// </summary>
    private static int MAX_TICKET_TYPE = 3;

    UIGrid _gridButton;
    GameObject _btnVip;
    UITexture _txVIP;
    GameObject _goBtnInfo;

    /// <summary>
    /// These arrays are indexed by ticket grade and filled only by SetUI_Button; a slot with no
    /// shop entry keeps 0 or null.
    /// </summary>
    int[] _productID = new int[MAX_TICKET_TYPE];
    int[] _iteminfoID_ticket = new int[MAX_TICKET_TYPE];
    UILabel[] _lblCostValue = new UILabel[MAX_TICKET_TYPE];
    int[] _costItemType = new int[MAX_TICKET_TYPE];
    /// <summary>
    /// Set to true only after the player confirms a type, and never cleared here, so the prompt is
    /// skipped for the rest of this popup's life.
    /// </summary>
    bool[] _isConfirmedSkip = new bool[MAX_TICKET_TYPE];

    DiceDustGachaAnimationControl _diceDustGacahAniCtrl;
    Animation _aniVipInformationPopup;
    GameObject _goVipInformationPopup;

    long _beforeDiceDustCount = 0;
    bool _isVipPopupClosePressed;
    /// <summary>
    /// Stays 1 unless a grade-2 shop entry supplies its own limit.
    /// </summary>
    int _limitVipGrade = 1;

    public override void Initialize()
    {
        InitComponent();
        // Back starts by closing the popup; Play and OnButton_SkipPlay swap this binding back and
        // forth.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    void InitComponent()
    {
        _gridButton = util.GetComponent<UIGrid>(gameObject, "GridButton");

        _lblCostValue[0] = util.GetComponent<UILabel>(gameObject, "GridButton/btn_normal/money/label");
        _lblCostValue[1] = util.GetComponent<UILabel>(gameObject, "GridButton/btn_premium/money/label");
        _lblCostValue[2] = util.GetComponent<UILabel>(gameObject, "GridButton/btn_vip/money/label");
        _btnVip = util.Find(this.gameObject, "GridButton/btn_vip");

        _txVIP = util.GetComponent<UITexture>(this.gameObject, "GridButton/btn_vip/ico_vip");
        _goBtnInfo = util.Find(this.gameObject, "GridButton/btn_vip/btn_info");
        _txVIP.gameObject.SetActive(true);
        _goBtnInfo.SetActive(true);

        _aniVipInformationPopup = util.GetComponent<Animation>(gameObject, "popup_vip");
        _goVipInformationPopup = util.Find(gameObject, "popup_vip");
        // The VIP information panel starts hidden, and CoStopVipInformationPopupClose hides it
        // again.
        _goVipInformationPopup.SetActive(false);

        _diceDustGacahAniCtrl = util.GetComponent<DiceDustGachaAnimationControl>(gameObject, string.Empty);
    }

    public override void OnInitialized()
    {
        base.OnInitialized();
        SetUI_Button();
    }


    /// <summary>
    /// Each dice dust ticket shop entry is matched to its ticket item, and that item's grade picks
    /// the slot for the cost type, price label, product ID and reward item.
    /// </summary>
    public void SetUI_Button()
    {
        List<SHOP_INFO> shopList = DataManager.instance.GetShopList(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET);
        ITEM_DICE_DUST_TICKET itemDiceDust;
        foreach (SHOP_INFO shopInfo in shopList)
        {
            // Entries whose reward item isn't a dice dust ticket are skipped, and their slot keeps
            // its earlier values.
            if (!DataManager.instance.GetItemInfo(shopInfo.rewardItemInfo.reward_iteminfoID, out itemDiceDust))
            {
                continue;
            }

            // The grade is used directly as an index, so it must lie between 0 and 2. If two
            // entries share a grade, the later one's values win.
            _costItemType[itemDiceDust.grade] = shopInfo.sell_ItemType;
            // Uses the same CalcGradualSellValue that DoGacha checks against the wallet, so the
            // shown price matches the checked cost.
            _lblCostValue[itemDiceDust.grade].text = GameGlobal.Instance().CalcGradualSellValue(shopInfo).ToString();
            _productID[itemDiceDust.grade] = shopInfo.productID;
            _iteminfoID_ticket[itemDiceDust.grade] = shopInfo.rewardItemInfo.reward_iteminfoID;

            if (itemDiceDust.grade == 2)
            {
                _limitVipGrade = shopInfo.limitVIPGrade;
            }
        }

        // The VIP icon shows the grade required by the VIP ticket.
        UtilForNGUI.SetTexture2(_txVIP, StringManager.Instance().GetTextureNameVIP(_limitVipGrade));
        // Asks the grid to lay out its buttons again on its next update.
        _gridButton.repositionNow = true;
    }

    public void SaveDiceDustCount(long seq)
    {
        // Cleared first, so a missing item leaves 0 rather than a stale count.
        _beforeDiceDustCount = 0;
        USER_ITEM_OTHER item = (USER_ITEM_OTHER)GameGlobal.Instance().Inventory.GetOtherItem(seq);
        if (item != null)
        {
            _beforeDiceDustCount = item.value;
        }
    }

    public void Play(int itemInfoID_DiceDust, long updatedDiceDustCount)
    {
        _diceDustGacahAniCtrl.Play(itemInfoID_DiceDust, updatedDiceDustCount, _beforeDiceDustCount);
        // While the animation runs, the back button skips it instead of closing the popup.
        BackButtonController.instance.SetComponentEvent(this, "OnButton_SkipPlay", 0f);
    }

    public void OnButton_btn_close(GameObject btnobj)
    {
        MLog.Log("OnButton_btn_close");
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject, false);
    }

    public void OnButton_btn_normal(GameObject btnobj)
    {
        int normalType = 0;
        if (!_isConfirmedSkip[normalType])
        {
            ShowConfirmGachaPopup(normalType);
        }
        else
        {
            DoGacha(normalType);
        }
    }

    public void OnButton_btn_premium(GameObject btnobj)
    {
        // If the guide manager consumes this touch, no purchase flow starts.
        if (GameGuideManager.Instance().OnTouchButton(gameObject.name, btnobj.name, string.Empty, string.Empty))
        {
            return;
        }
        int primiumType = 1;
        if (!_isConfirmedSkip[primiumType])
        {
            ShowConfirmGachaPopup(primiumType);
        }
        else
        {
            DoGacha(primiumType);
        }
    }

    public void OnButton_btn_vip(GameObject btnobj)
    {
        // For example, a limit of 3 and a user grade of 2 shows a toast and goes no further, with
        // no confirmation and no purchase.
        if (_limitVipGrade > GameGlobal.Instance().curUserVipInfo.grade)
        {
            string needVipText = StringManager.Instance().GetString("need_higher_VIP");
            PopupManager.ShowToast(needVipText);
            return;
        }

        int vipType = 2;
        if (!_isConfirmedSkip[vipType])
        {
            ShowConfirmGachaPopup(vipType);
        }
        else
        {
            DoGacha(vipType);
        }
    }

    public void OnButton_SkipPlay(GameObject btnObj)
    {
        // Back is rebound to closing first, because after skipping there is no animation left to
        // skip.
        BackButtonController.instance.SetComponentEvent(this, "OnButton_btn_close", 0f);
        _diceDustGacahAniCtrl.DoSkipPlay();
    }

    public void OnButton_btn_info(GameObject goBtn)
    {
        // Opens the information popup for the first new dice entry; nothing happens when the list
        // is null.
        List<NewItem> newItemList = DataManager.instance._gameToolManager.GetNewItem(GAMETOOL_ITEM_TYPE.GIT_DICE);
        if (newItemList != null)
        {
            PopupManager.ShowPopupEx(new PopupInfo
            {
                popupType = PopupManager.POPUPTYPE.DICE_DUST_INFORMATION,
                arg = new Dice_Dust_Information_Popup.ARG
                {
                    _itemInfoID_Dice = newItemList[0]._id,
                    _isNew = true
                }
            });
        }
    }

    public void OnButton_btn_vip_popup_close(GameObject goBtn)
    {
        if (_isVipPopupClosePressed)
        {
            return;
        }

        // The flag stops repeated presses from starting a second close coroutine.
        _isVipPopupClosePressed = true;
        StartCoroutine(CoStopVipInformationPopupClose());
    }

    private IEnumerator CoStopVipInformationPopupClose()
    {
        _aniVipInformationPopup.Play("common_popup_out");
        // The 0.3 s wait lets the out-animation play before the panel is hidden.
        yield return new WaitForSeconds(0.3f);
        _goVipInformationPopup.SetActive(false);
    }

    /// <summary>
    /// Builds the OK/Cancel prompt. The price text and OK callback are chosen by ticket type. A
    /// value outside the three cases keeps the default text and sets no OK action.
    /// </summary>
    private void ShowConfirmGachaPopup(int ticketType)
    {
        string price = "T:BBOB-KI";
        Action buttonFunc = null;
        switch ((Define.TICKET_TYPE)ticketType)
        {
            case Define.TICKET_TYPE.CHARACTER_NORMAL:
                price = StringManager.Instance().GetString("s1667");
                buttonFunc = GachaNormal;
                break;
            case Define.TICKET_TYPE.CHARACTER_CASH:
                price = StringManager.Instance().GetString("s1668");
                buttonFunc = GachaPrimium;
                break;
            case Define.TICKET_TYPE.DICEDUST_VIP:
                price = StringManager.Instance().GetString("s1669");
                buttonFunc = GachaVip;
                break;
        }

        string message = StringManager.Instance().GetSpecialString("DICE_PIECE_BUY", price);

        PopupManager.ShowPopupEx(new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.OKCANCEL,
            message = message,
            okAction = buttonFunc
        });
    }

    /// <summary>
    /// The OK callbacks mark their type as confirmed before buying, so the next press of that
    /// button skips the prompt.
    /// </summary>
    private void GachaNormal()
    {
        int normalType = 0;
        _isConfirmedSkip[normalType] = true;
        DoGacha(normalType);
    }

    private void GachaPrimium()
    {
        int primiumType = 1;
        _isConfirmedSkip[primiumType] = true;
        DoGacha(primiumType);
    }

    private void GachaVip()
    {
        int vipType = 2;
        _isConfirmedSkip[vipType] = true;
        DoGacha(vipType);
    }

    /// <summary>
    /// Buys one ticket of the given index: first a product ID check, then a wallet check against
    /// the current gradual price, then the network request.
    /// </summary>
    private void DoGacha(int ticketType)
    {
        // A slot with no matching shop entry still holds 0 and ends here with a toast.
        if (_productID[ticketType] <= 0)
        {
            PopupManager.ShowToast("T:Invalid ProductID:" + _productID[ticketType]);
            return;
        }

        // The cost is recalculated from the shop info at purchase time, not read from the label.
        SHOP_INFO shopInfo = DataManager.instance.GetShopInfo(_productID[ticketType]);
        long cost = GameGlobal.Instance().CalcGradualSellValue(shopInfo);
        if (!util.CheckWallet((Define.ITEM_TYPE)_costItemType[ticketType], cost, this, true))
        {
            return;
        }

        // Only sends the request by product ID; nothing here waits for the reply.
        NetworkProcess.Instance().Send_CG_BUY_ITEM(_productID[ticketType]);
    }
}
