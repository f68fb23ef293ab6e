/*
 * Shows the player's own guild in a popup with three tabs: guild info, the member list, and a user
 * search for sending invites. Initialize binds the UI only once, then resets the state to NONE
 * before switching to INFO, so the info tab is redrawn every time the popup opens. SetState runs
 * each tab change and caches the owner's grade, which later decides whether the edit controls and
 * the invite tab are shown. The member tab and the search results are drawn only after
 * GuildManager's server requests call back, reading lists that GuildManager holds. Closing first
 * refetches the owner guild info and closes the popup only in that callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GamePacket;
using ObveVik;
using ObveVik.Packet;

public class Guild_Info_Popup : POPUP_Base
{
	private UIDefine.BtnTab _tabInfo = new UIDefine.BtnTab();
	private UIDefine.BtnTab _tabMember = new UIDefine.BtnTab();
	private UIDefine.BtnTab _tabInvite = new UIDefine.BtnTab();

	private GameObject _goInfo;
	private UITexture _txGuildNationFlag;
	private UILabel _lbGuildName;
	private UILabel _lbGuildMasterName;
	private UILabel _lbGuildInfoCount;
	private UILabel _lbGuildIntroduction;
	private GameObject _goGuildIntroductionWrite;
	private UIToggle _tgGuildPublic;
	private UIToggle _tgGuildPrivate;

	private GameObject _goMember;
	private GUIGuildMember _guiGuildMember;
	private UILabel _lbGuildMemberCount;
	private GameObject _goGuildMemberSetting;
	private UILabel _lbBtnGuildMember;

	private UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();
	private GameObject _goInvite;
	private UILabel _lbGuildInviteInfo1;
	private UILabel _lbGuildInviteInfo2;
	private UILabel _lbGuildInviteInfo3;
	private UIToggle _tgGuildInviteSearchByNickName;
	private UILabel _lbGuildInviteInput;
	/// <summary>
	/// Holds the same list object as GuildManager._lstSearchResultInviteGuildUserInfo once
	/// RefreshSearchGuildUser has run, because the assignment there copies the reference and not
	/// the items.
	/// </summary>
	private List<GuildUserInfo> _lstSearchGuildUserInfo = new List<GuildUserInfo>();

	private GameObject _goListBottom;

	private bool _initialized = false;
	/// <summary>
	/// Read again from GuildManager on every real state change, so RefreshGuildInfo and
	/// RefreshGuildMember use the grade as of the last tab switch.
	/// </summary>
	private Define.GUILD_USER_GRADE _grade = Define.GUILD_USER_GRADE.INVALID;

	public enum State
	{
		NONE,
		INFO,
		MEMBER,
		INVITE,
	}
	/// <summary>
	/// NONE means no tab has been chosen yet, and it lets the first SetState call get past its
	/// equal-state check.
	/// </summary>
	public State _state { get; private set; }

	protected override void Awake()
	{
		// The lookups happen in InitComponent, which Initialize calls once.
		_BindComponent = false; // custom bind.
		base.Awake();
	}

	private void	InitComponent()
	{	
		_tabInfo.Init(util.Find(gameObject, "tab1"));
		_goInfo = util.Find(gameObject, "menu/info");
		_txGuildNationFlag = util.GetComponent<UITexture>(_goInfo, "tx_national_flag");
		_lbGuildName = util.GetComponent<UILabel>(_goInfo, "lb_guild_name");
		_lbGuildMasterName = util.GetComponent<UILabel>(_goInfo, "guild_member/master/lb_name");
		_lbGuildInfoCount = util.GetComponent<UILabel>(_goInfo, "guild_member/member/lb_member");
		_lbGuildIntroduction = util.GetComponent<UILabel>(_goInfo, "guild_introduction/lb_desc");
		_goGuildIntroductionWrite = util.Find(_goInfo, "guild_introduction/btn_write");
		_tgGuildPublic = util.GetComponent<UIToggle>(_goInfo, "toggle/toggle_public");
		_tgGuildPrivate = util.GetComponent<UIToggle>(_goInfo, "toggle/toggle_private");

		_tabMember.Init(util.Find(gameObject, "tab2"));
		_goMember = util.Find(gameObject, "menu/member");
		// GUIGuildMember is added at run time, so this method must run only once per popup
		// instance, or a second component would be attached; the _initialized flag in Initialize
		// ensures this.
		_guiGuildMember = util.Find(_goMember, "list").AddComponent<GUIGuildMember>();
		_lbGuildMemberCount = util.GetComponent<UILabel>(_goMember, "lb_member_num");
		_goGuildMemberSetting = util.Find(_goMember, "btn_member");
		_lbBtnGuildMember = util.GetComponent<UILabel>(_goGuildMemberSetting, "Label");

		_tabInvite.Init(util.Find(gameObject, "tab3"));
		_goInvite = util.Find(gameObject, "menu/invite");
		_lbGuildInviteInfo1 = util.GetComponent<UILabel>(_goInvite, "Label_search_info01");
		_lbGuildInviteInfo2 = util.GetComponent<UILabel>(_goInvite, "invite_friend/Label_search_info02");
		_lbGuildInviteInfo3 = util.GetComponent<UILabel>(_goInvite, "invite_friend/Label_search_info03");
		_tgGuildInviteSearchByNickName = util.GetComponent<UIToggle>(_goInvite, "invite_friend/ToggleNickName");
		_lbGuildInviteInput = util.GetComponent<UILabel>(_goInvite, "invite_friend/search/Input/Label");
		// The invite search results are laid out as children of this grid, and
		// RefreshSearchGuildUser reuses them by index.
		_scrollAlways._scrollview =  util.GetComponent<UIScrollView>(_goInvite, "list/ScrollView");
		_scrollAlways._grid = util.GetComponent<UIGrid>(_goInvite, "list/ScrollView/Grid");

		_goListBottom = util.Find(gameObject, "menu/list_bottom");

		UIEventListener.Get(_tabInfo._Go).onClick = OnButton_btn_tab_info;
		UIEventListener.Get(_tabMember._Go).onClick = OnButton_btn_tab_member;
		UIEventListener.Get(_tabInvite._Go).onClick = OnButton_btn_tab_invite;

		UIEventListener.Get(_goGuildIntroductionWrite).onClick = OnButton_btn_introduction_write;
		UIEventListener.Get(_tgGuildPublic.gameObject).onClick = OnButton_btn_toggle_public;
		UIEventListener.Get(_tgGuildPrivate.gameObject).onClick = OnButton_btn_toggle_private;
		UIEventListener.Get(util.Find(_goInfo, "btn_leave")).onClick = OnButton_btn_leave;

		UIEventListener.Get(_goGuildMemberSetting).onClick = OnButton_btn_member_setting;

		UIEventListener.Get(util.Find(_goInvite, "invite_friend/search/btn_search")).onClick = OnButton_btn_search;

		UIEventListener.Get(util.Find (gameObject, "btn_close")).onClick = OnButton_btn_close;
	}
	public override void Initialize()
	{
		if ( _initialized == false )
		{
			InitComponent();

			_initialized = true;
		}

		// Without this reset, reopening a popup whose state is already INFO would hit the early
		// return in SetState and show stale info.
		_state = State.NONE;
		SetState(State.INFO);
		// The handler is given by name as a string, so renaming OnButton_btn_close means this
		// string must change too.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
	}
	private void	SetState(State state)
	{
		// Clicking the tab that is already active does nothing, so the member list is not fetched
		// again.
		if ( _state == state ) return;
		_state = state;

		_grade = GuildManager.instance.GetOwnerGrade();

		_tabInfo.SetOn(state == State.INFO);
		// The info panel stays hidden when GuildManager has no owner guild info, because
		// RefreshGuildInfo shows it only for non-null info.
		_goInfo.SetActive(false);
		if ( state == State.INFO )
		{
			RefreshGuildInfo();
			_goListBottom.SetActive(false);
		}

		_tabMember.SetOn(state == State.MEMBER);
		// The member panel stays hidden until the member list request calls back and
		// RefreshGuildMember(true) turns it on.
		_goMember.SetActive(false);
		if ( state == State.MEMBER )
		{
			GuildManager.instance.SendGuildUserInfoList(success =>
			{
				// The reply can arrive after the popup is destroyed; Unity's overloaded == makes a
				// destroyed object compare equal to null, so the callback stops here.
				if ( this == null || gameObject == null ) return;

				RefreshGuildMember(true);
			}, true);

			_goListBottom.SetActive(true);
		}

		// Only master and admin grades see the invite tab. For example, an ADMIN switching to
		// MEMBER gets the invite tab shown but off, with its panel hidden; a plain member never
		// sees the tab.
		if( state == State.INVITE )
		{
			if( _grade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER || _grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN )
			{
				_tabInvite._Go.SetActive(true);
				_tabInvite.SetOn(state == State.INVITE);
				_goInvite.SetActive(state == State.INVITE);
				_goListBottom.SetActive(true);
			}
			else
			{
				_tabInvite._Go.SetActive(false);
				_goListBottom.SetActive(false);
			}
		}
		else
		{
			if( _grade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER || _grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN )
			{
				_tabInvite._Go.SetActive(true);
				_tabInvite.SetOn(state == State.INVITE);
				_goInvite.SetActive(state == State.INVITE);
			}
			else
			{
				_tabInvite._Go.SetActive(false);
			}
		}		
	}
	public void Close()
	{
		// If a disconnect popup is showing when the reply arrives, this popup is left open.
		GuildManager.instance.SendOwnerGuildInfo(() =>
		{
			if ( this == null || gameObject == null || NetworkProcess.Instance()._showDisconnectPopup == true ) return;
			GuildManager.instance.RefreshGuildMember();
			PopupManager.ClosePopupEx(_PopupInfo, gameObject);
		});
	}
	private void RefreshGuildInfo()
	{
		GuildInfo guildInfo = GuildManager.instance._ownerGuildInfo;
		if ( guildInfo != null )
		{
			_goInfo.SetActive(true);
			util.SetNationalFlag(_txGuildNationFlag, guildInfo.national_Flag);
		
			_lbGuildName.text = guildInfo.guildname;
			_lbGuildMasterName.text = guildInfo.nickname;
			// The current count is the length of GuildManager._lstGuildUserInfo and the maximum
			// comes from the guild info, both formatted through the Guild_ab_015 string.
			_lbGuildInfoCount.text = StringManager.Instance().GetSpecialString("Guild_ab_015",GuildManager.instance._lstGuildUserInfo.Count, guildInfo.user_count_max);
			_lbGuildIntroduction.text = guildInfo.about;
			// The two toggles always get opposite values, with public meaning join_flag is true.
			_tgGuildPublic.value = GuildManager.instance._ownerGuildInfo.join_flag;
			_tgGuildPrivate.value = !GuildManager.instance._ownerGuildInfo.join_flag;
			
			if( _grade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER || _grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN )
			{
				// Master and admin can edit the introduction and click the public and private
				// toggles; for other grades the toggle colliders are disabled so clicks never
				// reach them.
				_goGuildIntroductionWrite.SetActive(true);
				_tgGuildPublic.GetComponent<BoxCollider>().enabled = true;
				_tgGuildPrivate.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				_goGuildIntroductionWrite.SetActive(false);
				_tgGuildPublic.GetComponent<BoxCollider>().enabled = false;
				_tgGuildPrivate.GetComponent<BoxCollider>().enabled = false;		
			}
		}	
	}
	public void RefreshGuildMember(bool first = false)
	{
	    // The first call, from the member tab's server reply, builds the list in plain member
	    // view. Later calls keep the current view mode.
	    if (first == true)
	    {
	        _goMember.SetActive(true);
	        _guiGuildMember.Initialize();
	        _guiGuildMember.RefreshGuildMember(Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MEMBER, true);
			GuildInfo guildInfo = GuildManager.instance._ownerGuildInfo;
			if ( guildInfo != null )
			{
				_lbGuildMemberCount.text = StringManager.Instance().GetSpecialString("Guild_ab_015",GuildManager.instance._lstGuildUserInfo.Count, guildInfo.user_count_max);
			}
	        
	        if (_grade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER || _grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN)
            {
                // The button that switches into the management view is shown only to master and
                // admin grades.
                _goGuildMemberSetting.SetActive(true);
		    }
		    else
		    {
		        _goGuildMemberSetting.SetActive(false);		    
		    }
	    }
	    else
	    {
			GuildInfo guildInfo = GuildManager.instance._ownerGuildInfo;
			if ( guildInfo != null )
			{
				_lbGuildMemberCount.text = StringManager.Instance().GetSpecialString("Guild_ab_015",GuildManager.instance._lstGuildUserInfo.Count, guildInfo.user_count_max);
			}
			// When the list is in a management view, the setting type is asked of GuildManager
			// again instead of being reused.
			if( _guiGuildMember._guildInfoSettingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MASTER || _guiGuildMember._guildInfoSettingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_ADMIN )
			{
				Define.GUILD_INFO_SETTING_TYPE settingType = GuildManager.instance.GetOwnerInfoSettingType();
				_guiGuildMember.RefreshGuildMember(settingType, true);
			}

			else
			{
				_guiGuildMember.RefreshGuildMember(_guiGuildMember._guildInfoSettingType, true);
			}
	    }	    
	}
	private void SearchByNickName()
	{
	    PopupInfo info = new PopupInfo();
		info.popupType = PopupManager.POPUPTYPE.OK;

		// check min length for nickname
		string nick = _lbGuildInviteInput.text.Trim().ToLower();
		// The trimmed input must have at least 2 characters before any request is sent; shorter
		// input shows r_account_error_1.
		if ( nick.Length < 2 )
		{
			info.message = StringManager.Instance().GetString("r_account_error_1");
			PopupManager.ShowPopupEx(info);
			return;
		}
		GuildManager.instance.SendGuildUserSearchInfoByNick(OnFinishSendGetUsersInfo, _lbGuildInviteInput.text);
	}
	private void OnFinishSendGetUsersInfoByNickName(ObveVik.PacketWrapper packetWrapper)
	{
		if ( util.Disconnected(this) == true ) return;
		if ( packetWrapper._Success == false ) return;

		ReceiveGetUsersInfoByNickNamePacket receivePacket = packetWrapper._ReceivePacket as ReceiveGetUsersInfoByNickNamePacket;
		ProcessSearchUser(receivePacket.lstUserInfo.Count > 0);
	}
	private void SearchByUserKey()
	{
	    PopupInfo info = new PopupInfo();
	    info.popupType = PopupManager.POPUPTYPE.OK;
        long userKey;
        // Non-numeric input shows an error without sending; entering the player's own account key
        // shows r_account_error_2 instead.
        if( !long.TryParse(_lbGuildInviteInput.text, out userKey) )
        {
			info.message = StringManager.Instance().GetString("r_account_error_1");
			PopupManager.ShowPopupEx(info);
            return;
        }
        if( userKey == GameGlobal.Instance()._account_Seq )
        {
            info.message = StringManager.Instance().GetString("r_account_error_2");
            PopupManager.ShowPopupEx(info);
            return;
        }
        GuildManager.instance.SendGuildUserSearchInfo(OnFinishSendGetUsersInfo, userKey.ToString());	
	}
	private void OnFinishSendGetUsersInfo(ObveVik.PacketWrapper packetWrapper)
	{
		if ( util.Disconnected(this) == true ) return;
		if ( packetWrapper._Success == false ) return;

		// Both search kinds can finish here, so the reply is cast to each packet type in turn; a
		// reply that matches neither is ignored.
		var receivePacket = packetWrapper._ReceivePacket as ReceiveGetUsersInfoPacket;
		if( receivePacket != null && receivePacket.lstUserInfo != null )
		{
		    ProcessSearchUser(receivePacket.lstUserInfo.Count > 0);
		    return;
		}
		var receivePacketByNickname = packetWrapper._ReceivePacket as ReceiveGetUsersInfoByNickNamePacket;
		if( receivePacketByNickname != null && receivePacketByNickname.lstUserInfo != null )
		{
			ProcessSearchUser(receivePacketByNickname.lstUserInfo.Count > 0);
		    return;
		}
	}
	/// <summary>
	/// The parameter says whether the server found any user. When it found users but GuildManager's
	/// invite list is empty, the ERROR_ALREADY_HAS_GUILD message is shown. The list is redrawn on
	/// every path, so earlier results are cleared.
	/// </summary>
	private void ProcessSearchUser(bool bUserCount)
	{
        if( !bUserCount )
        {
            PopupInfo infConfirm = new PopupInfo();
            infConfirm.popupType = PopupManager.POPUPTYPE.OK;
            infConfirm.message = StringManager.Instance().GetString("r_account_error_1");
            PopupManager.ShowPopupEx( infConfirm );
            RefreshSearchGuildUser();
            return;
        }
        if( GuildManager.instance._lstSearchResultInviteGuildUserInfo.Count == 0)
        {
            PopupInfo infConfirm = new PopupInfo();
            infConfirm.popupType = PopupManager.POPUPTYPE.OK;
            infConfirm.message = StringManager.Instance().GetString("ERROR_ALREADY_HAS_GUILD");
            PopupManager.ShowPopupEx( infConfirm );
            RefreshSearchGuildUser();
            return;
        }
        RefreshSearchGuildUser();
	}
	public void RefreshSearchGuildUser()
	{
		_lstSearchGuildUserInfo = GuildManager.instance._lstSearchResultInviteGuildUserInfo;
		// With more than one result, the first info label is shown; with zero or one result, the
		// second and third are shown instead.
		if ( _lstSearchGuildUserInfo.Count > 1 )
		{
	        _lbGuildInviteInfo1.gameObject.SetActive(true);
	        _lbGuildInviteInfo2.gameObject.SetActive(false);
	        _lbGuildInviteInfo3.gameObject.SetActive(false);
		}
		else
		{
	        _lbGuildInviteInfo1.gameObject.SetActive(false);
	        _lbGuildInviteInfo2.gameObject.SetActive(true);
	        _lbGuildInviteInfo3.gameObject.SetActive(true);
		}

		GameObject goListItem = ResourceManager.Load("UI/Prefab/OutGame/Guild_Member_List_Item") as GameObject;

		for ( int i = 0; i < _lstSearchGuildUserInfo.Count; ++i )
		{
			GuildUserInfo userInfo = _lstSearchGuildUserInfo[i];
			if ( userInfo == null ) continue;

			ITEM_guild_member_list guildMemberListItem = null;
			// Grid children are reused by index, and new items are instantiated only past the
			// current child count.
			if ( _scrollAlways._grid.transform.childCount > i )
			{
				Transform child = _scrollAlways._grid.transform.GetChild(i);
				guildMemberListItem = child.GetComponent<ITEM_guild_member_list>();
			}
			else
			{
				GameObject goNew = ResourceManager.Instantiate( goListItem , _scrollAlways._grid.transform , _scrollAlways._grid.gameObject.layer );
				guildMemberListItem = goNew.AddComponent<ITEM_guild_member_list>();
				guildMemberListItem.Initialize(_guiGuildMember);
			}
			
			guildMemberListItem.RefreshInvite(userInfo);
			
		}
		// Children beyond the result count are hidden, not destroyed. For example, 3 results in a
		// grid of 5 children refresh children 0 to 2 and hide 3 and 4.
		for ( int i = 0; i < _scrollAlways._grid.transform.childCount; ++i )
		{
			Transform trChild = _scrollAlways._grid.transform.GetChild(i);
			if ( trChild == null ) continue;

			trChild.gameObject.SetActive( _lstSearchGuildUserInfo.Count > i );
		}
		_scrollAlways.Reposition();
	}

	#region BUTTON_EVENT_HANDLER
	private void	OnButton_btn_tab_info(GameObject goBtn)
	{
		SetState(State.INFO);
	}
	private void	OnButton_btn_tab_member(GameObject goBtn)
	{
		SetState(State.MEMBER);
	}
	private void OnButton_btn_tab_invite(GameObject goBtn)
	{
		SetState(State.INVITE);
	}
	private void	OnButton_btn_introduction_write(GameObject go)
	{
		// The write popup must be open before GetPopupRoot can return it for initialization.
		PopupManager.ShowPopupEx(new PopupInfo(){popupType = PopupManager.POPUPTYPE.GUILD_WRITE});

		Guild_Write_Popup guildWritePopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GUILD_WRITE) as Guild_Write_Popup;
		if ( guildWritePopup != null )
		{
			guildWritePopup.Initialize(Guild_Write_Popup.TYPE.ABOUT,()=> 
			{
				// After the introduction is saved, the owner info is refetched and only the
				// introduction label is updated from it.
				GuildManager.instance.SendOwnerGuildInfo(() =>
				{
					if ( this == null || gameObject == null ) return;
					GuildInfo guildInfo = GuildManager.instance._ownerGuildInfo;
					if ( guildInfo != null )
					{
						_lbGuildIntroduction.text = guildInfo.about;
					}
				}, true);
			});
		}
		
	}
	private void	OnButton_btn_toggle_public(GameObject go)
	{
		// Clicking the toggle that already matches the stored flag sends no request. The stored
		// join_flag changes only in the request's callback.
		if( GuildManager.instance._ownerGuildInfo.join_flag == true )
		{	
			return;
		}
		GuildManager.instance.SendGuildUpdateJoinFlag(()=> 
		{
			GuildManager.instance._ownerGuildInfo.join_flag = true;
		},true ,true);
			
	}
	private void	OnButton_btn_toggle_private(GameObject go)
	{
		if( GuildManager.instance._ownerGuildInfo.join_flag == false )
		{	
			return;
		}
		GuildManager.instance.SendGuildUpdateJoinFlag(()=> 
		{
			GuildManager.instance._ownerGuildInfo.join_flag = false;
		},false ,true);
	}
	private void	OnButton_btn_leave(GameObject goBtn)
	{
		if (GuildManager.instance._ownerGuildInfo == null)
			return;

		string guildName = GuildManager.instance._ownerGuildInfo.guildname;
		string message = string.Empty;
		System.Action okAction = null;
		// A master whose guild has other members cannot leave. For example, with 3 members only
		// the GUILD_LEAVE_MASTER_LIMIT notice is shown. A master who is alone is offered guild
		// deletion, and every other grade is offered leaving; each needs OK in a confirm popup.
		if (GuildManager.instance.GetOwnerGrade() == Define.GUILD_USER_GRADE.GUILD_USER_MASTER)
		{
			if (GuildManager.instance._lstGuildUserInfo.Count > 1)
			{
				message = StringManager.Instance().GetString("GUILD_LEAVE_MASTER_LIMIT");
				PopupManager.ShowPopupEx(new PopupInfo(){popupType = PopupManager.POPUPTYPE.OK,message = message});
				return;
			}
			message = StringManager.Instance().GetSpecialString("GUILD_MANAGE_DELETE_MSG", guildName);
			okAction = () => 
			{
				NetworkProcess.Instance().Send_CG_DELETE_GUILD();
			};
		}
		else
		{
			message = StringManager.Instance().GetSpecialString("GUILD_LEAVE_MSG", guildName);
			okAction = () => 
			{
				NetworkProcess.Instance().Send_CG_LEAVE_GUILD();
			};
		}
		
		PopupManager.ShowPopupEx(new PopupInfo(){popupType = PopupManager.POPUPTYPE.OKCANCEL,message = message,okAction = okAction});

	}
	private void	OnButton_btn_member_setting(GameObject goBtn)
	{
	    // Switches between the plain member view and the owner's management view, and swaps the
	    // button label to match; the list is redrawn with false as its second argument.
	    Define.GUILD_INFO_SETTING_TYPE settingType = _guiGuildMember._guildInfoSettingType;
	    if (settingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MASTER || 
	        settingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_ADMIN)
        {
            settingType = Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MEMBER;
            _lbBtnGuildMember.text = StringManager.Instance().GetString("Guild_ab_013");
        }
		else
		{
		    settingType = GuildManager.instance.GetOwnerInfoSettingType();
			_lbBtnGuildMember.text = StringManager.Instance().GetString("b1231");
		}
		_guiGuildMember.RefreshGuildMember(settingType, false);
	}
	private void OnButton_btn_search(GameObject btnobj)
	{
	   // The nickname toggle decides whether the input is treated as a nickname or as a numeric
	   // user key.
	   if (_tgGuildInviteSearchByNickName.value) 
        {
            SearchByNickName();
        }
        else
        {
            SearchByUserKey();
        }
	}
	private void	OnButton_btn_close(GameObject goBtn)
	{
		Close();
	}
	#endregion BUTTON_EVENT_HANDLER
}
