/*
 * Decodes the outcome of a skill card use: result code, skill ID, an 8-byte target player ID and a
 * target block ID, 20 bytes after the game header.
 */
using System;

public class P_GC_USE_SKILLCARD : PACKET_GAME_BASE
{
	/// <summary>
	/// Names the expected result codes. result stays an Int32, so other codes pass through
	/// unchanged.
	/// </summary>
	public enum Result
	{
		RC_SUCCESS = 0,
		RC_ERROR = 1,
	};

	public Int32 result = 0;
	public Int32 skillId;
	public long targetPlayerID;
	public Int32 targetBlockID;

	public P_GC_USE_SKILLCARD()
	{
		// targetBlockID gets no explicit start value and stays 0 until decoded.
		skillId 		= -1;
		targetPlayerID 	= -1;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		result = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		skillId = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		targetPlayerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		targetBlockID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
