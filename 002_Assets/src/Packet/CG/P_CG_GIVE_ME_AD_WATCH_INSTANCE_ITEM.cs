/*
 * Serializes a header-only request for the ad-watch instance item; the two header passes exist
 * only so size matches the header's own length.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class P_CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM : PACKET_BASE
{
	public P_CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM() 
	{ 
		type = (int)(PACKET_CG.CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM);
	}

	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}
}
