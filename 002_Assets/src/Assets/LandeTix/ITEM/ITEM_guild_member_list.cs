/*
 * Drives one row of the guild member list UI, showing a member's level, nickname, grade label,
 * last-login time, portrait and flag, and switching between a read-only member view and a set of
 * management buttons. Initialize must run first: it stores the owner and binds every child widget
 * and click handler in InitComponent, and each later method uses those references. RefreshMember
 * fills the row for a current member and picks the visible buttons from the viewer's setting type
 * and the member's grade. RefreshInvite reuses the same row for an invite candidate, with only the
 * add button shown. The button handlers confirm by popup, call GuildManager, and then refresh this
 * row or the whole member popup from the callback.
 */
using UnityEngine;

public class ITEM_guild_member_list : MonoBehaviour
{
	private GUIGuildMember _guiGuildMember;
	/// <summary>
	/// Set by RefreshMember or RefreshInvite; null marks an empty row, which the info and add
	/// handlers check for before using it.
	/// </summary>
	private GuildUserInfo _guildUserInfo;

	private UILabel _lblLevel;
	private UILabel _lblNickName;
	private UILabel _lblLastConnectedTime;
	private UITexture _texImg;
	private UITexture _texNationalFlag;
	private UILabel _lblGuildGrade;
	private GameObject _goMember;
	private GameObject _goStamp;
	private GameObject _goManage;
	private GameObject _goSetMaster;
	private GameObject _goSetAdmin;
	private GameObject _goSetAdminOut;
	private GameObject _goAdd;
	private GameObject _goDel;
	private GameObject _goDelDisable;

	/// <summary>
	/// Viewer's permission level, saved by the first RefreshMember overload so the grade-only
	/// overload can rebuild the buttons with the same rules; RefreshInvite never sets it.
	/// </summary>
	private Define.GUILD_INFO_SETTING_TYPE _guildInfoSettingType;

	/// <summary>
	/// Looks up child widgets by path under this object; every later method dereferences these, so
	/// each path must exist in the prefab.
	/// </summary>
	private void InitComponent()
	{
		_lblLevel = util.GetComponent<UILabel>(gameObject, "lv_name/lv/num");
		
		_lblNickName = util.GetComponent<UILabel>(gameObject, "lv_name/name");
		_lblNickName.UseArial = true;
		
		_lblLastConnectedTime = util.GetComponent<UILabel>(gameObject, "label_time");
		
		_texImg = util.GetComponent<UITexture>(gameObject, "img_pic/Texture");
		
		_texNationalFlag = util.GetComponent<UITexture>(gameObject, "img_pic/national_flag/flag");
		
		_lblGuildGrade = util.GetComponent<UILabel>(gameObject, "lv_name/label_master");
		
		_goMember = util.Find(gameObject, "member");
		_goStamp = util.Find(_goMember, "stamp");
		// The stamp starts hidden; only SetStamp turns it on, and only in the read-only member
		// layout.
		_goStamp.SetActive(false);
		// The info button sits under the member group, so it can only be reached in the read-only
		// layout.
		UIEventListener.Get(util.Find(_goMember, "btn_info")).onClick = OnButton_btn_info;

		_goManage = util.Find(gameObject, "manage");
		_goSetMaster = util.Find(_goManage, "btn_master");
		_goSetAdmin = util.Find(_goManage, "btn_admin");
		_goSetAdminOut = util.Find(_goManage, "btn_admin_out");
		_goAdd = util.Find(_goManage, "btn_add");
		_goDel = util.Find(_goManage, "btn_del");
		_goDelDisable = util.Find(_goManage, "btn_del_disable");;
		UIEventListener.Get(_goSetMaster).onClick = OnButton_btn_change_master;
		UIEventListener.Get(_goSetAdmin).onClick = OnButton_btn_add_admin;
		UIEventListener.Get(_goSetAdminOut).onClick = OnButton_btn_delete_admin;
		UIEventListener.Get(_goAdd).onClick = OnButton_btn_add;
		UIEventListener.Get(_goDel).onClick = OnButton_btn_delete;

	}

