// The project's network address settings: where a run points the client's sockets and
// web requests. The code's own addresses stay as they are; these settings, when set, are read at the one
// place each address is used (ClientScoket.Connect for the sockets, WebNetworkMgr for the web requests).
//   GAME_SERVER_HOST  (environment variable, else PlayerPrefs key of the same name): the host every game,
//                     chat and guild chat socket connects to, keeping the port the code chose.
//   GAME_WEB_URL      (environment variable, else PlayerPrefs key of the same name): the base address
//                     (scheme://host:port) every web request goes to, keeping the command path; when unset it
//                     is the publisher SDK's server setting (DradevoInfoSettings.Server.game_server).
using System;
using UnityEngine;

public static class NetworkSettings
{
	public const string GameServerHostKey = "GAME_SERVER_HOST";
	public const string WebUrlKey = "GAME_WEB_URL";

	static string Read(string key)
	{
		string value = Environment.GetEnvironmentVariable(key);
		if (string.IsNullOrEmpty(value))
			value = PlayerPrefs.GetString(key, string.Empty);
		return string.IsNullOrEmpty(value) ? null : value.Trim();
	}

	/// <summary>The host a socket connects to: the setting when set, else the code's host.</summary>
	public static string SocketHost(string codeHost)
	{
		return Read(GameServerHostKey) ?? codeHost;
	}

	/// <summary>The base address of every web request.</summary>
	public static string WebBaseUrl
	{
		get
		{
			string url = Read(WebUrlKey) ?? Welmeza.DradevoInfoSettings.Instance.Server.game_server;
			return (url ?? string.Empty).TrimEnd('/');
		}
	}

	/// <summary>The address a web request goes to: the code's address with its scheme, host and port replaced
	/// by <see cref="WebBaseUrl"/> (the path, which names the server and command, stays).</summary>
	public static string WebUrl(string codeUrl)
	{
		string path = codeUrl ?? string.Empty;
		Uri uri;
		if (Uri.TryCreate(path, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			path = uri.PathAndQuery;
		if (!path.StartsWith("/"))
			path = "/" + path;
		return WebBaseUrl + path;
	}
}
