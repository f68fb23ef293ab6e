/*
 * Shows one user in the game friends popup and offers add, accept, deny or delete actions
 * depending on a State the caller sets. InitItem finds the owning Game_Friends_Popup and its
 * recommend grid, binds the buttons, and fills the name, portrait and flag, always starting in
 * FRIEND. Callers switch the state through SetState, which shows the matching buttons and
 * repositions the grid at the end of the frame. The add button checks the local friend list and
 * the configured limit, then sends a request or an acceptance. The completion callbacks show a
 * toast and update FriendManager and the popup's lists.
 */
using UnityEngine;
using System.Collections;
using GodLib;

public class ITEM_Game_Friends_List : MonoBehaviour {
	public enum State
	{
		FRIEND,
		RECOMMEND,			// 추천 친구 리스트 (친구 목록에 없는)
		WAIT_FOR_ACCEPT_ME, // 나에게 친구 신청한 유저 리스트
		SEARCH_RESULT,
	}

	Game_Friends_Popup _owner;
	public UserInfo _info;

	/// <summary>
	/// This defaults to FRIEND, and RefreshUI also resets it to FRIEND, so any other row kind needs
	/// SetState after InitItem.
	/// </summary>
	State _state = State.FRIEND;

	UILabel  _lblLevel;
	UILabel  _lblNickName;
	UITexture _texImg;
	UIGrid _ownerGrid;
	GameObject _goBtnAdd;
	GameObject _goBtnDelete;
	UITexture _texNationalFlag;
	UILabel _lblGuildName;

	void InitComponent ()
	{
		_lblLevel       = util.GetComponent<UILabel>(gameObject, "lv_name/lv/num", false);
		_lblNickName    = util.GetComponent<UILabel>(gameObject, "lv_name/name", false);
		_texImg         = util.GetComponent<UITexture>(gameObject, "img_pic/list_box/Texture", false);

		_goBtnAdd       = util.Find(gameObject, "btns/btn_add", false);
		_goBtnDelete    = util.Find(gameObject, "btns/btn_del", false);

		_texNationalFlag = util.GetComponent<UITexture>(gameObject, "img_pic/national_flag/flag", false);
		_lblGuildName   = util.GetComponent<UILabel>(gameObject, "guild_name", false);

		UIEventListener.Get(_goBtnAdd).onClick = OnButton_btn_add;
		UIEventListener.Get(_goBtnDelete).onClick = OnButton_btn_delete;
	}
	
	public void InitItem (UserInfo friendInfo)
	{
		_owner = GUIManager.Instance.GetPopupRoot<Game_Friends_Popup>();
		// The grid is taken from the popup's recommend list path. CoReposition lays it out again
		// after the buttons change.
		_ownerGrid = util.GetComponent<UIGrid>(_owner.gameObject, "menu/recommend/list/ScrollView/Grid", false);
		InitComponent();

		// The null check comes after binding, so with null info the buttons are wired but no user
		// data is written.
		if (friendInfo == null) {
			MLog.LogError("friend info is null");
			return;
		}

		RefreshUI(friendInfo);
	}

	private void RefreshUI (UserInfo friendInfo)
	{
		if (friendInfo == null) {
			return;
		}

		_info = friendInfo;

		SetName();
		SetPortrait();
		SetNationalFlag();
		SetState(State.FRIEND);
	}

	private void SetName ()
	{
		int level = DataManager.instance.ExpToUserLevel(_info.exp);
		_lblLevel.text = level.ToString();
		_lblNickName.text = _info.nickname;

		if (_info.userkey != GameGlobal.Instance().OwnerInfo.accountSeq) // 내가 아니면 연한폰트 사용
			_lblNickName.UseArial = true;

		// The guild label is visible only for a positive guild seq, though its text is written in
		// both cases.
		_lblGuildName.gameObject.SetActive(_info.guildseq > 0);
		_lblGuildName.text = _info.guildname;
	}

	private void SetPortrait ()
	{
		util.SetUserPic(_texImg, _info.userkey);
	}

	private void SetNationalFlag ()
	{
		util.SetNationalFlag(_texNationalFlag, _info.nationalFlag);
	}

	public void SetState (State state)
	{
		_state = state;

		// Both buttons are hidden first so that each case only switches on what it needs. FRIEND
		// shows delete, RECOMMEND and SEARCH_RESULT show add, and WAIT_FOR_ACCEPT_ME shows both.
		_goBtnDelete.SetActive(false);
		_goBtnAdd.SetActive(false);

		switch (state)
		{
			case State.FRIEND:
				{
					_goBtnDelete.SetActive(true);
				}
				break;
			// 다른 게이머들 친구맺기
			case State.RECOMMEND:
				{
					_goBtnAdd.SetActive(true);
				}
				break;
			// 다른 게이머들 친구맺기
			case State.SEARCH_RESULT:
				{
					_goBtnAdd.SetActive(true);
				}
				break;
			case State.WAIT_FOR_ACCEPT_ME:
				{
					_goBtnAdd.SetActive(true);
					_goBtnDelete.SetActive(true);
				}
				break;

			default:
				MLog.LogError("Invalid state: " + state);
				break;
		}

		// Unity cannot start a coroutine on an inactive object, so inactive rows skip the
		// reposition.
		if (gameObject.activeSelf) {
			StartCoroutine(CoReposition());
		}
	}

