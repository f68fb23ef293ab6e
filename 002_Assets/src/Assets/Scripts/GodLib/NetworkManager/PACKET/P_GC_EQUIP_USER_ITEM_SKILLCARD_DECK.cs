/*
 * Reads a 32-bit index, then exactly nine 64-bit item sequences into the preallocated array,
 * overwriting each slot. The returned offset lies nine TYPE_INFO.LongSize steps past the index.
 */
using System;

public class P_GC_EQUIP_USER_ITEM_SKILLCARD_DECK : PACKET_BASE
{
	public int index;

	public long[] userItemSeq = new long[9];

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.index = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		for (int i = 0; i < 9; i++)
		{
			this.userItemSeq[i] = BitConverter.ToInt64(buffer, startOffset2);
			startOffset2 += TYPE_INFO.LongSize;
		}
		return startOffset2;
	}
}
