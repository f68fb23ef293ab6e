// Stand-in of the publisher SDK's session calls (global namespace, as the game's files call them): linking
// (Facebook, Google, e-mail) adds the service to the signed-in local account at once (a Facebook user or an e-mail
// that has another account is refused); the e-mail account calls keep the e-mail and password of that account;
// permissions are granted. Callbacks are called before the call returns. The Joyple* names are the SDK's former
// names, with their own exception type.
using System;
using UnityEngine;
using Welmeza;

public enum AuthType { GUEST, FACEBOOK, GOOGLE_PLUS, EMAIL }

public enum SessionState { CLOSED, OPEN, TOKEN_REISSUED, ACCESS_FAILED }

public enum EmailOperationType { EMAIL_CHANGE, EMAIL_CERT_SEND, EMAIL_CHANGE_PASSWORD, EMAIL_CHECK_PASSWORD, EMAIL_FIND_PASSWD }

public enum DradevoJoinError { DuplicatedEmail = -201, WrongPwd = -202, BadEmail = -203, InvaildPwdLength = -204 }

public enum JoyplePwFindError { UNREGISTERD_USER = -301, BAD_EMAIL = -302, QUIT_USER = -303, NON_CERT_EMAIL = -304, SEND_FAILED = -305 }

public enum JoyplePermissionResult { GRANTED, DENIED }

public class DradevoException : Exception
{
	readonly int _code;
	public DradevoException(int code, string message) : base(message) { _code = code; }
	public int getErrorCode() { return _code; }
	public string getErrorMessage() { return Message; }
}

public class JoypleException : Exception
{
	readonly int _code;
	public JoypleException(int code, string message) : base(message) { _code = code; }
	public int getErrorCode() { return _code; }
	public string getErrorMessage() { return Message; }
}

/// <summary>The account calls, answered by the local account: (error code or 0, message).</summary>
internal static class AccountCalls
{
	public const int SessionClosed = -100;

	public static (int code, string message) Profile()
	{
		return LocalAccount.opened ? (0, null) : (SessionClosed, "session is not open");
	}

	public static (int code, string message) LinkEmail(string email, string password)
	{
		if (!LocalAccount.opened) return (SessionClosed, "session is not open");
		if (!LocalAccount.IsValidEmail(email)) return ((int)DradevoJoinError.BadEmail, "bad e-mail");
		if (!LocalAccount.IsValidPasswordLength(password)) return ((int)DradevoJoinError.InvaildPwdLength, "invalid password length");
		long owner = LocalAccount.EmailAccount(email);
		if (owner != 0 && owner != LocalAccount.userKey) return ((int)DradevoJoinError.DuplicatedEmail, "the e-mail has another account");
		if (LocalAccount.email != null)
		{
			if (!string.Equals(LocalAccount.email, email, StringComparison.OrdinalIgnoreCase)) return ((int)DradevoJoinError.DuplicatedEmail, "an e-mail is linked already");
			if (!LocalAccount.CheckPassword(password)) return ((int)DradevoJoinError.WrongPwd, "wrong password");
			return (0, null);
		}
		LocalAccount.email = email;
		LocalAccount.SetPassword(password);
		LocalAccount.emailCertified = false;
		LocalAccount.Link(AuthType.EMAIL);
		return (0, null);
	}

	public static (int code, string message) ManageEmail(EmailOperationType op, string email, string password)
	{
		switch (op)
		{
			case EmailOperationType.EMAIL_FIND_PASSWD:
				if (!LocalAccount.IsValidEmail(email)) return ((int)JoyplePwFindError.BAD_EMAIL, "bad e-mail");
				long owner = LocalAccount.EmailAccount(email);
				if (owner == 0)
					return ((int)JoyplePwFindError.UNREGISTERD_USER, "no account has this e-mail");
				if (!LocalAccount.IsCertified(owner)) return ((int)JoyplePwFindError.NON_CERT_EMAIL, "the e-mail is not verified");
				Debug.Log("[Dradevo] a temporary password would be mailed to " + email);
				return (0, null);
		}
		if (!LocalAccount.opened) return (SessionClosed, "session is not open");
		switch (op)
		{
			case EmailOperationType.EMAIL_CHANGE:
				if (!LocalAccount.IsValidEmail(email)) return ((int)JoypleEmailChangeError.BadEmail, "bad e-mail");
				long owner = LocalAccount.EmailAccount(email);
				if (owner != 0 && owner != LocalAccount.userKey) return ((int)JoypleEmailChangeError.AlreadyExistUid, "the e-mail has another account");
				LocalAccount.email = email;
				LocalAccount.emailCertified = false;
				return (0, null);
			case EmailOperationType.EMAIL_CERT_SEND:
				if (LocalAccount.email == null) return ((int)JoypleEmailCertError.SendFailed, "no e-mail is linked");
				// No mail leaves the machine: the verification link counts as followed.
				LocalAccount.emailCertified = true;
				return (0, null);
			case EmailOperationType.EMAIL_CHECK_PASSWORD:
				return LocalAccount.CheckPassword(password) ? (0, null) : ((int)JoypleCheckPwError.NotMatchedPwd, "password does not match");
			case EmailOperationType.EMAIL_CHANGE_PASSWORD:
				if (!LocalAccount.IsValidPasswordLength(password)) return ((int)JoyplePwChangeError.InvalidPwdLength, "invalid password length");
				LocalAccount.SetPassword(password);
				return (0, null);
		}
		return (-1, "unknown operation");
	}

