/*
 * Reads a 32-bit success count after the base fields, then wallet info. It returns the offset past
 * the wallet.
 */
using System;

public class P_GC_RECEIVE_FRIEND_GIFT_JOY_ALL : PACKET_BASE
{
	public int successCount;

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.successCount = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
