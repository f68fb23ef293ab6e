/*
 * Fills the guild summary panel from GuildManager's cached data: flag, name, online-versus-total
 * member count, the guild match rank block and the daily stamp (attendance) button. Initialize
 * wires every button once and blanks the labels, then SendGuildUserInfoList redraws the info block
 * and the stamp button. The stamp area shows one of three buttons: reward, attend, or a countdown
 * driven by CoRemainTime, which calls RefreshStampBtn again when the next day starts. Button
 * handlers chain server replies, check in the reply handlers that this component still exists, and
 * then redraw the affected part.
 */
using UnityEngine;
using System.Collections;
using System.Text;

using ObveVik;

public class GUIGuildInfo : MonoBehaviour 
{
	//////////////////////////////////////////////////////////////////////////
	// Members

	GUIguild 			_guiGuild;

	UITexture 			_txGuildFlag;
	UILabel				_lbGuildName;
	UILabel				_lbGuildMemberCount;

	GameObject			_goRank;
	GameObject			_goRankJoin;
	UITexture			_txRankJoin;
	UILabel				_lbRankJoin;
	UILabel				_lbRankJoinPoint;
	GameObject			_goRankNoJoin;
	UILabel				_lbRankNoJoin;

	/// <summary>
	/// Countdown label under the time button; the attendance toast reuses its current text.
	/// </summary>
	UILabel				_lbStampRewardRemainTime;
	UILabel				_lbStampRewardBaloon;				

	GameObject			_goBtnInfo;
	GameObject			_goBtnRanking;
	GameObject			_goBtnStampRemainTime;
	GameObject			_goBtnStampAttend;
	GameObject			_goBtnStampReward;

	bool				_initialized = false;

	//////////////////////////////////////////////////////////////////////////
	// implements

	void InitComponent()
	{
		_lbGuildName 			= util.GetComponent<UILabel>	(gameObject, "lb_guildName");
		_lbGuildName.UseArial = true;
		_lbGuildMemberCount 	= util.GetComponent<UILabel>	(gameObject, "lb_member");
		_txGuildFlag 			= util.GetComponent<UITexture>	(gameObject, "tx_national_flag");

		_goRank					= util.Find(gameObject, "rank");
		_goRankJoin				= util.Find(_goRank, "join");
		_txRankJoin				= util.GetComponent<UITexture>	(_goRankJoin, "tx_ico_rank");
		_lbRankJoin				= util.GetComponent<UILabel>	(_goRankJoin, "lb_rank");
		_lbRankJoinPoint		= util.GetComponent<UILabel>	(_goRankJoin, "lb_point");
		_goRankNoJoin			= util.Find(_goRank, "no_join");
		_lbRankNoJoin			= util.GetComponent<UILabel>	(_goRankNoJoin, "lb_rank");

		_goBtnInfo 				= util.Find(gameObject, "btn_info");
		_goBtnRanking 			= util.Find(gameObject, "btn_ranking");

		_goBtnStampAttend		= util.Find(gameObject, "btn_attend");
		_goBtnStampRemainTime	= util.Find(gameObject, "btn_time");
		_lbStampRewardRemainTime= util.GetComponent<UILabel>(_goBtnStampRemainTime, "label");
		_goBtnStampReward		= util.Find(gameObject, "btn_reward");
		_lbStampRewardBaloon	= util.GetComponent<UILabel>(_goBtnStampReward, "tip/Label");		

		UIEventListener.Get(_txGuildFlag.gameObject).onClick = OnButton_btn_national_flag;
		UIEventListener.Get(_goBtnStampAttend).onClick 		= OnButton_btn_stamp_attned;
		UIEventListener.Get(_goBtnStampRemainTime).onClick 	= OnButton_btn_stamp_remaintime;
		UIEventListener.Get(_goBtnStampReward).onClick 		= OnButton_btn_stamp_reward;
		// All three stamp buttons route their child btn_info to the same info popup.
		UIEventListener.Get(util.Find(_goBtnStampAttend, "btn_info")).onClick 		= OnButton_btn_stamp_info;
		UIEventListener.Get(util.Find(_goBtnStampRemainTime, "btn_info")).onClick 	= OnButton_btn_stamp_info;
		UIEventListener.Get(util.Find(_goBtnStampReward, "btn_info")).onClick 		= OnButton_btn_stamp_info;
		UIEventListener.Get(_goBtnInfo).onClick 			= OnButton_btn_info;
		UIEventListener.Get(_goBtnRanking).onClick 			= OnButton_btn_rank;
	}
	
	//////////////////////////////////////////////////////////////////////////
	// public
	
