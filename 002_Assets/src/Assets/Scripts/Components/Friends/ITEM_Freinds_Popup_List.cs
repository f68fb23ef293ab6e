/*
 * Drives one row of the friends popup for a user, optionally paired with Facebook data that marks
 * the row as a Facebook friend. InitItem stores the data, finds the owning Friends_Popup, binds
 * the buttons and calls RefreshUi, which fills the labels, picture and flag and restarts two
 * per-second coroutines. CoGiftTime decides each second which single gift button to show, using
 * the popup's shared send counter and a daily limit from global config. Receiving goes through a
 * static field that allows one pending receive request across all rows, and OnFinishReceiveGiftJoy
 * marks the gift received and refreshes the row.
 */
using UnityEngine;
using System.Collections;
using Aether.Facebook;
using GodLib;

public class ITEM_Freinds_Popup_List : MonoBehaviour {

	public enum FriendType
	{
		Normal,
		Facebook
	}

	public enum GiftBtnType
	{
		None,
		Send,
		Receive
	}

	Friends_Popup _owner;

	UserInfo             _userInfo;
	FacebookUserInfo     _facebookUserInfo;

	FriendType           _friendType;
	
	struct Connect
	{
		public UITexture     texPicture;
		public GameObject    goFacebookFlag;
		public UILabel       lblNickName;
		public UILabel       lblLevel;
		public UILabel       lblLastConnectedTime;
		public UILabel       lblJoy;
		public GameObject    goBtnRemove;
		public GameObject    goBtnRemoveDisable;
		public GameObject    goBtnReceiveGift;
		public GameObject    goBtnSendGift;
		public GameObject    goBtnSendDisable;
		public GameObject    goBtnUserInfo;
		public UITexture     texNationalFlag;
	}
	Connect  _conn;


	/// <summary>
	/// ReceiveGift sets this before sending. While it is non-null, receive taps on every item of
	/// this class are ignored.
	/// </summary>
	public static ITEM_Freinds_Popup_List s_clickedListItem = null;
	
	void InitComponent ()
	{
		_conn.texPicture             = util.GetComponent<UITexture>(gameObject, "img_pic/Texture", false);
		_conn.lblNickName            = util.GetComponent<UILabel>(gameObject, "lv_name/name", false);
		_conn.lblLevel               = util.GetComponent<UILabel>(gameObject, "lv_name/lv/num", false);
		_conn.lblLastConnectedTime   = util.GetComponent<UILabel>(gameObject, "connect_time", false);
		_conn.lblJoy                 = util.GetComponent<UILabel>(gameObject, "label_joy_title/lb_joy", false);
		_conn.goFacebookFlag         = util.Find(gameObject, "sprite_facebook", false);
		_conn.goBtnRemove            = util.Find(gameObject, "btns/btn_del", false);
		_conn.goBtnRemoveDisable     = util.Find(gameObject, "btns/btn_del_disable", false);
		_conn.goBtnReceiveGift       = util.Find(gameObject, "btns/btn_receive_gp", false);
		_conn.goBtnSendGift          = util.Find(gameObject, "btns/btn_send_gp", false);
		_conn.goBtnSendDisable       = util.Find(gameObject, "btns/btn_send_disable", false);
		_conn.goBtnUserInfo          = util.Find(gameObject, "img_pic", false);
		_conn.texNationalFlag        = util.GetComponent<UITexture>(gameObject, "img_pic/national_flag/flag", false);
		// Handlers are assigned with =, so calling InitItem again replaces them instead of
		// stacking duplicates.
		UIEventListener.Get(_conn.goBtnRemove).onClick         = OnButton_btn_removeFriend;
		UIEventListener.Get(_conn.goBtnReceiveGift).onClick    = OnButton_btn_receiveGift;
	    UIEventListener.Get(_conn.goBtnSendGift).onClick       = OnButton_btn_sendGift;
		UIEventListener.Get(_conn.goBtnUserInfo).onClick       = OnButton_btn_userInfo;
    }
	
