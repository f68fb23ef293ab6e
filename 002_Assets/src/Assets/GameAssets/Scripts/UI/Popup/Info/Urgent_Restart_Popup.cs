/*
 * Shows a one-button notice popup. OnInitialized wires the OK button, maps the back button to the
 * same handler and clears NetworkProcess. Pressing OK closes the popup, and when the Arg asks for
 * a reconnect it also clears the global reconnect flag and loads "scene_clear".
 */
using UnityEngine;

public class Urgent_Restart_Popup : POPUP_Base
{
	public class Arg
	{
		public bool bReconnect;
	}
	
	Arg _arg;
	
	public Urgent_Restart_Popup() { }

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);

		this._arg = (Arg)arg;
	}

	void InitComponent() {
		UIEventListener.Get(util.Find(this.gameObject, "Anchor/btn_ok")).onClick = this.OnButton_btn_ok;
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void OnInitialized()
	{
		InitComponent();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok", 0, null);

		NetworkProcess.Instance().Clear();
	}

	private void OnButton_btn_ok(GameObject btnobj)
	{
		PopupManager.ClosePopupEx(this._PopupInfo, this.gameObject);

		if (this._arg.bReconnect)
		{
			GameGlobal.Instance()._bNeedReconnectForUrgentNotice = false;

			UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear");
		}
	}
}
