/*
 * Reads a 64-bit guild sequence, then a fixed 61-byte raw name block. Unlike the create reply, no
 * wallet info follows the name.
 */
using System;

public class P_GC_JOIN_GUILD : PACKET_BASE
{
	public long guildSeq;

	public byte[] guildName = new byte[61];

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.guildSeq = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		Buffer.BlockCopy(buffer, startOffset2, this.guildName, 0, this.guildName.Length);
		startOffset2 += this.guildName.Length;
		return startOffset2;
	}
}
