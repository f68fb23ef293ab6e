/*
 * Reads one 64-bit guild sequence after the base fields and returns the offset TYPE_INFO.LongSize
 * bytes further on.
 */
using System;

public class P_GC_DELETE_GUILD : PACKET_BASE
{
	public long guildSeq;

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.guildSeq = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		return startOffset2;
	}
}
