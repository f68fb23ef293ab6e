/*
 * Decodes a dice throw. It carries three dice values, a jump value, a one-byte control flag and a
 * fixed number, 21 bytes after the game header.
 */
using System;

public class P_GC_THROW_DICE : PACKET_GAME_BASE
{
	public Int32                dice1;
	public Int32                dice2;
	public Int32                dice3;
	public Int32                jump;
	public bool                 successControl;
	public Int32 fixed_num;

	/// <summary>
	/// Every field starts at zero or false, so an undecoded packet reads as a throw of all zeros.
	/// </summary>
	public P_GC_THROW_DICE()
	{
		dice1			= 0;
		dice2			= 0;
		dice3			= 0;
		jump			= 0;
		successControl	= false;
		fixed_num       = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		dice1 = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		dice2 = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		dice3 = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		jump = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// This one-byte flag shifts fixed_num to body offset 17.
		successControl = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		fixed_num = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
