/*
 * Shows the local player's own profile from GameGlobal state: level, nickname, picture, national
 * flag, VIP grade with progress toward the next grade, and best rank record with a share button.
 * Initialize first runs InitComponent, which finds widgets by name and wires the buttons, then
 * calls Refresh to fill them. Refresh and SetRecordInfo are public and can be called again to
 * redraw from the current state. The other buttons open the VIP, nickname and flag popups, switch
 * to the shop scene, or share a screenshot after a permission request.
 */
using UnityEngine;
using GodLib;
using System.Linq;
using Aether.Facebook;

public class User_Info_Popup : POPUP_Base {
	UILabel _lblUserNick;
	UITexture _texUserIcon;
	UILabel _lblUserLevel;

	GameObject _objectNationalFlag;
	UITexture _texNationalFlag;

	UIButton _btnVipInfo;
	UIButton _btnChangeNick;
	UILabel _lblDaypassRemainTime;

	GameObject _icoRecord;
	UILabel _lblRecordValue;
	
	GameObject _lblNoRecordValue;

	UIButton _btnShareRecord;

	UISprite _spIconVip;

	GameObject _goAlarm;
	UILabel _lbAlarm;

	UILabel _lbVipExp;
	UIProgressBar _pgbVipExp;

	void InitComponent()
	{
		UIEventListener.Get(util.Find(this.gameObject, "btn_close")).onClick = this.OnButton_btn_close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0, null);

		_lblUserNick = util.FindChildRecursive(this.gameObject.transform, "lb_user_nick", true).gameObject.GetComponent<UILabel>();
		_texUserIcon = util.FindChildRecursive(this.gameObject.transform, "txtr_char", true).gameObject.GetComponent<UITexture>();
		_lblUserLevel = util.FindChildRecursive(this.gameObject.transform, "lb_user_level", true).gameObject.GetComponent<UILabel>();

		_objectNationalFlag = util.FindChildRecursive(this.gameObject.transform, "national_flag", true).gameObject;
		_texNationalFlag = util.GetComponent<UITexture>(_objectNationalFlag, "flag");

		_btnVipInfo = util.FindChildRecursive(this.gameObject.transform, "btn_vip_info", true).gameObject.GetComponent<UIButton>();
		_btnChangeNick = util.FindChildRecursive(this.gameObject.transform, "btn_change_nick", true).gameObject.GetComponent<UIButton>();
		_lblDaypassRemainTime = util.FindChildRecursive(this.gameObject.transform, "lblRemainDay", true).gameObject.GetComponent<UILabel>();
		UIEventListener.Get(_btnVipInfo.gameObject).onClick = this.OnButton_btn_vip_info;
		UIEventListener.Get(_btnChangeNick.gameObject).onClick = this.OnButton_btn_change_nickname;
		UIEventListener.Get(_objectNationalFlag).onClick = this.OnButton_btn_nation_flag;

		_icoRecord = util.FindChildRecursive(this.gameObject.transform, "ico_record", true).gameObject;
		_lblRecordValue = util.FindChildRecursive(this.gameObject.transform, "lb_record_value", true).gameObject.GetComponent<UILabel>();
		_lblNoRecordValue = util.FindChildRecursive(this.gameObject.transform, "lb_no_record_value", true).gameObject;
		_btnShareRecord = util.FindChildRecursive(this.gameObject.transform, "btn_share_record", true).gameObject.GetComponent<UIButton>();
		_spIconVip = util.FindChildRecursive(this.gameObject.transform, "sp_vip_card", true).gameObject.GetComponent<UISprite>();

