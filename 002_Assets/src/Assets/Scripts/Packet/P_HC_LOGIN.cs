/// <summary>
/// Carries no fields; decoding reads only the plain base header.
/// </summary>
public class P_HC_LOGIN : PACKET_BASE
{
	public P_HC_LOGIN()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		return num;
	}
}
