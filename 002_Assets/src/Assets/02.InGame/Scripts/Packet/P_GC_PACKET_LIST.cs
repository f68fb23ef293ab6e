/*
 * Reads the game header, then fifty 8-byte account ids, fifty 4-byte packetTypeCG values and fifty
 * 4-byte packetTypeGC values. Each array is one block, 800 bytes in all after the header.
 */
using System;

public class P_GC_PACKET_LIST : PACKET_GAME_BASE
{
	public long[] accountId = new long[50];

	public int[] packetTypeCG = new int[50];

	public int[] packetTypeGC = new int[50];

	public P_GC_PACKET_LIST()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		for (int i = 0; i < 50; i++)
		{
			this.accountId[i] = BitConverter.ToInt64(buffer, num);
			num += 8;
		}
		for (int j = 0; j < 50; j++)
		{
			this.packetTypeCG[j] = BitConverter.ToInt32(buffer, num);
			num += 4;
		}
		for (int k = 0; k < 50; k++)
		{
			this.packetTypeGC[k] = BitConverter.ToInt32(buffer, num);
			num += 4;
		}
		return num;
	}
}
