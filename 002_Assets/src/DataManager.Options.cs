using System.Collections.Generic;

/// <summary>
/// DataManager, options part: the winning streaks rewards of a day's streak and of the week's best streak, one row a
/// number of wins in their order (the try, guide and result popups read them).
/// </summary>
public partial class DataManager
{
	void LoadWinningStreaksRewardInfo()
	{
		LoadWinningStreaksRewardInfo("Data/winningstreaks__daily_reward", _lstWinningStreaksDailyRewardInfo);
		LoadWinningStreaksRewardInfo("Data/winningstreaks__weekly_reward", _lstWinningStreaksWeeklyRewardInfo);
	}

	static void LoadWinningStreaksRewardInfo(string table, List<WINNING_STREAKS_REWARD_INFO> list)
	{
		list.Clear();
		foreach (Aether.Csv.Record record in new Aether.Csv.Table(table).GetRecords())
		{
			WINNING_STREAKS_REWARD_INFO info = new WINNING_STREAKS_REWARD_INFO();
			info.winningCount = record.GetField("winning_count").Get<int>();
			info.rewardItemInfo.Add(new REWARD_ITEM_INFO
			{
				reward_ItemType = record.GetField("reward_itemtype").Get<int>(),
				reward_iteminfoID = record.GetField("reward_itemInfoID").Get<int>(),
				reward_iteminfo_value = record.GetField("reward_itemvalue").Get<long>(),
			});
			list.Add(info);
		}
	}
}
