/*
 * Decodes a mini battle selection as one 4-byte integer read after the game header.
 */
using System;

public class P_GC_MINI_BATTLE_SELECT : PACKET_GAME_BASE
{
	public Int32                select;

	public P_GC_MINI_BATTLE_SELECT()
	{
		select = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		select = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
