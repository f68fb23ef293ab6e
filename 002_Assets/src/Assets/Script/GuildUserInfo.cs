/// <summary>
/// A member of a guild (or a player found to invite) as the guild server describes him: who he is, his grade
/// in the guild, his connection, attendance and weekly ranking points.
/// </summary>
public class GuildUserInfo
{
	/// <summary>The membership's number (the order of joining).</summary>
	public long seq;

	public long account_seq;
	public long guild_seq;
	public string nickname = string.Empty;
	public long exp;
	public int national_Flag;

	public Define.GUILD_USER_GRADE grade = Define.GUILD_USER_GRADE.GUILD_USER_USER;

	// profile picture
	public int iteminfo_char_ID;
	public string picture_url = string.Empty;
	public bool picture_reject_flag;
	public Define.SNSTYPE sns_type = Define.SNSTYPE.SNS_BEGIN;
	public string sns_uid = string.Empty;

	// connection (UTC seconds)
	public long login_time;
	public long logout_time;

	/// <summary>UTC seconds of his last guild attendance.</summary>
	public long stamp_time;

	// weekly ranking
	public int rank;
	public long rank_point;
	public long week_rankpoint;
	public string week_rankname = string.Empty;

	/// <summary>The ranking whose reward he took last; null when none.</summary>
	public string reward_rankname;

	/// <summary>Takes the player's data from a user search answer.</summary>
	public void ParseUserInfo(UserInfo user)
	{
		account_seq = user.userkey;
		guild_seq = user.guildseq;
		nickname = user.nickname;
		exp = user.exp;
		national_Flag = user.nationalFlag;
		iteminfo_char_ID = user.iteminfo_char_ID;
		picture_url = user.picture_url;
		picture_reject_flag = user.picture_reject_flag;
		sns_type = user.sns_type;
		sns_uid = user.sns_uid;
		login_time = user.lastConnectTime;
		logout_time = user.logout_time;
	}

	/// <summary>He takes part in this week's ranking: his ranking name is the season's current one.</summary>
	public bool IsJoinThisWeekRank()
	{
		GuildSeasonInfo season = GuildManager.instance._guildSeasonInfo;
		if (season == null || string.IsNullOrEmpty(week_rankname))
			return false;
		return week_rankname == season._curRankName;
	}
}
