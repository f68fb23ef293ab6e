/*
 * Reads a 16-bit slot count, advancing by TYPE_INFO.ShortSize, then wallet info. It returns the
 * offset after the wallet.
 */
using System;

public class P_GC_BUY_SKILLCARD_SLOT : PACKET_BASE
{
	public short maxSkillSlotCount;

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.maxSkillSlotCount = BitConverter.ToInt16(buffer, startOffset2);
		startOffset2 += TYPE_INFO.ShortSize;
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
