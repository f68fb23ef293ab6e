/*
 * Decodes a mini battle outcome: the current step, then exactly four player result entries. Each
 * entry decodes itself and returns the offset where the next one starts.
 */
using System;

public class P_GC_MINI_BATTLE_RESULT : PACKET_GAME_BASE
{
	public Int32                curMiniBattleStep;
	public MINI_BATTLE_RESULT_PLAYER_INFO[] resultList = new MINI_BATTLE_RESULT_PLAYER_INFO[4];

	public P_GC_MINI_BATTLE_RESULT()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		curMiniBattleStep = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		for (int i = 0; i < 4; i++)
		{
		// A new object is made for every slot on each decode, so entries are never reused. The
		// offset is chained through the entries in order.
		resultList[i] = new MINI_BATTLE_RESULT_PLAYER_INFO();
		offset = resultList[i].Decoding(buffer, offset);
		}
		return offset;
	}
}
