/*
 * Decodes a fixed block of 22 integers (88 bytes) after the game header: a 4×4 grid, a 4-entry
 * array, then two scalars.
 */
using System;

public class P_GC_APPLY_START_ITEM : PACKET_GAME_BASE
{
	public Int32 startBlockBuffID = 0;
	public Int32 updateBlockBuffCount = 0;
	/// <summary>
	/// Filled row by row with i as the outer index. For example, [0,3] is the fourth value read and
	/// [1,0] is the fifth.
	/// </summary>
	public Int32[,] startItemValue = new Int32[4, 4];
	public Int32[] todayEffectCity = new Int32[4];

	public P_GC_APPLY_START_ITEM()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		for (int i = 0; i < 4; i++)
		{
		for (int j = 0; j < 4; j++)
		{
		startItemValue[i, j] = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		}
		}
		for (int i = 0; i < 4; i++)
		{
		todayEffectCity[i] = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		}
		// Although these are declared first, these two values follow the 20 array values on the
		// wire.
		startBlockBuffID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		updateBlockBuffCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
