/*
 * Shows one guild ranking row in one of two layouts: the viewer's own guild (MYINFO) or another
 * guild (NORMAL). Each layout is a child object with its own helper. Refresh stores the GuildInfo
 * in _info, activates the matching child, creates its helper if needed, reruns the helper's
 * InitComponent, and then fills it from the owner's _info. The helpers read data only through
 * their owner and send clicks back to the owner's handlers, which open the simple guild info popup
 * or the ranking reward popup.
 */
using UnityEngine;

public class ITEM_guild_popup_ranking_list : MonoBehaviour
{
	public enum TYPE
	{
		MYINFO,
		NORMAL,
	}
	
	/// <summary>
	/// Holds the shared widget lookup and fill logic; each subclass adds the single button its
	/// layout has.
	/// </summary>
	private class BaseItem
	{
		protected ITEM_guild_popup_ranking_list _owner;

		public GameObject _Go;

		private UITexture _texGuildRankGradeIco;
		private UILabel _lblGuildRank;
		private UILabel _lblGuildRankPoint;
		private UILabel _lblGuildName;
		private UITexture _texGuildFlag;
		
		public virtual void InitComponent(ITEM_guild_popup_ranking_list owner, GameObject go)
		{
			_owner = owner;
			
			_Go = go;
			
			_texGuildRankGradeIco = util.GetComponent<UITexture>(_Go, "grade/Texture");
			_lblGuildRank = util.GetComponent<UILabel>(_Go, "rank/label_num");
			_lblGuildRankPoint = util.GetComponent<UILabel>(_Go, "guild_point/label");
			_lblGuildName = util.GetComponent<UILabel>(_Go, "name/label_guildname");
			_lblGuildName.UseArial = true;
			_texGuildFlag = util.GetComponent<UITexture>(_Go, "national_flag/flag");
		}
		
		protected void SetNullInfo()
		{
			_texGuildRankGradeIco.mainTexture = null;
			_lblGuildRank.text = string.Empty;
			_lblGuildRankPoint.text = string.Empty;
			_lblGuildName.text = string.Empty;
			_texGuildFlag.mainTexture = null;
		}
		
		/// <summary>
		/// The guild name falls back to NONE_GUILD when guild_seq is 0 or less. A guild outside
		/// this week's ranking shows the NONE grade icon and a dash for points, plus the no-join
		/// text only if it has a guild. Otherwise the icon comes from GetRankGrade and the rank is
		/// passed through GetOrdinalNumber, e.g. rank 3, before formatting.
		/// </summary>
		protected void SetInfo()
		{
			GuildInfo info = _owner._info;
			util.SetNationalFlag(_texGuildFlag, info.national_Flag);

			if(info.guild_seq > 0)
			{
				_lblGuildName.text = info.guildname;
			}
			else
			{
				_lblGuildName.text = StringManager.Instance().GetString("NONE_GUILD");
			}

			if(info.IsJoinThisWeekRank() == false)
			{
				util.SetGuildRankIco(_texGuildRankGradeIco, Define.GUILD_RANK_GRADE.NONE);

				if(info.guild_seq > 0)
				{
					_lblGuildRank.text = StringManager.Instance().GetString("GUILD_RANK_NO_JOIN");
				}
				else
				{
					_lblGuildRank.text = string.Empty;
				}

				_lblGuildRankPoint.text = "-";
			}
			else
			{
				util.SetGuildRankIco(_texGuildRankGradeIco, info.GetRankGrade());
				string num = StringManager.GetOrdinalNumber(info.rank);
				_lblGuildRank.text = StringManager.Instance().GetSpecialString("r_RankStringIndex3", num);
				_lblGuildRankPoint.text = StringManager.Instance().GetStringFromMoney(info.week_rankpoint);
			}
		}
		
		public void Refresh()
		{
			if(_owner._info == null)
			{
				SetNullInfo();
				return;
			}
			
			SetInfo();
		}
		
	}
	
