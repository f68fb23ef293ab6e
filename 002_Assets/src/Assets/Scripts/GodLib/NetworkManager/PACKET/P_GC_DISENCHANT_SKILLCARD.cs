/*
 * Reads wallet info, then a 16-bit count and that many 64-bit sequences. On the wire the wallet
 * comes before the count, although the fields are declared the other way round.
 */
using System;

public class P_GC_DISENCHANT_SKILLCARD : PACKET_BASE
{
	public short seqCount;

	public long[] seqList;

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		this.seqCount = BitConverter.ToInt16(buffer, startOffset2);
		startOffset2 += TYPE_INFO.ShortSize;
		// A count of 0 gives an empty array and reads nothing more; a count of 3 consumes 3 ×
		// TYPE_INFO.LongSize bytes.
		this.seqList = new long[(int)this.seqCount];
		for (int i = 0; i < (int)this.seqCount; i++)
		{
			this.seqList[i] = BitConverter.ToInt64(buffer, startOffset2);
			startOffset2 += TYPE_INFO.LongSize;
		}
		return startOffset2;
	}
}
