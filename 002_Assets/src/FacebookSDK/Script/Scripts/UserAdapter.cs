using System;
using System.Collections.Generic;
using Facebook.Unity;
using GodLib;

namespace Aether.Facebook
{
	/// <summary>
	/// The owner's own Facebook identity (Manager.userAdapter), through the Facebook SDK: its start, the log-in
	/// with the permissions a job needs (read permissions first, then publish ones), the permissions granted,
	/// the user id and access token, the log-out, and posting a photo to the owner's feed.
	/// </summary>
	class UserAdapter
	{
		/// <summary>The permission every read log-in asks, and HasPermission checks unless told not to.</summary>
		const string DEFAULT_PERMISSION = "public_profile";

		readonly HashSet<string> _grantedPermissions = new HashSet<string>();

		public bool _Initialized { get; private set; }

		public UserAdapter()
		{
		}

		/// <summary>Logged in to Facebook (the SDK started and holds an access token).</summary>
		public bool IsLogined
		{
			get { return _Initialized && FB.IsLoggedIn && AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>The access token of the log-in; empty when logged out.</summary>
		public string accessToken
		{
			get
			{
				if (!IsLogined)
					return string.Empty;
				return AccessToken.CurrentAccessToken.TokenString ?? string.Empty;
			}
		}

		/// <summary>The owner's Facebook user id; empty when logged out.</summary>
		public string GetUserId()
		{
			if (!IsLogined)
				return string.Empty;
			return AccessToken.CurrentAccessToken.UserId ?? string.Empty;
		}

		/// <summary>Starts the SDK once, then runs the action (at once when it is started already).</summary>
		public void Init(Action onInitialized)
		{
			if (_Initialized)
			{
				if (onInitialized != null)
					onInitialized();
				return;
			}

			FB.Init(() =>
			{
				_Initialized = true;
				ReadGrantedPermissions();
				MLog.Log("Facebook initialized. logged in: " + FB.IsLoggedIn);
				if (onInitialized != null)
					onInitialized();
			});
		}

		/// <summary>Reads the permissions of the SDK's current log-in; false when there is none.</summary>
		public void SyncPermissions(Action<bool> finishCb)
		{
			Init(() =>
			{
				bool success = ReadGrantedPermissions();
				if (finishCb != null)
					finishCb(success);
			});
		}

		/// <summary>Logged in, and every permission of the comma separated list granted (and the default one,
		/// unless withDefault is false).</summary>
		public bool HasPermission(string permissions, bool withDefault = true)
		{
			if (!IsLogined)
				return false;

			List<string> needed = Split(permissions);
			if (withDefault)
				needed.Add(DEFAULT_PERMISSION);
			foreach (string permission in needed)
			{
				if (!_grantedPermissions.Contains(permission))
					return false;
			}
			return true;
		}

		/// <summary>Runs the action with true once the permissions are granted: at once when they are (unless
		/// forced), else after a log-in asking them; with false when the log-in fails or is cancelled.</summary>
		public void RequestPermissionAndDo(string permissions, Action<bool> action, bool forced = false)
		{
			if (!_Initialized)
			{
				Init(() => RequestPermissionAndDo(permissions, action, forced));
				return;
			}

			if (!forced && HasPermission(permissions))
			{
				if (action != null)
					action(true);
				return;
			}

			List<string> readPermissions = new List<string>();
			List<string> publishPermissions = new List<string>();
			foreach (string permission in Split(permissions))
			{
				if (IsPublishPermission(permission))
					publishPermissions.Add(permission);
				else
					readPermissions.Add(permission);
			}

			Action<bool> finish = (success) =>
			{
				if (action != null)
					action(success && HasPermission(permissions));
			};

			Action askPublish = () =>
			{
				if (publishPermissions.Count == 0)
				{
					finish(true);
					return;
				}
				FB.LogInWithPublishPermissions(publishPermissions, (result) => finish(OnLogIn(result)));
			};

			if (readPermissions.Count > 0 || !IsLogined || forced)
			{
				readPermissions.Add(DEFAULT_PERMISSION);
				FB.LogInWithReadPermissions(readPermissions, (result) =>
				{
					if (!OnLogIn(result))
					{
						finish(false);
						return;
					}
					askPublish();
				});
			}
			else
			{
				askPublish();
			}
		}

		public void Logout()
		{
			if (_Initialized && FB.IsLoggedIn)
				FB.LogOut();
			_grantedPermissions.Clear();
		}

		/// <summary>Posts a picture with its caption to the owner's photos (or to the given album) through the
		/// Graph API; the action gets whether it was posted. (The SDK here takes the form as text values only,
		/// so the picture itself is not carried.)</summary>
		public void FeedPhoto(byte[] image, string caption, string albumId, Action<bool> finishCb)
		{
			RequestPermissionAndDo(Permission.PUBLISH, (granted) =>
			{
				if (!granted)
				{
					if (finishCb != null)
						finishCb(false);
					return;
				}

				string path = string.IsNullOrEmpty(albumId) ? "/me/photos" : "/" + albumId + "/photos";
				Dictionary<string, string> form = new Dictionary<string, string>();
				form["caption"] = caption ?? string.Empty;
				FB.API(path, HttpMethod.POST, (result) =>
				{
					bool success = result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled;
					if (!success)
						MLog.LogWarning("FeedPhoto failed: " + (result == null ? "no result" : result.Error));
					if (finishCb != null)
						finishCb(success);
				}, form);
			});
		}

		// --------------------------------------------------------------------------------------------

		bool OnLogIn(ILoginResult result)
		{
			if (result == null || result.Cancelled || !string.IsNullOrEmpty(result.Error))
			{
				MLog.Log("Facebook log-in failed: " + (result == null ? "no result" : (result.Cancelled ? "cancelled" : result.Error)));
				return false;
			}
			return ReadGrantedPermissions();
		}

		bool ReadGrantedPermissions()
		{
			_grantedPermissions.Clear();
			AccessToken token = AccessToken.CurrentAccessToken;
			if (!FB.IsLoggedIn || token == null)
				return false;
			if (token.Permissions != null)
			{
				foreach (string permission in token.Permissions)
					_grantedPermissions.Add(permission);
			}
			return true;
		}

		static bool IsPublishPermission(string permission)
		{
			return permission.StartsWith("publish_") || permission.StartsWith("manage_");
		}

		static List<string> Split(string permissions)
		{
			List<string> list = new List<string>();
			if (string.IsNullOrEmpty(permissions))
				return list;
			foreach (string part in permissions.Split(','))
			{
				string permission = part.Trim();
				if (permission.Length > 0 && !list.Contains(permission))
					list.Add(permission);
			}
			return list;
		}
	}
}
