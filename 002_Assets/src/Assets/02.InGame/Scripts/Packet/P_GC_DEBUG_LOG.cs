/*
 * Reads the game header, then copies a fixed 257-byte block into log as raw bytes, with no length
 * prefix.
 */
using System;

public class P_GC_DEBUG_LOG : PACKET_GAME_BASE
{
	public byte[] log = new byte[257];

	public P_GC_DEBUG_LOG()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		Buffer.BlockCopy(buffer, num, this.log, 0, this.log.Length);
		num += this.log.Length;
		return num;
	}
}
