/*
 * Builds an other-item list request with one 8-byte lastSeq after the header, giving a total size
 * of 16. Encoding rewrites the header once size is known, and Decoding reads lastSeq back.
 */
using System;
using System.IO;

public class P_CG_USER_ITEM_OTHER_LIST : PACKET_BASE {
	public long lastSeq;
	
	public P_CG_USER_ITEM_OTHER_LIST() : base() {
		type = (int)Packet_CG.PACKET_CG.CG_USER_ITEM_OTHER_LIST;
	}
	
	public override byte[] Encoding() {
		MemoryStream stream = new MemoryStream();
		
		byte[] bytes = base.Encoding();
		stream.Write(bytes, 0, bytes.Length);
		stream.Write(BitConverter.GetBytes(lastSeq), 0, sizeof(long));
		
		size = (int)stream.Length;
		
		bytes = base.Encoding();
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytes, 0, bytes.Length);
		
		return stream.ToArray ();
	}
	
	public override int Decoding(byte[] buffer, int startOffset) {
		// Returns startOffset + 16 after filling lastSeq from the bytes following the header.
		int currentIndex = base.Decoding(buffer, startOffset);

		lastSeq = BitConverter.ToInt64(buffer, currentIndex); currentIndex += sizeof(long);

		return currentIndex;
	}
}