	public void InitItem (UserInfo userInfo, FacebookUserInfo facebookUserInfo)
	{
		Debug.Assert(userInfo != null);

        _userInfo = userInfo;
        _facebookUserInfo = facebookUserInfo;

		// A non-null Facebook record is the only thing that makes the row a Facebook friend.
		_friendType = (facebookUserInfo == null) ? FriendType.Normal : FriendType.Facebook;
	    
        _owner = GUIManager.Instance.GetPopupRoot<Friends_Popup>();
		InitComponent();
		RefreshUi();
    }

	void RefreshUi () {
        _conn.lblNickName.text = _userInfo.nickname;

		// The Facebook name wins only when it is non-empty. Otherwise the game nickname set just
		// above stays.
		if (_friendType == FriendType.Facebook && string.IsNullOrEmpty(_facebookUserInfo.name) == false) {
			_conn.lblNickName.text = _facebookUserInfo.name;
		}

        if (_userInfo.userkey != GameGlobal.Instance().OwnerInfo.accountSeq) // 내가 아니면 기본폰트 사용
            _conn.lblNickName.UseArial = true;

		_conn.lblLevel.text = DataManager.instance.ExpToUserLevel(_userInfo.exp).ToString();
        _conn.lblJoy.text = StringManager.Instance().GetStringFromMoney(_userInfo.score, true);
        
		_conn.goFacebookFlag.SetActive((_friendType == FriendType.Facebook));
		// Facebook friends cannot be removed here, so they get the disabled remove button instead.
		_conn.goBtnRemove.SetActive((_friendType != FriendType.Facebook));
		_conn.goBtnRemoveDisable.SetActive(_conn.goBtnRemove.activeSelf == false);

		SetLastConnectedTime();
		util.SetUserPic(_conn.texPicture, _userInfo.userkey);

		NationalFlagInfo nationalFlagInfo = DataManager.instance.GetNationalFlagInfo(_userInfo.nationalFlag);
		string textureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, nationalFlagInfo.resourcePath);
		UtilForNGUI.SetTexture2(_conn.texNationalFlag, textureName);

