/*
 * Reads the base header and a 4-byte jsonDataSize, then copies that many bytes into a new jsonData
 * array without parsing them.
 */
using System;

public class P_HC_GUILD_CHAT : PACKET_BASE
{
	public int jsonDataSize;

	public byte[] jsonData;

	public P_HC_GUILD_CHAT()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.jsonDataSize = BitConverter.ToInt32(buffer, num);
		num += 4;
		// A negative size, or one beyond the remaining bytes, throws ArgumentException before any
		// allocation.
		if (this.jsonDataSize < 0 || this.jsonDataSize > buffer.Length - num)
		{
			throw new ArgumentException("Invalid json data size.", "buffer");
		}
		this.jsonData = new byte[this.jsonDataSize];
		Buffer.BlockCopy(buffer, num, this.jsonData, 0, this.jsonDataSize);
		num += this.jsonDataSize;
		return num;
	}
}
