/*
 * Reads the plain base header, not the game header, then one 8-byte time value.
 */
using System;

public class P_GC_PONG : PACKET_BASE
{
	public long time;

	public P_GC_PONG()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.time = BitConverter.ToInt64(buffer, num);
		num += 8;
		return num;
	}
}
