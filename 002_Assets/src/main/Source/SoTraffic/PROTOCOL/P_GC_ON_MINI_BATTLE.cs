/*
 * Decodes the start of a mini battle. It carries step and player count, 8-byte success and fail
 * rewards, and two multipliers, 32 bytes after the game header.
 */
using System;

public class P_GC_ON_MINI_BATTLE : PACKET_GAME_BASE
{
	public Int32                curMiniBattleStep;
	public int                  curMiniBattlePlayerCount;
	public long                 curMiniBattleSuccessReward;
	public long                 curMiniBattleFailReward;
	/// <summary>
	/// Both multipliers follow the two rewards on the wire. Only curMiniBattleStep gets an explicit
	/// start value.
	/// </summary>
	public int multiplyValueByDice;
	public int multiplyValueBySKill;

	public P_GC_ON_MINI_BATTLE()
	{
		curMiniBattleStep = 0;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		curMiniBattleStep = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		curMiniBattlePlayerCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// Each reward is 8 bytes, so the rewards occupy bytes 8 to 23 of the body.
		curMiniBattleSuccessReward = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		curMiniBattleFailReward = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		multiplyValueByDice = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		multiplyValueBySKill = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