	public static SessionState StateOf(int code) { return code == 0 ? SessionState.OPEN : SessionState.ACCESS_FAILED; }
}

public static class DradevoSessionManager
{
	public static void GetProfile(Action<bool, DradevoException> callback)
	{
		var r = AccountCalls.Profile();
		callback?.Invoke(r.code == 0, r.code == 0 ? null : new DradevoException(r.code, r.message));
	}

	/// <summary>Links an e-mail and password to the signed-in account.</summary>
	public static void LinkServiceWithAuthType(AuthType authType, string email, string password, Action<SessionState, DradevoException> callback)
	{
		var r = authType == AuthType.EMAIL ? AccountCalls.LinkEmail(email, password) : AccountCalls.Profile();
		if (r.code == 0 && authType != AuthType.EMAIL) LocalAccount.Link(authType);
		callback?.Invoke(AccountCalls.StateOf(r.code), r.code == 0 ? null : new DradevoException(r.code, r.message));
	}
}

public static class JoypleSessionManager
{
	/// <summary>Signs in to a service (Google Play Games): added to the signed-in account, or the guest account opened.</summary>
	public static void Login(AuthType authType, Action<SessionState, JoypleException> callback)
	{
		if (LocalAccount.opened) LocalAccount.Link(authType);
		else LocalAccount.Open(authType, LocalAccount.guestKey);
		callback?.Invoke(SessionState.OPEN, null);
	}

	/// <summary>Links a service account (its access token) to the signed-in account: a Facebook user that has another
	/// account is refused (-121, an overlapped account).</summary>
	public static void LinkServiceWithAuthType(AuthType authType, string accessToken, Action<SessionState, JoypleException> callback)
	{
		var r = AccountCalls.Profile();
		if (r.code == 0 && authType == AuthType.FACEBOOK && !LocalAccount.LinkFacebook(Facebook.Unity.AccessToken.CurrentAccessToken?.UserId ?? ""))
			r = (-121, "the Facebook user has another account");
		else if (r.code == 0) LocalAccount.Link(authType);
		callback?.Invoke(AccountCalls.StateOf(r.code), r.code == 0 ? null : new JoypleException(r.code, r.message));
	}

	/// <summary>The local account never overlaps another one: there is nothing to verify.</summary>
	public static void RequestVerifyAccount(AuthType authType, Action<bool, string> callback)
	{
		callback?.Invoke(false, null);
	}

	public static void ManagementEmailAccount(EmailOperationType operation, string email, string password, Action<bool, JoypleException> callback)
	{
		var r = AccountCalls.ManageEmail(operation, email, password);
		callback?.Invoke(r.code == 0, r.code == 0 ? null : new JoypleException(r.code, r.message));
	}

	public static void GetProfile(Action<bool, JoypleException> callback)
	{
		var r = AccountCalls.Profile();
		callback?.Invoke(r.code == 0, r.code == 0 ? null : new JoypleException(r.code, r.message));
	}
}

public class JoypleFacebook
{
	static readonly JoypleFacebook s_instance = new JoypleFacebook();
	public static JoypleFacebook Instance { get { return s_instance; } }

	/// <summary>Whether the Facebook user has an account already (signed in with it before, or linked it).</summary>
	public void JoypleGetUserStatus(string accessToken, string userId, Action<bool, JoypleException> callback)
	{
		callback?.Invoke(LocalAccount.FacebookAccount(userId ?? "") != 0, null);
	}
}

public static class JoyplePermissionManager
{
	internal static bool autoOpenPermissionView { get; private set; }

	public static void SetAutoOpenPermissionView(bool value) { autoOpenPermissionView = value; }

	/// <summary>Every permission is granted here.</summary>
	public static bool IsPermissionGranted(string permission) { return true; }

	public static void ShowPermissionSnack(string permission, Action<JoyplePermissionResult> callback)
	{
		callback?.Invoke(JoyplePermissionResult.GRANTED);
	}
}
