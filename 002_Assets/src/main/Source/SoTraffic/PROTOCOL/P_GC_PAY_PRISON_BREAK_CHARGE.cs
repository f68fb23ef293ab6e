/*
 * Decodes a paid prison break: the payer's balance before paying, then the charge, both 8-byte
 * integers.
 */
using System;

public class P_GC_PAY_PRISON_BREAK_CHARGE : PACKET_GAME_BASE
{
	// 보내는 사람 현재 보유금
	public long fromBeforeMoney;

	// 탈옥 비용 가격
	public long	charge;

	public P_GC_PAY_PRISON_BREAK_CHARGE()
	{
		charge         = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		fromBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		charge = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
