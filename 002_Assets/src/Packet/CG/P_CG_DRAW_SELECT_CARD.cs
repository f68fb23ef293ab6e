/*
 * Serializes a selected card as the base header plus the int _select, then rewrites the header so
 * size includes that int.
 */
using UnityEngine;
using System;
using System.IO;

/*
PACKET_CG:
CG_DRAW_SELECT_CARD		: (int)
 (1) 찬스카트 - 버려진찬스 구매
 (2) 공개재판 - 배심원들의 선수금 차순을 파악하기 위한 카드선택
 */

public class P_CG_DRAW_SELECT_CARD : PACKET_BASE 
{
	/// <summary>
	/// Encoding copies this unchecked, so any value, including negatives, goes out as is.
	/// </summary>
	public int 		_select;

	public P_CG_DRAW_SELECT_CARD() 
	{ 
		type = (int)PACKET_CG.CG_DRAW_SELECT_CARD;
	}


	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write( buffer, 0, buffer.Length );

		stream.Write( System.BitConverter.GetBytes( _select ), 0, (int)MEM_SIZE.INT );

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek( 0, SeekOrigin.Begin );
		stream.Write( buffer, 0, buffer.Length );

		return stream.ToArray();
	}
}
