/*
 * Serializes a VIP privilege use as the base header plus the int vipPrivilegeType, with the header
 * re-encoded once size is known.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CG_USE_VIP_PRIVILEGE : PACKET_BASE 
{
	public int vipPrivilegeType;

	public P_CG_USE_VIP_PRIVILEGE()
	{
		type 	= (int)(PACKET_CG.CG_USE_VIP_PRIVILEGE);
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(System.BitConverter.GetBytes(vipPrivilegeType), 0, (int)MEM_SIZE.INT);
		
		// size includes the header, so it is the full byte count of the returned array.
		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
