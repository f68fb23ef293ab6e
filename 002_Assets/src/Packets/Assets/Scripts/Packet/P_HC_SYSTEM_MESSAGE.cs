/*
 * Reads the base header and a 4-byte jsonSize, then copies that many raw bytes into a new jsonData
 * array without parsing them.
 */
using System;

public class P_HC_SYSTEM_MESSAGE : PACKET_BASE
{
	public int jsonSize;

	public byte[] jsonData;

	public P_HC_SYSTEM_MESSAGE()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.jsonSize = BitConverter.ToInt32(buffer, num);
		num += 4;
		// A negative size, or one beyond the bytes remaining after the prefix, throws before
		// allocation.
		if (this.jsonSize < 0 || this.jsonSize > buffer.Length - num)
		{
			throw new ArgumentException("Invalid json data size.", "buffer");
		}
		this.jsonData = new byte[this.jsonSize];
		Buffer.BlockCopy(buffer, num, this.jsonData, 0, this.jsonSize);
		num += this.jsonSize;
		return num;
	}
}
