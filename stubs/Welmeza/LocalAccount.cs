// Stand-in of the publisher's account service: the one local guest account of this device. Its user key
// is derived from SystemInfo.deviceUniqueIdentifier and kept in PlayerPrefs (DRADEVO_USERKEY) at the first
// sign-in, as the SDK keeps its guest key on the device; a linked e-mail, its password hash and whether it
// is verified are kept there too. Every sign-in (guest, Facebook, Google, e-mail) opens this account.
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
		const string KeyEmail = "DRADEVO_EMAIL";
		const string KeyPassword = "DRADEVO_PWHASH";
		const string KeyEmailCert = "DRADEVO_EMAIL_CERT";

		public const int MinPasswordLength = 4;
		public const int MaxPasswordLength = 16;

		static readonly HashSet<AuthType> s_linked = new HashSet<AuthType>();

		public static bool opened { get; private set; }
		public static string accessToken { get; private set; }
		public static string refreshToken { get; private set; }

		/// <summary>Whether this device had signed in before (its guest key is stored).</summary>
		public static bool Exists { get { return PlayerPrefs.HasKey(KeyUserKey); } }

		public static long userKey
		{
			get
			{
				if (long.TryParse(PlayerPrefs.GetString(KeyUserKey, ""), out var stored) && stored > 0) return stored;
				uint h = 2166136261;
				foreach (char c in SystemInfo.deviceUniqueIdentifier) { h ^= c; h *= 16777619; }
				return 100000000L + h % 2000000000L;
			}
		}

		public static void Open(AuthType authType)
		{
			long key = userKey;
			PlayerPrefs.SetString(KeyUserKey, key.ToString());
			s_linked.Add(authType);
			opened = true;
			accessToken = "local-access-" + key;
			refreshToken = "local-refresh-" + key;
			Debug.Log("[Dradevo] session opened (" + authType + ") for local user " + key);
		}

		public static void Close()
		{
			opened = false;
			accessToken = null;
			refreshToken = null;
		}

		public static void Link(AuthType authType) { s_linked.Add(authType); }

		/// <summary>Takes over another account key (an account merge).</summary>
		public static void Adopt(long key)
		{
			PlayerPrefs.SetString(KeyUserKey, key.ToString());
			if (opened) Open(AuthType.GUEST);
		}

		public static string email
		{
			get { var e = PlayerPrefs.GetString(KeyEmail, ""); return e.Length == 0 ? null : e; }
			set { if (value == null) PlayerPrefs.DeleteKey(KeyEmail); else PlayerPrefs.SetString(KeyEmail, value); }
		}

		public static bool emailCertified
		{
			get { return PlayerPrefs.GetInt(KeyEmailCert, 0) == 1; }
			set { PlayerPrefs.SetInt(KeyEmailCert, value ? 1 : 0); }
		}

		public static void SetPassword(string password) { PlayerPrefs.SetString(KeyPassword, Hash(password)); }
		public static bool CheckPassword(string password) { return PlayerPrefs.GetString(KeyPassword, "") == Hash(password); }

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
