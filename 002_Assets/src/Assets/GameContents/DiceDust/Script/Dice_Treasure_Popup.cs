/*
 * Shows the reward entries of a treasure dice. SetPopupArg takes the dice ID as a boxed int, and
 * Refresh looks it up in _itemDiceMap. SetUI_RightInfo then fetches the reward list by the dice's
 * rewardIndex and fills one texture and amount label per entry, in list order. Gold amounts use
 * the short money string and other amounts use N0 formatting.
 */
using Network.PACKET.CS;
using Network.PACKET.SC;
using UnityEngine;

public class Dice_Treasure_Popup : POPUP_Base
{
    #region member variables
    /// <summary>
    /// Number of reward slots. The texture and label arrays are sized by it and filled from Reward0
    /// to Reward3.
    /// </summary>
    private const int MAX_ITEM_COUNT = 4;

    private int _itemInfoID;
    private USER_ITEM_DICE _userItemDice;
    private ITEM_DICE _itemDice;
    private UITexture[] _textureRewardItem = new UITexture[MAX_ITEM_COUNT];
    private UILabel[] _lblRewardName = new UILabel[MAX_ITEM_COUNT];
    private GameObject _goEff_btn_active;
    #endregion

    #region unity callback functions
    public override void Initialize()
    {
        InitComponent();
    }
    #endregion

    #region init UI
    private void InitComponent()
    {
        for (int i = 0; i < MAX_ITEM_COUNT; i++)
        {
            _textureRewardItem[i] = util.GetComponent<UITexture>(gameObject, string.Format("RightInfo/RewardItems/Reward{0}/textureItem", i));
            _lblRewardName[i] = util.GetComponent<UILabel>(gameObject, string.Format("RightInfo/RewardItems/Reward{0}/name/Label", i));
        }
        _goEff_btn_active = util.Find(gameObject, "eff_btn_active");

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btnClose");
    }
    #endregion

    #region override functions
    /// <summary>
    /// Unboxing as int throws if the popup was opened with a different argument type.
    /// </summary>
    public override void SetPopupArg(object arg) //give args when show the popup
    {
        base.SetPopupArg(arg);
        _itemInfoID = (int)GetPopupArg();
        Refresh();
    }
    #endregion

    #region refresh UI (right info)
    public void Refresh()
    {
        _itemDice = DataManager.instance._itemDiceMap[_itemInfoID];
        if (_itemDice == null)
            return;

        SetUI_RightInfo();
    }
    private void SetUI_RightInfo()
    {
        System.Collections.Generic.List<DICE_REWARD_INFO> rewardItems = DataManager.instance.GetDiceTreasureRewardItem(_itemDice.rewardIndex);

        // Entry i fills slot i.
        for (int i = 0; i < rewardItems.Count; i++)
        {
            UtilForNGUI.SetTexture2(_textureRewardItem[i], rewardItems[i].displayResource);
            // N0 adds group separators and no decimals; for example, 12345 becomes "12,345" in a
            // culture that uses commas.
            string rewardValue = rewardItems[i].rewardItemInfo.reward_iteminfo_value.ToString("N0");
            if (rewardItems[i].rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GOLD)
                rewardValue = StringManager.Instance().GetSimpleStringFromMoney(rewardItems[i].rewardItemInfo.reward_iteminfo_value);
            _lblRewardName[i].text = rewardValue;
        }
    }
    #endregion

    #region button events
    /// <summary>
    /// Public because Dice_Treasure_Reward_Popup calls it with null to close this popup after a
    /// reward is confirmed.
    /// </summary>
    public void OnButton_btnClose(GameObject btnobj)
    {
        if (_PopupInfo.okAction != null)
        {
            _PopupInfo.okAction();
        }
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
    #endregion
}
