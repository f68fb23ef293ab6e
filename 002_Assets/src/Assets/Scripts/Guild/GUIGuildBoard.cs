/*
 * Builds the guild message list by merging GuildManager's history entries and board posts into one
 * list of Chat records, sorted oldest first, and feeding them to a reusable grid that fills each
 * row through OnGridItemActive. Initialize wires the UI once and then rebuilds the list with
 * SetGridChild. The scroll view panel stays transparent until the grid's bottom-reset callback
 * shows it and sets the owner's chat-ready flag. For board posts whose author GuildManager does
 * not know, SetGridChild requests a user search and caches the first result in _lstLeaveUser.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIGuildBoard : MonoBehaviour 
{
	/// <summary>
	/// A reference into one of GuildManager's two lists: index only has meaning together with type,
	/// which says whether it points into _lstGuildHistoryInfo or _lstGuildBoardInfo.
	/// </summary>
	public class Chat
	{
		public int index;	// board or history index
		public long time;
		public TYPE type;
	}

	public enum TYPE
	{
		HISTORY,
		BOARD
	}

	//////////////////////////////////////////////////////////////////////////
	// Members

	GUIguild 		_owner;
	GameObject 		_goEmpty;
	
	UIGridReuse		_gridReuse;
	
	bool 			_initialized = false;
	
	/// <summary>
	/// Authors of board posts for whom GetGuildUserInfo returned null, filled from search replies;
	/// SetGridChild looks entries up by the post's userKey but adds them by the result's
	/// account_seq.
	/// </summary>
	public Dictionary<long, GuildUserInfo> _lstLeaveUser = new Dictionary<long, GuildUserInfo>();
	List<Chat> _lstGuildChat = new List<Chat>();
	public long _lastChatTime = long.MaxValue;
	
	//////////////////////////////////////////////////////////////////////////
	// implements

	void InitComponent()
	{
		GameObject goScrollView = util.Find(gameObject, "list/ScrollView/grid");
		_gridReuse = util.GetOrAddComponent<UIGridReuse>(goScrollView);
		_gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Guild_Message_List_Item") as GameObject;
		// Rows are filled lazily: the grid calls OnGridItemActive with a row index into
		// _lstGuildChat.
		_gridReuse.Initialize(OnGridItemActive, 1);
		
		_goEmpty = util.Find(gameObject, "empty");

		GameObject btn_write = util.Find(gameObject, "btn_panel/btn_write");
		UIEventListener.Get(btn_write).onClick = OnButton_btn_write;
	}
	
	//////////////////////////////////////////////////////////////////////////
	// overrides

	void OnDisable()
	{
		HideScrollView();
	}
	
	//////////////////////////////////////////////////////////////////////////
	// public

	public void Initialize(GUIguild owner)
	{
		// Hiding first keeps the grid invisible while it is rebuilt, until the ResetPositionBottom
		// callback in SetGridChild shows it again.
		HideScrollView();

		_owner = owner;
		// Component lookup and button wiring run only on the first call; later calls only rebind
		// the owner and rebuild the list.
		if ( !_initialized ) 
		{
			InitComponent();
			
			_initialized = true;
		}
		
		SetGridChild();
	}
	
	void ShowScrollView()
	{
		UIPanel uiPanel = util.GetComponent<UIPanel>(gameObject, "list/ScrollView");
		if ( uiPanel )
		{
			uiPanel.alpha = 1;
		}
	}

	void HideScrollView()
	{
		UIPanel uiPanel = util.GetComponent<UIPanel>(gameObject, "list/ScrollView");
		if ( uiPanel )
		{
			uiPanel.alpha = 0;
		}
	}
	
	/// <summary>
	/// The grid calls this for each row that becomes active; index must lie within _lstGuildChat,
	/// whose count is the one passed to ResetPositionBottom.
	/// </summary>
	void OnGridItemActive( int index, GameObject itm_object )
	{
		Guild_Message_List_Item invite_item = util.GetOrAddComponent<Guild_Message_List_Item>(itm_object);
		invite_item.Initialize(this);
		invite_item.Refresh(_lstGuildChat[index]);
	}
	
	bool IsValidBoardInfo( GuildBoardInfo info )
	{
		if(info == null)
			return false;
		
		GuildUserInfo uinfo = GuildManager.instance.GetGuildUserInfo(info.userKey);
		if(uinfo == null)
			return false;
		
		return true;
	}

	public void SetGridChild()
	{
		// Rebuilt from scratch on every call, so each Chat index refers to the GuildManager lists
		// as they are at this call.
		_lstGuildChat.Clear();

		for ( int i = 0; i < GuildManager.instance._lstGuildHistoryInfo.Count; ++i )
		{
			GuildHistoryInfo info = GuildManager.instance._lstGuildHistoryInfo[i];

			if ( info == null )
			{
				continue;
			}

			Chat chat = new Chat();
			// i stays the position in the source list even after null entries are skipped, so a
			// row can read its entry back directly.
			chat.index = i;
			chat.time = info.dateTime;
			chat.type = TYPE.HISTORY;

			_lstGuildChat.Add(chat);
		}
		
		for ( int i = 0; i < GuildManager.instance._lstGuildBoardInfo.Count; ++i )
		{
			GuildBoardInfo info = GuildManager.instance._lstGuildBoardInfo[i];
			
			if ( info == null )
				continue;
			
			Chat chat = new Chat();
			chat.index = i;
			chat.time = info.dateTime;
			chat.type = TYPE.BOARD;
			
			_lstGuildChat.Add(chat);
		}
		
		// Ascending by dateTime, oldest first and newest last, to suit the bottom-anchored reset
		// below; for example times 300 (board), 100 (history), 200 (board) come out as 100, 200,
		// 300.
		_lstGuildChat.Sort((lhs, rhs) =>
		{
			return lhs.time.CompareTo(rhs.time);
		});

		// Once the grid has been positioned at its bottom, the callback makes the panel visible
		// and marks the owner's chat as ready.
		_gridReuse.ResetPositionBottom(_lstGuildChat.Count, () =>
		{
			ShowScrollView();
			_owner._bGuildChatReady = true;
		});
		
		// A second pass over the sorted rows looks for board posts whose author is neither a known
		// guild member nor already cached.
		for ( int i = 0; i < _lstGuildChat.Count; ++i )
		{
			Chat chat = _lstGuildChat[i];
			
			if ( chat.type == TYPE.BOARD )
			{
				GuildBoardInfo bInfo = GuildManager.instance._lstGuildBoardInfo[chat.index];
				if ( bInfo == null )
				{
					continue;
				}
				
				GuildUserInfo info = GuildManager.instance.GetGuildUserInfo(bInfo.userKey);
				if ( info != null )
				{
					continue;
				}
				
				if(_lstLeaveUser.ContainsKey(bInfo.userKey))
				{
					continue;
				}
				
				// The search is keyed by the author's userKey as a string; the reply handler uses
				// only the first search result and adds it if its account_seq is not cached yet.
				GuildManager.instance.SendGuildUserSearchInfo(pw => 
				                                              {
					if ( GuildManager.instance._lstSearchResultInviteGuildUserInfo.Count > 0 )
					{
						GuildUserInfo leaveUserInfo = GuildManager.instance._lstSearchResultInviteGuildUserInfo[0];
						if(!_lstLeaveUser.ContainsKey(leaveUserInfo.account_seq))
						{
							_lstLeaveUser.Add(leaveUserInfo.account_seq, leaveUserInfo);
						}
					}
				}, bInfo.userKey.ToString());
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// event handler
	
	void OnButton_btn_write( GameObject goBtn )
	{
		// Opens the write popup in board mode with no completion callback, so nothing here
		// refreshes the list afterwards.
		PopupManager.ShowPopupEx(new PopupInfo() { popupType=PopupManager.POPUPTYPE.GUILD_WRITE });
		
		Guild_Write_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GUILD_WRITE) as Guild_Write_Popup;
		if ( popup != null ) 
		{
			popup.Initialize(Guild_Write_Popup.TYPE.BOARD, null);
		}
	}
}
