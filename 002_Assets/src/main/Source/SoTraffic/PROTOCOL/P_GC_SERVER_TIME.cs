/*
 * Decodes the server clock as one 8-byte integer after the base packet header.
 */
using System;

public class P_GC_SERVER_TIME : PACKET_BASE
{
	// 서버 시간
	public long serverTime = 0;

	public P_GC_SERVER_TIME()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		serverTime = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		return offset;
	}
}
