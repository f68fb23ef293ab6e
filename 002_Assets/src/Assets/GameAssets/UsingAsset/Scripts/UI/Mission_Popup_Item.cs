/*
 * Draws one row of the mission list and forwards its button clicks to the owning Mission_Popup.
 * Awake binds the child widgets and wires the quit and reward buttons. Initialize then stores the
 * mission, the owner and the new flag, and calls Refresh. Refresh sets the fixed texts:
 * description, reward, step label, event ribbon and new mark. It ends by calling
 * UpdateVariableData, which is public and sets the state-dependent buttons, remaining time and
 * progress. When a mission has expired and the mission manager marks it failed, the whole popup is
 * told to rebuild instead.
 */
using UnityEngine;
using System;
using GodLib;


public class Mission_Popup_Item : MonoBehaviour
{
	UILabel _lblMissionName;
	UILabel _lblMissionNameStep;
	GameObject _goMarkEventMission;
	UILabel _lblMissionStep;
	UILabel _lblRemainTime;
	UITexture _txtrRewardItem;
	UILabel _lblReward;
	UILabel _lblRewardStep;
	UIButton _btnMissionQuit;
	UIButton _btnGetReward;
	GameObject _goMissionIng;
	UILabel _lblMissionProgress;
	GameObject _goNonStepMission;
	GameObject _goStepMission;
	GameObject _goNewMark;

	/// <summary>
	/// Initialize clears this flag, and UpdateVariableData sets it when the mission is in the
	/// failed state.
	/// </summary>
	bool _bIsExpired;
	bool _bIsNew;
	Mission_Popup _goMissionPopup;

	/// <summary>
	/// Set only by Initialize. Refresh does nothing while it is null.
	/// </summary>
	public USER_MISSION_INFO _missionInfo
	{
		get; private set;
	}

	void Awake()
	{
		InitComponent();
	}

	void InitComponent()
	{
		_lblMissionName = util.GetComponent<UILabel>(gameObject, "mission_nonstep/label_missionName");
		_lblMissionNameStep = util.GetComponent<UILabel>(gameObject, "mission_step/label_missionName");
		_goMarkEventMission = util.Find(gameObject, "special_ribbon");
		_lblMissionStep = util.GetComponent<UILabel>(gameObject, "mission_step/label");
		_lblRemainTime = util.GetComponent<UILabel>(gameObject, "Timer");
		_txtrRewardItem = util.GetComponent<UITexture>(gameObject, "img/list_box/img_item");
		_lblReward = util.GetComponent<UILabel>(gameObject, "mission_nonstep/count");
		_lblRewardStep = util.GetComponent<UILabel>(gameObject, "mission_step/count");
		_btnMissionQuit = util.GetComponent<UIButton>(gameObject, "btn_quit");
		_btnGetReward = util.GetComponent<UIButton>(gameObject, "btn_reward");
		_goMissionIng = util.Find(gameObject, "btn_ing");
		_lblMissionProgress = util.GetComponent<UILabel>(gameObject, "btn_ing/missionCountLabel");
		_goNonStepMission = util.Find(gameObject, "mission_nonstep");
		_goStepMission = util.Find(gameObject, "mission_step");
		_goNewMark = util.Find(gameObject, "new");

		UIEventListener.Get(_btnMissionQuit.gameObject).onClick = OnButton_btnMissionQuit;
		UIEventListener.Get(_btnGetReward.gameObject).onClick = OnButton_btnGetReward;
	}

	public void Initialize(USER_MISSION_INFO missionInfo, Mission_Popup goMissionPopup, bool bIsNew)
	{
		_goMissionPopup = goMissionPopup;
		_missionInfo = missionInfo;
		_bIsExpired = false;
		_bIsNew = bIsNew;

		Refresh();
	}

