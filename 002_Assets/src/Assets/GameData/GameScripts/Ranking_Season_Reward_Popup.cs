/*
 * Shows the player's last-season result in a popup: a rank or accumulated-joy band, the total joy
 * and the first reward item. The values are read once, when Initialize runs, from FriendManager's
 * last-season record and the reward table. SetUI picks which of two label groups is visible from
 * the matching reward row, fills in the reward icon and count, wires the OK button to close the
 * popup and plays a sound effect. Closing goes through PopupManager with this popup's _PopupInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameDBData;
using GodLib;


public class Ranking_Season_Reward_Popup : POPUP_Base
{
	private int _lastClassType;
	private int _currentClassType;
	private Define.DAY_BUFF_EVENT forcedBuff = Define.DAY_BUFF_EVENT.DAY_BUFF_END;

	protected override void Awake()
	{
		// Cleared before base.Awake is called, so the value is already set when the base Awake
		// runs.
		this._BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();		
		// SetUI reads the last-season rank data here, so FriendManager must already hold it when
		// the popup is initialized.
		InitComponent();
		SetUI();
	}

	private void InitComponent()
	{
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		if (this.GetPopupArg() == null)
		{
			return;
		}

		string strParam1 = (string)arg;
	}

	void SetUI( )
	{
		GameObject okBtn = util.Find(gameObject, "btn_ok" , true);
		long my_last_season_rank = Singleton<FriendManager>.instance._lastSeasonRankInfo.rank;
		long my_accrue_joy = Singleton<FriendManager>.instance._lastSeasonRankInfo.accrue_joy;
		long my_total_ranker_count = Singleton<FriendManager>.instance._lastSeasonRankInfo.total_ranker_count;

		GameObject _rank = util.Find(gameObject, "rank", false);
		GameObject _rank_joy = util.Find(gameObject, "rank_joy" , false);

		UILabel _lbLastRank = util.Find(_rank, "lbLastRanking" , false).GetComponent<UILabel>();
		UILabel _lbLastRankJoy = util.Find(_rank_joy, "lbLastRanking" , false).GetComponent<UILabel>();
		UILabel _lbLastJoy = util.FindChildRecursive(gameObject.transform, "lbLastJoy" , true).GetComponent<UILabel>();

		UILabel _lbItemReward = util.FindChildRecursive(gameObject.transform, "lbItemReward" , true).GetComponent<UILabel>();
		UITexture _txItemReward = util.FindChildRecursive(gameObject.transform, "txtItemReward" , true).GetComponent<UITexture>();

		// The reward row is matched on both rank and accumulated joy. A null result means no row
		// matched, which leads to a "-" rank and no reward icon.
		RANK_REWARD_INFO rankRewardinfo = DataManager.instance.GetContainAccrueJoyRankRewardInfo(my_last_season_rank, my_accrue_joy);

		// Branches are tested in order: no row, then a rank row (rank_min > 0), then a joy row
		// with a lower bound (score_min > 0), then any other row, which is shown by its score_max.
		// For example, a row with rank_min 0 and score_min 500000 shows the joy group with 500000
		// formatted as money.
		if (rankRewardinfo == null)
		{
			_rank.SetActive(true);
			_rank_joy.SetActive(false);

			_lbLastRank.text = "-";
		}
		else if (rankRewardinfo.rank_min > 0)
		{
			_rank.SetActive(true);
			_rank_joy.SetActive(false);

			_lbLastRank.text = string.Format(StringManager.Instance().GetString("RankingReward_Mark") , my_last_season_rank);
		}
		else if (rankRewardinfo.score_min > 0)
		{
			_rank.SetActive(false);
			_rank_joy.SetActive(true);

			string _score_min = StringManager.Instance().GetStringFromMoney(rankRewardinfo.score_min);

			_lbLastRankJoy.text = StringManager.Instance().GetSpecialString(rankRewardinfo.rankStringIndex, _score_min);
		}
		else
		{
			_rank.SetActive(false);
			_rank_joy.SetActive(true);

			string _score_max = StringManager.Instance().GetStringFromMoney(rankRewardinfo.score_max);

			_lbLastRankJoy.text = StringManager.Instance().GetSpecialString(rankRewardinfo.rankStringIndex, _score_max);
		}

		// Zero or negative accumulated joy leaves the joy label empty instead of showing 0.
		if (my_accrue_joy > 0)
		{
			_lbLastJoy.text = StringManager.Instance().GetStringFromMoney(my_accrue_joy, true);
		}
		else
		{
			_lbLastJoy.text = string.Empty;
		}

		if (rankRewardinfo != null)
		{
			// Only the first entry of rewardItemInfo is shown, and indexing [0] needs the row to
			// have at least one entry.
			int reward_item_type = rankRewardinfo.rewardItemInfo[0].reward_ItemType;
			int reward_iteminfoid = rankRewardinfo.rewardItemInfo[0].reward_iteminfoID;
			long reward_count = rankRewardinfo.rewardItemInfo[0].reward_iteminfo_value;

			// An item type of zero or less means there is no item reward, so the icon is hidden
			// and the count is cleared.
			if (reward_item_type > 0 )
			{
				string itemTextureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)reward_item_type, reward_iteminfoid);
				UtilForNGUI.SetTexture2(_txItemReward, itemTextureName);

				_txItemReward.gameObject.SetActive(true);

				if (reward_item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_CASH)
				{
					// N0 adds group separators and drops decimals, e.g. 12500 becomes 12,500 under
					// a culture that groups with commas.
					_lbItemReward.text = string.Format("{0}", reward_count.ToString("N0"));
				}
				else
				{
					_lbItemReward.text = string.Format("{0}", reward_count.ToString("N0"));
				}
			}
			else
			{
				_txItemReward.gameObject.SetActive(false);
				_lbItemReward.text = string.Empty;
			}
		}
		else
		{
			_txItemReward.gameObject.SetActive(false);
			_lbItemReward.text = string.Empty;
		}

		// The close handler is attached only when the OK button was found.
		if (okBtn != null)
		{
			UIEventListener.Get(okBtn).onClick = this.OnButton_btn_close;
		}
		SoundInfo info = new SoundInfo();
		info.isBGM = false;
		info.soundName = "Sound/FX_Ranking_Reward_Popup";
		SoundManager.instance.Play(info);
	}

	/// <summary>
	/// Waits delayTime seconds, then closes the popup the same way the OK button does. It must be
	/// started as a coroutine to run.
	/// </summary>
	IEnumerator CoWaitAndClose(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}

	void OnButton_btn_close(GameObject btnobj)
	{
		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}
}
