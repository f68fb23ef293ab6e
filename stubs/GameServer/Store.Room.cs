// Stand-in of the game server's match state: the game connection of each logged-in account, the hosts' rooms
// (play type, map, the accounts in each slot, slot 0 the host) and the players waiting for a match of a play
// type — in memory for the life of the server.
using System.Collections.Generic;

namespace GameServer
{
	public class Room
	{
		public Account Host;
		public int PlayType, MapID;
		/// <summary>The play type the game is played as (a quick match's or winning streaks game's class); set at the start.</summary>
		public int PlayedAs;
		/// <summary>The accounts in the slots: joined members, or invited ones not yet joined (Joined false).</summary>
		public Account[] Slots;
		public bool[] Joined;
		public bool Started;
	}

	public partial class Store
	{
		/// <summary>The store the servers of this process share (the tests in the server's process read it).</summary>
		public static Store Current;

		public Store()
		{
			Current = this;
		}

		public readonly Dictionary<long, Session> GameSessions = new Dictionary<long, Session>();
		/// <summary>The rooms by their host's account seq.</summary>
		public readonly Dictionary<long, Room> Rooms = new Dictionary<long, Room>();
		/// <summary>The accounts waiting for a match, by play type.</summary>
		public readonly Dictionary<int, List<Account>> MatchQueue = new Dictionary<int, List<Account>>();
	}
}
