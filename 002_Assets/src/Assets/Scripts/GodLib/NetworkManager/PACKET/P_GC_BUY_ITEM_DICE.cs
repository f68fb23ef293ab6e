/// <summary>
/// After the base fields, reads a dice item, a dice-dust other-item record, wallet info and a mail
/// record in that order. Each nested Decoding hands the next start offset on, and the method
/// returns the offset past the mail record.
/// </summary>
public class P_GC_BUY_ITEM_DICE : PACKET_BASE
{
	public USER_ITEM_DICE userItemInfo_Dice = new USER_ITEM_DICE();

	public USER_ITEM_OTHER userItemInfo_DiceDust = new USER_ITEM_OTHER();

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public USER_MAIL_INFO userMailInfo = new USER_MAIL_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo_Dice.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo_DiceDust.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.userMailInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
