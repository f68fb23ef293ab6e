/*
 * Decodes a message that adds an ability buff to a player. After the game header come an 8-byte
 * player ID and four 4-byte integers, 24 bytes in all.
 */
using System;

public class P_GC_ADD_ABILITY_BUFF_TO_CHAR : PACKET_GAME_BASE
{
	// 버프 추가할 Player ID
	public long targetPlayerID;
	// 버프 유형
	public Int32                abilityType;
	/// <summary>
	/// No comment in the code gives this value's meaning beyond being stored alongside the ability
	/// type.
	/// </summary>
	public Int32                abilityValue;
	// 남은 턴 수
	public Int32                abilityTurnCount;
	// 버프 추가되는 원인
	public int causeType;

	public P_GC_ADD_ABILITY_BUFF_TO_CHAR()
	{
	}
	/// <summary>
	/// Returns startOffset plus the header length plus 24, so a caller can go on decoding from the
	/// returned offset.
	/// </summary>
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		targetPlayerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		abilityType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		abilityValue = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		abilityTurnCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
