/*
 * Decodes the result of a loan as one 8-byte amount after the game header.
 */
using System;

public class P_GC_LOAN_RESULT : PACKET_GAME_BASE
{
	public long amount;

	public P_GC_LOAN_RESULT()
	{
		amount         = 0;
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
