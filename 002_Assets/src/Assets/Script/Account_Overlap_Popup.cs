/*
 * Shows the current account on the left and GameGlobal's accountOverlappedUserInfo on the right,
 * lets the user pick one, and asks DradevoController to merge toward the chosen key. SetPopupArg
 * must run before OnInitialized, because InitComponent reads _arg to pick the header text and
 * decide whether the right side is filled. The result goes back through the ARG callback: failure
 * on close or on a failed request, and success after a merge, when the popup also closes itself.
 * Closing without merging also logs out the Aether.Facebook user adapter.
 */
using UnityEngine;

public class Account_Overlap_Popup : POPUP_Base
{
	/// <summary>
	/// Popup argument: email picks the header text, accountConnectAction receives the result, and
	/// isCheat leaves the right-side stats empty and makes OK do nothing.
	/// </summary>
	public struct ARG
	{
		public string email;
		public Aether.Facebook.AccountConnectDelegate accountConnectAction;
		public bool isCheat;
	}

	enum MergeState
	{
		None = 0,
		ClickedLeft,
		ClickedRight,
	}

	UILabel _lblAccountMainDesc = null;

	UILabel _lblLeftNickName = null;
	UILabel _lblLeftLevel = null;
	UILabel _lblLeftLatelyConnectTime = null;
	UILabel _lblLeftGold = null;
	UILabel _lblLeftCash = null;
	UILabel _lblLeftJoy = null;
	UITexture _texLeftProfile = null;
	GameObject _goLeftSelected = null;

	UILabel _lblRightNickName = null;
	UILabel _lblRightLevel = null;
	UILabel _lblRightLatelyConnectTime = null;
	UILabel _lblRightGold = null;
	UILabel _lblRightCash = null;
	UILabel _lblRightJoy = null;
	UITexture _texRightProfile = null;
	GameObject _goRightSelected = null;

