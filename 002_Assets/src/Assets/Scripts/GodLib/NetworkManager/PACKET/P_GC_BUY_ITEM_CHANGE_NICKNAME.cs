/*
 * Reads a nickname-purchase reply after the base packet fields: a 32-bit product ID, a fixed
 * 61-byte raw name block copied as bytes, wallet info, then one other-item record. It returns the
 * offset just past that record.
 */
using System;

public class P_GC_BUY_ITEM_CHANGE_NICKNAME : PACKET_BASE
{
	public int productID;

	public byte[] nickName = new byte[61];

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public USER_ITEM_OTHER otherItemInfo = new USER_ITEM_OTHER();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.productID = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		Buffer.BlockCopy(buffer, startOffset2, this.nickName, 0, this.nickName.Length);
		startOffset2 += this.nickName.Length;
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.otherItemInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
