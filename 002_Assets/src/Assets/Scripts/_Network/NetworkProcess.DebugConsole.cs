// The project's packet hub, debug console part (missing from the sources, written from DebugConsole): the
// cheat command to the game server, the test of the client's game server error handling and the mileage
// mall purchase command.
using System;
using GodLib;

public partial class NetworkProcess
{
	/// <summary>A cheat command line ("gold 1000", "fd 3 4", ...) to the game server.</summary>
	public void Send_CG_CHEAT_COMMAND(string command)
	{
		P_CG_CHEAT_COMMAND packet = new P_CG_CHEAT_COMMAND();
		byte[] bytes = Utility.StringToByte(command ?? string.Empty);
		Buffer.BlockCopy(bytes, 0, packet.command, 0, Math.Min(bytes.Length, packet.command.Length - 1));
		Post(packet);
	}

	/// <summary>Runs the client's handling of a game server error as if the server had sent it (GC_ERROR).</summary>
	public void TestProcessError(PACKET_ERROR_CODE errorCode)
	{
		P_GC_ERROR error = new P_GC_ERROR();
		error.errorCode = (int)errorCode;
		MLog.Log("TestProcessError " + errorCode);
		if (ProcessCommon(Packet_GC.PACKET_GC.GC_ERROR, error) == false)
			return;
		ToScene((int)Packet_GC.PACKET_GC.GC_ERROR, Packet_GC.PACKET_GC.GC_ERROR.ToString(), error);
	}

	/// <summary>
	/// The mileage mall purchase command of the console. The game server protocol of this client has no
	/// mileage mall packet (Packet_CG has no such type), so nothing is sent; the request is logged.
	/// </summary>
	public void Send_CG_BUY_MILEAGE_MALL(MILEAGE_MALL_TYPE mileageMallType, int productID)
	{
		MLog.LogWarning(string.Format("Send_CG_BUY_MILEAGE_MALL {0} {1}: the game server protocol has no mileage mall packet", mileageMallType, productID));
	}
}
