using System;
using System.IO;

/// <summary>
/// The payload is 8 header, 24 fixed ints and longs, 513 picURL bytes, env's encoding, 2 offset, 4
/// mcc, 4 serviceKey. That makes 555 bytes plus env's length.
/// </summary>
public class P_CG_LOGIN : PACKET_BASE
{
	public int version_CG;
	public int version_GC;
	public long accountSeq;
	public int checkSum;
	public int IAPType;
	public DEVICE_ENVIRONMENT env;
	public TimeSpan timeZoneOffset;
	public int mcc;
	public int serviceKey;
	
	public byte[] picURL;

	//서버에 요청할 때 보내는 값들
	public P_CG_LOGIN() : base()
	{
		type = (int)Packet_CG.PACKET_CG.CG_LOGIN;
		
		//_$NET_CONVERT_IGNORE$_ 블록 필요 없이 수동으로 처리할게요..!!
		{
		version_CG = Packet_CG.PACKET_VERSION_CG;
		version_GC = Packet_CG.PACKET_VERSION_CG;
		env = new DEVICE_ENVIRONMENT();
		}

		// picURL is always sent as exactly 513 bytes. Replacing the array with one of another
		// length shifts every field after it.
		picURL = new byte[513];
	}
	
	public override byte[] Encoding()
	{
		// The offset is taken at encode time, so the same packet object can report a different
		// offset if it is encoded again after a daylight-saving change.
		TimeZone curTimeZone = TimeZone.CurrentTimeZone;
		timeZoneOffset = curTimeZone.GetUtcOffset(DateTime.Now);

		MemoryStream stream = new MemoryStream();
		
		//부모의 데이터를 Buffer 로 변경한다.
		byte[] bytesParents = base.Encoding();
		stream.Write(bytesParents, 0, bytesParents.Length);
		
		//_$NET_CONVERT_IGNORE$_ 블록 안에 있는건 Packet_CG.np 가 생성되지 않음...!!! 수동으로 처리하세요..!!
		{
		stream.Write(BitConverter.GetBytes(version_CG), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(version_GC), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(accountSeq), 0, sizeof(long));
		stream.Write(BitConverter.GetBytes(checkSum), 0, sizeof(int));
		stream.Write(BitConverter.GetBytes(IAPType), 0, sizeof(int));
		
		stream.Write(picURL, 0, picURL.Length);
		
		//-------------------------------------------------------------------------
		byte[] bytesArr = env.Encoding();
		stream.Write(bytesArr, 0, bytesArr.Length);
		
		// The offset is sent as whole minutes in a 2-byte short; for example, UTC+9 becomes 540.
		// Any seconds part is truncated.
		short timeOffset = (short)timeZoneOffset.TotalMinutes;
		stream.Write(BitConverter.GetBytes(timeOffset), 0, sizeof(short));

		stream.Write(BitConverter.GetBytes(mcc), 0, sizeof(int));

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
