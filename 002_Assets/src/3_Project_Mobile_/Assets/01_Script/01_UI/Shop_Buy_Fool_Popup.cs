/*
 * Confirms a shop purchase. OnInitialized fills the message and the OK and cancel captions from
 * PopupInfo, and callers may then set the description line through SetType, SetSubscriptionDesc or
 * SetDayPassDesc. Both buttons run their optional PopupInfo action before closing the popup.
 */
using UnityEngine;
using GodLib;

public class Shop_Buy_Fool_Popup : POPUP_Base {

    public enum TYPE
    {
        CASH, GOLD
    }
    
    UILabel _lblMessage = null;
    UILabel _lblDesc = null;
    UILabel _lblYes = null;
    UILabel _lblNo = null;

	void InitComponent()
    {
        _lblMessage = util.GetComponent<UILabel>(gameObject, "Anchor/set_nick/label");
        _lblDesc = util.GetComponent<UILabel>(gameObject, "Anchor/set_nick/label_desc");
        _lblYes = util.GetComponent<UILabel>(gameObject, "Anchor/btn_ok/label");
        _lblNo = util.GetComponent<UILabel>(gameObject, "Anchor/btn_cancel/label");
        // The back button runs the cancel handler, which is registered by method name.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_cancel", 0f, null);
    }

    public override void OnInitialized()
    {
        InitComponent();

        _lblYes.text = StringManager.Instance().GetString(_PopupInfo.okBtnName);
        _lblNo.text = StringManager.Instance().GetString(_PopupInfo.cancelBtnName);
        _lblMessage.text = _PopupInfo.message;
    }

    /// <summary>
    /// Cash and gold slots each get their own description string; any other slot type clears the
    /// description.
    /// </summary>
    public void SetType( GameGlobal.SHOP_SLOT_TYPES type )
    {
        if( type == GameGlobal.SHOP_SLOT_TYPES.CASH )
        {
            _lblDesc.text = StringManager.Instance().GetString("s2329");
        }
        else if( type == GameGlobal.SHOP_SLOT_TYPES.GOLD )
        {
            _lblDesc.text = StringManager.Instance().GetString("s2330");
        }
        else
        {
            _lblDesc.text = string.Empty;
        }
    }

    public void SetSubscriptionDesc()
    {
        _lblDesc.text = StringManager.Instance().GetString("subscription_buy_desc");
    }

    public void SetDayPassDesc()
    {
        _lblDesc.text = StringManager.Instance().GetString("can_not_refunded");
    }

    public void OnButton_btn_ok( GameObject btnobj )
    {
        if( _PopupInfo.okAction != null )
        {
            _PopupInfo.okAction();
        }
        
        // okAction runs first and may remove this popup. Unity's overloaded null check is true for
        // a destroyed object, so in that case closing is skipped.
        if( this != null && gameObject != null )
        {
            PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
        }
    }

    public void OnButton_btn_cancel( GameObject btnobj )
    {
        if( _PopupInfo.cancelAction != null )
        {
            _PopupInfo.cancelAction();
        }

        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
}
