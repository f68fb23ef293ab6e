/*
 * Decodes removal of a buff from a block: block ID, buff type and buff ID, three 4-byte integers.
 */
using System;

public class P_GC_REMOVE_BUFF_FROM_BLOCK : PACKET_GAME_BASE
{
	// 버프 제거할 Block ID
	public Int32                blockID;
	// 버프 유형
	public Int32                buffType;
	// 제거할 버프 ID
	public Int32				buffID;

	public P_GC_REMOVE_BUFF_FROM_BLOCK()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		buffType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// buffID picks out one buff instance, so two buffs of the same type on one block can be
		// told apart.
		buffID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);

		return offset;
	}
}
