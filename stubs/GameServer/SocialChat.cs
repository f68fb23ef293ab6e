// Stand-in of the chat and guild chat servers' talk: joining and leaving a chat room, a chat line to everyone in the
// room, a guild chat line (kept as the guild's board) to the guild's members on the guild chat server, and the
// guild's news (SocialStore.AddHistory) to them too. An empty line goes to no one.
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	public static class SocialChat
	{
		public const int CH_JOIN_ROOM = 30002, CH_LEAVE_ROOM = 30003, CH_CHAT = 30004, CH_GUILD_LOGIN = 30006, CH_GUILD_CHAT = 30007;
		public const int HC_JOIN_ROOM = 40004, HC_LEAVE_ROOM = 40005, HC_CHAT = 40006, HC_GUILD_CHAT = 40009, HC_GUILD_HISTORY_NOT = 40010;

		/// <summary>Answers the packet when it is one of these; false otherwise (the guild chat login is also noted here
		/// and answered by the server).</summary>
		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			switch (packet.Type)
			{
				case CH_GUILD_LOGIN:
					lock (store.Lock)
						store.GuildChatSessions.Add(session);
					return false;
				case CH_JOIN_ROOM:
				case CH_LEAVE_ROOM:
					{
						long room = packet.Long();
						bool join = packet.Type == CH_JOIN_ROOM;
						lock (store.Lock)
						{
							if (join)
								store.ChatRooms[session] = room;
							else
								store.ChatRooms.Remove(session);
						}
						session.Send(new PacketWriter(join ? HC_JOIN_ROOM : HC_LEAVE_ROOM).Long(room).ToArray(), (join ? "HC_JOIN_ROOM " : "HC_LEAVE_ROOM ") + room);
						return true;
					}
				case CH_CHAT:
					{
						byte[] text = packet.Bytes(packet.Int());
						long room;
						List<Session> to = new List<Session>();
						lock (store.Lock)
						{
							if (text.Length == 0 || !store.ChatRooms.TryGetValue(session, out room))
								return true;
							foreach (KeyValuePair<Session, long> p in store.ChatRooms)
								if (p.Value == room)
									to.Add(p.Key);
						}
						Send(store, to, new PacketWriter(HC_CHAT).Int(text.Length).Bytes(text).ToArray(), "HC_CHAT");
						return true;
					}
				case CH_GUILD_CHAT:
					{
						string text = Encoding.UTF8.GetString(packet.Bytes(packet.Int()));
						Guild g = session.Account == null ? null : store.Social.GuildOf(session.Account.AccountSeq);
						if (text.Length == 0 || g == null)
							return true;
						GuildText board = store.Social.AddBoard(g, session.Account.AccountSeq, text);
						ToGuild(store, g, HC_GUILD_CHAT, SocialRoutes.BoardJson(board).ToJsonString());
						return true;
					}
			}
			return false;
		}

		/// <summary>A JSON message to the guild chat connections of the guild's members.</summary>
		public static void ToGuild(Store store, Guild g, int type, string json)
		{
			HashSet<long> members = new HashSet<long>();
			lock (store.Social.Lock)
				foreach (GuildMember m in g.Members)
					members.Add(m.AccountSeq);
			List<Session> to;
			lock (store.Lock)
				to = store.GuildChatSessions.FindAll(x => x.Account != null && members.Contains(x.Account.AccountSeq));
			byte[] bytes = Encoding.UTF8.GetBytes(json);
			Send(store, to, new PacketWriter(type).Int(bytes.Length).Bytes(bytes).ToArray(), type == HC_GUILD_CHAT ? "HC_GUILD_CHAT" : "HC_GUILD_HISTORY_NOT");
		}

		/// <summary>Sends to each connection; a closed one is forgotten.</summary>
		static void Send(Store store, List<Session> to, byte[] packet, string what)
		{
			foreach (Session s in to)
			{
				try { s.Send(packet, what); }
				catch (System.Exception)
				{
					lock (store.Lock)
					{
						store.ChatRooms.Remove(s);
						store.GuildChatSessions.Remove(s);
					}
				}
			}
		}
	}
}
