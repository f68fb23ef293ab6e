/// <summary>
/// Decodes an item update by reading the base header and then handing the rest to a new
/// USER_ITEM_OTHER, whose Decoding returns the final offset.
/// </summary>
public class P_GC_UPDATE_OTHER_ITEM : PACKET_BASE
{
	// 기타아이템 정보
	public USER_ITEM_OTHER otherItemInfo = null;

	public P_GC_UPDATE_OTHER_ITEM()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		otherItemInfo = new USER_ITEM_OTHER();
		offset = otherItemInfo.Decoding(buffer, offset);
		return offset;
	}
}
