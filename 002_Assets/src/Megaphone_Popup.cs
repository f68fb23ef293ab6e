/*
 * Shows a toast popup holding a single text message. The message comes in as the popup argument,
 * as a string, or through SetMessage, and it reaches the label only once InitComponent has bound
 * it. Initialize binds components once, hides the other result layouts in the shared prefab, shows
 * the common message layout and raises the panel depth to 120.
 */
using System;
using UnityEngine;


public class Megaphone_Popup : POPUP_Base
{
	private const string _aniName = "common_popup_toast";

	private bool 		_initialized;
	private string		_message;
	private UILabel		_lblMessage;

	protected override void Awake()
	{
		// Turns off the base class's automatic component binding; this popup finds its objects
		// itself in InitComponent.
		_BindComponent = false;
		
		base.Awake();
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);

		// A null argument leaves the previous message in place.
		if(GetPopupArg() == null)
			return ;

		_message = (string)arg;

		if(_lblMessage != null)
		{
			_lblMessage.SetText(_message);
		}
	}

	void InitComponent()
	{
		GameObject obj;

		// The prefab also holds sell and item result layouts; they are hidden so only the common
		// message shows.
		obj = util.Find(gameObject, "pivot/character_sell_result", true);
		if(obj != null)
		{
			obj.SetActive(false);
		}

		obj = util.Find(gameObject, "pivot/get_item_result", true);
		if(obj != null)
		{
			obj.SetActive(false);
		}
		
		GameObject objMessage = util.Find(gameObject, "pivot/common", false);
		if(!objMessage.activeSelf)
		{
			objMessage.SetActive(true);
		}

		// depth UIPanel을 보정해준다.
		UIPanel panel = util.GetComponent<UIPanel>(gameObject, "pivot", false);
		// A fixed depth of 120 draws the toast above panels with lower depths.
		panel.depth = 120;

		_lblMessage = util.GetComponent<UILabel>(objMessage, "lblMessage", false);
	}

	public override void Initialize()
	{
		if(_initialized == false)
		{
			InitComponent();

			_initialized = true;
		}
	}

	public void Close()
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	/// <summary>
	/// 외부에서 메시지를 바꿀 때 사용
	/// </summary>
	/// <param name="message"></param>
	public void SetMessage(string message)
	{
		// An unchanged message skips the label update.
		if(string.Equals(_message, message))
			return;

		_message = message;
		if(_lblMessage != null)
			_lblMessage.SetText(_message);
	}

	public void OnFinishToast()
	{
	}
}
