using UnityEngine;

/// <summary>GameGlobal: the state of the ingame board that outlives a packet (the catch-up of a continued game) and
/// the prefab loading of the board.</summary>
public partial class GameGlobal
{
	/// <summary>True while the client catches up with the server's turns (dice and moves are shown fast).</summary>
	public bool FastModeTosyncIngame;

	/// <summary>The game database and the game server the owner's game runs on (set by the login; -1: none, as in test play).</summary>
	public int _gameDBNo;
	public int connectedGameServerID = -1;

	/// <summary>The slot that plays after slot in a team game: the next slot of the other team (slots in order, round).</summary>
	public int FindNextTeamSlot(int slot)
	{
		int count = Users.Count;
		if (count == 0)
			return 0;
		int team = slot >= 0 && slot < count ? Users[slot]._playInfo._teamType : -1;
		for (int i = 1; i <= count; ++i)
		{
			int next = (slot + i) % count;
			if (Users[next]._playInfo._teamType != team)
				return next;
		}
		return (slot + 1) % count;
	}

	/// <summary>A prefab of the board: from the download (CDN) bundles when they hold it, else from the build.</summary>
	public GameObject CDNPrefabLoad(string path)
	{
		return ResourceManager.Load<GameObject>(path);
	}
}
