/// <summary>
/// Holds no fields of its own; decoding reads only the shared game header.
/// </summary>
public class P_GC_TURN_END : PACKET_GAME_BASE
{
	public P_GC_TURN_END()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		return num;
	}
}
