/*
 * Renders one row of the guild board list, which is either a chat post or a guild history notice.
 * Each row holds three child views ("my", "member" and "notice"), and every setter shows exactly
 * one of them and hides the other two. The board owner (GUIGuildBoard) supplies the last-read time
 * and a shared cache of authors who have left the guild. Refresh draws a row from GuildManager's
 * lists. RefreshUserData requests profiles for departed authors that are not cached yet, so a
 * later Refresh can draw them with their real name and picture.
 */
using UnityEngine;
using ObveVik;

public class Guild_Message_List_Item : MonoBehaviour {
	private GUIGuildBoard _owner;

	private GuildBoardInfo _boardInfo;
	private GuildHistoryInfo _historyInfo;

	private UserMessage _member = new UserMessage();
	private UserMessage _my = new UserMessage();
	private Message _history = new Message();

//-------------------------------------------------------------------------------------------
// 초기화
//-------------------------------------------------------------------------------------------
	void InitComponent() {
		// Each view binds to a child object by name, and all three start hidden until Refresh
		// picks one.
		_member.InitComponent(util.Find(gameObject, "member"));
		_my.InitComponent(util.Find(gameObject, "my"));
		_history.InitComponent(util.Find(gameObject, "notice"));

		_member.SetActive(false);
		_my.SetActive(false);
		_history.SetActive(false);
	}

	/// <summary>
	/// Must run before Refresh, because Refresh reads _owner's last-read time and its leave-user
	/// cache.
	/// </summary>
	public void Initialize(GUIGuildBoard guiBoard) {
		_owner = guiBoard;
		InitComponent();
	}

//-------------------------------------------------------------------------------------------
// 데이터 셋팅
//-------------------------------------------------------------------------------------------
	public void Refresh(GUIGuildBoard.Chat chat) {
		if(chat == null) {
			return;
		}

		GuildBoardInfo bInfo = null;
		GuildHistoryInfo hInfo = null;

		if(chat.type == GUIGuildBoard.TYPE.BOARD) {
			bInfo = GuildManager.instance._lstGuildBoardInfo[chat.index];

			if(bInfo == null) {
				return;
			}

			// A null result means the author is no longer in the member list. The row then uses
			// the cached profile from _owner._lstLeaveUser if there is one, and otherwise a
			// placeholder.
			GuildUserInfo gInfo = GuildManager.instance.GetGuildUserInfo(bInfo.userKey);
			if(gInfo == null) {
				if(_owner._lstLeaveUser.ContainsKey(bInfo.userKey)) {
					SetLeaveMember(bInfo, _owner._lstLeaveUser[bInfo.userKey]);
				}
				else {
					SetLeaveMember(bInfo);
				}
			}
			else {
				if( gInfo.account_seq == GameGlobal.Instance().OwnerInfo.accountSeq ) {
					SetMyChat(bInfo, gInfo, _owner._lastChatTime < chat.time );
				}
				else {
					SetMemberChat(bInfo, gInfo, _owner._lastChatTime < chat.time );
				}
			}
		}
		else if(chat.type == GUIGuildBoard.TYPE.HISTORY) {
			hInfo = GuildManager.instance._lstGuildHistoryInfo[chat.index];

			if(hInfo == null) {
				return;
			}

			SetHistory(hInfo, _owner._lastChatTime < chat.time);
		}
	}

	/// <summary>
	/// Does work only for board posts whose author is neither a current member nor already cached.
	/// It sends a search by userKey and caches the first result under its account_seq. The callback
	/// does not redraw the row; the cached entry is used on the next Refresh.
	/// </summary>
	public void RefreshUserData(GUIGuildBoard.Chat chat) {
		if(chat == null) {
			return;
		}

		GuildBoardInfo bInfo = null;

		if(chat.type == GUIGuildBoard.TYPE.BOARD) {
			bInfo = GuildManager.instance._lstGuildBoardInfo[chat.index];

			if(bInfo == null) {
				return;
			}

			GuildUserInfo gInfo = GuildManager.instance.GetGuildUserInfo(bInfo.userKey);
			if(gInfo != null) {
				return;
			}

			if(_owner._lstLeaveUser.ContainsKey(bInfo.userKey)) {
				return;
			}

			GuildManager.instance.SendGuildUserSearchInfo(delegate(PacketWrapper pw) {
				// The reply can arrive after this row has been destroyed. Unity's overloaded null
				// check catches that case before the callback touches any fields.
				if(this == null ||
				   gameObject == null ||
				   GuildManager.instance._lstSearchResultInviteGuildUserInfo.Count == 0) {
					return;
				}

				GuildUserInfo search = GuildManager.instance._lstSearchResultInviteGuildUserInfo[0];

				if(!_owner._lstLeaveUser.ContainsKey(search.account_seq)) {
					_owner._lstLeaveUser.Add(search.account_seq, search);
				}
			}, bInfo.userKey.ToString());
		}
	}

//-------------------------------------------------------------------------------------------
// 내부 함수
//-------------------------------------------------------------------------------------------
	void SetMyChat(GuildBoardInfo bInfo, GuildUserInfo userInfo, bool newChat) {
		_boardInfo = bInfo;

		_my.SetNickName(userInfo.nickname);
		_my.SetMessage(_boardInfo.comment);
		_my.SetTime(_boardInfo.dateTime);
		_my.SetProfile(userInfo.account_seq);

		_my.SetActive(true, newChat ? "guild_my_message_show" : string.Empty);
		_member.SetActive(false);
		_history.SetActive(false);
	}

