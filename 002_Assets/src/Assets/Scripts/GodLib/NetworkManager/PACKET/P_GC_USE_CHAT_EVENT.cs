/*
 * Reads a 32-bit chat event index after the base fields, then one mail record. It returns the
 * offset past the mail record.
 */
using System;

public class P_GC_USE_CHAT_EVENT : PACKET_BASE
{
	public int chateventIndex;

	public USER_MAIL_INFO userMailInfo = new USER_MAIL_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.chateventIndex = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		startOffset2 = this.userMailInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
