/*
 * Decodes a toll payment. It carries the receiver ID, both players' balances before payment, the
 * amount and a discount, all 8-byte values, 40 bytes after the game header.
 */
using System;

public class P_GC_PAY_TOLL : PACKET_GAME_BASE
{
	// 받는 사람 Id
	public long	toId;

	// 보내는 사람 현재 보유금
	public long fromBeforeMoney;

	// 받는 사람 현재 보유금
	public long	toBeforeMoney;

	// 전송하는 금액
	public long	amount;

	// 감소한 통행료 비율
	public double discountValue;

	public P_GC_PAY_TOLL()
	{
		toId           = -1;
		amount         = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		toId = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		fromBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		toBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		amount = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		// The discount is read as an 8-byte double in platform byte order, unlike the integer
		// discounts in tax and prison packets.
		discountValue = BitConverter.ToDouble( buffer, offset);
		offset += sizeof( Double);
		return offset;
	}
}
