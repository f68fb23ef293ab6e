/*
 * Serializes the chosen way out of prison as the base header plus the bool _byMoney, then rewrites
 * the header with the final size.
 */
using UnityEngine;
using System;
using System.IO;


/*
PACKET_CG:
CG_SELECT_PRISON_BREAK_WAY : (int)
	1. 자수한다면 true
	2. 주사위를 굴리겠다면 false
 */

public class P_CG_SELECT_PRISON_BREAK_WAY : PACKET_BASE 
{
	/// <summary>
	/// A single flag, so only two outcomes can be sent.
	/// </summary>
	public bool 		_byMoney;

	public P_CG_SELECT_PRISON_BREAK_WAY() 
	{ 
		type = (int)PACKET_CG.CG_SELECT_PRISON_BREAK_WAY;
	}


	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write( buffer, 0, buffer.Length );

		stream.Write( System.BitConverter.GetBytes( _byMoney ), 0, (int)MEM_SIZE.BOOL );

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek( 0, SeekOrigin.Begin );
		stream.Write( buffer, 0, buffer.Length );

		return stream.ToArray();
	}
}
