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