	void Refresh()
	{
		if (_missionInfo == null)
			return;

		// The step layout is used only for event missions that have more than one total step and
		// at least one step reached. For example, total_step 3 with step 0 still uses the non-step
		// layout.
		Int64 step_cnt = _missionInfo.total_step;
		Int64 cur_cnt = _missionInfo.step;
		Boolean bStep = false;
		if (IsEventMission()) {
			if (step_cnt > 1 && cur_cnt > 0) {
				bStep = true;
			}
		}

		_lblMissionName.text = "-";
		_lblMissionNameStep.text = "-";

		// Objectives above 100000 are shortened with GetSimpleStringFromMoney, plus a trailing
		// space except in Japanese. 50000 stays as "50000". The description string is a format
		// with {0} for this objective.
		string objective = _missionInfo.complete_arg1.ToString ();
		if (_missionInfo.complete_arg1 > 100000) {
			objective = StringManager.Instance ()
				.GetSimpleStringFromMoney (_missionInfo.complete_arg1) 
				+ (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_JAPANESE ? string.Empty : " ");
		}

		string desc = StringManager.Instance().GetString(_missionInfo.desc);

		if (!bStep) {
			_lblMissionName.text = string.Format (desc, objective);
		} else {
			_lblMissionNameStep.text = string.Format (desc, objective);
		}

		if (!bStep)
		{
			_lblReward.text = StringManager.Instance().GetItemCountString
				((Define.ITEM_TYPE)_missionInfo.rewardItemType, _missionInfo.rewardItemValue, _missionInfo.rewardIteminfo_ID, true);
		}else {
			_lblRewardStep.text = StringManager.Instance().GetItemCountString
				((Define.ITEM_TYPE)_missionInfo.rewardItemType, _missionInfo.rewardItemValue, _missionInfo.rewardIteminfo_ID, true);
		}

		string textureName = StringManager.Instance().GetTextureNameFromItemType
			((Define.ITEM_TYPE)_missionInfo.rewardItemType, _missionInfo.rewardIteminfo_ID);
		UtilForNGUI.SetTexture2(_txtrRewardItem, textureName);

		if (bStep) {
			_goStepMission.SetActive (true);
			_goNonStepMission.SetActive (false);

			string textstep = string.Empty;

			// The final step is checked first, so step 2 of 2 shows mission_ui_009, not
			// mission_ui_008. Steps 1 to 10 each have their own key. Any other step, such as 11 of
			// 15, uses mission_ui_003 formatted with the current and total counts.
			if (cur_cnt == step_cnt) {
				textstep = StringManager.Instance ().GetString ("mission_ui_009");
			} else if (cur_cnt == 1) {
				textstep = StringManager.Instance ().GetString ("mission_ui_007");
			} else if (cur_cnt == 2) {
				textstep = StringManager.Instance ().GetString ("mission_ui_008");
			} else if (cur_cnt == 3) {
				textstep = StringManager.Instance ().GetString ("mission_ui_011");
			} else if (cur_cnt == 4) {
				textstep = StringManager.Instance ().GetString ("mission_ui_012");
			} else if (cur_cnt == 5) {
				textstep = StringManager.Instance ().GetString ("mission_ui_013");
			} else if (cur_cnt == 6) {
				textstep = StringManager.Instance ().GetString ("mission_ui_014");
			} else if (cur_cnt == 7) {
				textstep = StringManager.Instance ().GetString ("mission_ui_015");
			} else if (cur_cnt == 8) {
				textstep = StringManager.Instance ().GetString ("mission_ui_016");
			} else if (cur_cnt == 9) {
				textstep = StringManager.Instance ().GetString ("mission_ui_017");
			} else if (cur_cnt == 10) {
				textstep = StringManager.Instance ().GetString ("mission_ui_018");
			} else {
				textstep = string.Format (StringManager.Instance ().GetString ("mission_ui_003"), cur_cnt, step_cnt);
			}

			_lblMissionStep.SetText (textstep);
		}else {
			_goStepMission.SetActive (false);
			_goNonStepMission.SetActive (true);
			_lblMissionStep.SetText (string.Empty);
		}

		// The ribbon marks event missions. The new mark appears only on non-event missions that
		// were passed in as new.
		_goMarkEventMission.SetActive(IsEventMission());

		if (!IsEventMission () && _bIsNew) {
			_goNewMark.SetActive (true);
		}else {
			_goNewMark.SetActive (false);
		}

		UpdateVariableData();
	}

