using System.Collections.Generic;

/// <summary>
/// This week's guild ranking as the guild server describes it (GuildManager._guildRankInfo): how many guilds
/// are ranked, the top guilds, and the guilds around the owner's guild.
/// </summary>
public class GuildRankInfo
{
	public int _totalRankerCount;
	public List<GuildInfo> _lstTopRank = new List<GuildInfo>();
	public List<GuildInfo> _lstMyRankAround = new List<GuildInfo>();

	public void Clear()
	{
		_totalRankerCount = 0;
		_lstTopRank.Clear();
		_lstMyRankAround.Clear();
	}
}
