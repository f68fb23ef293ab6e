/*
 * Decodes arrival at a prison: the block ID and the remaining count, two 4-byte integers after the
 * game header.
 */
using System;

public class P_GC_ON_PRISON : PACKET_GAME_BASE
{
	public Int32                blockId;
	public Int32                remainedCount;

	public P_GC_ON_PRISON()
	{
		// -1 means no block until decoding. The count starts at 0.
		blockId			= -1;
		remainedCount	= 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockId = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		remainedCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
