/*
 * Reads the game header, then an 8-byte target player id and a 4-byte deck index, 12 bytes of
 * payload.
 */
using System;

public class P_GC_GAME_EQUIP_USER_SKILLCARD : PACKET_GAME_BASE
{
	public long targetPlayerId;

	public int useDeckIndex;

	public P_GC_GAME_EQUIP_USER_SKILLCARD()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		// Passing startOffset here is the same as passing num, which still holds that value.
		num = base.Decoding(buffer, startOffset);
		this.targetPlayerId = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.useDeckIndex = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
