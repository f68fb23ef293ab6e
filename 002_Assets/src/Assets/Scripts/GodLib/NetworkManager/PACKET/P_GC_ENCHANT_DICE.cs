/// <summary>
/// Reads a dice item record, an other-item record and wallet info in that order after the base
/// fields. It returns the offset past the wallet.
/// </summary>
public class P_GC_ENCHANT_DICE : PACKET_BASE
{
	public USER_ITEM_DICE userItemInfo = new USER_ITEM_DICE();

	public USER_ITEM_OTHER otherItemInfo = new USER_ITEM_OTHER();

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.otherItemInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
