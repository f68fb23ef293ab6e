using System;

public class P_GC_MOVE_MONEY_SIMULTANEOUSLY : PACKET_GAME_BASE
{
	// 이벤트 발생원인
	public int causeType;

	// 보내는 사람 ID
	// 첫번째 배열 : 벌금을 내는 플레이어
	// 두번째 이후 배열 : 벌금이 나눠지는 플레이어
	public long[] fromIdList = new long[3];

	// 받는 사람 Id
	// 두번째 이후 배열 : 벌금이 나눠지는 플레이어
	public long[] toIdList = new long[3];

	// 전송하는 금액
	// 두번째 이후 배열 : 벌금이 나눠지는 플레이어에게 분배 받는 금액
	public long[] amountList = new long[3];

	public P_GC_MOVE_MONEY_SIMULTANEOUSLY()
	{
	}
	/// <summary>
	/// The lists are sent whole, one after another: three from IDs, three to IDs, three amounts,
	/// then causeType. That is 76 bytes in all.
	/// </summary>
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		// Loop counts must match the array length of 3, or causeType is read from the wrong place.
		for (int i = 0; i < 3; i++)
		{
		fromIdList[i] = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		}
		for (int i = 0; i < 3; i++)
		{
		toIdList[i] = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		}
		for (int i = 0; i < 3; i++)
		{
		amountList[i] = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		}
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
