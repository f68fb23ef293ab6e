/// <summary>
/// Has no body. Decoding reads only the game header and returns its end.
/// </summary>
public class P_GC_USE_BUYOUT : PACKET_GAME_BASE
{
	public P_GC_USE_BUYOUT()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		return offset;
	}
}
