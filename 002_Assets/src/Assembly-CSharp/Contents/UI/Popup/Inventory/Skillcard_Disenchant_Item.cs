/*
 * Shows one shop product that costs skill-card dust plus a second currency. Initialize looks up
 * the SHOP_INFO for a product ID and fills in the dust price and the currency price and icon.
 * OnClickItem checks both balances before it sends the purchase request. Initialize must run
 * before OnClickItem, because OnClickItem reads the stored shop info.
 */
using UnityEngine;
using Packet = ObveVik.Packet;
public class Skillcard_Disenchant_Item : POPUP_Base
{
    UITexture _txDust;
    UILabel _lbDustPriceValue;
    UITexture _txPriceIcon;
    UILabel _lbPriceValue;
    SHOP_INFO _shopInfo;
    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }
    private void InitComponent()
    {
        _txDust = util.GetComponent<UITexture>(gameObject, "tx_icon_dust");
        _lbDustPriceValue = util.GetComponent<UILabel>(gameObject, "lb_dust_price");
        _txPriceIcon = util.GetComponent<UITexture>(gameObject, "price/tx_ico");
        _lbPriceValue = util.GetComponent<UILabel>(gameObject, "price/lb_price");
    }
    public void Initialize(int productID)
    {
        base.OnInitialized();
        InitComponent();
        _shopInfo = DataManager.instance.GetShopInfo(productID);
        // sell_value2 is the dust cost, and sell_value is the cost in the sell_ItemType currency.
        _lbDustPriceValue.text = StringManager.Instance().GetStringThousandMarking(_shopInfo.sell_value2);
        var tex = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_shopInfo.sell_ItemType, 0);
        UtilForNGUI.SetTexture2(_txPriceIcon, (tex));
        _lbPriceValue.text = StringManager.Instance().GetStringThousandMarking(_shopInfo.sell_value);
    }
    public void OnClickItem(GameObject goBtn)
    {
        // A dust shortfall gets its own OK popup. The other currency is checked by
        // util.CheckWallet, and nothing is sent unless both checks pass.
        if (GameGlobal.Instance().WalletInfo.skillcard_dust_value < _shopInfo.sell_value2)
        {
            PopupManager.ShowPopupEx(new PopupInfo()
            {
                message = StringManager.Instance().GetString("skill_not_enough_dust"),
                popupType = PopupManager.POPUPTYPE.OK
            });
            return;
        }
        if (!util.CheckWallet((Define.ITEM_TYPE)_shopInfo.sell_ItemType, _shopInfo.sell_value))
            return;
        NetworkProcess.Instance().Send_CG_BUY_ITEM(_shopInfo.productID);
    }
}
