/*
 * Plays the VIP level-up animation from a previous level to a new one. SetPopupArg shows the
 * previous number and restarts CoPlay. CoPlay picks the card animation by which tier boundary the
 * change crosses. The VIPLevelUpControl callback swaps in the new number partway through, and the
 * popup closes itself when the animation ends.
 */
using UnityEngine;
using System.Collections;

public class Vip_Levelup_Popup : POPUP_Base
{
	public class ARG
	{
		public int	_PrevLevel = 0;
		public int 	_Level = 0;
	}

	ARG					_arg = null;
	VIPLevelUpControl	_control;
	/// <summary>
	/// Nine number objects, img_number_01 to img_number_09, one per level from 1 to 9.
	/// </summary>
	GameObject[]		_goLevels = new GameObject[9];

	void InitComponent()
	{
		_control = gameObject.GetComponent<VIPLevelUpControl>();
		// The animation control calls back here at the moment the shown number should change.
		_control._OnEventLevelChangeCb = OnEventLevelChange;


		for(int i = 0; i < _goLevels.Length; ++i)
		{
			string path = string.Format("main/rotation_y/rotation_x/number/img_number_{0:00}", (i+1));
			_goLevels[i] = util.Find(gameObject, path);
		}
	}

	public override void Initialize ()
	{		
		base.Initialize ();

		InitComponent ();
	}

	public override void SetPopupArg (object arg)
	{		
		base.SetPopupArg(arg);

		_arg = (ARG)GetPopupArg();

		SetNum(_arg._PrevLevel);
		StopCoroutine("CoPlay");
		StartCoroutine("CoPlay");
	}

	IEnumerator CoPlay()
	{
		_control._Card1.gameObject.SetActive(false);
		_control._Card2.gameObject.SetActive(false);
		_control._Card3.gameObject.SetActive(false);

		// Crossing from 4 or below to above 4 plays the card 1 to 2 upgrade; this branch is
		// checked first, so 3 to 9 also takes it.
		if (_arg._PrevLevel <= 4 && _arg._Level > 4)
		{			
			_control._Card1.gameObject.SetActive(true);
			_control._Card2.gameObject.SetActive(true);
			yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "upgrade_card_01_to_02"));
		}
		else if(_arg._PrevLevel <= 7 && _arg._Level > 7)
		{	
			_control._Card2.gameObject.SetActive(true);
			_control._Card3.gameObject.SetActive(true);
			yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "upgrade_card_02_to_03"));
		}
		else
		{			
			if(_arg._Level <= 4)
			{
				_control._Card1.gameObject.SetActive(true);
			}
			else if(_arg._Level <= 7)
			{
				_control._Card2.gameObject.SetActive(true);
			}
			else
			{
				_control._Card3.gameObject.SetActive(true);
			}
			yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "upgrade_number"));
		}

		// The popup closes itself once the chosen animation has finished.
		PopupManager.ClosePopupEx (_PopupInfo, gameObject, false);
	}

	/// <summary>
	/// Shows only the object for level num; num 5 shows index 4. A num outside 1 to 9 hides all of
	/// them.
	/// </summary>
	void SetNum(int num)
	{
		for(int i = 0; i < _goLevels.Length; ++i)
		{
			if(i+1 == num)
			{
				_goLevels[i].SetActive(true);
			}
			else
			{
				_goLevels[i].SetActive(false);
			}
		}
	}

	void OnEventLevelChange()
	{
		SetNum(_arg._Level);
	}
}
