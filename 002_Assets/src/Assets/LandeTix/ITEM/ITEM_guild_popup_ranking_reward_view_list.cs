/*
 * Displays one rank-grade tier of the guild ranking reward table: the grade icon and name, the
 * rank range the grade covers, and three reward items. Initialize binds the widgets and then fills
 * the rank and reward parts from a RANK_REWARD_GUILD_INFO whose id is cast to
 * Define.GUILD_RANK_GRADE. SetHighlight toggles a separate marker object.
 */
using UnityEngine;

public class ITEM_guild_popup_ranking_reward_view_list : MonoBehaviour
{
	private const int _rewardCount = 3;

	private UITexture _texGuildRankGradeIco;
	private UILabel _lblRankRange;
	private UILabel _lblRewardGrade;
	
	private GameObject _goHighlight;
	
	/// <summary>
	/// Slot 0 holds the MVP reward, and slots 1 and 2 hold the guild rewards.
	/// </summary>
	private UITexture[] _texRewardIco = new UITexture[_rewardCount];
	private UILabel[] _lblRewardName = new UILabel[_rewardCount];
	
	void InitComponent()
	{
		_texGuildRankGradeIco = util.GetComponent<UITexture>(gameObject, "title/grade/Texture");
		
		_lblRankRange = util.GetComponent<UILabel>(gameObject, "title/rank/label_num");
		
		_lblRewardGrade = util.GetComponent<UILabel>(gameObject, "title/label");
		
		_texRewardIco[0] = util.GetComponent<UITexture>(gameObject, "mvp_reward/item");
		_lblRewardName[0] = util.GetComponent<UILabel>(gameObject, "mvp_reward/label");
		
		// The guild reward children are numbered from 1 in the prefab paths (item_1, item_2),
		// matching the array slots.
		for(int i=1; i<3; ++i)
		{
			_texRewardIco[i] = util.GetComponent<UITexture>(gameObject, string.Format("guild_reward/item_{0}/item", i));
			_lblRewardName[i] = util.GetComponent<UILabel>(gameObject, string.Format("guild_reward/item_{0}/Label", i));
		}
		
		_goHighlight = util.Find(gameObject, "my_reward");
	}
	
	public void Initialize(RANK_REWARD_GUILD_INFO info)
	{
		InitComponent();
		
		SetRankInfo(info);
		SetRewardInfo(info);
	}
	
	public void SetHighlight(bool flag)
	{
		_goHighlight.SetActive(flag);
	}
	
	private void SetRankInfo(RANK_REWARD_GUILD_INFO info)
	{
		_lblRewardGrade.text = GuildManager.instance.GetGradeText((Define.GUILD_RANK_GRADE)info.id);
		
		util.SetGuildRankIco(_texGuildRankGradeIco, (Define.GUILD_RANK_GRADE)info.id);
		
		int from, to;
		bool bIsCalculate = GuildManager.instance.GetRankRange((Define.GUILD_RANK_GRADE)info.id, out from, out to);
		
		// Grade id 1 always shows a single-rank text built from ordinal 1 and ignores the computed
		// range; other grades show a from-to range when GetRankRange returns true, and an empty
		// label otherwise.
		if(info.id == 1)
		{
			string num = StringManager.GetOrdinalNumber(1);
			_lblRankRange.text = StringManager.Instance().GetSpecialString("r_RankStringIndex2", num);
		}
		else if(bIsCalculate)
		{
			string numFrom = StringManager.GetOrdinalNumber(from);
			string numTo = StringManager.GetOrdinalNumber(to);
			
			_lblRankRange.text = StringManager.Instance().GetSpecialString("r_RankStringIndex", numFrom, numTo);
		}
		else
		{
			_lblRankRange.text = string.Empty;
		}
	}
	
	private void SetRewardInfo(RANK_REWARD_GUILD_INFO info)
	{
		string icopath = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.rewardItemInfoMvp.reward_ItemType, info.rewardItemInfoMvp.reward_iteminfoID);
		UtilForNGUI.SetTexture2(_texRewardIco[0], icopath);
		
		_lblRewardName[0].text = StringManager.Instance().GetItemCountString(info.rewardItemInfoMvp);
		
		// Slot i reads rewardItemInfo[i-1], so rewardItemInfo needs at least two entries; e.g.
		// slot 2 uses rewardItemInfo[1].
		for(int i=1; i<3; ++i)
		{
			icopath = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.rewardItemInfo[i-1].reward_ItemType, info.rewardItemInfo[i-1].reward_iteminfoID);
			UtilForNGUI.SetTexture2(_texRewardIco[i], icopath);
			
			_lblRewardName[i].text = StringManager.Instance().GetItemCountString(info.rewardItemInfo[i-1]);
		}	
	}
}
