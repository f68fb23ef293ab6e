/// <summary>
/// Reads exactly two other-item records after the base fields. A fresh instance is created for each
/// slot on every decode.
/// </summary>
public class P_GC_GIVE_ME_AD_WATCH_INSTANCE_ITEM : PACKET_BASE
{
	public USER_ITEM_OTHER[] itemList = new USER_ITEM_OTHER[2];

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		for (int i = 0; i < 2; i++)
		{
			this.itemList[i] = new USER_ITEM_OTHER();
			startOffset2 = this.itemList[i].Decoding(buffer, startOffset2);
		}
		return startOffset2;
	}
}
