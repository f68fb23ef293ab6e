using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Serializes an emoticon event as the base header, then _emotionType and _causeType, with the
/// header rewritten to hold the final length.
/// </summary>
public class P_CG_EMOTICON : PACKET_BASE 
{
	public int	_emotionType;
	public int 	_causeType;
	
	public P_CG_EMOTICON() 
	{ 
		type = (int)PACKET_CG.CG_EMOTICON;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(System.BitConverter.GetBytes(_emotionType), 0, (int)MEM_SIZE.INT);
		stream.Write(System.BitConverter.GetBytes(_causeType), 0, (int)MEM_SIZE.INT);
		
		int nextOffset = (int)stream.Length;
		size = nextOffset;

		// The rewrite assumes the header keeps the same length after size changes; a longer one
		// would overwrite the first payload bytes.
		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
