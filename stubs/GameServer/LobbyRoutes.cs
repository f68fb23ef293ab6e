// Stand-in of the publisher's notice server: the image notices the lobby shows (its notice popup and banners),
// each an image, a small banner image (blank images, served by WebServer) and the page it links to. The store keeps the notices.
// The report server's exception reports (ExceptionManager.SendLog: seq, nick, log) are kept in the store.
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class LobbyRoutes
	{
		/// <summary>The answer of a notice request; null when the path is none of them.</summary>
		public static JsonObject Answer(Store store, string path, NameValueCollection q)
		{
			if (path == "/report/ExceptionReport")
			{
				lock (store.Lock)
					store.ExceptionReports.Add(q["seq"] + " " + q["nick"] + ": " + q["log"]);
				return new JsonObject { ["result"] = 0 };
			}
			if (path != "/notice/image")
				return null;
			var list = new JsonArray();
			string server = "http://127.0.0.1:" + store.WebPort;
			lock (store.Lock)
				foreach (ImageNotice n in store.ImageNotices)
					list.Add(new JsonObject { ["image"] = server + n.Image, ["small"] = server + n.Small, ["target"] = n.Target });
			return new JsonObject { ["result"] = 0, ["notices"] = list };
		}
	}
}
