/*
 * Decodes a money transfer between two players. It carries both IDs, both balances before the
 * transfer and the amount as 8-byte integers, then cause code and cause value as 4-byte integers,
 * 48 bytes after the game header.
 */
using System;

public class P_GC_MOVE_MONEY : PACKET_GAME_BASE
{
	// 보내는 사람 ID
	public long	fromId;

	// 받는 사람 Id
	public long	toId;

	// 보내는 사람 현재 보유금
	public long fromBeforeMoney;

	// 받는 사람 현재 보유금
	public long	toBeforeMoney;

	// 전송하는 금액
	public long	amount;

	// 이벤트 발생원인
	public int	causeType;

	// 이벤트 발생원인 값
	public int	causeValue;

	public P_GC_MOVE_MONEY()
	{
		// The IDs start at -1 and the amount at 0 until decoding. The before-balances and cause
		// fields keep their defaults.
		fromId         = -1;
		toId           = -1;
		amount         = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		fromId = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		toId = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		fromBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		toBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		amount = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		// The two 4-byte cause fields come after all five 8-byte values.
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeValue = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