		// Both coroutines are started by name so that the matching StopCoroutine(string) can end
		// the previous run before the refresh starts a new one.
		StopCoroutine("CoLastConnectTime");
		StartCoroutine("CoLastConnectTime");
		StopCoroutine("CoGiftTime");
		StartCoroutine("CoGiftTime");
	}

	private IEnumerator CoLastConnectTime() {
		// An online user needs no counter, so the coroutine ends at once.
		if (_userInfo.IsOnline()) {
			MLog.Log("connected user");
			yield break;
		}

		// These are the seconds since logout, advanced by one each second for as long as the
		// coroutine runs.
		long elapsed = TimeManager.GetCurrntUTCTime() - _userInfo.logout_time;

		for (;;) {
			++elapsed;

			yield return new WaitForSeconds(1);
		}
	}

	private IEnumerator CoGiftTime() {
		// All three buttons start hidden, then the loop below turns exactly one of them on every
		// second.
		_conn.goBtnSendGift.SetActive(false);
		_conn.goBtnSendDisable.SetActive(false);
		_conn.goBtnReceiveGift.SetActive(false);

		while (true) {
            long totalCnt = DataManager.instance._globalDataList[(int)Define.CONFIG1.GIFT_JOY_DAILY_LIMIT].value;

            bool canReceive = _userInfo.IsReceivedEnabled();
            // Receive has priority. Send is offered only when nothing can be received, sending is
            // enabled for this user and the daily limit is not used up. With a limit of 30 and 30
            // gifts counted by the owner, the difference is 0 and the disabled button shows.
            bool canSend = (canReceive == false) && _userInfo.IsSendEnabled() && ((totalCnt - _owner._SendGiftCnt) > 0);

            _conn.goBtnReceiveGift.SetActive(canReceive);
            _conn.goBtnSendGift.SetActive(canSend);
            _conn.goBtnSendDisable.SetActive(canReceive == false && canSend == false);

            yield return new WaitForSeconds(1);
		}
	}

	void SetLastConnectedTime () {
		// The value is clamped at 0 so that a last-connect time ahead of the local UTC clock does
		// not give a negative age.
		long toSec = System.Math.Max(0, TimeManager.GetCurrntUTCTime() - _userInfo.lastConnectTime);
		string timeText = StringManager.Instance().TimeToStrHourBefore(toSec);
		_conn.lblLastConnectedTime.text = StringManager.Instance().GetSpecialString("COMMUNITY_LAST_CONNECTED_TIME", timeText);
	}

	public void SendGift() {
        // The comparison is strictly earlier than now, so a cooldown that ends on the current
        // second still skips the send.
        bool reopenTime = _userInfo.giftJoyRecord.sendCoolTime < TimeManager.GetCurrntUTCTime();
		if (reopenTime == false) {
            return;
		}
		NetworkProcess.Instance().Send_CG_SEND_FRIEND_GIFT_JOY(_userInfo.userkey);
		
		// This flags the owning popup that a gift has been sent to a friend.
		if (_owner.isSendGiftToFriend == false) {
			_owner.isSendGiftToFriend = true;
        }
	}


	public void ReceiveGift() {
		if (s_clickedListItem != null) {
			return;
		}
		// The claim is made before the request goes out, so a second tap on any item cannot send a
		// duplicate receive.
		s_clickedListItem = this;
		NetworkProcess.Instance().Send_CG_RECEIVE_FRIEND_GIFT_JOY(_userInfo.userkey);
    }

	
	void OnButton_btn_removeFriend (GameObject go) {
		// Only normal friends can be removed, after OK on a confirmation popup. For Facebook
		// friends an informational popup is shown and nothing is sent.
		if (_friendType == FriendType.Normal) {
			PopupInfo popupInfo = new PopupInfo
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = StringManager.Instance().GetSpecialString("COMMUNITY_DELETE_FRIEND_CONFIRM", _userInfo.nickname),
				okAction = () => {
						WebNetworkMgr.instance.SendDeleteFriend(null, _userInfo.userkey);
					}
			};
			PopupManager.ShowPopupEx(popupInfo);
		} else if(_friendType == FriendType.Facebook) {
			PopupInfo popupInfo = new PopupInfo
			{
				popupType = PopupManager.POPUPTYPE.OK,
				message = StringManager.Instance().GetString("FB_ui_035")
			};
			PopupManager.ShowPopupEx(popupInfo);
		}
   	}
	
	void OnButton_btn_sendGift (GameObject go) {
		SendGift();
	}
	
	void OnButton_btn_userInfo (GameObject go) {
		if (_userInfo == null)
			return;
		NetworkProcess.Instance().Send_CG_USER_DETAIL_INFO(_userInfo.userkey);
	}

	void OnButton_btn_receiveGift (GameObject go) {
        // The sound plays on every tap, even when ReceiveGift then ignores the tap because another
        // receive is pending.
        SoundManager.instance.Play(new SoundInfo(){ isBGM = false, soundName = "Sound/UI_ReceiveReward" });
		ReceiveGift();
	}

    public void OnFinishReceiveGiftJoy(P_GC_RECEIVE_FRIEND_GIFT_JOY packet) {
		if (util.Disconnected(this)) {
			return;
		}

        // The toast appears only when the configured reward amount is positive.
        long giftJoy = DataManager.instance._globalDataList[(int)Define.CONFIG1.GIFT_JOY_GET].value;
        if (giftJoy > 0) {
            PopupManager.ShowToastID("FB_ui_037", StringManager.Instance().GetStringFromMoney(giftJoy, false));
        }

		// Marking the gift received locally and refreshing restarts CoGiftTime, which then
		// rechecks the buttons against the updated record.
		_userInfo.giftJoyRecord.isReceived = true;
		RefreshUi();
	}
}
