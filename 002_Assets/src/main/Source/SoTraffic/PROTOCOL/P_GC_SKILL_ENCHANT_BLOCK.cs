/*
 * Decodes a skill that enchants a block: block ID, multiplier and cycle limit, three 4-byte
 * integers.
 */
using System;

public class P_GC_SKILL_ENCHANT_BLOCK : PACKET_GAME_BASE
{
	public Int32                blockID;
	public Int32                multipleValue;
	public Int32                limitCycle;

	public P_GC_SKILL_ENCHANT_BLOCK()
	{
		// All start at 0, which is also a valid block ID, so a zero here does not show whether
		// decoding happened.
		blockID = 0;
		multipleValue = 0;
		limitCycle = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		multipleValue = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		limitCycle = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
