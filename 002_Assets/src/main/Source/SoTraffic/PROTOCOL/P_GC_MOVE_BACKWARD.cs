/*
 * Decodes a backward move as three 4-byte integers after the game header: step count, cause and
 * destination ID.
 */
using System;

public class P_GC_MOVE_BACKWARD : PACKET_GAME_BASE
{
	public Int32                step;
	public int                  causeType;
	public int dest_id;

	public P_GC_MOVE_BACKWARD()
	{
		step			= 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		step = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// dest_id is the last field. It has no start value, so it is 0 until decoded.
		dest_id = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
