using UnityEngine;
using GodLib;

/// <summary>What the e-mail join popup's player typed: the e-mail and password the account is linked with.</summary>
public static class EmailLoginInfo
{
	public static string _Email;
	public static string _Password;
}

/// <summary>
/// The e-mail join popup (POPUPTYPE.EMAIL_JOIN): the player types an e-mail address and a password; OK keeps them in
/// EmailLoginInfo and runs the opener's okAction (the option popup links the account with them). With manualClose the
/// opener closes the popup itself once the link went through.
/// </summary>
public partial class Join_Popup : POPUP_Base
{
	public class Arg
	{
		public JoinType popupType;
		public bool manualClose;
	}

	public const int PASSWORD_MIN_LENGTH = 6;

	Arg _arg = new Arg();
	UIInput _inputEmail;
	UIInput _inputPassword;

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		_arg = arg as Arg ?? new Arg();
	}

	public override void OnInitialized()
	{
		_inputEmail = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/label_Input_Email", false);
		_inputPassword = util.GetComponent<UIInput>(gameObject, "Anchor/moveObj/insert/label_Input_Password", false);
		UIEventListener.Get(util.Find(gameObject, "Anchor/moveObj/btn_ok")).onClick = OnButton_btn_ok;
		UIEventListener.Get(util.Find(gameObject, "Anchor/moveObj/btn_close")).onClick = OnButton_btn_close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0, null);
	}

	void OnButton_btn_ok(GameObject go)
	{
		string email = _inputEmail == null ? string.Empty : (_inputEmail.value ?? string.Empty).Trim();
		string password = _inputPassword == null ? string.Empty : (_inputPassword.value ?? string.Empty);
		if (email.Length == 0 || email.IndexOf('@') <= 0 || email.IndexOf('@') == email.Length - 1)
		{
			PopupManager.ShowToastID("email_invalid");
			return;
		}
		if (password.Length < PASSWORD_MIN_LENGTH)
		{
			PopupManager.ShowToastID("password_invalid");
			return;
		}

		MLog.Log("Join_Popup " + _arg.popupType + " " + email);
		EmailLoginInfo._Email = email;
		EmailLoginInfo._Password = password;

		System.Action okAction = _PopupInfo != null ? _PopupInfo.okAction : null;
		if (!_arg.manualClose)
			PopupManager.ClosePopupEx(_PopupInfo, gameObject);
		if (okAction != null)
			okAction();
	}

	void OnButton_btn_close(GameObject go)
	{
		EmailLoginInfo._Email = null;
		EmailLoginInfo._Password = null;
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
