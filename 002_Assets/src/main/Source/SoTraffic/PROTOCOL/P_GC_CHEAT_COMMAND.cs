/*
 * Decodes the reply to a cheat command as one 4-byte result code. It follows the base packet
 * header, not the game header.
 */
using System;

public class P_GC_CHEAT_COMMAND : PACKET_BASE
{
	/// <summary>
	/// Names the expected values of result. result is a plain int, so any other code is kept as is.
	/// </summary>
	public enum Result
	{
		RC_SUCCESS = 0,
		RC_ERROR = 1,
	};

	public int result = 0;

	public P_GC_CHEAT_COMMAND()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		result = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
