/*
 * Reads a 64-bit user key after the base fields, then wallet info. It returns the offset past the
 * wallet.
 */
using System;

public class P_GC_RECEIVE_FRIEND_GIFT_JOY : PACKET_BASE
{
	public long updateUserKey;

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.updateUserKey = BitConverter.ToInt64(buffer, startOffset2);
		startOffset2 += TYPE_INFO.LongSize;
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
