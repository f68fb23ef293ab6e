/*
 * Decodes a message that places a buff on a board block. It carries the buff's type and value, the
 * player who placed it, its turn count, a permanence flag, the cause and the buff's own ID. The
 * body after the game header is 37 bytes: 4+4+8+8+4+1+4+4.
 */
using System;

public class P_GC_ADD_BUFF_TO_BLOCK : PACKET_GAME_BASE
{
	// 버프 추가할 Block ID
	public Int32                blockID;
	// 버프 유형
	public Int32                buffType;
	// 	버프 효과값
	public double               buffValue;
	// 버프 설치한 Player ID
	public long triggerPlayerID;
	// 원래 만료 턴 수
	public Int32                turnCount;
	// 영구 여부
	public bool                 isInfinity;
	// 버프 추가되는 원인
	public int causeType;
	/// <summary>
	/// Read last, after causeType, so a sender must write it at the very end of the body.
	/// </summary>
	public int buffID;

	public P_GC_ADD_BUFF_TO_BLOCK()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		blockID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		buffType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// Reads an 8-byte IEEE 754 double in the platform's byte order.
		buffValue = BitConverter.ToDouble( buffer, offset);
		offset += sizeof( Double);
		triggerPlayerID = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		turnCount = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		// This single byte leaves causeType and buffID at odd positions relative to the body
		// start, which BitConverter reads without any alignment requirement.
		isInfinity = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		causeType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		buffID = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		return offset;
	}
}
