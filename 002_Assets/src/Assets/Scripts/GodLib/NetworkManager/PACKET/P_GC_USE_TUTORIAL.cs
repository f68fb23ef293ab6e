/*
 * Decodes a tutorial-step reply: tutorialIndex and state as 32-bit integers, exactly ten character
 * records, a dice record, a skill record, a 32-bit createResult, and an other-item record. The
 * wire order differs from the field declaration order, so Decoding's sequence, not the field list,
 * defines the layout.
 */
using System;

public class P_GC_USE_TUTORIAL : PACKET_BASE
{
	public int tutorialIndex;

	public int state;

	public USER_ITEM_SKILL userItemInfo_skill;

	public int createResult;

	public USER_ITEM_CHARACTER[] userItemInfo_character = new USER_ITEM_CHARACTER[10];

	public USER_ITEM_DICE userItemInfo_dice = new USER_ITEM_DICE();

	public USER_ITEM_OTHER userItemInfo_other = new USER_ITEM_OTHER();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.tutorialIndex = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		this.state = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		for (int i = 0; i < 10; i++)
		{
			this.userItemInfo_character[i] = new USER_ITEM_CHARACTER();
			startOffset2 = this.userItemInfo_character[i].Decoding(buffer, startOffset2);
		}
		startOffset2 = this.userItemInfo_dice.Decoding(buffer, startOffset2);
		// Unlike the other nested fields, the skill record is allocated only here. It is null
		// until the first decode and is replaced by a new instance on every call.
		this.userItemInfo_skill = new USER_ITEM_SKILL();
		startOffset2 = this.userItemInfo_skill.Decoding(buffer, startOffset2);
		this.createResult = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		startOffset2 = this.userItemInfo_other.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
