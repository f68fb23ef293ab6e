// Stand-in of the game's web servers (version server, login server, and the publisher's country check) on
// http://127.0.0.1:<WEB_PORT>/: answers the JSON the client's web packets (ObveVik.Packet) and
// GameGlobal.SetVersionInfo read. Requests come as GET with the form values in the query.
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class WebServer
	{
		readonly Store _store;
		readonly int _port;
		readonly HttpListener _listener = new HttpListener();

		public WebServer(Store store, int port)
		{
			_store = store;
			_port = port;
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		string Base { get { return "http://127.0.0.1:" + _port; } }

		public void Start()
		{
			_listener.Start();
			Thread thread = new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext context = _listener.GetContext();
					ThreadPool.QueueUserWorkItem(_ => Serve(context));
				}
			}) { IsBackground = true };
			thread.Start();
		}

		void Serve(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.TrimEnd('/');
			NameValueCollection query = new NameValueCollection(context.Request.QueryString);
			if (context.Request.HasEntityBody)
				using (var form = new System.IO.StreamReader(context.Request.InputStream))
					query.Add(System.Web.HttpUtility.ParseQueryString(form.ReadToEnd()));
			Log.Write("web: " + path);
			if (path.StartsWith("/notice/") && path.EndsWith(".png"))
			{
				// the image notices' pictures: this server has no images, each is a blank one
				byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=");
				context.Response.ContentType = "image/png";
				context.Response.ContentLength64 = png.Length;
				context.Response.OutputStream.Write(png, 0, png.Length);
				context.Response.Close();
				return;
			}
			JsonObject answer = Answer(path, query);
			int status = 200;
			if (answer == null)
			{
				status = 404;
				answer = new JsonObject { ["result"] = -1 };
				Log.Write("web: no answer for " + path);
			}
			byte[] body = Encoding.UTF8.GetBytes(answer.ToJsonString());
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		static JsonObject ChatServer(int id, int port)
		{
			return new JsonObject { ["server_id"] = id, ["address"] = "127.0.0.1", ["port"] = port, ["start_room_id"] = 1, ["end_room_id"] = 1000, ["lang_type"] = "empty" };
		}

		JsonObject Answer(string path, NameValueCollection query)
		{
			if (path.StartsWith("/version"))
			{
				// GameGlobal.SetVersionInfo
				return new JsonObject
				{
					["result"] = 0,
					["patch_version"] = 1,
					["bundle_update"] = false,
					["bundle_url"] = Base + "/bundle/",
					["login_url"] = Base + "/login",
					["friend_url"] = Base + "/friend",
					["guild_url"] = Base + "/guild",
					["report_url"] = Base + "/report",
					["mission_url"] = Base + "/mission",
					["billing_url"] = Base + "/billing",
					["promotion_url"] = Base + "/promotion",
					["misc_url"] = Base + "/misc",
					["review"] = false,
				};
			}
			switch (path)
			{
				case "/mcc":
					// WebNetworkMgr.CheckMCCnRequest: the contents the country allows (the lobby's image notice popup)
					return new JsonObject { ["result"] = 0, ["mcc"] = query["mcc"] ?? "", ["contents"] = new JsonArray("lobby_show_banner_popup") };
				case "/login/LoginProcess":
					{
						// ReceiveLoginProcess
						string userKey = query["user_key"];
						if (string.IsNullOrEmpty(userKey) || userKey == "0")
							userKey = query["access_token"] ?? "";
						if (string.IsNullOrEmpty(userKey))
							return new JsonObject { ["result"] = 40001 };
						Account account = _store.Login(userKey);
						Log.Write("web: login user " + userKey + " -> account " + account.AccountSeq);
						return new JsonObject
						{
							["result"] = 0,
							["account_seq"] = account.AccountSeq.ToString(),
							["nickname"] = account.NickName,
							["ip"] = "127.0.0.1",
							["port"] = _store.GamePort,
							["checksum"] = account.CheckSum,
							["max_open_grade"] = 5,
						};
					}
				case "/misc/GetChatServerInfo":
					{
						// ReceiveGetChatServerInfo: one chat and one guild chat server, rooms 1..1000; the key is the session key
						long seq;
						long.TryParse(query["account_seq"], out seq);
						Account account = _store.Find(seq);
						if (account == null)
							return new JsonObject { ["result"] = SocialError.NO_USER };
						return new JsonObject
						{
							["result"] = 0,
							["auth_data"] = account.CheckSum.ToString(),
							["chat_servers"] = new JsonArray(ChatServer(1, _store.ChatPort)),
							["guild_chat_servers"] = new JsonArray(ChatServer(2, _store.GuildChatPort)),
						};
					}
				case "/login/RollbackWithdraw":
					return new JsonObject { ["result"] = 0 };
			}
			return SocialRoutes.Answer(_store, path, query) ?? OutgameRoutes.Answer(_store, path, query) ?? GiftRankRoutes.Answer(_store, path, query) ?? LobbyRoutes.Answer(_store, path, query) ?? OptionsRoutes.Answer(_store, path, query);
		}
	}
}
