/*
 * Fills one row of the ranking reward list from a RANK_REWARD_INFO: a rank or joy range label,
 * plus the first reward item and its count. Initialize must be called before use. It looks up the
 * child widgets, stores the row, then runs SetGradeInfo and SetRewardInfo, which both treat a null
 * row as empty.
 */
using UnityEngine;
using GameDBData;
using GodLib;

public class ranking_reward_popup_item : UIRootEx
{
	private RANK_REWARD_INFO _rewardInfo = null;

	private UILabel _lblRankDisp = null;
	private GameObject _GoReward = null;
	private UITexture _texReward = null;
	private UILabel _lblRewardCount = null;
	protected override void Awake()
	{
		this._BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		_lblRankDisp = util.GetComponent<UILabel>(gameObject, "Panel/record_tit/lblRank");
		_GoReward = util.Find(gameObject, "Panel/reward");
		_texReward = util.GetComponent<UITexture>(gameObject, "Panel/reward/Texture");
		_lblRewardCount = util.GetComponent<UILabel>(gameObject, "Panel/reward/count/Label");
	}

	public void Initialize(RANK_REWARD_INFO info, bool isMyInfo = false)
	{
		InitComponent();

		_rewardInfo = info;
		SetGradeInfo(isMyInfo);
		SetRewardInfo();
	}

	private void SetGradeInfo(bool isMyInfo)
	{
		if (_rewardInfo == null)
		{	
			_lblRankDisp.text = string.Empty;
			return;
		}

		// Rank rows pass one argument when the range is a single place and two otherwise, e.g.
		// range 1–1 passes 1, while range 4–10 passes 4 and 10.
		if (_rewardInfo.rank_min > 0)
		{
			if(_rewardInfo.rank_min == _rewardInfo.rank_max)
				_lblRankDisp.text = StringManager.Instance().GetSpecialString(_rewardInfo.rankStringIndex, _rewardInfo.rank_min);
			else
				_lblRankDisp.text = StringManager.Instance().GetSpecialString(_rewardInfo.rankStringIndex, _rewardInfo.rank_min, _rewardInfo.rank_max);
		}
		else if (_rewardInfo.score_min > 0)
		{
			// Joy rows with a lower bound show score_min as money; rows without one fall back to
			// score_max.
			string minText = StringManager.Instance().GetStringFromMoney(_rewardInfo.score_min);
			_lblRankDisp.text = StringManager.Instance().GetSpecialString(_rewardInfo.rankStringIndex, minText);
		}
		else
		{
			string maxText = StringManager.Instance().GetStringFromMoney(_rewardInfo.score_max);
			_lblRankDisp.text = StringManager.Instance().GetSpecialString(_rewardInfo.rankStringIndex, maxText);
		}
		
	}

	private void SetRewardInfo()
	{
		if (_rewardInfo == null)
		{
			_GoReward.SetActive(false);
			return;
		}

		// Only the first reward entry is shown, so the row needs at least one.
		int reward_item_type = _rewardInfo.rewardItemInfo[0].reward_ItemType;
		int reward_iteminfoid = _rewardInfo.rewardItemInfo[0].reward_iteminfoID;
		long reward_count = _rewardInfo.rewardItemInfo[0].reward_iteminfo_value;

		// A type of zero or below means there is no item, so the whole reward block is hidden.
		if (reward_item_type <= 0 )
		{
			_GoReward.SetActive(false);
			return;
		}

		_GoReward.SetActive(true);

		string itemTextureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)reward_item_type, reward_iteminfoid);
		UtilForNGUI.SetTexture2(_texReward, itemTextureName);

		// The count uses N0 grouping, e.g. 3000 shows as 3,000 in a culture that groups with
		// commas.
		string rewardCount = reward_count.ToString("N0");
		_lblRewardCount.text = rewardCount;

	}
}
