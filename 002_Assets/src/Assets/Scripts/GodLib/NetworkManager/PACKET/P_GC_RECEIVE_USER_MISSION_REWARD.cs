/*
 * Reads one 32-bit mission sequence after the base fields and returns the offset TYPE_INFO.IntSize
 * bytes further on.
 */
using System;

public class P_GC_RECEIVE_USER_MISSION_REWARD : PACKET_BASE
{
	public int mission_seq;

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.mission_seq = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		return startOffset2;
	}
}
