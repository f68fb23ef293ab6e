/*
 * Encodes and decodes a 64-bit mail sequence followed by wallet info after the base fields. Both
 * directions keep the same field order.
 */
using System;
using System.IO;

public class P_GC_RECEIVE_MAIL_WALLET : PACKET_BASE
{
	public long mailSeq;
	public WALLET_INFO walletInfo = new WALLET_INFO();

	public P_GC_RECEIVE_MAIL_WALLET()
	{
	}

	public override byte[] Encoding()
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] array = base.Encoding();
		memoryStream.Write(array, 0, array.Length);
		memoryStream.Write(BitConverter.GetBytes(this.mailSeq), 0, TYPE_INFO.LongSize);
		array = this.walletInfo.Encoding();
		memoryStream.Write(array, 0, array.Length);
		// The header was first written only to reserve its room. Once size holds the full stream
		// length, the header is rebuilt and written over position 0, which lines up only if
		// base.Encoding yields the same length both times.
		this.size = (int)memoryStream.Length;
		array = base.Encoding();
		memoryStream.Seek(0L, SeekOrigin.Begin);
		memoryStream.Write(array, 0, array.Length);
		return memoryStream.ToArray();
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.mailSeq = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
