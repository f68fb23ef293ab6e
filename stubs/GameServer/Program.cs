// Stand-in of the game's servers: starts the game socket server, the chat and guild chat socket servers and
// the web server (version, country, login) on 127.0.0.1, sharing one in-memory store; runs until stopped.
// Ports: GAME_PORT (20801), CHAT_PORT (20802), GUILD_CHAT_PORT (20803), WEB_PORT (20880) environment variables.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Port(string name, int fallback)
		{
			int port;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out port) ? port : fallback;
		}

		public static void Main(string[] args)
		{
			Start();
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
		}

		/// <summary>The store of the servers started last (the tests read and set its kept state).</summary>
		public static Store Running { get; private set; }

		/// <summary>Starts every server on its port (also used by the tests, in their own process).</summary>
		public static Store Start()
		{
			Store store = Running = new Store();
			store.GamePort = Port("GAME_PORT", 20801);
			store.ChatPort = Port("CHAT_PORT", 20802);
			store.GuildChatPort = Port("GUILD_CHAT_PORT", 20803);
			store.WebPort = Port("WEB_PORT", 20880);

			new GameSocketServer(store, store.GamePort).Start();
			new ChatSocketServer(store, store.ChatPort, false).Start();
			new ChatSocketServer(store, store.GuildChatPort, true).Start();
			new WebServer(store, store.WebPort).Start();
			Log.Write("listening on 127.0.0.1: game " + store.GamePort + ", chat " + store.ChatPort + ", guild chat " + store.GuildChatPort + ", web " + store.WebPort);
			return store;
		}
	}

	public static class Log
	{
		static readonly object s_lock = new object();
		public static void Write(string text)
		{
			lock (s_lock)
				Console.WriteLine("[server] " + text);
		}
	}
}
