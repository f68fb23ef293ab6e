/*
 * Builds the auto-match request. On the wire, after the header, come playType, mapID, the three
 * itemInfoID ints and the three userItemSeq_instance longs, with userItemSeq_ticket written last,
 * even though it is declared earlier.
 */
using System;
using System.IO;

public class P_CG_AUTO_MATCH : PACKET_BASE
{
	public int playType;
	public int mapID;
	public long userItemSeq_ticket;
	/// <summary>
	/// Both arrays have a fixed length of 3, and the loops use Length, so changing either size
	/// changes the packet layout.
	/// </summary>
	public int[] itemInfoID = new int[3];			// 게스트의 기물들
	public long[] userItemSeq_instance = new long[3];
	
	public P_CG_AUTO_MATCH() : base()
	{
		type = (int)Packet_CG.PACKET_CG.CG_AUTO_MATCH;
	}
	
	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();
		
		//부모의 데이터를 Buffer 로 변경한다.
		byte[] bytesParents = base.Encoding();
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		//의미있는 데이터들을 Byte로 변경한다, //_$NET_CONVERT_IGNORE$_ 블록안에 있는건 네트워크로 보내지 않음.. 수동으로 처리할게요..!!
		{
		stream.Write(BitConverter.GetBytes(playType), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(mapID), 0, sizeof(int));
		
		for (int index=0; index<itemInfoID.Length; index++)
		{
		stream.Write(BitConverter.GetBytes(itemInfoID[index]), 0, sizeof(int));			
		}
		
		for (int i=0; i<userItemSeq_instance.Length; i++)
		{
		stream.Write(BitConverter.GetBytes(userItemSeq_instance[i]), 0, sizeof(long));
		}

		stream.Write(BitConverter.GetBytes(userItemSeq_ticket), 0, sizeof(long));
		}

		//계산을 하기 위해서 먼저 데이터를 만들어야 한다.
		size = (int)stream.Length;
		
		//Size 값이 바뀌었기 때문에 Buffer 값을 다시 만들어야 한다.
		bytesParents = base.Encoding();
		// The header is always 8 bytes, so overwriting it in place keeps the length the same. Size
		// counts the header too: 8 + 4 + 4 + 12 + 24 + 8 = 60.
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		return stream.ToArray ();
	}
	
	/// <summary>
	/// Reads playType, mapID and both arrays in the order Encoding writes them, then returns the
	/// offset after the last userItemSeq_instance entry.
	/// </summary>
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int currentIndex = base.Decoding(buffer, startOffset);
		
		playType = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		mapID = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		
		for (int i=0; i<itemInfoID.Length; i++)
		{
			itemInfoID[i] = BitConverter.ToInt32(buffer, currentIndex); currentIndex += sizeof(int);
		}
		
		for (int index=0; index<userItemSeq_instance.Length; index++)
		{
			userItemSeq_instance[index] = BitConverter.ToInt64(buffer, currentIndex); currentIndex += sizeof(long);
		}
		
		return (currentIndex);
	}
}
