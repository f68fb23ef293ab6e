/*
 * Serializes a room join request as the base header plus the long roomID, rewriting the header
 * once size is known.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CH_JOIN_ROOM : PACKET_BASE 
{
	public long			roomID;
	
    public P_CH_JOIN_ROOM()
	{ 
		type		= (int)(Packet_CH.PACKET_CH.CH_JOIN_ROOM);
		// Defaults to 0, which is sent as is if the caller never sets roomID.
		roomID		= 0;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(System.BitConverter.GetBytes(roomID), 0, (int)MEM_SIZE.INT64);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
