/// <summary>
/// Reads exactly three other-item records after the base fields. A new instance is created for each
/// slot on every decode.
/// </summary>
public class P_GC_UPDATE_INSTANCE_ITEM : PACKET_BASE
{
	public USER_ITEM_OTHER[] otherItemInfo = new USER_ITEM_OTHER[3];

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		for (int i = 0; i < 3; i++)
		{
			this.otherItemInfo[i] = new USER_ITEM_OTHER();
			startOffset2 = this.otherItemInfo[i].Decoding(buffer, startOffset2);
		}
		return startOffset2;
	}
}
