/*
 * Shows the level-up result: the level reached, up to two rewards for it, and, below the maximum
 * level, a guide line with up to two rewards for the next level. Initialize(level) both builds the
 * widget references and fills them, so it must be called before the popup shows anything. It reads
 * both levels' info and the max level from DataManager and fills each slot through SetItem.
 * OnButton_btn_ok closes the popup, and the back button is mapped to it.
 */
using UnityEngine;

public class User_Levelup_Popup : POPUP_Base
{
    UILabel _lblIconLevel;
    UILabel _lblNextLevelGuide;
    
    GameObject _goNextLevel;

    class Item
    {
        public GameObject _go;
        public UITexture _texIco;
        public UILabel _lblCount;

        public void InitComponent(GameObject go)
        {
            _go = go;
            _texIco = util.GetComponent<UITexture>(_go, "Texture");
            _lblCount = util.GetComponent<UILabel>(_go, "Label/Label");
        }
    }

    /// <summary>
    /// Two slots per level, matching item_0 and item_1 in the prefab and the first two rewardInfo
    /// entries read in Initialize.
    /// </summary>
    Item[] _curLevelItem = new Item[2];
    Item[] _nextLevelItem = new Item[2];

    void InitComponent()
    {
        _goNextLevel = util.Find(this.gameObject, "AnchorBottom/next_Reward");
        _lblIconLevel = util.GetComponent<UILabel>(this.gameObject, "Label_levelup_num");
        _lblNextLevelGuide = util.GetComponent<UILabel>(this.gameObject, "AnchorBottom/next_Reward/lblNextLevelGuide");

        for (int i = 0; i < 2; ++i )
        {
            _curLevelItem[i] = new Item();
            _curLevelItem[i].InitComponent(util.Find(this.gameObject, string.Format("Reward/item_{0}", i)));

            _nextLevelItem[i] = new Item();
            _nextLevelItem[i].InitComponent(util.Find(this.gameObject, string.Format("AnchorBottom/next_Reward/item_{0}", i)));
        }

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok", 0, null);
    }

    void SetItem(Item item, REWARD_ITEM_INFO rewardItemInfo)
    {
        // A reward value of 0 or less hides the slot instead of showing an empty icon.
        if(rewardItemInfo.reward_iteminfo_value > 0)
        {
            string dataIconTexturePath = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardItemInfo.reward_ItemType, rewardItemInfo.reward_iteminfoID);
            UtilForNGUI.SetTexture2(item._texIco, dataIconTexturePath);
            item._lblCount.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)rewardItemInfo.reward_ItemType, rewardItemInfo.reward_iteminfo_value);
            
            item._go.SetActive(true);
        }
        else
        {
            item._go.SetActive(false);
        }
    }

    public void Initialize(int level)
    {
        InitComponent();

        USER_LEVEL_INFO curUserLevelInfo = DataManager.instance.GetUserLevelInfo(level);
        USER_LEVEL_INFO nextUserLevelInfo = DataManager.instance.GetUserLevelInfo(level + 1);
        int maxLevel = DataManager.instance.GetUserMaxLevel();

        _lblIconLevel.text = level.ToString();

        // At the max level the next-reward block is hidden and its guide text is not set. For
        // example, level 30 with a max of 30 shows only the current rewards.
        _goNextLevel.SetActive((level == maxLevel) ? false : true);
        if(level != maxLevel)
        {
            _lblNextLevelGuide.text = StringManager.Instance().GetSpecialString("NEXT_LEVELUP_GUIDE", (level + 1));
        }

        for (int i = 0; i < 2; ++i)
        {
            // Each side is filled only when its level info is non-null, and rewardInfo must hold
            // at least two entries.
            if (curUserLevelInfo != null) SetItem(_curLevelItem[i], curUserLevelInfo.rewardInfo[i]);
            if (nextUserLevelInfo != null) SetItem(_nextLevelItem[i], nextUserLevelInfo.rewardInfo[i]);
        }
    }

    public void OnButton_btn_ok(GameObject btnobj)
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }
}
