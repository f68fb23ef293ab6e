/*
 * Decodes what happens on passing a block: a 4-byte block type, a one-byte flag and an 8-byte
 * value, 13 bytes after the game header.
 */
using System;

public class P_GC_ON_CROSS_BLOCK : PACKET_GAME_BASE
{
	public int                  blockType;
	public bool                 enable;
	public long                 value;

	public P_GC_ON_CROSS_BLOCK()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// The single-byte flag puts value at an offset 5 bytes past blockType.
		enable = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		value = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
