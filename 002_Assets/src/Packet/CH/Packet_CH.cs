/// <summary>
/// Holds the CH protocol version used by the login packets and the CH packet type codes, numbered
/// from 30000.
/// </summary>
public class Packet_CH
{
	// CH packet version
	public const	int PACKET_VERSION_CH	= 8;

	public enum PACKET_CH
	{
		CH_PONG				= 30000,
		CH_LOGIN			= 30001,
		CH_JOIN_ROOM		= 30002,
		CH_LEAVE_ROOM		= 30003,
		CH_CHAT				= 30004,
		CH_USER_MEGAPHONE	= 30005,

		CH_GUILD_LOGIN		= 30006,
		CH_GUILD_CHAT		= 30007,
		CH_GUILD_CHAT_AUG	= 30008
	}

}
