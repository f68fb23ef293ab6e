// Stand-in of the publisher SDK's controller and user (global namespace, as the game's files call them):
// Login() signs in the way the game chose (its LOGIN_MODE key): the device's guest account, the Facebook stand-in's
// user's account, or an e-mail account (the one signed in last, until a log-out, else the one given on the SDK's
// e-mail login screen), and loads its profile; permissions are
// granted; the image notices are the publisher server's (the server stand-in's), the friend list is empty; push on/off is only kept.
// JoypleController is the SDK's former name of the same controller.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Welmeza;

public class DradevoController
{
	static DradevoController s_instance;
	public static DradevoController instance { get { return s_instance ?? (s_instance = new DradevoController()); } }

	protected DradevoController() { }

	public bool joypleLoginConnecting;
	public bool profileWaiting;
	public bool friendsWaiting;
	bool _pushOn = true;
	string _pushToken;

	// ---- start-up
	public void SetDradevoGlobalInfoSdkConfig(string branchServerURL, DradevoSettings.LogLevel logLevel)
	{
		DradevoSettings.CurrentLogLevel = logLevel;
		var server = DradevoInfoSettings.Instance.Server;
		server.SetAll(DradevoInfoSettings.ServerUrlFromEnvironment());
		server.isSetting = true;
		Debug.Log("[Dradevo] branch " + branchServerURL + " answered locally: servers at " + server.game_server);
	}

	public void RequestPermission(string permission)
	{
		Debug.Log("[Dradevo] permission " + permission + " granted");
	}

	/// <summary>Ends at once: every permission is granted.</summary>
	public IEnumerator WaitPermissionGranted(string permission)
	{
		yield break;
	}

	// ---- session
	// the game's PlayerPrefs key of the chosen sign-in and its values (Define.LOGIN_MODE)
	const string LoginModeKey = "LOGIN_MODE";
	const int LoginModeFacebook = 2, LoginModeEmail = 3;

	/// <summary>Signs in the way the game chose; an e-mail sign-in without a kept session asks on the e-mail login
	/// screen and is connecting until the player signs in or cancels there.</summary>
	public void Login()
	{
		joypleLoginConnecting = true;
		switch (PlayerPrefs.GetInt(LoginModeKey))
		{
			case LoginModeFacebook:
				var token = Facebook.Unity.AccessToken.CurrentAccessToken;
				if (token != null)
					LocalAccount.Open(AuthType.FACEBOOK, LocalAccount.FacebookSignIn(token.UserId));
				break;
			case LoginModeEmail:
				long kept = LocalAccount.sessionKey;
				if (kept == 0 || !LocalAccount.HasEmail(kept))
				{
					EmailLoginScreen.Show(key => { if (key != 0) LocalAccount.Open(AuthType.EMAIL, key); SignedIn(); });
					return;
				}
				LocalAccount.Open(AuthType.EMAIL, kept);
				break;
			default:
				LocalAccount.Open(AuthType.GUEST, LocalAccount.guestKey);
				break;
		}
		SignedIn();
	}

	void SignedIn()
	{
		joypleLoginConnecting = false;
		profileWaiting = true;
		JoypleUser.Instance.LoadProfile();
		profileWaiting = false;
	}

	public bool isOpened() { return LocalAccount.opened; }

	public void Logout(bool forced)
	{
		LocalAccount.Close(!forced);
		JoypleUser.Instance.LocalUser = null;
		Debug.Log("[Dradevo] logged out" + (forced ? " (forced)" : ""));
	}

	public string getAccessToken() { return LocalAccount.accessToken ?? ""; }
	public string getRefreshToken() { return LocalAccount.refreshToken ?? ""; }

	public void RequestMergeAccount(string userKey, Action<bool> callback)
	{
		bool ok = false;
		if (LocalAccount.opened && long.TryParse(userKey, out var key) && key > 0)
		{
			ok = true;
			LocalAccount.Adopt(key);
			JoypleUser.Instance.LoadProfile();
		}
		callback?.Invoke(ok);
	}

