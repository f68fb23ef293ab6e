/*
 * Reads the game header, then two 4-byte integers, popupType followed by arg, and returns the
 * offset after both.
 */
using System;

public class P_GC_SHOW_POPUP : PACKET_GAME_BASE
{
	public int popupType;

	public int arg;

	public P_GC_SHOW_POPUP()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.popupType = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.arg = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
