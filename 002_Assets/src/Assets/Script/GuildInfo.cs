/// <summary>
/// A guild as the guild server describes it: name, master, flag, members, texts, whether anyone may join,
/// and its place in this week's guild ranking.
/// </summary>
public class GuildInfo
{
	public long guild_seq;
	public string guildname = string.Empty;

	/// <summary>The master's nickname.</summary>
	public string nickname = string.Empty;

	public int national_Flag;

	/// <summary>The country code of the guild.</summary>
	public int mcc;

	public int user_count_cur;
	public int user_count_max;

	/// <summary>The one-line introduction.</summary>
	public string about = string.Empty;
	public string notice = string.Empty;

	/// <summary>Anyone may join without an invitation.</summary>
	public bool join_flag;

	// weekly ranking
	public int rank;
	public long week_rankpoint;
	public string week_rankname = string.Empty;

	/// <summary>The guild event (invitation) that shows this guild to the owner; 0 when none.</summary>
	public long inviteeventSeq;

	public GuildInfo ShallowCopy()
	{
		return (GuildInfo)MemberwiseClone();
	}

	/// <summary>The guild takes part in this week's ranking: its ranking name is the season's current one.</summary>
	public bool IsJoinThisWeekRank()
	{
		GuildSeasonInfo season = GuildManager.instance._guildSeasonInfo;
		if (season == null || string.IsNullOrEmpty(week_rankname))
			return false;
		return week_rankname == season._curRankName;
	}

	/// <summary>The reward grade of the guild's rank this week (NONE when it is not ranked).</summary>
	public Define.GUILD_RANK_GRADE GetRankGrade()
	{
		if (!IsJoinThisWeekRank() || rank <= 0)
			return Define.GUILD_RANK_GRADE.NONE;

		for (Define.GUILD_RANK_GRADE grade = Define.GUILD_RANK_GRADE.DIAMOND; grade < Define.GUILD_RANK_GRADE.MAX; ++grade)
		{
			int min, max;
			if (!GuildManager.instance.GetRankRange(grade, out min, out max))
				continue;
			if (min <= rank && rank <= max)
				return grade;
		}
		return Define.GUILD_RANK_GRADE.NONE;
	}
}
