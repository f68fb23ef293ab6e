using System;
using System.IO;


/// <summary>
/// Encoded size is 16 bytes: 8 header plus the 8-byte time.
/// </summary>
public class P_CG_PONG : PACKET_BASE
{
	public long time;
	
	public P_CG_PONG() : base()
	{
		this.type = (int)Packet_CG.PACKET_CG.CG_PONG;
	}
	
	/// <summary>
	/// Sent in reply to the server's ping. Post_Send keeps it out of the log.
	/// </summary>
	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();
		
		byte[] bytesParents = base.Encoding();
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		stream.Write(BitConverter.GetBytes(time), 0, sizeof(long));
		
		//계산을 하기 위해서 먼저 데이터를 만들어야 한다.
		size = (int)stream.Length;
		
		//Size 값이 바뀌었기 때문에 Buffer 값을 다시 만들어야 한다.
		bytesParents = base.Encoding();
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		return stream.ToArray ();
	}
}
