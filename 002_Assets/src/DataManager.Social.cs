// The project's data tables, social part (the project's own DataManager, missing from the sources, written from
// the share reward button and the Facebook achievement row, the callers): the reward of sharing on an SNS, and
// the display info (image, title, description) of a Facebook achievement; what creating a guild costs (the guild
// creation popup).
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

	/// <summary>What a guild costs to create (its one row).</summary>
	private void LoadGuildCreateInfo()
	{
		var table = new Aether.Csv.Table("Data/guild__guild_create");
		foreach (var record in table.GetRecords())
		{
			_guildCreateInfo.limituserlevel = record.GetField("limituserlevel").Get<int>();
			_guildCreateInfo.usercountMax = record.GetField("usercountMax").Get<int>();
			_guildCreateInfo.itemType = record.GetField("itemType").Get<int>();
			_guildCreateInfo.iteminfo_value = record.GetField("iteminfo_value").Get<long>();
		}
	}

	/// <summary>The display info of the Facebook achievement of that seq; null when it has none.</summary>
	public FACEBOOK_ACHIEVEMENT_DISPLAY_INFO GetFacebookAchievementDisplayInfo(int seq)
	{
		FACEBOOK_ACHIEVEMENT_DISPLAY_INFO info;
		return _mapFacebookAchievementDisplayInfo.TryGetValue(seq, out info) ? info : null;
	}
}
