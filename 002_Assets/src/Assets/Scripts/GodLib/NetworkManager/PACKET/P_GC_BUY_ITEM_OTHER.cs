/*
 * Decodes a purchase reply. After the base fields come two 32-bit integers (product ID, then
 * createResult), then an item record, wallet info, charge info and a mail record. Each read
 * advances the offset, and the returned value points past the mail record so a caller can keep
 * reading.
 */
using System;

public class P_GC_BUY_ITEM_OTHER : PACKET_BASE
{
	public int productID;

	public int createResult;

	public USER_ITEM_OTHER userItemInfo = new USER_ITEM_OTHER();

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public USER_CHARGE_INFO userChargeInfo = new USER_CHARGE_INFO();

	public USER_MAIL_INFO userMailInfo = new USER_MAIL_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.productID = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		this.createResult = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		startOffset2 = this.userItemInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.userChargeInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.userMailInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
