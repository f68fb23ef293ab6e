/*
 * Decodes a server message that moves a piece to a board block, reading a block ID, a cause code
 * and a one-byte flag after the game header.
 */
using System;

public class P_GC_MOVE_TO_BLOCK : PACKET_GAME_BASE
{
	public Int32                blockID;
	public Int32                causeType;
	public bool ignoreByMove;

	public P_GC_MOVE_TO_BLOCK()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// ToBoolean reads one byte and treats any nonzero value as true, so the offset moves by
		// one.
		ignoreByMove = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		return offset;
	}
}
