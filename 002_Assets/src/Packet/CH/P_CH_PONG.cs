/*
 * Serializes a pong reply that is only a header; the header is built twice so its size field ends
 * up equal to its own length.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CH_PONG : PACKET_BASE 
{
	public P_CH_PONG() 
	{ 
		type = (int)(Packet_CH.PACKET_CH.CH_PONG);
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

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
