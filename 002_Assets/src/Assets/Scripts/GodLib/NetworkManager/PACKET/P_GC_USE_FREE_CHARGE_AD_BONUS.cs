/// <summary>
/// Reads only wallet info after the base fields and returns the offset past it.
/// </summary>
public class P_GC_USE_FREE_CHARGE_AD_BONUS : PACKET_BASE
{
	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
