using SimpleJSON;

/// <summary>
/// A player's place in this week's ranking (the guild member detail shows it; GuildManager keeps one a
/// player): his rank (0 when not ranked) and his ranking points.
/// </summary>
public class WeekMyInfo
{
	public long rank;
	public long rankpoint;

	/// <summary>Reads the friend server's {"rank", "rankpoint"}.</summary>
	public static WeekMyInfo FromJson(JSONNode node)
	{
		WeekMyInfo info = new WeekMyInfo();
		if (node == null)
			return info;
		info.rank = node["rank"].AsLong;
		info.rankpoint = node["rankpoint"].AsLong;
		return info;
	}
}
