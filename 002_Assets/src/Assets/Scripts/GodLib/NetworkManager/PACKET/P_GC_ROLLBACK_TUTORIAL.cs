/*
 * Reads two 32-bit integers, rollbackType and then rollbackIndex, each advancing the offset by
 * TYPE_INFO.IntSize. It returns the offset after both.
 */
using System;

public class P_GC_ROLLBACK_TUTORIAL : PACKET_BASE
{
	public int rollbackType;

	public int rollbackIndex;

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.rollbackType = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		this.rollbackIndex = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		return startOffset2;
	}
}
