/*
 * Runs a three-tab friends popup (recommended, requested, search) whose lists are rebuilt from
 * shared FriendManager state. After the open animation it fetches the pending-request list, then
 * loads friends, then refreshes the counter and forces the recommended tab on. Each Tab owns a
 * scroll grid of ITEM_Game_Friends_List instances that SetState clears and refills from the
 * matching FriendManager list. Searches write FriendManager._lstSearchResult, which RefreshSearch
 * and the tip labels read back. Server callbacks return early once the popup is gone, and closing
 * reloads friend data before leaving.
 */
using UnityEngine;
using System.Collections.Generic;
using Mojito;
using GodLib;

public class Game_Friends_Popup : POPUP_Base
{
	/// <summary>
	/// This is also the starting _currState, so an unforced SetState(RECOMMENDED) right after
	/// opening would do nothing; the load callback passes forced=true for that reason.
	/// </summary>
	public const STATE DefaultState = STATE.RECOMMENDED;

	public enum STATE
	{
		RECOMMENDED,
		REQUESTED,
		SEARCH,
	}

	/// <summary>
	/// Read from SetPopupArg; the close handler dereferences it, so the popup must be opened with
	/// an ARG.
	/// </summary>
	public class ARG
	{
		public STATE _State = STATE.RECOMMENDED;
		public bool _OpendByFacebbokFriendPopup = false;
	}

	/// <summary>
	/// Pairs a tab button (on/off sprites and optional new badge) with its content menu and grid;
	/// _LstItem is kept in step with the grid's item children.
	/// </summary>
	class Tab
	{
		public GameObject _Go { get; private set; }
		GameObject _goOn = null;
		GameObject _goOff = null;
		GameObject _goNew = null;
		GameObject _goMenu = null;
		public GameObject _GoEmpty = null;
		public UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();
		public List<ITEM_Game_Friends_List> _LstItem = new List<ITEM_Game_Friends_List>();

		public void Init(GameObject go, GameObject goMenu, GameObject goEmpty)
		{
			_Go = go;
			_goMenu = goMenu;
			_goOn = util.Find(go, "on");
			_goOff = util.Find(go, "off");
			// The new badge may be missing, so it is null-checked here and in SetNew.
			_goNew = util.Find(go, "ico_new", true);

			if(_goNew != null)
				_goNew.SetActive(false);

			_GoEmpty = goEmpty;

			// Both lookups run under the content menu, not the tab button, so every menu needs a
			// list/ScrollView/Grid path.
			_scrollAlways._scrollview = util.GetComponent<UIScrollView>(goMenu, "list/ScrollView"); ;
			_scrollAlways._grid = util.GetComponent<UIGrid>(goMenu, "list/ScrollView/Grid"); ;
		}

		public void SetOn(bool flag)
		{
			// The content menu follows the on sprite, and the off sprite is always the inverse.
			_goMenu.SetActive(flag);
			_goOn.SetActive(flag);
			_goOff.SetActive(!flag);
		}

		public void SetNew(bool flag)
		{
			if(_goNew != null)
				_goNew.SetActive(flag);
		}

		/// <summary>
		/// Instantiates the shared prefab under the grid, attaches and initialises an item with the
		/// user and display state, and records it; nothing is laid out until Reposition is called.
		/// </summary>
		public void AddUser(UserInfo userInfo, GameObject objItem, ITEM_Game_Friends_List.State state)
		{
			GameObject obj = ResourceManager.Instantiate(objItem, _scrollAlways._grid.transform, _scrollAlways._grid.gameObject.layer);
			ITEM_Game_Friends_List breed = obj.AddComponent<ITEM_Game_Friends_List>();
			breed.InitItem(userInfo);
			breed.SetState(state);
			_LstItem.Add(breed);
		}

		public void ClearUser()
		{
			// Clearing _LstItem as well as the grid children keeps the two collections matching.
			NGUITools.DestroyChildren(_scrollAlways._grid.transform);
			_LstItem.Clear();
		}

