/*
 * Serializes two user preference flags, boast_reject_flag then picture_reject_flag, after the base
 * header; decoding reads the header only and leaves both flags as they are.
 */
using System.IO;

public class P_CG_UPDATE_USER_INFO : PACKET_BASE
{
	public bool 		boast_reject_flag;
	public bool 		picture_reject_flag;

	public P_CG_UPDATE_USER_INFO() 
	{
		type = (int)PACKET_CG.CG_UPDATE_USER_INFO;
	}

	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();

		byte[] buffer = base.Encoding();
		stream.Write(buffer, 0, buffer.Length);

		// There are no field tags, so the two flags are told apart only by their order.
		stream.Write(System.BitConverter.GetBytes(boast_reject_flag), 0, (int)MEM_SIZE.BOOL);
		stream.Write(System.BitConverter.GetBytes(picture_reject_flag), 0, (int)MEM_SIZE.BOOL);

		int nextOffset = (int)stream.Length;
		size = nextOffset;

		buffer = base.Encoding();
		stream.Seek(0, SeekOrigin.Begin);
		stream.Write(buffer, 0, buffer.Length);

		return stream.ToArray();
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer, startOffset);

		return offset;
	}
}
