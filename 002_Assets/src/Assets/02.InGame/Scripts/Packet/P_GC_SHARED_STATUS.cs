/*
 * Reads the game header, copies a fixed 65-byte status block, then reads a 4-byte loopType. On the
 * wire, status comes before loopType, unlike the field order.
 */
using System;

public class P_GC_SHARED_STATUS : PACKET_GAME_BASE
{
	public int loopType;

	public byte[] status = new byte[65];

	public P_GC_SHARED_STATUS()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		Buffer.BlockCopy(buffer, num, this.status, 0, this.status.Length);
		num += this.status.Length;
		this.loopType = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
