/// <summary>
/// Holds no fields; decoding reads only the plain base header, not a game header.
/// </summary>
public class P_HC_PING : PACKET_BASE
{
	public P_HC_PING()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		return num;
	}
}
