// Stand-in of the publisher's notice server: the image notices the lobby shows (its notice popup and banners),
// each an image, a small banner image (on this server, which has no images) and the page it links to. The store keeps the notices.
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class LobbyRoutes
	{
		/// <summary>The answer of a notice request; null when the path is none of them.</summary>
		public static JsonObject Answer(Store store, string path, NameValueCollection q)
		{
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
