/*
 * Decodes the handing of the turn to a player. It carries the player ID, remaining stay count,
 * dice value and two one-byte flags, 18 bytes after the game header.
 */
using System;

public class P_GC_GIVE_TURN : PACKET_GAME_BASE
{
	// 받는 사람 ID
	public long	toId;

	// 남은 체류 횟수
	public int	remainedCycle;

	// 주사위 수
	public int	diceNum;

	// 한바퀴를 돌았는지 여부
	public bool	passTurn;

	// 이동으로 인한 버프로 턴을 받았을 경우
	public bool    ignoreByMove;

	public P_GC_GIVE_TURN()
	{
		// -1 marks the recipient as unknown until decoding. remainedCycle is left at its default
		// 0.
		toId				= -1;
		diceNum				= 0;
		passTurn			= false;
		ignoreByMove        = false;
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		toId = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		remainedCycle = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		diceNum = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// The two flags are the last two bytes, one byte each. Any nonzero byte decodes as true.
		passTurn = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		ignoreByMove = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		return offset;
	}
}