	public void Initialize(GUIguild guiGuild)
	{
		_guiGuild = guiGuild;
		if ( !_initialized )
		{
			InitComponent();
			_initialized = true;
		}

		// Attend is shown as a default here, but RefreshStampBtn, reached through
		// SendGuildUserInfoList at the end of this call, resets all three and picks the real one.
		_goBtnStampAttend.SetActive(true);
		_goBtnStampRemainTime.SetActive(false);
		_goBtnStampReward.SetActive(false);

		// Blanking first means stale values from an earlier open do not remain visible when there
		// is no owner guild info.
		SetEmpty();
		SendGuildUserInfoList();
	}

	/// <summary>
	/// Redraws the info block and then the stamp button from cached GuildManager state; the only
	/// request it can send is the rank reward claim inside SendOwnerGuildInfo.
	/// </summary>
	public void SendGuildUserInfoList()
	{
		SendOwnerGuildInfo();
		RefreshStampBtn();
	}
	
	/// <summary>
	/// With no cached owner guild info the panel is blanked and the owner's _bGuildInfoReady flag
	/// is left unchanged.
	/// </summary>
	public void SendOwnerGuildInfo()
	{
		GuildInfo info = GuildManager.instance._ownerGuildInfo;
		if ( info == null )
		{
			SetEmpty();
			return;
		}

		RefreshGuildMatch(info);

		SendGuidRankReward();

		util.SetNationalFlag(_txGuildFlag, info.national_Flag);
		
		_lbGuildName.text = info.guildname;

		// Counts members whose last login is later than their last logout; for example 3 such
		// members in a guild of 20 pass 3 and user_count_cur 20 to the Guild_ab_009 format.
		int login_time = 0;
		for ( int i = 0; i < GuildManager.instance._lstGuildUserInfo.Count; ++i )
		{
			GuildUserInfo user = GuildManager.instance._lstGuildUserInfo[i];
			login_time += (user.login_time > user.logout_time ? 1 : 0);
		}
		_lbGuildMemberCount.text = StringManager.Instance().GetSpecialString("Guild_ab_009", login_time, info.user_count_cur);
		
		// Tells the owner that the info part has been filled.
		_guiGuild._bGuildInfoReady = true;
	}
	
	public void ShowUserDetailInfo( long seq )
	{
	}

	/// <summary>
	/// Picks one of four displays: not open (coming soon), match running but not entered, no match
	/// and not entered (recommendation), or entered at any time, which shows rank and weekly
	/// points.
	/// </summary>
	private void RefreshGuildMatch( GuildInfo info )
	{
		bool isEventOpen = GuildManager.instance.IsGuildMatchOpen();
		if ( !isEventOpen )
		{
			_goRankJoin.SetActive(false);
			_goRankNoJoin.SetActive(true);
			_lbRankNoJoin.text = StringManager.Instance().GetString("Guild_coming_soon");
			return;
		}
		
		bool isInGuildMatch = GuildManager.instance.IsGuildMatchTime();
		bool isEntered = GuildManager.instance.IsGuildMatchJoin();

		if ( !isEntered && isInGuildMatch )
		{
			_goRankJoin.SetActive(false);
			_goRankNoJoin.SetActive(true);
			_lbRankNoJoin.text = StringManager.Instance().GetString("Guild_match_Context_Alam_1");
			return;
		}

		// 길드전 시간도 아니고 참여한게 아닐 때
		if ( !isEntered && !isInGuildMatch )
		{
			_goRankJoin.SetActive(false);
			_goRankNoJoin.SetActive(true);
			_lbRankNoJoin.text = StringManager.Instance().GetString("Guild_match_recommend");
			return;
		}
		
		_goRankJoin.SetActive(true);
		_goRankNoJoin.SetActive(false);
		string rankStr = StringManager.GetOrdinalNumber(info.rank);
		// A NONE grade is shown as dashes for both rank and points, while the icon is still set
		// from that grade.
		Define.GUILD_RANK_GRADE grade = info.GetRankGrade();
		_lbRankJoin.text = (grade == Define.GUILD_RANK_GRADE.NONE
			                ? "-"
			                : StringManager.Instance().GetSpecialString("r_RankStringIndex3", rankStr));
		_lbRankJoinPoint.text = (grade == Define.GUILD_RANK_GRADE.NONE
			                     ? "-" 
			                     : StringManager.Instance().GetStringFromMoney(info.week_rankpoint, true));
		util.SetGuildRankIco(_txRankJoin, grade);
	}

	public void OnFinishGetUserDetailInfo( P_GC_USER_DETAIL_INFO p )
	{
	}
	
	//////////////////////////////////////////////////////////////////////////
	// privates
	
