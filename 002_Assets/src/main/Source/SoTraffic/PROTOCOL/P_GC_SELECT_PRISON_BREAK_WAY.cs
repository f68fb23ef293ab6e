/*
 * Decodes the prompt to choose a way out of prison: the break charge as 8 bytes, then a discount
 * as 4 bytes.
 */
using System;

// 탈옥하는 방법
// 탈옥 비용 내기
// 주사위 탈옥
// 뇌물 탈옥
public class P_GC_SELECT_PRISON_BREAK_WAY : PACKET_GAME_BASE
{
	public long                 breakCharge;
	public Int32                discountValue;

	public P_GC_SELECT_PRISON_BREAK_WAY()
	{
		breakCharge		= 0;
		discountValue	= 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		// The 8-byte charge comes first, so the discount starts 8 bytes into the body.
		breakCharge = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		discountValue = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
