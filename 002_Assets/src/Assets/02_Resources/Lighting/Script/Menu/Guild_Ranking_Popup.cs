/*
 * Shows the guild ranking popup: a reusable scroll grid of top guilds, the player's own guild row
 * and a live countdown for the season week. The grid and widgets are bound once, while every open
 * hides the list and clears the labels. After the open animation ends, owner guild, rank and
 * season data are requested in sequence. Only when all of them arrive does the popup start the
 * countdown, fill the rows and reveal the list.
 */
using UnityEngine;
using System.Collections;

public class Guild_Ranking_Popup : POPUP_Base {
	private string GUILD_RANKING_POPUP_LIST = "UI/Prefab/OutGame/Guild_Ranking_Popup_List_Item";

	private UILabel _lblRemainTime;
	private UIGridReuse _gridReuse;
	private ITEM_guild_popup_ranking_list _myRankInfo;
	private bool _initialized = false;

	protected override void Awake() {
		_BindComponent = false;
		base.Awake ();
	}

	private void InitComponent() {
		_lblRemainTime = util.GetComponent<UILabel>(gameObject, "time/lblTime");
		_myRankInfo = util.GetOrAddComponent<ITEM_guild_popup_ranking_list>(util.Find(gameObject, "all_rank/myInfo/Guild_Ranking_Popup_List_Item"));

		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick 		= OnButton_btn_close;
		UIEventListener.Get(util.Find(gameObject, "btn_reward_view")).onClick	= OnButton_btn_reward_view;
	}

	/// <summary>
	/// This may run on each open, so _initialized stops components and grid from being bound again.
	/// The back button is registered by method name, so that name must stay in sync with the
	/// handler.
	/// </summary>
	public override void	OnInitialized() {
		HideScrollView();

		if(!_initialized) {
			InitComponent();
			GridClippingInit();
			_initialized = true;
		}

		SetEmptyInfo();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	private void SetEmptyInfo() {
		_lblRemainTime.text = string.Empty;
		_myRankInfo.Initialize(this);
	}
	
	internal override void OpenAnimationEnd(string animationName) {
		base.OpenAnimationEnd (animationName);

		// Each request is sent from the previous request's callback. A failure or a destroyed
		// popup at either rank step stops the chain, and the list then stays hidden.
		GuildManager.instance.SendOwnerGuildInfo(delegate() {
			GuildManager.instance.SendGuildRankInfo(delegate(bool s1) {
				if(this == null ||
				   gameObject == null ||
				   !s1) {
					return;
				}

				GuildManager.instance.SendGuildSeasonInfo(delegate(bool s2) {
					if(this == null ||
					   gameObject == null ||
					   !s2) {
						return;
					}

					// Stopping by name before starting keeps a reopened popup from running two
					// countdown loops.
					StopCoroutine("CoRemainTime");
					StartCoroutine("CoRemainTime");

					_myRankInfo.Refresh(GuildManager.instance._ownerGuildInfo, ITEM_guild_popup_ranking_list.TYPE.MYINFO);
					// The grid is sized from the top-rank count, and it calls OnGridItemActive for
					// each index it shows.
					_gridReuse.ResetPosition(GuildManager.instance._guildRankInfo._lstTopRank.Count);

					ShowScrollView();
				});
			});
		});
	}

	private void GridClippingInit() {
		GameObject goGrid = util.Find(gameObject, "all_rank/list/ScrollViewTop/Grid");
		_gridReuse = util.GetOrAddComponent<UIGridReuse>(goGrid);
		_gridReuse._Prefab = ResourceManager.Load(GUILD_RANKING_POPUP_LIST) as GameObject;
		_gridReuse.Initialize(OnGridItemActive, 1.0f);
	}

	private void ShowScrollView() {
		UIPanel panelScroll	= util.GetComponent<UIPanel>(gameObject, "all_rank/list/ScrollViewTop");
		if(panelScroll) {
			panelScroll.alpha = 1.0f;
		}
	}

	private void HideScrollView() {
		UIPanel panelScroll	= util.GetComponent<UIPanel>(gameObject, "all_rank/list/ScrollViewTop");
		if(panelScroll) {
			panelScroll.alpha = 0.0f;
		}
	}

	/// <summary>
	/// Grid items are reused across indexes, so each activation initializes the item again and
	/// rebinds it to _lstTopRank[index].
	/// </summary>
	private void OnGridItemActive(int index, GameObject itm_object) {
		ITEM_guild_popup_ranking_list item = util.GetOrAddComponent<ITEM_guild_popup_ranking_list>(itm_object);
		item.Initialize(this);
		item.Refresh(GuildManager.instance._guildRankInfo._lstTopRank[index], ITEM_guild_popup_ranking_list.TYPE.NORMAL);
	}

	//이벤트 함수
	private void OnButton_btn_close(GameObject goBtn) {
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);

		GuildManager.instance.RefreshGuildMember();
	}

	private void OnButton_btn_reward_view(GameObject goBtn) {
		PopupInfo info = new PopupInfo();
		info.popupType = PopupManager.POPUPTYPE.GUILD_RANKING_REWARD_VIEW;
		PopupManager.ShowPopupEx(info);
	}

	/// <summary>
	/// Season info is read once, and the label is then refreshed every second. For example, with a
	/// week start of 100, a week end of 200 and a next start of 250: at 150 the label shows 50
	/// remaining in the week, at 220 it shows 30 until the next week, and at 300 it is blank.
	/// </summary>
	private IEnumerator CoRemainTime() {
		GuildSeasonInfo info = GuildManager.instance._guildSeasonInfo;
		if(info == null) {
			_lblRemainTime.text = "-";
			yield break;
		}

		while(true) {
			long curTime = TimeManager.GetCurrntUTCTime();

			if(info._thisWeekStartTime <= curTime &&
			   curTime < info._thisWeekEndTime) {
				long remainTime = info._thisWeekEndTime-curTime;
				string strTime = StringManager.Instance().TimeToStr(remainTime);
				_lblRemainTime.text = StringManager.Instance().GetSpecialString(
					"GUILD_RANK_REMAIN_TIME",
					strTime);
			}
			else if (info._thisWeekEndTime <= curTime &&
					 curTime < info._nextWeekStartTime) {
				long remainTime = info._nextWeekStartTime-curTime;
				string strTime = StringManager.Instance().TimeToStr(remainTime);
				_lblRemainTime.text = StringManager.Instance().GetSpecialString(
					"GUILD_RANK_NEXT_TIME",
					strTime);
			}
			else {
				_lblRemainTime.text = string.Empty;
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
}
