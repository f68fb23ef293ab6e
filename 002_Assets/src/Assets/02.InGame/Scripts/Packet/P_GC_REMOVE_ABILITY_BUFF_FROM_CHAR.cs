/*
 * Reads the game header, then the 8-byte targetPlayerID, and returns the offset just past it.
 */
using System;

public class P_GC_REMOVE_ABILITY_BUFF_FROM_CHAR : PACKET_GAME_BASE
{
	public long targetPlayerID;

	public P_GC_REMOVE_ABILITY_BUFF_FROM_CHAR()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.targetPlayerID = BitConverter.ToInt64(buffer, num);
		num += 8;
		return num;
	}
}
