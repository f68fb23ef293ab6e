/*
 * Reads the game header, then copies a fixed 129-byte chat block as raw bytes, with no length
 * prefix.
 */
using System;

public class P_GC_INGAME_CHAT : PACKET_GAME_BASE
{
	public byte[] chat = new byte[129];

	public P_GC_INGAME_CHAT()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		Buffer.BlockCopy(buffer, num, this.chat, 0, this.chat.Length);
		num += this.chat.Length;
		return num;
	}
}
