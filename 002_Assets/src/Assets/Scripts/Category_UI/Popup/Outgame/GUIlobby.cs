/*
 * Drives the lobby screen: it reads the user's profile into the header, opens popups and changes
 * scenes from the lobby buttons, and runs the special-shop and newbie-stamp side buttons plus the
 * Google Play Games menu. Initialize must run before the refresh methods, because InitComponent,
 * which it calls the first time, fills every UI reference they use. Side buttons are created from
 * prefabs the first time they are needed and then laid out by Reposition_LeftButtons. Two
 * coroutines poll on a timer: one updates the winning-streak balloon each second, and one opens
 * and closes the Android menu depending on sign-in state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using ObveVik;
using GodLib;
using ICSharpCode.SharpZipLib.Zip;

public class GUIlobby : UIRootEx {
    /// <summary>
    /// Wraps one side-menu button object and records whether it is shown, so that
    /// Reposition_LeftButtons can lay out only the visible buttons.
    /// </summary>
    public class LeftButton
    {
        private GUIlobby.LEFT_BUTTON_TYPE _type;
        private GameObject _go;
        private bool _isActive;

        public LeftButton()
        {
            
        }

        public LeftButton( GUIlobby.LEFT_BUTTON_TYPE type, GameObject go, bool isActive )
        {
            _type = type;
            _go = go;
            _isActive = isActive;
        }

        /// <summary>
        /// When the wrapped object is null the call returns early and the recorded state stays as
        /// it was, so IsActive keeps reporting the previous value.
        /// </summary>
        public void SetActive( bool flag )
        {
            if( _go == null )
            {
                return;
            }

            _go.SetActive(flag);
            _isActive = flag;
        }

        public bool IsActive()
        {
            return _isActive;
        }

        /// <summary>
        /// Sets the local position relative to the shared side-menu parent. Unlike SetActive, this
        /// method does not check for a null object first.
        /// </summary>
        public void SetPosition(Vector3 v3)
        {
            _go.transform.localPosition = v3;
        }
    }

    private UILabel				_lbNickName;
    private UITexture			_txVipGrade;
    private UILabel				_lbLevel;
    private UILabel				_lbExpGauge;
    private UIProgressBar       _prgExpGauge;
    private GameObject			_btnUserInfo;
    private GameObject			_btnNationalFlag;
    private UITexture			_txNationalFlag;

    private GameObject			_lobbyChacracterRoot;
    private GUILobbyCharacterInfo _guiLobbyCharacterInfo;
    private GUILobbyImageNotice _guiLobbyImageNotice;

    private GameObject          _goLeftParent;
    /// <summary>
    /// Slot transforms ("menu_1", then "menu_2"), filled by InitComponent. Their local positions
    /// are the places that visible side buttons are moved to, in order.
    /// </summary>
    private List<Transform>     _lstLeftTrf = new List<Transform>();

    public enum LEFT_BUTTON_TYPE
    {
        SPECIAL_SHOP = 0,
        /// <summary>
        /// START shares the value 0 with SPECIAL_SHOP, so NEWBIE_STAMP is 1 and MAX is 2.
        /// </summary>
        START = 0,
        NEWBIE_STAMP,

        MAX,
    }

    /// <summary>
    /// Holds side buttons created on demand by Reposition_LeftButtons. Each type is added at most
    /// once.
    /// </summary>
    private Dictionary<LEFT_BUTTON_TYPE, LeftButton>    _lstLeftBtn = new Dictionary<LEFT_BUTTON_TYPE, LeftButton>();

    // SpecialShop
    private UILabel _lbSpecialTime;
    private UITexture _txSpecialIcon;
    /// <summary>
    /// Current special-shop event and list chosen by SpecialShop_Show. OnButton_btn_special reads
    /// them to pick and fill a popup.
    /// </summary>
    private SpecialEventID _eventID;
    private SpecialListID _listID;
    /// <summary>
    /// True while the class-down offer is shown in place of a regular special-shop event.
    /// SpecialShopClassDown_Show sets it and SpecialShop_Show clears it.
    /// </summary>
    public bool _isClassDown;

    // Newbie Stamp
    private UILabel _lbNewbieStampTime;
    private GameObject _goNewbieStampNew;
    private GameObject _goNewbieStampTime;

    // Button in outgame
    private GameObject _btnInventory;
    private GameObject _btnCommunity;
    private GameObject _btnShop;
	private GameObject _btnMission;
	private GameObject _btnMailbox;
	private GameObject _btnStartQuickBattle;
	private GameObject _btnStartBattle;
    private GameObject _goInventoryNew;
    private GameObject _goCommunityNew;
    private GameObject _goShopNew;
    private GameObject _goMissionNew;
    private GameObject _goMailBoxNew;
    private GameObject _goChampionFX;

    private bool _initialized = false;
    private bool _isOpenAndroidBtnMenu = false;

    /// <summary>
    /// Both start at -1 and this class never changes them.
    /// </summary>
    private int _noticeIndexCur = -1;
    private int _noticeIndexMax = -1;

    public GUIlobby()
    {
    }

    /// <summary>
    /// _BindComponent is set before base.Awake so that the base class sees the value during its own
    /// Awake.
    /// </summary>
    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }
	/// <summary>
	/// Reports only whether the effect object was found under the champion button, not whether it
	/// is active.
	/// </summary>
	public bool HasChanpionFX()
	{
		return _goChampionFX != null ? true : false;
	}
	public bool GetChampionFXActive()
	{
		if( _goChampionFX == null )
		{
			return false;
		}
        return _goChampionFX.activeSelf;
	}
	/// <summary>
	/// Only turns the effect on. Nothing in this class turns it off again.
	/// </summary>
	public void SetChampionFX()
	{
		if( _goChampionFX == null )
		{
			return;
		}

		if( _goChampionFX.activeSelf == false )
		{
			_goChampionFX.SetActive(true);
		}
	}

    /// <summary>
    /// Resolves every UI reference by hierarchy path and wires the click handlers. It runs once,
    /// from the first call to Initialize. A missing child here makes the chained .gameObject or
    /// SetActive calls throw, so path names must match the prefab.
    /// </summary>
    private void InitComponent()
    {
        GameObject goUserInfo = util.FindChildRecursive(this.gameObject.transform, "User_Info", true).gameObject;
        _lbNickName = util.GetComponent<UILabel>(goUserInfo, "user_name/lb_nickname");
        _txVipGrade = util.GetComponent<UITexture>(goUserInfo, "user_name/ico_vip");

        _lbLevel = util.GetComponent<UILabel>( goUserInfo, "Level/lb_level" );
		_prgExpGauge = util.FindChildRecursive(this.gameObject.transform, "Level_gauge", true).gameObject.GetComponent<UIProgressBar>();
        _lbExpGauge = util.GetComponent<UILabel>(_prgExpGauge.gameObject, "lb_gauge");

        _btnUserInfo = util.FindChildRecursive(this.gameObject.transform, "btn_vip", true).gameObject;
        _btnNationalFlag = util.FindChildRecursive(this.gameObject.transform, "national_flag", true).gameObject;
        _txNationalFlag = util.GetComponent<UITexture>(_btnNationalFlag, "tx_flag");

        // This is a scene-wide lookup by path, not a search under this object.
        _lobbyChacracterRoot = GameObject.Find("Anchor/CharacterRoot/SeatPosition");
        // The character-info and image-notice behaviours are added at runtime here, which is why
        // Initialize must call InitComponent before initializing them.
        _guiLobbyCharacterInfo = util.Find(this.gameObject, "Anchor/character_info").AddComponent<GUILobbyCharacterInfo>();
        _guiLobbyImageNotice = util.Find(this.gameObject, "AnchorTop/grp_notice").AddComponent<GUILobbyImageNotice>();

        // Of the three side menus, the default and iOS ones are hidden and the Google one is
        // always used as the parent for side buttons.
        util.Find(this.gameObject, "AnchorTop/default_sidemenu").SetActive(false);
        util.Find(this.gameObject, "AnchorTop/ios_sidemenu").SetActive(false);
        _goLeftParent = util.Find(this.gameObject, "AnchorTop/google_sidemenu");
        _goLeftParent.SetActive(true);
        _lstLeftTrf.Add(util.FindChildRecursive(_goLeftParent.transform, "menu_1", false));
        _lstLeftTrf.Add(util.FindChildRecursive(_goLeftParent.transform, "menu_2", false));

        GameObject goAndroid = util.Find(_goLeftParent.gameObject, "btn_android");
        UIEventListener.Get(goAndroid).onClick = OnButton_btn_Android;
        // The achievement and ranking buttons inside the Android menu call the GPGS controller
        // directly. CoButton_btn_Android only shows those buttons after sign-in succeeds.
        UIEventListener.Get(util.Find(goAndroid, "menu/btn_achievement")).onClick =
            delegate (GameObject btnobj) { GPGSController.instance.ShowAchivement(); };
        UIEventListener.Get(util.Find(goAndroid,"menu/btn_ranking")).onClick =
             delegate (GameObject btnobj) { GPGSController.instance.ShowLeaderBoard(); };

        // Button in outgame
        _btnInventory = util.FindChildRecursive(this.gameObject.transform, "btn_inventory", true).gameObject;
        _btnCommunity = util.FindChildRecursive(this.gameObject.transform, "btn_community", true).gameObject;
        _btnShop = util.FindChildRecursive(this.gameObject.transform, "btn_shop", true).gameObject;
        _btnMission = util.FindChildRecursive(this.gameObject.transform, "btn_mission", true).gameObject;
        _btnMailbox = util.FindChildRecursive(this.gameObject.transform, "btn_mailbox", true).gameObject;
        // Every "new" badge starts hidden. The Refresh*NewIcon methods later set each one from
        // NewIconManager.
        _goInventoryNew = util.Find(_btnInventory, "new");
        _goInventoryNew.SetActive(false);
        _goCommunityNew = util.Find(_btnCommunity, "new");
        _goCommunityNew.SetActive(false);
        _goShopNew = util.Find(_btnShop, "new");
        _goShopNew.SetActive(false);
        _goMissionNew = util.Find(_btnMission, "new");
        _goMissionNew.SetActive(false);
        _goMailBoxNew = util.Find(_btnMailbox, "new");
        _goMailBoxNew.SetActive(false);

        GameObject goGameStart = util.FindChildRecursive(this.gameObject.transform, "Game_start", true).gameObject;
        _btnStartQuickBattle = util.Find(goGameStart, "btn_quick_start");
		_btnStartBattle = util.Find(goGameStart, "btn_champion");

		// The trailing true is passed to util.Find for this lookup only. HasChanpionFX and
		// SetChampionFX allow the result to be null.
		_goChampionFX = util.Find(_btnStartBattle, "fx_ui_lobby_gameStart", true);

        // Winning Streaks Notice
	    _goWinningStreaksNotice = util.Find(this.gameObject, "Anchor/Game_start/btn_champion/notice");
        _lbWinningStreaksNoticeTime = util.GetComponent<UILabel>(_goWinningStreaksNotice, "balloon/lb_time");
        _goWinningStreaksNotice.SetActive(false);
        _bNowShowWinningStreaksNotice = false;

        // CharacterInfo Interlock
        UIEventListener.Get(_btnUserInfo).onClick = OnButton_btn_user_info;

        // NationalFlag
        UIEventListener.Get(_btnNationalFlag).onClick = OnButton_btn_nation_flag;

        // Button in outgame
        UIEventListener.Get(_btnInventory).onClick = OnButton_btn_inventory;
        UIEventListener.Get(_btnCommunity).onClick = OnButton_btn_community;
        UIEventListener.Get(_btnShop).onClick = OnButton_btn_shop;
        UIEventListener.Get(_btnMission).onClick = OnButton_btn_mission;
        UIEventListener.Get(_btnMailbox).onClick = OnButton_btn_mail_box;

        UIEventListener.Get(_btnStartQuickBattle).onClick = OnButton_btn_quick_champion;
        UIEventListener.Get(_btnStartBattle).onClick = OnButton_btn_champion;
    }

    /// <summary>
    /// The first call builds components, initializes the two child views and syncs friend and guild
    /// badge data. Every call, including later ones, rebinds the lobby character, requests server
    /// time, reloads achievements and refreshes the inventory badge.
    /// </summary>
    public void Initialize()
    {
        if( _initialized == false )
        {
            this.InitComponent();
            _guiLobbyCharacterInfo.Initialize();

            _guiLobbyImageNotice.Initialize();

            Singleton<NewIconManager>.instance.SyncCommunityFriends();
            Singleton<NewIconManager>.instance.SyncCommunityGuild();
        }
        _guiLobbyCharacterInfo.SetCharacter(_lobbyChacracterRoot);
        // This is set after the first-time block, so CoCheckWinningStreaks starts updating the
        // balloon only once the label it writes to exists.
        _initialized = true;
        
        NetworkProcess.Instance().Send_CG_SERVER_TIME();

        Singleton<AchievementManager>.instance.Load(null);
        RefreshInventoryNewIcon();
    }

    // Winning Streaks Notice
    private GameObject _goWinningStreaksNotice;
    private UILabel _lbWinningStreaksNoticeTime;
    private bool _bNowShowWinningStreaksNotice = false;

    /// <summary>
    /// Stops the previous instance before starting a new one, so re-enabling the lobby never leaves
    /// two loops running. Both calls use the string form, which only matches coroutines started by
    /// name.
    /// </summary>
    void OnEnable()
    {
        StopCoroutine("CoCheckWinningStreaks");
        StartCoroutine("CoCheckWinningStreaks");
    }

    /// <summary>
    /// Polls once per second for as long as this behaviour runs. Before Initialize finishes, it
    /// only waits, because the balloon references are still null.
    /// </summary>
    IEnumerator CoCheckWinningStreaks()
    {
        while (true)
        {
            if (_initialized == false)
            {
                yield return new WaitForSeconds(1f);
                continue;
            }

            WinningStreaksManager.Status status = Singleton<WinningStreaksManager>.instance.GetCurrentStatus();
            long remainTime = Singleton<WinningStreaksManager>.instance.GetStatusRemainTime();

            bool bNeedShow = false;
            // The balloon is wanted only while streaks are stopped and time remains. When
            // remainTime is zero or less, it hides.
            if(status == WinningStreaksManager.Status.STATUS_STOPPED && remainTime > 0)
            {
                bNeedShow = true;
            }

            // Splits seconds into two-digit parts. With HOUR_SEC as 3600 and MIN_SEC as 60, 3725
            // gives hour 1, min 2, sec 5, shown as "01", "02", "05". The label text is updated
            // even while the balloon is hidden.
            long hour = remainTime / TimeManager.HOUR_SEC;
            long min = remainTime % TimeManager.HOUR_SEC / TimeManager.MIN_SEC;
            long sec = remainTime % TimeManager.MIN_SEC;
            string sHour = string.Format("{0:00}", hour);
            string sMin = string.Format("{0:00}", min);
            string sSec = string.Format("{0:00}", sec);
            
            _lbWinningStreaksNoticeTime.text = string.Format(StringManager.Instance().GetString("Winning_Streak_Lobby_Time"), sHour, sMin, sSec);

            // Show / Hide
            if (bNeedShow && !_bNowShowWinningStreaksNotice)
            {
                _goWinningStreaksNotice.SetActive(true);
                _bNowShowWinningStreaksNotice = true;
            }
            else if (!bNeedShow && _bNowShowWinningStreaksNotice)
            {
                _goWinningStreaksNotice.SetActive(false);
                _bNowShowWinningStreaksNotice = false;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Creates the button for the type from its prefab if it is missing, sets its visibility, then
    /// walks every stored button in dictionary enumeration order. Each active one is moved to the
    /// next slot position. Types other than the two handled return without any change.
    /// </summary>
    void Reposition_LeftButtons( LEFT_BUTTON_TYPE type, bool flag )
    {
        if( _lstLeftBtn.ContainsKey( type ) == false )
        {
            if( type == LEFT_BUTTON_TYPE.SPECIAL_SHOP )
            {
                var prefab = ResourceManager.Load("UI/Prefab/OutGame/Lobby_Special_Shop_Item")as GameObject;
				GameObject newGO = ResourceManager.Instantiate(prefab, _goLeftParent.transform, _goLeftParent.gameObject.layer);
                _lstLeftBtn.Add(LEFT_BUTTON_TYPE.SPECIAL_SHOP, new LeftButton(LEFT_BUTTON_TYPE.SPECIAL_SHOP, newGO, false));

    	        // These references are assigned only when the special-shop button is created.
    	        // SpecialShop_Show and SpecialShop_Soldout rely on this method running for
    	        // SPECIAL_SHOP before they touch them.
    	        _lbSpecialTime = util.GetComponent<UILabel>(newGO, "time/lb_time");
                _txSpecialIcon = util.GetComponent<UITexture>(newGO, "tx_item");

                UIEventListener.Get(newGO).onClick = OnButton_btn_special;
            }
            else if( type == LEFT_BUTTON_TYPE.NEWBIE_STAMP )
            {
				var prefab = ResourceManager.Load("UI/Prefab/OutGame/Lobby_Newbie_Stamp_Item") as GameObject;
				GameObject newGO = ResourceManager.Instantiate(prefab, _goLeftParent.transform, _goLeftParent.gameObject.layer);
                _lstLeftBtn.Add(LEFT_BUTTON_TYPE.NEWBIE_STAMP, new LeftButton(LEFT_BUTTON_TYPE.NEWBIE_STAMP, newGO, false));

                _goNewbieStampNew = util.Find(newGO, "new");
                _goNewbieStampTime = util.Find(newGO, "time");
                _lbNewbieStampTime = util.GetComponent<UILabel>(_goNewbieStampTime, "lb_time");

                UIEventListener.Get(newGO).onClick = OnButton_btn_newbie_stamp;
            }
            else
            {
                return;
            }
        }

        _lstLeftBtn[type].SetActive( flag );

        int ind = 0;
        foreach( KeyValuePair<LEFT_BUTTON_TYPE, LeftButton> data in _lstLeftBtn )
        {
            if( data.Value.IsActive() == false )
            {
                continue;
            }
            
            // With two slots, a third active button keeps its current position. The loop carries
            // on rather than breaking, but every remaining active button also skips.
            if( ind >= _lstLeftTrf.Count )
            {
                continue;
            }

            data.Value.SetPosition( _lstLeftTrf[ind].localPosition );
            ind++;
        }
    }

    // NGUI
    public void UpdateMyInfo()
    {
		var userInfo = GameGlobal.Instance().OwnerInfo;
		int userLevel = GameGlobal.Instance().GetMyLevel();

		_lbNickName.text = Utility.ByteToString(userInfo.nickName);
		_txVipGrade.SetTexture2(StringManager.Instance().GetTextureNameVIP());

        RefreshNationalFlag();
        
		_lbLevel.text = userLevel.ToString();

        // 경험치 퍼센트
        if (util.GetUserMaxLevel() == userLevel) {
            _prgExpGauge.value = 0f;
            _lbExpGauge.text = StringManager.Instance().GetString("lobby_exp");
        }
        else {
				long curLevelExp = DataManager.instance.UserLevelToExp(userLevel);
				long nxtLevelExp = DataManager.instance.UserLevelToExp(userLevel + 1);
                long levelmaxExp = nxtLevelExp - curLevelExp;

                double percent = 0;

				// A zero span would divide by zero. The error is logged and percent stays 0.
				if (levelmaxExp == 0)
				{
					MLog.LogError(string.Format("userExpAmount is zero. userExp:{0}, userLevel:{1}", userInfo.exp, userLevel));
				}
				else
				{
					// Exp at or below the level's threshold leaves percent at 0, and anything
					// under 1% is also shown as 0.
					if ((userInfo.exp - curLevelExp) > 0)
						percent = (double)(userInfo.exp - curLevelExp) / (double)levelmaxExp;

					if (percent < 0.01)
						percent = 0;
				}

                _prgExpGauge.value = (float)percent;
                _lbExpGauge.text = string.Format("{0}%", (int)(percent * 100f));
        }

        {
            // 팝업 활성화 중이면 리프레시
            User_Info_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.USER_INFO) as User_Info_Popup;
            if (popup != null)
            {
                popup.Refresh();
            }
        }
    }

    // event - OutGame_Button
    public void OnButton_btn_inventory(GameObject btnobj)
    {
        PopupManager.ShowPopupEx( new PopupInfo { popupType = PopupManager.POPUPTYPE.INVENTORY } );
    }
    public void OnButton_btn_community(GameObject btnobj)
    {
        PopupManager.ShowPopupEx( new PopupInfo { popupType = PopupManager.POPUPTYPE.COMMUNITY } );
    }

    /// <summary>
    /// Stops at the lock popup when the shop is locked. Otherwise it selects the in-app shop tab
    /// before the scene change, so the shop scene opens on it.
    /// </summary>
    public void OnButton_btn_shop(GameObject btnObj)
    {
        if( LockButtonInfo.isShopLock )
        {
            LockButtonInfo.ShowPopup();
            return;
        }

	    GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.INAP;

        SoundManager.instance.Play(new SoundInfo()
        {
            soundName = "Sound/Voice_Lobby_ShopTouch",
            isBGM = false
        });

	    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SHOP);
    }

	/// <summary>
	/// Below the SPECIAL_SHOP content level, clicks are ignored, except on the review server. The
	/// popup is then chosen from the state that SpecialShop_Show or SpecialShopClassDown_Show left
	/// in _isClassDown, _eventID and _listID.
	/// </summary>
	public void OnButton_btn_special( GameObject btnObj )
	{
        if (GameGlobal.Instance()._isReviewServer == false)
        {
            if (GameGlobal.Instance().GetLimitedContentLevel("SPECIAL_SHOP") > GameGlobal.Instance().GetMyLevel())
            {
                return;
            }
        }

        if (_isClassDown)
        {
            PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_01 });

            Special_Shop_Set_01_Popup set01 = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_01) as Special_Shop_Set_01_Popup;
            if (set01 == null)
            {
                return;
            }

            // The class type comes from PlayerPrefs, where it is 0 if never stored, not from any
            // field of this class.
            int classType = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_TYPE, 0);
            set01.Show_ClassDownJoy((Define.CLASS_TYPE)classType);
        }
        else
        {
            if (_eventID == null)
            {
                return;
            }

            // An event whose purchase list holds exactly three entries opens the package popup. It
            // does not need _listID, and SpecialShop_Show only fetches _listID when the count is
            // below 3.
            if( _eventID.lstPurchase.Count == 3 )
            {
                PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SPECIAL_SHOP_PACKAGE });

                Special_Shop_Package_Popup pakage = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SPECIAL_SHOP_PACKAGE) as Special_Shop_Package_Popup;
                if( pakage != null )
                {
                    pakage.Show( _eventID );
                }

                return;
            }

            if (_listID == null)
            {
                return;
            }

            int uiType = _eventID.uiType;
            // The event's UI entry gives the reward count, which picks the 1-, 2- or 3-item set
            // popup. Any other count opens nothing.
            int rewardNum = DataManager.instance._specialShopUI[uiType].rewardNum;
            if (rewardNum == 1)
            {
                PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_01 });

                Special_Shop_Set_01_Popup set01 = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_01) as Special_Shop_Set_01_Popup;
                if (set01 != null)
                {
                    set01.Show( _eventID, _listID );
                }
            }
            else if (rewardNum == 2)
            {
                PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_02 });

                Special_Shop_Set_02_Popup set02 = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_02) as Special_Shop_Set_02_Popup;
                if (set02 != null)
                {
                    set02.Show( _eventID, _listID );
                }
            }
            else if (rewardNum == 3)
            {
                PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_03 });

                Special_Shop_Set_03_Popup set03 = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_03) as Special_Shop_Set_03_Popup;
                if (set03 != null)
                {
                    set03.Show( _eventID, _listID );
                }
            }
        }
	}

    public void OnButton_btn_newbie_stamp(GameObject btnObj)
    {
        PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.NEWBIE_STAMP });
    }

	/// <summary>
	/// Checks the joy balance against the grade entry at key 3. If enough joy is held, it opens the
	/// quick-play item-buy popup with quick play type and no map selected.
	/// </summary>
	public void OnButton_btn_quick_champion(GameObject btnObj)
	{
        System.Func<long,long,bool> CheckJoy = (currentJoy, minJoy) =>
        {
            // When the "shop_hide_joy" content flag is on, a shortfall always opens the
            // free-charge popup. Otherwise that popup opens only while free charges remain, and
            // util.CheckWallet handles the case with none left. Either way, a shortfall returns
            // false and the battle does not start.
            bool bHideJoy = GameGlobal.IsAllowedContentByMCC("shop_hide_joy");

            // 조이가 충분하지 않다면
            if (bHideJoy)
            {
                if (currentJoy < minJoy)
                {
                    PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.FREE_CHARGE });
                    return false;
                }
            }
            else
            {
                if (currentJoy < minJoy)
                {
                    // FreeCharge가 남아있다면
                    if (GameGlobal.Instance().GetFreeChargeCount() > 0)
                    {
                        PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.FREE_CHARGE });
                    }
                    else    // FreeCharge가 남아있지 않다면
                    {
                        util.CheckWallet(Define.ITEM_TYPE.ITEM_TYPE_JOY, minJoy, null, true);
                    }

                    return false;
                }
            }

            return true;
        };

        CLASS_GRADE_INFO gradeInfo = DataManager.instance._classGradeInfoMap[3];
        if( gradeInfo == null )
        {
            return;
        }

        if (CheckJoy(GameGlobal.Instance().WalletInfo.joy_value, gradeInfo.limitJoyMin) == false)
        {
            return;
        }

        SoundManager.instance.Play(new SoundInfo()
        {
            soundName = "Sound/Voice_Lobby_RoomTouch",
            isBGM = false
        });

        PopupManager.ShowWaitPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM });

        Instance_Item_Buy_Popup buyPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM) as Instance_Item_Buy_Popup;
        // Play type and map are stored globally only when the popup was found, just before it is
        // given its data.
        if (buyPopup != null)
        {
            GameGlobal.Instance().SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_QUICK);
            GameGlobal.Instance().SetCurMapId(Define.MAP_ID.NOT_SELECTED);
            buyPopup.SetData(Define.PLAY_TYPE.PLAY_TYPE_QUICK, false, false, false);
        }
    }

	public void OnButton_btn_champion(GameObject btnObj)
	{
		SoundManager.instance.Play(new SoundInfo()
		{
			soundName = "Sound/Voice_Lobby_RoomTouch",
			isBGM = false
        });

        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_CLASS);
	}

    // 미션 버튼
    public void OnButton_btn_mission(GameObject btnObj)
    {
        PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.MISSION });
    }

    public void OnButton_btn_user_info(GameObject btnobj)
    {
        PopupManager.ShowPopupEx( new PopupInfo { popupType = PopupManager.POPUPTYPE.USER_INFO } );
    }
    
    public void OnButton_btn_nation_flag( GameObject btnobj )
    {
        PopupManager.ShowPopupEx( new PopupInfo { popupType = PopupManager.POPUPTYPE.NATIONAL_FLAG_SETTING,
                                                    arg = new National_Flag_Setting_Popup.ARG { type = National_Flag_Setting_Popup.TYPE.LOBBY } } );
    }

    void OnButton_btn_mail_box( GameObject btnObj )
    {
        PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.MAIL });
    }

    //NEW BUTTON
    public void RefreshAllButtonsNewIcon()
    {
        RefreshInventoryNewIcon();
        RefreshCommunityNewIcon();
        RefreshShopNewIcon();
        RefreshMissionNewIcon();
        RefreshMailBoxNewIcon();
    }

    public void RefreshInventoryNewIcon()
    {
        _goInventoryNew.gameObject.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.Inventory));
    }

    public void RefreshCommunityNewIcon()
    {
        _goCommunityNew.gameObject.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.Community));
    }

    public void RefreshShopNewIcon()
    {
        _goShopNew.gameObject.SetActive(false);
    }

    public void RefreshMissionNewIcon()
    {
        _goMissionNew.gameObject.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.Mission));
    }

    public void RefreshMailBoxNewIcon()
    {
        _goMailBoxNew.gameObject.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.Mail));
    }

    public void CheckAndShowPromotion()
    {

    }

    public void Attendence()
    {

    }

    public void	 SetImageNoticeCount( int count )
    {
        _guiLobbyImageNotice.SetImageNoticeCount( count );
    }

    // HANDLER
    public void OnFinishSendGetFriendRequestList(bool success)
    {
        if (success == false)
        {
            return;
        }

        // 로비에 있을 때만 처리한다.
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOBBY)
        {
            return;
        }

        RefreshAllButtonsNewIcon();
    }
    
    // etc
    public void PlayDailyRewardTime()
    {
       
    }

    public void PlayAniLobbyCharacter()
    {
        if (_guiLobbyCharacterInfo != null)
        {
            _guiLobbyCharacterInfo.PlayIdleMotion();
        }
    }

    /// <summary>
    /// Refreshes an open user-info popup first, then the lobby flag texture.
    /// </summary>
    public void UpdateNationalFlag()
    {
        // 팝업 활성화 중이면 리프레시
        User_Info_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.USER_INFO) as User_Info_Popup;
        if (popup != null)
        {
            popup.Refresh();
        }

        RefreshNationalFlag();
    }

    /// <summary>
    /// A class-down offer still running, with purchases below its limit, takes priority and returns
    /// early. Otherwise the level gate may force sold-out, and the regular event is shown either
    /// from cached data or after a fresh server fetch.
    /// </summary>
    public void RefreshSpecialIcon(bool rolling, bool soldout = false, bool bForced = false)
    {
        if (_isClassDown)
        {
            long remainTime = GameGlobal.Instance().GetRemindTime(PlayerPrefsKey.CLASS_DOWN_DURATION_TIME);
            if (remainTime > 0)
            {
                int classType = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_TYPE, 0);
                CLASS_DOWN cd = DataManager.instance.GetClassDown((Define.CLASS_TYPE)classType);
                if (cd != null)
                {
                    int buyCount = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_BUY_COUNT, 0);
                    if (buyCount < cd.buyMax)
                    {
                        SpecialShopClassDown_Show();
                        return;
                    }
                }
            }
        }

        if (GameGlobal.Instance()._isReviewServer == false)
        {
            if (GameGlobal.Instance().GetLimitedContentLevel("SPECIAL_SHOP") > GameGlobal.Instance().GetMyLevel())
            {
                soldout = true;
            }
        }

        if (soldout)
        {
            SpecialShop_Soldout();
        }
        else
        {
            // Special-shop data is fetched again only after returning from a game scene, when
            // forced, or when the game tool manager allows it. In that case SpecialShop_Show runs
            // from the response handler, not at once.
            if (GameGlobal.Instance().GetPrevScene() == GameGlobal.SCENE.SCENE_GAME ||
                bForced == true ||
                DataManager.instance._gameToolManager.IsExceptableActivation() == true)
            {
                GameGlobal.Instance().isFirstSpecialShop = false;

                Action<ObveVik.PacketWrapper> handler = (ObveVik.PacketWrapper pw) =>
                {
                    SpecialShop_Show(rolling);
                };

                WebNetworkMgr.instance.SendGetGameToolSpecialShop(handler);
            }
            else
            {
                SpecialShop_Show(rolling);
            }
        }
    }

    /// <summary>
    /// With rolling set, the class-down offer wins when the current special item is the last index
    /// or class-down is already active. Otherwise the next event is fetched, and the button, icon
    /// and countdown are set from it.
    /// </summary>
    private void SpecialShop_Show(bool rolling)
    {
        if (rolling)
        {
            if (DataManager.instance._gameToolManager.IsThisSpecialItemTheLastIndex() || _isClassDown)
            {
                long remainTime = GameGlobal.Instance().GetRemindTime(PlayerPrefsKey.CLASS_DOWN_DURATION_TIME);
                if (remainTime > 0)
                {
                    int classType = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_TYPE, 0);
                    CLASS_DOWN cd = DataManager.instance.GetClassDown((Define.CLASS_TYPE)classType);
                    if (cd != null)
                    {
                        int buyCount = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_BUY_COUNT, 0);
                        if (buyCount < cd.buyMax)
                        {
                            SpecialShopClassDown_Show();
                            return;
                        }
                    }
                }
            }
        }

        // Cleared before the regular event is read, so OnButton_btn_special treats the button as a
        // regular event from here on.
        _isClassDown = false;
        _eventID = DataManager.instance._gameToolManager.GetSpecialEventID(rolling);
        if (_eventID == null)
        {
            // A missing event without rolling retries once with rolling=true. If that also finds
            // no event, the button is marked sold out, so the recursion never goes deeper than one
            // call.
            if (rolling)
            {
                SpecialShop_Soldout();
            }
            else
            {
                SpecialShop_Show(true);
            }

            return;
        }

        // Only events with fewer than three purchases need a list entry. A missing entry marks the
        // shop sold out before the button is shown.
        if( _eventID.lstPurchase.Count < 3 )
        {
            _listID = DataManager.instance._gameToolManager.GetSpecialListID(_eventID);
            if (_listID == null)
            {
                SpecialShop_Soldout();
                return;
            }
        }

        Reposition_LeftButtons(LEFT_BUTTON_TYPE.SPECIAL_SHOP, true);

        // The icon path from the data table has backslashes turned into forward slashes before the
        // texture is loaded.
        string texPath = DataManager.instance._specialShopUI[_eventID.uiType].lobbyIconPath.Replace("\\", "/"); ;
        _txSpecialIcon.SetTexture2(texPath);

        // Set Time
        GameGlobal.Instance().SetTimer(_lbSpecialTime, _eventID.endTime, string.Empty, () =>
        {
            SpecialShop_Soldout();
        });
    }

    /// <summary>
    /// Shows the class-down offer on the special-shop button, using the UI entry at index 5 for its
    /// icon and the stored duration time for its countdown.
    /// </summary>
    private void SpecialShopClassDown_Show()
    {
        _isClassDown = true;

        // The stored special-shop event id is overwritten with int.MaxValue while the class-down
        // offer is shown.
        PlayerPrefs.SetInt(PlayerPrefsKey.SPECIAL_SHOP_EVENT_ID, int.MaxValue);

        Reposition_LeftButtons(LEFT_BUTTON_TYPE.SPECIAL_SHOP, true);

        string texPath = DataManager.instance._specialShopUI[5].lobbyIconPath.Replace("\\", "/"); ;
        _txSpecialIcon.SetTexture2(texPath);

        // The duration is stored as a string. A missing key parses as 0, and a non-numeric value
        // makes long.Parse throw.
        GameGlobal.Instance().SetTimer(_lbSpecialTime, long.Parse(PlayerPrefs.GetString(PlayerPrefsKey.CLASS_DOWN_DURATION_TIME, "0")), string.Empty, () =>
        {
            SpecialShop_Soldout();
        });
    }

    /// <summary>
    /// Hides the special-shop button and stops its countdown. The button is created on demand first
    /// if it did not exist, so the label lookup that follows has a target.
    /// </summary>
    private void SpecialShop_Soldout()
    {
        Reposition_LeftButtons(LEFT_BUTTON_TYPE.SPECIAL_SHOP, false);

        Timer t = _lbSpecialTime.gameObject.GetComponent<Timer>();
        if (t != null)
        {
            t.StopTimer();
        }
    }

    /// <summary>
    /// The button shows while the user is still a newbie and has fewer stamps than the stamp list
    /// holds. In that case the countdown is shown until expiry, and then the "new" badge replaces
    /// it.
    /// </summary>
    public void RefreshNewbieStampIcon()
    {
        bool bForced = false;
        if (GameGlobal.Instance().monthStampInfo.isNewbe && GameGlobal.Instance().monthStampInfo.newbeStampCount < DataManager.instance._newbestampList.Count)
        {
            bForced = true;
        }

        if (bForced)
        {
            Reposition_LeftButtons(LEFT_BUTTON_TYPE.NEWBIE_STAMP, true);

            _goNewbieStampNew.SetActive(false);
            _goNewbieStampTime.SetActive(true);

            // Set Time
            GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.NEWBIE_STAMP, _lbNewbieStampTime, string.Empty, () =>
            {
                _goNewbieStampNew.SetActive(true);
                _goNewbieStampTime.SetActive(false);
            });
        }
        else
        {
            // When not eligible, the button is hidden, but its badge children are still set to the
            // "new" state.
            Reposition_LeftButtons(LEFT_BUTTON_TYPE.NEWBIE_STAMP, false);

            _goNewbieStampNew.SetActive(true);
            _goNewbieStampTime.SetActive(false);
        }
    }
    /// <summary>
    /// Maps the owner's flag id to data-table info and loads the full texture path. A null result
    /// from GetNationalFlagInfo would throw on nationalInfo.resourcePath.
    /// </summary>
    private void RefreshNationalFlag()
    {
        NationalFlagInfo nationalInfo = DataManager.instance.GetNationalFlagInfo(GameGlobal.Instance().OwnerInfo.nationalFlag);
        string texPath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, nationalInfo.resourcePath);

        _txNationalFlag.SetTexture2(texPath);
    }

    public void RefreshJoy()
    {
        _guiLobbyCharacterInfo.RefreshJoy();
    }

    /// <summary>
    /// Starts a sign-in if needed, then restarts the menu coroutine, so repeated taps do not stack
    /// waits.
    /// </summary>
    private void OnButton_btn_Android(GameObject btnObj)
    {
        if( GPGSController.instance.IsLogin() == false )
        {
            GPGSController.instance.Login();
        }

        StopCoroutine("CoButton_btn_Android");
        StartCoroutine("CoButton_btn_Android");
    }

    /// <summary>
    /// Waits up to 5 seconds for sign-in, checking every 0.5 seconds, which is at most ten waits.
    /// If still signed out, it returns without touching the menu. Otherwise each tap toggles the
    /// menu between show and hide.
    /// </summary>
    private IEnumerator CoButton_btn_Android()
    {
        float limit_time = 0f;
        while (GPGSController.instance.IsLogin() == false && limit_time < 5f )
        {
            yield return new WaitForSeconds(0.5f);
            limit_time = limit_time + 0.5f;
        }

        if (GPGSController.instance.IsLogin() == false) { yield break; }

        GameObject goAndMenu = util.Find(_goLeftParent, "btn_android/menu");
        Animation anim = goAndMenu.GetComponent<Animation>();
        // Stops any running show or hide animation so the new clip starts cleanly.
        anim.Stop();

        if( _isOpenAndroidBtnMenu )
        {
            // Closing stops the login watcher, so it cannot play the hide clip a second time.
            StopCoroutine("CheckGPGSLogin");
            _isOpenAndroidBtnMenu = false;
            anim.Play("android_hide");
        }
        else
        {
            _isOpenAndroidBtnMenu = true;

            anim.Play("android_show");

            StartCoroutine("CheckGPGSLogin");

        }
    }
    /// <summary>
    /// While the menu is open, checks sign-in once per second. When sign-in is lost, it closes the
    /// menu and resets the open flag, so the next tap shows the menu again.
    /// </summary>
    private IEnumerator CheckGPGSLogin()
    {
        GameObject goAndMenu = util.Find(_goLeftParent, "btn_android/menu");
        Animation anim = goAndMenu.GetComponent<Animation>();

        bool esc = GPGSController.instance.IsLogin();
        while (esc)
        {
            yield return new WaitForSeconds(1f);
            esc = GPGSController.instance.IsLogin();
            GodLib.MLog.Log("CheckGPGSLogin::IsLogin = " + esc);
        }

        anim.Stop();
        _isOpenAndroidBtnMenu = false;
        anim.Play("android_hide");
    }
}
