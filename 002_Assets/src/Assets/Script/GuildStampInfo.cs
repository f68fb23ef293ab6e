using SimpleJSON;

/// <summary>
/// The attendance (stamp) of a guild on one day: the day (UTC seconds of its start) and how many members
/// attended; the attendance reward grows with the count of the day before.
/// </summary>
public class GuildStampInfo
{
	public long standard_stamp_time;
	public int count;

	/// <summary>Reads the guild server's {"standard_stamp_time", "count"}.</summary>
	public static GuildStampInfo FromJson(JSONNode node)
	{
		GuildStampInfo info = new GuildStampInfo();
		info.standard_stamp_time = node["standard_stamp_time"].AsLong;
		info.count = node["count"].AsInt;
		return info;
	}
}
