/// <summary>
/// Reads one privilege info record after the base fields and returns the offset past it.
/// </summary>
public class P_GC_USE_APP_REVIEW : PACKET_BASE
{
	public USER_PRIVILEGE_INFO privilegeInfo = new USER_PRIVILEGE_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.privilegeInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