	private class NormalItem : BaseItem
	{
		private GameObject _goBtnDetailInfo;
		
		public override void InitComponent(ITEM_guild_popup_ranking_list owner, GameObject go)
		{
			base.InitComponent(owner, go);
			
			_goBtnDetailInfo = util.Find(go, "btn_detail_info");
			// The binding uses _owner, which base.InitComponent has just set, so the base call
			// must come first.
			UIEventListener.Get(_goBtnDetailInfo).onClick = _owner.OnButton_btn_detail_info;
		}
	}

	private class MyItem : BaseItem
	{
		private GameObject _goBtnContribution;
		
		public override void InitComponent(ITEM_guild_popup_ranking_list owner, GameObject go)
		{
			base.InitComponent(owner, go);
			
			_goBtnContribution = util.Find(go, "btn_contribution");
			UIEventListener.Get(_goBtnContribution).onClick = _owner.OnButton_btn_contribution;
		}
	}

	private MyItem _myItem;
	private NormalItem _normalItem;

	private GameObject _goMyItem;
	private GameObject _goNormalRankItem;

	/// <summary>
	/// Row data shared with the helpers; when it is null they blank their widgets.
	/// </summary>
	public 		GuildInfo 		_info { get; private set; }

	void InitComponent()
	{
		_myItem = null;
		_normalItem = null;

		_goMyItem = util.Find(gameObject, "my");
		_goNormalRankItem = util.Find(gameObject, "normal_rank");

		// Both layouts start hidden until Refresh picks one.
		_goMyItem.SetActive(false);
		_goNormalRankItem.SetActive(false);
	}

	public void Initialize(Guild_Ranking_Popup owner)
	{
		InitComponent();
	}

	public void Refresh(GuildInfo info, TYPE type)
	{
		_info = info;
		
		if(type == TYPE.MYINFO)
		{
			_goMyItem.SetActive(true);
			_goNormalRankItem.SetActive(false);
			
			if(_myItem == null)
			{
				_myItem = new MyItem();
			}
			
			// The helper is created once, but InitComponent runs on every Refresh, repeating the
			// child lookups; onClick is assigned rather than added to, so handlers do not stack.
			_myItem.InitComponent(this, _goMyItem);
			_myItem.Refresh();
		}
		else if(type == TYPE.NORMAL)
		{
			_goMyItem.SetActive(false);
			_goNormalRankItem.SetActive(true);
			
			if(_normalItem == null)
			{
				_normalItem = new NormalItem();
			}
			
			_normalItem.InitComponent(this, _goNormalRankItem);
			_normalItem.Refresh();
		}
		else
		{
			// Any other TYPE value hides both layouts, although _info has still been replaced.
			_goMyItem.SetActive(false);
			_goNormalRankItem.SetActive(false);
		}
	}
	
	/// <summary>
	/// Opens the simple guild info popup and passes it _info; if the popup or its component isn't
	/// found, nothing more happens.
	/// </summary>
	void OnButton_btn_detail_info( GameObject go )
	{
		GameObject popupObj = PopupManager.ShowPopupEx(new PopupInfo()
        {
			popupType = PopupManager.POPUPTYPE.GUILD_INFO_SIMPLE
		});

		if(popupObj != null)
		{
			Guild_Info_Simple_Popup simplePopup = popupObj.GetComponent<Guild_Info_Simple_Popup>();
			if(simplePopup != null)
			{
				simplePopup.Initialize(_info);
			}
		}
	}
	
	/// <summary>
	/// Opens the ranking reward popup without passing any data from this row.
	/// </summary>
	void OnButton_btn_contribution( GameObject go )
	{
		PopupManager.ShowPopupEx(new PopupInfo()
		{
			popupType = PopupManager.POPUPTYPE.GUILD_RANKING_REWARD
		});

	}
	
}
