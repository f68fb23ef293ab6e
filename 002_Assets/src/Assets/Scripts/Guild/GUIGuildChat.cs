/*
 * Drives the guild chat tab. Each Initialize connects to the guild chat server if needed, rebuilds
 * the message board held in a GUIGuildBoard on the same GameObject, shows the write button to
 * masters and admins only, and fills the notice label from the owner's guild info. The notice
 * panel's state is tracked in _noticeAniStat: AnimationPlay_Notice sets it and the slide button
 * reads it to toggle between show and hide. The notice opens with the auto-hide clip only when a
 * day has passed since the time stored in PlayerPrefs by the previous Initialize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIGuildChat : MonoBehaviour 
{
	/// <summary>
	/// The clip the notice panel last played; the slide button treats SHOW, SHOW_IDLE and
	/// SHOW_AUTO_HIDE as open and every other value as closed.
	/// </summary>
	enum NOTICE_ANI_STAT
	{
		NONE,
		SHOW,
		HIDE,
		SHOW_IDLE,
		HIDE_IDLE,
		SHOW_AUTO_HIDE,
	}
	
	//////////////////////////////////////////////////////////////////////////
	// Members
	
	
	GameObject 		_goNotice;
	UILabel 		_lbNotice;
	GameObject 		_goBtnWrite;
	GUIguild 		_guiGuild;
	GUIGuildBoard 	_guiGuildBoard;
	
	bool 			_initialized = false;
	
	NOTICE_ANI_STAT	_noticeAniStat;
	
	//////////////////////////////////////////////////////////////////////////
	// implements
	
	void InitComponent()
	{
		_goNotice 		= util.Find(gameObject, "notice");
		_lbNotice 		= util.GetComponent<UILabel>(_goNotice, "lb_notice");
		_goBtnWrite		= util.Find(_goNotice, "btn_write");
		
		// The board is added as a component, so it shares this GameObject and gets the same
		// OnDisable; the _initialized guard keeps it from being added twice.
		_guiGuildBoard 	= gameObject.AddComponent<GUIGuildBoard>();

		UIEventListener.Get(_goBtnWrite).onClick = OnButton_btn_notice_write;
		UIEventListener.Get(util.Find(gameObject, "notice/btn_slide")).onClick = OnButton_btn_notice_slide;
	}
	
	//////////////////////////////////////////////////////////////////////////
	// public

	public void Initialize( GUIguild guiGuild )
	{
		_guiGuild = guiGuild;
		if ( !_initialized ) 
		{
			InitComponent();
			_initialized = true;
		}

		if ( !NetworkManager.Instance.IsGuildChatServerConnected() )
		{
			// A connection is requested only when none exists, and Initialize goes on without
			// waiting for it.
			ChatManager.Instance.ConnectGuildServer();
		}

		Initialize_GuildBoard();

		GuildUserInfo ownerInfo = GuildManager.instance.GetOwnerInfo();
		if ( ownerInfo != null )
		{
			bool isMaster = ownerInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_MASTER;
			bool isAdmin = ownerInfo.grade == Define.GUILD_USER_GRADE.GUILD_USER_ADMIN;
			
			// Only the master and admin grades may write the notice; with no owner info the button
			// is hidden.
			_goBtnWrite.SetActive(isMaster || isAdmin);
		}
		else
		{
			_goBtnWrite.SetActive(false);
		}
		
		GuildInfo guildInfo = GuildManager.instance._ownerGuildInfo;
		if ( guildInfo != null )
		{
			_lbNotice.text = guildInfo.notice;
		}

		// The previous open time is read before the current UTC time overwrites it, so IsDayPassed
		// compares against the last visit; swapping these two calls would compare against the time
		// just written.
		int noticeOpenTime = PlayerPrefs.GetInt(PlayerPrefsKey.GUILD_NOTICE_OPEN_TIME);
		PlayerPrefs.SetInt(PlayerPrefsKey.GUILD_NOTICE_OPEN_TIME, (int)TimeManager.GetCurrntUTCTime());
		bool isDayPassed = TimeManager.IsDayPassed(noticeOpenTime);
		if ( isDayPassed )
		{
			// The first open after a day has passed plays the auto-hide clip; otherwise the notice
			// starts in its hidden idle pose.
			AnimationPlay_Notice(NOTICE_ANI_STAT.SHOW_AUTO_HIDE);
		}
		else
		{
			AnimationPlay_Notice(NOTICE_ANI_STAT.HIDE_IDLE);
		}
	}
	
	public void Initialize_GuildBoard()
	{
		_guiGuildBoard.Initialize(_guiGuild);
	}
	
	private void RefreshNotice()
	{
		// Reloads the owner's guild info and updates the label only in the reply; the callback
		// returns early if this component was destroyed in the meantime, because Unity's
		// overloaded == makes a destroyed object equal null.
		GuildManager.instance.SendOwnerGuildInfo(() => 
		{
			// not null check
			if(this == null || this.gameObject == null) return;
			GuildInfo guildInfo = GuildManager.instance._ownerGuildInfo;
			if ( guildInfo != null )
			{
				_lbNotice.text = guildInfo.notice;
			}
		}, true);
	}
	
	private void AnimationPlay_Notice(NOTICE_ANI_STAT aniStat)
	{
		// With no Animation component this returns at once and _noticeAniStat keeps its old value.
		Animation ani = _goNotice.GetComponent<Animation>();
		if ( ani == null )
		{
			return;
		}
		ani.Stop();

		switch ( aniStat )
		{
		case NOTICE_ANI_STAT.SHOW:
			ani.Play("guild_notice_show");
			break;
		case NOTICE_ANI_STAT.HIDE:
			ani.Play("guild_notice_hide");
			break;
		case NOTICE_ANI_STAT.SHOW_IDLE:
			ani.Play("guild_notice_show_idle");
			break;
		case NOTICE_ANI_STAT.HIDE_IDLE:
			ani.Play("guild_notice_hide_idle");
			break;
		case NOTICE_ANI_STAT.SHOW_AUTO_HIDE:
			ani.Play("guild_notice_auto_hide");
			break;
		}
		
		// The requested state is stored right away; after SHOW_AUTO_HIDE it stays SHOW_AUTO_HIDE
		// even once the clip has hidden the panel, so the next slide press plays HIDE.
		_noticeAniStat = aniStat;
	}
	
	IEnumerator CoPlay(NOTICE_ANI_STAT aniStat)
	{
		Animation ani = _goNotice.GetComponent<Animation>();
		if ( ani == null )
		{
			yield break;
		}
		ani.Stop();

		_noticeAniStat = aniStat;
		
		switch ( aniStat )
		{
		case NOTICE_ANI_STAT.SHOW:
			ani.Play("guild_notice_show");
			break;
		case NOTICE_ANI_STAT.HIDE:
			ani.Play("guild_notice_hide");
			break;
		case NOTICE_ANI_STAT.SHOW_IDLE:
			ani.Play("guild_notice_show_idle");
			break;
		case NOTICE_ANI_STAT.HIDE_IDLE:
			ani.Play("guild_notice_hide_idle");
			break;
		case NOTICE_ANI_STAT.SHOW_AUTO_HIDE:
			ani.Play("guild_notice_auto_hide");
			while ( ani.IsPlaying("guild_notice_auto_hide") )
			{
				yield return null;
			}
			_noticeAniStat = NOTICE_ANI_STAT.HIDE;
			break;
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// event handler
	
	void OnButton_btn_notice_write( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo() { popupType=PopupManager.POPUPTYPE.GUILD_WRITE });
		
		Guild_Write_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GUILD_WRITE) as Guild_Write_Popup;
		if ( popup != null ) 
		{
			// Notice mode hands RefreshNotice to the popup as its callback so the label can be
			// reloaded from the server.
			popup.Initialize(Guild_Write_Popup.TYPE.NOTICE, RefreshNotice);
		}
	}
	
	void OnButton_btn_notice_slide( GameObject go )
	{
		// Toggle: any open state slides the notice closed, and NONE, HIDE or HIDE_IDLE slides it
		// open.
		if ( _noticeAniStat == NOTICE_ANI_STAT.SHOW 
		    || _noticeAniStat == NOTICE_ANI_STAT.SHOW_IDLE
		    || _noticeAniStat == NOTICE_ANI_STAT.SHOW_AUTO_HIDE )
		{
			AnimationPlay_Notice(NOTICE_ANI_STAT.HIDE);
		}
		else
		{
			AnimationPlay_Notice(NOTICE_ANI_STAT.SHOW);
		}
	}

	public void RefreshGuildChat()
	{
		 // Rebuilds the board list without hiding the scroll view first, unlike the Initialize
		 // path.
		 _guiGuildBoard.SetGridChild();
	}
}
