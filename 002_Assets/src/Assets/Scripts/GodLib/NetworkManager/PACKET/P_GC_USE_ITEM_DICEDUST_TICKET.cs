/// <summary>
/// Reads two other-item records right after the base fields, the dice-dust ticket first and the
/// dice dust second. It returns the offset past the second record.
/// </summary>
public class P_GC_USE_ITEM_DICEDUST_TICKET : PACKET_BASE
{
	public int createResult;

	public USER_ITEM_OTHER userItemOther_DiceDustTicket = new USER_ITEM_OTHER();

	public USER_ITEM_OTHER userItemOther_DiceDust = new USER_ITEM_OTHER();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemOther_DiceDustTicket.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemOther_DiceDust.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
