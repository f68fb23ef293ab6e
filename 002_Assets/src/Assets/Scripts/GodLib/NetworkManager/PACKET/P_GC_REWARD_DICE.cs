/// <summary>
/// Reads one dice item record and then a mail record after the base fields. It returns the offset
/// past the mail record.
/// </summary>
public class P_GC_REWARD_DICE : PACKET_BASE
{
	public USER_ITEM_DICE userItemDice = new USER_ITEM_DICE();

	public USER_MAIL_INFO userMailInfo = new USER_MAIL_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemDice.Decoding(buffer, startOffset2);
		startOffset2 = this.userMailInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
