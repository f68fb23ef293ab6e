/// <summary>
/// Decodes wallet information into the WALLET_INFO made at construction. Decoding the same packet
/// again overwrites that instance instead of making a new one.
/// </summary>
public class P_GC_UPDATE_WALLET_INFO : PACKET_BASE
{
	// 지갑 정보
	public WALLET_INFO walletInfo = new WALLET_INFO();

	public P_GC_UPDATE_WALLET_INFO()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		offset = walletInfo.Decoding(buffer,offset);	
		return offset;
	}
}
