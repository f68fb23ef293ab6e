/*
 * Runs the first step of a game-setting popup. It shows one of four button panels, picked by the
 * mode passed to Show (free or ranking) and by the size option stored in the owner's step-0
 * component, and turns a button press into the next action. Initialize must run before Show: it
 * looks up the panels, buttons and label and wires every click to a handler that records a
 * SELECT_TYPE and restarts CoProcessBtn. That coroutine locks input, plays the pressed button's
 * animation and then does one of four things: sets up a free room and changes scene, starts an AI
 * match, opens the owner's instance popup, or shows step 2. It then hides this step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIPopupSettingStep1 : MonoBehaviour {

	/// <summary>
	/// Set by Show and read by CoProcessBtn to choose between the free branch and the ranking
	/// branch.
	/// </summary>
	public TYPE _Type;
	/// <summary>
	/// Set by a click handler just before CoProcessBtn starts. The same handler serves the
	/// same-named button on every panel, so the panel is worked out from _Type and the step-0 size
	/// choice, not from the clicked object.
	/// </summary>
	public SELECT_TYPE _SelectType;

	Setting_Popup _owner;

	GameObject _goFree;
	GameObject _goRanking;
	GameObject _goFreeSmall;
	GameObject _goRankingSmall;

	UILabel _lblDesc;
	
	/// <summary>
	/// Show sets this true and CoProcessBtn sets it false. Every click handler returns early while
	/// it is false, so once a choice is made, further taps cannot restart the coroutine until Show
	/// runs again.
	/// </summary>
	[System.NonSerialized]
	bool _bTouchEnable;

	/// <summary>
	/// Each wrapper only gets its _Go assigned in InitComponent; the four groups match the four
	/// panels.
	/// </summary>
	Setting_Popup.Btn _btnFree1vs1vs1 = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnFree2vs2    = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnFreeAI      = new Setting_Popup.Btn();

	Setting_Popup.Btn _btnRanking1vs1vs1 = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnRanking2vs2    = new Setting_Popup.Btn();

	Setting_Popup.Btn _btnFreeSmall1vs1vs1 = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnFreeSmall1vs1    = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnFreeSmallAI      = new Setting_Popup.Btn();

	Setting_Popup.Btn _btnRankingSmall1vs1vs1 = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnRankingSmall1vs1    = new Setting_Popup.Btn();

	/// <summary>
	/// 컴포넌트.
	/// </summary>
	void InitComponent() {

		//무료
		_goFree = util.Find(gameObject, "step1_free");
		// Each lookup result is dereferenced at once, so every panel must contain these exact
		// child names or InitComponent throws.
		_btnFree1vs1vs1._Go = util.FindChildRecursive(_goFree.transform, "btn_1vs1vs1").gameObject;
		_btnFree2vs2._Go    = util.FindChildRecursive(_goFree.transform, "btn_2vs2").gameObject;
		_btnFreeAI._Go      = util.FindChildRecursive(_goFree.transform, "btn_AI").gameObject;

		// Buttons with the same role share one handler across panels; CoProcessBtn later finds the
		// right button wrapper again.
		UIEventListener.Get(_btnFree1vs1vs1._Go).onClick = OnButton_btn_1vs1vs1;
		UIEventListener.Get(_btnFree2vs2._Go).onClick    = OnButton_btn_2vs2;
		UIEventListener.Get(_btnFreeAI._Go).onClick      = OnButton_btn_AI;

		//순위전
		_goRanking = util.Find(gameObject, "step1_ranking");
		_btnRanking1vs1vs1._Go = util.FindChildRecursive(_goRanking.transform, "btn_1vs1vs1").gameObject;
		_btnRanking2vs2._Go    = util.FindChildRecursive(_goRanking.transform, "btn_2vs2").gameObject;
		UIEventListener.Get(_btnRanking1vs1vs1._Go).onClick = OnButton_btn_1vs1vs1;
		UIEventListener.Get(_btnRanking2vs2._Go).onClick    = OnButton_btn_2vs2;

		//무료(소)
		_goFreeSmall = util.Find(gameObject, "step1_free_small");
		_btnFreeSmall1vs1vs1._Go = util.FindChildRecursive(_goFreeSmall.transform, "btn_1vs1vs1").gameObject;
		// The small panels offer btn_1vs1 where the original panels offer btn_2vs2.
		_btnFreeSmall1vs1._Go    = util.FindChildRecursive(_goFreeSmall.transform, "btn_1vs1").gameObject;
		_btnFreeSmallAI._Go      = util.FindChildRecursive(_goFreeSmall.transform, "btn_AI").gameObject;

		UIEventListener.Get(_btnFreeSmall1vs1vs1._Go).onClick = OnButton_btn_1vs1vs1;
		UIEventListener.Get(_btnFreeSmall1vs1._Go).onClick    = OnButton_btn_1vs1;
		UIEventListener.Get(_btnFreeSmallAI._Go).onClick      = OnButton_btn_AI;

		//순위전(소)
		_goRankingSmall = util.Find(gameObject, "step1_ranking_small");
		_btnRankingSmall1vs1vs1._Go = util.FindChildRecursive(_goRankingSmall.transform, "btn_1vs1vs1").gameObject;
		_btnRankingSmall1vs1._Go    = util.FindChildRecursive(_goRankingSmall.transform, "btn_1vs1").gameObject;
		UIEventListener.Get(_btnRankingSmall1vs1vs1._Go).onClick = OnButton_btn_1vs1vs1;
		UIEventListener.Get(_btnRankingSmall1vs1._Go).onClick    = OnButton_btn_1vs1;

		_lblDesc = util.GetComponent<UILabel>(gameObject, "label_desc");
	}
	
	//-------------------------------------------------------------------------------------------------------
	// MonoBehaviour function
	//-------------------------------------------------------------------------------------------------------
	public void Initialize(Setting_Popup owner) {
		_owner = owner;
		
		// Must come before the AI buttons are hidden, because their _Go fields are only assigned
		// inside InitComponent.
		InitComponent();
		
		// Outside development builds, both free AI buttons stay inactive, so SELECT_TYPE.AI can
		// only be reached while developing.
		if(GameGlobal.IsDeveloping == false) {
			_btnFreeAI._Go.SetActive( false );
			_btnFreeSmallAI._Go.SetActive( false );
		}
	}

	public void Show(TYPE type) {
		_bTouchEnable = true;
		// Turns back on the owner's prev and close buttons that CoProcessBtn switched off.
		_owner.PrevButtonSetActive(true);
		_owner.CloseButtonSetActive(true);
		_owner._CurStep = 1;
		_Type = type;

		gameObject.SetActive(true);

		// All panels are hidden first so that only one ends up visible. If the step-0 choice is
		// neither ORIGINAL nor SMALL, no panel is shown, but the description is still set.
		_goFree.SetActive(false);
		_goRanking.SetActive(false);
		_goFreeSmall.SetActive(false);
		_goRankingSmall.SetActive(false);

		_lblDesc.gameObject.SetActive( true );

		if(type == TYPE.FREE) {
			if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.ORIGINAL) {
				_goFree.SetActive(true);
			}
			else if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.SMALL) {
				_goFreeSmall.SetActive(true);
			}

			_lblDesc.text = StringManager.Instance().GetString( "s2344" );
		}
		else if(type == TYPE.RANKING) {
			if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.ORIGINAL) {
				_goRanking.SetActive(true);
			}
			else if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.SMALL) {
				_goRankingSmall.SetActive(true);
			}

			// The current grade type, cast to int, is the map key. A null entry leaves the
			// description empty.
			CLASS_GRADE_INFO info = DataManager.instance._classGradeInfoMap[(int)GameGlobal.Instance().currentGradeType];
			if(info == null) {
				_lblDesc.text = string.Empty;
			}
			else {
				string typeName = StringManager.Instance().GetStringPlayType( GameGlobal.Instance().currentGradeType );
				// Half of gainJoyMax is shown; for example, a gainJoyMax of 1000 shows as the
				// formatted amount 500.
				string money    = StringManager.Instance().GetStringFromMoney( info.gainJoyMax / 2 );

				_lblDesc.text = StringManager.Instance().GetSpecialString( "channel_getjoy", typeName, money );
			}
		}

		// The coroutine is started by name so it can be stopped by name. Stopping it first keeps
		// at most one pending tutorial check when Show is called again within the delay.
		StopCoroutine( "CoMakeTutorial" );
		StartCoroutine( "CoMakeTutorial" );
	}

	IEnumerator CoMakeTutorial() {
		// Waits 0.1 s after Show before reporting the tutorial condition.
		yield return new WaitForSeconds(0.1f);

		List<string> args = new List<string>();
		args.Add( "Setting_Popup" );
		args.Add( "step1" );
		// The third argument is the group of the current grade type's class info. Unlike in Show,
		// there is no null check here.
		args.Add( DataManager.instance._classGradeInfoMap[(int)GameGlobal.Instance().currentGradeType].group.ToString() );

		GameGuideManager.Instance().OnCustomCondition( args );
	}


	/// <summary>
	/// 숨김.
	/// </summary>
	public void Hide() {
		gameObject.SetActive(false);
	}

	IEnumerator CoProcessBtn() {
		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);

		// Locks further clicks before the first yield, so the animation wait cannot be interrupted
		// by another choice.
		_bTouchEnable = false;
		if(_Type == TYPE.FREE) {
			//----------------------------------------------------------------------
			// 일반
			if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.ORIGINAL) {
				if(_SelectType == SELECT_TYPE._1vs1vs1) {
					// Yielding the returned Coroutine suspends this branch until the button's
					// btn_select animation finishes.
					yield return WaitAnimation(_btnFree1vs1vs1);

					// The room and position info are set before ChangeSceneRoom closes the owner
					// and switches to the room scene.
					FreeRoomSetting(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3);
					ChangeSceneRoom();
				}
				else if(_SelectType == SELECT_TYPE._2vs2) {
					yield return WaitAnimation(_btnFree2vs2);

					FreeRoomSetting(Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4);
					ChangeSceneRoom();
				}
				else if(_SelectType == SELECT_TYPE.AI) {
					yield return WaitAnimation(_btnFreeAI);

					// The grade type is set to the free two-player type, but StartGame_NPCRandom
					// sends the match request as PLAY_TYPE_AI_2.
					FreeRoomSetting(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2);
					StartGame_NPCRandom();
				}
			}
			//----------------------------------------------------------------------
			// 소
			else if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.SMALL) {
				if(_SelectType == SELECT_TYPE._1vs1vs1) {
					yield return WaitAnimation(_btnFreeSmall1vs1vs1);

					FreeRoomSetting(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3);
					ChangeSceneRoom();
				}
				else if(_SelectType == SELECT_TYPE._1vs1) {
					yield return WaitAnimation(_btnFreeSmall1vs1);

					FreeRoomSetting(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2);
					ChangeSceneRoom();
				}
				else if(_SelectType == SELECT_TYPE.AI) {
					yield return WaitAnimation(_btnFreeSmallAI);

					FreeRoomSetting(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2);
					StartGame_NPCRandom();
				}
			}
		}
		else if(_Type == TYPE.RANKING) {
			//----------------------------------------------------------------------
			// 일반
			if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.ORIGINAL) {
				if(_SelectType == SELECT_TYPE._1vs1vs1) {
					yield return WaitAnimation(_btnRanking1vs1vs1);

					// Ranking 1vs1vs1 switches the owner's grade type first, then opens the
					// instance popup with both flags false.
					_owner.ChangeGradeTypeFor_Ranking_1vs1vs1();
					_owner.ShowInstancePopup(false, false);
				}
				else if(_SelectType == SELECT_TYPE._2vs2) {
					yield return WaitAnimation(_btnRanking2vs2);

					// Ranking 2vs2 goes to step 2 in team mode. Step 2's Show updates the owner's
					// step counter, and the Hide below removes this step.
					_owner._Step2.Show(GUIPopupSettingStep2.TYPE.VS_USER_TEAM);
				}
			}
			//----------------------------------------------------------------------
			// 소
			else if(_owner._Step0._SelectType == GUIPopupSettingStep0.SELECT_TYPE.SMALL) {
				if(_SelectType == SELECT_TYPE._1vs1vs1) {
					yield return WaitAnimation(_btnRankingSmall1vs1vs1);

					_owner.ChangeGradeTypeFor_Ranking_1vs1vs1();
					_owner.ShowInstancePopup(false, false);
				}
				else if(_SelectType == SELECT_TYPE._1vs1) {
					yield return WaitAnimation(_btnRankingSmall1vs1);

					_owner.ChangeGradeTypeFor_Ranking_1vs1();
					_owner.ShowInstancePopup(false, false);
				}
			}
		}

		// Runs after every branch, including when no branch matched, so this step always hides
		// once a selection is processed.
		Hide();
	}


	//----------------------------------------------------------------
	// 버튼
	//----------------------------------------------------------------
	void OnButton_btn_AI(GameObject go) {
		// All four handlers follow the same pattern: gate on _bTouchEnable, record the choice,
		// then restart CoProcessBtn by name.
		if(!_bTouchEnable) return;

		_SelectType = SELECT_TYPE.AI;

		StopCoroutine( "CoProcessBtn" );
		StartCoroutine( "CoProcessBtn" );
	}
	void OnButton_btn_1vs1(GameObject go) {
		if(!_bTouchEnable) return;

		_SelectType = SELECT_TYPE._1vs1;

		StopCoroutine( "CoProcessBtn" );
		StartCoroutine( "CoProcessBtn" );
	}
	void OnButton_btn_1vs1vs1(GameObject go) {
		if(!_bTouchEnable) return;

		_SelectType = SELECT_TYPE._1vs1vs1;

		StopCoroutine( "CoProcessBtn" );
		StartCoroutine( "CoProcessBtn" );
	}
	void OnButton_btn_2vs2(GameObject go) {
		if(!_bTouchEnable) return;

		_SelectType = SELECT_TYPE._2vs2;

		StopCoroutine( "CoProcessBtn" );
		StartCoroutine( "CoProcessBtn" );
	}

	/// <summary>
	/// Starts btn_out on the description label without waiting for it. Only the returned Coroutine,
	/// the button's btn_select animation, is awaited by the caller.
	/// </summary>
	Coroutine WaitAnimation(Setting_Popup.Btn btn) {
		_lblDesc.gameObject.GetComponent<Animation>().Play( "btn_out" );
		return StartCoroutine( util.WaitAnimation(btn._Go.GetComponent<Animation>(), "btn_select") );
	}

	public enum SELECT_TYPE {
		AI = 0,
		_1vs1,
		_1vs1vs1,
		_2vs2,
	}

	public enum TYPE {
		FREE = 0,
		RANKING,
	}


	//----------------------------------------------------------------
	// 함수
	//----------------------------------------------------------------
	//무료룸 생성 관련 세팅
	void FreeRoomSetting(Define.PLAY_TYPE playtype) {
		// RoomSetting below reads GameGlobal's currentGradeType after the owner's SetCurGradeType
		// call, so this order is kept.
		_owner.SetCurGradeType( playtype );

		//방정보 세팅
		GameGlobal.Instance().RoomSetting( GameGlobal.Instance().currentGradeType, (int)GameGlobal.Instance().curMapID, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
		
		//위치정보 세팅
		GameGlobal.Instance().MyInfoSetting();
	}
	//AI 시작 관련 함수
	void StartGame_NPCRandom() {
		// The upper bound is the largest character_index found, starting from 1. It is later used
		// as the limit for the NPC map keys that are drawn.
		int maxNpcIndex = 1;
		foreach( KeyValuePair<int, SINGLE_NPC> kvp in DataManager.instance._singleNpcMap ) {
			if(kvp.Value.character_index > maxNpcIndex) {
				maxNpcIndex = kvp.Value.character_index;
			}
		}

		int npcIndex = 0;
		ITEM_CHARACTER aiItemCharacter = null;
		while(true) {
			// Random.Range with int arguments excludes the upper bound. For example, if
			// maxNpcIndex is 5, rand is drawn from 1 to 4.
			int rand = UnityEngine.Random.Range(1, maxNpcIndex);
			
			npcIndex = rand;
			aiItemCharacter = null;
			// A draw is accepted only when all four hold: the key exists, the entry is not a
			// fakeuser, its character differs from the player's equipped character, and that
			// character exists in the item map. Otherwise the loop draws again.
			if( DataManager.instance._singleNpcMap.ContainsKey( rand ) && !DataManager.instance._singleNpcMap[rand].fakeuser ) {
				int characterIndex = DataManager.instance._singleNpcMap[ rand ].character_index;

				//내 캐릭터와 같으면 무시
				if(GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == characterIndex) {
					continue;
				}

				if( DataManager.instance._itemCharacterMap.ContainsKey( characterIndex ) ) {
					aiItemCharacter = DataManager.instance._itemCharacterMap[ characterIndex ];
				}
			}

			if(aiItemCharacter != null) {
				break;
			}
		}

		// The accepted map key, not the character index, is sent as the NPC index. UI camera input
		// is then switched off while the match request is pending.
		NetworkProcess.Instance().Send_CG_SINGLE_MATCH( Define.PLAY_TYPE.PLAY_TYPE_AI_2, npcIndex, -1, (int)GameGlobal.Instance().curMapID );
		GameGlobal.Instance().SetActiveUICameraInput( false );
	}
	
	/// <summary>
	/// 룸씬으로 이동.
	/// </summary>
	void ChangeSceneRoom() {
		// Closes the owner popup before switching to the room scene.
		_owner.Close();
		GameGlobal.Instance().ChangeScene( GameGlobal.SCENE.SCENE_ROOM );
	}
}
