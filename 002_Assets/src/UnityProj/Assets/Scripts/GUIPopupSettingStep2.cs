/*
 * Runs the second step of the setting popup, which has two panels: an AI-opponent picker and a
 * team-or-random choice for ranked 2vs2. Initialize wires the buttons, and Show turns on the panel
 * for the given TYPE. In the AI panel, prev and next move _curNpcIndex with wraparound, skipping
 * indices that GetCharacter rejects. A grid tween then slides a newly created character in from a
 * side pivot, and OnFinishTween rebuilds it at the centre pivot. The start button sends a
 * single-match request for the current index. The team and random buttons switch the owner to
 * ranked 2vs2, play the button animation, open the owner's instance popup and hide this step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUIPopupSettingStep2 : MonoBehaviour {

	public TYPE _Type;

	Setting_Popup _owner;

	GameObject _goAI;
	GameObject _goUser;

	GameObject _goPivotOwner;

	UILabel _lblOwnerNick;

	GameObject _goPivotChar0;
	GameObject _goPivotChar1;
	GameObject _goPivotChar2;
	
	UILabel _lblAiNick;

	TweenPosition _twPosAiTex;
	/// <summary>
	/// Holds the tween's original end position, captured once in InitComponent. ProcessOnBtnAiArrow
	/// overwrites the tween's `to` on every arrow press and rebuilds it from this value.
	/// </summary>
	Vector3 _originTweenPosTo;

	/// <summary>
	/// Show sets this true. Start, team and random set it false; the prev and next arrows do not.
	/// </summary>
	[System.NonSerialized]
	bool _bTouchEnable;

	/// <summary>
	/// Starts at 1 and is never reset in Show, so reopening the AI panel shows the last chosen NPC.
	/// </summary>
	int _curNpcIndex = 1;

	Setting_Popup.Btn _btnTeam   = new Setting_Popup.Btn();
	Setting_Popup.Btn _btnRandom = new Setting_Popup.Btn();
	
	/// <summary>
	/// 컴포넌트.
	/// </summary>
	void InitComponent() {
		_goAI = util.Find(gameObject, "step2_ai");
		{
			GameObject user_me = util.FindChildRecursive(_goAI.transform, "user_me").gameObject;
			_goPivotOwner  = util.Find(user_me, "pivotCharacter");
			_lblOwnerNick  = util.GetComponent<UILabel>(user_me, "name_label/Label");

			GameObject user_ai = util.FindChildRecursive(_goAI.transform, "user_ai").gameObject;
			_goPivotChar0      = util.Find(user_ai, "texPivot/grid/pivot0");
			_goPivotChar1      = util.Find(user_ai, "texPivot/grid/pivot1");
			_goPivotChar2      = util.Find(user_ai, "texPivot/grid/pivot2");
			
			_lblAiNick         = util.GetComponent<UILabel>(user_ai, "name_label/Label");

			_twPosAiTex        = util.GetComponent<TweenPosition>(user_ai, "texPivot/grid");
			_originTweenPosTo = _twPosAiTex.to;

			UIEventListener.Get( util.Find(user_ai, "btn_next") ).onClick  = OnButton_btn_ai_next;
			UIEventListener.Get( util.Find(user_ai, "btn_prev") ).onClick  = OnButton_btn_ai_prev;
			UIEventListener.Get( util.Find(_goAI, "step2/btn_start") ).onClick = OnButton_btn_ai_start;
		}

		_goUser = util.Find(gameObject, "step2_user");
		_btnTeam._Go   = util.FindChildRecursive(_goUser.transform, "btn_team").gameObject;
		_btnRandom._Go = util.FindChildRecursive(_goUser.transform, "btn_random").gameObject;

		UIEventListener.Get( _btnTeam._Go ).onClick   = OnButton_btn_user_invite;
		UIEventListener.Get( _btnRandom._Go ).onClick = OnButton_btn_user_random;
	}
	
	//-------------------------------------------------------------------------------------------------------
	// MonoBehaviour function
	//-------------------------------------------------------------------------------------------------------
	public void Initialize(Setting_Popup owner) {
		_owner = owner;
		
		InitComponent();
	}
	
	public void Show(TYPE type) {
		_bTouchEnable = true;
		_owner.PrevButtonSetActive(true);
		_owner.CloseButtonSetActive(true);
		// Records step 2 in the owner's step counter so the owner knows which step is showing.
		_owner._CurStep = 2;
		_Type = type;

		_goAI.SetActive(false);
		_goUser.SetActive(false);

		gameObject.SetActive(true);

		if(type == TYPE.VS_AI) {
			_goAI.SetActive(true);
			// Shows the player and the NPC at _curNpcIndex.
			SetAiMode(_curNpcIndex);
		}
		else if(type == TYPE.VS_USER_TEAM) {
			_goUser.SetActive(true);
		}

		StopCoroutine( "CoMakeTutorial" );
		StartCoroutine( "CoMakeTutorial" );
	}

	IEnumerator CoMakeTutorial() {
		yield return new WaitForSeconds(0.1f);

		List<string> args = new List<string>();
		args.Add( "Setting_Popup" );
		args.Add( "step2" );
		args.Add( DataManager.instance._classGradeInfoMap[(int)GameGlobal.Instance().currentGradeType].group.ToString() );

		GameGuideManager.Instance().OnCustomCondition( args );
	}


	/// <summary>
	/// 숨김.
	/// </summary>
	public void Hide() {
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Returns null in two cases. For a missing key or a fakeuser entry it shows toast s1941 first.
	/// For an entry whose character is missing from the item map it returns null without a toast.
	/// During arrow scanning, each skipped missing or fakeuser index therefore raises the toast.
	/// </summary>
	ITEM_CHARACTER GetCharacter(int npcIndex) {
		if( !DataManager.instance._singleNpcMap.ContainsKey( npcIndex ) || DataManager.instance._singleNpcMap[ npcIndex ].fakeuser ) {
			PopupManager.ShowToastID("s1941");
			return null;
		}
		int characterIndex = DataManager.instance._singleNpcMap[ npcIndex ].character_index;
		if( !DataManager.instance._itemCharacterMap.ContainsKey( characterIndex ) ) {
			return null;
		}

		return DataManager.instance._itemCharacterMap[ characterIndex ];
	}

	void SetAiMode(int npcIndex) {
		// The owner's nickname and equipped character are drawn before the NPC check, so they
		// appear even when the NPC lookup fails.
		_lblOwnerNick.text = Utility.ByteToString( GameGlobal.Instance().OwnerInfo.nickName );

		int itemInfoID = GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID;
		GUICharacterLargePrefab.Create(itemInfoID, _goPivotOwner.transform);


		ITEM_CHARACTER curItemCharacter = GetCharacter(npcIndex);
		if( curItemCharacter == null ) {
			return;
		}

		_lblAiNick.text = StringManager.Instance().GetString( curItemCharacter.nameIndex );
		// pivot1 is the centre slot; pivot0 and pivot2 hold the character sliding in from the left
		// or the right.
		GUICharacterLargePrefab.Create(curItemCharacter.itemInfoID, _goPivotChar1.transform);
	}

	void ProcessOnBtnAiArrow(bool isNext) {
		ITEM_CHARACTER curItemCharacter = GetCharacter(_curNpcIndex);
		if( curItemCharacter == null ) {
			return;
		}

		if( isNext ) {
			// Next uses the saved end position. Prev mirrors its x instead; for example, to
			// (300,0,0) becomes (-300,0,0), so the grid slides the opposite way.
			_twPosAiTex.to = _originTweenPosTo;

			GUICharacterLargePrefab.Create(curItemCharacter.itemInfoID, _goPivotChar2.transform);
		}
		else {
			Vector3 originTweenPosTo = _originTweenPosTo;
			originTweenPosTo.x *= -1;
			_twPosAiTex.to = originTweenPosTo;

			GUICharacterLargePrefab.Create(curItemCharacter.itemInfoID, _goPivotChar0.transform);
		}


		// Fades out the centre character during the slide; OnFinishTween restores it.
		GUICharacterLargePrefab charLg = _goPivotChar1.GetComponentInChildren<GUICharacterLargePrefab>();
		if(charLg != null) {
			charLg.SetAlpha(0);
		}

		_twPosAiTex.SetOnFinished( OnFinishTween );
		_twPosAiTex.ResetToBeginning();
		_twPosAiTex.PlayForward();

		// UI input stays off until OnFinishTween runs, which blocks further arrow presses during
		// the slide.
		GameGlobal.Instance().SetActiveUICameraInput( false );
	}

	/// <summary>
	/// Called when the tween ends. It restores input and alpha, creates the selected NPC at the
	/// centre pivot, and snaps the grid back to the origin for the next slide.
	/// </summary>
	void OnFinishTween() {
		GUICharacterLargePrefab charLg = _goPivotChar1.GetComponentInChildren<GUICharacterLargePrefab>();
		if(charLg != null) {
			charLg.SetAlpha(1f);
		}

		GameGlobal.Instance().SetActiveUICameraInput( true );

		ITEM_CHARACTER curItemCharacter = GetCharacter(_curNpcIndex);
		if( curItemCharacter == null ) {
			return;
		}

		_lblAiNick.text = StringManager.Instance().GetString( curItemCharacter.nameIndex );
		GUICharacterLargePrefab.Create(curItemCharacter.itemInfoID, _goPivotChar1.transform);
		_twPosAiTex.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Returns the largest index among entries that are not fakeusers, but never less than 1. The
	/// arrow handlers use it as the wraparound limit.
	/// </summary>
	int GetMaxAiCharacterIndex() {
		int maxNpcIndex = 1;
		foreach( KeyValuePair<int, SINGLE_NPC> kvp in DataManager.instance._singleNpcMap ) {
			if(kvp.Value.index > maxNpcIndex) {
				if(!kvp.Value.fakeuser) {
					maxNpcIndex = kvp.Value.index;
				}
			}
		}

		return maxNpcIndex;
	}

	//----------------------------------------------------------------
	// 버튼 - 팀
	//----------------------------------------------------------------
	IEnumerator CoProcessBtnUserInvite() {
		_bTouchEnable = false;

		if(_Type == TYPE.VS_USER_TEAM) {
			_owner.ChangeGradeTypeFor_Ranking_2vs2();

			//방정보세팅
			GameGlobal.Instance().RoomSetting( GameGlobal.Instance().currentGradeType, (int)GameGlobal.Instance().curMapID, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
			//위치정보 세팅
			GameGlobal.Instance().MyInfoSetting();

			yield return StartCoroutine( util.WaitAnimation(_btnTeam._Go.GetComponent<Animation>(), "btn_select") );
			// The team path opens the instance popup with both flags true, while the random path
			// passes false for both.
			_owner.ShowInstancePopup(true, true);
		}

		Hide();
	}
	void OnButton_btn_user_invite(GameObject go) {
		if(!_bTouchEnable) return;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);
		
		StopCoroutine( "CoProcessBtnUserInvite" );
		StartCoroutine( "CoProcessBtnUserInvite" );
	}

	//----------------------------------------------------------------
	// 버튼 - 랜덤
	//----------------------------------------------------------------
	IEnumerator CoProcessBtnUserRandom() {
		_bTouchEnable = false;

		if(_Type == TYPE.VS_USER_TEAM) {
			_owner.ChangeGradeTypeFor_Ranking_2vs2();

			yield return StartCoroutine( util.WaitAnimation(_btnRandom._Go.GetComponent<Animation>(), "btn_select") );
			_owner.ShowInstancePopup(false, false);
		}

		Hide();
	}
	void OnButton_btn_user_random(GameObject go) {
		if(!_bTouchEnable) return;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);
		
		StopCoroutine( "CoProcessBtnUserRandom" );
		StartCoroutine( "CoProcessBtnUserRandom" );
	}

	//----------------------------------------------------------------
	// 버튼 - NPC
	//----------------------------------------------------------------
	void OnButton_btn_ai_prev(GameObject go) {
		if(!_bTouchEnable) return;

		// Moves down and wraps below 1 to the maximum. For example, with a maximum of 5, index 1
		// becomes 0 and then 5; if 5 is rejected, it continues to 4.
		_curNpcIndex--;
		while(true) {
			if(_curNpcIndex < 1) {
				_curNpcIndex = GetMaxAiCharacterIndex();
			}
			if(GetCharacter(_curNpcIndex) != null) {
				break;
			}
			_curNpcIndex--;
		}

		ProcessOnBtnAiArrow(false);
	}
	void OnButton_btn_ai_next(GameObject go) {
		if(!_bTouchEnable) return;

		// Moves up and wraps past the maximum back to 1, skipping each index that GetCharacter
		// rejects.
		_curNpcIndex++;

		int maxAiCharacterIndex = GetMaxAiCharacterIndex();

		while(true) {
			if(_curNpcIndex > maxAiCharacterIndex) {
				_curNpcIndex = 1;
			}
			if(GetCharacter(_curNpcIndex) != null) {
				break;
			}
			_curNpcIndex++;
		}

		ProcessOnBtnAiArrow(true);
	}
	void OnButton_btn_ai_start(GameObject go) {
		if(!_bTouchEnable) return;
		// Repeats only GetCharacter's first test; it does not check the item map.
		if( !DataManager.instance._singleNpcMap.ContainsKey( _curNpcIndex ) || DataManager.instance._singleNpcMap[ _curNpcIndex ].fakeuser ) {
			PopupManager.ShowToastID("s1941");
			return;
		}
		_bTouchEnable = false;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);
		
		// The AI grade type is set before RoomSetting reads currentGradeType.
		_owner.SetCurGradeType( Define.PLAY_TYPE.PLAY_TYPE_AI_2 );

		//방정보 세팅
		GameGlobal.Instance().RoomSetting( GameGlobal.Instance().currentGradeType, (int)GameGlobal.Instance().curMapID, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
		
		//위치정보 세팅
		GameGlobal.Instance().MyInfoSetting();

		
		// Sends the current NPC index and map, then switches off UI camera input while the match
		// request is pending.
		NetworkProcess.Instance().Send_CG_SINGLE_MATCH( Define.PLAY_TYPE.PLAY_TYPE_AI_2, _curNpcIndex, -1, (int)GameGlobal.Instance().curMapID );
		GameGlobal.Instance().SetActiveUICameraInput( false );
	}



	//----------------------------------------------------------------
	// 이넘
	//----------------------------------------------------------------
	public enum TYPE {
		VS_AI = 0,
		VS_USER_TEAM,
	}
}