		/// <summary>
		/// Checks _LstItem first to skip the grid walk when the key is absent, then detaches,
		/// unlists and destroys the first grid child with that userkey; it does not reposition.
		/// </summary>
		public void RemoveUser(long seq)
		{
			ITEM_Game_Friends_List item = _LstItem.Find( x => x._info.userkey == seq);

			if(item == null)
				return;

			List<Transform> lstTrans = _scrollAlways._grid.GetChildList();
			for(int i = 0 ; i < lstTrans.Count ; ++i)
			{
				ITEM_Game_Friends_List find = lstTrans[i].GetComponent<ITEM_Game_Friends_List>();
				if(find == null)
					continue;
				if(find._info.userkey != seq)
					continue;

				_scrollAlways._grid.RemoveChild(lstTrans[i]);
				_LstItem.Remove(find);
				UnityEngine.Object.Destroy(find.gameObject);
				break;
			}
			
		}

		public void Reposition()
		{
			_scrollAlways.Reposition();
		}
	}

	ARG _arg = null;
	STATE _currState = DefaultState;
	Tab _tabRecommend = new Tab();
	Tab _tabRequested = new Tab();
	Tab _tabSearch = new Tab();
	UIInput _ipSearch = null;

	UILabel _lblFriendCount = null;
	UILabel _lblUserKey = null;
	UIToggle _tgSearchByNickName = null;
	UIToggle _tgSearchByAccountId = null;
	GameObject _goSearchTipLbl = null;
	GameObject _goSearchTipLbl2 = null;
	GameObject _goSearchTipLbl3= null;
	GameObject _objItem = null;
	/// <summary>
	/// _BindComponent is cleared before base.Awake runs; lookups are done by InitComponent during
	/// Initialize.
	/// </summary>
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	void InitComponent()
	{
		// One prefab is loaded and shared by all three tabs for every AddUser call.
		_objItem = ResourceManager.Load("UI/Prefab/OutGame/Game_Friends_List_Item") as GameObject;
		GameObject menu_requested_accept_friends_none = util.Find(gameObject, "menu/requested/accept_friend/none");
		_tabRecommend.Init(util.Find(gameObject, "tab1"), util.Find(gameObject, "menu/recommend"), null);
		// Only the requested tab gets an empty-state object; the others pass null, so _GoEmpty is
		// null-checked before use.
		_tabRequested.Init(util.Find(gameObject, "tab2"), util.Find(gameObject, "menu/requested"), menu_requested_accept_friends_none);
		_tabSearch.Init(util.Find(gameObject, "tab3"), util.Find(gameObject, "menu/search"), null);
		_lblFriendCount = util.GetComponent<UILabel>(gameObject, "friend_num/Label_freindNum");
		_ipSearch = util.GetComponent<UIInput>(gameObject, "menu/search/invite_friend/search/Input");
		// Account-number search parses this label's text, while nickname search reads
		// _ipSearch.value.
		_lblUserKey = util.GetComponent<UILabel>(gameObject, "menu/search/invite_friend/search/Input/Label");
		_tgSearchByNickName = util.GetComponent<UIToggle>(gameObject, "menu/search/invite_friend/ToggleNickName");
		_tgSearchByAccountId = util.GetComponent<UIToggle>(gameObject, "menu/search/invite_friend/ToggleNumber");
		_goSearchTipLbl = util.Find(gameObject, "menu/search/Label_search_info01");
		_goSearchTipLbl2 = util.Find(gameObject, "menu/search/invite_friend/Label_search_info02");
        _goSearchTipLbl3 = util.Find(gameObject, "menu/search/invite_friend/Label_search_info03");

        GameObject goSearchButton = util.Find(gameObject, "menu/search/invite_friend/search/btn_search");
        UIEventListener.Get(goSearchButton).onClick = OnButton_btn_search;

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
		UIEventListener.Get(_tabRecommend._Go).onClick = OnButton_btn_tab_1;
		UIEventListener.Get(_tabRequested._Go).onClick = OnButton_btn_tab_2;
		UIEventListener.Get(_tabSearch._Go).onClick = OnButton_btn_tab_3;
	}

