/*
 * Decodes removal of a buff from a player as one 8-byte player ID after the game header.
 */
using System;

public class P_GC_REMOVE_BUFF_FROM_CHAR : PACKET_GAME_BASE
{
	// 버프 제거할 Player ID
	public long targetPlayerID;
	public P_GC_REMOVE_BUFF_FROM_CHAR()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		targetPlayerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