	public void UpdateVariableData()
	{
		// 활성화되지 않은 경우(Deactivate하고 있지만 아직 Refresh호출이 될 수는 있는 경우) 동작하지 않도록 한다.
		if (!gameObject.activeSelf)
			return;

		// Remaining time is in seconds, matching showRemainTime's DAY_SEC check. Once it reaches
		// zero, SetFailTaskAB is tried. If it returns true, the popup rebuilds its UI and this row
		// stops here. If it returns false, the row is drawn from its current state.
		Int64 remainTime = _missionInfo.expire_time - TimeManager.GetCurrntUTCTime();
		if (remainTime <= 0) {
			bool ret = GameGlobal.Instance ()._missionManager.SetFailTaskAB (_missionInfo.mission_seq);
			if (ret) {
				_goMissionPopup.RefreshUI ();
				return;
			}
		}

		Define.USER_MISSION_STATE state = (Define.USER_MISSION_STATE)_missionInfo.state;

		if (state == Define.USER_MISSION_STATE.USER_MISSION_STATE_WAITING_REWARD)
		{
			_btnMissionQuit.gameObject.SetActive(false);
			_btnGetReward.gameObject.SetActive(true);
			_goMissionIng.SetActive(false);

			// A mission waiting for its reward shows only the reward button, with the timer still
			// running.
			showRemainTime(remainTime);

			_lblMissionProgress.text = string.Empty;
		}
		else if (state == Define.USER_MISSION_STATE.USER_MISSION_STATE_FAILED)
		{
			_btnMissionQuit.gameObject.SetActive(true);
			_btnGetReward.gameObject.SetActive(false);
			_goMissionIng.SetActive(false);

			// A failed mission shows only the quit button. Passing 0 clears the timer text.
			showRemainTime(0);

			_lblMissionProgress.text = string.Empty;

			_bIsExpired = true;
		}
		else if (state == Define.USER_MISSION_STATE.USER_MISSION_STATE_ACTIVE)
		{
			_btnMissionQuit.gameObject.SetActive(false);
			_btnGetReward.gameObject.SetActive(false);
			_goMissionIng.SetActive(true);

			showRemainTime(remainTime);

		
			// Progress is capped at the target, so cval 120 of 100 shows "100 / 100". Counts of
			// 10000 or more are shortened unless the mission counts blocks. The [a5a5a5]…[-] tags
			// are NGUI colour markup that greys the "/ total" part.
			Int64 totalCount = _missionInfo.complete_arg1;
			Int64 currentCount = Math.Min(totalCount, _missionInfo.cval);

			var currentCount_text = currentCount.ToString();
			var totalCount_text = totalCount.ToString();

			if (currentCount >= 10000  && _missionInfo.complete_type != (int)Define.MISSION_COMPLETE_TYPE.DO_BLOCKS_NUM)
			{
				currentCount_text = StringManager.Instance().GetSimpleStringFromMoney(currentCount);
			}
			if (totalCount >= 10000  && _missionInfo.complete_type != (int)Define.MISSION_COMPLETE_TYPE.DO_BLOCKS_NUM)
			{
				totalCount_text = StringManager.Instance().GetSimpleStringFromMoney(totalCount);
			}

			_lblMissionProgress.text = string.Format("{0} [a5a5a5]/ {1}[-]", currentCount_text, totalCount_text);
		}
		else
		{
			// Any other state is only logged, and the widgets keep their previous values.
			var errString = string.Format("처리할 수 없는 미션 상태 ({0}) - mission_seq : {1}",
					state.ToString(), _missionInfo.mission_seq);
			MLog.LogError(errString);
		}

	}

	private void showRemainTime(Int64 remainTime)
	{
		// More than 30 days left shows the fixed mission_ui_010 text. A positive time is formatted
		// with TimeToStr. Zero or less clears the label.
		if (remainTime > TimeManager.DAY_SEC * 30)
		{
			_lblRemainTime.text = StringManager.Instance().GetString("mission_ui_010");
		}
		else if (remainTime > 0)
		{
			_lblRemainTime.text = StringManager.Instance().TimeToStr(remainTime);
		}
		else
		{
			_lblRemainTime.text = string.Empty;
		}
	}

	void OnButton_btnMissionQuit(GameObject obj)
	{
		// Without an owner popup, for example before Initialize, the click is ignored.
		if (_goMissionPopup == null)
			return;

		_goMissionPopup.TryMissionQuit(_missionInfo);
	}

	void OnButton_btnGetReward(GameObject obj)
	{
		if (_goMissionPopup == null)
			return;
		
		// The reward sound plays before the reward request goes to the owner popup.
		SoundInfo info = new SoundInfo();
		info.isBGM = false;
		info.soundName = "Sound/UI_ReceiveReward";
		SoundManager.instance.Play(info);

		_goMissionPopup.TryMissionReward(_missionInfo);
	}

	private bool IsEventMission()
	{
		if (_missionInfo == null)
			return false;

		// Integer division by 100000000 gives zero for any mission_seq from -99999999 to 99999999.
		// So 12345 counts as an event mission, but 100000001 does not.
		return _missionInfo.mission_seq / 100000000 == 0 ? true : false;
	}
}
