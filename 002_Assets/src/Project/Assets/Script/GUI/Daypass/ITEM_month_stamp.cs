/*
 * Shows one day cell of a monthly stamp grid. Awake caches the children and hides the stamp, the
 * VIP badge and both frames. Initialize then loads the data entry for the given month and day.
 * Refresh turns on the VIP badge and the violet frame when the entry calls for them, and sets the
 * reward icon and count. PlayStamp marks the day by hiding the green frame and showing the stamp.
 */
using UnityEngine;

public class ITEM_month_stamp : MonoBehaviour
{
    MONTH_STAMP_INFO _monthStampInfo;

    GameObject _goStamp;
    
    GameObject _goVip;
    UILabel _lblVip;

    GameObject _goFrameViolet;
    GameObject _goFrameGreen;

    UITexture _txtrItem;
    UILabel _lblCount;

    void Awake()
    {
        InitComponent();
    }

    void InitComponent()
    {
        _goStamp = util.Find(this.gameObject, "Pivot/ico_stamp", false);
        _goVip = util.Find(this.gameObject, "Pivot/vip", false);
        _lblVip = util.GetComponent<UILabel>(this.gameObject, "Pivot/vip/label", false);
        _goFrameViolet = util.Find(this.gameObject, "Pivot/frame_v", false);
        _goFrameGreen = util.Find(this.gameObject, "Pivot/frame_g", false);
        _txtrItem = util.GetComponent<UITexture>(this.gameObject, "Pivot/textureItem", false);
        _lblCount = util.GetComponent<UILabel>(this.gameObject, "Pivot/Count/label", false);

        _goStamp.SetActive(false);
        _goVip.SetActive(false);
        _goFrameViolet.SetActive(false);
        _goFrameGreen.SetActive(false);
    }

    public void Initialize(int monthIndex, int dayIndex)
    {
        // monthIndex starts at zero but the month lookup starts at one, so monthIndex 0 reads
        // month 1. dayIndex is passed through unchanged.
        int month = monthIndex+1;
        _monthStampInfo = DataManager.instance.GetMonthStampInfo(month, dayIndex);
        // When no entry is found, Refresh is skipped and _monthStampInfo stays null. Refresh reads
        // it without a null check, so Refresh must only run after an Initialize that found an
        // entry.
        if(_monthStampInfo==null)
        {
            GodLib.MLog.LogError("MonthStampInfo is NULL. month:" + month + ", dayIndex:" + dayIndex);
            return;
        }

        GodLib.MLog.Log("MonthStampInfo Intiailized by month:" + month + ", dayIndex:" + dayIndex);

        Refresh();
    }
    /// <summary>
    /// The SetUI steps only switch objects on. The hidden state they start from comes from
    /// InitComponent.
    /// </summary>
    public void Refresh()
    {
        SetUI_VIP();
        SetUI_FrameViolet();
        SetUI_Reward();        
    }

    void SetUI_VIP()
    {
        // A VIP grade of zero or less leaves the badge hidden.
        if(_monthStampInfo.vipGrade<=0)
            return;

        _goVip.SetActive(true);
        _lblVip.text = StringManager.Instance().GetSpecialString("s_daily_1", _monthStampInfo.vipGrade);
    }

    void SetUI_FrameViolet()
    {
        // The violet frame appears when count is a multiple of 6, such as 6 or 12. A count of 0
        // also passes, since 0 % 6 is 0.
        if((_monthStampInfo.count%6)!=0)
            return;

        _goFrameViolet.SetActive(true);
    }

    void SetUI_Reward()
    {
        string iconName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_monthStampInfo.rewardItemInfo.reward_ItemType, _monthStampInfo.rewardItemInfo.reward_iteminfoID);
        UtilForNGUI.SetTexture2(_txtrItem, iconName);

        string countText = string.Empty;
        // Formatting depends on the reward type. Joy uses the money formatter. Cash, paid cash and
        // gold use thousands marking. Dice dust uses the shop_0337 template. Every other type uses
        // the generic item count string with the item id.
        if(_monthStampInfo.rewardItemInfo.reward_ItemType==(int)Define.ITEM_TYPE.ITEM_TYPE_JOY)
        {
            countText = StringManager.Instance().GetStringFromMoney(_monthStampInfo.rewardItemInfo.reward_iteminfo_value);
        }
        else
        switch((Define.ITEM_TYPE)_monthStampInfo.rewardItemInfo.reward_ItemType)
        {
            case Define.ITEM_TYPE.ITEM_TYPE_CASH:
            case Define.ITEM_TYPE.ITEM_TYPE_CASH_P:
            case Define.ITEM_TYPE.ITEM_TYPE_GOLD:
                countText = StringManager.Instance().GetStringThousandMarking(_monthStampInfo.rewardItemInfo.reward_iteminfo_value);
                break;
            case Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST:
                countText = StringManager.Instance().GetSpecialString("shop_0337", _monthStampInfo.rewardItemInfo.reward_iteminfo_value);
                break;
            default:
                countText = StringManager.Instance().GetItemCountString((Define.ITEM_TYPE)_monthStampInfo.rewardItemInfo.reward_ItemType, _monthStampInfo.rewardItemInfo.reward_iteminfo_value, _monthStampInfo.rewardItemInfo.reward_iteminfoID, false);
                break;
        }

        _lblCount.text = countText;
    }

    public void PlayStamp()
    {
        _goFrameGreen.SetActive(false);
        _goStamp.SetActive(true);
    }
}
