/*
 * Decodes a reward payment as two 8-byte values after the game header: the receiver's balance
 * before the reward, then the amount.
 */
using System;

public class P_GC_GET_REWARD : PACKET_GAME_BASE
{
	// 받는 사람 현재 보유금
	public long	toBeforeMoney;

	// 전송하는 금액
	public long	amount;

	public P_GC_GET_REWARD()
	{
		// toBeforeMoney has no explicit start value and relies on the default 0.
		amount         = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		toBeforeMoney = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		amount = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