	/// <summary>
	/// Must be called before any Refresh method, since InitComponent assigns every widget reference
	/// those methods use.
	/// </summary>
	public void Initialize(GUIGuildMember guiGuildMember)
	{
		_guiGuildMember = guiGuildMember;
		InitComponent();
	}

	/// <summary>
	/// Fills the row for an existing guild member. A null info blanks the row and returns before
	/// the setting type is saved, so _guildInfoSettingType keeps its previous value.
	/// </summary>
	public void RefreshMember(GuildUserInfo info, Define.GUILD_INFO_SETTING_TYPE guildInfoSettingType)
	{
		_guildUserInfo = info;

		if(_guildUserInfo == null)
		{
			SetNullInfo();
			return;
		}

		_guildInfoSettingType = guildInfoSettingType;

		// The level is derived from experience by DataManager rather than read from the info.
		int level = DataManager.instance.ExpToUserLevel(_guildUserInfo.exp);
		_lblLevel.text = level.ToString();
		
		_lblNickName.text = _guildUserInfo.nickname;

		// Ordinary users and admins get a localized grade label; a master or any other grade gets
		// an empty label.
		if(_guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_USER)
		{		
			_lblGuildGrade.text = StringManager.Instance().GetString("b1243");
		}
		else if(_guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN)
		{
			_lblGuildGrade.text = StringManager.Instance().GetString("b1244");
		}
		else
		{
			_lblGuildGrade.text = string.Empty;
		}

		long nowTime = TimeManager.GetCurrntUTCTime();
		// Elapsed seconds since the last login, clamped at zero so that a login_time ahead of the
		// local UTC clock never shows a negative value; e.g. now 1000 and login_time 1010 give
		// -10, which becomes 0.
		long timeBeforeSec = nowTime - _guildUserInfo.login_time;
		timeBeforeSec = System.Math.Max(0, timeBeforeSec);


		string strTime = StringManager.Instance().TimeToStrMinBefore(timeBeforeSec);
		_lblLastConnectedTime.text = StringManager.Instance().GetSpecialString("COMMUNITY_LAST_CONNECTED_TIME", strTime);

		// The portrait is loaded by account_seq here, while RefreshInvite passes the whole info to
		// another SetGuildUserPic overload.
		util.SetGuildUserPic(_texImg, _guildUserInfo.account_seq);

		util.SetNationalFlag(_texNationalFlag, _guildUserInfo.national_Flag);

		// For a master, admin or user grade exactly one flag is true; any other grade leaves all
		// three false, which hides every grade-dependent button.
		bool bIsMaster = _guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER;
		bool bIsAdmin = _guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN;
		bool bIsUser = _guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_USER;
		
		// Master viewer: an admin row shows transfer-master and demote, a user row shows promote
		// and delete, and a master or admin row shows the disabled-delete button in place of
		// delete. E.g. for an admin row, SetMaster, SetAdminOut and DelDisable are on, while
		// SetAdmin and Del are off.
		if(_guildInfoSettingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MASTER)
		{
			// 마스터
			_goMember.SetActive(false);
			_goManage.SetActive(true);
			
			_goSetMaster.SetActive(bIsAdmin);
			_goSetAdmin.SetActive(bIsUser);
			_goSetAdminOut.SetActive(bIsAdmin);
			_goAdd.SetActive(false);
			_goDel.SetActive(bIsUser);
			_goDelDisable.SetActive((bIsMaster || bIsAdmin));
		}
		else if(_guildInfoSettingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_ADMIN)
		{
			//운영관리자
			_goMember.SetActive(false);
			_goManage.SetActive(true);

			// Admin viewer: the grade-change buttons stay hidden; only user rows get delete, and
			// master or admin rows get the disabled-delete button.
			_goSetMaster.SetActive(false);
			_goSetAdmin.SetActive(false);
			_goSetAdminOut.SetActive(false);
			_goAdd.SetActive(false);
			_goDel.SetActive(bIsUser);
			_goDelDisable.SetActive((bIsMaster || bIsAdmin));
		}
		else
		{
			//평회원
			_goMember.SetActive(true);
			_goManage.SetActive(false);

			// SetStamp reads _guildUserInfo, which cannot be null here because of the early
			// return.
			SetStamp();
		}
	}

