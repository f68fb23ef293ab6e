/*
 * Serializes the chat login: base header, version_CH, version_HC, accountSeq and the fixed-length
 * authdata in that order, followed by a header rewrite that records the total size.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CH_LOGIN : PACKET_BASE 
{
	public int			version_CH;
	public int			version_HC;

	public long			accountSeq;
	/// <summary>
	/// Sent in full at MAX_CHAT_AUTHDATA_LENGTH bytes whatever it holds, so the caller fills it
	/// before Encoding.
	/// </summary>
	public byte[]		authdata = new byte[(int)(MAX_CHAT_AUTHDATA.MAX_CHAT_AUTHDATA_LENGTH)];

    public P_CH_LOGIN()
	{ 
		type		= (int)(Packet_CH.PACKET_CH.CH_LOGIN);
		
		version_CH	= Packet_CH.PACKET_VERSION_CH;
		// version_HC is given the same PACKET_VERSION_CH value as version_CH.
		version_HC	= Packet_CH.PACKET_VERSION_CH;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(System.BitConverter.GetBytes(version_CH), 0, (int)MEM_SIZE.INT);
		stream.Write(System.BitConverter.GetBytes(version_HC), 0, (int)MEM_SIZE.INT);
		
		stream.Write(System.BitConverter.GetBytes(accountSeq), 0, (int)MEM_SIZE.INT64);
		stream.Write(authdata, 0, authdata.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
