/*
 * Shows a timed notice in a megaphone popup and refreshes it once per second from a coroutine.
 * Init builds the localized message, records the start and end times, and restarts the checker.
 * Each tick stops everything when the scene is before the lobby or the end time has passed.
 * Otherwise it creates, updates or removes the popup according to IsNowShowTime. PopupManager
 * creates the popup object, and its Megaphone_Popup component displays the text.
 */
using UnityEngine;
using System.Collections;
using System;


// PopupManager에서 껍데기를 만들고, 껍데기 안에서 데이터를 뿌리게 된다.
// 껍데기는 Megaphone_Popup 이다.

class MegaphoneManager : Singleton<MegaphoneManager>
{
	[SerializeField] Define.NOTICE_TARGET_TYPE _targetType;
	[SerializeField] long _duration;
	[SerializeField] long _period;
	[SerializeField] long _endTime;
	[SerializeField] long _startTime;
	[SerializeField] string _msg;
	[SerializeField] string _param;
	Coroutine _coMegaPhoneChecker;

	GameObject _goPopup;

	public MegaphoneManager()
	{
		_targetType = Define.NOTICE_TARGET_TYPE.NOTICE_TARGET_USER_ALL;
		_duration = 0;
		_period = 0;
		_msg = string.Empty;
		_param = string.Empty;
	}

	public void Init(Define.NOTICE_TARGET_TYPE targetType, long duration, long period, 
		string stringID, string sParam, long endTime)
	{
		_targetType = targetType;
		_duration = duration;
		_period = period;

		// A non-empty comma-separated parameter string is passed to Format; e.g. "3,5" supplies
		// two arguments.
		string[] arrParam = (sParam == null || sParam == string.Empty) ? null : sParam.Split(',');
		if (arrParam != null && arrParam.Length > 0)
		{
			_msg = StringManager.Instance().Format(stringID, arrParam);
		}
		else
		{
			_msg = StringManager.Instance().GetString(stringID);
		}

		_startTime = TimeManager.GetCurrntUTCTime();
		_endTime = endTime;

		// Without a period the notice is one window, so the end time becomes start plus duration
		// and the endTime argument is dropped.
		if (_period <= 0)
		{
			_endTime = _startTime + _duration;
		}
		
		StartMegaphone();
	}
	
	void StartMegaphone()
	{
		// Stopping first keeps this manager at one checker coroutine and one popup.
		StopMegaphone();

		_coMegaPhoneChecker = StartCoroutine("CoMegaPhoneChecker");
	}

	void StopMegaphone()
	{
		if (_coMegaPhoneChecker != null)
		{
			StopCoroutine(_coMegaPhoneChecker);
			_coMegaPhoneChecker = null;
		}

		RemovePopup();
	}

	IEnumerator CoMegaPhoneChecker()
	{
		while (true)
		{
			GameGlobal.SCENE curScene = GameGlobal.Instance().GetCurrentScene();
			if (curScene < GameGlobal.SCENE.SCENE_LOBBY)
			{
				StopMegaphone();
				yield break;
			}

			// An end time of 0 disables this check.
			if (_endTime != 0 && TimeManager.GetCurrntUTCTime() >= _endTime)
			{
				StopMegaphone();
				yield break;
			}

			if (IsNowShowTime())
			{
				// 칸들이마다 호출해서 있으면 가장 마지막 업데이트, 없으면 맨 위에 생성
				if (IsValidPopup() == false)
				{
					// 칸들이에서 찾아보지만 유효하지 않을 경우는 새로 생성
					RemovePopup();
					MakePopup();
				}
				else
				{
					SetPopupMessage(_msg);
				}
			}
			else
			{
				RemovePopup();
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	bool IsNowShowTime()
	{
		if (string.IsNullOrEmpty(_msg))
		{
			return false;
		}

		// Lobby-only notices are hidden during the game scene.
		if (_targetType == Define.NOTICE_TARGET_TYPE.NOTICE_TARGET_USER_IN_LOBBY &&
			(GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME))
				return false;

		if (_startTime > TimeManager.GetCurrntUTCTime())
		{
			return false;
		}
		if (_duration <= 0)
		{
			return false;
		}

		// With a period, the notice shows during the first duration seconds of each cycle; e.g.
		// period 600 and duration 60 shows at 30 s and 630 s elapsed but not at 90 s.
		long elapsedSecTime = TimeManager.GetCurrntUTCTime() - _startTime;
		if(_period <= 0)
			return (_duration > elapsedSecTime) ? true : false;
		long currentTick = elapsedSecTime % _period;
		return (_duration > currentTick) ? true : false;
	}

	void MakePopup()
	{
		if (IsValidPopup() == true)
		{
			_goPopup.SetActive(true);
			SetPopupMessage(_msg);
		}
		else
		{
			PopupInfo info = new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.MEGAPHONE,
				alwaysOnTop = true,		// 항상 화면 맨 위로
				tintBackBoard = false,	// 백보드 투명하게 해서 상호작용 되지 않도록 함.
				arg = _msg
			};
			_goPopup = PopupManager.ShowPopupEx(info);
			
			// The back board is hidden so the popup doesn't block input behind it.
			GameObject goBackBoard = util.Find(_goPopup,"back_board");
			if(goBackBoard != null )
				goBackBoard.SetActive(false);
		}
	}

	void RemovePopup()
	{
		if (_goPopup == null)
		{
			return;
		}

		// A popup still under a parent closes through Megaphone_Popup when that component is
		// present; otherwise the object is destroyed, and the reference is dropped in every case.
		if (IsValidPopup() == true)
		{
			Megaphone_Popup popupMegaphone = _goPopup.GetComponent<Megaphone_Popup>();
			if (popupMegaphone != null)
			{
				popupMegaphone.Close();
			}
			else
			{
				GameObject.Destroy(_goPopup);
			}
		}
		else
		{
			GameObject.Destroy(_goPopup);
		}
		_goPopup = null;
	}

	bool IsValidPopup()
	{
		// Valid means the object still exists and is attached under a parent.
		if (_goPopup != null && _goPopup.transform != null && _goPopup.transform.parent != null)
		{
			return true;
		}
		return false;
	}

	bool SetPopupMessage(string msg)
	{
		if (IsValidPopup() == false)
		{
			return false;
		}
		Megaphone_Popup popupMegaphone = _goPopup.GetComponent<Megaphone_Popup>();
		popupMegaphone.SetMessage(msg);
		return true;
	}
}
