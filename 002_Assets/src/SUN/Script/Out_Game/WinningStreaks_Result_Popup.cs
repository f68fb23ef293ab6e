/*
 * Shows the result of a winning streak: the count, a singular or plural win sprite, a celebration
 * text chosen by count, and the daily reward earned at that count. SetPopupArg does all of this
 * from an ARG and relies on Initialize having already located the UI objects. When the ARG flags a
 * weekly record, a best-record stamp is shown and an effect prefab is spawned under the SocFX
 * object.
 */
using ResultEvent;
using Shared;
using System;
using System.Linq;
using UnityEngine;

public class WinningStreaks_Result_Popup : POPUP_Base
{
	public class ARG
	{
		public int _winningCount;

		public bool _isWeeklyRecord;
	}

	private WinningStreaks_Result_Popup.ARG _arg;

	private GameObject _goNewRecord;

	private UISprite _spWin;

	private UISprite _spWins;

	private UILabel _lblWinningCount;

	private UILabel _lblReward;

	private UITexture _txtReward;

	private UILabel _lbCelebration;

	private GameObject _goBtnOk;

	private GameObject _socFx;

	protected override void Awake()
	{
		this._BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		this._goNewRecord = util.Find(base.gameObject, "Sprite_best_stamp", false);
		this._lblWinningCount = util.GetComponent<UILabel>(base.gameObject, "title_Bg/lb_record_nember", false);
		this._spWin = util.GetComponent<UISprite>(base.gameObject, "title_Bg/sp_win", false);
		this._spWins = util.GetComponent<UISprite>(base.gameObject, "title_Bg/sp_wins", false);
		this._lblReward = util.GetComponent<UILabel>(base.gameObject, "reward/lb_reward_number", false);
		this._txtReward = util.GetComponent<UITexture>(base.gameObject, "reward/tx_reward", false);
		this._lbCelebration = util.Find(base.gameObject, "label_celebration", false).GetComponent<UILabel>();
		this._goBtnOk = util.Find(base.gameObject, "btn_ok", false);
		this._socFx = util.Find(base.gameObject, "SocFX", false);
		// Hidden by default; SetPopupArg turns it on only for a weekly record.
		this._goNewRecord.SetActive(false);
	}

	public override void Initialize()
	{
		base.Initialize();
		this.InitComponent();
		UIEventListener.Get(this._goBtnOk).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_close);
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	/// <summary>
	/// Requires an ARG instance and a prior Initialize, since every label and sprite used here is
	/// found there.
	/// </summary>
	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		this._arg = (arg as WinningStreaks_Result_Popup.ARG);
		this._lblWinningCount.text = this._arg._winningCount.ToString();
		if (this._arg._winningCount > 1)
		{
			this._spWin.gameObject.SetActive(false);
			this._spWins.gameObject.SetActive(true);
		}
		else
		{
			this._spWin.gameObject.SetActive(true);
			this._spWins.gameObject.SetActive(false);
		}
		// The text key is built from the count, so a count of 4 reads the key ending in contents4.
		this._lbCelebration.text = StringManager.Instance().GetString(string.Format("Winning_Streak_result2_contents{0}", this._arg._winningCount), null);
		int count = DataManager.instance._lstWinningStreaksDailyRewardInfo.Count<WINNING_STREAKS_REWARD_INFO>();
		WINNING_STREAKS_REWARD_INFO rewardInfo = null;
		// Keeps the last daily tier whose required streak the count meets: with tiers of 3, 5 and
		// 7 wins and a count of 6, the tier for 5 wins is chosen. If none is met, rewardInfo stays
		// null and SetReward leaves the reward display untouched.
		for (int j = 0; j < count; j++)
		{
			WINNING_STREAKS_REWARD_INFO info = DataManager.instance._lstWinningStreaksDailyRewardInfo[j];
			if (this._arg._winningCount >= info.winningCount)
			{
				rewardInfo = info;
			}
		}
		this.SetReward(this._txtReward, this._lblReward, rewardInfo, 0);
		this._goNewRecord.SetActive(this._arg._isWeeklyRecord);
		if (this._arg._isWeeklyRecord)
		{
			// The effect is spawned only if the prefab loads, and each call with a weekly record
			// adds another instance under SocFX.
			GameObject effectPrefab = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_winningStreaks_popup") as GameObject;
			if (effectPrefab != null)
			{
				ResourceManager.Instantiate(effectPrefab, this._socFx.transform, this._socFx.layer);
			}
		}
	}

	/// <summary>
	/// Hides the texture and blanks the label when the item index is out of range; otherwise sets
	/// the texture from the item type and id and shows the amount only when it is positive.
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
