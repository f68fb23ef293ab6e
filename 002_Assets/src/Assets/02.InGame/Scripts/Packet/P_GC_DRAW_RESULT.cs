/*
 * Reads the game header, then four 8-byte player ids and four 4-byte card numbers, 48 bytes in
 * all. The two arrays are read back to back, not interleaved.
 */
using System;

public class P_GC_DRAW_RESULT : PACKET_GAME_BASE
{
	public long[] drawPlayerIDList = new long[4];

	public int[] drawCardNumList = new int[4];

	public P_GC_DRAW_RESULT()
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
		for (int j = 0; j < 4; j++)
		{
			this.drawCardNumList[j] = BitConverter.ToInt32(buffer, num);
			num += 4;
		}
		return num;
	}
}
