using System;
using System.IO;

/// <summary>
/// Encoded size is 76 bytes: 8 header, 4 pt, 4 mapID, 4 hostGS, 8 hostID, 4 slot, 12 itemInfoID, 24
/// userItemSeq_instance, 8 ticket.
/// </summary>
public class P_CG_JOIN_HOST : PACKET_BASE
{
	public int pt; // play type
	public int mapID;
	public int hostGS;
	public long hostID;
	public int slot;
	public long userItemSeq_ticket; // 입장권 을 이용하는가??
	public int[] itemInfoID = new int[3];			// 게스트의 기물들
	public long[] userItemSeq_instance = new long[3];
	
	public P_CG_JOIN_HOST() : base()
	{
		type = (int)Packet_CG.PACKET_CG.CG_JOIN_HOST;
	}
	
	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();
		
		//부모의 데이터를 Buffer 로 변경한다.
		byte[] bytesParents = base.Encoding();
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		//의미있는 데이터들을 Byte로 변경한다, //_$NET_CONVERT_IGNORE$_ 블록안에 있는건 네트워크로 보내지 않음.. 수동으로 처리할게요..!!
		{
		stream.Write(BitConverter.GetBytes(pt), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(mapID), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(hostGS), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(hostID), 0, sizeof(long));
		stream.Write(BitConverter.GetBytes(slot), 0, sizeof(int));
		
		for (int index=0; index<itemInfoID.Length; index++)
		{
		stream.Write(BitConverter.GetBytes(itemInfoID[index]), 0, sizeof(int));							
		}
		
		for (int index=0; index<userItemSeq_instance.Length; index++)
		{
		stream.Write(BitConverter.GetBytes(userItemSeq_instance[index]), 0, sizeof(long));
		}

		// The ticket goes last on the wire, after both arrays, although it is declared before
		// them.
		stream.Write(BitConverter.GetBytes(userItemSeq_ticket), 0, sizeof(long));
		}
		//계산을 하기 위해서 먼저 데이터를 만들어야 한다.
		size = (int)stream.Length;
		
		//Size 값이 바뀌었기 때문에 Buffer 값을 다시 만들어야 한다.
		bytesParents = base.Encoding();
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		return stream.ToArray ();
	}
}
