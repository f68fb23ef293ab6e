/*
 * Shows the rewards received for the guild's weekly rank. It reads the reward packet passed in the
 * popup arg, fills the guild's rank, points and grade icon from GuildManager's owner guild info,
 * and fills up to three reward slots.
 */
using UnityEngine;

public class Guild_Ranking_Reward_Result_Popup : POPUP_Base {
	private const int _itemCount = 3;

	private UITexture _texGuildRankGradeIco;
	private UILabel _lblGuildRank;
	private UILabel _lblGuildRankPoint;
	private Item[] _item = new Item[_itemCount];

	protected override void Awake() {
		_BindComponent = false;
		base.Awake ();
	}

	private void InitComponent() {
		_texGuildRankGradeIco = util.GetComponent<UITexture>(gameObject, "rank/Texture");
		_lblGuildRank = util.GetComponent<UILabel>(gameObject, "rank/num");
		_lblGuildRankPoint = util.GetComponent<UILabel>(gameObject, "point/label");
		for(int i=0; i<_itemCount; ++i) {
			// Reward slot objects are named "reward_1" to "reward_3", and each one gets a new Item
			// component.
			_item[i] = util.Find(gameObject, "Grid/reward_"+(i+1).ToString()).AddComponent<Item>();
		}
	
		UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_ok;
	}

	public override void OnInitialized() {
		InitComponent();

		P_GC_USE_GUILD_RANK_REWARD packet = (P_GC_USE_GUILD_RANK_REWARD)_PopupInfo.arg;

		GuildInfo info = GuildManager.instance._ownerGuildInfo;
		string strRank = StringManager.GetOrdinalNumber(info.rank);
		_lblGuildRank.text = StringManager.Instance().GetSpecialString("r_RankStringIndex3", strRank);
		_lblGuildRankPoint.text = StringManager.Instance().GetStringFromMoney(info.week_rankpoint);

		util.SetGuildRankIco(_texGuildRankGradeIco, info.GetRankGrade());
		
		// Rank rewards fill slots from index 0. The MVP reward is then written to the last slot,
		// replacing any rank reward placed there.
		for(int i=0; i<packet.userMailInfo_rank.Length; ++i) {
			_item[i].Init(packet.userMailInfo_rank[i]);
		}
		_item[_itemCount-1].Init(packet.userMailInfo_mvp);

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok");
	}

	private void OnButton_btn_ok(GameObject go) {
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	private class Item : MonoBehaviour {
		private UITexture _texIco;
		private UILabel _lblCount;

		public void Init(USER_MAIL_INFO info) {
			// A non-positive seq means the slot has no reward, so the slot is hidden.
			if( info.seq <= 0 ) {
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);

			_texIco = util.GetComponent<UITexture>(gameObject, "txtItemReward");
			_lblCount = util.GetComponent<UILabel>(gameObject, "lbItemReward");

			string texName = StringManager.Instance().GetTextureNameFromItemType(
				(Define.ITEM_TYPE)info.itemType, 
				info.iteminfo_ID
				);
			UtilForNGUI.SetTexture2(_texIco, texName);

			// Gold uses the money formatter. Other items use "N0", which shows a whole number with
			// group separators, for example 12345 as "12,345" under an English culture.
			if( info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GOLD ) {
				_lblCount.text = StringManager.Instance().GetStringFromMoney(info.itemValue, false);
			}
			else {
				_lblCount.text = info.itemValue.ToString("N0");
			}
		}
	}
}
