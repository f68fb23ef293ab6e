/*
 * Serializes an in-game chat line as the base header plus the whole fixed-length chat buffer.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CG_INGAME_CHAT : PACKET_BASE 
{
	/// <summary>
	/// All MAX_INGAME_CHAT_LENGTH bytes go out, unused tail included.
	/// </summary>
	public byte[]		chat = new byte[(int)PacketDef.MAX_INGAME_CHAT_LENGTH];

	public P_CG_INGAME_CHAT() 
	{ 
		type = (int)PACKET_CG.CG_INGAME_CHAT;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(chat, 0, chat.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
