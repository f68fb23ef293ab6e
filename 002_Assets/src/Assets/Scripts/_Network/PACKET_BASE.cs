/*
 * Writes and reads the common 8-byte header: size, then type, each a 4-byte int in the platform's
 * byte order. Decoding reads both from startOffset and returns startOffset + 8, which is where
 * subclass fields begin.
 */
using System;
using System.IO;

public class PACKET_BASE : IPACKET
{
	public int size;
	public int type;
	
	public PACKET_BASE()
	{
	}

	public virtual byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();
		stream.Write(BitConverter.GetBytes(size), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(type), 0, sizeof(int));
		
		return stream.ToArray ();
	}
	
	public virtual int Decoding(byte[] buffer, int startOffset)
	{		
		int currentIndex = startOffset;
		size = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		type = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		
		return (currentIndex);
	}
}
