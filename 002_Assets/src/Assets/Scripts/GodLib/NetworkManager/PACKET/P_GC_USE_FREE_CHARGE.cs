/// <summary>
/// Reads charge info and then wallet info after the base fields, in that order. It returns the
/// offset past the wallet.
/// </summary>
public class P_GC_USE_FREE_CHARGE : PACKET_BASE
{
	public USER_CHARGE_INFO chargeInfo = new USER_CHARGE_INFO();

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		startOffset2 = this.chargeInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