    /// <summary>
    /// Components must exist before Refresh reads labels; clearing the search result first keeps a
    /// previous search from showing in the tip labels.
    /// </summary>
    public override void Initialize()
	{
        base.Initialize();
		InitComponent();
		Singleton<FriendManager>.instance._lstSearchResult = null;
		Refresh();
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
    }

	public override void OnLayerChanged(GUIManager.PopupInfo popupInfo)
	{
		base.OnLayerChanged(popupInfo);
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		_arg = (ARG)arg;
	}
	
	/// <summary>
	/// Network loading waits for the open animation: request list, then LoadFriend, then
	/// OnFinishLoadFriend. The Unity null check drops the chain if the popup was destroyed, and
	/// LoadFriend runs whether or not the request succeeded.
	/// </summary>
	internal override void OpenAnimationEnd(string animationName)
	{
		base.OpenAnimationEnd(animationName);
		Singleton<FriendManager>.instance.SendGetFriendRequestList(delegate(bool success) 
		{
			// 소유UI가 널일 경우 처리
			if(this == null || this.gameObject == null)
				return;

			Singleton<FriendManager>.instance.LoadFriend(OnFinishLoadFriend, true, true);
		}, true);
	}

    void OnFinishLoadFriend()
    {
        // New 아이콘 처리
        Singleton<NewIconManager>.instance.SetServerSync(NewIconManager.Type.CommunityFriendsGamefriends, false);

        if(util.Disconnected(this)){
            return;
        }

		Refresh();
		if(_arg._State == STATE.RECOMMENDED)
		{
			// Forced because _currState already equals RECOMMENDED at startup; without it the
			// recommended list would never be requested.
			SetState(STATE.RECOMMENDED, true);
		}
		else
		{
            SetState(STATE.RECOMMENDED, true);
		}
    }
	
    public void Refresh()
    {
		// The requested tab's badge shows whenever any pending request exists.
		_tabRequested.SetNew(Singleton<FriendManager>.instance._lstRequestedFriend.Count > 0);

		// The global data entry at index 5 is shown as the limit here, and both searches compare
		// the friend count against the same entry.
		long maxFriendCount = DataManager.instance._globalDataList[5].value;
		int myFriendCount = Singleton<FriendManager>.instance.GetFriendCount();

		MojitoLocalize local = _lblFriendCount.GetComponent<MojitoLocalize>();
		// A missing MojitoLocalize is only logged, so the count label stays unchanged instead of
		// throwing.
		if( null == local )
		{
			MLog.LogError("MojitoLocalize not exist");
		}
		else
        	_lblFriendCount.GetComponent<MojitoLocalize>().OnLocalize(myFriendCount, maxFriendCount);

		RefreshSerachTipLbl();
    }

	/// <summary>
	/// Fills an existing item from the FriendManager friend at the given index in FRIEND state;
	/// logs and returns if the object has no item component.
	/// </summary>
	void SetAdminItemInfo(GameObject itmobj, int indexer, bool isOut = false)
	{
		ITEM_Game_Friends_List friendlst = itmobj.GetComponent<ITEM_Game_Friends_List>();
		if(friendlst == null)
		{
			MLog.LogError("SetAdminItemInfo failed. indexer = " + indexer);
			return;
		}

		UserInfo userinfo = Singleton<FriendManager>.instance.GetFriendForIndex(indexer);
		friendlst.InitItem(userinfo);
		friendlst.SetState(ITEM_Game_Friends_List.State.FRIEND);
	}

	void OnFinishSendGetFriendRequestList(bool success)
	{
		// 소유UI가 널일 경우 처리
		if(util.Disconnected(this))
			return;

		Refresh();
		// Not forced, so only Refresh takes effect when the recommended tab is already active.
		SetState(STATE.RECOMMENDED, false);
	}

