/*
 * Builds and drives a three-tab guide popup whose tabs switch between an explanation page, a daily
 * reward list and a weekly reward list. Initialize first locates the tab buttons and pages and
 * fills both reward lists from DataManager's reward tables, then opens the explanation page. A tab
 * click goes from the nested Tab helper through a callback into OnClickTab, which marks the
 * clicked tab and shows only the matching page. Rows in the reward lists are highlighted by
 * comparing each tier's required streak with the maxima reported by WinningStreaksManager.
 */
using Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WinningStreaks_Guide_Popup : POPUP_Base
{
	private enum ENUM_TAB
	{
		UNSELECTED,
		EXPLAIN,
		DAILY_REWARD,
		WEEKLY_REWARD
	}

	/// <summary>
	/// Wraps one tab button: it holds the tab's enum value, its 'on' and 'off' child objects, and a
	/// callback that receives the enum value when the button is clicked.
	/// </summary>
	private class Tab
	{
		private WinningStreaks_Guide_Popup.ENUM_TAB _idx;

		private GameObject _goSelf;

		private GameObject _goOn;

		private GameObject _goOff;

		/// <summary>
		/// Mirrors the last SetStatus call; Init sets it false without touching the on/off objects,
		/// so their visual state stays as authored until SetStatus runs.
		/// </summary>
		private bool _status;

		private Action<WinningStreaks_Guide_Popup.ENUM_TAB> _cb;

		/// <summary>
		/// Looks up the 'on' and 'off' children under go and assigns this tab's handler as go's
		/// click delegate, replacing any handler already there, so go must not be null.
		/// </summary>
		public void Init(WinningStreaks_Guide_Popup.ENUM_TAB idx, GameObject go, Action<WinningStreaks_Guide_Popup.ENUM_TAB> cb)
		{
			this._idx = idx;
			this._goSelf = go;
			this._goOn = util.Find(go, "on", false);
			this._goOff = util.Find(go, "off", false);
			this._cb = cb;
			this._status = false;
			UIEventListener.Get(this._goSelf).onClick = new UIEventListener.VoidDelegate(this.OnButton_Click_Tab);
		}

		/// <summary>
		/// Shows 'on' and hides 'off' when flag is true, the reverse when false; both children must
		/// have been found in Init.
		/// </summary>
		public void SetStatus(bool flag)
		{
			this._goOn.SetActive(flag);
			this._goOff.SetActive(!flag);
			this._status = flag;
		}

		public bool GetStatus()
		{
			return this._status;
		}

		public WinningStreaks_Guide_Popup.ENUM_TAB GetTabIdx()
		{
			return this._idx;
		}

		/// <summary>
		/// Passes this tab's own enum value, not the clicked object, to the callback; with a null
		/// callback the click does nothing.
		/// </summary>
		private void OnButton_Click_Tab(GameObject go)
		{
			if (this._cb != null)
			{
				this._cb(this._idx);
			}
		}
	}

	/// <summary>
	/// Holds at most one Tab per enum value; a tab whose button object was not found is never
	/// added.
	/// </summary>
	private Dictionary<WinningStreaks_Guide_Popup.ENUM_TAB, WinningStreaks_Guide_Popup.Tab> _Tabs = new Dictionary<WinningStreaks_Guide_Popup.ENUM_TAB, WinningStreaks_Guide_Popup.Tab>();

	private WinningStreaks_Guide_Popup.ENUM_TAB _tab;

	private GameObject goPageExplain;

	private GameObject goPageDailyReward;

	private GameObject goPageWeeklyReward;

	/// <summary>
	/// Skips an index that is already registered and a null button object, so a second AddTab for
	/// the same index keeps the first Tab.
	/// </summary>
	private void AddTab(WinningStreaks_Guide_Popup.ENUM_TAB idx, GameObject go, Action<WinningStreaks_Guide_Popup.ENUM_TAB> cb)
	{
		if (this._Tabs.ContainsKey(idx) || go == null)
		{
			return;
		}
		WinningStreaks_Guide_Popup.Tab tab = new WinningStreaks_Guide_Popup.Tab();
		tab.Init(idx, go, cb);
		this._Tabs.Add(idx, tab);
	}

	/// <summary>
	/// Turns on the tab whose key matches and turns off every other registered tab; an index with
	/// no registered Tab, such as UNSELECTED, turns all of them off.
	/// </summary>
	private void SelectTab(WinningStreaks_Guide_Popup.ENUM_TAB selected_idx)
	{
		foreach (KeyValuePair<WinningStreaks_Guide_Popup.ENUM_TAB, WinningStreaks_Guide_Popup.Tab> current in this._Tabs)
		{
			WinningStreaks_Guide_Popup.ENUM_TAB key = current.Key;
			WinningStreaks_Guide_Popup.Tab value = current.Value;
			if (key == selected_idx)
			{
				value.SetStatus(true);
			}
			else
			{
				value.SetStatus(false);
			}
		}
	}

	/// <summary>
	/// Returns the enum value of the first registered tab found with its status on, or UNSELECTED
	/// when none is on, for example before any SelectTab call.
	/// </summary>
	private WinningStreaks_Guide_Popup.ENUM_TAB GetSelTab()
	{
		foreach (KeyValuePair<WinningStreaks_Guide_Popup.ENUM_TAB, WinningStreaks_Guide_Popup.Tab> current in this._Tabs)
		{
			WinningStreaks_Guide_Popup.Tab value = current.Value;
			if (value.GetStatus())
			{
				return value.GetTabIdx();
			}
		}
		return WinningStreaks_Guide_Popup.ENUM_TAB.UNSELECTED;
	}

	/// <summary>
	/// Marks the clicked tab, then activates the page for it and deactivates the other two; a page
	/// that was not found is simply skipped.
	/// </summary>
	private void OnClickTab(WinningStreaks_Guide_Popup.ENUM_TAB idx)
	{
		this.SelectTab(idx);
		if (idx == WinningStreaks_Guide_Popup.ENUM_TAB.DAILY_REWARD)
		{
			if (this.goPageExplain != null)
			{
				this.goPageExplain.SetActive(false);
			}
			if (this.goPageDailyReward != null)
			{
				this.goPageDailyReward.SetActive(true);
			}
			if (this.goPageWeeklyReward != null)
			{
				this.goPageWeeklyReward.SetActive(false);
			}
		}
		else if (idx == WinningStreaks_Guide_Popup.ENUM_TAB.WEEKLY_REWARD)
		{
			if (this.goPageExplain != null)
			{
				this.goPageExplain.SetActive(false);
			}
			if (this.goPageDailyReward != null)
			{
				this.goPageDailyReward.SetActive(false);
			}
			if (this.goPageWeeklyReward != null)
			{
				this.goPageWeeklyReward.SetActive(true);
			}
		}
		else
		{
			// Reached for EXPLAIN and for any other value, including UNSELECTED, so the
			// explanation page is the fallback.
			if (this.goPageExplain != null)
			{
				this.goPageExplain.SetActive(true);
			}
			if (this.goPageDailyReward != null)
			{
				this.goPageDailyReward.SetActive(false);
			}
			if (this.goPageWeeklyReward != null)
			{
				this.goPageWeeklyReward.SetActive(false);
			}
		}
	}

	/// <summary>
	/// _BindComponent is set before base.Awake runs so the base class sees false; this popup finds
	/// its components by path in InitComponent.
	/// </summary>
	protected override void Awake()
	{
		this._BindComponent = false;
		base.Awake();
	}

	/// <summary>
	/// Tabs and pages must be found here before OnClickTab runs, because OnClickTab reads the page
	/// fields; both reward lists are instantiated here, so each call adds a full set of rows.
	/// </summary>
	private void InitComponent()
	{
		this.AddTab(WinningStreaks_Guide_Popup.ENUM_TAB.EXPLAIN, util.Find(base.gameObject, "tab1", false), new Action<WinningStreaks_Guide_Popup.ENUM_TAB>(this.OnClickTab));
		this.AddTab(WinningStreaks_Guide_Popup.ENUM_TAB.DAILY_REWARD, util.Find(base.gameObject, "tab2", false), new Action<WinningStreaks_Guide_Popup.ENUM_TAB>(this.OnClickTab));
		this.AddTab(WinningStreaks_Guide_Popup.ENUM_TAB.WEEKLY_REWARD, util.Find(base.gameObject, "tab3", false), new Action<WinningStreaks_Guide_Popup.ENUM_TAB>(this.OnClickTab));
		this.goPageExplain = util.Find(base.gameObject, "menu/explain", false);
		this.goPageDailyReward = util.Find(base.gameObject, "menu/reward", false);
		this.goPageWeeklyReward = util.Find(base.gameObject, "menu/weekly_reward", false);
		this.MakeDailyRewardList();
		this.MakeWeeklyRewardList();
		UIEventListener.Get(util.Find(base.gameObject, "btn_close", false)).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_close);
	}

	/// <summary>
	/// Order matters: InitComponent fills the tab dictionary and page fields that
	/// OnClickTab(EXPLAIN) then uses to show the explanation page first.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		this.InitComponent();
		this.OnClickTab(WinningStreaks_Guide_Popup.ENUM_TAB.EXPLAIN);
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	private void OnButton_btn_close(GameObject go)
	{
		PopupManager.ClosePopupEx(this._PopupInfo, base.gameObject, false);
	}

	/// <summary>
	/// Instantiates one row per daily reward tier under the daily grid, in table order, and fills
	/// each row through either its 'win' or its 'basic' sub-object.
	/// </summary>
	private void MakeDailyRewardList()
	{
		UIGrid grid = util.GetComponent<UIGrid>(base.gameObject, "menu/reward/list/ScrollView/Grid", false);
		GameObject prefab = ResourceManager.Load("UI/Prefab/OutGame/WinningStreaks_Guide_Popup_Daily_Reward_List") as GameObject;
		int dailyMaxCount = Singleton<WinningStreaksManager>.instance.GetDailyMaxCount();
		int count = DataManager.instance._lstWinningStreaksDailyRewardInfo.Count<WINNING_STREAKS_REWARD_INFO>();
		int index = 0;
		while (index < count)
		{
			WINNING_STREAKS_REWARD_INFO rewardInfo = DataManager.instance._lstWinningStreaksDailyRewardInfo[index];
			GameObject item = ResourceManager.Instantiate(prefab, grid.transform, grid.gameObject.layer);
			UILabel lbWin = null;
			UITexture txReward = null;
			UILabel lbReward = null;
			GameObject goWin = util.Find(item, "win", false);
			GameObject goBasic = util.Find(item, "basic", false);
			// A tier counts as reached when the daily maximum is at least its required streak:
			// with a maximum of 4, tiers of 3 and 5 wins show as 'win' and 'basic' respectively.
			if (dailyMaxCount >= rewardInfo.winningCount)
			{
				goWin.SetActive(true);
				goBasic.SetActive(false);
				lbWin = util.GetComponent<UILabel>(goWin, "lb_win", false);
				txReward = util.GetComponent<UITexture>(goWin, "reward/tx_reward", false);
				lbReward = util.GetComponent<UILabel>(goWin, "reward/label", false);
			}
			else
			{
				goWin.SetActive(false);
				goBasic.SetActive(true);
				lbWin = util.GetComponent<UILabel>(goBasic, "lb_win", false);
				txReward = util.GetComponent<UITexture>(goBasic, "reward/tx_reward", false);
				lbReward = util.GetComponent<UILabel>(goBasic, "reward/label", false);
			}
			// Counts above 1 use the plural text key; 1 or less uses the key ending in _1.
			if (rewardInfo.winningCount > 1)
			{
				lbWin.text = StringManager.Instance().Format("Winning_Streak_weekly_reward_contents", new object[]
				{
					rewardInfo.winningCount
				});
			}
			else
			{
				lbWin.text = StringManager.Instance().Format("Winning_Streak_weekly_reward_contents_1", new object[]
				{
					rewardInfo.winningCount
				});
			}
			// Daily rows show only the first reward item of their tier.
			this.SetReward(txReward, lbReward, rewardInfo, 0);
			index++;
		}
	}

	/// <summary>
	/// Builds the weekly reward list: one row per weekly tier, each showing up to two reward items,
	/// with a 'select' marker on at most one row.
	/// </summary>
	private void MakeWeeklyRewardList()
	{
		UIGrid grid = util.GetComponent<UIGrid>(base.gameObject, "menu/weekly_reward/list/ScrollView/Grid", false);
		GameObject prefab = ResourceManager.Load("UI/Prefab/OutGame/WinningStreaks_Guide_Popup_Weekly_Reward_List") as GameObject;
		int count = DataManager.instance._lstWinningStreaksWeeklyRewardInfo.Count<WINNING_STREAKS_REWARD_INFO>();
		int selectedIndex = -1;
		// Keeps the last index whose required streak the weekly maximum meets: with a maximum of 6
		// and tiers of 3, 5 and 7 wins, selectedIndex ends at 1; if no tier is met it stays -1 and
		// no row is marked.
		for (int j = 0; j < count; j++)
		{
			WINNING_STREAKS_REWARD_INFO rewardInfo = DataManager.instance._lstWinningStreaksWeeklyRewardInfo[j];
			if (Singleton<WinningStreaksManager>.instance.GetWeeklyMaxCount() >= rewardInfo.winningCount)
			{
				selectedIndex = j;
			}
		}
		for (int k = 0; k < count; k++)
		{
			WINNING_STREAKS_REWARD_INFO rewardInfo = DataManager.instance._lstWinningStreaksWeeklyRewardInfo[k];
			GameObject item = ResourceManager.Instantiate(prefab, grid.transform, grid.gameObject.layer);
			UILabel lbWin = util.GetComponent<UILabel>(item, "lb_win", false);
			UITexture txReward1 = util.GetComponent<UITexture>(item, "reward/tx_reward_01", false);
			UILabel lbReward1 = util.GetComponent<UILabel>(item, "reward/lb_reward_01", false);
			UITexture txReward2 = util.GetComponent<UITexture>(item, "reward/tx_reward_02", false);
			UILabel lbReward2 = util.GetComponent<UILabel>(item, "reward/lb_reward_02", false);
			GameObject goSelect = util.Find(item, "select", false);
			// Same singular/plural split as the daily rows, with different text keys.
			if (rewardInfo.winningCount > 1)
			{
				lbWin.text = StringManager.Instance().Format("Winning_Streak_Explain_Contents4", new object[]
				{
					rewardInfo.winningCount
				});
			}
			else
			{
				lbWin.text = StringManager.Instance().Format("Winning_Streak_Explain_Contents4_1", new object[]
				{
					rewardInfo.winningCount
				});
			}
			this.SetReward(txReward1, lbReward1, rewardInfo, 0);
			// The second slot reads reward item 1; for a tier with only one item, SetReward hides
			// that texture and clears its label.
			this.SetReward(txReward2, lbReward2, rewardInfo, 1);
			goSelect.SetActive(selectedIndex == k);
		}
	}

	/// <summary>
	/// Shows one reward item of a tier in a texture and an optional label; returns without changes
	/// when the texture or the tier is null.
	/// </summary>
	private void SetReward(UITexture tex, UILabel lbl, WINNING_STREAKS_REWARD_INFO rewardInfo, int index)
	{
		if (tex == null || rewardInfo == null)
		{
			return;
		}
		// An index past the end of the item list, or no list at all, hides the texture and blanks
		// the label: index 1 of a one-item tier lands here.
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
			// The texture name comes from the item's type, cast to Define.ITEM_TYPE, together with
			// its item id.
			string textureNameFromItemType = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardInfo.rewardItemInfo[index].reward_ItemType, rewardInfo.rewardItemInfo[index].reward_iteminfoID);
			UtilForNGUI.SetTexture2(tex, textureNameFromItemType, null);
			if (lbl)
			{
				long reward_iteminfo_value = rewardInfo.rewardItemInfo[index].reward_iteminfo_value;
				// Zero or negative amounts leave the label empty instead of showing a number.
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
}
