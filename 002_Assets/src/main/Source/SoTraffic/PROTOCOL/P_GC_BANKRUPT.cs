/// <summary>
/// Has no body. Decoding reads only the game header and returns the offset where it ends.
/// </summary>
public class P_GC_BANKRUPT : PACKET_GAME_BASE
{
	public P_GC_BANKRUPT()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		return offset;
	}
}
