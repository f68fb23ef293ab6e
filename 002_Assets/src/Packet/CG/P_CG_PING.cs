/*
 * Serializes a ping carrying the long time after the base header, with the header rewritten so
 * size includes it.
 */
using System;
using System.IO;
using System.Text;

public class P_CG_PING : PACKET_BASE
{
	public long time;

	public P_CG_PING() { type = (int)PACKET_CG.CG_PING; }

	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		// Only MEM_SIZE.INT64 bytes of the converted long are written.
		stream.Write(System.BitConverter.GetBytes(time), 0, (int)MEM_SIZE.INT64);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
