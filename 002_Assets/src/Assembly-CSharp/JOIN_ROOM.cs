/// <summary>
/// Room-join parameters, each starting at -1 until the caller sets it.
/// </summary>
public class JOIN_ROOM
{
	public JOIN_ROOM()
	{
	}

	public long hostId = -1L;

	public int hostServerId = -1;

	public int pt = -1;

	public int mapId = -1;
}
