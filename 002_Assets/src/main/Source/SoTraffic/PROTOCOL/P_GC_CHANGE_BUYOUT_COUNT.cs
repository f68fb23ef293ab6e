/*
 * Decodes a new buyout count and the cause of the change, as two 4-byte integers after the game
 * header.
 */
using System;

public class P_GC_CHANGE_BUYOUT_COUNT : PACKET_GAME_BASE
{
	public Int32                buyoutCount;
	public int					causeType;

	public P_GC_CHANGE_BUYOUT_COUNT()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		buyoutCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
