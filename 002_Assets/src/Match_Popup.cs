/*
 * Shows the matchmaking wait popup and drives it with named coroutines from Initialize: a looping
 * text flip animation, a poll for isInGameReady, a server query for the estimated wait time, and a
 * rotating tip label. When CoWaitForStart sees isInGameReady, it stops the time and tip loops,
 * plays a two-second end effect and calls StartGame. StartGame either changes to the game scene or
 * opens the skill setting popup for a quick match, then closes the popup. Hiding the cancel button
 * starts a watchdog that clears the network and shows the disconnect popup if the object is still
 * alive when the wait ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObveVik.Packet;
using GodLib;


//
// 매칭팝업의 멀티플레이 게임시작 큐를 검색하는 화면
//
public class Match_Popup : POPUP_Base
{
	const string _FLIP_IN_START  = "match_popup_text_flip_in_start";
	const string _FLIP_IN        = "match_popup_text_flip_in";
	const string _FLIP_OUT       = "match_popup_text_flip_out";
	const string _NONE_FLIP      = "match_popup_none_flip";
	const string _NONE_FLIP_START= "match_popup_none_flip_start";

	/// <summary>
	/// Seconds between wait-time queries until the first server response supplies its own
	/// refreshDelay.
	/// </summary>
	const int DEFAULT_REFRESH_DELAY = 5;

	GameObject _goBtnCancel;
	/// <summary>
	/// Set by SetWaitForMatch; once true, CoCancle quits without sending the leave-match packet.
	/// </summary>
	bool	_matchingSuccess;
	public bool	_IsQuickMatch = false;

	GameObject _goFlip1;
	GameObject _goFlip2;
	GameObject _goFlipNone;
	GameObject _goMatch2Sec;

	GameObject _goOptionTeam;
	GameObject _goOptionSolo;

	UILabel _lblTitle;
	UILabel _lbTime; 
	UILabel _lbDesc;	

	/// <summary>
	/// Finds the labels and option objects, and picks the Korean or English flip text pair from the
	/// current language so that only that pair is animated.
	/// </summary>
	void InitComponent()
	{
		_lblTitle 		= util.GetComponent<UILabel>(gameObject, "title/Label", false);
		_lbTime 		= util.GetComponent<UILabel>(gameObject, "tip/Label", false);
		_lbDesc			= util.GetComponent<UILabel>(gameObject,"tip/Label_2", false);
		_goOptionSolo	= util.Find(gameObject, "title/option/info_solo", false);
		_goOptionTeam 	= util.Find(gameObject, "title/option/info_team", false);

		_goBtnCancel	= util.Find(gameObject, "btn_cancel", false);

		// 셔플 텍스트 컴포넌트
		_goFlipNone 	= util.Find(gameObject, "flip/none", false);
		_goMatch2Sec 	= util.Find(gameObject, "eff_end_match_2sec", false);

		if(ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_KOREAN)
		{
			_goFlip1 		= util.Find(gameObject, "flip/KOR_01", false);
			_goFlip2 		= util.Find(gameObject, "flip/KOR_02", false);						
		}
		else 
		{
			_goFlip1 		= util.Find(gameObject, "flip/ENG_01", false);
			_goFlip2 		= util.Find(gameObject, "flip/ENG_02", false);			
		}		

		_goFlip1.SetActive(true);
		_goFlip2.SetActive(true);
	}

	public override void Initialize()
	{
		base.Initialize();

		InitComponent();
		
		// Re-initializing a pooled popup would otherwise run a second copy of every loop alongside
		// the first.
		StopAllCoroutines();

		// 초보레슨 시작했을 때 카운트 한다.
		if(GameGlobal.Instance().currentGradeType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE)
		{
			var guiCom = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIclass>();
			if(guiCom != null)
				guiCom._CurNewbieTryCount ++;
		}

		GUIManager.Instance.GetChat().HideImmediately();

		_lbTime.text 		= string.Empty;
		_lbDesc.text 		= string.Empty;

		bool isTeamPlay 		= DataManager.instance.IsPlayTypeTeam(GameGlobal.Instance().currentGradeType);

		_goOptionTeam.SetActive(isTeamPlay);
		_goOptionSolo.SetActive(!isTeamPlay);


		// The coroutines are started by string name because Unity's StopCoroutine(string), used in
		// CoWaitForStart and SetActiveBtnCancel, only stops coroutines started that way.
		StartCoroutine("CoWaitForReady");
		StartCoroutine("CoWaitForStart");
		StartCoroutine("CoRefreshWaitTime");			// 매치팝업 예상시간
		StartCoroutine("CoChangeDesc");

		// The device back button calls the same handler as the cancel button.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_cancel");
	}

	public void SetEstimatedWaitTime(long tick)
	{
		// The comments treat tick as seconds: 0 to 10 shows Waiting_Time_02 with 10, 11 to 30
		// shows it with 30, and 31 to 60 shows Waiting_Time_03 with 1; any negative value, such as
		// the -1 sent on failure, falls through to the unknown text.
		if(0 <= tick && tick <= 10)
		{
			int timek = 10;

			// 10초 까지
			_lbTime.text 		= StringManager.Instance().GetString("Waiting_Time_02", timek);

		}
		else if(10 < tick && tick <= 30)
		{
			int timek = 30;
			
			// 30초 까지 
			_lbTime.text 		= StringManager.Instance().GetString("Waiting_Time_02", timek);
		}
		else if(30 < tick && tick <= 60)
		{

			int timek = 1;

			// 1분 까지 
			_lbTime.text 		= StringManager.Instance().GetString("Waiting_Time_03", timek );
		}
		else if(60 < tick)
		{
			// Whole minutes rounded down, so 150 seconds gives 2 and 119 seconds gives 1.
			int timek = (int)(tick/60);

			// 1분 이상
			_lbTime.text 		= StringManager.Instance().GetString("Waiting_Time_04", timek);
			
		}	
		else
		{
			// Time unknown
			_lbTime.text 		= StringManager.Instance().GetString("Waiting_Time_unknown");
		}	
	}

	public void SetWaitForMatch()
	{
		// Marking success before hiding the button means a cancel tap still waiting in CoCancle is
		// dropped.
		_matchingSuccess = true;

		SetActiveBtnCancel(false);
	}

	void SetActiveBtnCancel(bool flag)
	{
		MLog.Log("SetActiveBtnCancel():" + flag);

		_goBtnCancel.SetActive(flag);

		// Stopping first keeps at most one watchdog pending; the watchdog only starts again when
		// the button is hidden.
		StopCoroutine("CoWaitAndDisconnect");
		if(!flag)
			StartCoroutine("CoWaitAndDisconnect");
	}

	IEnumerator CoWaitAndDisconnect()
	{
		// Unity's overloaded == reports a destroyed component as null, so the popup closing before
		// or during the wait ends the watchdog quietly.
		if(this == null || gameObject == null)
			yield break;

		// The wait length comes from UI define data, so a zero or small value triggers the
		// disconnect almost at once.
		int waitSec = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.MATCH_DISCONNECT_WAIT_TIME);
		yield return new WaitForSeconds(waitSec);

		if(this == null || gameObject == null)
			yield break;

		MLog.LogCritical("Dopopup_common_match CoWaitAndDisconnect");

		// 네트워크를 초기화 한다. 
		NetworkProcess.Instance().Clear();
		
		// 네트워크 끊김 팝업
		NetworkProcess.Instance().ShowDisconnectPopup(string.Empty, false);
	}

	/// <summary>
	/// 네트워크 접속 대기 처리 코루틴
	/// </summary>
	/// <returns></returns>
	IEnumerator CoWaitForReady()
	{
		_goFlip1.GetComponent<Animation>().Play(_FLIP_IN_START);

		// The hidden none object's animation sets the pace: each flip step waits for its clip to
		// finish before swapping which text flips in and out.
		yield return StartCoroutine(util.WaitAnimation(_goFlipNone.GetComponent<Animation>(), _NONE_FLIP_START));

		while(true)
		{
			_goFlip1.GetComponent<Animation>().Play(_FLIP_OUT);
			_goFlip2.GetComponent<Animation>().Play(_FLIP_IN);

			yield return StartCoroutine(util.WaitAnimation(_goFlipNone.GetComponent<Animation>(), _NONE_FLIP));

			_goFlip1.GetComponent<Animation>().Play(_FLIP_IN);
			_goFlip2.GetComponent<Animation>().Play(_FLIP_OUT);

			yield return StartCoroutine(util.WaitAnimation(_goFlipNone.GetComponent<Animation>(), _NONE_FLIP));
		}
	}

	IEnumerator CoWaitForStart()
	{
		// Polled once per frame; nothing in this class sets the flag to true, it is only read here
		// and cleared in StartGame.
		while(GameGlobal.Instance().isInGameReady == false)
		{
			yield return null;
		}

		// Freezes the wait time and tip text so they cannot change while the end effect plays.
		StopCoroutine("CoRefreshWaitTime");
		StopCoroutine("CoChangeDesc");
		_lbDesc.gameObject.SetActive(false);
		_lbTime.gameObject.SetActive(false);
		_goMatch2Sec.SetActive(true);

		yield return new WaitForSeconds(2);
		
		StartGame();
	}

	/// <summary>
	/// 예상시간 갱신 코루틴
	/// </summary>
	/// <returns></returns>
	IEnumerator CoRefreshWaitTime()
	{
		// The short delay lets Initialize finish before the first request is sent.
		yield return new WaitForSeconds(0.2f);

		int playType 	= (int)GameGlobal.Instance().currentGradeType;
		int mapID 		= (int)GameGlobal.Instance().curMapID;
		int refreshDelay = DEFAULT_REFRESH_DELAY;
		bool bFailure = false;

		while(true)
		{
			if(bFailure)
				break;

			// response wait을 걸면 타임아웃으로 disconnect가 되어 버린다.

			WebNetworkMgr.instance.SendMatchWaitingTimeExpectation( pw => 
			{
				// Runs when the response arrives, so the delay it sets is used by the wait after
				// the next request, not the one already running.
				if(util.Disconnected(this) || !pw._Success)
				{
					SetEstimatedWaitTime(-1);
					refreshDelay = 1;
					// The loop leaves at its next pass, after waiting the one-second delay set
					// just above if the callback came before that wait began.
					bFailure = true;
				}
				else
				{
					var data = pw._ReceivePacket as ObveVik.Packet.PacketReceiveMatchWaitingTimeExpectation;
					SetEstimatedWaitTime(data.expectation);
					refreshDelay = data.refreshDelay;
				}	
			}, playType, mapID, false);

			yield return new WaitForSeconds(refreshDelay);
		}
	}

	IEnumerator CoChangeDesc()
	{
		// Counts roughly one-second steps: passes 0 to 4 show Waiting_Time_05, 5 to 14 show
		// Waiting_Time_06, and at 15 Waiting_Time_07 is set and the loop ends.
		int cnt = 0;
		while(true)
		{
			if(5 > cnt) // 0 ~ 4초    
			{
				_lbDesc.text  = StringManager.Instance().GetString("Waiting_Time_05");

			}
			else if(15 > cnt) // 5 ~ 14초
			{
				_lbDesc.text   = StringManager.Instance().GetString("Waiting_Time_06");

			}
			else // 15초 이상
			{
				_lbDesc.text   = StringManager.Instance().GetString("Waiting_Time_07");
				break;
			}

			cnt ++;

			yield return new WaitForSeconds(1);
		}
	}
	
	void StartGame()
	{
		// Hiding the cancel button also arms the disconnect watchdog, so the scene change or popup
		// must happen before MATCH_DISCONNECT_WAIT_TIME runs out.
		SetActiveBtnCancel(false);

		// If a disconnect popup is already open, the popup stays as it is and the game does not
		// start.
		if(NetworkProcess.Instance()._showDisconnectPopup == true)
			return;
		
		// Clears the flag so a later match popup waits for a fresh ready signal.
		GameGlobal.Instance().isInGameReady = false;
		
		if(_IsQuickMatch == false)
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GAME, false);
		}
		else
		{
			PopupInfo popup = new PopupInfo();
			popup.popupType 	= PopupManager.POPUPTYPE.SETTING_SKILL;
			PopupManager.ShowWaitPopupEx(popup);
		}

		// Passing true keeps the lobby music from restarting when the popup closes to enter the
		// game.
		Close(true);
	}

	public void Close(bool byGameStart = false)
	{
		// Only a close that is not a game start, such as one called from outside, fades the lobby
		// music back in.
		if(byGameStart == false)
		{
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = true,
				soundName = "Sound/BGM_Lobby",
				isFadeOut = true
			});
		}
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	public void OnButton_btn_cancel(GameObject btnobj)
	{
		// Repeated taps restart the check rather than queueing several leave-match sends.
		StopCoroutine("CoCancle");

		StartCoroutine("CoCancle");
	}

	IEnumerator CoCancle()
	{
		// Waiting until the end of the frame lets a match success or ready flag set during the
		// same frame cancel the request.
		yield return new WaitForEndOfFrame();

		if(_matchingSuccess == true)
			yield break;

		if(_goBtnCancel.activeSelf == false)
			yield break;

		if(GameGlobal.Instance().isInGameReady == true)
		{
			yield break;
		}

		// Sent only while the match is unconfirmed, the cancel button is visible and the game is
		// not ready.
		NetworkProcess.Instance().Send_CG_LEAVE_MATCH();
	}
}
