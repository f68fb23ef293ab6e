// The game's global state, room part (the project's own GameGlobal, missing from the sources): the room the
// user joins as a guest, the slot a host invites into, and whether the ingame is ready to enter.
public partial class GameGlobal
{
	/// <summary>The slot of the room that the user joins as a guest (from the host's invitation).</summary>
	public int myRoomIndex = -1;

	/// <summary>The host's room that the user joins as a guest: host, its game server, play type and map.</summary>
	public JOIN_ROOM joinRoomInfo = new JOIN_ROOM();

	/// <summary>The slot of the host's room that the invitation popup invites a friend into.</summary>
	public int roomInviteIndex = -1;

	/// <summary>True once the match is made and the ingame can be entered; the room and match screens wait on it.</summary>
	public bool isInGameReady = false;
}

public partial class GameGlobal
{
	/// <summary>Lays out the room's four slots in Users (by _inputNum; the host's is 0): the room's users keep their
	/// slots, the others are empty (no account yet). A guest's room starts empty until the server names its slots.</summary>
	public void SetRoomSlots()
	{
		if (!isHost)
			Users.Clear();
		for (int i = 0; i < 4; i++)
		{
			if (!Users.Exists(x => x._inputNum == i))
				Users.Add(new GameUser { _inputNum = i });
		}
	}
}
