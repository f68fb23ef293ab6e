/*
 * Serializes a mini-battle choice as the base header plus the int _select; the header is rewritten
 * afterwards with the final size.
 */
using UnityEngine;
using System;
using System.IO;

/*
PACKET_CG:
CG_MINI_BATTLE_SELECT : (int)
	1. 최쟁값배팅하기
	2. 시계방향돌기
	3. 반시계방향돌기
	4. 감두배,곱2배
 */

public class P_CG_MINI_BATTLE_SELECT : PACKET_BASE 
{
	/// <summary>
	/// Encoding does not check it against the listed options, so any int is sent.
	/// </summary>
	public int 		_select;

	public P_CG_MINI_BATTLE_SELECT() 
	{ 
		type = (int)PACKET_CG.CG_MINI_BATTLE_SELECT;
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
