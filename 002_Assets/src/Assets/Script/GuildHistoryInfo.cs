using SimpleJSON;

/// <summary>
/// A piece of guild news (someone joined, left, was promoted, won ...): the guild server's history list, or
/// one the guild chat server pushes as JSON.
/// </summary>
public class GuildHistoryInfo
{
	public long seq;
	public Define.GUILD_HISTORY_TYPE type;

	/// <summary>The account the news is about.</summary>
	public long userKey;

	/// <summary>His nickname at the time.</summary>
	public string nickname = string.Empty;

	/// <summary>The detail of the news (the new grade, the number of wins, the card ...), as the server sends it.</summary>
	public string value = string.Empty;

	/// <summary>UTC seconds of the news.</summary>
	public long dateTime;

	/// <summary>Reads a news item of the guild chat server: {"seq", "type", "account_seq", "nickname", "value", "date_time"}.</summary>
	public void ParseJson(JSONNode node)
	{
		if (node == null)
			return;
		seq = node["seq"].AsLong;
		type = (Define.GUILD_HISTORY_TYPE)node["type"].AsInt;
		userKey = node["account_seq"].AsLong;
		nickname = node["nickname"].Value;
		value = node["value"].Value;
		dateTime = node["date_time"].AsLong;
	}

	/// <summary>The text of the news: the string of its type (key = the type's name) with the nickname and the detail.</summary>
	public string GetMessage()
	{
		return StringManager.Instance().GetString(type.ToString(), nickname, value);
	}
}