	void SetMemberChat(GuildBoardInfo bInfo, GuildUserInfo userInfo, bool newChat) {
		_boardInfo = bInfo;

		_member.SetNickName(userInfo.nickname);
		_member.SetMessage(_boardInfo.comment);
		_member.SetTime(_boardInfo.dateTime);
		_member.SetProfile(userInfo.account_seq);

		_my.SetActive(false);
		_member.SetActive(true, newChat ? "guild_member_message_show" : string.Empty);
		_history.SetActive(false);
	}

	void SetHistory(GuildHistoryInfo hInfo, bool newChat) {
		_historyInfo = hInfo;

		_history.SetMessage(hInfo.GetMessage());
		_history.SetTime(hInfo.dateTime);

		_my.SetActive(false);
		_member.SetActive(false);
		_history.SetActive(true, newChat ? "guild_notice_message_show" : string.Empty);
	}

	/// <summary>
	/// With no cached profile, the row shows as a member post with the placeholder nickname string
	/// and long.MaxValue as the profile key. With a cached profile, it is drawn like a normal post,
	/// but never with the show animation.
	/// </summary>
	void SetLeaveMember(GuildBoardInfo bInfo, GuildUserInfo userInfo = null) {
		_boardInfo = bInfo;

		if(userInfo == null) {
			_member.SetNickName(StringManager.Instance().GetString("Guild_ab_014"));
			_member.SetMessage(_boardInfo.comment);
			_member.SetTime(_boardInfo.dateTime);
			_member.SetProfile(long.MaxValue);

			_member.SetActive(true);
			_my.SetActive(false);
			_history.SetActive(false);
		}
		else {
			if( userInfo.account_seq == GameGlobal.Instance().OwnerInfo.accountSeq ) {
				SetMyChat(bInfo, userInfo, false);
			}
			else {
				SetMemberChat(bInfo, userInfo, false);
			}
		}
	}

//-------------------------------------------------------------------------------------------
// 채팅 정보 Class
//-------------------------------------------------------------------------------------------
	public class UserMessage : Message
	{
		private UILabel _lbNickName;
		private UITexture _txProfile;
		private GameObject _goGuildMaster;

		public UserMessage() {}

		/// <summary>
		/// Calls the base method first so the message and time labels are bound, then binds the
		/// extra parts under the same root.
		/// </summary>
		public void InitComponent(GameObject go) {
			base.InitComponent(go);
			_go = go;
			_lbNickName = util.GetComponent<UILabel>(go, "message/lb_nickname");
			_txProfile = util.GetComponent<UITexture>(go, "img_pic/Texture");
			_goGuildMaster = util.Find(go, "message/label_master");
		}

		public void SetNickName(string stringIndex) {
			if(_lbNickName == null) {
				return;
			}
			
			_lbNickName.text = StringManager.Instance().GetString(stringIndex);
		}

		public void SetProfile(long seq) {
			if(_txProfile == null) {
				return;
			}

			util.SetGuildUserPic(_txProfile, seq);
		}
	}

	/// <summary>
	/// Base view for a row: a root object plus message and time labels. Each setter does nothing if
	/// its target was not found.
	/// </summary>
	public class Message
	{
		protected GameObject _go;
		protected UILabel _lbMessage;
		protected UILabel _lbTime;
		
		public Message() {}
		
		public void InitComponent(GameObject go) {
			_go = go;
			_lbMessage = util.GetComponent<UILabel>(go, "message/lb_message");
			_lbTime = util.GetComponent<UILabel>(go, "message/lb_time");
		}
		
		/// <summary>
		/// When an animation name is given, the clip is stopped before it is played, so it restarts
		/// from the start even if it is already running. An empty name only toggles visibility.
		/// </summary>
		public void SetActive(bool flag, string aniName = "") {
			if(_go == null) {
				return;
			}
			
			_go.SetActive(flag);
			if(flag && aniName != string.Empty) {
				_go.GetComponent<Animation>().Stop();
				_go.GetComponent<Animation>().Play(aniName);
			}
		}
		
		public void SetMessage(string stringIndex) {
			if(_lbMessage == null) {
				return;
			}
			
			_lbMessage.text = StringManager.Instance().GetString(stringIndex);
		}
		
		public void SetTime(long time) {
			if(_lbTime == null) {
				return;
			}

			// The elapsed value is clamped at zero, so a timestamp ahead of the local clock (now
			// 1000, time 1060, giving -60) shows as 0 rather than a negative age.
			long betTime = TimeManager.GetCurrntUTCTime() - time;

			betTime = System.Math.Max(0, betTime);
			string timeText = StringManager.Instance().TimeToStrMinBefore(betTime);
			_lbTime.text = timeText;
		}
	}
};
