/*
 * Reads two 64-bit values, the user key and then the send cool time, each advancing by
 * TYPE_INFO.LongSize. It returns the offset after both.
 */
using System;

public class P_GC_SEND_FRIEND_GIFT_JOY : PACKET_BASE
{
	public long updateUserKey;

	public long sendCoolTime;

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.updateUserKey = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		this.sendCoolTime = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		return startOffset2;
	}
}
