using SimpleJSON;

/// <summary>
/// The owner's place in a week's accrued joy ranking: his rank (0 when he is not ranked), the joy he gathered
/// in the week and how many players are ranked.
/// </summary>
public class WeekMyAccrueJoyRankInfo
{
	public int rank;
	public long accrue_joy;
	public long total_ranker_count;

	/// <summary>Reads the friend server's {"rank", "accrue_joy", "total_ranker_count"}.</summary>
	public static WeekMyAccrueJoyRankInfo FromJson(JSONNode node)
	{
		WeekMyAccrueJoyRankInfo info = new WeekMyAccrueJoyRankInfo();
		if (node == null)
			return info;
		info.rank = node["rank"].AsInt;
		info.accrue_joy = node["accrue_joy"].AsLong;
		info.total_ranker_count = node["total_ranker_count"].AsLong;
		return info;
	}
}
