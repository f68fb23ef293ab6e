// Stand-in of the game server's rooms and matching: a host invites accounts into the slots of his room
// (GC_SUGGEST_GUEST to the guest), a guest joins the host's room, a member leaves, the host of a full room starts
// the game and a player alone waits for a match of his play type until enough players wait. Every member of a room
// is told of each change: GC_FRIENDS_INFO (the account in each slot) and GC_USER_INFO of each joined member; a
// start sends each player GC_AUTO_MATCH (the room) and GC_GAME_START (the players). A class whose joy limits
// (the client's Class_Grade_Info table) leave the player out is refused. It does not play the game itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	public static class RoomGame
	{
		public const int CG_INVITE_GUEST = 10008, CG_JOIN_HOST = 10009, CG_LEAVE_MATCH = 10010, CG_AUTO_MATCH = 10011;
		public const int GC_USER_INFO = 20007, GC_MATCHING_NOTICE = 20009, GC_SUGGEST_GUEST = 20010, GC_FRIENDS_INFO = 20011,
			GC_AUTO_MATCH = 20012, GC_GAME_START = 20013;
		/// <summary>Define.MatchingNoticeCause</summary>
		public const int MNC_HOST_GONE = 1, MNC_JOIN_FAILED = 2, MNC_GUEST_GONE = 4, MNC_START_FAILED = 7, MNC_LEAVE_MATCH_SCENE = 8,
			MNC_JOY_UNSUITABLE = 9;
		const int USER_PLAY_INFO_SIZE = 142;

		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			lock (store.Lock)
			{
				store.GameSessions[a.AccountSeq] = session;
				switch (packet.Type)
				{
					case CG_INVITE_GUEST: Invite(store, a, packet.Int(), packet.Int(), packet.Long(), packet.Int()); return true;
					case CG_JOIN_HOST:
						{
							int pt = packet.Int();
							packet.Int();
							packet.Int();
							Join(store, a, pt, packet.Long(), packet.Int());
							return true;
						}
					case CG_LEAVE_MATCH: Leave(store, a); return true;
					case CG_AUTO_MATCH: AutoMatch(store, a, packet.Int(), packet.Int()); return true;
				}
			}
			return false;
		}

		/// <summary>The players of a play type's game: duels 2, team games 4, the invite rooms as named, the rest 3.</summary>
		static int Size(int pt)
		{
			if (pt == 10 || pt == 36) return 2;
			if (pt == 12 || pt == 38 || pt == 39 || pt >= 14 && pt < 26) return 4;
			if (pt >= 26 && pt < 35) return 2;
			return 3;
		}

		/// <summary>The slots of a host's room: a team class's (and a guild game's) room is the host's pair, the rest the whole game.</summary>
		static int RoomSize(int pt)
		{
			return pt >= 15 && pt <= 23 ? 2 : Size(pt);
		}

		static bool IsFree(int pt)
		{
			return pt >= 10 && pt <= 12 || pt == 24 || pt >= 36 && pt <= 39;
		}

		/// <summary>The account may play the class: its joy within the class's Limit_Joy_Min and Limit_Joy_Max (-1: none).</summary>
		static bool CanEnter(int pt, Account a)
		{
			if (IsFree(pt))
				return true;
			string path = Store.DataFile("globaldata__Class_Grade_Info.csv");
			if (path == null)
				return true;
			string[] lines = File.ReadAllLines(path);
			if (pt < 0 || pt + 1 >= lines.Length)
				return false;
			List<string> columns = lines[0].Split(',').ToList();
			string[] row = lines[pt + 1].Split(',');
			long min = long.Parse(row[columns.IndexOf("Limit_Joy_Min")]), max = long.Parse(row[columns.IndexOf("Limit_Joy_Max")]);
			return a.Joy >= min && (max == -1 || a.Joy <= max);
		}

		public static void Send(Store store, Account a, byte[] packet, string what)
		{
			Session s;
			if (!store.GameSessions.TryGetValue(a.AccountSeq, out s))
				return;
			try
			{
				s.Send(packet, what);
			}
			catch (Exception e) when (e is IOException || e is InvalidOperationException || e is ObjectDisposedException)
			{
				store.GameSessions.Remove(a.AccountSeq);	// the player's connection is gone
			}
		}

		static void Notice(Store store, Account a, int cause)
		{
			Send(store, a, new PacketWriter(GC_MATCHING_NOTICE).Int(cause).ToArray(), "GC_MATCHING_NOTICE " + cause);
		}

		/// <summary>USER_INFO as its Decoding reads it, with the account's guild (-1: none).</summary>
		public static PacketWriter UserInfo(PacketWriter w, Store store, Account a)
		{
			Guild g = store.Social.GuildOf(a.AccountSeq);
			return w.Int(0).Long(a.AccountSeq).Text(a.NickName, Sizes.NickName).Text("", Sizes.PicUrl).Int(0).Int(0)
				.Long(DateTime.UtcNow.Ticks).Bool(false).Bool(false).Int(0).Long(a.Exp).Int(a.Mcc).Int(a.NationalFlag)
				.Long(g == null ? -1 : g.Seq).Text(g == null ? "" : g.Name, Sizes.GuildName);
		}

		/// <summary>Tells every member (and invited account) of the room the slots' accounts and each joined member.</summary>
		static void TellMembers(Store store, Room r)
		{
			PacketWriter friends = new PacketWriter(GC_FRIENDS_INFO);
			for (int i = 0; i < 4; i++)
				friends.Long(i < r.Slots.Length && r.Slots[i] != null ? r.Slots[i].AccountSeq : 0);
			byte[] friendsInfo = friends.ToArray();
			for (int i = 0; i < r.Slots.Length; i++)
			{
				if (r.Slots[i] == null || !r.Joined[i])
					continue;
				Send(store, r.Slots[i], friendsInfo, "GC_FRIENDS_INFO");
				for (int j = 0; j < r.Slots.Length; j++)
				{
					if (r.Slots[j] != null && r.Joined[j])
						Send(store, r.Slots[i], StartingItems.EquipInfo(UserInfo(new PacketWriter(GC_USER_INFO), store, r.Slots[j]), r.Slots[j]).ToArray(), "GC_USER_INFO " + r.Slots[j].AccountSeq);
				}
			}
		}

		/// <summary>CG_INVITE_GUEST: pt, mapID, accountSeq, slot. The host's room is made at his first invitation.</summary>
		static void Invite(Store store, Account host, int pt, int mapID, long guestSeq, int slot)
		{
			Room r;
			if (!store.Rooms.TryGetValue(host.AccountSeq, out r) || r.Started)
			{
				int size = RoomSize(pt);
				r = new Room { Host = host, PlayType = pt, MapID = mapID, Slots = new Account[size], Joined = new bool[size] };
				r.Slots[0] = host;
				r.Joined[0] = true;
				store.Rooms[host.AccountSeq] = r;
			}
			Account guest = store.Find(guestSeq);
			if (guest == null || !store.GameSessions.ContainsKey(guestSeq) || slot < 1 || slot >= r.Slots.Length || r.Joined[slot])
			{
				Notice(store, host, MNC_GUEST_GONE);
				return;
			}
			r.Slots[slot] = guest;
			Send(store, guest, new PacketWriter(GC_SUGGEST_GUEST).Int(pt).Int(mapID).Int(1).Long(host.AccountSeq).Int(slot).ToArray(), "GC_SUGGEST_GUEST");
			TellMembers(store, r);
		}

		/// <summary>CG_JOIN_HOST: the guest takes the slot (or a free one); a room that is gone, full or of a class he can't enter refuses.</summary>
		static void Join(Store store, Account guest, int pt, long hostSeq, int slot)
		{
			Room r;
			if (!store.Rooms.TryGetValue(hostSeq, out r) || r.Started)
			{
				Notice(store, guest, MNC_HOST_GONE);
				return;
			}
			if (!CanEnter(r.PlayType, guest))
			{
				Notice(store, guest, MNC_JOY_UNSUITABLE);
				return;
			}
			if (slot < 1 || slot >= r.Slots.Length || r.Joined[slot] || r.Slots[slot] != null && r.Slots[slot] != guest)
				slot = Array.FindIndex(r.Slots, s => s == null);
			if (slot < 0)
			{
				Notice(store, guest, MNC_JOIN_FAILED);
				return;
			}
			r.Slots[slot] = guest;
			r.Joined[slot] = true;
			TellMembers(store, r);
		}

		/// <summary>CG_LEAVE_MATCH: out of the queue or the room; a host's room is gone (its guests are told), a guest's slot is free again.</summary>
		static void Leave(Store store, Account a)
		{
			foreach (List<Account> queue in store.MatchQueue.Values)
				queue.Remove(a);
			Room r = store.Rooms.Values.FirstOrDefault(x => !x.Started && Array.IndexOf(x.Slots, a) >= 0 && x.Joined[Array.IndexOf(x.Slots, a)]);
			if (r != null)
			{
				int slot = Array.IndexOf(r.Slots, a);
				if (slot == 0)
				{
					store.Rooms.Remove(a.AccountSeq);
					for (int i = 1; i < r.Slots.Length; i++)
						if (r.Slots[i] != null)
							Notice(store, r.Slots[i], MNC_HOST_GONE);
				}
				else
				{
					r.Slots[slot] = null;
					r.Joined[slot] = false;
					TellMembers(store, r);
				}
			}
			Notice(store, a, MNC_LEAVE_MATCH_SCENE);
		}

		/// <summary>CG_AUTO_MATCH: playType, mapID, ... The host of a full room starts it (a pair waits for the rest of its game);
		/// a player alone waits for a match.</summary>
		static void AutoMatch(Store store, Account a, int pt, int mapID)
		{
			Room r;
			Account[] players = { a };
			if (store.Rooms.TryGetValue(a.AccountSeq, out r) && !r.Started)
			{
				if (r.Joined.Contains(false))
				{
					Notice(store, a, MNC_START_FAILED);
					return;
				}
				if (r.Slots.Length >= Size(pt))
				{
					Start(store, r);
					return;
				}
				store.Rooms.Remove(a.AccountSeq);
				players = r.Slots;
			}
			if (!CanEnter(pt, a))
			{
				Notice(store, a, MNC_JOY_UNSUITABLE);
				return;
			}
			List<Account> queue;
			if (!store.MatchQueue.TryGetValue(pt, out queue))
				store.MatchQueue[pt] = queue = new List<Account>();
			queue.AddRange(players.Where(p => !queue.Contains(p)));
			int size = Size(pt);
			if (queue.Count < size)
				return;
			// a match of no map chosen (MAP_ID.NOT_SELECTED) is played on the normal map
			r = new Room { Host = queue[0], PlayType = pt, MapID = mapID < 0 ? 1 : mapID, Slots = queue.Take(size).ToArray(), Joined = new bool[size] };
			queue.RemoveRange(0, size);
			Start(store, r);
		}

		/// <summary>The game starts: each player gets the room (GC_AUTO_MATCH) and the players (GC_GAME_START).</summary>
		public static void Start(Store store, Room r)
		{
			r.Started = true;
			// a quick match (73) and a winning streaks game are played as the class of the host's joy (GRADE_INDIVIDUAL_3_ROOKIE..UNIVERS):
			// the game screen knows only the class play types
			int pt = r.PlayType == 73 || r.PlayType == Store.PLAY_TYPE_WINNING_STREAK ? Enumerable.Range(3, 6).Where(t => CanEnter(t, r.Host)).DefaultIfEmpty(3).Last() : r.PlayType;
			r.PlayedAs = pt;
			bool team = r.PlayType == 39 || r.PlayType >= 14 && r.PlayType < 26;
			PacketWriter start = new PacketWriter(GC_GAME_START).Int(0);
			for (int i = 0; i < 4; i++)
				if (i < r.Slots.Length) UserInfo(start, store, r.Slots[i]); else start.Int(-1).Long(-1).Zeros(693 - 12);
			for (int i = 0; i < 4; i++)
				if (i < r.Slots.Length) StartingItems.EquipInfo(start, r.Slots[i]); else start.Zeros(Sizes.USER_EQUIP_INFO);
			for (int i = 0; i < 4; i++)	// each player's skill card decks: the hand is drawn from the deck in use
				if (i < r.Slots.Length && r.Slots[i].AccountSeq > 0) StartingItems.Decks(start, r.Slots[i]); else start.Zeros(Sizes.USER_EQUIP_ITEM_SKILL_LIST_DECK);
			for (int i = 0; i < 4; i++)
				start.Int(i).Int(i).Int(0).Int(team ? i / 2 : 0).Zeros(32).Long(IngameGame.StartMoney(pt)).Zeros(USER_PLAY_INFO_SIZE - 56);
			byte[] gameStart = start.ToArray();
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			IngameGame.Begin(store, r);	// the game is there before its players hear of it
			foreach (Account p in r.Slots)
			{
				store.Playing[p.AccountSeq] = r.PlayType;
				Send(store, p, new PacketWriter(GC_AUTO_MATCH).Long(p.AccountSeq).Int(r.MapID).Int(r.Slots.Length).Int(r.Slots.Length)
					.Int(2).Int(pt).Int(0).Long(now).ToArray(), "GC_AUTO_MATCH");
				Send(store, p, gameStart, "GC_GAME_START");
			}
		}
	}
}
