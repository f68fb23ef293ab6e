/*
 * Decodes a character skill use: four 8-byte target IDs, a 4-byte skill type and four 4-byte skill
 * values, 52 bytes after the game header.
 */
using System;

public class P_GC_USE_CHAR_SKILL : PACKET_GAME_BASE
{
	// 스킬을 사용하려는 캐릭터의 플레이어 ID
	//스킬의 타입값
	//스킬의 주사위값
	public long			[]	targetID = new long	[4];
	public int			skillType;
	public int			[]	skillValue = new int	[4];
	public P_GC_USE_CHAR_SKILL()
	{
		// Every target and value starts at -1, and the type too, marking them as unset until
		// decoded.
		for (int i = 0; i < 4; ++i)
		{
			targetID[i] = -1L;
		}

		skillType       = -1;

		for (int i = 0; i < 4; ++i)
		{
			skillValue[i] = -1;
		}
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		// All four target IDs are read before the type, and the four values come after it. The
		// sender must use this order.
		for (int i = 0; i < 4; i++)
		{
		targetID[i] = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		}
		skillType = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		for (int i = 0; i < 4; i++)
		{
		skillValue[i] = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		}
		return offset;
	}
}
