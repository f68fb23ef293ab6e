/*
 * Builds an exit-play request that is only the 8-byte header. Encoding writes the header once to
 * measure it, which sets size to 8, and then writes it again. Decoding reads nothing beyond the
 * base header.
 */
using System.IO;

public class P_CG_EXIT_PLAY : PACKET_BASE {

	public P_CG_EXIT_PLAY() : base() {
		type = (int)Packet_CG.PACKET_CG.CG_EXIT_PLAY;
	}
	
	public override byte[] Encoding() {
		MemoryStream stream = new MemoryStream();
		
		byte[] bytes = base.Encoding();
		stream.Write(bytes, 0, bytes.Length);
		
		size = (int)stream.Length;
		
		bytes = base.Encoding();
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytes, 0, bytes.Length);
		
		return stream.ToArray ();
	}
	
	public override int Decoding(byte[] buffer, int startOffset) {
		int currentIndex = base.Decoding(buffer, startOffset);
		
		return currentIndex;
	}
}
