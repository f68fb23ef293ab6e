/*
 * Drives the third step of the setting flow. It shows one of three button panels; a player-count
 * click sets the owner Setting_Popup's grade type, plays the hide clip on the other buttons, waits
 * for the chosen button's select clip, opens the owner's instance popup and then hides itself.
 * Initialize must run before Show, since Show uses the owner and the panels found in
 * InitComponent. _Type, set in Show, decides which play-type mapping and buttons the coroutine
 * uses. The two invite types also set up the room in GameGlobal before animating, while the random
 * type sets only the grade, after animating.
 */
using System.Collections;
using UnityEngine;

public class GUIPopupSettingStep3 : MonoBehaviour 
{
	/// <summary>
	/// Chooses both the visible panel and the mapping from button number to play type.
	/// </summary>
	public enum TYPE
	{
		INDIVISUAL_INVITE = 0,
		INDIVISUAL_RANDOM,
		TEAM_INVITE,
	};
	public TYPE _Type = TYPE.INDIVISUAL_INVITE;
	Setting_Popup _owner = null;

	GameObject _goIndivisualInvite = null; 
	GameObject _goIndivisualRandom = null; 
	GameObject _goTeamInvite = null; 




	/// <summary>
	/// Pairs a button object with the clip name PlayHide plays; _Go must carry an Animation
	/// component.
	/// </summary>
	class Btn
	{
		public GameObject _Go;
		public string _HideAni;
		public void PlayHide()
		{
			_Go.GetComponent<Animation>().Play(_HideAni);
		}
	}

	Btn _btnIndivisualInviteUser2 = new Btn();
	Btn _btnIndivisualInviteUser3 = new Btn();
	Btn _btnIndivisualInviteUser4 = new Btn();
	Btn _btnIndivisualRandomUser2 = new Btn();
	Btn _btnIndivisualRandomUser3 = new Btn();
	Btn _btnIndivisualRandomUser4 = new Btn();
	Btn _btnIndivisualRandomRandom = new Btn();
	Btn _btnTeamInviteUser2 = new Btn();
	Btn _btnTeamInviteUser4 = new Btn();



//Common==========================================================================================
	private void InitComponent()
	{		
		_goIndivisualInvite = util.Find(gameObject, "step3_indivisual_invite");
		_goIndivisualRandom = util.Find(gameObject, "step3_indivisual_random");
		_goTeamInvite = util.Find(gameObject, "step3_team_invite");

		_btnIndivisualInviteUser2._Go = util.Find(gameObject, "step3_indivisual_invite/btn_2player");
		_btnIndivisualInviteUser3._Go = util.Find(gameObject, "step3_indivisual_invite/btn_3player");
		_btnIndivisualInviteUser4._Go = util.Find(gameObject, "step3_indivisual_invite/btn_4player");

		_btnIndivisualRandomUser2._Go = util.Find(gameObject, "step3_indivisual_random/btn_2player");
		_btnIndivisualRandomUser3._Go = util.Find(gameObject, "step3_indivisual_random/btn_3player");
		_btnIndivisualRandomUser4._Go = util.Find(gameObject, "step3_indivisual_random/btn_4player");
		_btnIndivisualRandomRandom._Go = util.Find(gameObject, "step3_indivisual_random/btn_random");

		_btnTeamInviteUser2._Go = util.Find(gameObject, "step3_team_invite/btn_2player");
		_btnTeamInviteUser4._Go = util.Find(gameObject, "step3_team_invite/btn_4player");

		_btnIndivisualInviteUser2._HideAni = "btn_out";
		_btnIndivisualInviteUser3._HideAni = "btn_out";
		_btnIndivisualInviteUser4._HideAni = "btn_out";

		_btnIndivisualRandomUser2._HideAni = "btn_out";
		_btnIndivisualRandomUser3._HideAni = "btn_out";
		_btnIndivisualRandomUser4._HideAni = "btn_out";
		_btnIndivisualRandomRandom._HideAni = "btn_out";

		_btnTeamInviteUser2._HideAni = "btn_out";
		_btnTeamInviteUser4._HideAni = "btn_out";



		// The same numbered handlers serve every panel, so the coroutine tells panels apart by
		// _Type, not by the clicked object.
		UIEventListener.Get(_btnIndivisualInviteUser2._Go).onClick = OnButton_btn_user_2;
		UIEventListener.Get(_btnIndivisualInviteUser3._Go).onClick = OnButton_btn_user_3;
		UIEventListener.Get(_btnIndivisualInviteUser4._Go).onClick = OnButton_btn_user_4;

		UIEventListener.Get(_btnIndivisualRandomUser2._Go).onClick = OnButton_btn_user_2;
		UIEventListener.Get(_btnIndivisualRandomUser3._Go).onClick = OnButton_btn_user_3;
		UIEventListener.Get(_btnIndivisualRandomUser4._Go).onClick = OnButton_btn_user_4;
		// The random button reports number 5, which the coroutine later turns into 2, 3 or 4.
		UIEventListener.Get(_btnIndivisualRandomRandom._Go).onClick = OnButton_btn_user_random;

		UIEventListener.Get(_btnTeamInviteUser2._Go).onClick = OnButton_btn_user_2;
		UIEventListener.Get(_btnTeamInviteUser4._Go).onClick = OnButton_btn_user_4;
	}

