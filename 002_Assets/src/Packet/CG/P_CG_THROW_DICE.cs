/*
 * Serializes a dice throw carrying the float gaugeValue after the base header; decoding reads the
 * header only.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CG_THROW_DICE : PACKET_BASE 
{
	public float	gaugeValue;

	public P_CG_THROW_DICE() 
	{ 
		type = (int)PACKET_CG.CG_THROW_DICE;
	}

	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		// The float goes out in BitConverter's platform byte order, MEM_SIZE.FLOAT bytes long.
		stream.Write(System.BitConverter.GetBytes(gaugeValue), 0, (int)MEM_SIZE.FLOAT);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer, startOffset);

		return offset;
	}
}
