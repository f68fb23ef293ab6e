/*
 * Serializes a continue-in-game request with no payload: the header is encoded once to measure it,
 * then again with size set to that length.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CG_CONTINUE_INGAME : PACKET_BASE 
{
	public P_CG_CONTINUE_INGAME() 
	{ 
		type = (int)PACKET_CG.CG_CONTINUE_INGAME;
	}

	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
