using System;
using System.IO;

/// <summary>
/// Encoded size is 24 bytes: 8 header, 8 accountSeq, 4 reconnectKey, 4 serviceKey.
/// </summary>
public class P_CG_CHECK_SESSION_FOR_RECONNECT : PACKET_BASE
{
	public long accountSeq;
	public int reconnectKey;		// 0 을 보내면 자동 재연결을 시도
	public int serviceKey;

	//서버에 요청할 때 보내는 값들
	public P_CG_CHECK_SESSION_FOR_RECONNECT() : base()
	{
		type = (int)Packet_CG.PACKET_CG.CG_CHECK_SESSION_FOR_RECONNECT;
	}
	
	public override byte[] Encoding()
	{
		MemoryStream stream = new MemoryStream();
		
		//부모의 데이터를 Buffer 로 변경한다.
		byte[] bytesParents = base.Encoding();
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		//의미있는 데이터들을 Byte로 변경한다, //_$NET_CONVERT_IGNORE$_ 블록안에 있는건 네트워크로 보내지 않음.. 수동으로 처리할게요..!!
		{
		// Field order on the wire is accountSeq, reconnectKey, serviceKey, and the receiver must
		// read it the same way.
		stream.Write(BitConverter.GetBytes(accountSeq), 0, sizeof(long));
		stream.Write(BitConverter.GetBytes(reconnectKey), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(serviceKey), 0, sizeof(int));
		}
		//계산을 하기 위해서 먼저 데이터를 만들어야 한다.
		size = (int)stream.Length;
		
		//Size 값이 바뀌었기 때문에 Buffer 값을 다시 만들어야 한다.
		bytesParents = base.Encoding();
		stream.Seek (0, SeekOrigin.Begin);
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		return stream.ToArray ();
	}
}
