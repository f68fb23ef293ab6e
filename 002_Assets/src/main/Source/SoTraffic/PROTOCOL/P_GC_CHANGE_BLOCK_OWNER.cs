/*
 * Decodes a change of a block's owner: an 8-byte new owner ID, then block ID, grade and cause as
 * 4-byte integers, 20 bytes in all.
 */
using System;

public class P_GC_CHANGE_BLOCK_OWNER : PACKET_GAME_BASE
{
	public long                 newOwnerID;
	public Int32                blockID;
	public Int32                grade;
	public int                  causeType;

	public P_GC_CHANGE_BLOCK_OWNER()
	{
		// causeType is not set here, so it stays 0 until Decoding reads it, while the other three
		// start at -1.
		newOwnerID = -1;
		blockID = -1;
		grade = -1;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		newOwnerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		blockID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		grade = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
