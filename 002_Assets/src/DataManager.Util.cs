using System.Collections.Generic;

public partial class DataManager
{
	public bool GetItemInfo(int itemInfoID, out ITEM_CHARACTER info)
	{
		return _itemCharacterMap.TryGetValue(itemInfoID, out info);
	}

	/// <summary>The rank reward whose rank range (or, without one, score range) holds the rank and points.</summary>
	public RANK_REWARD_INFO GetContainsRankRewardInfo(long rankPoint, long rank, bool isCapital = false)
	{
		Dictionary<int, RANK_REWARD_INFO> map = isCapital ? _rankRewardCapitalInfoMap : _rankRewardInfoMap;
		foreach (RANK_REWARD_INFO info in map.Values)
		{
			if (info.rank_min >= 0 && info.rank_max >= 0)
			{
				if (rank >= info.rank_min && rank <= info.rank_max)
					return info;
			}
			else if (info.score_min >= 0 && rankPoint >= info.score_min && (info.score_max < 0 || rankPoint <= info.score_max))
			{
				return info;
			}
		}
		return null;
	}

	public RANK_REWARD_GUILD_INFO GetRankRewardGuildInfo(Define.GUILD_RANK_GRADE grade)
	{
		return _rankRewardGuildInfoList.Find(x => x.grade == (int)grade);
	}
}