	// ---- profile
	public bool IsEmailConnected() { return LocalAccount.email != null; }
	public string EmailAddress() { return LocalAccount.email ?? ""; }
	public bool IsEmailCertificated() { return LocalAccount.emailCertified; }
	public string GetProfileImage() { return JoypleUser.Instance.LocalUser != null ? JoypleUser.Instance.LocalUser.profileImage : ""; }

	public string GetMCC(bool refresh = false) { return DradevoInfoSettings.Instance.Account.mcc; }
	public string GetCountryCode() { return DradevoInfoSettings.Instance.Account.countryCode; }

	/// <summary>The device language as the SDK names it: "ko", "ja", "zh-Hans", "zh-Hant", "en", ...</summary>
	public string GetCurrentLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Korean: return "ko";
			case SystemLanguage.Japanese: return "ja";
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified: return "zh-Hans";
			case SystemLanguage.ChineseTraditional: return "zh-Hant";
			case SystemLanguage.French: return "fr";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.Thai: return "th";
			case SystemLanguage.Vietnamese: return "vi";
			default: return "en";
		}
	}

	// ---- friends
	/// <summary>The publisher's friend list of a guest is empty: loaded at once.</summary>
	public void GetFriends()
	{
		friendsWaiting = false;
	}

	// ---- image notices: the publisher's notice list, asked of its server (the server stand-in's /notice/image)
	System.Text.Json.Nodes.JsonArray _notices = new System.Text.Json.Nodes.JsonArray();
	public int GetImageNoticeCount() { return _notices.Count; }
	public void GetImageNotice(Action onLoaded)
	{
		try
		{
			using (var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) })
				_notices = System.Text.Json.Nodes.JsonNode.Parse(http.GetStringAsync(DradevoInfoSettings.ServerUrlFromEnvironment().TrimEnd('/') + "/notice/image").Result)["notices"].AsArray();
		}
		catch (Exception e)
		{
			Debug.Log("[Dradevo] no image notices: " + e.Message);
		}
		onLoaded?.Invoke();
	}
	string Notice(int index, string key) { return index >= 0 && index < _notices.Count ? (string)_notices[index][key] : ""; }
	public string GetImageNoticeURL(int index) { return Notice(index, "image"); }
	public string GetImageNoticeSmallURL(int index) { return Notice(index, "small"); }
	public string GetImageNoticeTargetURL(int index) { return Notice(index, "target"); }

	// ---- push
	public void PushAlarmOn() { _pushOn = true; }
	public void PushAlarmOff() { _pushOn = false; }
	public void GCMOnRegistered(string registrationId)
	{
		_pushToken = registrationId;
		Debug.Log("[Dradevo] push token " + registrationId + (_pushOn ? "" : " (alarms off)"));
	}
}

/// <summary>The SDK's former name of <see cref="DradevoController"/>: the same controller.</summary>
public class JoypleController : DradevoController
{
	protected JoypleController() { }
}

public class JoypleUser
{
	public class User
	{
		public long userKey;
		public string profileImage = "";
		public string email;
	}

	static readonly JoypleUser s_instance = new JoypleUser();
	public static JoypleUser Instance { get { return s_instance; } }

	/// <summary>The signed-in user, null while signed out.</summary>
	public User LocalUser;

	internal void LoadProfile()
	{
		LocalUser = LocalAccount.opened ? new User { userKey = LocalAccount.userKey, email = LocalAccount.email } : null;
	}
}

public static class DradevoHelper
{
	/// <summary>The language code the publisher's web pages take: "KO", "JA", "ZH", "EN", ...</summary>
	public static string DradevoLanguage
	{
		get { return DradevoController.instance.GetCurrentLanguage().Substring(0, 2).ToUpperInvariant(); }
	}
}

public static class DradevoCrypto
{
	/// <summary>AES-256-CBC with a key made from the client secret key; hex text (safe in a URL).</summary>
	public static string AESEncrypt(string plain)
	{
		using (var aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(DradevoSettings.ForceAppKey ?? DradevoInfoSettings.ClientSecretKey));
			aes.IV = new byte[16];
			var bytes = Encoding.UTF8.GetBytes(plain ?? "");
			return Convert.ToHexString(aes.EncryptCbc(bytes, aes.IV)).ToLowerInvariant();
		}
	}
}
