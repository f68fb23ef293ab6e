/*
 * Shows whether the player's class went up or down. The class change comes in as a popup argument
 * string of the form "previous,current". SetPopupArg parses it, or closes the popup when there are
 * not exactly two parts or both parts are equal. SetUI runs from both Initialize and SetPopupArg.
 * It shows either the class_up or the class_down group, writes the current class name into that
 * group's label and wires the OK button to close. For example, "3,5" shows class_up with class 5's
 * name, and "5,3" shows class_down.
 */
using UnityEngine;
using GameContentsDefine;

public class Class_Change_Notification_Popup : POPUP_Base 
{
	private int _lastClassType;
	private int _currentClassType;

	private Define.DAY_BUFF_EVENT forcedBuff = Define.DAY_BUFF_EVENT.DAY_BUFF_END;

	protected override void Awake()
	{
		// The flag is cleared before base.Awake is called, so it is already set when the base
		// Awake runs.
		_BindComponent = false;

		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize ();

		InitComponent();

		// Runs before any argument has been parsed, when both class fields are still 0, so
		// class_up is shown until SetPopupArg calls SetUI again.
		SetUI ();
	}

	private void InitComponent()
	{
	}

	public override void SetPopupArg (object arg)
	{
		base.SetPopupArg (arg);
		if (GetPopupArg() == null) return;
		

		string strArg = (string)arg;
		string[] argList = strArg.Split (',');

		// "4" (one part) or "4,4" (no change) close the popup at once without parsing.
		if (argList.Length != 2 || argList [0] == argList [1]) {
			PopupManager.ClosePopupEx (_PopupInfo, this.gameObject);
			return;
		}
		_lastClassType = int.Parse (argList [0]);
		_currentClassType = int.Parse (argList [1]);

		SetUI ();
	}

	private void SetUI ()
	{
		GameObject goClassUp = util.Find (gameObject, "class_up");
		GameObject goClassDown = util.Find (gameObject, "class_down");
		UILabel lbClassType = null;

		// Only a strictly lower current class counts as a drop; equal values fall to the class_up
		// branch.
		if (_lastClassType > _currentClassType) {
			goClassUp.SetActive (false);
			goClassDown.SetActive (true);

			lbClassType = util.GetComponent<UILabel> (gameObject, "class_down/lb_class");
			
		} else {
			goClassUp.SetActive (true);
			goClassDown.SetActive (false);

			lbClassType = util.GetComponent<UILabel> (gameObject, "class_up/lb_class");
		}


		if (lbClassType != null) {
			lbClassType.text = StringManager.Instance().GetStringClassType ((Define.CLASS_TYPE)_currentClassType);
		}

		GameObject goButton = util.Find(gameObject, "btn_ok", true);
		if(goButton != null)
		{
			UIEventListener.Get(goButton).onClick = OnButton_btn_close;
		}
	}



	private void OnButton_btn_close(GameObject btnobj)
	{
		PopupManager.ClosePopupEx (_PopupInfo, this.gameObject);
	}

}