	MergeState _margeState = MergeState.None;
	ARG _arg = default(ARG);

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		// Unboxing needs an ARG value: a null argument throws NullReferenceException, and any
		// other type throws InvalidCastException.
		_arg = (ARG)GetPopupArg();
	}

	protected override void Awake()
	{
		// Set before base.Awake so the value is already in place while the base Awake runs.
		_BindComponent = false;
		base.Awake();
	}

	public override void OnInitialized()
	{
		base.OnInitialized();
		// InitComponent runs on each call, so labels and click bindings are rebuilt from the
		// current global data every time.
		InitComponent();
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
	}

	void InitComponent()
	{
		_lblAccountMainDesc = util.GetComponent<UILabel>(gameObject, "label_account_info");

		_lblLeftNickName = util.GetComponent<UILabel>(gameObject, "left/lv_name/name");
		_lblLeftLevel = util.GetComponent<UILabel>(gameObject, "left/lv_name/lv/num");
		_lblLeftLatelyConnectTime = util.GetComponent<UILabel>(gameObject, "left/connect_time");
		_lblLeftGold = util.GetComponent<UILabel>(gameObject, "left/gold/label_cell");
		_lblLeftCash = util.GetComponent<UILabel>(gameObject, "left/diamond/label");
		_lblLeftJoy = util.GetComponent<UILabel>(gameObject, "left/joy/label_cell");
		_texLeftProfile = util.GetComponent<UITexture>(gameObject, "left/img_pic/list_box/Texture");
		_goLeftSelected = util.Find(gameObject, "left/select");

		_lblRightNickName = util.GetComponent<UILabel>(gameObject, "right/lv_name/name");
		_lblRightLevel = util.GetComponent<UILabel>(gameObject, "right/lv_name/lv/num");
		_lblRightLatelyConnectTime = util.GetComponent<UILabel>(gameObject, "right/connect_time");
		_lblRightGold = util.GetComponent<UILabel>(gameObject, "right/gold/label_cell");
		_lblRightCash = util.GetComponent<UILabel>(gameObject, "right/diamond/label");
		_lblRightJoy = util.GetComponent<UILabel>(gameObject, "right/joy/label_cell");
		_texRightProfile = util.GetComponent<UITexture>(gameObject, "right/img_pic/list_box/Texture");
		_goRightSelected = util.Find(gameObject, "right/select");

		UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_ok;
		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
		UIEventListener.Get(util.Find(gameObject, "left")).onClick = OnButton_btn_account_left;
		UIEventListener.Get(util.Find(gameObject, "right")).onClick = OnButton_btn_account_right;

		// With no email the text for key fbui25 is shown; otherwise the email is inserted into the
		// text for fbui18.
		if(string.IsNullOrEmpty(_arg.email))
		{
			_lblAccountMainDesc.text = StringManager.Instance().GetString("fbui25", null);
		}
		else
		{
			_lblAccountMainDesc.text = StringManager.Instance().GetSpecialString("fbui18", _arg.email, null, null, null);
		}

		long elapsed = 0;
		string timeText = null;

		_lblLeftNickName.text = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName, -1);
		util.SetUserPic(_texLeftProfile, GameGlobal.Instance().OwnerInfo.accountSeq);
		_lblLeftLevel.text = GameGlobal.Instance().GetMyLevel().ToString();
		// Cash is shown as the sum of cash_value and cash_p_value, with thousand separators.
		_lblLeftCash.text = StringManager.Instance().GetStringThousandMarking(GameGlobal.Instance().WalletInfo.cash_value + GameGlobal.Instance().WalletInfo.cash_p_value);
		_lblLeftGold.text = StringManager.Instance().GetStringThousandMarking(GameGlobal.Instance().WalletInfo.gold_value);
		_lblLeftJoy.text = StringManager.Instance().GetStringFromMoney(GameGlobal.Instance().WalletInfo.joy_value, true);

		// Time since last login is clamped at zero, so a login time later than the current UTC
		// time shows as zero; for example, now 1000 and login 1060 give -60, which is shown as 0.
		elapsed = TimeManager.GetCurrntUTCTime() - GameGlobal.Instance().OwnerInfo.logintime;
		elapsed = System.Math.Max(0L, elapsed);
		timeText = StringManager.Instance().TimeToStrMinBefore(elapsed);
		_lblLeftLatelyConnectTime.text = StringManager.Instance().GetSpecialString("COMMUNITY_LAST_CONNECTED_TIME", timeText, null, null, null);

		// In cheat mode the right side's name, picture, level and currencies stay unset, though
		// its last connected time below is still filled.
		if(!_arg.isCheat)
		{
			_lblRightNickName.text = GameGlobal.Instance().accountOverlappedUserInfo.nickname;
			UtilForNGUI.SetProfileImageFromURL(_texRightProfile, GameGlobal.Instance().accountOverlappedUserInfo.picture_url);
			// exp and joy_value arrive as strings and go through long.Parse, which throws on
			// non-numeric text; cash and gold strings are shown as received, without thousand
			// marking.
			_lblRightLevel.text = DataManager.instance.ExpToUserLevel(long.Parse(GameGlobal.Instance().accountOverlappedUserInfo.exp)).ToString();
			_lblRightCash.text = GameGlobal.Instance().accountOverlappedUserInfo.cash_value;
			_lblRightGold.text = GameGlobal.Instance().accountOverlappedUserInfo.gold_value;
			_lblRightJoy.text = StringManager.Instance().GetStringFromMoney(long.Parse(GameGlobal.Instance().accountOverlappedUserInfo.joy_value), true);
		}

		elapsed = TimeManager.GetCurrntUTCTime() - GameGlobal.Instance().accountOverlappedUserInfo.login_time;
		elapsed = System.Math.Max(0L, elapsed);
		timeText = StringManager.Instance().TimeToStrMinBefore(elapsed);
		_lblRightLatelyConnectTime.text = StringManager.Instance().GetSpecialString("COMMUNITY_LAST_CONNECTED_TIME", timeText, null, null, null);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		// Reports failure as UnexpectedError to the caller first, then stops this popup's
		// coroutines, logs out the user adapter and closes the merge popup.
		if(_arg.accountConnectAction != null)
		{
			_arg.accountConnectAction(false, Aether.Facebook.AccountConnectErorCode.UnexpectedError);
		}

		CoroutineEx.StopAllCoroutineEx(this);
		Aether.Facebook.Manager.userAdapter.Logout();
		PopupManager.ClosePopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.FACEBOOK_ACCOUNT_MERGE, hasCamera = true }, gameObject, false);
	}

	public void OnButton_btn_ok(GameObject btnobj)
	{
		if(_arg.isCheat)
		{
			return;
		}

		// The active selection marker decides the choice; with neither marker active the user gets
		// a notice and no request is sent.
		if(!_goLeftSelected.activeSelf && !_goRightSelected.activeSelf)
		{
			PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OK_TITLE,
				taskName = StringManager.Instance().GetString("fbui22", null),
				message = StringManager.Instance().GetString("fbui26", null)
			});
			return;
		}

		// Left is tested first, although the click handlers always switch one marker on and the
		// other off. Choosing left merges under the current account's accountSeq and, on success,
		// calls UpdateMySns before the callback runs.
		if(_goLeftSelected.activeSelf)
		{
			PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
				taskName = StringManager.Instance().GetString("fbui22", null),
				message = StringManager.Instance().GetString("fbui23", null),
				okAction = () =>
				{
					PopupManager.ShowWaitLockPacket();
					SendMergeAccountToDradevo(GameGlobal.Instance().OwnerInfo.accountSeq.ToString(), (success, errorCode) =>
					{
						if(success)
						{
							GameGlobal.Instance().UpdateMySns(true);
						}
						_arg.accountConnectAction(success, errorCode);
					});
				}
			});
		}
		else if(_goRightSelected.activeSelf)
		{
			PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
				taskName = StringManager.Instance().GetString("fbui22", null),
				message = StringManager.Instance().GetString("fbui24", null),
				okAction = () =>
				{
					PopupManager.ShowWaitLockPacket();
					// Choosing right sends the overlapped account's key and passes the caller's
					// callback through unchanged.
					SendMergeAccountToDradevo(GameGlobal.Instance().accountOverlappedUserInfo.overlappedUserKey, _arg.accountConnectAction);
				}
			});
		}
	}

	public void OnButton_btn_account_left(GameObject btnobj)
	{
		// Marks the left account as chosen and clears the right marker; the right handler mirrors
		// this.
		_goLeftSelected.SetActive(true);
		_goRightSelected.SetActive(false);
		_margeState = MergeState.ClickedLeft;
	}

	public void OnButton_btn_account_right(GameObject btnobj)
	{
		_goLeftSelected.SetActive(false);
		_goRightSelected.SetActive(true);
		_margeState = MergeState.ClickedRight;
	}

	/// <summary>
	/// Sends the merge request for userKey. On failure a toast is shown and resultAction gets
	/// UnexpectedError while the popup stays open, so the user can choose again or close. On
	/// success, coroutines are stopped and the popup is closed before resultAction gets None.
	/// </summary>
	public void SendMergeAccountToDradevo(string userKey, Aether.Facebook.AccountConnectDelegate resultAction)
	{
		DradevoController.instance.RequestMergeAccount(userKey, (bool success) =>
		{
			if(!success)
			{
				PopupManager.ShowToastID("fbui27", null);
				if(resultAction != null)
				{
					resultAction(false, Aether.Facebook.AccountConnectErorCode.UnexpectedError);
				}
			}
			else
			{
				CoroutineEx.StopAllCoroutineEx(this);
				PopupManager.ClosePopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.FACEBOOK_ACCOUNT_MERGE, hasCamera = true }, gameObject, false);
				if(resultAction != null)
				{
					resultAction(true, Aether.Facebook.AccountConnectErorCode.None);
				}
			}
		});
	}
}
