/// <summary>
/// Holds no fields of its own; Decoding reads the shared game header and returns its end.
/// </summary>
public class P_GC_TURN_OVER : PACKET_GAME_BASE
{
	public P_GC_TURN_OVER()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		return num;
	}
}
