/*
 * Decodes a gold cow event: its step, a start block buff ID and an update count, three 4-byte
 * integers after the game header.
 */
using System;

public class P_GC_ON_GOLD_COW : PACKET_GAME_BASE
{
	public Int32                goldCowStep;
	public Int32                startBlockBuffID;
	public Int32                updateBlockBuffCount;

	public P_GC_ON_GOLD_COW()
	{
		// All three start at 0, so an undecoded packet cannot be told apart from one carrying
		// zeros.
		goldCowStep = 0;
		startBlockBuffID = 0;
		updateBlockBuffCount = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		goldCowStep = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		startBlockBuffID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		updateBlockBuffCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
