/// <summary>
/// Reads privilege info first, then a one-byte count (0–255) and that many subscription records,
/// each in a new instance. When the count is 0, subscriptionItems is left untouched: it stays null
/// before any earlier decode, or keeps the previous array.
/// </summary>
public class P_GC_UPDATE_IAP_INFO : PACKET_BASE
{
	public byte subscriptionItemCount;

	public USER_SUBSCRIPTION_ITEM[] subscriptionItems;

	public USER_PRIVILEGE_INFO privilegeInfo = new USER_PRIVILEGE_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.privilegeInfo.Decoding(buffer, startOffset2);
		this.subscriptionItemCount = buffer[startOffset2];
		startOffset2 += TYPE_INFO.ByteSize;
		if (this.subscriptionItemCount > 0)
		{
			this.subscriptionItems = new USER_SUBSCRIPTION_ITEM[(int)this.subscriptionItemCount];
			for (int i = 0; i < (int)this.subscriptionItemCount; i++)
			{
				this.subscriptionItems[i] = new USER_SUBSCRIPTION_ITEM();
				startOffset2 = this.subscriptionItems[i].Decoding(buffer, startOffset2);
			}
		}
		return startOffset2;
	}
}
