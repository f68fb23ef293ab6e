/*
 * Reads the base header, then one 8-byte roomID, and returns the offset just past it.
 */
using System;

public class P_HC_LEAVE_ROOM : PACKET_BASE
{
	public long roomID;

	public P_HC_LEAVE_ROOM()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.roomID = BitConverter.ToInt64(buffer, num);
		num += 8;
		return num;
	}
}
