/*
 * Reads the game header followed by one 4-byte integer, selectCardIdx, and returns the offset just
 * after it.
 */
using System;

public class P_GC_DRAW_SELECT_CARD : PACKET_GAME_BASE
{
	public int selectCardIdx;

	public P_GC_DRAW_SELECT_CARD()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.selectCardIdx = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