	/// <summary>
	/// Reapplies the grade label and button visibility for a new grade after a grade change,
	/// reusing the setting type saved by the first overload; this method itself leaves
	/// _guildUserInfo, including its grade, unchanged. On an empty row it does nothing.
	/// </summary>
	public void RefreshMember(Define.GUILD_USER_GRADE userGrade)
	{
		if(_guildUserInfo == null)
		{
			return;
		}
		
		if(userGrade == Define.GUILD_USER_GRADE.GUILD_USER_USER)
		{		
			_lblGuildGrade.text = StringManager.Instance().GetString("b1243");
		}
		else if(userGrade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN)
		{
			_lblGuildGrade.text = StringManager.Instance().GetString("b1244");
		}
		else
		{
			_lblGuildGrade.text = string.Empty;
		}
		
		bool bIsMaster = userGrade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER;
		bool bIsAdmin = userGrade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN;
		bool bIsUser = userGrade == Define.GUILD_USER_GRADE.GUILD_USER_USER;
		
		// Same visibility rules as in the first overload; the two copies must be kept in step.
		if(_guildInfoSettingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MASTER)
		{
			// 마스터
			_goMember.SetActive(false);
			_goManage.SetActive(true);

			_goSetMaster.SetActive(bIsAdmin);
			_goSetAdmin.SetActive(bIsUser);
			_goSetAdminOut.SetActive(bIsAdmin);
			_goAdd.SetActive(false);
			_goDel.SetActive(bIsUser);
			_goDelDisable.SetActive((bIsMaster || bIsAdmin));
		}
		else if(_guildInfoSettingType == Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_ADMIN)
		{
			//운영관리자
			_goMember.SetActive(false);
			_goManage.SetActive(true);

			
			_goSetMaster.SetActive(false);
			_goSetAdmin.SetActive(false);
			_goSetAdminOut.SetActive(false);
			_goAdd.SetActive(false);
			_goDel.SetActive(bIsUser);
			_goDelDisable.SetActive((bIsMaster || bIsAdmin));
		}
		else
		{
			//평회원
			_goMember.SetActive(true);
			_goManage.SetActive(false);

			SetStamp();
		}		
	}

	/// <summary>
	/// Fills the row for an invite candidate: no grade or last-login text, and only the add button
	/// in the management group. It does not touch _guildInfoSettingType, and the stamp stays under
	/// the hidden member group.
	/// </summary>
	public void RefreshInvite(GuildUserInfo info)
	{
		_guildUserInfo = info;
		
		if(_guildUserInfo == null)
		{
			SetNullInfo();
			return;
		}
		
		int level = DataManager.instance.ExpToUserLevel(_guildUserInfo.exp);
		_lblLevel.text = level.ToString();
		
		_lblNickName.text = _guildUserInfo.nickname;
		
		_lblGuildGrade.text = string.Empty;
		
		_lblLastConnectedTime.text = string.Empty;
		
		util.SetGuildUserPic(_texImg, _guildUserInfo);
		
		util.SetNationalFlag(_texNationalFlag, _guildUserInfo.national_Flag);

		_goMember.SetActive(false);
		_goManage.SetActive(true);
		
		_goSetMaster.SetActive(false);
		_goSetAdmin.SetActive(false);
		_goSetAdminOut.SetActive(false);
		_goAdd.SetActive(true);
		_goDel.SetActive(false);
		_goDelDisable.SetActive(false);
	}

	/// <summary>
	/// Blanks the text and textures for an empty row; it leaves the visibility of the member and
	/// management groups as it was.
	/// </summary>
	private void SetNullInfo()
	{
		_lblLevel.text = string.Empty;
		_lblNickName.text = string.Empty;
		_lblLastConnectedTime.text = string.Empty;
		_texImg.mainTexture = null;
		_texNationalFlag.mainTexture = null;
		_lblGuildGrade.text = string.Empty;
		_goStamp.SetActive(false);
	}

