/*
 * Reads the game header, then four 8-byte player ids, 32 bytes, into drawPlayerIDList, reusing the
 * array created with the object.
 */
using System;

public class P_GC_DRAW : PACKET_GAME_BASE
{
	public long[] drawPlayerIDList = new long[4];

	public P_GC_DRAW()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		for (int i = 0; i < 4; i++)
		{
			this.drawPlayerIDList[i] = BitConverter.ToInt64(buffer, num);
			num += 8;
		}
		return num;
	}
}
