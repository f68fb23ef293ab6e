/*
 * Shows the guild's weekly reward view: the top three MVP members and a scroll list of every
 * member. It takes a sorted copy of GuildManager's member list, fills the three MVP slots from its
 * head and then builds one list item per member.
 */
using UnityEngine;
using System.Collections.Generic;

public class Guild_Ranking_Reward_Popup : POPUP_Base {
	private const int _mvpMax = 3;

	private UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();

	private List<GuildUserInfo> _lstGuildUserInfo = new List<GuildUserInfo>();

	private UILabel[] _lblNickRank = new UILabel[_mvpMax];
	private UILabel[] _lblPointRank = new UILabel[_mvpMax];
	
	protected override void Awake() {
		_BindComponent = false;
		base.Awake ();
	}

	private void InitComponent() {
		_scrollAlways._scrollview = util.GetComponent<UIScrollView>(gameObject, "member_point/list/ScrollView");
		_scrollAlways._grid = util.GetComponent<UIGrid>(gameObject, "member_point/list/ScrollView/Grid");
		
		// Slot objects are named "1" to "3", so index i maps to the child i+1.
		for(int i=0; i<_mvpMax; ++i) {
			_lblNickRank[i] = util.GetComponent<UILabel>(gameObject, string.Format("mvp/{0}/label_username", i+1));
			_lblNickRank[i].UseArial = true;
			_lblPointRank[i] = util.GetComponent<UILabel>(gameObject, string.Format("mvp/{0}/label_point", i+1));
		}
		
		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
	}

	public override void OnInitialized() {
		InitComponent();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");

		// Sorting a copy keeps the manager's own member order unchanged.
		_lstGuildUserInfo = new List<GuildUserInfo>(GuildManager.instance._lstGuildUserInfo);
		// Members who joined this week's ranking come before those who did not, then higher
		// week_rankpoint comes first, then lower seq. For example, joined A with 500, joined B
		// with 800 and non-joined C give the order B, A, C.
		_lstGuildUserInfo.Sort(delegate(GuildUserInfo lhs, GuildUserInfo rhs) {
			bool joinL = lhs.IsJoinThisWeekRank();
			bool joinR = rhs.IsJoinThisWeekRank();
			bool joinC = (joinL == joinR ? true : false);
			if(!joinC) {
				int temp = (joinR ? 1 : -1);
				return temp;
			}

			int comPoint = -lhs.week_rankpoint.CompareTo(rhs.week_rankpoint);
			if(comPoint != 0) {
				return comPoint;
			}
			return lhs.seq.CompareTo(rhs.seq);
		});

		SetInfo();
	}

	private void SetInfo() {
		GuildInfo info = GuildManager.instance._ownerGuildInfo;
		if(info == null) {
			SetEmpty();
			return;
		}

		Define.GUILD_RANK_GRADE grade = info.GetRankGrade();
		string strRank = StringManager.GetOrdinalNumber(info.rank);

		SetMvp();
		SetGrid();
	}

	private void SetEmpty() {
		SetMvp();
	}

	/// <summary>
	/// Slot i shows a member only if the list has that many entries and that member both joined the
	/// ranking and has positive points; otherwise both labels show "-". The sort places any
	/// qualifying members at the front.
	/// </summary>
	private void SetMvp() {
		for(int i=0; i<_mvpMax; ++i) {
			if(_lstGuildUserInfo.Count >= i+1 &&
			   _lstGuildUserInfo[i].IsJoinThisWeekRank() &&
			   _lstGuildUserInfo[i].week_rankpoint > 0) {
				_lblNickRank[i].text = _lstGuildUserInfo[i].nickname;
				string mmc = StringManager.Instance().GetStringFromMoney(_lstGuildUserInfo[i].week_rankpoint);
				_lblPointRank[i].text = mmc;
			}
			else {
				_lblNickRank[i].text = "-";
				_lblPointRank[i].text = "-";
			}
		}
	}

	/// <summary>
	/// Adds one item for every sorted member, including members who did not join, and then
	/// repositions the scroll view.
	/// </summary>
	private void SetGrid() {
		GameObject prefab = ResourceManager.Load("UI/Prefab/OutGame/Guild_Ranking_Reward_Popup_List_Item") as GameObject;
		for(int i=0; i<_lstGuildUserInfo.Count; ++i) {
			GameObject gObj = ResourceManager.Instantiate(
				prefab, 
				_scrollAlways._grid.transform, 
				_scrollAlways._grid.gameObject.layer
				);
			
			ITEM_guild_popup_ranking_reward_list info = gObj.AddComponent<ITEM_guild_popup_ranking_reward_list>();
			info.Initialize(_lstGuildUserInfo[i]);
		}

		_scrollAlways.Reposition();
	}

	private void OnButton_btn_close(GameObject go) {
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