	/// <summary>
	/// Same level, nickname and grade-label logic as the start of RefreshMember.
	/// </summary>
	private void SetUserInfo()
	{
		int level = DataManager.instance.ExpToUserLevel(_guildUserInfo.exp);
		_lblLevel.text = level.ToString();
		
		_lblNickName.text = _guildUserInfo.nickname;
		
		if(_guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_USER)
		{		
			_lblGuildGrade.text = StringManager.Instance().GetString("b1243");
		}
		else if(_guildUserInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN)
		{
			_lblGuildGrade.text = StringManager.Instance().GetString("b1244");
		}
		else
		{
			_lblGuildGrade.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the stamp only when the member's stamp_time is greater than the value
	/// TimeManager.NowDayTime returns; requires _guildUserInfo to be non-null.
	/// </summary>
	private void SetStamp()
	{
		long nowTime = TimeManager.NowDayTime();
		long localTimeNow = TimeManager.GetCurrntUTCTime();
		_goStamp.SetActive(_guildUserInfo.stamp_time > nowTime);
	}

	/// <summary>
	/// Sends a request for the member's details by account_seq; nothing here waits for the reply.
	/// </summary>
	void OnButton_btn_info( GameObject go )
	{
		if(_guildUserInfo == null)
		{
			return;
		}

		NetworkProcess.Instance().Send_CG_USER_DETAIL_INFO(_guildUserInfo.account_seq);
	}
	
	/// <summary>
	/// Invite flow: rejects a candidate who already has a guild (guild_seq &gt; 0) or is below
	/// level 5, each with an OK popup, and otherwise asks for confirmation before sending.
	/// </summary>
	void OnButton_btn_add( GameObject go )
	{
		if(_guildUserInfo == null)
		{
			return;
		}
		
		if(_guildUserInfo.guild_seq > 0)
		{
			PopupManager.ShowPopupEx(new PopupInfo()
        	{
				popupType = PopupManager.POPUPTYPE.OK,
				message = StringManager.Instance().GetString("GUILD_MANAGE_INVITE_FAIL_ALREADY_HAS_GUILD")
			});
			return;
		}

		int nowLevel = util.GetUserLevel(_guildUserInfo.exp);
		// Level 5 is both the cutoff and the value passed into the message; e.g. a candidate at
		// level 4 gets the limit popup and no invite is sent.
		if(nowLevel < 5)
		{
			PopupManager.ShowPopupEx(new PopupInfo()
         	{
				popupType = PopupManager.POPUPTYPE.OK,
				message = StringManager.Instance().GetSpecialString("GUILD_invite_LIMIT_BY_LEVEL", 5)
			});
			return;
		}

		PopupManager.ShowPopupEx(new PopupInfo()
         {
			popupType = PopupManager.POPUPTYPE.OKCANCEL,
			message = StringManager.Instance().GetSpecialString("GUILD_MANAGE_INVITE_MSG", _guildUserInfo.nickname),
			okAction = () =>
			{
				GuildManager.instance.SendGuildInvite((bool success)=>{
					// The row may be destroyed while the request is in flight; Unity's overloaded
					// null check on this catches that before the UI is touched.
					if(this == null || gameObject == null)
					{
						return;
					}
					
					if(success)
					{
						PopupManager.ShowToastID("GUILD_MANAGE_INVITE_MSG2", _guildUserInfo.nickname);
					}
				}, _guildUserInfo.account_seq, true);
				
				// Removes the candidate from GuildManager's cached search results right after
				// sending, without waiting for the callback; if there is no match, FindIndex
				// returns -1 and the list is left alone.
				int nIndex = GuildManager.instance._lstSearchResultInviteGuildUserInfo.FindIndex(x => x.account_seq == _guildUserInfo.account_seq);
				if(nIndex >= 0)
				{
					GuildManager.instance._lstSearchResultInviteGuildUserInfo.RemoveAt(nIndex);
				}
			}
		});
	}

	/// <summary>
	/// Banish flow: after confirmation it sends the banish, then reloads the member list and
	/// refreshes the member popup, so the row is rebuilt rather than patched. The banish callback
	/// takes no success flag.
	/// </summary>
	void OnButton_btn_delete( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo()
         {
			popupType = PopupManager.POPUPTYPE.OKCANCEL,
			message = StringManager.Instance().GetSpecialString("GUILD_MANAGE_DELETE", _guildUserInfo.nickname),
			okAction = () =>
			{
				GuildManager.instance.SendGuildBanish(() => {
					if(this == null || gameObject == null)
					{
						return;
					}
					
					GuildManager.instance.SendGuildUserInfoList((bool success2) => {
						if(this == null || gameObject == null)
						{
							return;
						}
						GuildManager.instance.RefreshPopup_GuildMember();
					}, true);
				}, _guildUserInfo.account_seq, true);
				
			}
		});
	}

	/// <summary>
	/// Promotes this member to admin; on success it patches only this row through the grade-only
	/// RefreshMember, without reloading the list.
	/// </summary>
	void OnButton_btn_add_admin( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo()
         {
			popupType = PopupManager.POPUPTYPE.OKCANCEL,
			message = StringManager.Instance().GetSpecialString("GUILD_MANAGE_GRADE_ADMIN", _guildUserInfo.nickname),
			okAction = () =>
			{
				GuildManager.instance.SendGuildUpdateUserGrade((bool success) => {
					if(this == null || gameObject == null)
					{
						return;
					}
					
					if(!success)
					{
						return;
					}

					PopupManager.ShowToastID("GUILD_MANAGE_GRADE_SUCCESS");
					
					RefreshMember(Define.GUILD_USER_GRADE.GUILD_USER_ADMIN);

				}, _guildUserInfo, Define.GUILD_USER_GRADE.GUILD_USER_ADMIN);
			}
		});
	}

