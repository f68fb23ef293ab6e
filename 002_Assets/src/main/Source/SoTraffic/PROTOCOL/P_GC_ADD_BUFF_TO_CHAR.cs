/*
 * Decodes a message that adds a buff to a player. It carries a target ID, the buff type, a double
 * value, the ID of the player who placed it, a turn count and a cause, 36 bytes after the game
 * header.
 */
using System;

public class P_GC_ADD_BUFF_TO_CHAR : PACKET_GAME_BASE
{
	// 버프 추가할 Player ID
	public long targetPlayerID;
	// 버프 유형
	public Int32                buffType;
	// 	버프 효과값
	public double               buffValue;
	// 버프 설치한 Player ID
	public long triggerPlayerID;
	// 남은 턴 수
	public Int32                turnCount;
	// 버프 추가되는 원인
	public int causeType;

	public P_GC_ADD_BUFF_TO_CHAR()
	{
	}
	/// <summary>
	/// Unlike the block variant, there is no permanence flag and no buff ID, so the layout cannot
	/// be shared with P_GC_ADD_BUFF_TO_BLOCK.
	/// </summary>
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		targetPlayerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		buffType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// Eight bytes, read as a double in platform byte order.
		buffValue = BitConverter.ToDouble( buffer, offset);
		offset += sizeof( Double);
		triggerPlayerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		turnCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