	void SetEmpty()
	{
		// Clears texts and textures only; button visibility is left to RefreshStampBtn.
		_txGuildFlag.mainTexture = null;
		_txRankJoin.mainTexture = null;
		_lbGuildName.text = string.Empty;
		_lbGuildMemberCount.text = string.Empty;
		_lbRankJoin.text = string.Empty;
		_lbRankJoinPoint.text = string.Empty;
		_lbRankNoJoin.text = string.Empty;
	}

	/// <summary>
	/// Finds the highest tier reached by scanning _guildStampInfoList from the end and taking the
	/// first entry whose memberCount is at most the stamp count, which relies on ascending
	/// memberCount order; for example tiers 5, 10 and 20 with a count of 12 select 10. If no tier
	/// matches, the label keeps its previous text.
	/// </summary>
	void SetStampBollon()
	{
		GuildStampInfo guildStampInfo = GuildManager.instance._guildStampInfo;
		if ( guildStampInfo == null)
		{
			_lbStampRewardBaloon.text = string.Empty;
			return;
		}
		
		GUILD_STAMP_INFO guildStampData = null;
		for ( int i = DataManager.instance._guildStampInfoList.Count - 1; i >= 0; --i )
		{
			GUILD_STAMP_INFO info = DataManager.instance._guildStampInfoList[i];
			if ( guildStampInfo.count >= info.memberCount )
			{
				guildStampData = info;
				break;
			}
		}
		
		if ( guildStampData == null)
		{
			return;
		}
		
		REWARD_ITEM_INFO reward = guildStampData.rewardItemInfo;
		string rewardStr = StringManager.Instance().GetItemCountString((Define.ITEM_TYPE)reward.reward_ItemType
		                                                               , reward.reward_iteminfo_value
		                                                               , reward.reward_iteminfoID);
		_lbStampRewardBaloon.text = StringManager.Instance().GetSpecialString("GUILD_STAMP_REWARD_DESC3", guildStampInfo.count, rewardStr);
	}
	
	/// <summary>
	/// Priority order: the reward button if a reward can be claimed, else attend if attending is
	/// possible, else the countdown.
	/// </summary>
	public void RefreshStampBtn()
	{
		_goBtnStampAttend.SetActive(false);
		_goBtnStampRemainTime.SetActive(false);
		_goBtnStampReward.SetActive(false);
		
		if ( GuildManager.instance.IsPossibleGuildAttenReward() )
		{
			_goBtnStampReward.SetActive(true);
			SetStampBollon();
			
			// If stamp info is not loaded yet it is requested, and the balloon is filled when a
			// successful reply arrives.
			if ( GuildManager.instance._guildStampInfo == null )
			{
				GuildManager.instance.SendGuildStampInfo( success => 
				{
					// not null check
					if(this == null || this.gameObject == null) return;
					if ( !success )
					{
						return;
					}
					
					SetStampBollon();
				});
			}
			
			return;
		}
		
		if ( GuildManager.instance.IsPossibleGuildAttend() )
		{
			_goBtnStampAttend.SetActive(true);
			return;
		}
		
		_goBtnStampRemainTime.SetActive(true);
		// Stopping by name before restarting leaves a single countdown running; the string form of
		// StopCoroutine only stops coroutines that were started by name.
		StopCoroutine("CoRemainTime");
		StartCoroutine("CoRemainTime");
	}
	
	IEnumerator CoRemainTime()
	{
		// The target is TimeManager's start of the current day plus 86400 seconds; for example,
		// 3600 seconds before it the label shows that remainder through TimeToStrHMS, updated
		// about once a second.
		long tomorrowTime = TimeManager.NowDayTime() + 86400L;
		long remainedTime = 0;
		while ( true )
		{
			remainedTime = tomorrowTime - TimeManager.GetCurrntUTCTime();
			if ( remainedTime <= 0 )
			{
				// Once the boundary passes, the button state is worked out again, which may show
				// attend or the reward instead of the countdown.
				RefreshStampBtn();
				yield break;
			}
			
			_lbStampRewardRemainTime.text = StringManager.Instance().TimeToStrHMS(remainedTime);
			
			yield return new WaitForSeconds(1);
		}
		
	}
	
	/// <summary>
	/// Claims the weekly rank reward each time the info is drawn, but only when GuildManager allows
	/// it and the guild has a non-empty week_rankname.
	/// </summary>
	void SendGuidRankReward()
	{
		if ( !GuildManager.instance.IsPossibleGuildReward() )
		{
			return;
		}
		
		if ( GuildManager.instance._ownerGuildInfo == null )
		{
			return;
		}
		
		string rankname = GuildManager.instance._ownerGuildInfo.week_rankname;
		if ( string.IsNullOrEmpty(rankname) )
		{
			return;
		}
		
		NetworkProcess.Instance().Send_CG_USE_GUILD_RANK_REWARD(rankname);
	}
	
