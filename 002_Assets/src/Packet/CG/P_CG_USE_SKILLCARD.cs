/*
 * Serializes a skill card use: after the base header come skillIndex, skillID, targetBlockID and
 * the long targetPlayerID, and the header is then rewritten with the total size.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CG_USE_SKILLCARD : PACKET_BASE 
{
	public int		skillIndex;
	public int		skillID;
	public int		targetBlockID;
	public long		targetPlayerID;

	public P_CG_USE_SKILLCARD() 
	{ 
		type = (int)PACKET_CG.CG_USE_SKILLCARD;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(System.BitConverter.GetBytes(skillIndex), 0, (int)MEM_SIZE.INT);
		stream.Write(System.BitConverter.GetBytes(skillID), 0, (int)MEM_SIZE.INT);
		stream.Write(System.BitConverter.GetBytes(targetBlockID), 0, (int)MEM_SIZE.INT);
		// The last field is a long written with MEM_SIZE.LONG bytes, unlike the three int fields
		// before it.
		stream.Write(System.BitConverter.GetBytes(targetPlayerID), 0, (int)MEM_SIZE.LONG);
		
		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
