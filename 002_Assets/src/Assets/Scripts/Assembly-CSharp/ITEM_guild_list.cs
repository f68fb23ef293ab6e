/*
 * A single row in a guild search or guild invite list, with the flag, guild name and master
 * nickname, or an invite line in invite mode. Its owner calls Initialize with the row index, mode
 * and select callback, then Refresh for each guild to display. A click on the row hands the index
 * back to the callback, and Select toggles the highlight.
 */
using System;
using UnityEngine;

public class ITEM_guild_list : MonoBehaviour
{
	public enum TYPE
	{
		SEARCH,
		INVITE
	}

	/// <summary>
	/// Public so the list owner can read which guild this row shows; it is null after
	/// Refresh(null).
	/// </summary>
	public GuildInfo _guildInfo;

	private UITexture _texNationalFlag;

	private UILabel _lblGuildName;

	private UILabel _lblGuidMasterNick;

	private UILabel _lblInvite;

	private GameObject _goTypeSearch;

	private GameObject _goTypeInvite;

	private GameObject _goSelect;

	private System.Action<int> _cbSelect;

	/// <summary>
	/// Kept only for the owner to read through GetEventInfo; Initialize resets it to null.
	/// </summary>
	private USER_GUILD_EVENT_INFO _eventInfo;

	/// <summary>
	/// Stays -1 until Initialize is called; that value is what a click reports before then.
	/// </summary>
	private int _index = -1;

	private ITEM_guild_list.TYPE _type;

	private void InitComponent()
	{
		this._goTypeSearch = util.Find(base.gameObject, "type_search", false);
		this._goTypeInvite = util.Find(base.gameObject, "type_invite", false);
		this._goSelect = util.Find(base.gameObject, "select", false);
		this._lblGuildName = util.GetComponent<UILabel>(base.gameObject, "type_search/label_guildname", false);
		this._lblGuildName.UseArial = true;
		this._lblGuidMasterNick = util.GetComponent<UILabel>(base.gameObject, "type_search/label_name", false);
		this._lblGuidMasterNick.UseArial = true;
		this._lblInvite = util.GetComponent<UILabel>(base.gameObject, "type_invite/label_guildname", false);
		this._lblInvite.UseArial = true;
		this._texNationalFlag = util.GetComponent<UITexture>(base.gameObject, "national_flag/flag", false);
		UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_select);
	}

	public void Initialize(int index, ITEM_guild_list.TYPE type, System.Action<int> cbSelect)
	{
		// InitComponent runs on every Initialize, so the lookups and the click handler are set up
		// again each time.
		this.InitComponent();
		this._eventInfo = null;
		this._index = index;
		this._type = type;
		this._cbSelect = cbSelect;
		this._goSelect.SetActive(false);
	}

	public void SetEventInfo(USER_GUILD_EVENT_INFO eventInfo)
	{
		this._eventInfo = eventInfo;
	}

	public USER_GUILD_EVENT_INFO GetEventInfo()
	{
		return this._eventInfo;
	}

	public void Refresh(GuildInfo info)
	{
		this._guildInfo = info;
		// A null guild clears the texts, the flag and the highlight instead of drawing.
		if (this._guildInfo == null)
		{
			this.SetNullInfo();
			return;
		}
		this.SetInfo();
	}

	public void Select(bool flag)
	{
		this._goSelect.SetActive(flag);
	}

	private void SetInfo()
	{
		util.SetNationalFlag(this._texNationalFlag, this._guildInfo.national_Flag);
		// Exactly one of the two layouts is shown, matching the mode given to Initialize.
		this._goTypeSearch.SetActive(this._type == ITEM_guild_list.TYPE.SEARCH);
		this._goTypeInvite.SetActive(this._type == ITEM_guild_list.TYPE.INVITE);
		this._lblGuildName.text = this._guildInfo.guildname;
		this._lblGuidMasterNick.text = this._guildInfo.nickname;
		if (this._type == ITEM_guild_list.TYPE.INVITE)
		{
			this._lblInvite.text = StringManager.Instance().GetSpecialString("GUILD_INVITE", this._guildInfo.guildname, null, null, null);
		}
	}

	private void SetNullInfo()
	{
		this._goSelect.SetActive(false);
		this._texNationalFlag.mainTexture = null;
		this._lblGuildName.text = string.Empty;
		this._lblGuidMasterNick.text = string.Empty;
		this._lblInvite.text = string.Empty;
	}

	private void OnButton_btn_select(GameObject go)
	{
		if (this._cbSelect != null)
		{
			this._cbSelect(this._index);
		}
	}
}
