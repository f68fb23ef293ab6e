/*
 * Reads the base header and a 4-byte chatSize, then copies exactly that many bytes into a new
 * chatData array.
 */
using System;

public class P_HC_CHAT : PACKET_BASE
{
	public int chatSize;

	public byte[] chatData;

	public P_HC_CHAT()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.chatSize = BitConverter.ToInt32(buffer, num);
		num += 4;
		// Rejects a negative size, or one larger than the bytes left, before allocating. For
		// example, chatSize 10 with 6 bytes left throws.
		if (this.chatSize < 0 || this.chatSize > buffer.Length - num)
		{
			throw new ArgumentException("Invalid chat data size.", "buffer");
		}
		this.chatData = new byte[this.chatSize];
		Buffer.BlockCopy(buffer, num, this.chatData, 0, this.chatSize);
		num += this.chatSize;
		return num;
	}
}
