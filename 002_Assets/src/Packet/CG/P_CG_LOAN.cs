/*
 * Serializes the loan decision as the base header plus one bool, then rewrites the header so size
 * counts that flag.
 */
using UnityEngine;
using System;
using System.IO;

/*
PACKET_CG:
CG_LOAN : (int)
	1. 대출받겠다면 true
	2. 대출받지 않겠다면 false
 */

public class P_CG_LOAN : PACKET_BASE 
{
	/// <summary>
	/// Written as MEM_SIZE.BOOL bytes taken from BitConverter.GetBytes(bool).
	/// </summary>
	public bool 		_useLoan;

	public P_CG_LOAN() 
	{ 
		type = (int)PACKET_CG.CG_LOAN;
	}


	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write( buffer, 0, buffer.Length );

		stream.Write( System.BitConverter.GetBytes( _useLoan ), 0, (int)MEM_SIZE.BOOL );

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek( 0, SeekOrigin.Begin );
		stream.Write( buffer, 0, buffer.Length );

		return stream.ToArray();
	}
}
