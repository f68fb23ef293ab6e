/*
 * Reads a product ID, wallet info, then exactly six mail records. The loop creates a new
 * USER_MAIL_INFO for every slot on each call, so the whole array is replaced on every decode.
 */
using System;

public class P_GC_BUY_ITEM_PACKAGE : PACKET_BASE
{
	public int productID;

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public USER_MAIL_INFO[] userMailInfo = new USER_MAIL_INFO[6];

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.productID = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		for (int i = 0; i < 6; i++)
		{
			this.userMailInfo[i] = new USER_MAIL_INFO();
			startOffset2 = this.userMailInfo[i].Decoding(buffer, startOffset2);
		}
		return startOffset2;
	}
}
