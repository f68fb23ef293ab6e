/*
 * Reads the game header, then emotionType and causeType as 4-byte ints and an 8-byte remainTime,
 * 16 bytes of payload.
 */
using System;

public class P_GC_EMOTICON : PACKET_GAME_BASE
{
	public int emotionType;

	public int causeType;

	public long remainTime;

	public P_GC_EMOTICON()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.emotionType = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.causeType = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.remainTime = BitConverter.ToInt64(buffer, num);
		num += 8;
		return num;
	}
}
