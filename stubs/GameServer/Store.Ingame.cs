// Stand-in of the game server's started games: each game's players (its room), whose turn it is, the rounds left,
// where each player stands on the board, which players' answers the game waits for, who plays by auto play and who left — in
// memory while it runs.
using System.Collections.Generic;

namespace GameServer
{
	public class Game
	{
		public Room Room;
		/// <summary>The slot whose turn it is; the rounds left (a round ends when the turn comes back to slot 0).</summary>
		public int Turn, Cycles;
		public int[] Positions;
		/// <summary>The steps each player went (the winner went the most).</summary>
		public int[] Steps;
		/// <summary>The board: each block's next block.</summary>
		public int[] Next;
		/// <summary>The packet the game waits for, and the players (not the computer's) who have not sent it yet.</summary>
		public int Expect;
		public readonly HashSet<Account> Waiting = new HashSet<Account>();
		/// <summary>The players whose turns the server plays (auto play), and those who left the game.</summary>
		public readonly HashSet<Account> Auto = new HashSet<Account>(), Left = new HashSet<Account>();
	}

	public partial class Store
	{
		/// <summary>The running games by their players' account seqs.</summary>
		public readonly Dictionary<long, Game> Games = new Dictionary<long, Game>();
	}
}