	void OnButton_btn_delete_disable( GameObject go )
	{
		PopupManager.ShowToastID("GUILD_MANAGE_ADMIN_DELETE");
	}

	/// <summary>
	/// Demotes an admin to user, mirroring the promote handler with GUILD_USER_USER.
	/// </summary>
	void OnButton_btn_delete_admin( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo()
         {
			popupType = PopupManager.POPUPTYPE.OKCANCEL,
			message = StringManager.Instance().GetSpecialString("GUILD_MANAGE_GRADE_NORMAL", _guildUserInfo.nickname),
			okAction = () =>
			{
				GuildManager.instance.SendGuildUpdateUserGrade((bool success) => {
					if(this == null || gameObject == null)
					{
						return;
					}
					
					if(!success)
					{
						return;
					}
					
					PopupManager.ShowToastID("GUILD_MANAGE_GRADE_SUCCESS");
					
					RefreshMember(Define.GUILD_USER_GRADE.GUILD_USER_USER);

				}, _guildUserInfo, Define.GUILD_USER_GRADE.GUILD_USER_USER);
			}
		});
	}

	/// <summary>
	/// Transfers the master role. Unlike the admin handlers, success reloads the full member list
	/// from the server and refreshes the popup instead of patching this row.
	/// </summary>
	void OnButton_btn_change_master( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo()
         {
			popupType = PopupManager.POPUPTYPE.OKCANCEL,
			message = StringManager.Instance().GetSpecialString("GUILD_MANAGE_GRADE_MASTER", _guildUserInfo.nickname),
			okAction = () =>
			{
				GuildManager.instance.SendGuildChangeMaster((bool success) => {
					if(this == null || gameObject == null)
					{
						return;
					}
					
					if(!success)
					{
						return;
					}

					PopupManager.ShowToastID("GUILD_MANAGE_GRADE_SUCCESS");
					
					GuildManager.instance.SendGuildUserInfoList((bool success2) => {
						if(this == null || gameObject == null)
						{
							return;
						}
						GuildManager.instance.RefreshPopup_GuildMember();
					}, true);

				}, _guildUserInfo);
			}
		});
	}

}
