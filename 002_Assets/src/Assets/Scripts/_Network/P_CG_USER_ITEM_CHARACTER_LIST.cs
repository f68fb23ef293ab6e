/*
 * Builds a paged character-list request whose only body field is the 4-byte lastCharacterID.
 * Encoding first writes the body, then sets size to 12 and rewrites the header.
 */
using System;
using System.IO;

public class P_CG_USER_ITEM_CHARACTER_LIST : PACKET_BASE {
	public int lastCharacterID;
	
	public P_CG_USER_ITEM_CHARACTER_LIST() : base() {
		type = (int)Packet_CG.PACKET_CG.CG_USER_ITEM_CHARACTER_LIST;
	}
	
	public override byte[] Encoding() {
		MemoryStream stream = new MemoryStream();
		
		byte[] bytes = base.Encoding();
		stream.Write(bytes, 0, bytes.Length);
		
		stream.Write(BitConverter.GetBytes(lastCharacterID), 0, sizeof(int));
		
		size = (int)stream.Length;
		
		bytes = base.Encoding();
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytes, 0, bytes.Length);
		
		return stream.ToArray ();
	}
	
	/// <summary>
	/// Mirrors Encoding, and returns startOffset + 12 after restoring lastCharacterID.
	/// </summary>
	public override int Decoding(byte[] buffer, int startOffset) {
		int currentIndex = base.Decoding(buffer, startOffset);

		lastCharacterID = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);

		return currentIndex;
	}
}
