/*
 * Shows a guild ranking reward popup: the owner guild's own rank, grade and weekly points at the
 * top, and a pager that steps through the reward table one grade at a time. Initialize finds the
 * widgets, works out how many grades may be paged (_view_max), fills the owner section and then
 * opens on the owner's own grade. Each left or right press first copies the reward being shown
 * into the second "reward_next" panel through _beforeInfo, moves the index and redraws the main
 * panel. A coroutine then plays the two panels' show and hide clips against each other, which
 * gives the sliding swap.
 */
using GodLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Guild_Ranking_Reward_View_Popup : POPUP_Base
{
	private UILabel lb_my_rank;

	private GameObject go_my_accrue_joy;

	private UILabel lb_my_accrue_joy;

	private UITexture txt_my_grade;

	private GameObject go_no_rank_info;

	private GameObject btn_left;

	private GameObject btn_right;

	private UITexture txt_grade;

	private UILabel lb_grade;

	private UILabel lb_rank;

	private GameObject befo_reward;

	private GameObject afte_reward;

	/// <summary>
	/// Slots 0 and 1 hold the grade's two regular rewards and slot 2 holds its MVP reward; the same
	/// layout is used by every reward array below.
	/// </summary>
	private UITexture[] _texAfterRewardIco = new UITexture[3];

	private UILabel[] _lblAfterRewardName = new UILabel[3];

	private UITexture[] _texBeforeRewardIco = new UITexture[3];

	private UILabel[] _lblBeforeRewardName = new UILabel[3];

	/// <summary>
	/// Filled from the children of "reward_list/reward", so these clips move the panel that
	/// SetRewardInfo writes into.
	/// </summary>
	private Animation[] befo_ani = new Animation[3];

	/// <summary>
	/// Filled from the children of "reward_list/reward_next", the panel that SetBeforeRewardInfo
	/// writes into.
	/// </summary>
	private Animation[] afte_ani = new Animation[3];

	private const int REWARD_COUNT = 3;

	/// <summary>
	/// Index into DataManager's guild reward list, not a grade value; SetRewardInfo clamps it
	/// before each use.
	/// </summary>
	private int _cur_reward_index;

	/// <summary>
	/// Number of entries the pager may reach, so valid indexes run from 0 to _view_max - 1.
	/// </summary>
	private int _view_max;

	/// <summary>
	/// Highest grade whose fixed rank threshold is reached by the current ranker count; it stays 0
	/// if none is reached.
	/// </summary>
	private int _fix_max;

	private bool _usePercentValue;

	private bool _isClosing;

	/// <summary>
	/// Reward drawn by the latest SetRewardInfo call, which becomes the outgoing panel's content on
	/// the next page step.
	/// </summary>
	private RANK_REWARD_GUILD_INFO _beforeInfo;

	private void InitComponent()
	{
		this.lb_my_rank = util.GetComponent<UILabel>(base.gameObject, "my_guild/lb_my_rank", false);
		this.go_my_accrue_joy = util.Find(base.gameObject, "my_guild/joy", false);
		this.lb_my_accrue_joy = util.GetComponent<UILabel>(base.gameObject, "my_guild/joy/lb_my_accrue_joy", false);
		this.txt_my_grade = util.GetComponent<UITexture>(base.gameObject, "my_guild/txt_grade", false);
		this.go_no_rank_info = util.Find(base.gameObject, "my_guild/label_rank_empty", false);
		this.btn_left = util.Find(base.gameObject, "reward_list/btn_left", false);
		this.btn_right = util.Find(base.gameObject, "reward_list/btn_right", false);
		this.txt_grade = util.GetComponent<UITexture>(base.gameObject, "reward_list/txt_grade", false);
		this.lb_grade = util.GetComponent<UILabel>(base.gameObject, "reward_list/lb_grade", false);
		this.lb_rank = util.GetComponent<UILabel>(base.gameObject, "reward_list/lb_rank", false);
		this.afte_reward = util.Find(base.gameObject, "reward_list/reward", false);
		this.befo_reward = util.Find(base.gameObject, "reward_list/reward_next", false);
		for (int i = 0; i < 3; i++)
		{
			this._texAfterRewardIco[i] = util.GetComponent<UITexture>(base.gameObject, string.Format("reward_list/reward/reward_0{0}/txt_reward", i + 1), false);
			this._lblAfterRewardName[i] = util.GetComponent<UILabel>(base.gameObject, string.Format("reward_list/reward/reward_0{0}/lb_reward", i + 1), false);
			this._texBeforeRewardIco[i] = util.GetComponent<UITexture>(base.gameObject, string.Format("reward_list/reward_next/reward_0{0}/txt_reward", i + 1), false);
			this._lblBeforeRewardName[i] = util.GetComponent<UILabel>(base.gameObject, string.Format("reward_list/reward_next/reward_0{0}/lb_reward", i + 1), false);
			this.befo_ani[i] = util.GetComponent<Animation>(base.gameObject, string.Format("reward_list/reward/reward_0{0}", i + 1), false);
			this.afte_ani[i] = util.GetComponent<Animation>(base.gameObject, string.Format("reward_list/reward_next/reward_0{0}", i + 1), false);
		}
	}

	public override void Initialize()
	{
		base.Initialize();
		this.InitComponent();
		// The second panel stays hidden until a page animation needs it.
		this.befo_reward.SetActive(false);
		int totalRankerCount = GuildManager.instance._guildRankInfo._totalRankerCount;
		// Grades are tried in ascending order and each grade that passes overwrites _fix_max, so
		// the last passing grade wins. For example, with 30 rankers, a grade with rank_fix 9
		// passes (10 <= 30) and a grade with rank_fix 49 does not (50 > 30).
		for (Define.GUILD_RANK_GRADE grade = Define.GUILD_RANK_GRADE.DIAMOND; grade < Define.GUILD_RANK_GRADE.MAX; grade++)
		{
			if (DataManager.instance.GetRankRewardGuildInfo(grade).rank_fix + 1 <= totalRankerCount)
			{
				this._fix_max = (int)grade;
			}
		}
		this._usePercentValue = GuildManager.instance.UsePercentValue();
		// In percent mode every entry can be paged. In fixed mode paging stops at _fix_max, except
		// when there are no rankers at all, where the full list is used again.
		if (this._usePercentValue)
		{
			this._view_max = DataManager.instance._rankRewardGuildInfoList.Count;
		}
		else
		{
			this._view_max = this._fix_max;
			if (totalRankerCount == 0)
			{
				this._view_max = DataManager.instance._rankRewardGuildInfoList.Count;
			}
		}
		this.SetMyInfo();
		this.SetDefRewardInfo();
		// The device back button is routed to the same close handler as the close button.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		// The flag makes close run only once, even if the button and the back key both fire.
		if (this._isClosing)
		{
			return;
		}
		this._isClosing = true;
		CoroutineEx.StopAllCoroutineEx(this);
		PopupManager.ClosePopupEx(this._PopupInfo, base.gameObject, false);
	}

	private void SetMyInfo()
	{
		// Every owner widget is hidden first, so only the branch that applies turns its own
		// widgets back on.
		this.go_no_rank_info.SetActive(false);
		this.txt_my_grade.gameObject.SetActive(false);
		this.lb_my_rank.gameObject.SetActive(false);
		this.go_my_accrue_joy.SetActive(false);
		GuildInfo ownerGuildInfo = GuildManager.instance._ownerGuildInfo;
		if (ownerGuildInfo != null && ownerGuildInfo.IsJoinThisWeekRank())
		{
			this.txt_my_grade.gameObject.SetActive(true);
			this.lb_my_rank.gameObject.SetActive(true);
			this.go_my_accrue_joy.SetActive(true);
			Define.GUILD_RANK_GRADE rankGrade = ownerGuildInfo.GetRankGrade();
			string ordinalNumber = StringManager.GetOrdinalNumber(ownerGuildInfo.rank);
			util.SetGuildRankIco(this.txt_my_grade, rankGrade);
			UILabel label = this.lb_my_rank;
			// A guild that joined but has grade NONE still gets its widgets shown, with "-" in
			// place of its rank and points.
			label.text = ((rankGrade != Define.GUILD_RANK_GRADE.NONE) ? StringManager.Instance().GetSpecialString("r_RankStringIndex3", ordinalNumber, null, null, null) : "-");
			this.lb_my_accrue_joy.text = ((rankGrade != Define.GUILD_RANK_GRADE.NONE) ? StringManager.Instance().GetStringFromMoney(ownerGuildInfo.week_rankpoint, true) : "-");
		}
		else
		{
			this.go_no_rank_info.SetActive(true);
		}
	}

	private void SetDefRewardInfo()
	{
		GuildInfo ownerGuildInfo = GuildManager.instance._ownerGuildInfo;
		if (ownerGuildInfo == null)
		{
			this._cur_reward_index = 0;
		}
		else
		{
			this._cur_reward_index = 0;
			Define.GUILD_RANK_GRADE rankGrade = ownerGuildInfo.GetRankGrade();
			// The list entry whose id equals the owner's grade is selected; if none matches, or
			// there is no owner guild, the first entry stays selected.
			for (int i = 0; i < DataManager.instance._rankRewardGuildInfoList.Count; i++)
			{
				RANK_REWARD_GUILD_INFO rewardInfo = DataManager.instance._rankRewardGuildInfoList[i];
				if (rewardInfo.id == (int)rankGrade)
				{
					this._cur_reward_index = i;
					break;
				}
			}
		}
		this.SetRewardInfo();
	}

	private void SetRewardInfo()
	{
		// The index is clamped to 0..max(0, _view_max - 1). For example, with _view_max 3, an
		// index of 5 becomes 2 and the right button is hidden; with _view_max 0, both buttons are
		// hidden at index 0.
		if (this._cur_reward_index < 0)
		{
			this._cur_reward_index = 0;
		}
		else if (this._cur_reward_index > this._view_max - 1)
		{
			this._cur_reward_index = Mathf.Max(0, this._view_max - 1);
		}
		this.btn_left.SetActive(this._cur_reward_index != 0);
		this.btn_right.SetActive(this._cur_reward_index != Mathf.Max(0, this._view_max - 1));
		RANK_REWARD_GUILD_INFO rewardInfo = DataManager.instance._rankRewardGuildInfoList[this._cur_reward_index];
		util.SetGuildRankIco(this.txt_grade, (Define.GUILD_RANK_GRADE)rewardInfo.id);
		this.lb_grade.text = GuildManager.instance.GetGradeText((Define.GUILD_RANK_GRADE)rewardInfo.id);
		this.lb_rank.text = this.GetRankText((Define.GUILD_RANK_GRADE)rewardInfo.id);
		// Only the two regular rewards are drawn in this loop; the MVP reward is always drawn into
		// slot 2 below.
		for (int i = 0; i < 2; i++)
		{
			string textureNameFromItemType = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardInfo.rewardItemInfo[i].reward_ItemType, rewardInfo.rewardItemInfo[i].reward_iteminfoID);
			UtilForNGUI.SetTexture2(this._texAfterRewardIco[i], textureNameFromItemType, null);
			this._lblAfterRewardName[i].text = this.SetRewardValue((Define.ITEM_TYPE)rewardInfo.rewardItemInfo[i].reward_ItemType, rewardInfo.rewardItemInfo[i].reward_iteminfo_value);
		}
		string mvpTextureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardInfo.rewardItemInfoMvp.reward_ItemType, rewardInfo.rewardItemInfoMvp.reward_iteminfoID);
		UtilForNGUI.SetTexture2(this._texAfterRewardIco[2], mvpTextureName, null);
		this._lblAfterRewardName[2].text = this.SetRewardValue((Define.ITEM_TYPE)rewardInfo.rewardItemInfoMvp.reward_ItemType, rewardInfo.rewardItemInfoMvp.reward_iteminfo_value);
		// This must come last, so the next page step shows this grade as the outgoing one.
		this._beforeInfo = rewardInfo;
	}

	private string SetRewardValue(Define.ITEM_TYPE type, long value)
	{
		// Joy amounts use the money formatter; any other item count gets thousands separators with
		// no decimals, so 12345 becomes "12,345" under a culture that uses commas.
		if (type == Define.ITEM_TYPE.ITEM_TYPE_JOY)
		{
			return StringManager.Instance().GetStringFromMoney(value, false);
		}
		return value.ToString("N0");
	}

	private void SetBeforeRewardInfo()
	{
		// A null _beforeInfo clears the icon and text of all three slots instead of drawing them.
		for (int i = 0; i < 2; i++)
		{
			if (this._beforeInfo == null)
			{
				this._texBeforeRewardIco[i].mainTexture = null;
				this._lblBeforeRewardName[i].text = string.Empty;
			}
			else
			{
				string textureNameFromItemType = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)this._beforeInfo.rewardItemInfo[i].reward_ItemType, this._beforeInfo.rewardItemInfo[i].reward_iteminfoID);
				UtilForNGUI.SetTexture2(this._texBeforeRewardIco[i], textureNameFromItemType, null);
				this._lblBeforeRewardName[i].text = this.SetRewardValue((Define.ITEM_TYPE)this._beforeInfo.rewardItemInfo[i].reward_ItemType, this._beforeInfo.rewardItemInfo[i].reward_iteminfo_value);
			}
		}
		if (this._beforeInfo == null)
		{
			this._texBeforeRewardIco[2].mainTexture = null;
			this._lblBeforeRewardName[2].text = string.Empty;
		}
		else
		{
			string textureNameFromItemType = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)this._beforeInfo.rewardItemInfoMvp.reward_ItemType, this._beforeInfo.rewardItemInfoMvp.reward_iteminfoID);
			UtilForNGUI.SetTexture2(this._texBeforeRewardIco[2], textureNameFromItemType, null);
			this._lblBeforeRewardName[2].text = this.SetRewardValue((Define.ITEM_TYPE)this._beforeInfo.rewardItemInfoMvp.reward_ItemType, this._beforeInfo.rewardItemInfoMvp.reward_iteminfo_value);
		}
	}

	private void OnButton_btn_left(GameObject btnobj)
	{
		// The order matters: the outgoing panel is filled from _beforeInfo before SetRewardInfo
		// replaces it with the newly selected grade.
		this.SetBeforeRewardInfo();
		this._cur_reward_index--;
		this.SetRewardInfo();
		base.StartCoroutine(this.ShowHideController(true));
	}

	private void OnButton_btn_right(GameObject btnobj)
	{
		this.SetBeforeRewardInfo();
		this._cur_reward_index++;
		this.SetRewardInfo();
		base.StartCoroutine(this.ShowHideController(false));
	}

	/// <summary>
	/// toLeft runs both panels' clips backwards from their end (normalizedTime 1, speed -1);
	/// otherwise they run forwards from their start. Every clip is stopped first, so a new press
	/// restarts the swap instead of blending into one already running.
	/// </summary>
	private IEnumerator ShowHideController(bool toLeft)
	{
		this.befo_reward.SetActive(true);
		for (int i = 0; i < 3; i++)
		{
			this.befo_ani[i].Stop();
			this.afte_ani[i].Stop();
		}
		if (toLeft)
		{
			this.befo_ani[0]["rank_reward_hide_left"].normalizedTime = 1f;
			this.befo_ani[0]["rank_reward_hide_left"].speed = -1f;
			this.befo_ani[0].Play("rank_reward_hide_left");
			this.befo_ani[1]["rank_reward_hide_center"].normalizedTime = 1f;
			this.befo_ani[1]["rank_reward_hide_center"].speed = -1f;
			this.befo_ani[1].Play("rank_reward_hide_center");
			this.befo_ani[2]["rank_reward_hide_right"].normalizedTime = 1f;
			this.befo_ani[2]["rank_reward_hide_right"].speed = -1f;
			this.befo_ani[2].Play("rank_reward_hide_right");
			this.afte_ani[0]["rank_reward_show_left"].normalizedTime = 1f;
			this.afte_ani[0]["rank_reward_show_left"].speed = -1f;
			this.afte_ani[0].Play("rank_reward_show_left");
			this.afte_ani[1]["rank_reward_show_center"].normalizedTime = 1f;
			this.afte_ani[1]["rank_reward_show_center"].speed = -1f;
			this.afte_ani[1].Play("rank_reward_show_center");
			this.afte_ani[2]["rank_reward_show_right"].normalizedTime = 1f;
			this.afte_ani[2]["rank_reward_show_right"].speed = -1f;
			this.afte_ani[2].Play("rank_reward_show_right");
			AnimationState[] state = new AnimationState[3];
			// The loop polls once per frame and stops as soon as any one of the three watched
			// clips passes its bound or is no longer enabled.
			while (true)
			{
				yield return new WaitForEndOfFrame();
				state[0] = this.afte_ani[0]["rank_reward_show_left"];
				state[1] = this.afte_ani[1]["rank_reward_show_center"];
				state[2] = this.afte_ani[2]["rank_reward_show_right"];
				if (state[0].normalizedTime > 1f || !state[0].enabled)
				{
					break;
				}
				if (state[1].normalizedTime > 1f || !state[1].enabled)
				{
					break;
				}
				if (state[2].normalizedTime > 1f || !state[2].enabled)
				{
					break;
				}
			}
		}
		else
		{
			this.befo_ani[0]["rank_reward_show_left"].normalizedTime = 0f;
			this.befo_ani[0]["rank_reward_show_left"].speed = 1f;
			this.befo_ani[0].Play("rank_reward_show_left");
			this.befo_ani[1]["rank_reward_show_center"].normalizedTime = 0f;
			this.befo_ani[1]["rank_reward_show_center"].speed = 1f;
			this.befo_ani[1].Play("rank_reward_show_center");
			this.befo_ani[2]["rank_reward_show_right"].normalizedTime = 0f;
			this.befo_ani[2]["rank_reward_show_right"].speed = 1f;
			this.befo_ani[2].Play("rank_reward_show_right");
			this.afte_ani[0]["rank_reward_hide_left"].normalizedTime = 0f;
			this.afte_ani[0]["rank_reward_hide_left"].speed = 1f;
			this.afte_ani[0].Play("rank_reward_hide_left");
			this.afte_ani[1]["rank_reward_hide_center"].normalizedTime = 0f;
			this.afte_ani[1]["rank_reward_hide_center"].speed = 1f;
			this.afte_ani[1].Play("rank_reward_hide_center");
			this.afte_ani[2]["rank_reward_hide_right"].normalizedTime = 0f;
			this.afte_ani[2]["rank_reward_hide_right"].speed = 1f;
			this.afte_ani[2].Play("rank_reward_hide_right");
			AnimationState[] state = new AnimationState[3];
			while (true)
			{
				yield return new WaitForEndOfFrame();
				state[0] = this.afte_ani[0]["rank_reward_hide_left"];
				state[1] = this.afte_ani[1]["rank_reward_hide_center"];
				state[2] = this.afte_ani[2]["rank_reward_hide_right"];
				if (state[0].normalizedTime < 0f || !state[0].enabled)
				{
					break;
				}
				if (state[1].normalizedTime < 0f || !state[1].enabled)
				{
					break;
				}
				if (state[2].normalizedTime < 0f || !state[2].enabled)
				{
					break;
				}
			}
		}
		// After the swap, the effect clip plays on the main panel's slots and the second panel is
		// hidden again.
		this.befo_ani[0].Play("rank_reward_effect");
		this.befo_ani[1].Play("rank_reward_effect");
		this.befo_ani[2].Play("rank_reward_effect");
		this.befo_reward.SetActive(false);
		yield break;
	}

	private string GetRankText(Define.GUILD_RANK_GRADE grade)
	{
		int minRank;
		int maxRank;
		// A single-rank range gives one ordinal, for example min 1 and max 1 gives the
		// "r_RankStringIndex3" text. A wider range such as 4 to 10 passes both ordinals to
		// "r_RankStringIndex". If no range is returned, the text is empty.
		bool rankRange = GuildManager.instance.GetRankRange(grade, out minRank, out maxRank);
		if (rankRange)
		{
			if (minRank == maxRank)
			{
				string ordinalNumber = StringManager.GetOrdinalNumber(minRank);
				return StringManager.Instance().GetSpecialString("r_RankStringIndex3", ordinalNumber, null, null, null);
			}
			string minOrdinal = StringManager.GetOrdinalNumber(minRank);
			string maxOrdinal = StringManager.GetOrdinalNumber(maxRank);
			return StringManager.Instance().GetSpecialString("r_RankStringIndex", minOrdinal, maxOrdinal, null, null);
		}
		return string.Empty;
	}
}
