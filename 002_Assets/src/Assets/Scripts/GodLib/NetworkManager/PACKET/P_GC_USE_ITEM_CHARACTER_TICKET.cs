/*
 * Reads a 32-bit createResult and a 64-bit reward_dust, advancing by IntSize and then LongSize. An
 * other-item record and a character item record follow, and the method returns the offset after
 * the character record.
 */
using System;

public class P_GC_USE_ITEM_CHARACTER_TICKET : PACKET_BASE
{
	public int createResult;

	public long reward_dust;

	public USER_ITEM_OTHER otherItemInfo = new USER_ITEM_OTHER();

	public USER_ITEM_CHARACTER userItemInfo = new USER_ITEM_CHARACTER();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.createResult = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		this.reward_dust = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		startOffset2 = this.otherItemInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
