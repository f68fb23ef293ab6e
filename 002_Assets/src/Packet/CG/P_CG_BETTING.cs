/*
 * Serializes a betting choice as the base header followed by _bettingType and then _blockID; the
 * reader must take the two ints in that order.
 */
using UnityEngine;
using System;
using System.IO;

public class P_CG_BETTING : PACKET_BASE 
{
	public int 		_bettingType;
	public int 		_blockID;

	public P_CG_BETTING() 
	{ 
		type = (int)PACKET_CG.CG_BETTING;
	}


	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write( buffer, 0, buffer.Length );

		stream.Write( System.BitConverter.GetBytes( _bettingType ), 0, (int)MEM_SIZE.INT );
		stream.Write( System.BitConverter.GetBytes( _blockID ), 0, (int)MEM_SIZE.INT );

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		// Overwrites the first header at offset 0 with one carrying the final size.
		buffer = base.Encoding();
		stream.Seek( 0, SeekOrigin.Begin );
		stream.Write( buffer, 0, buffer.Length );

		return stream.ToArray();
	}
}
