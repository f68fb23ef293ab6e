/*
 * Decodes a betting message made of a 4-byte block ID followed by a one-byte enable flag.
 */
using System;

public class P_GC_BETTING : PACKET_GAME_BASE
{
	public Int32                blockId;
	public bool                 enable;

	public P_GC_BETTING()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockId = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// Any nonzero byte decodes as true.
		enable = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		return offset;
	}
}
