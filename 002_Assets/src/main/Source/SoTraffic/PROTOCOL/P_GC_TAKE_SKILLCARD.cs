/*
 * Decodes a taken skill card as one 4-byte skill ID, which is -1 until read.
 */
using System;

public class P_GC_TAKE_SKILLCARD : PACKET_GAME_BASE
{
	public Int32                skillId;

	public P_GC_TAKE_SKILLCARD()
	{
		skillId = -1;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		skillId = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
