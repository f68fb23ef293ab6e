/*
 * Shows a read-only summary of a guild passed in by the caller: flag, name, master, member count,
 * introduction, weekly rank and rank icon. Each call to Initialize binds the UI again and then
 * fills it from the given GuildInfo.
 */
using UnityEngine;
using GamePacket;

public class Guild_Info_Simple_Popup : POPUP_Base
{
	private UITexture	_texGuildFlag;
	private UILabel		_lblGuildName;
	private UILabel		_lblGuildMasterNick;
	private UILabel		_lblGuildMemberCount;
	private UILabel		_lblGuildAbout;
	private UITexture	_texGuildRankGradeIco;
	private UILabel		_lblGuildRank;
	private UILabel		_lblGuildRankPoint;

	protected override void Awake()
	{
		_BindComponent = false; // custom bind.
		base.Awake();
	}

	private void InitComponent()
	{
		_texGuildFlag = util.GetComponent<UITexture>(gameObject, "guild_title/national_flag/flag");
		_lblGuildName = util.GetComponent<UILabel>(gameObject, "guild_title/Label");
		_lblGuildName.UseArial = true;
		_lblGuildMasterNick = util.GetComponent<UILabel>(gameObject, "guild_master/master/name");
		_lblGuildMasterNick.UseArial = true;
		_lblGuildMemberCount = util.GetComponent<UILabel>(gameObject, "guild_master/member/name");
		_lblGuildAbout = util.GetComponent<UILabel>(gameObject, "guild_info/Label");
		_lblGuildAbout.UseArial = true;
		_texGuildRankGradeIco = util.GetComponent<UITexture>(gameObject, "rank/medal/Texture");
		_lblGuildRank = util.GetComponent<UILabel>(gameObject, "rank/label_rank");
		_lblGuildRankPoint = util.GetComponent<UILabel>(gameObject, "rank/label_point");

		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = new UIEventListener.VoidDelegate(OnButton_btn_close);

		// Registered on every InitComponent call, so the close handler is bound by name once per
		// Initialize.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0 , null);
	}
	public void		Initialize(GuildInfo info)
	{
		InitComponent();

		util.SetNationalFlag(_texGuildFlag, info.national_Flag);
		_lblGuildName.text = info.guildname;
		_lblGuildMasterNick.text = info.nickname;
		// The count uses NGUI color markup: the current count in yellow and the maximum in a pale
		// color.
		_lblGuildMemberCount.text = string.Format("[ffde47]{0}[-] [f3edcb]/ {1}[-]", info.user_count_cur, info.user_count_max);
		_lblGuildAbout.text = info.about;

		// Rank and points are shown only if the guild joined this week's ranking, and dashes are
		// shown otherwise. The rank icon is set in both cases.
		if( info.IsJoinThisWeekRank() )
		{
			string strRank = StringManager.GetOrdinalNumber(info.rank);
			_lblGuildRank.text = StringManager.Instance().GetSpecialString("r_RankStringIndex3", strRank);
			_lblGuildRankPoint.text = StringManager.Instance().GetStringFromMoney(info.week_rankpoint, true);
		}
		else
		{
			_lblGuildRank.text = "-";
			_lblGuildRankPoint.text = "-";
		}

		util.SetGuildRankIco(_texGuildRankGradeIco, info.GetRankGrade());
	}
	private void	OnButton_btn_close(GameObject goBtn)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