	private IEnumerator CoReposition ()
	{
		// Waiting to the end of the frame lets the button activation changes take effect before
		// the grid is laid out.
		yield return new WaitForEndOfFrame();
		_ownerGrid.Reposition();
	}

	private bool ProcessCanAddFriend ()
	{
		FriendManager manager = FriendManager.instance;

		// An existing friend blocks the request with a toast. So does a friend count at or above
		// FRIEND_MAX_CNT, for example 50 friends with a limit of 50.
		if (manager.GetFriend(_info.userkey) != null)
		{
			PopupManager.ShowToastID("r_account_error_3"); return false;
		}

		long maxCount = DataManager.instance._globalDataList[(int)Define.CONFIG1.FRIEND_MAX_CNT].value;
		if (manager.GetFriendCount() >= maxCount)
		{
			PopupManager.ShowToastID("r_account_error_4"); return false; // Could not proceed because Friends Count were reached max.
		}

		return true;
	}

	private void OnButton_btn_add (GameObject btnobj)
	{
		if (ProcessCanAddFriend() == false)
		{
			return;
		}

		// Recommend and search rows send a friend request, and incoming-request rows accept. A
		// FRIEND row sends nothing.
		if (_state == State.RECOMMEND || _state == State.SEARCH_RESULT) {
			WebNetworkMgr.instance.SendRequestFriend(OnSendRequestFriendFinish, _info.userkey);
		} else if (_state == State.WAIT_FOR_ACCEPT_ME) {
			WebNetworkMgr.instance.SendAcceptFriend(OnSendAcceptFriendFinish, _info.userkey);
		}
	}

	private void OnSendAcceptFriendFinish (ObveVik.PacketWrapper packetWrapper)
	{
		// Unity's overloaded == makes this true once the component has been destroyed while the
		// request was pending.
		if (this == null || gameObject == null)
			return;

		if (packetWrapper._Success == false)
			return;

		// The user key comes from the request packet that was sent. The user is then looked up in
		// the friend list to get the toast name.
		var packet = packetWrapper._SendPacket as ObveVik.Packet.SendAcceptFriendPacket;
		UserInfo userInfo = Singleton<FriendManager>.instance.GetFriend(packet.acceptUserKey);
        if (userInfo != null)
        {
            PopupManager.ShowToastID("COMMUNITY_ACCEPT_FRIEND", userInfo.nickname);
        }
	}
	
	private void OnSendRequestFriendFinish (ObveVik.PacketWrapper packetWrapper)
	{
		if (this == null || gameObject == null)
			return;

		if (packetWrapper._Success == false)
			return;

        Game_Friends_Popup popupRoot = PopupManager.GetPopupRoot (PopupManager.POPUPTYPE.GAME_FRIENDS) as Game_Friends_Popup;

		if (_state == State.RECOMMEND) {
			var packet = packetWrapper._SendPacket as ObveVik.Packet.SendRequestFriendPacket;
			// The nickname is read before DeleteRecommendedFriend removes the entry.
			UserInfo userInfo = Singleton<FriendManager>.instance.GetRecommendedFriend(packet.recverUserKey);
            if (userInfo != null)
            {
            	PopupManager.ShowToastID("COMMUNITY_REQUEST_FRIEND", userInfo.nickname);
            }
			Singleton<FriendManager>.instance.DeleteRecommendedFriend(packet.recverUserKey);
			if (popupRoot != null)
				popupRoot.RefreshRecommendedList();
		} else if (_state == State.SEARCH_RESULT) {
			var packet = packetWrapper._SendPacket as ObveVik.Packet.SendRequestFriendPacket;
			UserInfo userInfo = Singleton<FriendManager>.instance.GetSearchResult(packet.recverUserKey);
            if (userInfo != null)
            {
            	PopupManager.ShowToastID("COMMUNITY_REQUEST_FRIEND", userInfo.nickname);
            }
			// The whole search result list is dropped, not just this user, before the popup
			// redraws its search view.
			Singleton<FriendManager>.instance._lstSearchResult = null;
			if (popupRoot != null)
				popupRoot.RefreshSearch();
		} else {
			MLog.LogError("Invalid item state: " + _state);
		}
	}
	
	public void OnButton_btn_delete (GameObject btnobj)
	{
		// An incoming request is denied at once, while removing an existing friend needs OK on a
		// confirmation popup.
		if (_state == State.WAIT_FOR_ACCEPT_ME)
		{
			WebNetworkMgr.instance.SendDenyFriend(null, _info.userkey);
		}
		else if (_state == State.FRIEND)
		{
			PopupInfo popupInfo = new PopupInfo
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = StringManager.Instance().GetSpecialString("COMMUNITY_DELETE_FRIEND_CONFIRM", _info.nickname),
				okAction = () => {
						WebNetworkMgr.instance.SendDeleteFriend(null, _info.userkey);
					}
			};
			PopupManager.ShowPopupEx(popupInfo);
		}
		else
		{
			MLog.LogError("invalid button state: " + _state);
		}
   	}
}