	public void Initialize(Setting_Popup owner)
	{
		_owner = owner;
		InitComponent();
	}

	public void Show(TYPE type)
	{
		// Marks step 3 on the owner, switches all panels off and then turns on only the one
		// matching type; a value outside the three cases leaves every panel hidden while this
		// object is shown.
		_owner._CurStep = 3;
		_Type = type;

		_goIndivisualInvite.SetActive(false);
		_goIndivisualRandom.SetActive(false);
		_goTeamInvite.SetActive(false);

		gameObject.SetActive(true);

		if(type == TYPE.INDIVISUAL_INVITE)
		{
			_goIndivisualInvite.SetActive(true);
		}
		else if(type == TYPE.INDIVISUAL_RANDOM)
		{
			_goIndivisualRandom.SetActive(true);
		}
		else if(type == TYPE.TEAM_INVITE)
		{
			_goTeamInvite.SetActive(true);
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}



	void ChangeGradeTypeByTeamInvite(int userNum)
	{
		// Two players map to PLAY_TYPE_FREE_TEAM_4 and four to PLAY_TYPE_FREE_TEAM_INVITE_4; any
		// other count leaves the owner's grade type as it was.
		if(userNum == 2)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4);
		}
		else if(userNum == 4)
		{	
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4);
		}
	}
	
	/// <summary>
	/// Maps 2, 3 or 4 players to the matching individual invite play type; other counts change
	/// nothing.
	/// </summary>
	void ChangeGradeTypeByIndivisualInvite(int userNum)
	{
		if(userNum == 2)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2);
		}
		else if(userNum == 3)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3);
		}
		else if(userNum == 4)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_4);
		}
	}

	/// <summary>
	/// Works like the invite mapping but uses the non-invite individual play types.
	/// </summary>
	void ChangeGradeTypeByIndivisualRandom(int userNum)
	{
		if(userNum == 2)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2);
		}
		else if(userNum == 3)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3);
		}
		else if(userNum == 4)
		{
			_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_4);
		}
	}

	/// <summary>
	/// Runs one selection; ProcessButtonClick starts it with the button number, 2 to 4, or 5 for
	/// random.
	/// </summary>
	IEnumerator CoProcessButtonClick(int buttonNum)
	{
		if(_Type == TYPE.INDIVISUAL_INVITE)
		{
			ChangeGradeTypeByIndivisualInvite(buttonNum);

			// The room is set up after the grade change, from GameGlobal's current grade type and
			// map, with state ROOM_STATE_WAIT.
			GameGlobal.Instance().RoomSetting(GameGlobal.Instance().currentGradeType,((int)GameGlobal.Instance().curMapID),1,Define.ROOM_STATE.ROOM_STATE_WAIT);
			GameGlobal.Instance().MyInfoSetting();





			// Every unchosen button plays its hide clip while the coroutine waits for the chosen
			// one's btn_select clip to finish; for example, pressing 3 hides 2 and 4 and waits on
			// button 3.
			if(buttonNum == 2)
			{
				_btnIndivisualInviteUser3.PlayHide();
				_btnIndivisualInviteUser4.PlayHide();

				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualInviteUser2._Go.GetComponent<Animation>(), "btn_select"));	
			}
			else if(buttonNum == 3)
			{
				_btnIndivisualInviteUser2.PlayHide();
				_btnIndivisualInviteUser4.PlayHide();

				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualInviteUser3._Go.GetComponent<Animation>(), "btn_select"));	
			}
			else if(buttonNum == 4)
			{
				_btnIndivisualInviteUser2.PlayHide();
				_btnIndivisualInviteUser3.PlayHide();

				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualInviteUser4._Go.GetComponent<Animation>(), "btn_select"));	
			}

			// Both invite branches pass true as the second ShowInstancePopup argument; the random
			// branch passes false.
			_owner.ShowInstancePopup(true,true);
		}
		else if(_Type == TYPE.TEAM_INVITE)
		{
			ChangeGradeTypeByTeamInvite(buttonNum);

			GameGlobal.Instance().RoomSetting(GameGlobal.Instance().currentGradeType,((int)GameGlobal.Instance().curMapID),1,Define.ROOM_STATE.ROOM_STATE_WAIT);
			
			GameGlobal.Instance().MyInfoSetting();



			// The team panel has only 2 and 4; any other number skips the animation but still goes
			// on to the popup.
			if(buttonNum == 2)
			{
				_btnTeamInviteUser4.PlayHide();
				
				yield return StartCoroutine(util.WaitAnimation(_btnTeamInviteUser2._Go.GetComponent<Animation>(), "btn_select"));	
			}
			else if(buttonNum == 4)
			{
				_btnTeamInviteUser2.PlayHide();

				yield return StartCoroutine(util.WaitAnimation(_btnTeamInviteUser4._Go.GetComponent<Animation>(), "btn_select"));	
			}

			_owner.ShowInstancePopup(true,true);
		}
		else if(_Type == TYPE.INDIVISUAL_RANDOM)
		{
			if(buttonNum == 2)
			{
				_btnIndivisualRandomUser3.PlayHide();
				_btnIndivisualRandomUser4.PlayHide();
				_btnIndivisualRandomRandom.PlayHide();

				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualRandomUser2._Go.GetComponent<Animation>(), "btn_select"));	
			}
			else if(buttonNum == 3)
			{
				_btnIndivisualRandomUser2.PlayHide();
				_btnIndivisualRandomUser4.PlayHide();
				_btnIndivisualRandomRandom.PlayHide();
				
				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualRandomUser3._Go.GetComponent<Animation>(), "btn_select"));	
			}
			else if(buttonNum == 4)
			{
				_btnIndivisualRandomUser2.PlayHide();
				_btnIndivisualRandomUser3.PlayHide();
				_btnIndivisualRandomRandom.PlayHide();
				
				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualRandomUser4._Go.GetComponent<Animation>(), "btn_select"));	
			}
			else if(buttonNum == 5)
			{
				_btnIndivisualRandomUser2.PlayHide();
				_btnIndivisualRandomUser3.PlayHide();
				_btnIndivisualRandomUser4.PlayHide();

				yield return StartCoroutine(util.WaitAnimation(_btnIndivisualRandomRandom._Go.GetComponent<Animation>(), "btn_select"));	
			}

			// Random.Range with ints excludes the upper bound, so 5 becomes 2, 3 or 4 with equal
			// odds, and it is resolved only after the random button's animation.
			if(buttonNum == 5)
			{
				buttonNum = Random.Range(2, 5);
			}
			
			// Unlike the invite branches, this branch makes no RoomSetting or MyInfoSetting call.
			ChangeGradeTypeByIndivisualRandom(buttonNum);

			_owner.ShowInstancePopup(true,false);
		}

		// Reached after any branch, so the step hides once the owner's popup has been asked to
		// show.
		Hide();
	}

	void ProcessButtonClick(int buttonNum)
	{
		// Stopping by name cancels a run that was started by name, so a second click restarts the
		// sequence with the new number instead of running two sequences at once.
		StopCoroutine("CoProcessButtonClick");
		StartCoroutine("CoProcessButtonClick", buttonNum);		
	}
	void OnButton_btn_user_2(GameObject go)
	{
		// Each handler ignores the clicked object and passes only its fixed number.
		ProcessButtonClick(2);
	}
	
	void OnButton_btn_user_3(GameObject go)
	{	
		ProcessButtonClick(3);
	}
	
	void OnButton_btn_user_4(GameObject go)
	{	
		ProcessButtonClick(4);
	}
	void OnButton_btn_user_random(GameObject go)
	{	
		ProcessButtonClick(5);
	}
}
