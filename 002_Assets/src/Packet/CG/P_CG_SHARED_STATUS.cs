/*
 * Serializes a shared status blob as the base header followed by the full fixed-length status
 * buffer.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CG_SHARED_STATUS : PACKET_BASE 
{
	/// <summary>
	/// Encoding writes status.Length bytes, so this array's length sets the packet size.
	/// </summary>
	public byte[]		status = new byte[(int)CG_SharedStatus_Def.CG_SHAREDSTATUS_LENGTH];

	public P_CG_SHARED_STATUS() 
	{ 
		type = (int)PACKET_CG.CG_SHARED_STATUS;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(status, 0, status.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