	//////////////////////////////////////////////////////////////////////////
	// event handler
	
	void OnButton_btn_stamp_attned( GameObject go )
	{
		// Chain: stamp, then reload the member list, then refresh members and the button. The
		// toast reads the countdown label after RefreshStampBtn, whose StartCoroutine runs up to
		// the first yield at once, so the label already holds the new remaining time.
		GuildManager.instance.SendGuildStamp(success => 
		                                     {
			// not null check
			if(this == null || this.gameObject == null) return;
			if ( !success )
			{
				return;
			}
			
			GuildManager.instance.SendGuildUserInfoList( s => 
			                                             {
				// not null check
				if(this == null || this.gameObject == null) return;
				if ( !s )
				{
					return;
				}
				
				GuildManager.instance.RefreshGuildMember();
				RefreshStampBtn();
				string GUILD_STAMP_COMPLETE = StringManager.Instance().GetSpecialString("GUILD_STAMP_COMPLETE", _lbStampRewardRemainTime.text);
				PopupManager.ShowToast(GUILD_STAMP_COMPLETE);
			}, true);
		});
	}
	
	void OnButton_btn_stamp_remaintime( GameObject go )
	{
		PopupManager.ShowToastID("GUILD_STAMP_REWARD_IMPOSSIBLE");
	}
	
	void OnButton_btn_stamp_reward( GameObject go )
	{
		GuildManager.instance.SendGuildStampReward(success => 
		                                           {
			// not null check
			if(this == null || this.gameObject == null) return;
			if ( !success )
			{
				return;
			}
			
			PopupManager.ShowToastID("GUILD_STAMP_REWARD_SUCCESS");
			
			// Owner info is reloaded without a callback, in parallel with the member list request
			// below.
			GuildManager.instance.SendOwnerInfo(null);
			GuildManager.instance.SendGuildUserInfoList( rs => 
			                                             {
				// not null check
				if(this == null || this.gameObject == null) return;
				if ( !rs )
				{
					return;
				}
				
				GuildManager.instance.RefreshGuildMember();
				RefreshStampBtn();
				
			}, true);
			
			// RefreshStampBtn runs at once after the reward and again once the member list reply
			// succeeds.
			RefreshStampBtn();
		});
	}
	
	void OnButton_btn_stamp_info( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo() { popupType=PopupManager.POPUPTYPE.GUILD_STAMP_REWARD });
	}
	
	void OnButton_btn_national_flag( GameObject go )
	{
		// Plain members cannot change the flag, so the click is ignored.
		if ( GuildManager.instance.GetOwnerGrade() == Define.GUILD_USER_GRADE.GUILD_USER_USER)
		{
			// 권한이 없습니다.
			return;
		}
		
		GameGlobal.IsGuildFlag = true;
		PopupManager.ShowPopupEx(new PopupInfo() { 
			popupType=PopupManager.POPUPTYPE.NATIONAL_FLAG_SETTING,
			arg = new National_Flag_Setting_Popup.ARG
			{
				type = National_Flag_Setting_Popup.TYPE.GUILD,
				cbSelectNationalFlag = OnSelectNationalFlag
			}
		});
	}
	
	/// <summary>
	/// After a successful flag change the owner guild info is reloaded and then redrawn through
	/// SendOwnerGuildInfo.
	/// </summary>
	void OnSelectNationalFlag( int flagID )
	{
		// not null check
		if(this == null || this.gameObject == null) return;
		GuildManager.instance.SendGuildChangeFlag( s => 
		{
			if ( !s )
			{
				return;
			}
			
			GuildManager.instance.SendOwnerGuildInfo(() => 
			{
				// not null check
				if(this == null || this.gameObject == null) return;
				SendOwnerGuildInfo();
			}, true);
		}, flagID );
	}

	void OnButton_btn_info( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.GUILD_INFO });
	}
	
	void OnButton_btn_rank( GameObject go )
	{
		// While the match event is closed a coming-soon message is shown instead of the ranking
		// popup.
		bool isEventOpen = GuildManager.instance.IsGuildMatchOpen();
		if ( !isEventOpen )
		{
			PopupManager.ShowPopupEx(new PopupInfo(){ popupType=PopupManager.POPUPTYPE.OK_TITLE
				                                   , taskName=StringManager.Instance().GetString("Guild_coming_soon_title")
				                                   , message=StringManager.Instance().GetString("Guild_coming_soon_contents")});
			return;
		}
		
		PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.GUILD_RANKING });
	}
}
