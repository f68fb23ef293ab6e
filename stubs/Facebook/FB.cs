// Stand-in of the Facebook SDK for Unity (Facebook.Unity): FB.Init / log-in answer at once with a local
// identity derived from SystemInfo.deviceUniqueIdentifier (every permission asked is granted); the Graph
// API answers "/me" with that identity and "/me/friends" with no friends; an app invite is cancelled;
// app events and purchases are only logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}
	public interface IGraphResult : IResult { }
	public interface IAppInviteResult : IResult { }
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	internal class Result : IGraphResult, IAppInviteResult, ILoginResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
		public DateTime ExpirationTime { get; internal set; }
	}

	public static class FB
	{
		static readonly HashSet<string> s_granted = new HashSet<string>();

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		/// <summary>The local user's Facebook id: digits derived from the device id.</summary>
		static string LocalUserId
		{
			get
			{
				ulong h = 14695981039346656037UL;
				foreach (char c in SystemInfo.deviceUniqueIdentifier) { h ^= c; h *= 1099511628211UL; }
				return "10" + (h % 10000000000000UL).ToString("D13");
			}
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (permissions != null)
				foreach (var p in permissions) if (!string.IsNullOrEmpty(p)) s_granted.Add(p.Trim());
			string uid = LocalUserId;
			AccessToken.CurrentAccessToken = new AccessToken
			{
				UserId = uid,
				TokenString = "local-fb-" + uid,
				Permissions = s_granted.ToArray(),
				ExpirationTime = DateTime.UtcNow.AddDays(60),
			};
			Debug.Log("[FB] logged in as local user " + uid);
			callback?.Invoke(new Result
			{
				AccessToken = AccessToken.CurrentAccessToken,
				RawResult = "{\"user_id\":\"" + uid + "\",\"access_token\":\"" + AccessToken.CurrentAccessToken.TokenString + "\"}",
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			s_granted.Clear();
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			var result = new Result();
			string path = (query ?? "").Split('?')[0].TrimEnd('/');
			if (!IsLoggedIn)
				result.Error = "Not logged in";
			else if (method == HttpMethod.GET && path == "/me")
				result.RawResult = "{\"id\":\"" + AccessToken.CurrentAccessToken.UserId + "\",\"name\":\"Guest\"}";
			else if (method == HttpMethod.GET && path == "/me/friends")
				result.RawResult = "{\"data\":[]}";
			else
				result.Error = "Graph request " + method + " " + path + " is not served here";
			callback?.Invoke(result);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("[FB] app event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + Describe(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("[FB] purchase " + logPurchase + " " + (currency ?? "USD") + Describe(parameters));
		}

		static string Describe(Dictionary<string, object> parameters)
		{
			if (parameters == null || parameters.Count == 0) return "";
			return " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		}

		public static class Mobile
		{
			/// <summary>No invite can be sent from here: the dialog answers cancelled.</summary>
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Debug.Log("[FB] app invite " + appLinkUrl + " cancelled");
				callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	// The files only import this namespace (`using Facebook.MiniJSON;`) and call none of its types.
	internal static class NamespaceMarker { }
}

namespace Facebook.Unity
{
	/// <summary>Stand-in of the SDK's constants: the Graph API address that profile pictures are read from,
	/// here the local server stand-in (FACEBOOK_GRAPH_URL, default http://127.0.0.1:20880/graph/).</summary>
	public static class Constants
	{
		public static System.Uri GraphUrl
		{
			get { return new System.Uri(Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL") ?? "http://127.0.0.1:20880/graph/"); }
		}
	}
}
