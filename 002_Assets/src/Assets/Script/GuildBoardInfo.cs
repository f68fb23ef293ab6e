using SimpleJSON;

/// <summary>
/// A message on the guild board (the guild server's board list, or one the guild chat server pushes as
/// JSON): who wrote it, what and when.
/// </summary>
public class GuildBoardInfo
{
	public long seq;

	/// <summary>The writer's account.</summary>
	public long userKey;

	public string comment = string.Empty;

	/// <summary>UTC seconds of the writing.</summary>
	public long dateTime;

	/// <summary>Reads a message of the guild chat server: {"seq", "account_seq", "comment", "date_time"}.</summary>
	public void ParseJson(JSONNode node)
	{
		if (node == null)
			return;
		seq = node["seq"].AsLong;
		userKey = node["account_seq"].AsLong;
		comment = node["comment"].Value;
		dateTime = node["date_time"].AsLong;
	}
}
