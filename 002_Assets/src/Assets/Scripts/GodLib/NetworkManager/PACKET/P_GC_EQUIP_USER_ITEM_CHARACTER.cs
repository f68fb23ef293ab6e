/// <summary>
/// Reads a single character item record after the base fields and returns the offset that follows
/// it.
/// </summary>
public class P_GC_EQUIP_USER_ITEM_CHARACTER : PACKET_BASE
{
	public USER_ITEM_CHARACTER userItemInfo = new USER_ITEM_CHARACTER();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
