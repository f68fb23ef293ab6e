/*
 * Shows one received reward. SetPopupArg casts the argument to REWARD_ITEM_INFO, and Refresh fills
 * the name from the item type, the texture from the type and item ID, and the count. Close and
 * confirm both go through ClosePopup, which also closes an open Dice_Treasure_Popup.
 */
using Network.PACKET.SC;
using UnityEngine;

public class Dice_Treasure_Reward_Popup : POPUP_Base
{
    UILabel _lblItemName;
    UITexture _txtrItemImg;
    UILabel _lblItemCount;
    REWARD_ITEM_INFO _rewardItemInfo;

    public override void Initialize()
    {
        InitComponent();
    }

    private void InitComponent()
    {
        _lblItemName = util.GetComponent<UILabel>(this.gameObject, "ItemInfo/lblItemName");
        _txtrItemImg = util.GetComponent<UITexture>(this.gameObject, "ItemInfo/Item/item_texture");
        _lblItemCount = util.GetComponent<UILabel>(this.gameObject, "ItemInfo/ItemCount/lblItemCount");

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);
        // Cast from the raw arg parameter. An argument of another type throws
        // InvalidCastException.
        _rewardItemInfo = (REWARD_ITEM_INFO)arg;

        Refresh();
    }
    private void Refresh()
    {
        _lblItemName.text = StringManager.Instance().GetItemTypeString((Define.ITEM_TYPE)(_rewardItemInfo.reward_ItemType));
        string textureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_rewardItemInfo.reward_ItemType, _rewardItemInfo.reward_iteminfoID);
        UtilForNGUI.SetTexture2(_txtrItemImg, textureName);

        // Gold uses the full money string here, while Dice_Treasure_Popup uses the short form.
        if (_rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GOLD)
            _lblItemCount.text = StringManager.Instance().GetStringFromMoney(_rewardItemInfo.reward_iteminfo_value);
        else
            _lblItemCount.text = _rewardItemInfo.reward_iteminfo_value.ToString();
    }

    public void OnButton_btn_close(GameObject btnobj)
    {
        ClosePopup();
    }
    public void OnButton_btn_confirm(GameObject btnObj)
    {
        ClosePopup();
    }

    /// <summary>
    /// Order: this popup's okAction runs first, then the treasure popup closes and runs its own
    /// okAction, and this popup closes last.
    /// </summary>
    private void ClosePopup()
    {
        if (_PopupInfo.okAction != null)
        {
            _PopupInfo.okAction();
        }

        //상위 팝업 닫기
        Dice_Treasure_Popup popupTreasure = GUIManager.Instance.GetPopupRoot<Dice_Treasure_Popup>();
        if (popupTreasure != null)
            popupTreasure.OnButton_btnClose(null);

        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
}
