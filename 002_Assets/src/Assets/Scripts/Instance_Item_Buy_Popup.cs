/*
 * Runs a three-slot popup where the player picks instance items before a match. Initialize builds
 * the slots from item data and the inventory and restores saved picks from PlayerPrefs. SetData
 * must come after it, since it fills labels created there and decides whether the reward-ad button
 * shows. Each tap goes through ProcessItemClick, which updates the selection, rebuilds
 * per-currency totals and saves the pick. The OK button checks the wallet against those totals and
 * writes the picks into GameGlobal's instance dictionary. It then either enters the room scene or
 * requests an auto match.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class Instance_Item_Buy_Popup : POPUP_Base
{
    /// <summary>
    /// Popup argument holding settings-popup step state. The prev button hands it unchanged to the
    /// settings popup's ShowByInstancePopup.
    /// </summary>
    public class ARG
    {
        public int _SettingPopupStep;
        public GUIPopupSettingStep0.TYPE _Step0Type;
        public GUIPopupSettingStep0.SELECT_TYPE _Step0SelectType;
        public GUIPopupSettingStep1.TYPE _Step1Type;
        public GUIPopupSettingStep1.SELECT_TYPE _Step1SelectType;
    }

    /// <summary>
    /// Binds one slot's widgets and caches the item data and inventory state that ProcessItemClick
    /// and RegistInstanceItem read. _ItemInfoID and _OtherItemSeq use -1 for unset. _Count and
    /// _ItemEmpty change only in SetSlot, so they reflect the inventory at the last SetSlot call,
    /// while GetOwnedItemCount queries it live.
    /// </summary>
    private class SlotItem
    {
        public GameObject _Go { get; private set; }
        public int _ItemInfoID { get; private set; }
        public long _OtherItemSeq { get; private set; }
        public bool _Selected { get; private set; }
        public int _Type { get; private set; }
        public long _Price { get; private set; }
        public int _Count { get; private set; }
        public string _Desc { get; private set; }
        public bool _ItemEmpty { get; private set; }

        private UITexture _texImg;
        private UILabel _lblName;
        private UILabel _lblCount;
        private UILabel _lblPrice;
        private UILabel _lblLockDesc;
        private UITexture _texPriceIcon;
        private GameObject _goCount;
        private GameObject _goPrice;
        private GameObject _goSelected;
        private GameObject _goArrow;
        private GameObject _goLock;

        /// <summary>
        /// Must run before SetSlot. It caches child widgets by path, hides the highlight and arrow,
        /// and sets both ids to -1 so that an unmapped slot is never registered.
        /// </summary>
        public void Init(GameObject go)
        {
            _Go = go;
            _texImg = util.GetComponent<UITexture>(go, "Texture");
            _lblName = util.GetComponent<UILabel>(go, "Label");
            _lblCount = util.GetComponent<UILabel>(go, "count/lbl");
            _lblPrice = util.GetComponent<UILabel>(go, "price/Label");
            _lblLockDesc = util.GetComponent<UILabel>(go, "lock/Label");
            _texPriceIcon = util.GetComponent<UITexture>(go, "price/tx_ico");
            _goCount = util.Find(go, "count");
            _goPrice = util.Find(go, "price");
            _goSelected = util.Find(go, "select");
            _goArrow = util.Find(go, "ico_arrow");
            _goLock = util.Find(go, "lock");

            _goSelected.SetActive(false);
            _goArrow.SetActive(false);
            _OtherItemSeq = -1;
            _ItemInfoID = -1;
        }

        /// <summary>
        /// Maps the slot index to a fixed item info id (0→3, 1→4, 2→1). Any other index logs an
        /// error and returns with _ItemInfoID at -1 and the widgets untouched.
        /// </summary>
        public void SetSlot(int num)
        {
            _ItemInfoID = -1;
            switch (num)
            {
                case 0:
                    _ItemInfoID = 3;
                    break;
                case 1:
                    _ItemInfoID = 4;
                    break;
                case 2:
                    _ItemInfoID = 1;
                    break;
                default:
                    GodLib.MLog.LogError("get displayItemInfoID failed. slot num : " + num);
                    return;
            }
            ITEM_INSTANCE ee = DataManager.instance._itemInstanceMap[_ItemInfoID];
            var name = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.SHOP, ee.displayResource);
            UtilForNGUI.SetTexture2(_texImg, name);

            _lblName.text = StringManager.Instance().GetString(ee.nameIndex);
            _Desc = StringManager.Instance().GetString(ee.descIndex);
            _Price = ee.sellValue;
            _Type = ee.sellType;

            // Ownership decides the display. With a count of 2 the count row shows and _ItemEmpty
            // is false; with 0 the price row shows and _ItemEmpty is true, which SetData reads for
            // the ad button.
            var itemCount = GameGlobal.Instance().Inventory.GetOtherItemCount(Define.ITEM_TYPE.ITEM_TYPE_INSTANCE, ee.itemInfoID);
            if (itemCount > 0)
            {
                _goCount.SetActive(true);
                _goPrice.SetActive(false);
                _ItemEmpty = false;
                _Count = itemCount;
                _OtherItemSeq = -1;
                _lblCount.text = StringManager.Instance().GetString("instant_item_own_number", _Count);

                // If the inventory returns no item, _OtherItemSeq stays -1, and RegistInstanceItem
                // then skips this slot even though it is owned.
                var otherItem = GameGlobal.Instance().Inventory.GetOtherItem(Define.ITEM_TYPE.ITEM_TYPE_INSTANCE, _ItemInfoID);
                if (otherItem != null)
                    _OtherItemSeq = otherItem.seq;
            }
            else
            {
                _goCount.SetActive(false);
                _goPrice.SetActive(true);
                _ItemEmpty = true;

                // The currency icon comes from sellType cast to an item type, the same cast
                // util.CheckWallet receives in ProcessItemClick.
                name = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)ee.sellType);
                UtilForNGUI.SetTexture2(_texPriceIcon, name);
                // "N0" gives digit grouping without decimals, so 12500 shows as 12,500 under an
                // English culture.
                _lblPrice.text = _Price.ToString("N0");
            }

            _goLock.SetActive(false);
        }

        /// <summary>
        /// _Selected drives the price totals and registration; the highlight object only mirrors
        /// it.
        /// </summary>
        public void SetSelected(bool flag)
        {
            _Selected = flag;
            _goSelected.SetActive(flag);
        }

        public void SetArrow(bool flag)
        {
            _goArrow.SetActive(flag);
        }

        /// <summary>
        /// Reads the inventory live rather than the cached _Count, so it sees changes made since
        /// SetSlot.
        /// </summary>
        public int GetOwnedItemCount()
        {
            return GameGlobal.Instance().Inventory.GetOtherItemCount(Define.ITEM_TYPE.ITEM_TYPE_INSTANCE, _ItemInfoID);
        }
    }

    /// <summary>
    /// A slot index is shared across arrays: index i pairs _slotItems[i], _slotSelectString[i], the
    /// child "item{i+1}" and the i-th select animation clip.
    /// </summary>
    private SlotItem[] _slotItems = new SlotItem[3];

    /// <summary>
    /// PlayerPrefs keys that hold 1 when slot i was last selected, so picks carry over between
    /// openings of the popup.
    /// </summary>
    private string[] _slotSelectString = new string[3]
    {
        PlayerPrefsKey.INSTANCE_ITEM_SELECT_1,
        PlayerPrefsKey.INSTANCE_ITEM_SELECT_2,
        PlayerPrefsKey.INSTANCE_ITEM_SELECT_3
    };

    GameObject _goBtnOk;
    /// <summary>
    /// Per-currency totals of the selected, unowned items in slots 0 and 1, keyed by sell type.
    /// They are rebuilt on every click and checked by ProcessCanBuyInstanceItem.
    /// </summary>
    Dictionary<int, long> _lstTotalPrice = new Dictionary<int, long>();
    Define.PLAY_TYPE _playType;
    bool _isGuest;
    bool _isHost;

    UILabel _lblDesc;
    UILabel _lblTip;
    GameObject _goAd;
    Animation _animation;

    /// <summary>
    /// _BindComponent is cleared before base.Awake runs; InitComponent binds the widgets by path
    /// instead.
    /// </summary>
    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    /// <summary>
    /// Builds the slots before hooking the handlers, because the handlers index _slotItems. The ad
    /// button and tip start hidden, and SetData decides whether to show them. The back button is
    /// registered by method name, so renaming OnButton_btn_close means changing that string too.
    /// </summary>
    void InitComponent()
    {
        _animation = gameObject.GetComponent<Animation>();
        _lblDesc = util.GetComponent<UILabel>(gameObject, "des/Label");
        _lblTip = util.GetComponent<UILabel>(gameObject, "lbl_tip");
        _lblTip.gameObject.SetActive(false);

        for (int i = 0; i < _slotItems.Length; i++)
        {
            var item = util.Find(gameObject, string.Format("item/item{0}", i + 1));
            _slotItems[i] = new SlotItem();
            _slotItems[i].Init(item);
            _slotItems[i].SetSlot(i);
        }

        _goAd = util.FindChildRecursive(gameObject.transform, "ad", true).gameObject;
        _goAd.SetActive(false);
        _goBtnOk = util.Find(gameObject, "btn_ok");
        _goBtnOk.SetActive(true);

        UIEventListener.Get(_slotItems[0]._Go).onClick = OnButton_btn_item_0;
        UIEventListener.Get(_slotItems[1]._Go).onClick = OnButton_btn_item_1;
        UIEventListener.Get(_slotItems[2]._Go).onClick = OnButton_btn_item_2;
        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
        UIEventListener.Get(_goBtnOk).onClick = OnButton_btn_ok;
        UIEventListener.Get(_goAd).onClick = OnButton_btn_ad;
        UIEventListener.Get(util.Find(gameObject, "btn_prev")).onClick = OnButton_btn_prev;

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    /// <summary>
    /// InitComponent must come first, because ProcessItemClick uses _animation and the labels. A
    /// saved pick is restored only while the item is still owned; otherwise its pref is reset to 0,
    /// so opening the popup never runs a wallet check for a saved pick.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        InitComponent();

        for (int i = 0; i < _slotItems.Length; i++)
        {
            bool select = PlayerPrefs.GetInt(_slotSelectString[i]) == 1;
            if (_slotItems[i].GetOwnedItemCount() > 0 && select)
                ProcessItemClick(i, true);

            else
                PlayerPrefs.SetInt(_slotSelectString[i], 0);
        }
    }

    /// <summary>
    /// Stores the match context that IsAlone reads, then sets the tip and the ad button. _lblDesc
    /// and _lblTip must already exist, so this must be called after Initialize.
    /// </summary>
    public void SetData(Define.PLAY_TYPE playType, bool isGuest, bool isHost, bool tutorialSkip = false)
    {
        _playType = playType;
        _isGuest = isGuest;
        _isHost = isHost;

        _lblDesc.text = string.Empty;

        if (playType == Define.PLAY_TYPE.PLAY_TYPE_QUICK)
        {
            _lblTip.text = StringManager.Instance().GetString("Quick_Matching_Alarm_Context");
            _lblTip.gameObject.SetActive(true);
        }
        else
        {
            _lblTip.gameObject.SetActive(false);
        }

        _goAd.SetActive(false);

        // The ad button needs a ready reward video. If the first GameGlobal flag checked is set,
        // the button always shows. If the guest_no_ads content check passes, it also needs
        // LOGIN_MODE to differ from 1 and slot 0 or 1 to be unowned. Otherwise it only needs slot
        // 0 or 1 unowned. Example: ad ready, check passes, LOGIN_MODE 1 → hidden.
        var isAdReady = Singleton<DralaTo.HatchManager>.instance.IsAdReady("RewardVideo.Freeboostitem");
        if (isAdReady)
        {
            if (GameGlobal.Instance()._isReviewServer)
            {
                _goAd.SetActive(true);
            }
            else if (GameGlobal.IsAllowedContentByMCC("guest_no_ads"))
            {
                if (PlayerPrefs.GetInt("LOGIN_MODE") != 1)
                {
                    if (_slotItems[0]._ItemEmpty || _slotItems[1]._ItemEmpty)
                        _goAd.SetActive(true);
                }
            }
            else
            {
                if (_slotItems[0]._ItemEmpty || _slotItems[1]._ItemEmpty)
                    _goAd.SetActive(true);
            }
        }
    }

    public override void OnInitialized()
    {
        base.OnInitialized();
    }

    /// <summary>
    /// Handles both selecting and deselecting slot num. For an unowned item, a failed wallet check
    /// returns before anything changes, even on a deselect. Sell type 1 may also open the notify
    /// popup unless its don't-show pref is 1. Then the arrow moves here, the description updates,
    /// the totals are rebuilt, the animation plays, the pick is saved and OK is shown.
    /// </summary>
    private void ProcessItemClick(int num, bool select)
    {
        // Resets all three clips first, so a previous select animation does not leave its pose
        // when another slot is tapped.
        resetAnimation();

        if (_slotItems[num].GetOwnedItemCount() <= 0)
        {
            if (!util.CheckWallet((Define.ITEM_TYPE)_slotItems[num]._Type, _slotItems[num]._Price, this))
                return;

            if (_slotItems[num]._Type == 1)
            {
                var dontShow = PlayerPrefs.GetInt(PlayerPrefsKey.INSTANCE_ITEM_NOTIFY_DONT_SHOW, 0) == 1;
                if (!dontShow && select)
                    PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.NOTIFY_INSTANCE_ITEM });
            }
        }

        for (int i = 0; i < _slotItems.Length; i++)
            _slotItems[i].SetArrow(false);

        var info = _slotItems[num];
        _lblDesc.text = info._Desc;
        info.SetArrow(true);

        // An unmapped slot (id -1) still gets the arrow and description but never becomes
        // selected.
        if (info._ItemInfoID != -1)
            info.SetSelected(select);

        _lstTotalPrice.Clear();

        // Only slots 0 and 1 enter the totals. Example: both selected and unowned, each with sell
        // type 1, priced 500 and 300 → {1: 800}. If slot 1 were owned with _Count 2, the result
        // would be {1: 500}.
        for (int i = 0; i < _slotItems.Length - 1; i++)
        {
            if (_slotItems[i]._Selected && _slotItems[i]._Count == 0)
            {
                if (!_lstTotalPrice.ContainsKey(_slotItems[i]._Type))
                    _lstTotalPrice.Add(_slotItems[i]._Type, 0);

                _lstTotalPrice[_slotItems[i]._Type] = _lstTotalPrice[_slotItems[i]._Type] + _slotItems[i]._Price;
            }
        }

        if (select)
        {
            if (num == 0)
            {
                _animation.Play("fxAni_ui_instance_item1_select");
            }
            if (num == 1)
            {
                _animation.Play("fxAni_ui_instance_item2_select");
            }
            if (num == 2)
            {
                _animation.Play("fxAni_ui_instance_item3_select");
            }
        }

        // Saving here lets Initialize restore the pick the next time the popup opens.
        PlayerPrefs.SetInt(_slotSelectString[num], select ? 1 : 0);

        _goBtnOk.SetActive(true);
    }

    /// <summary>
    /// Chooses between auto match and room. It returns true for quick play and for play-type values
    /// strictly inside 1–13, 26–34 and 72–75, and inside 14–25 only when neither host nor guest.
    /// Example: value 20 with _isHost → false, so OK goes to the room scene. Value 13 matches no
    /// range → false.
    /// </summary>
    private bool IsAlone()
    {
        if (_playType == Define.PLAY_TYPE.PLAY_TYPE_QUICK)
            return true;

        if (1 < (int)_playType && (int)_playType < 13)
            return true;

        if (26 < (int)_playType && (int)_playType < 34)
            return true;

        if (14 < (int)_playType && (int)_playType < 25 && !_isHost && !_isGuest)
            return true;

        if (72 < (int)_playType && (int)_playType < 75)
            return true;

        return false;
    }

    /// <summary>
    /// Registers the picks before sending the auto-match request with the current map, so they are
    /// stored in GameGlobal before the request goes out.
    /// </summary>
    private void RequestAutoMatch()
    {
        PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.COMMON_MATCH });

        RegistInstanceItem();
        NetworkProcess.Instance().Send_CG_AUTO_MATCH(_playType, GameGlobal.Instance().curMapID);
    }

    /// <summary>
    /// Rebuilds GameGlobal._curInstanceDic from scratch, keyed by slot index. Owned picks store
    /// (true, inventory seq) and unowned picks store (false, item info id). An owned pick with seq
    /// -1 or an unowned pick with id -1 is skipped. Example: slot 0 owned with seq 77 and slot 2
    /// unowned with id 1 → {0:(true,77), 2:(false,1)}.
    /// </summary>
    private void RegistInstanceItem()
    {
        GameGlobal.Instance()._curInstanceDic.Clear();

        for (int i = 0; i < _slotItems.Length; i++)
        {
            var slot = _slotItems[i];
            if (!slot._Selected)
                continue;

            if (slot._Count > 0)
            {
                if (slot._OtherItemSeq != -1)
                    GameGlobal.Instance()._curInstanceDic.Add(i, new KeyValuePair<bool, long>(true, slot._OtherItemSeq));
            }
            else
            {
                if (slot._ItemInfoID != -1)
                    GameGlobal.Instance()._curInstanceDic.Add(i, new KeyValuePair<bool, long>(false, slot._ItemInfoID));
            }
        }
    }

    /// <summary>
    /// Checks each currency total separately and returns false at the first shortfall. An empty
    /// total map passes.
    /// </summary>
    private bool ProcessCanBuyInstanceItem()
    {
        foreach (var kv in _lstTotalPrice)
        {
            if (!util.CheckWallet((Define.ITEM_TYPE)kv.Key, kv.Value, this))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Also closes the settings and winning-streak popups if they are open, so confirming or
    /// closing leaves neither behind.
    /// </summary>
    private void Close()
    {
        Setting_Popup kPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SETTINGS) as Setting_Popup;
        if (kPopup != null)
            kPopup.Close();

        var popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.WINNING_STREAKS_TRY) as WinningStreaks_Try_Popup;
        if (popup != null)
            popup.Close();

        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    void OnButton_btn_close(GameObject goBtn)
    {
        Close();
    }

    /// <summary>
    /// Goes back instead of dismissing: the settings popup receives this popup's ARG, the
    /// winning-streak popup is refreshed, and only this popup closes.
    /// </summary>
    void OnButton_btn_prev(GameObject goBtn)
    {
        Setting_Popup kPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SETTINGS) as Setting_Popup;
        if (kPopup != null)
        {
            Instance_Item_Buy_Popup.ARG arg = _PopupInfo.arg as Instance_Item_Buy_Popup.ARG;
            kPopup.ShowByInstancePopup(arg);
        }

        var popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.WINNING_STREAKS_TRY) as WinningStreaks_Try_Popup;
        if (popup != null)
            popup.SetInfo();

        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    /// <summary>
    /// The wallet check comes first, so nothing is registered or sent when funds are short. The
    /// room path registers the picks and changes scene; the alone path shows matching and sends the
    /// auto match.
    /// </summary>
    public void OnButton_btn_ok(GameObject btnobj)
    {
        if (!ProcessCanBuyInstanceItem())
            return;

        if (!IsAlone())
        {
            RegistInstanceItem();

            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_ROOM, false, false, false);
            Close();
            return;
        }

        RequestAutoMatch();
        Close();
    }

    void OnButton_btn_ad(GameObject btnobj)
    {
        // Both the success and the failure callback hide the ad button.
        Singleton<DralaTo.HatchManager>.instance.ShowVideoRewardAd("RewardVideo.Freeboostitem", VideoRewardAdSuccess, VideoRewardAdFail);
    }

    /// <summary>
    /// Notifies the server that the ad was watched, then selects slots 0 and 1 through
    /// ProcessItemClick, using the slot data cached by the last SetSlot.
    /// </summary>
    void VideoRewardAdSuccess()
    {
        NetworkProcess.Instance().Send_CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM();

        _goAd.SetActive(false);
        ProcessItemClick(0, true);
        ProcessItemClick(1, true);
    }

    void VideoRewardAdFail(string error)
    {
        _goAd.SetActive(false);
    }

    /// <summary>
    /// Refreshes slots 0 and 1 from the current inventory before selecting them, so their counts
    /// and seqs are up to date.
    /// </summary>
    public void FinishAd()
    {
        for (int i = 0; i < _slotItems.Length - 1; i++)
        {
            _slotItems[i].SetSlot(i);
            ProcessItemClick(i, true);
        }

        _goAd.SetActive(false);
    }

    /// <summary>
    /// A guide step may consume the tap; otherwise the slot's selection toggles. A null button
    /// skips the guide check, and the two handlers below follow the same rule.
    /// </summary>
    public void OnButton_btn_item_0(GameObject goBtn)
    {
        if (goBtn != null)
        {
            if (GameGuideManager.Instance().OnTouchButton(gameObject.name, goBtn.name))
                return;
        }

        ProcessItemClick(0, !_slotItems[0]._Selected);
    }

    public void OnButton_btn_item_1(GameObject goBtn)
    {
        if (goBtn != null)
        {
            if (GameGuideManager.Instance().OnTouchButton(gameObject.name, goBtn.name))
                return;
        }

        ProcessItemClick(1, !_slotItems[1]._Selected);
    }

    public void OnButton_btn_item_2(GameObject goBtn)
    {
        if (goBtn != null)
        {
            if (GameGuideManager.Instance().OnTouchButton(gameObject.name, goBtn.name))
                return;
        }

        ProcessItemClick(2, !_slotItems[2]._Selected);
    }

    /// <summary>
    /// Stopping alone keeps the last sampled pose. Sampling each clip at time 0 while it is
    /// enabled, then disabling it, returns the widgets to each clip's first frame.
    /// </summary>
    void resetAnimation()
    {
        _animation.Stop();

        _animation["fxAni_ui_instance_item1_select"].time = 0.0f;
        _animation["fxAni_ui_instance_item1_select"].enabled = true;
        _animation.Sample();
        _animation["fxAni_ui_instance_item1_select"].enabled = false;

        _animation["fxAni_ui_instance_item2_select"].time = 0.0f;
        _animation["fxAni_ui_instance_item2_select"].enabled = true;
        _animation.Sample();
        _animation["fxAni_ui_instance_item2_select"].enabled = false;

        _animation["fxAni_ui_instance_item3_select"].time = 0.0f;
        _animation["fxAni_ui_instance_item3_select"].enabled = true;
        _animation.Sample();
        _animation["fxAni_ui_instance_item3_select"].enabled = false;

    }

}
