/// <summary>
/// This week's guild ranking season as the guild server describes it (GuildManager._guildSeasonInfo): when the
/// matches run, when the rewards can be taken, and the name of the current ranking.
/// </summary>
public class GuildSeasonInfo
{
	/// <summary>UTC seconds: the matches of the week start.</summary>
	public long _thisWeekStartTime;

	/// <summary>UTC seconds: the matches end and the reward time starts.</summary>
	public long _thisWeekEndTime;

	/// <summary>UTC seconds: the next week's matches start.</summary>
	public long _nextWeekStartTime;

	/// <summary>The name of this week's ranking; a guild or member whose week_rankname is this one takes part in it.</summary>
	public string _curRankName = string.Empty;
}
