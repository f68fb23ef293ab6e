/*
 * Reads a 4-byte group number and a one-byte order from a buffer and returns the offset 5 bytes
 * on.
 */
using System;

public class USER_GRADUAL_GROUP
{
	public USER_GRADUAL_GROUP()
	{
	}

	public int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		this.group_no = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.order = buffer[num];
		num++;
		return num;
	}

	public int group_no;

	public byte order;
}
