/*
 * Decodes the state of three skills: three 4-byte restriction codes, then three one-byte flags, 15
 * bytes in all.
 */
using System;

public class P_GC_SKILL_STATE : PACKET_GAME_BASE
{
	// 캐릭터 스킬 사용 가능여부
	public Int32[] useRestriction = new Int32[3];
	// 스킬 활성화 여부
	public bool[] isRecommend = new bool[3];

	public P_GC_SKILL_STATE()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		for (int i = 0; i < 3; i++)
		{
		useRestriction[i] = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		}
		// Flags follow all three integers rather than pairing with them, so flag i is at body
		// offset 12 + i.
		for (int i = 0; i < 3; i++)
		{
		isRecommend[i] = BitConverter.ToBoolean( buffer, offset);
		offset += sizeof( Boolean);
		}
		return offset;
	}
}
