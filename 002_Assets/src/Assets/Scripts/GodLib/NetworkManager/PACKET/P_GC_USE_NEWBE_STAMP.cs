/// <summary>
/// Reads one month-stamp info record after the base fields and returns the offset past it.
/// </summary>
public class P_GC_USE_NEWBE_STAMP : PACKET_BASE
{
	public USER_MONTH_STAMP_INFO newbeStampInfo = new USER_MONTH_STAMP_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.newbeStampInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
