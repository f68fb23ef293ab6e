/*
 * Shows the weekly accrued-joy ranking: the player's own rank card, a season countdown, and a
 * reusable scrolling grid of rankers that FriendManager fetches in pages of RANK_BUNCH_COUNT.
 * OnInitialized binds the widgets and sets up the grid. When the open animation ends, the player's
 * rank info is requested. Its callback fills the card, starts the countdown and asks for ranks 1
 * to 100. Each page reply reaches OnLoadItem, which resets the grid for the first page and
 * refreshes it for later pages. As rows become visible, OnGridItemActive asks for the next page
 * until noMoreLoadRanking is set.
 */
using UnityEngine;
using System.Collections;
using ObveVik.Packet;
using DataTable;

public class Ranking_Popup : POPUP_Base
{
	/// <summary>
	/// Ranks come in pages of RANK_BUNCH_COUNT. The next page is requested when a row whose rank
	/// leaves remainder RANK_LOAD_POS becomes visible (75, 175, ...). No page starting at MAX_RANK
	/// or beyond is requested.
	/// </summary>
	const int MAX_RANK			= 1000;
	const int RANK_BUNCH_COUNT  = 100;
    const int RANK_LOAD_POS     = 75;

    GameObject      _btnClose;
    GameObject      _btnRewardView;
    UILabel         _lblRemainedSeasonTime;
    GameObject      _goMyInfo;
    UITexture       _texMyPortrait;
    UILabel         _lblMyName;
	UILabel			_lblMyGuildName;
    UITexture       _texMyNationalFlag;
    UILabel         _lblMyJoy;
    GameObject      _goMyJoyNoScore;
    GameObject      _goMyRank;
    GameObject      _goMyTopRank;
    UISprite        _spMyTopRank;
    UILabel         _lblMyTopRank;
    UILabel         _lblMyNormalRank;

    UIGridReuse     _gridReuse;

    /// <summary>
    /// Set when a reply fails, the season timer has run out, the rank limit is reached or the
    /// server count looks out of range. Once set, LoadMoreItem sends nothing more.
    /// </summary>
    bool            noMoreLoadRanking;

	protected override void Awake()
	{
		// Set before base.Awake runs so the base class sees it; the widgets are bound by hand in
		// InitComponent instead.
		_BindComponent = false;
		base.Awake();
	}

    void InitComponent()
    {
        _btnClose           = util.Find(gameObject, "btn_close");
        _btnRewardView      = util.Find(gameObject, "btn_reward_view");
        _lblRemainedSeasonTime = util.GetComponent<UILabel>(gameObject, "time/lblTime");
        
        var goGrid = util.Find(gameObject, "GridRanking/Scroll View/Grid");
        _gridReuse          = util.GetOrAddComponent<UIGridReuse>(goGrid);
        
        _goMyInfo                   = util.Find(gameObject, "my_info");
        _texMyPortrait              = util.GetComponent<UITexture>(_goMyInfo, "char_frame/img_pic/txt_img");
		_lblMyName                  = util.GetComponent<UILabel>(_goMyInfo, "lb_nickname");
		_lblMyGuildName             = util.GetComponent<UILabel>(_goMyInfo, "lb_guild_name");
        _texMyNationalFlag          = util.GetComponent<UITexture>(_goMyInfo, "char_frame/national_flag/flag");
        _lblMyJoy                   = util.GetComponent<UILabel>(_goMyInfo, "joy/lb_joy");
        _goMyJoyNoScore             = util.Find(_goMyInfo, "joy/lb_joy_noscore");
        _goMyRank                   = util.Find(_goMyInfo, "rank");
        _lblMyNormalRank            = util.GetComponent<UILabel>(_goMyRank, "lbl_normal_rank");
        // 유저명 그림자효과 영문 폰트
        _lblMyName.UseArial         = true;
        _goMyTopRank                = util.Find(_goMyInfo, "top_rank");
        _spMyTopRank                = util.GetComponent<UISprite>(_goMyTopRank, "sp_bg");
        _lblMyTopRank               = util.GetComponent<UILabel>(_goMyTopRank, "lbl_top_rank");
        // The card stays hidden until MyInfoSetting has the server's rank data.
        _goMyInfo.SetActive(false);
        
        UIEventListener.Get(_btnClose).onClick      = OnButton_btn_close;
        UIEventListener.Get(_btnRewardView).onClick = OnButton_btn_reward_view;
        
        // Registered by method name, so renaming OnButton_btn_close would cut it off from the back
        // button.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    public override void OnInitialized()
    {
        noMoreLoadRanking = false;
        
        base.OnInitialized();
        
        InitComponent();
        
        _lblRemainedSeasonTime.text = string.Empty;

        // Shows the player's name and guild with no score or rank until the server answers.
        SetEmptyInfo();

        _gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Ranking_Popup_List") as GameObject;
        // OnGridItemActive fills each row when the grid makes it visible.
        _gridReuse.Initialize(OnGridItemActive);

        noMoreLoadRanking = false;
    }

    void SetEmptyInfo()
    {
        _lblMyName.text = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
		// 유저명 그림자효과 영문 폰트
		_lblMyGuildName.UseArial    = true;
		_lblMyGuildName.text        = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.guildName);
        _lblMyJoy.gameObject.SetActive(false);
        _goMyJoyNoScore.SetActive(true);
        _goMyRank.SetActive(false);
        _goMyTopRank.SetActive(false);
    }

