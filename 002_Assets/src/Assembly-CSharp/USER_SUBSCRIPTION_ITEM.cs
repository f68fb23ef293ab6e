/*
 * Reads a 4-byte item type and an 8-byte limit time from a buffer at the given offset and returns
 * the offset 12 bytes on.
 */
using System;

public class USER_SUBSCRIPTION_ITEM
{
	public USER_SUBSCRIPTION_ITEM()
	{
	}

	public int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		this.itemType = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.limitTime = BitConverter.ToInt64(buffer, num);
		num += 8;
		return num;
	}

	public int itemType;

	public long limitTime;
}
