/*
 * Decodes a tutorial-completion reply: two 32-bit integers (completedType, then completedIndex)
 * after the base fields, followed by seven nested records in a fixed order. Every nested object is
 * created once with the packet and reused by later decodes, so one instance holds only the latest
 * reply.
 */
using System;

public class P_GC_COMPLETE_TUTORIAL : PACKET_BASE
{
	public int completedType;

	public int completedIndex;

	public WALLET_INFO userWalletInfo = new WALLET_INFO();

	public USER_ITEM_CHARACTER userItemInfo_Character = new USER_ITEM_CHARACTER();

	public USER_ITEM_SKILL userItemInfo_SkillCard = new USER_ITEM_SKILL();

	public USER_ITEM_OTHER userItemInfo_DiceDust = new USER_ITEM_OTHER();

	public USER_ITEM_CHARACTER freeEnchantCharacter = new USER_ITEM_CHARACTER();

	public USER_ITEM_DICE freeMakeDice = new USER_ITEM_DICE();

	public USER_ITEM_OTHER freeMakeDiceSrc = new USER_ITEM_OTHER();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.completedType = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		this.completedIndex = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		// The nested records carry no length prefixes here, so this order must match the sender's
		// byte layout exactly; swapping any two lines shifts every later read.
		startOffset2 = this.userWalletInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo_Character.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo_SkillCard.Decoding(buffer, startOffset2);
		startOffset2 = this.userItemInfo_DiceDust.Decoding(buffer, startOffset2);
		startOffset2 = this.freeEnchantCharacter.Decoding(buffer, startOffset2);
		startOffset2 = this.freeMakeDice.Decoding(buffer, startOffset2);
		startOffset2 = this.freeMakeDiceSrc.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
