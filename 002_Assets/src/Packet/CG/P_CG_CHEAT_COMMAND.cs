/*
 * Serializes a cheat command as the base header plus the fixed-length command buffer, sent whole
 * whatever text it holds.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CG_CHEAT_COMMAND : PACKET_BASE 
{
	/// <summary>
	/// Encoding writes command.Length bytes, so assigning an array of another length changes the
	/// packet size.
	/// </summary>
	public byte[]	command = new byte[(int)CG_CheatCommand_Def.CG_CHEATCOMMAND_LENGTH];

	public P_CG_CHEAT_COMMAND() 
	{ 
		type = (int)PACKET_CG.CG_CHEAT_COMMAND;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(command, 0, command.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
