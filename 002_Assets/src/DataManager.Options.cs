using System.Collections.Generic;

/// <summary>
/// DataManager, options part: the winning streaks rewards of a day's streak and of the week's best streak, one row a
/// number of wins in their order (the try, guide and result popups read them); the cheat popups' rows (cheat/cheat_popup,
/// cheat/cheat_toast: a popup or toast of the string table, by number).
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

	void LoadCheatInfo()
	{
		_lstCheatPopup.Clear();
		foreach (Aether.Csv.Record r in new Aether.Csv.Table("Data/cheat__cheat_popup").GetRecords())
		{
			CHEAT_POPUP_INFO info = new CHEAT_POPUP_INFO
			{
				no = r.GetField("no").Get<int>(), title = r.GetField("title").Get<string>(), content = r.GetField("content").Get<string>(),
				value_1 = r.GetField("value_1").Get<string>(), value_2 = r.GetField("value_2").Get<string>(), value_3 = r.GetField("value_3").Get<string>(),
				value_4 = r.GetField("value_4").Get<string>(), btn_ok = r.GetField("btn_ok").Get<string>(), btn_cancel = r.GetField("btn_cancel").Get<string>(),
			};
			_lstCheatPopup[info.no] = info;
		}
		_lstCheatToast.Clear();
		foreach (Aether.Csv.Record r in new Aether.Csv.Table("Data/cheat__cheat_toast").GetRecords())
		{
			CHEAT_TOAST_INFO info = new CHEAT_TOAST_INFO
			{
				no = r.GetField("no").Get<int>(), type = r.GetField("type").Get<string>(), content = r.GetField("content").Get<string>(),
				value_1 = r.GetField("value_1").Get<string>(), value_2 = r.GetField("value_2").Get<string>(), value_3 = r.GetField("value_3").Get<string>(),
				value_4 = r.GetField("value_4").Get<string>(),
			};
			_lstCheatToast[info.no] = info;
		}
	}
}