	/// <summary>
	/// Turns all three tabs off and then only the chosen one on. Recommended is fetched from the
	/// server asynchronously, while requested and search are rebuilt from cached lists. forced
	/// re-runs the same tab.
	/// </summary>
	void SetState(STATE state, bool forced = false)
	{
		if(_currState == state && forced == false)
			return;

		_currState = state;
		_tabRecommend.SetOn(false);
		_tabRequested.SetOn(false);
		_tabSearch.SetOn(false);

		if(_currState == STATE.RECOMMENDED)
		{
			_tabRecommend.SetOn(true);
			SendGetFriendRecommendList();
		}
		else if(_currState == STATE.REQUESTED)
		{
			_tabRequested.SetOn(true);
			RefreshRequested();
		}
		else if(_currState == STATE.SEARCH)
		{
			_tabSearch.SetOn(true);
			RefreshSearch();
		}
	}

	/// <summary>
	/// Rebuilds from _lstRequestedFriend in WAIT_FOR_ACCEPT_ME state; with zero items the empty
	/// object shows and the accept label hides, and the other way round otherwise.
	/// </summary>
	public void RefreshRequested()
	{
		_tabRequested.ClearUser();

		for(int i = 0 ; i < Singleton<FriendManager>.instance._lstRequestedFriend.Count ; ++i)
		{
			UserInfo info = Singleton<FriendManager>.instance._lstRequestedFriend[i];
			_tabRequested.AddUser(info, _objItem, ITEM_Game_Friends_List.State.WAIT_FOR_ACCEPT_ME);
		}

		_tabRequested.Reposition();
		_tabRequested.SetNew(Singleton<FriendManager>.instance._lstRequestedFriend.Count > 0);

		if(_tabRequested._GoEmpty != null)
			_tabRequested._GoEmpty.SetActive(_tabRequested._LstItem.Count == 0);
        
        // Looked up on every refresh rather than cached, and skipped if absent.
        GameObject goAcceptLabel = util.Find(gameObject, "menu/requested/accept_friend/Label");
        if(goAcceptLabel != null)
            goAcceptLabel.SetActive(_tabRequested._LstItem.Count > 0);
    }

	public void RefreshRecommendedList()
	{
		_tabRecommend.ClearUser();

		for(int i = 0 ; i < Singleton<FriendManager>.instance._lstRecommendedFriend.Count ; ++i)
		{
			UserInfo info = Singleton<FriendManager>.instance._lstRecommendedFriend[i];
			_tabRecommend.AddUser(info, _objItem, ITEM_Game_Friends_List.State.RECOMMEND);
		}
		_tabRecommend.Reposition();
	}

	void SendGetFriendRecommendList()
	{
		// On failure the callback returns without touching the grid, so the tab keeps whatever
		// items it already had.
		Singleton<FriendManager>.instance.SendGetFriendRecommendList(delegate(bool success)
		{
			if(util.Disconnected(this))
				return;
			if(success == false)
				return;
			
			RefreshRecommendedList();
		});
	}

	public void RefreshSearch()
	{
		// Always clears first; with a null result the tab stays empty and Reposition is skipped.
		_tabSearch.ClearUser();

		if(Singleton<FriendManager>.instance._lstSearchResult != null)
		{
			for(int i = 0 ; i < Singleton<FriendManager>.instance._lstSearchResult.Count ; ++i)
			{
	            UserInfo info = Singleton<FriendManager>.instance._lstSearchResult[i];
				_tabSearch.AddUser(info, _objItem, ITEM_Game_Friends_List.State.SEARCH_RESULT);
			}

	      _tabSearch.Reposition();
		}

		RefreshSerachTipLbl();
	}

	/// <summary>
	/// Info01 shows only when there is more than one result. Null, 0 or 1 results hide info01 and
	/// show info02 and info03; 3 results reverse that.
	/// </summary>
	void RefreshSerachTipLbl()
	{
		var flag = false;

		if(Singleton<FriendManager>.instance._lstSearchResult != null)
		{
			flag = Singleton<FriendManager>.instance._lstSearchResult.Count > 1;
		}

		_goSearchTipLbl.SetActive(flag);
		_goSearchTipLbl2.SetActive(!flag);
		_goSearchTipLbl3.SetActive(!flag);
	}

	public void SetNickName(string nickName)
	{
	}

    #region Button_


