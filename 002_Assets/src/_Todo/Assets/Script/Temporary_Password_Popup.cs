/*
 * Popup that asks the account SDK to send a temporary password to the typed email address. Closing
 * reopens the popup stored in Arg.beforePopupInfo; with none stored, it rolls the login scene back
 * to its none state. A successful request shows a toast and closes the same way, and each known
 * failure code shows its own toast.
 */
using UnityEngine;
using Welmeza;
using GodLib;

public class Temporary_Password_Popup : POPUP_Base
{
	public class Arg
	{
		public PopupInfo beforePopupInfo;
	}

	private UIInput inputEmail;

	private Arg argument;

	public override void Initialize()
	{
		base.Initialize ();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");

		inputEmail = util.GetComponent<UIInput>(this.gameObject, "Anchor/moveObj/insert/label_Input_Password");

		UIEventListener.Get( util.Find( this.gameObject, "Anchor/moveObj/btn_close" ) ).onClick = OnButton_btn_close;
		UIEventListener.Get( util.Find( this.gameObject, "Anchor/moveObj/btn_next" ) ).onClick = OnButton_btn_requestTempPassword;
		UIEventListener.Get( util.Find( this.gameObject, "Anchor/moveObj/btn_inquiry" ) ).onClick = OnButton_btn_customerCenter;
	}

	public override void SetPopupArg( object arg )
	{
		// A null argument is ignored and leaves any earlier one in place.
		if( arg == null ) return;

		base.SetPopupArg (arg);
		argument = (Arg)arg;
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake ();
	}

	void OnButton_btn_close( GameObject go )
	{
		// Both close paths are shared with the success callback, which calls this with null.
		if (argument.beforePopupInfo != null)
		{
			PopupManager.CloseAndShowPopupEx (_PopupInfo, this.gameObject, argument.beforePopupInfo);
		}
		else
		{
			LoginSceneMessage lm = GameGlobal.Instance().currentSceneMsg as LoginSceneMessage;
			lm.RollbackStateToNone (false);
		}
	}

	void OnButton_btn_requestTempPassword( GameObject go )
	{
		string email = inputEmail.value;
		// Failure codes map to toasts: QUIT_USER shows nothing, unknown codes show the SDK's
		// message and code, and a missing exception is only logged.
		System.Action<bool, JoypleException> _callback = (bool success, JoypleException exception) => 
		{
			if (success)
			{
				PopupManager.ShowToastID ("China_ui_016");
				OnButton_btn_close (null);
			}
			else
			{
				if (exception != null)
				{
					switch ((JoyplePwFindError)exception.getErrorCode ())
					{
					case JoyplePwFindError.UNREGISTERD_USER:
						PopupManager.ShowToastID ("China_ui_015");
						break;
					case JoyplePwFindError.BAD_EMAIL:
						PopupManager.ShowToastID ("China_ui_007");
						break;
					case JoyplePwFindError.QUIT_USER:
						break;
					case JoyplePwFindError.NON_CERT_EMAIL:
						PopupManager.ShowToastID ("China_ui_021");
						break;
					case JoyplePwFindError.SEND_FAILED:
						PopupManager.ShowToastID ("China_ui_error_003");
						break;
					default:
						PopupManager.ShowToast (exception.getErrorMessage() + " " + exception.getErrorCode());
						break;
					}
				}
				else
				{
					MLog.Log("Temporary_Password_Popup.OnButton_btn_requestTempPassword: JoypleSessionManager.ManagementEmailAccount exception occurred but exception instance is null.");
				}
			}
		};

		JoypleSessionManager.ManagementEmailAccount (EmailOperationType.EMAIL_FIND_PASSWD, email, null, _callback);
	}

	void OnButton_btn_customerCenter ( GameObject go )
	{
		// Opens the customer center URL from DataManager in the system browser.
		Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.CUSTOMER_CENTER));
	}
}
