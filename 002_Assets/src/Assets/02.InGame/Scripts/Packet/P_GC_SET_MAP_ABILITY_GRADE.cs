/*
 * Reads the game header, an 8-byte target player id, then a 4-byte grade: 12 bytes of payload in
 * that order.
 */
using System;

public class P_GC_SET_MAP_ABILITY_GRADE : PACKET_GAME_BASE
{
	public long targetPlayerID;

	public int grade;

	public P_GC_SET_MAP_ABILITY_GRADE()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.targetPlayerID = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.grade = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
