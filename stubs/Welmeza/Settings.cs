// Stand-in of the publisher SDK's settings (namespace Welmeza): the game's code and key, the store the
// build sells through (Google), and the publisher's server addresses. The real SDK gets those addresses
// from its branch server; here they all are one local base URL: the environment variable
// DRADEVO_SERVER_URL, else http://127.0.0.1:20880 (fields stay settable, as on the real settings object).
// The older Joyple* names are the same settings under their former name.
using System;

namespace Welmeza
{
	public class DradevoSettings
	{
		public enum LogLevel { DEBUG, RELEASE }
		public enum Market { GOOGLE, APPLE, MYCARD, ONESTORE }

		public static string ForceAppKey;
		public static int ForceGameCode;
		internal static LogLevel CurrentLogLevel = LogLevel.DEBUG;

		protected DradevoSettings() { }
	}

	/// <summary>The SDK's former name of <see cref="DradevoSettings"/>.</summary>
	public class JoypleSettings : DradevoSettings
	{
		protected JoypleSettings() { }
	}

	public class DradevoInfoSettings
	{
		public const string DefaultServerUrl = "http://127.0.0.1:20880";

		public static int GameCode = 1;
		public static string ClientSecretKey = "local-client-secret";
		public static DradevoSettings.Market DRADEVO_CLIENT_SDK_MARKET = DradevoSettings.Market.GOOGLE;

		public class ServerSetting
		{
			public bool isSetting;
			public string game_cdn, game_server, bill, sys, account, content, push;

			/// <summary>Points every address at one base URL.</summary>
			public void SetAll(string baseUrl)
			{
				baseUrl = (baseUrl ?? DefaultServerUrl).TrimEnd('/');
				game_cdn = game_server = bill = sys = account = content = push = baseUrl;
			}
		}

		public class AccountSetting
		{
			/// <summary>The mobile country code; a host has no SIM card, so it is the SDK's default region (Korea).</summary>
			public string mcc = "450";
			internal string countryCode = "KR";
		}

		static DradevoInfoSettings s_instance;
		public static DradevoInfoSettings Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new DradevoInfoSettings();
					s_instance.Server.SetAll(ServerUrlFromEnvironment());
				}
				return s_instance;
			}
		}

		internal static string ServerUrlFromEnvironment()
		{
			string url = Environment.GetEnvironmentVariable("DRADEVO_SERVER_URL");
			return string.IsNullOrEmpty(url) ? DefaultServerUrl : url;
		}

		public ServerSetting Server = new ServerSetting();
		public AccountSetting Account = new AccountSetting();

		protected DradevoInfoSettings() { }
	}

	/// <summary>The SDK's former name of <see cref="DradevoInfoSettings"/>.</summary>
	public class JoypleInfoSettings : DradevoInfoSettings
	{
		public static DradevoSettings.Market JOYPLE_CLIENT_SDK_MARKET { get { return DRADEVO_CLIENT_SDK_MARKET; } }

		protected JoypleInfoSettings() { }
	}

	// Error codes the account calls answer with (DradevoException/JoypleException.getErrorCode()).
	public enum JoypleEmailChangeError { AlreadyExistUid = -401, BadEmail = -402 }
	public enum JoypleEmailCertError { SendFailed = -501 }
	public enum JoyplePwChangeError { InvalidPwdLength = -601 }
	public enum JoypleCheckPwError { NotMatchedPwd = -701 }
}

// The files import these namespaces (`using Welmeza.Network;`, `using Welmeza.Callback;`) and call none
// of their types: each holds one internal marker that makes it exist.
namespace Welmeza.Network
{
	internal static class NamespaceMarker { }
}

namespace Welmeza.Callback
{
	internal static class NamespaceMarker { }
}
