/// <summary>
/// Reads one game record after the base fields and returns the offset past it.
/// </summary>
public class P_GC_UPDATE_GAME_RECORD_INFO : PACKET_BASE
{
	public USER_GAME_RECORD gameRecord = new USER_GAME_RECORD();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.gameRecord.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
