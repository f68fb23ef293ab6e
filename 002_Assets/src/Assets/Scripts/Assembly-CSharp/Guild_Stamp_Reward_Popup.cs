/*
 * Shows the guild stamp reward tiers and a summary of how many stamps the guild has and how many
 * tiers it has reached. On open, a list row is built or reused for each tier and the summary is
 * drawn from cached stamp data. Once the open animation ends, fresh stamp info is requested and
 * the summary is redrawn when the reply arrives.
 */
using GodLib;
using System;
using UnityEngine;

public class Guild_Stamp_Reward_Popup : POPUP_Base
{
	private UILabel _lblReward;

	private bool _initialized;

	private UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();

	protected override void Awake()
	{
		// This is cleared before base.Awake runs; the widgets are instead looked up by path in
		// InitComponent.
		this._BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		this._scrollAlways._scrollview = util.GetComponent<UIScrollView>(base.gameObject, "list/ScrollView", false);
		this._scrollAlways._grid = util.GetComponent<UIGrid>(base.gameObject, "list/ScrollView/grid", false);
		this._lblReward = util.GetComponent<UILabel>(base.gameObject, "Label", false);
		UIEventListener.Get(util.Find(base.gameObject, "btn_close", false)).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_close);
	}

	public override void OnInitialized()
	{
		// Lookups and the close click handler are wired only on the first open, so reopening does
		// not add them again.
		if (!this._initialized)
		{
			this.InitComponent();
			this._initialized = true;
		}
		base.gameObject.SetActive(true);
		this.SetGrid();
		this.SetInfo();
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
	}

	internal override void OpenAnimationEnd(string animationName)
	{
		base.OpenAnimationEnd(animationName);
		// The reply handler redraws the summary whether or not the request succeeded.
		GuildManager.instance.SendGuildStampInfo(new Action<bool>(this.OnFinishSendGuildStampInfo));
	}

	private void OnFinishSendGuildStampInfo(bool success)
	{
		this.SetInfo();
	}

	private void SetInfo()
	{
		GuildStampInfo guildStampInfo = GuildManager.instance._guildStampInfo;
		// With no stamp info, or a count of zero, a fixed description is shown instead of the
		// counts.
		if (guildStampInfo == null || guildStampInfo.count == 0)
		{
			this._lblReward.text = StringManager.Instance().GetString("GUILD_STAMP_REWARD_DESC2", null);
		}
		else
		{
			int rewardCount = 0;
			// Tiers are counted from the top of the list and counting stops at the first tier not
			// yet reached. For example, member counts 5, 10, 20 with a stamp count of 12 give 2.
			for (int i = 0; i < DataManager.instance._guildStampInfoList.Count; i++)
			{
				GUILD_STAMP_INFO stampInfo = DataManager.instance._guildStampInfoList[i];
				if (guildStampInfo.count >= stampInfo.memberCount)
				{
					rewardCount++;
				}
				else
				{
					break;
				}
			}
			this._lblReward.text = StringManager.Instance().GetSpecialString("GUILD_STAMP_REWARD_DESC", guildStampInfo.count, rewardCount, null, null);
		}
	}

	private void SetGrid()
	{
		GameObject gameObject = ResourceManager.Load("UI/Prefab/OutGame/Guild_Stamp_Reward_Popup_List_Item") as GameObject;
		for (int i = 0; i < DataManager.instance._guildStampInfoList.Count; i++)
		{
			GUILD_STAMP_INFO stampInfo = DataManager.instance._guildStampInfoList[i];
			ITEM_guild_stamp_reward_list item = null;
			// Existing grid children are reused by position and are not initialized again; only
			// newly created rows get Initialize with their tier.
			if (this._scrollAlways._grid.transform.childCount > i)
			{
				Transform child = this._scrollAlways._grid.transform.GetChild(i);
				item = child.GetComponent<ITEM_guild_stamp_reward_list>();
			}
			else
			{
				GameObject goItem = ResourceManager.Instantiate(gameObject, this._scrollAlways._grid.transform, this._scrollAlways._grid.gameObject.layer);
				item = goItem.AddComponent<ITEM_guild_stamp_reward_list>();
				item.Initialize(stampInfo);
			}
		}
		// Children beyond the number of tiers are hidden rather than destroyed, so they can be
		// reused on a later open.
		for (int j = 0; j < this._scrollAlways._grid.transform.childCount; j++)
		{
			Transform child = this._scrollAlways._grid.transform.GetChild(j);
			if (!(child == null))
			{
				child.gameObject.SetActive(DataManager.instance._guildStampInfoList.Count > j);
			}
		}
		this._scrollAlways.Reposition(true);
	}

	private void OnButton_btn_close(GameObject goBtn)
	{
		PopupManager.ClosePopupEx(this._PopupInfo, base.gameObject, false);
	}
}
