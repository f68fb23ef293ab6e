/*
 * Reads a product ID, then exactly ten skill item records decoded back to back into new instances,
 * then wallet info and one mail record. The loop bound of ten must stay equal to the array length
 * of ten, or indexing fails.
 */
using System;

public class P_GC_BUY_ITEM_SKILLCARD : PACKET_BASE
{
	public int productID;

	public USER_ITEM_SKILL[] userItemInfo = new USER_ITEM_SKILL[10];

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public USER_MAIL_INFO userMailInfo = new USER_MAIL_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.productID = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		for (int i = 0; i < 10; i++)
		{
			this.userItemInfo[i] = new USER_ITEM_SKILL();
			startOffset2 = this.userItemInfo[i].Decoding(buffer, startOffset2);
		}
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.userMailInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
