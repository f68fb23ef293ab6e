/*
 * Decodes a lottery payout: the receiver's balance before payment and the amount won, both 8-byte
 * integers.
 */
using System;

public class P_GC_LOTTO : PACKET_GAME_BASE
{
	public long toBeforeMoney;
	public long lottoMoney;

	public P_GC_LOTTO()
	{
		lottoMoney           = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		toBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		lottoMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
