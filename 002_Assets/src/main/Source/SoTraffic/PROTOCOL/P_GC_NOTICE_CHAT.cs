/*
 * Decodes a notice message with variable length. Fixed fields for target type, display span,
 * repeat period and expiry come first, then two length prefixes, then the message bytes and
 * optional parameter bytes. The two byte arrays are copied out of the buffer in that order, and
 * the returned offset points just past whatever was copied.
 */
using System;

public class P_GC_NOTICE_CHAT : PACKET_BASE
{
	//대상 종류(UI_CONST.ENUM_TARGET_TYPE)
	public Byte	target_type = 0;
	//표시기간
	public short	duration = 0;
	//반복주기
	public short	period = 0;
	//표시기간 만료시간
	public long	end_time = 0;

	/// <summary>
	/// Both lengths are read before either payload, so the layout is: lengths, message bytes,
	/// parameter bytes.
	/// </summary>
	public int	chatSize = 0;
	public int  chatParamSize = 0;

	//메세지
	public byte[] chatData = null;

	//메세지 파라미터
	public byte[] chatParamData = null;

	public P_GC_NOTICE_CHAT()
	{
	}
	public override int Decoding( byte[] buffer, int startOffset)
	{
		  int offset = startOffset;
		  offset = base.Decoding( buffer, offset);
		target_type = buffer[ offset];
		offset+=sizeof( Byte);
		duration = BitConverter.ToInt16( buffer, offset);
		offset += sizeof( Int16);
		period = BitConverter.ToInt16( buffer, offset);
		offset += sizeof( Int16);
		end_time = BitConverter.ToInt64( buffer, offset);
		offset += sizeof( Int64);
		chatSize = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);
		chatParamSize = BitConverter.ToInt32( buffer, offset);
		offset += sizeof( Int32);

		// This rejects a negative length or one longer than the bytes left. For example, with a
		// 100-byte buffer and offset 30, a chatSize of 80 throws because only 70 bytes remain. A
		// chatSize of 0 yields an empty array.
		if (chatSize < 0 || chatSize > buffer.Length - offset)
			throw new ArgumentOutOfRangeException( "chatSize");

		chatData = new byte[chatSize];
		Buffer.BlockCopy( buffer, offset, chatData, 0, chatSize);
		offset += chatSize;

		// A zero or negative parameter length skips the copy and leaves chatParamData as it was
		// (null on a new packet) without throwing.
		if (chatParamSize>0)
		{
			if (chatParamSize > buffer.Length - offset)
				throw new ArgumentOutOfRangeException( "chatParamSize");

			chatParamData = new byte[chatParamSize];
			Buffer.BlockCopy( buffer, offset, chatParamData, 0, chatParamSize);
			offset += chatParamSize;
		}

		return offset;
	}
}
