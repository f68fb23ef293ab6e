/*
 * Reads one 32-bit index after the base fields and returns the offset TYPE_INFO.IntSize bytes
 * further on.
 */
using System;

public class P_GC_EQUIP_USER_ITEM_SKILLCARD : PACKET_BASE
{
	public int index;

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.index = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		return startOffset2;
	}
}
