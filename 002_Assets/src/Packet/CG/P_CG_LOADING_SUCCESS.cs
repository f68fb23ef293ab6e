/*
 * Serializes a loading-finished notice with no payload and decodes it by delegating entirely to
 * the base header reader.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CG_LOADING_SUCCESS : PACKET_BASE 
{
	public P_CG_LOADING_SUCCESS() 
	{ 
		type = (int)PACKET_CG.CG_LOADING_SUCCESS;
	}

	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		// Re-encoding after size is set puts the correct length into the header at offset 0.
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
