/*
 * Reads the base header and one 4-byte chat server id; the id stays 0 from the constructor until
 * Decoding runs.
 */
using System;

public class P_HC_CONNECT_OK : PACKET_BASE
{
	public int connectedChatServerID;

	public P_HC_CONNECT_OK()
	{
		this.connectedChatServerID = 0;
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.connectedChatServerID = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
