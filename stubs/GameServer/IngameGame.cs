// Stand-in of the game server's play of a started game: a single match against computer players (CG_SINGLE_MATCH) starts
// like a full room; in a started game the server waits until every player has loaded (CG_LOADING_SUCCESS, then the start
// items GC_APPLY_START_ITEM) and is ready (CG_READY_OK), gives the turns in slot order (GC_GIVE_TURN, GC_PAUSE_TURN), rolls
// the dice of the player whose turn it is (GC_THROW_DICE) and moves him (GC_MOVE_FORWARD, GC_TURN_END), goes on when every
// player has finished the turn (CG_FINISH_TURN) and ends the game after the map's rounds (GC_GAME_END), won by the player who went the
// most steps; a winning streaks game counts in its players' records. A computer player throws at once, and so does the server
// for a player in auto play (CG_AUTO_PLAY, on and off). A player who leaves (CG_EXIT_PLAY, or his connection closes) is out: the
// others are told (GC_EXIT_PLAY), his turns are passed over and nothing waits for him; a class or winning streaks game left is lost (he
// pays the class's loss). A skill card used (CG_USE_SKILLCARD) and an ingame chat line (the sender's client shows his own from it) go to
// every player; an emoticon and a shared status go to the others.
// The end pays each player the exp and gold of the game's battle reward row (UserLevel).
// It does not play the game's rules (no blocks bought, no tolls, no money, no skill card effects).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static class IngameGame
	{
		public const int CG_SINGLE_MATCH = 10012, CG_EXIT_PLAY = 10013, CG_LOADING_SUCCESS = 10072, CG_READY_OK = 10073, CG_THROW_DICE = 10074,
			CG_FINISH_TURN = 10076, CG_USE_SKILLCARD = 10078, CG_SHARED_STATUS = 10079, CG_EMOTICON = 10080, CG_INGAME_CHAT = 10081, CG_AUTO_PLAY = 10082;
		public const int GC_APPLY_START_ITEM = 20089, GC_GIVE_TURN = 20090, GC_PAUSE_TURN = 20091, GC_THROW_DICE = 20094, GC_MOVE_FORWARD = 20095,
			GC_USE_SKILLCARD = 20106, GC_SHARED_STATUS = 20126, GC_EMOTICON = 20127, GC_INGAME_CHAT = 20128, GC_AUTO_PLAY = 20129, GC_TURN_END = 20138,
			GC_EXIT_PLAY = 20140, GC_GAME_END = 20145;
		const int SHARED_STATUS_LENGTH = 65, INGAME_CHAT_LENGTH = 129;
		static readonly Random s_random = new Random();

		public static bool Handle(Store store, Session session, PacketReader packet)
		{
			Account a = session.Account;
			lock (store.Lock)
			{
				if (packet.Type == CG_SINGLE_MATCH)
				{
					store.GameSessions[a.AccountSeq] = session;
					SingleMatch(store, a, packet.Int(), packet.Int(), new[] { packet.Int(), packet.Int(), packet.Int() });
					return true;
				}
				Game g;
				if (packet.Type < CG_LOADING_SUCCESS && packet.Type != CG_EXIT_PLAY || packet.Type > CG_AUTO_PLAY)
					return false;
				if (!store.Games.TryGetValue(a.AccountSeq, out g))
					return packet.Type == CG_SHARED_STATUS || packet.Type == CG_EMOTICON || packet.Type == CG_INGAME_CHAT;	// no game (the client's own test play or tutorial): no one to tell
				switch (packet.Type)
				{
					case CG_EXIT_PLAY:
						Leave(store, a);
						break;
					case CG_THROW_DICE:
						if (g.Room.Slots[g.Turn] == a && g.Expect == CG_THROW_DICE)
							Throw(store, g);
						break;
					case CG_AUTO_PLAY:
						{
							packet.Int();
							bool on = packet.Bool();
							if (on) g.Auto.Add(a); else g.Auto.Remove(a);
							ToAll(store, g, new PacketWriter(GC_AUTO_PLAY).Long(a.AccountSeq).Bool(on), "GC_AUTO_PLAY " + on);
							if (on && g.Room.Slots[g.Turn] == a && g.Expect == CG_THROW_DICE)
								Throw(store, g);
							break;
						}
					case CG_USE_SKILLCARD:
						{
							// skillIndex, skillID, targetBlockID, targetPlayerID: the turn's player plays the card (the turn pauses for it)
							packet.Int();
							int skill = packet.Int(), block = packet.Int();
							long target = packet.Long();
							if (g.Room.Slots[g.Turn] != a || g.Expect != CG_THROW_DICE)
							{
								RoomGame.Send(store, a, new PacketWriter(GC_USE_SKILLCARD).Long(a.AccountSeq).Int(1).Int(skill).Long(target).Int(block).ToArray(), "GC_USE_SKILLCARD failed");
								break;
							}
							ToAll(store, g, new PacketWriter(GC_USE_SKILLCARD).Long(a.AccountSeq).Int(0).Int(skill).Long(target).Int(block), "GC_USE_SKILLCARD " + skill);
							ToAll(store, g, new PacketWriter(GC_PAUSE_TURN).Long(a.AccountSeq).Bool(true), "GC_PAUSE_TURN");
							ToAll(store, g, new PacketWriter(GC_PAUSE_TURN).Long(a.AccountSeq).Bool(false), "GC_PAUSE_TURN");
							break;
						}
					case CG_SHARED_STATUS:
						ToOthers(store, g, a, new PacketWriter(GC_SHARED_STATUS).Long(a.AccountSeq).Bytes(packet.Bytes(SHARED_STATUS_LENGTH)).Int(0), "GC_SHARED_STATUS");
						break;
					case CG_EMOTICON:
						// emotionType, causeType: shown at once (remainTime 0)
						ToOthers(store, g, a, new PacketWriter(GC_EMOTICON).Long(a.AccountSeq).Int(packet.Int()).Int(packet.Int()).Long(0), "GC_EMOTICON");
						break;
					case CG_INGAME_CHAT:
						ToAll(store, g, new PacketWriter(GC_INGAME_CHAT).Long(a.AccountSeq).Bytes(packet.Bytes(INGAME_CHAT_LENGTH)), "GC_INGAME_CHAT");
						break;
					default:
						if (packet.Type == g.Expect && g.Waiting.Remove(a) && g.Waiting.Count == 0)
							AllAnswered(store, g);
						else if (packet.Type != CG_LOADING_SUCCESS && packet.Type != CG_READY_OK && packet.Type != CG_FINISH_TURN)
							return false;
						break;
				}
				return true;
			}
		}

		/// <summary>Every player still in the game sent what the game waited for: the start items, the first turn or the next turn.</summary>
		static void AllAnswered(Store store, Game g)
		{
			if (g.Expect == CG_LOADING_SUCCESS)
			{
				// no start items (-1 in each player's four item values), no today's effect cities, no start block buff
				PacketWriter start = new PacketWriter(GC_APPLY_START_ITEM).Long(0);
				for (int i = 0; i < 16; i++)
					start.Int(-1);
				ToAll(store, g, start.Zeros(4 * 4 + 8), "GC_APPLY_START_ITEM");
				Expect(g, CG_READY_OK);
			}
			else if (g.Expect == CG_READY_OK && !g.Left.Contains(g.Room.Slots[g.Turn]))
				GiveTurn(store, g, g.Room.Slots[g.Turn]);
			else
				NextTurn(store, g);
		}

		/// <summary>The player leaves his game (its exit, or his connection closed): the others are told, his turns are passed over
		/// and no wait waits for him; a class or winning streaks game left is lost (the class's Loss_Joy_Max paid). A game no player is left in is gone.</summary>
		public static void Leave(Store store, Account a)
		{
			Game g;
			if (!store.Games.TryGetValue(a.AccountSeq, out g) || g.Left.Contains(a))
				return;
			// the record first: the leaver's client reads it in the game scene, which his exit answer leaves; a class game left is lost,
			// and pays the class's loss, which the record carries
			long joy = a.Joy;
			bool classGame = UserLevel.ClassJoy(a, g.Room.PlayedAs, false), streak = g.Room.PlayType == Store.PLAY_TYPE_WINNING_STREAK;
			if (classGame || streak)
			{
				GameRecord r = store.Record(a);
				if (streak)
					Store.StreakResult(r, false, OptionsGame.GAME_TYPE_DISCONNETED);
				else
				{
					r.LastType = OptionsGame.GAME_TYPE_DISCONNETED;
					r.LastWin = 0;
					r.LastChallenge = false;
				}
				r.LastJoy = a.Joy - joy;
				RoomGame.Send(store, a, OptionsGame.Record(new PacketWriter(OptionsGame.GC_UPDATE_GAME_RECORD_INFO), r).ToArray(), "GC_UPDATE_GAME_RECORD_INFO");
				RoomGame.Send(store, a, OptionsGame.WalletUpdate(a), "GC_UPDATE_WALLET_INFO");
			}
			ToAll(store, g, new PacketWriter(GC_EXIT_PLAY).Long(a.AccountSeq).Long(a.AccountSeq).Long(a.AccountSeq).Bool(false).Long(joy).Long(a.Joy)
				.Int(0).Long(0).Long(0).Bool(true), "GC_EXIT_PLAY " + a.AccountSeq);
			g.Left.Add(a);
			store.Games.Remove(a.AccountSeq);
			store.Playing.Remove(a.AccountSeq);
			if (g.Room.Slots.All(p => p.AccountSeq <= 0 || g.Left.Contains(p)))
			{
				foreach (Account p in g.Room.Slots)
					store.Games.Remove(p.AccountSeq);
				return;
			}
			if (g.Room.Slots[g.Turn] == a && g.Expect == CG_THROW_DICE)
				NextTurn(store, g);
			else if (g.Waiting.Remove(a) && g.Waiting.Count == 0)
				AllAnswered(store, g);
		}

		/// <summary>CG_SINGLE_MATCH: playType, mapID, the computer players' single_npc indexes (-1: none): the owner and the computer
		/// players (each with its row's character and a negative account seq) start at once.</summary>
		static void SingleMatch(Store store, Account a, int pt, int mapID, int[] npcs)
		{
			var players = new[] { a }.Concat(npcs.Where(n => n > 0).Select(n =>
			{
				var ai = new Account { AccountSeq = -10 - n, NickName = "AI " + n, HasUser = true };
				int character = (int)Store.Number(Store.Row("globaldata__single_npc", "index", n), "Character_Index");
				ai.Items.Characters[character] = new OwnedCharacter { Id = character, Enchant = 1 };
				ai.Items.EquippedCharacter = character;
				return ai;
			})).ToArray();
			RoomGame.Start(store, new Room { Host = a, PlayType = pt, MapID = mapID, Slots = players, Joined = new bool[players.Length] });
		}

		/// <summary>A room's game starts (RoomGame.Start): the board of the map's map_list row (its Data_Path, e.g. Map_Data/world_map),
		/// the map's rounds (battle_total_cycle).</summary>
		public static void Begin(Store store, Room r)
		{
			var map = Store.Row("map_info__map_list", "ID", r.MapID) ?? Store.Rows("map_info__map_list")[0];
			var blocks = JsonDocument.Parse(File.ReadAllText(Store.DataFile("../" + map["Data_Path"] + ".json"))).RootElement.GetProperty("BLOCKS");
			var g = new Game { Room = r, Positions = new int[r.Slots.Length], Steps = new int[r.Slots.Length], Next = new int[blocks.GetArrayLength()] };
			foreach (JsonElement b in blocks.EnumerateArray())
				g.Next[b.GetProperty("id").GetInt32()] = b.GetProperty("next").GetInt32();
			g.Cycles = (int)Store.Number(Store.Row("map_info__map_logic_info", "Map_Id", r.MapID) ?? Store.Rows("map_info__map_logic_info")[0], "battle_total_cycle");
			foreach (Account p in r.Slots)
				store.Games[p.AccountSeq] = g;
			Expect(g, CG_LOADING_SUCCESS);
		}

		/// <summary>The play money each player starts with: the class's Start_Joy (Class_Grade_Info, a row a play type).</summary>
		public static long StartMoney(int pt)
		{
			var rows = Store.Rows("globaldata__Class_Grade_Info");
			return pt >= 0 && pt < rows.Count ? Store.Number(rows[pt], "Start_Joy") : 0;
		}

		static void Expect(Game g, int type)
		{
			g.Expect = type;
			g.Waiting.Clear();
			g.Waiting.UnionWith(g.Room.Slots.Where(p => p.AccountSeq > 0 && !g.Left.Contains(p)));
		}

		/// <summary>To every player still in the game.</summary>
		static void ToAll(Store store, Game g, PacketWriter packet, string what)
		{
			ToOthers(store, g, null, packet, what);
		}

		static void ToOthers(Store store, Game g, Account but, PacketWriter packet, string what)
		{
			byte[] bytes = packet.ToArray();
			foreach (Account p in g.Room.Slots)
				if (p != but && !g.Left.Contains(p))
					RoomGame.Send(store, p, bytes, what);
		}

		/// <summary>The turn goes from one player to the player of the game's turn slot, who may throw two dice (BR_ROLL).</summary>
		static void GiveTurn(Store store, Game g, Account from)
		{
			long to = g.Room.Slots[g.Turn].AccountSeq;
			ToAll(store, g, new PacketWriter(GC_GIVE_TURN).Long(from.AccountSeq).Long(to).Int(g.Cycles).Int(2).Bool(false).Bool(false), "GC_GIVE_TURN " + to);
			ToAll(store, g, new PacketWriter(GC_PAUSE_TURN).Long(to).Bool(false), "GC_PAUSE_TURN");
			g.Expect = CG_THROW_DICE;
			if (to <= 0 || g.Auto.Contains(g.Room.Slots[g.Turn]))
				Throw(store, g);
		}

		/// <summary>Two dice for the player of the turn; he moves their sum along the board and his turn ends.</summary>
		static void Throw(Store store, Game g)
		{
			long p = g.Room.Slots[g.Turn].AccountSeq;
			int dice1 = s_random.Next(1, 7), dice2 = s_random.Next(1, 7), pos = g.Positions[g.Turn];
			for (int i = 0; i < dice1 + dice2; i++)
				pos = g.Next[pos];
			g.Positions[g.Turn] = pos;
			g.Steps[g.Turn] += dice1 + dice2;
			ToAll(store, g, new PacketWriter(GC_THROW_DICE).Long(p).Int(dice1).Int(dice2).Int(0).Int(0).Bool(false).Int(0), "GC_THROW_DICE " + dice1 + "," + dice2);
			ToAll(store, g, new PacketWriter(GC_MOVE_FORWARD).Long(p).Int(dice1 + dice2).Int(0).Int(pos), "GC_MOVE_FORWARD " + pos);
			ToAll(store, g, new PacketWriter(GC_TURN_END).Long(p), "GC_TURN_END");
			Expect(g, CG_FINISH_TURN);
		}

		/// <summary>Every player finished the turn: the next slot's turn (a round less when it comes back to slot 0; the slots of
		/// players who left are passed over), or the end.</summary>
		static void NextTurn(Store store, Game g)
		{
			Account from = g.Room.Slots[g.Turn];
			do
			{
				g.Turn = (g.Turn + 1) % g.Room.Slots.Length;
				if (g.Turn == 0 && --g.Cycles <= 0)
				{
					End(store, g);
					return;
				}
			} while (g.Left.Contains(g.Room.Slots[g.Turn]));
			GiveTurn(store, g, from);
		}

		/// <summary>GC_GAME_END: the game was played (roomInitPlaySuccess); each player's result, won by the player who went the most
		/// steps (the earlier slot of equals; players who left lose): the exp, gold and class joy of UserLevel.GameReward (kept on the
		/// account, a crossed level told). A guild
		/// member's game adds its exp to his guild's rank points, joy won adds to the week's accrued joy. A winning streaks game counts in
		/// each player's record (GC_UPDATE_GAME_RECORD_INFO before the end, as the result screen reads it); a streak step's reward goes
		/// into the wallet.</summary>
		static void End(Store store, Game g)
		{
			int winner = Enumerable.Range(0, g.Room.Slots.Length).Where(i => !g.Left.Contains(g.Room.Slots[i])).OrderByDescending(i => g.Steps[i]).ThenBy(i => i).First();
			PacketWriter w = new PacketWriter(GC_GAME_END).Long(0).Bool(true).Zeros(61);
			for (int i = 0; i < 4; i++)
			{
				Account p = i < g.Room.Slots.Length ? g.Room.Slots[i] : null;
				if (p == null)
				{
					w.Long(-1).Zeros(38);
					continue;
				}
				bool left = g.Left.Contains(p), win = i == winner;
				long joy = p.Joy, exp = 0, gold = 0;
				if (p.AccountSeq > 0 && !left)
				{
					store.Playing.Remove(p.AccountSeq);
					UserLevel.GameReward(store, p, g.Room.PlayedAs, win, out exp, out gold);
					store.Social.AddGuildRankPoint(p.AccountSeq, exp);
					if (p.Joy > joy)
						store.Social.AddAccrueJoy(p.AccountSeq, p.Joy - joy);
					if (g.Room.PlayType == Store.PLAY_TYPE_WINNING_STREAK)
					{
						GameRecord r = store.Record(p);
						Store.StreakResult(r, win, 0);
						var step = win ? Store.Row("winningstreaks__daily_reward", "winning_count", r.DailyCount) : null;
						if (step != null && Store.AddWallet(p, (int)Store.Number(step, "reward_itemtype"), Store.Number(step, "reward_itemvalue")))
							RoomGame.Send(store, p, OptionsGame.WalletUpdate(p), "GC_UPDATE_WALLET_INFO");
						RoomGame.Send(store, p, OptionsGame.Record(new PacketWriter(OptionsGame.GC_UPDATE_GAME_RECORD_INFO), r).ToArray(), "GC_UPDATE_GAME_RECORD_INFO");
					}
				}
				w.Long(p.AccountSeq).Bool(win).Long(joy).Long(p.Joy).Int((int)exp).Long(0).Long(gold).Bool(left);
			}
			ToAll(store, g, w, "GC_GAME_END");
			foreach (Account p in g.Room.Slots)
				store.Games.Remove(p.AccountSeq);
		}
	}
}
