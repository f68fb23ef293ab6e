/*
 * Reads one 32-bit national flag id after the base fields and returns the offset TYPE_INFO.IntSize
 * bytes further on.
 */
using System;

public class P_GC_UPDATE_USER_NATIONAL_FLAG : PACKET_BASE
{
	public int national_flag_id;

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.national_flag_id = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		return startOffset2;
	}
}