    /// <summary>
    /// Rank info is requested only once the open animation has finished, not in OnInitialized.
    /// </summary>
    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);

        Singleton<FriendManager>.instance.SendGetMyAccrueJoyRankInfo(true, OnSendGetMyAccrueJoyRankInfo);
    }

    void OnSendGetMyAccrueJoyRankInfo(bool success)
    {
        // The success flag is not read here; MyInfoSetting and FlowSeasonTime use the rank info's
        // _received flag instead.
        MyInfoSetting();
        StartCoroutine("FlowSeasonTime");

        // Requests the first page, ranks 1 to RANK_BUNCH_COUNT; its reply reaches OnLoadItem with
        // minRank 1.
        Singleton<FriendManager>.instance.SendGetAccrueJoyRankList(OnLoadItem, 1, RANK_BUNCH_COUNT);
    }

    void OnLoadItem(bool success, int minRank, int maxRank)
    {
        // A lost connection or a failed reply stops all further page loading and leaves the grid
        // as it is.
        if (util.Disconnected(this) || false == success)
        {
            noMoreLoadRanking = true;
            return;
        }
        
        // 2016-04-23 장비버그로 인한 서버 데이터훼손시 클라이언트에서 무한 복사가 일어나는 버그 방지
        if (maxRank > Singleton<FriendManager>.instance.AccrueJoyRankerCount 
            || Singleton<FriendManager>.instance.AccrueJoyRankerCount > MAX_RANK)
        {
            // Loading stops here, but the grid is still drawn from the count on hand, so the
            // current page still shows.
            noMoreLoadRanking = true;
        }
        
        // The first page (minRank 1) resets scroll and grid. Later pages only grow the grid to the
        // new ranker count and keep the scroll position.
        if (1 >= minRank)
        {
            InitItems();
        }
        
        else
        {
            _gridReuse.Refresh((int)Singleton<FriendManager>.instance.AccrueJoyRankerCount);
        }        
    }
    
    void LoadMoreItem(int nextMinRank)
    {
        // For example, nextMinRank 101 asks for ranks 101 to 200.
        int maxRank = nextMinRank + RANK_BUNCH_COUNT - 1;

        if (noMoreLoadRanking)
        {
            return;
        }

        // No more pages are requested once the RANK_REWARD timer has run out.
        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.RANK_REWARD);

        if (remindTime <= 0)
        {
            noMoreLoadRanking = true;
            return;
        }

        if (MAX_RANK <= nextMinRank)
        {
            noMoreLoadRanking = true;
            return;
        }

        // If FriendManager's ranker count already reaches maxRank, no request is sent. Loading is
        // not stopped, so a later visible row can ask again.
        if (Singleton<FriendManager>.instance.AccrueJoyRankerCount >= maxRank)
        {
            return;
        }

        Singleton<FriendManager>.instance.SendGetAccrueJoyRankList(OnLoadItem, nextMinRank, maxRank);
    }

    /// <summary>
    /// Fills the player's card from OwnerInfo and FriendManager's rank info. Ranks 1 to 3 get a
    /// medal sprite. Ranks up to the table's significant rank show the number. Other positive ranks
    /// show a grade text from the reward table. Everything else shows a dash.
    /// </summary>
    void MyInfoSetting()
    {
        // 내정보       
        util.SetUserPic(_texMyPortrait, GameGlobal.Instance().OwnerInfo.accountSeq);
        _lblMyName.text = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
		// 유저명 그림자효과 영문 폰트
        _lblMyGuildName.UseArial = true;
        _lblMyGuildName.text = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.guildName);

        NationalFlagInfo data = DataManager.instance.GetNationalFlagInfo(GameGlobal.Instance().OwnerInfo.nationalFlag);
        if (null != data)
        {
            string flagTextureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, data.resourcePath);
            UtilForNGUI.SetTexture2(_texMyNationalFlag, flagTextureName);
        }

        RankAccrueJoyInfo  rankInfo = Singleton<FriendManager>.instance._RankInfoAccrueJoy;

        // Returns before _goMyInfo is activated, so without a server reply the card stays hidden.
        if (false == rankInfo._received)
        {
            _lblMyJoy.gameObject.SetActive(false);
            _goMyJoyNoScore.SetActive(true);
            _goMyRank.SetActive(false);
            _goMyTopRank.SetActive(false);
            return;
        }
        
        WeekMyAccrueJoyRankInfo info                = rankInfo.curWeekMyInfo;
        long                    myRank              = info.rank;
        long                    total_ranker_count  = info.total_ranker_count;
        long                    significantRank     = DataManager.instance.GetSignificantMaxAccrueJoyRank();

        if (1 <= myRank && myRank <= 3)
        {
            _goMyRank.SetActive(false);
            _goMyTopRank.SetActive(true);
            _lblMyTopRank.text = string.Format(StringManager.Instance().GetString("RankingReward_Mark"), myRank);

            long top3Rank = myRank;

            if (1 <= top3Rank &&  top3Rank <= 3)
            {
                // Maps ranks 1, 2 and 3 to cases 0, 1 and 2 and their medal sprites.
                switch (top3Rank - 1)
                {
                    case 0: _spMyTopRank.spriteName = "icon_ranking_1st"; break;
                    case 1: _spMyTopRank.spriteName = "icon_ranking_2nd"; break;
                    case 2: _spMyTopRank.spriteName = "icon_ranking_3rd"; break;
                }
            }
        }
        else if (0 < myRank && myRank <= significantRank)
        {
            _goMyRank.SetActive(true);
            _goMyTopRank.SetActive(false);
            _lblMyNormalRank.text = string.Format(StringManager.Instance().GetString("RankingReward_Mark"), myRank);
        }
        else if (0 < myRank && total_ranker_count > 0)
        {
            _goMyRank.SetActive(true);
            _goMyTopRank.SetActive(false);

            // Looks up the reward tier that holds this rank and score; when none matches, the last
            // tier in the table is used.
            RANK_REWARD_INFO rewardInfo = DataManager.instance.
                                            GetContainAccrueJoyRankRewardInfo(myRank, info.accrue_joy);
            if (null == rewardInfo)
            {
                rewardInfo = DataManager.instance.GetLastAccrueJoyRankRewardInfo();
            }

            string scoreString = StringManager.Instance().GetSimpleStringFromMoney(rewardInfo.score_min);

            // For example, with score_min 1,000,000 the Context_1 text is shown if accrue_joy is
            // at least that, and otherwise Context_2 with the same figure.
            if (info.accrue_joy >= rewardInfo.score_min)
            {
                _lblMyNormalRank.text = string.Format(StringManager.Instance().GetString("Ranking_PlayerRank_Grade_Context_1"), scoreString);
            }
            else
            {
                _lblMyNormalRank.text = string.Format(StringManager.Instance().GetString("Ranking_PlayerRank_Grade_Context_2"), scoreString);
            }
        }
        else
        {
            _goMyRank.SetActive(true);
            _goMyTopRank.SetActive(false);
            _lblMyNormalRank.text = "-";
        }

        // A zero or negative score shows the no-score object in place of the number.
        if (info.accrue_joy > 0)
        {
            _lblMyJoy.gameObject.SetActive(true);
            _goMyJoyNoScore.SetActive(false);
            _lblMyJoy.text = StringManager.Instance().GetStringFromMoney(info.accrue_joy);
        }
        else
        {
            _lblMyJoy.gameObject.SetActive(false);
            _goMyJoyNoScore.SetActive(true);
        }

        _goMyInfo.SetActive(true);
    }
    
    /// <summary>
    /// Without server data, the label shows the s2289 string and the coroutine ends. Otherwise
    /// GameGlobal's RANK_REWARD timer drives the label, and the callback passed to it sets the
    /// s2288 string.
    /// </summary>
    IEnumerator FlowSeasonTime()
    {
        string      strTime = string.Empty;
        RankAccrueJoyInfo rankInfo = Singleton<FriendManager>.instance._RankInfoAccrueJoy;

        if(false == rankInfo._received)
        {
            strTime = StringManager.Instance().GetString("s2289");
            _lblRemainedSeasonTime.text = strTime;
            yield break;
        }

        GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.RANK_REWARD, _lblRemainedSeasonTime, 
            string.Empty, delegate() { _lblRemainedSeasonTime.text = StringManager.Instance().GetString("s2288"); });
    }
    
    /// <summary>
    /// Clears leftover scroll momentum and disables any SpringPanel so neither moves the view after
    /// ResetPosition lays the grid out for the full ranker count.
    /// </summary>
    void InitItems()
    {
	  	int rankerCount				= (int)Singleton<FriendManager>.instance.AccrueJoyRankerCount;
        UIScrollView gridScrollView = _gridReuse._ScrollView;
		gridScrollView.currentMomentum = Vector3.zero;
		SpringPanel spring			= gridScrollView.transform.GetComponent<SpringPanel>();
		if(spring != null)
			spring.enabled			= false;
        
        _gridReuse.ResetPosition(rankerCount);
    }

    void OnGridItemActive(int index, GameObject itm_object)
    {
        // Grid indices are 0-based and ranks are 1-based.
        int         rank = index + 1;
        Ranking_Popup_Item  item = util.GetOrAddComponent<Ranking_Popup_Item>(itm_object);
        UserInfo    info = Singleton<FriendManager>.instance.GetAccrueJoyRanker(rank);
        
        // If that ranker is not loaded yet, the reused row keeps whatever it showed before.
        if (null != item && null != info)
        {
            item.Initialize(info, rank);
        }
                
        // Trace: index 74 gives rank 75, and 75 % 100 is 75, so nextMinRank = (74/100)*100 + 1 +
        // 100 = 101. Rank 175 gives (174/100)*100 + 1 + 100 = 201, the page after the one holding
        // that row.
        if (RANK_LOAD_POS == (rank % RANK_BUNCH_COUNT))
        {
            int nextMinRank = (((rank - 1) / RANK_BUNCH_COUNT) * RANK_BUNCH_COUNT) + 1 + RANK_BUNCH_COUNT;
            LoadMoreItem(nextMinRank);
        }
    }

    void OnButton_btn_reward_view(GameObject btnobj)
    {
        GameObject popup = PopupManager.ShowPopupEx(
                            new PopupInfo() { popupType = PopupManager.POPUPTYPE.RANK_REWARD });

        if (null != popup)
        {
            Ranking_Reward_Popup scrPopup = popup.GetComponent<Ranking_Reward_Popup>();
            
            // 일단은 아무것도 하지 않는다
            // 현재 가지고 있는 ranking_reward_popup 에서 초기화할 항목이 없음
            if (null != scrPopup)
            {
                
            }
        }
    }

    public void OnButton_btn_close(GameObject btnobj)
	{
        this._gridReuse = null;

		CoroutineEx.StopAllCoroutineEx(this);
		// Closes with a new PopupInfo of type RANK with hasCamera set, not the stored _PopupInfo.
		PopupManager.ClosePopupEx (new PopupInfo() {popupType = PopupManager.POPUPTYPE.RANK, hasCamera = true}, gameObject);
	}

    public void OnButton_btn_network_refresh(GameObject btnObj)
    {
        // Sends the same request as OpenAnimationEnd, so the card, the countdown and the first
        // page are rebuilt through OnSendGetMyAccrueJoyRankInfo.
        Singleton<FriendManager>.instance.SendGetMyAccrueJoyRankInfo(true, OnSendGetMyAccrueJoyRankInfo);
    }
}
