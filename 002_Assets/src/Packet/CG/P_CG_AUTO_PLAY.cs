/*
 * Serializes an auto-play message: the base header, then _gameCycle, _on and _byApplicationPause
 * in that order, after which the header is rewritten to carry the final length.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class P_CG_AUTO_PLAY : PACKET_BASE 
{
	public int		_gameCycle;
	public bool		_on;
	public bool		_byApplicationPause;

	public P_CG_AUTO_PLAY() 
	{ 
		type = (int)PACKET_CG.CG_AUTO_PLAY;
	}

	public override byte[] Encoding()
	{
		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		stream.Write(System.BitConverter.GetBytes(_gameCycle), 0, (int)MEM_SIZE.INT);
		stream.Write(System.BitConverter.GetBytes(_on), 0, (int)MEM_SIZE.BOOL);
		stream.Write(System.BitConverter.GetBytes(_byApplicationPause), 0, (int)MEM_SIZE.BOOL);

		int nextOffset = (int)stream.Length;
		// size covers the whole packet, header included, so it must be set before the second
		// base.Encoding call.
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
