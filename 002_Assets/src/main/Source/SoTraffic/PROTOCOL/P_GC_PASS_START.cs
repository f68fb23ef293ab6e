/*
 * Decodes passing the start block as one 4-byte block ID, which is -1 until read.
 */
using System;

public class P_GC_PASS_START : PACKET_GAME_BASE
{
	public Int32                blockId;

	public P_GC_PASS_START()
	{
		blockId = -1;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockId = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
