/*
 * Decodes a loan amount as a single 8-byte integer after the game header.
 */
using System;

public class P_GC_LOAN : PACKET_GAME_BASE
{
	public long amount;

	public P_GC_LOAN()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		amount = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
