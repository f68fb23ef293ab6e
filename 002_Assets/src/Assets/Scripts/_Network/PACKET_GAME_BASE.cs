using System;
using System.IO;

/// <summary>
/// Variant header with a trailing 8-byte playerID, 16 bytes in all. Subclasses must read and write
/// in this order.
/// </summary>
public class PACKET_GAME_BASE : IPACKET {
	public int size;
	public int type;
	public long playerID;
	
	public PACKET_GAME_BASE() {
		size = 0;
		type = 0;
		playerID = 0;
	}
	
	public virtual byte[] Encoding() {
		MemoryStream stream = new MemoryStream();
		stream.Write(BitConverter.GetBytes(size), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(type), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(playerID), 0, sizeof(long));
		return stream.ToArray();
	}
	
	public virtual int Decoding(byte[] buffer, int startOffset) {
		//Byte로 변경된 의미있는 데이터들을 실제 데이터로 변경할 필요가 있는것만 Byte로 부터 값을 읽어서 대입시킨다, //순서는 Encoding()되어 있는 순서와 동일해야 한다.
		int currentIndex = startOffset;
		
		size = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		type = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		playerID = BitConverter.ToInt64(buffer, currentIndex); currentIndex += sizeof(long);
		
		return currentIndex;
	}
	
	/// <summary>
	/// size is only meaningful when it equals the full encoded length, header included.
	/// </summary>
	public void SetSize(int s)
	{
		size = s;
	}
}
