/*
 * Fills the guild member scroll list from GuildManager's member list, reusing grid children by
 * index and adding new ones from a prefab when needed. Initialize resets the display type to the
 * member view. RefreshGuildMember can switch that type and, when asked, sets the panel to alpha 0
 * until the rebuild sets it back to 1.
 */
using UnityEngine;
using ObveVik.Packet;

public class GUIGuildMember : MonoBehaviour
{
	public Define.GUILD_INFO_SETTING_TYPE _guildInfoSettingType { get; private set; }

	UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();

	bool _initialized = false;

	void InitComponent()
	{
		_scrollAlways._scrollview = util.GetComponent<UIScrollView>(gameObject, "ScrollView");
		_scrollAlways._grid = util.GetComponent<UIGrid>(gameObject, "ScrollView/Grid");
	}

	public void Initialize()
	{
		if (!_initialized)
		{
			InitComponent();

			_initialized = true;
		}

		_guildInfoSettingType = Define.GUILD_INFO_SETTING_TYPE.GUILD_INFO_SETTING_MEMBER;
	}

	public void RefreshGuildMember(Define.GUILD_INFO_SETTING_TYPE guildInfoSettingType, bool setFadeEffect)
	{
		if (_guildInfoSettingType != guildInfoSettingType)
		{
			_guildInfoSettingType = guildInfoSettingType;
		}

		if (setFadeEffect)
		{
			SetGameObjectAlpha(0.0f);
		}
		RefreshGuildMemberList();
	}

	void RefreshGuildMemberList()
	{
		// An inactive list is not rebuilt.
		if (!gameObject.activeSelf)
		{
			return;
		}

		GameObject goItemGuildMemberListItem = ResourceManager.Load("UI/Prefab/OutGame/Guild_Member_List_Item") as GameObject;

		for (int guildUserIndex = 0; guildUserIndex < GuildManager.instance._lstGuildUserInfo.Count; guildUserIndex++)
		{
			GuildUserInfo guildUserInfo = GuildManager.instance._lstGuildUserInfo[guildUserIndex];
			ITEM_guild_member_list itemGuildMemberList = null;

			// Grid child i is reused for member i; a new item is instantiated and bound to this
			// list only when the grid has fewer children than members.
			if (_scrollAlways._grid.transform.childCount > guildUserIndex)
			{
				Transform trsfItemRoot = _scrollAlways._grid.transform.GetChild(guildUserIndex);
				itemGuildMemberList = trsfItemRoot.GetComponent<ITEM_guild_member_list>();
			}
			else
			{
				GameObject go = ResourceManager.Instantiate(goItemGuildMemberListItem, _scrollAlways._grid.transform, _scrollAlways._grid.gameObject.layer);
				itemGuildMemberList = go.AddComponent<ITEM_guild_member_list>();
				itemGuildMemberList.Initialize(this);
			}
			itemGuildMemberList.RefreshMember(guildUserInfo, _guildInfoSettingType);
		}

		{
			// Children past the member count are deactivated rather than destroyed. With 5 members
			// and 7 children, children 5 and 6 are hidden and remain for a later, longer list.
			for (int idx = 0; idx < _scrollAlways._grid.transform.childCount; ++idx)
			{
				Transform trfMemberListItem = _scrollAlways._grid.transform.GetChild(idx);
				if (trfMemberListItem == null)
				{
					continue;
				}
				trfMemberListItem.gameObject.SetActive((GuildManager.instance._lstGuildUserInfo.Count > idx));
			}
		}

		// Layout runs after the activation states are set, and then the scroll view is clamped to
		// the new content.
		_scrollAlways.Reposition(true);
		_scrollAlways._scrollview.RestrictWithinBounds(false);
		SetGameObjectAlpha(1.0f);
	}

	void SetGameObjectAlpha(float value)
	{
		var panel = _scrollAlways._scrollview.GetComponent<UIPanel>();
		if (panel)
		{
			panel.alpha = value;
		}
	}
}