    void OnButton_btn_tab_1(GameObject gp)
	{
		SetState(STATE.RECOMMENDED, false);
	}
	void OnButton_btn_tab_2(GameObject gp)
	{
		SetState(STATE.REQUESTED, false);
	}
	void OnButton_btn_tab_3(GameObject gp)
	{
		SetState(STATE.SEARCH, false);
	}

	/// <summary>
	/// Fires a request-list fetch with no callback, then another with the lobby's handler when the
	/// current root UI has GUIlobby, then reloads friends without a callback.
	/// </summary>
	void OnButton_btn_close(GameObject go)
	{
		Singleton<FriendManager>.instance.SendGetFriendRequestList(null, false);

		// 새로운 요청이 있는지 체크
		System.Action<bool> doNext = null;
		GUIlobby lobby = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIlobby>();
		if(lobby != null)
			doNext = lobby.OnFinishSendGetFriendRequestList;
		Singleton<FriendManager>.instance.SendGetFriendRequestList(doNext, false);
		Singleton<FriendManager>.instance.LoadFriend(null, true, false);
	
        // When opened from the friends popup, this popup closes and FRIENDS reopens with a camera;
        // otherwise it just closes.
        if(_arg._OpendByFacebbokFriendPopup == true)
        {
            PopupInfo popupInfoNext = new PopupInfo();
            popupInfoNext.popupType = PopupManager.POPUPTYPE.GAME_FRIENDS;

            PopupInfo popupInfoBefore = new PopupInfo();
            popupInfoBefore.popupType = PopupManager.POPUPTYPE.FRIENDS;
            popupInfoBefore.hasCamera = true;

            PopupManager.CloseAndShowPopupEx(popupInfoNext, gameObject, popupInfoBefore);
        }
        else
        {
            PopupInfo popupInfo = new PopupInfo();
            popupInfo.popupType = PopupManager.POPUPTYPE.GAME_FRIENDS;

            PopupManager.ClosePopupEx(popupInfo, gameObject, false);
        }
	}	


