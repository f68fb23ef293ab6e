// Stand-in of the publisher's account service: the accounts signed in on this device. The guest account's user
// key is derived from SystemInfo.deviceUniqueIdentifier and kept in PlayerPrefs (DRADEVO_USERKEY) at the first
// sign-in, as the SDK keeps its guest key on the device; a Facebook identity (the Facebook stand-in's user id) and
// an e-mail address each open their own account, whose key is kept for them (DRADEVO_FB_<id>, DRADEVO_EMAIL_KEY_<address>)
// unless the signed-in account linked them. Each account's e-mail, its password hash and whether it is verified are
// kept under its key. The account signed in last is kept (DRADEVO_SESSION) until the log-out, for the next automatic login.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Welmeza
{
	internal static class LocalAccount
	{
		const string KeyUserKey = "DRADEVO_USERKEY";
		const string KeySession = "DRADEVO_SESSION";
		const string KeyEmail = "DRADEVO_EMAIL_";
		const string KeyPassword = "DRADEVO_PWHASH_";
		const string KeyEmailCert = "DRADEVO_EMAIL_CERT_";
		const string KeyEmailAccount = "DRADEVO_EMAIL_KEY_";
		const string KeyFacebookAccount = "DRADEVO_FB_";

		public const int MinPasswordLength = 4;
		public const int MaxPasswordLength = 16;

		static readonly HashSet<AuthType> s_linked = new HashSet<AuthType>();

		public static bool opened { get; private set; }
		public static string accessToken { get; private set; }
		public static string refreshToken { get; private set; }
		static long s_key;

		/// <summary>The device's guest key.</summary>
		public static long guestKey
		{
			get
			{
				if (long.TryParse(PlayerPrefs.GetString(KeyUserKey, ""), out var stored) && stored > 0) return stored;
				return KeyOf(SystemInfo.deviceUniqueIdentifier);
			}
		}

		/// <summary>The signed-in account's key (the guest key while signed out).</summary>
		public static long userKey { get { return opened ? s_key : guestKey; } }

		/// <summary>The account signed in last and not logged out (0: none).</summary>
		public static long sessionKey
		{
			get { return long.TryParse(PlayerPrefs.GetString(KeySession, ""), out var key) ? key : 0; }
		}

		/// <summary>A user key made from a text (the device id, a Facebook id, an e-mail address).</summary>
		static long KeyOf(string text)
		{
			uint h = 2166136261;
			foreach (char c in text) { h ^= c; h *= 16777619; }
			return 100000000L + h % 2000000000L;
		}

		public static void Open(AuthType authType, long key)
		{
			if (authType == AuthType.GUEST)
				PlayerPrefs.SetString(KeyUserKey, key.ToString());
			PlayerPrefs.SetString(KeySession, key.ToString());
			s_key = key;
			s_linked.Add(authType);
			opened = true;
			accessToken = "local-access-" + key;
			refreshToken = "local-refresh-" + key;
			Debug.Log("[Dradevo] session opened (" + authType + ") for local user " + key);
		}

		/// <summary>Closes the session; a log-out also forgets it for the automatic login.</summary>
		public static void Close(bool logout)
		{
			opened = false;
			accessToken = null;
			refreshToken = null;
			s_linked.Clear();
			if (logout)
				PlayerPrefs.DeleteKey(KeySession);
		}

		public static void Link(AuthType authType) { s_linked.Add(authType); }

		/// <summary>The account of a Facebook user id (0: it has none yet).</summary>
		public static long FacebookAccount(string facebookId)
		{
			return long.TryParse(PlayerPrefs.GetString(KeyFacebookAccount + facebookId, ""), out var key) ? key : 0;
		}

		/// <summary>The Facebook user's account: its own one, made at its first sign-in, unless an account linked it.</summary>
		public static long FacebookSignIn(string facebookId)
		{
			long key = FacebookAccount(facebookId);
			if (key == 0)
			{
				key = KeyOf("facebook:" + facebookId);
				PlayerPrefs.SetString(KeyFacebookAccount + facebookId, key.ToString());
			}
			return key;
		}

		/// <summary>Links the Facebook user to the signed-in account; false when the Facebook user has another account.</summary>
		public static bool LinkFacebook(string facebookId)
		{
			long key = FacebookAccount(facebookId);
			if (key != 0 && key != s_key) return false;
			PlayerPrefs.SetString(KeyFacebookAccount + facebookId, s_key.ToString());
			Link(AuthType.FACEBOOK);
			return true;
		}

		/// <summary>The account an e-mail address signs in to (0: none has it).</summary>
		public static long EmailAccount(string address)
		{
			return long.TryParse(PlayerPrefs.GetString(KeyEmailAccount + address.ToLowerInvariant(), ""), out var key) ? key : 0;
		}

		/// <summary>Signs in with an e-mail and password: the account that has the address (the password must match),
		/// or a new account made for it. Answers the key, or the error code and message.</summary>
		public static (long key, int code, string message) EmailSignIn(string address, string password)
		{
			if (!IsValidEmail(address)) return (0, (int)DradevoJoinError.BadEmail, "bad e-mail");
			if (!IsValidPasswordLength(password)) return (0, (int)DradevoJoinError.InvaildPwdLength, "invalid password length");
			long key = EmailAccount(address);
			if (key != 0)
				return PlayerPrefs.GetString(KeyPassword + key, "") == Hash(password) ? (key, 0, null) : (0, (int)DradevoJoinError.WrongPwd, "wrong password");
			key = KeyOf("email:" + address.ToLowerInvariant());
			PlayerPrefs.SetString(KeyEmail + key, address);
			PlayerPrefs.SetString(KeyEmailAccount + address.ToLowerInvariant(), key.ToString());
			PlayerPrefs.SetString(KeyPassword + key, Hash(password));
			return (key, 0, null);
		}

		/// <summary>Takes over another account key (an account merge).</summary>
		public static void Adopt(long key)
		{
			PlayerPrefs.SetString(KeyUserKey, key.ToString());
			if (opened) Open(AuthType.GUEST, key);
		}

		/// <summary>The signed-in account's e-mail (null: none linked); a new one also signs in to the account.</summary>
		public static string email
		{
			get { var e = PlayerPrefs.GetString(KeyEmail + userKey, ""); return e.Length == 0 ? null : e; }
			set
			{
				if (email != null) PlayerPrefs.DeleteKey(KeyEmailAccount + email.ToLowerInvariant());
				if (value == null) PlayerPrefs.DeleteKey(KeyEmail + userKey);
				else
				{
					PlayerPrefs.SetString(KeyEmail + userKey, value);
					PlayerPrefs.SetString(KeyEmailAccount + value.ToLowerInvariant(), userKey.ToString());
				}
			}
		}

		public static bool HasEmail(long key) { return PlayerPrefs.HasKey(KeyEmail + key); }

		public static bool IsCertified(long key) { return PlayerPrefs.GetInt(KeyEmailCert + key, 0) == 1; }

		public static bool emailCertified
		{
			get { return IsCertified(userKey); }
			set { PlayerPrefs.SetInt(KeyEmailCert + userKey, value ? 1 : 0); }
		}

		public static void SetPassword(string password) { PlayerPrefs.SetString(KeyPassword + userKey, Hash(password)); }
		public static bool CheckPassword(string password) { return PlayerPrefs.GetString(KeyPassword + userKey, "") == Hash(password); }

		public static bool IsValidEmail(string e)
		{
			if (string.IsNullOrEmpty(e)) return false;
			int at = e.IndexOf('@');
			return at > 0 && at == e.LastIndexOf('@') && e.IndexOf('.', at) > at + 1 && !e.EndsWith(".");
		}

		public static bool IsValidPasswordLength(string p)
		{
			return p != null && p.Length >= MinPasswordLength && p.Length <= MaxPasswordLength;
		}

		static string Hash(string s)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(s ?? "")));
		}
	}
}
