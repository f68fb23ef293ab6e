/*
 * Serializes a chat message as the base header, a length prefix chatSize, and then the first
 * chatSize bytes of chatData.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CH_CHAT : PACKET_BASE 
{
	public int			chatSize;
	public byte[]		chatData;
	
    public P_CH_CHAT()
	{ 
		type		= (int)(Packet_CH.PACKET_CH.CH_CHAT);
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);
		
		stream.Write(System.BitConverter.GetBytes(chatSize), 0, (int)MEM_SIZE.INT);
		// chatSize must not exceed chatData.Length, or MemoryStream.Write throws; a zero size
		// sends just the prefix.
		stream.Write(chatData, 0, chatSize);
				
		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
