// The logout popup (missing from the sources; written from its caller, the options' logout button, and from the
// logouts of the account screens, Management_Popup and the login scene): OK signs out of the publisher account and
// Facebook, forgets the automatic login, closes the connections and goes back to the login scene.
using UnityEngine;

public class Logout_Popup : POPUP_Base
{
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_ok;
		UIEventListener.Get(util.Find(gameObject, "btn_cancel")).onClick = OnButton_btn_close;
		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	void OnButton_btn_close(GameObject btnobj)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	void OnButton_btn_ok(GameObject btnobj)
	{
		JoypleController.instance.Logout(false);
		Aether.Facebook.Manager.userAdapter.Logout();
		PlayerPrefsKey.DeleteAutoLoginCache();
		NetworkProcess.Instance().DoDisconnect(false);
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
		GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOGIN);
	}
}
