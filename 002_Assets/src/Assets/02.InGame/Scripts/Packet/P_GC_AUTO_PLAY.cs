/*
 * Reads the shared game header, then one byte into on; any nonzero byte means true.
 */
using System;

public class P_GC_AUTO_PLAY : PACKET_GAME_BASE
{
	public bool on;

	public P_GC_AUTO_PLAY()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.on = BitConverter.ToBoolean(buffer, num);
		num++;
		return num;
	}
}
