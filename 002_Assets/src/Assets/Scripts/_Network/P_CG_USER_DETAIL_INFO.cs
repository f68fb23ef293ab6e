/*
 * Builds a request whose body is one 8-byte guestAccID after the header. Encoding measures the
 * stream to set size to 16, then rewrites the header at offset 0. Decoding is inherited, so it
 * restores only size and type.
 */
using System;
using System.IO;

public class P_CG_USER_DETAIL_INFO : PACKET_BASE {
	public long guestAccID;

	public P_CG_USER_DETAIL_INFO() : base() {
		type = (int)Packet_CG.PACKET_CG.CG_USER_DETAIL_INFO;
	}
	
	public override byte[] Encoding() {
		MemoryStream stream = new MemoryStream();
		
		byte[] bytes = base.Encoding();
		stream.Write(bytes, 0, bytes.Length);
		
		stream.Write(BitConverter.GetBytes(guestAccID), 0, sizeof(long));

		size = (int)stream.Length;
		
		bytes = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(bytes, 0, bytes.Length);
		
		return stream.ToArray();
	}
}
