/*
 * Shows the weekly reward earned for a winning streak: the count, a singular or plural win sprite,
 * and a row of reward slots. SetPopupArg picks the last weekly tier in table order whose required
 * streak the count meets, then walks the slots named reward_1, reward_2 and onward under Grid
 * until one is not found. A slot is shown only when the tier has an item at that position with a
 * non-zero type. Initialize must run first, since it locates the objects SetPopupArg uses.
 */
using Shared;
using System;
using System.Linq;
using UnityEngine;

public class WinningStreaks_Reward_Result_Popup : POPUP_Base
{
	public class ARG
	{
		public int _WinningCount;
	}

	private WinningStreaks_Reward_Result_Popup.ARG _arg;

	private UISprite _spWin;

	private UISprite _spWins;

	private UILabel _lbWins;

	private GameObject _goBtnOk;

	protected override void Awake()
	{
		this._BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		this._spWin = util.GetComponent<UISprite>(base.gameObject, "win/sp_win", false);
		this._spWins = util.GetComponent<UISprite>(base.gameObject, "win/sp_wins", false);
		this._lbWins = util.GetComponent<UILabel>(base.gameObject, "win/lb_wins", false);
		this._goBtnOk = util.Find(base.gameObject, "btn_ok", false);
	}

	public override void Initialize()
	{
		base.Initialize();
		this.InitComponent();
		UIEventListener.Get(this._goBtnOk).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_close);
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		this._arg = (arg as WinningStreaks_Reward_Result_Popup.ARG);
		this._lbWins.text = this._arg._WinningCount.ToString();
		if (this._arg._WinningCount > 1)
		{
			this._spWin.gameObject.SetActive(false);
			this._spWins.gameObject.SetActive(true);
		}
		else
		{
			this._spWin.gameObject.SetActive(true);
			this._spWins.gameObject.SetActive(false);
		}
		// rewardIndex ends at the last tier met: with tiers of 3, 5 and 7 wins and a count of 7,
		// it is 2; below the first tier it stays -1.
		int rewardIndex = -1;
		int count = DataManager.instance._lstWinningStreaksWeeklyRewardInfo.Count<WINNING_STREAKS_REWARD_INFO>();
		for (int j = 0; j < count; j++)
		{
			WINNING_STREAKS_REWARD_INFO info = DataManager.instance._lstWinningStreaksWeeklyRewardInfo[j];
			if (this._arg._WinningCount >= info.winningCount)
			{
				rewardIndex = j;
			}
		}
		// No tier reached, so every slot found under Grid is hidden.
		if (rewardIndex == -1)
		{
			int slot = 1;
			// Slots are numbered from 1 and the loop stops at the first missing number, so a gap
			// in the numbering leaves every slot after it untouched.
			while (true)
			{
				GameObject goReward = util.Find(base.gameObject, "Grid/reward_" + slot, true);
				if (goReward == null)
				{
					break;
				}
				goReward.SetActive(false);
				slot++;
			}
		}
		else
		{
			WINNING_STREAKS_REWARD_INFO rewardInfo = DataManager.instance._lstWinningStreaksWeeklyRewardInfo[rewardIndex];
			int slot = 1;
			while (true)
			{
				GameObject goReward = util.Find(base.gameObject, "Grid/reward_" + slot, true);
				if (goReward == null)
				{
					break;
				}
				UITexture txReward = util.GetComponent<UITexture>(goReward, "txtItemReward", false);
				UILabel lbReward = util.GetComponent<UILabel>(goReward, "lbItemReward", false);
				// Slots past the tier's item count are hidden: with two items and three slots,
				// reward_3 is hidden and the loop ends when reward_4 is not found.
				if (slot > rewardInfo.rewardItemInfo.Count<REWARD_ITEM_INFO>())
				{
					goReward.SetActive(false);
					slot++;
				}
				else
				{
					REWARD_ITEM_INFO itemInfo = rewardInfo.rewardItemInfo[slot - 1];
					// An item type of 0 hides its slot instead of showing it.
					if (itemInfo.reward_ItemType == 0)
					{
						goReward.SetActive(false);
					}
					else
					{
						goReward.SetActive(true);
						// slot - 1 turns the 1-based slot number into the 0-based item index.
						this.SetReward(txReward, lbReward, rewardInfo, slot - 1);
					}
					slot++;
				}
			}
		}
	}

	/// <summary>
	/// Fills one slot's texture and label for the given item index; returns early on a null texture
	/// or tier, blanks the slot when the index is beyond the item list, and shows the amount only
	/// when it is positive.
	/// </summary>
	private void SetReward(UITexture tex, UILabel lbl, WINNING_STREAKS_REWARD_INFO rewardInfo, int index)
	{
		if (tex == null || rewardInfo == null)
		{
			return;
		}
		if (rewardInfo.rewardItemInfo == null || index >= rewardInfo.rewardItemInfo.Count)
		{
			tex.gameObject.SetActive(false);
			if (lbl)
			{
				lbl.text = string.Empty;
			}
		}
		else
		{
			tex.gameObject.SetActive(true);
			string textureNameFromItemType = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardInfo.rewardItemInfo[index].reward_ItemType, rewardInfo.rewardItemInfo[index].reward_iteminfoID);
			UtilForNGUI.SetTexture2(tex, textureNameFromItemType, null);
			if (lbl)
			{
				long reward_iteminfo_value = rewardInfo.rewardItemInfo[index].reward_iteminfo_value;
				if (reward_iteminfo_value <= 0L)
				{
					lbl.SetText(string.Empty);
				}
				else
				{
					lbl.SetText(string.Format("{0}", reward_iteminfo_value));
				}
			}
		}
	}

	private void OnButton_btn_close(GameObject go)
	{
		PopupManager.ClosePopupEx(this._PopupInfo, base.gameObject, false);
	}
}