	/// <summary>
	/// Checks run in order: unparsable text gives error_1, the player's own key gives error_2, an
	/// existing friend or Facebook user gives error_3, and reaching the friend limit gives error_4.
	/// Only a key passing all checks is sent, for example "abc" stops at the first check.
	/// </summary>
	void SearchByUserKey()
	{
		Singleton<FriendManager>.instance._lstSearchResult = null;
		
		PopupInfo popupInfo = new PopupInfo();
		popupInfo.popupType = PopupManager.POPUPTYPE.OK;
		
		long userKey = 0;
		if(long.TryParse(_lblUserKey.text, out userKey) == false)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_1");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else if(userKey == GameGlobal.Instance()._account_Seq)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_2");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else if(Singleton<FriendManager>.instance._mapFriendUserInfo.ContainsKey(userKey) == true)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_3");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else if(Singleton<FriendManager>.instance._mapFacebookUserInfo.ContainsKey(userKey) == true)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_3");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else if(Singleton<FriendManager>.instance._mapFriendUserInfo.Count >= DataManager.instance._globalDataList[5].value)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_4");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else
		{
			// 다른 유저 정보를 받아와서 결과창(검색결과가 있으면)을 갱신한다.
			WebNetworkMgr.instance.SendGetUsersInfo(OnFinishSendGetUsersInfo, userKey.ToString());
		}

		// The result was nulled above, so the tab empties at once while any request is pending.
		RefreshSearch();
	}

	void OnFinishSendGetUsersInfo(ObveVik.PacketWrapper packetWrapper)
	{
		if(util.Disconnected(this))
			return;

		if(packetWrapper._Success == false)
		{
			return;
		}

		// The result list is replaced on success only; it is not filtered here because the key was
		// checked before sending.
		Singleton<FriendManager>.instance._lstSearchResult = null;
				
		PopupInfo popupInfo = new PopupInfo();
		popupInfo.popupType = PopupManager.POPUPTYPE.OK;

		ObveVik.Packet.ReceiveGetUsersInfoPacket receivePacket = packetWrapper._ReceivePacket as ObveVik.Packet.ReceiveGetUsersInfoPacket;
		if(receivePacket.lstUserInfo.Count == 0)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_1");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else
		{
			Singleton<FriendManager>.instance._lstSearchResult = receivePacket.lstUserInfo;
		}

		RefreshSearch();
	}


	/// <summary>
	/// Input is trimmed and lowercased, so " AB " becomes "ab", which passes the length check of at
	/// least 2.
	/// </summary>
	void SearchByNickName()
	{
		PopupInfo popupInfo = new PopupInfo();
		popupInfo.popupType = PopupManager.POPUPTYPE.OK;

		string nickName = _ipSearch.value.Trim().ToLower();
		Singleton<FriendManager>.instance._lstSearchResult = null;

		if(nickName.Length < 2)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_1");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else if(Singleton<FriendManager>.instance._mapFriendUserInfo.Count >= DataManager.instance._globalDataList[5].value)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_4");
			PopupManager.ShowPopupEx(popupInfo);
			// This path returns before RefreshSearch, so the grid is not rebuilt even though the
			// result was nulled.
			return;
		}
		else
		{
		    // 다른 유저 정보를 받아와서 결과창(검색결과가 있으면)을 갱신한다.
			WebNetworkMgr.instance.SendGetUsersInfoByNickName(OnFinishSendGetUsersInfoByNickName, nickName);
		}

		RefreshSearch();
	}

	void OnFinishSendGetUsersInfoByNickName(ObveVik.PacketWrapper packetWrapper)
	{
		if(util.Disconnected(this))
			return;

		if(packetWrapper._Success == false)
		{
			return;
		}

		// A fresh list is made for every successful response, so results never carry over from an
		// earlier search.
		Singleton<FriendManager>.instance._lstSearchResult = new List<UserInfo>();
		Singleton<FriendManager>.instance._lstSearchResult.Clear();

		PopupInfo popupInfo = new PopupInfo();
		popupInfo.popupType = PopupManager.POPUPTYPE.OK;

		ObveVik.Packet.ReceiveGetUsersInfoByNickNamePacket receivePacket = packetWrapper._ReceivePacket as ObveVik.Packet.ReceiveGetUsersInfoByNickNamePacket;
		if(receivePacket.lstUserInfo.Count == 0)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_1");
			PopupManager.ShowPopupEx(popupInfo);
		
			RefreshSearch();
			return;
		}

        // 검색된 계정들중, 이미 갖고 있는 계정은 필터링한다.
        foreach (var item in receivePacket.lstUserInfo)
        {
            if (Singleton<FriendManager>.instance._mapFriendUserInfo.ContainsKey(item.userkey))
                continue;

            if (Singleton<FriendManager>.instance._mapFacebookUserInfo.ContainsKey(item.userkey))
                continue;

            Singleton<FriendManager>.instance._lstSearchResult.Add(item);
        }

		// If every match was filtered out, error_3 is shown and the tab ends up empty.
		if(Singleton<FriendManager>.instance._lstSearchResult.Count == 0)
		{
			popupInfo.message = StringManager.Instance().GetString("r_account_error_3");
			PopupManager.ShowPopupEx(popupInfo);
		}
		else if(Singleton<FriendManager>.instance._lstSearchResult.Count>1)
        {
			_goSearchTipLbl2.GetComponent<UILabel>().text=StringManager.Instance().GetString("FB_ui_034");
			_goSearchTipLbl3.SetActive(false);
        }
        
		RefreshSearch();
	}

	void OnButton_btn_search(GameObject btnobj)
	{
		// Resets the text and visibility that a multi-result nickname search changes, before the
		// next search runs.
		_goSearchTipLbl2.GetComponent<UILabel>().text = StringManager.Instance().GetString("s1767");     //TEXT 변경 적용
		_goSearchTipLbl3.SetActive(true);   //Label_search_info03

		// The nickname toggle selects nickname search, and any other state falls back to
		// account-number search.
		if(_tgSearchByNickName.value == true)
		{
			SearchByNickName();
		}
		else
		{
			SearchByUserKey();
		}
	}
    
    #endregion
}
