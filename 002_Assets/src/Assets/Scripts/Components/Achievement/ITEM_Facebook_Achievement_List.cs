/*
 * Fills one row of a Facebook achievement list from an AchievementInfo. Awake caches the child
 * widgets by path, and Initialize stores the info, looks up its display record by seq and calls
 * Refresh. Refresh works out a two-value state, then writes the grade, title, description,
 * progress gauge and reward, and finally toggles the in-progress and complete markers.
 * SetRewardInfo always switches the in-progress object on, so the marker toggle must come after it
 * or a finished row would show as in progress.
 */
using UnityEngine;

public class ITEM_Facebook_Achievement_List : MonoBehaviour {

	/// <summary>
	/// The grade label is blanked when group_maxStep is below this, so a group with 0 max steps
	/// shows no grade text.
	/// </summary>
	private const int _BASE_GRADE = 1;
	private const int _MAX_GRADE = 3;

	private UILabel _lblTitle;
	private UILabel _lblDesc;
	private UITexture _txtrRewardItem;
	private UILabel _lblRewardItemValue;
	private GameObject _objComplete;
	private GameObject _objIng;
	private UILabel _lblGauge;
	private UILabel _lblGrade;

	private AchievementInfo _missionInfo;
	private FACEBOOK_ACHIEVEMENT_DISPLAY_INFO _facebook_archive_mission;

	private enum STATE
	{
		NONE,
		DOING,
		DONE
	}
	private STATE _state;

	void Awake ()
	{
		InitComponent();
	}

	private void InitComponent ()
	{
		_lblTitle               = util.GetComponent<UILabel>(gameObject, "lb_name", false);
		_lblDesc                = util.GetComponent<UILabel>(gameObject, "lb_info", false);
		_txtrRewardItem         = util.GetComponent<UITexture>(gameObject, "img/list_box/img_item", false);
		_lblRewardItemValue     = util.GetComponent<UILabel>(gameObject, "lb_reward", false);
		_objComplete            = util.Find(gameObject, "complete", false);
		_objIng                 = util.Find(gameObject, "btn_ing", false);
		_lblGauge               = util.GetComponent<UILabel>(gameObject, "btn_ing/missionCountLabel", false);
		_lblGrade               = util.GetComponent<UILabel>(gameObject, "lb_step", false);
	}

	public void Initialize (AchievementInfo info)
	{
		_missionInfo = info;
		// This lookup may return null, and Refresh then leaves the title empty instead of reading
		// a string index.
		_facebook_archive_mission = DataManager.instance.GetFacebookAchievementDisplayInfo(_missionInfo.seq);

		Refresh();
	}

	private void Refresh ()
	{
		SetState();

		// 등급
		if (_missionInfo.group_maxStep < _BASE_GRADE)
			_lblGrade.text = string.Empty;
		else
			_lblGrade.text = StringManager.Instance().GetSpecialString("FB_ui_019", _missionInfo.group_step, _missionInfo.group_maxStep);

		// 업적이름
		string title = string.Empty;
		if (_facebook_archive_mission != null)
			title = StringManager.Instance().GetString(_facebook_archive_mission.titleStringIndex);
		_lblTitle.text = title;

		// 업적설명
		string arg1 = _missionInfo.mission_arg1.ToString();
		// Only targets above 100000 are abbreviated. 100000 prints in full, while 150000 goes
		// through GetSimpleStringFromMoney and gets a trailing space in every language except
		// Japanese.
		if (_missionInfo.mission_arg1 > 100000)
			arg1 = StringManager.Instance().GetSimpleStringFromMoney(_missionInfo.mission_arg1) + ((ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_JAPANESE) ? string.Empty : " ");
		_lblDesc.text = StringManager.Instance().GetSpecialString(_missionInfo.desc, arg1);

		// 게이지
		{
			// 목표값
			long totalVal = _missionInfo.mission_arg1;
			// 현재값
			long val = System.Math.Min(totalVal, _missionInfo.mission_cval);

			// Progress is clamped to the target, so a cval of 15 against an arg1 of 10 shows 10 /
			// 10. The gauge abbreviates from 10000 upward, a lower threshold than the description
			// uses.
			string valueString = val.ToString();
			if (val >= 10000)
				valueString = StringManager.Instance().GetSimpleStringFromMoney(val);
			string totalValueString = totalVal.ToString();
			if (totalVal >= 10000)
				totalValueString = StringManager.Instance().GetSimpleStringFromMoney(totalVal);

			// The slash and the target are wrapped in NGUI color markup, opened by the bracketed
			// color code and closed by [-].
			_lblGauge.text = string.Format("{0} [ffd338]/ {1}[-]", valueString, totalValueString);
		}

		// 보상
		SetRewardInfo();

		// DOING keeps the in-progress object that SetRewardInfo just enabled. DONE hides it and
		// shows the complete marker instead.
		if (_state == STATE.DOING) {
			_objComplete.SetActive(false);
		} else {
			_objIng.SetActive(false);
			_objComplete.SetActive(true);
		}
	}

	private void SetState ()
	{
		// Completion alone is not enough for DONE: a met goal whose reward has not been taken
		// stays DOING.
		bool complete = _missionInfo.mission_cval >= _missionInfo.mission_arg1; // 미션 달성 조건 충족?
		bool rewarded = _missionInfo.platform_facebook_rewarded > 0; // 보상 수령 조건 충족?

		if (complete && rewarded)
			_state = STATE.DONE;
		else
			_state = STATE.DOING;
	}

	private void SetRewardInfo ()
	{
		_objIng.SetActive(true);

		// The reward type is stored as an integer and cast straight to the item type enum used for
		// the texture and count lookups.
		Define.ITEM_TYPE itemType = (Define.ITEM_TYPE)_missionInfo.platform_facebook_reward_type;
		int itemInfoID = _missionInfo.platform_facebook_reward_info;
		long itemValue = _missionInfo.platform_facebook_reward_value;

		var textureName = StringManager.Instance().GetTextureNameFromItemType(itemType, itemInfoID);
		UtilForNGUI.SetTexture2(_txtrRewardItem, textureName);
		_lblRewardItemValue.text = StringManager.Instance().GetItemCountString(itemType, itemValue, itemInfoID);
	}
}
