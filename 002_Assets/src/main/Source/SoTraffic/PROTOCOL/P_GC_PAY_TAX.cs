/*
 * Decodes a tax payment. It carries the payer's balance before paying, the base tax, building
 * count, discount, original amount and current amount, 40 bytes after the game header.
 */
using System;

public class P_GC_PAY_TAX : PACKET_GAME_BASE
{
	// 보내는 사람 현재 보유금
	public long fromBeforeMoney;

	// 세금 기본 가격
	public long	baseTax;

	// 마을 건설 갯수
	public int	buildingCount;

	// 할인 비율
	public int	discountValue;

	// 세금 원래 가격
	public long	originalAmount;

	// 세금 현재 가격
	public long	curAmount;

	public P_GC_PAY_TAX()
	{
		curAmount      = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		fromBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		baseTax = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		// The two 4-byte counts sit between the 8-byte base tax and the 8-byte amounts, so
		// originalAmount starts 24 bytes into the body.
		buildingCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		discountValue = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		originalAmount = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		curAmount = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
