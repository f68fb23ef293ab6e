// The project's data tables, social part (the project's own DataManager, missing from the sources, written from
// the share reward button and the Facebook achievement row, the callers): the reward of sharing on an SNS, and
// the display info (image, title, description) of a Facebook achievement; what creating a guild costs (the guild
// creation popup) and the guild ranking's rewards (GuildManager's rank ranges, the guild ranking popups).
using System.Collections.Generic;

public partial class DataManager
{
	/// <summary>The display info of the Facebook achievements by their seq.</summary>
	public Dictionary<int, FACEBOOK_ACHIEVEMENT_DISPLAY_INFO> _mapFacebookAchievementDisplayInfo = new Dictionary<int, FACEBOOK_ACHIEVEMENT_DISPLAY_INFO>();

	/// <summary>The reward of sharing on that SNS (the rows of globaldata__snsreward in SNS_REWARD_TYPE order);
	/// null when there is none.</summary>
	public SNS_REWARD_INFO GetSnsRewardInfo(SNS_REWARD_TYPE snsType)
	{
		int index = (int)snsType;
		if (index < 0 || index >= _snsRewardInfoList.Count)
			return null;
		return _snsRewardInfoList[index];
	}

	/// <summary>What a guild costs to create (its one row), and the rewards of the guilds' weekly ranking by grade.</summary>
	private void LoadGuildData()
	{
		foreach (var record in new Aether.Csv.Table("Data/guild__guild_create").GetRecords())
		{
			_guildCreateInfo.limituserlevel = record.GetField("limituserlevel").Get<int>();
			_guildCreateInfo.usercountMax = record.GetField("usercountMax").Get<int>();
			_guildCreateInfo.itemType = record.GetField("itemType").Get<int>();
			_guildCreateInfo.iteminfo_value = record.GetField("iteminfo_value").Get<long>();
		}
		_rankRewardGuildInfoList.Clear();
		foreach (var record in new Aether.Csv.Table("Data/rank__rankreward_guild").GetRecords())
		{
			RANK_REWARD_GUILD_INFO info = new RANK_REWARD_GUILD_INFO();
			info.id = record.GetField("No").Get<int>();
			info.rank_min = record.GetField("Rank_min").Get<int>();
			info.rank_max = record.GetField("Rank_max").Get<int>();
			info.rank_fix = record.GetField("Rank_fix").Get<int>();
			info.rewardItemInfo[0].reward_ItemType = record.GetField("reward_itemType1").Get<int>();
			info.rewardItemInfo[0].reward_iteminfoID = record.GetField("reward_iteminfo1").Get<int>();
			info.rewardItemInfo[0].reward_iteminfo_value = record.GetField("reward_iteminfo_value1").Get<long>();
			info.rankStringIndex = record.GetField("RankStringIndex").Get<string>();
			info.displayResource = record.GetField("DisplayResource").Get<string>();
			info.grade = record.GetField("grade").Get<int>();
			_rankRewardGuildInfoList.Add(info);
		}
	}

	/// <summary>The display info of the Facebook achievement of that seq; null when it has none.</summary>
	public FACEBOOK_ACHIEVEMENT_DISPLAY_INFO GetFacebookAchievementDisplayInfo(int seq)
	{
		FACEBOOK_ACHIEVEMENT_DISPLAY_INFO info;
		return _mapFacebookAchievementDisplayInfo.TryGetValue(seq, out info) ? info : null;
	}
}
