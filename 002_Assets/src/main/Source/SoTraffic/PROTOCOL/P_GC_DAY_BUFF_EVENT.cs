/*
 * Decodes a weekday buff event: a 4-byte buff index and an 8-byte expiry time, after the base
 * packet header.
 */
using System;

public class P_GC_DAY_BUFF_EVENT : PACKET_BASE
{
	// 요일버프 인덱스
	public Int32 dayBuffIndex = 0;
	// 	만료시간(UTC tick datetime)
	public long limitTime = 0;

	public P_GC_DAY_BUFF_EVENT()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		dayBuffIndex = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// Read as a raw 8-byte integer. Turning it into a DateTime is up to the caller.
		limitTime = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
