using UnityEngine;
using System;
using System.IO;


/*
PACKET_CG:
CG_BUYOUT : (int)
	1. 토지인수예고를 하고 건물을 구매하겠다면 true
	2. 토지인수예고하지 않고 건물을 구매하려면 건물가격 50% 추가 지불하고 구매하겠다면 true
	3. 구매하지 않겠다면 false
 */

public class P_CG_BUYOUT : PACKET_BASE 
{
	public bool 		_needBuyout;
	public int			_blockID;

	public P_CG_BUYOUT() 
	{ 
		type = (int)PACKET_CG.CG_BUYOUT;
	}


	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write( buffer, 0, buffer.Length );

		// True for either purchase path in the note above, false to decline. The bool takes one
		// byte ahead of the int.
		stream.Write( System.BitConverter.GetBytes( _needBuyout ), 0, (int)MEM_SIZE.BOOL );
		stream.Write( System.BitConverter.GetBytes( _blockID ), 0, (int)MEM_SIZE.INT );

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		// Overwrite the placeholder header now that size is final.
		buffer = base.Encoding();
		stream.Seek( 0, SeekOrigin.Begin );
		stream.Write( buffer, 0, buffer.Length );

		return stream.ToArray();
	}
}
