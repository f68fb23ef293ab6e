/*
 * Shows the end notice of a winning streak, either a timeout or a defeat. InitComponent hides both
 * labels. SetPopupArg turns one of them on from the ARG passed in. The OK button and the back key
 * close the popup.
 */
using UnityEngine;

public class WinningStreaks_End_Popup : POPUP_Base
{
	public enum ENDING_TYPE
	{
		TIMEOUT = 0,
		DEFEATED,
	}

	public class ARG
	{
		public ENDING_TYPE _endingType;
	}

	ARG _arg = null;

	GameObject _goTimeOut;
	GameObject _goDefeated;

	GameObject _goBtnOk;

	protected override void Awake ()
	{
		_BindComponent = false;

		base.Awake ();	
	}

	void InitComponent()
	{
		_goTimeOut = util.Find (gameObject, "label_time_out");
		_goDefeated = util.Find (gameObject, "label_end");
		// Both labels start hidden, so SetPopupArg only has to enable the one it needs.
		_goTimeOut.SetActive (false);
		_goDefeated.SetActive (false);

		_goBtnOk = util.Find(gameObject, "btn_ok");
	}

	public override void Initialize ()
	{		
		base.Initialize();
		InitComponent();

		UIEventListener.Get(_goBtnOk).onClick = OnButton_btn_close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	public override void SetPopupArg (object arg)
	{		
		base.SetPopupArg (arg);

		// The argument must be a WinningStreaks_End_Popup.ARG.
		_arg = arg as ARG;

		// Any ending type other than TIMEOUT shows the defeated label.
		if (_arg._endingType == ENDING_TYPE.TIMEOUT)
		{
			_goTimeOut.SetActive (true);
		}
		else
		{
			_goDefeated.SetActive (true);
		}
	}

	void OnButton_btn_close(GameObject go)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
	}
}
