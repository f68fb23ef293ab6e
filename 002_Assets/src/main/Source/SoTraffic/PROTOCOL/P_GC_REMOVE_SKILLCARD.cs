/*
 * Decodes removal of a skill card as one 4-byte index, which is -1 until read.
 */
using System;

public class P_GC_REMOVE_SKILLCARD : PACKET_GAME_BASE
{
	public Int32                skillIdx;

	public P_GC_REMOVE_SKILLCARD()
	{
		skillIdx = -1;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		skillIdx = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
