/*
 * Writes and reads a base header followed by two 4-byte ints, errorCode then errorValue. The
 * constructor fixes the packet type code.
 */
using System;
using System.IO;

public class P_HC_ERROR : PACKET_BASE
{
	public int errorCode;

	public int errorValue;

	public P_HC_ERROR()
	{
		this.type = 40002;
	}

	/// <summary>
	/// Writes the header once to find where the fields go and appends 8 bytes. It then sets size to
	/// the full stream length and rewrites the header at position 0 so the header carries the final
	/// size. This relies on the header length staying the same between the two writes.
	/// </summary>
	public override byte[] Encoding()
	{
		MemoryStream memoryStream = new MemoryStream();
		byte[] array = base.Encoding();
		memoryStream.Write(array, 0, array.Length);
		memoryStream.Write(BitConverter.GetBytes(this.errorCode), 0, 4);
		memoryStream.Write(BitConverter.GetBytes(this.errorValue), 0, 4);
		this.size = (int)memoryStream.Length;
		array = base.Encoding();
		memoryStream.Seek(0L, SeekOrigin.Begin);
		memoryStream.Write(array, 0, array.Length);
		return memoryStream.ToArray();
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.errorCode = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.errorValue = BitConverter.ToInt32(buffer, num);
		num += 4;
		return num;
	}
}