		_goAlarm = util.Find(gameObject, "my_info/my_status/next");
		_lbVipExp = util.GetComponent<UILabel>(gameObject, "my_info/my_status/progress/lb_value");
		_pgbVipExp = util.GetComponent<UIProgressBar>(gameObject, "my_info/my_status/progress");
		UIEventListener.Get(_btnShareRecord.gameObject).onClick = this.OnButton_btn_share_record;
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		
		InitComponent();
        Refresh();
	}

	public void Refresh()
	{
		SetUserInfo();
		SetRecordInfo();
	}

	private void SetUserInfo()
	{
		USER_INFO userInfo = GameGlobal.Instance().OwnerInfo;
		_lblUserLevel.text = util.GetUserLevel(userInfo.exp).ToString();
		_lblUserNick.text = Utility.ByteToString(userInfo.nickName);

		util.SetUserPic(_texUserIcon, userInfo.accountSeq);
		
		SetNationalFlag();

		USER_PRIVILEGE_INFO curPrivilegeInfo = GameGlobal.Instance().privileageInfo;
		VIP_INFO curVipInfo = GameGlobal.Instance().curUserVipInfo;
		// The next grade is the list entry whose grade is one above the current grade. The last
		// list entry is treated as the top grade.
		VIP_INFO nextVipInfo = DataManager.instance._vipInfoList.FirstOrDefault<VIP_INFO>(
			x => x.grade == curVipInfo.grade + 1
		);
		VIP_INFO lastVipInfo = DataManager.instance._vipInfoList.LastOrDefault<VIP_INFO>();

		// At the top grade there is no next entry, so the alarm is hidden and the current grade's
		// limit becomes the progress denominator.
		if (nextVipInfo == null)
		{
			_goAlarm.SetActive(false);
			nextVipInfo = curVipInfo;
		}
		else
		{
			_goAlarm.SetActive(true);
		}

		// When the current limit equals the last entry's limit, the label shows a fixed string
		// instead of counts.
		if (curVipInfo.limitVipExp == lastVipInfo.limitVipExp)
		{
			_lbVipExp.text = StringManager.Instance().GetString("s2310");
		}
		else
		{
			// N0 adds group separators without decimals. For example, vip_exp 1500 and a next
			// limit of 3000 give "1,500 / 3,000" (culture dependent), with the first number inside
			// NGUI color tags, and the bar below reads 0.5.
			_lbVipExp.text = string.Format("[e5bb59]{0}[-] / {1}", curPrivilegeInfo.vip_exp.ToString("N0"), nextVipInfo.limitVipExp.ToString("N0"));
		}
		_pgbVipExp.value = (float)curPrivilegeInfo.vip_exp / (float)nextVipInfo.limitVipExp;

		// Pads the grade to two digits, so grade 3 selects "icon_vip_03".
		string spriteName = string.Format("icon_vip_{0:00}", curVipInfo.grade);
		_spIconVip.spriteName = spriteName;
	}

	void SetNationalFlag()
	{
		NationalFlagInfo nationalFlagInfo = DataManager.instance.GetNationalFlagInfo(GameGlobal.Instance().OwnerInfo.nationalFlag);

		// If no flag info exists for the stored flag value, the texture is left as it was.
		if (nationalFlagInfo != null)
		{
			string text = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, nationalFlagInfo.resourcePath);

			UtilForNGUI.SetTexture2(_texNationalFlag, text);
		}
	}

	public void SetRecordInfo()
	{
		long myRecord = GameGlobal.Instance().gameRecordInfo.maxRankPoint;
		_icoRecord.SetActive(true);
		_lblRecordValue.text = StringManager.Instance().GetStringFromMoney(myRecord);
		// A record of 0 or less hides the value and shows the no-record label instead.
		_lblRecordValue.gameObject.SetActive(myRecord > 0);
		_lblNoRecordValue.SetActive(myRecord <= 0);

		long lastBoastJoy = 0;
		// TryParse leaves 0 when the stored text is not a number. For example, a record of 500
		// shows the share button against a stored "300" but hides it against "500".
		long.TryParse(PlayerPrefs.GetString("LAST_BOAST_JOY", "0"), out lastBoastJoy);
        bool isTime = myRecord > 0 && myRecord > lastBoastJoy;
		_btnShareRecord.gameObject.SetActive(isTime);
	}

	void Close()
	{
		PopupManager.ClosePopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.USER_INFO,
		}, this.gameObject);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		Close();
	}

	void OnButton_btn_vip_info(GameObject btnobj)
	{
		PopupManager.ShowPopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.VIP,
			arg = false
		});
	}

	void OnButton_btn_change_nickname(GameObject btnobj)
	{
		PopupInfo arg = new PopupInfo();
		arg.popupType = PopupManager.POPUPTYPE.NICKNAME_INPUT;
		// Both flags are set to false when opening the nickname popup from here.
		Nickname_Input_Popup.ARG tempArg = new Nickname_Input_Popup.ARG();
		tempArg._isCreateFirstNick = false;
		tempArg._isAutoCreateNick = false;
		arg.arg = tempArg;

		PopupManager.ShowPopupEx(arg);
	}

	void OnButton_btn_nation_flag(GameObject btnObj)
	{
		PopupInfo popupInfo = new PopupInfo();

		popupInfo.popupType = PopupManager.POPUPTYPE.NATIONAL_FLAG_SETTING;

		National_Flag_Setting_Popup.ARG arg = new National_Flag_Setting_Popup.ARG();

		// Opens the flag setting popup in its LOBBY mode.
		arg.type = National_Flag_Setting_Popup.TYPE.LOBBY;

		popupInfo.arg = arg;

		PopupManager.ShowPopupEx(popupInfo);
	}

	public void OnButton_btn_shop(GameObject btnObj)
	{
		// A locked shop shows the lock popup and stops there. Otherwise this popup closes, then
		// the shop type is set, a voice clip plays and the scene changes.
		if( LockButtonInfo.isShopLock )
		{
			LockButtonInfo.ShowPopup();
			return;
		}

		Close();

		GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.IAP_SUBSCRIPTION;
		SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Voice_Lobby_ShopTouch", isBGM = false});
		GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SHOP);
	}

	public void OnButton_btn_share_record(GameObject btnObj)
    {
        // Without a login, only the alert popup opens. With a login, the "publish_actions"
        // permission is requested; only if it is granted is a screenshot taken and the popup
        // closed, and a refusal does nothing.
        if(!Manager.userAdapter.IsLogined)
        {
            PopupManager.ShowPopupEx(new PopupInfo
            {
                popupType = PopupManager.POPUPTYPE.FACEBOOK_ALERT
            });

            return;
        }
        Manager.userAdapter.RequestPermissionAndDo("publish_actions", (success) => {
            if (success)
            {
                Singleton<ScreenshotController>.instance.TakeScreenshot(SNS_REWARD_TYPE.SNS_REWARD_TYPE_BEGIN);
                Close();
            }
        });
    }
}
