/*
 * Decodes a special-product event from a byte buffer: fixed fields, then two fixed-width strings,
 * then list_count nested product records. Each record is decoded from the offset the previous one
 * returned.
 */
using System;

public class SPECIAL_PRODUCT_EVENT
{
	public SPECIAL_PRODUCT_EVENT()
	{
	}

	public int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		this.seq = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.ui_type = buffer[num];
		num++;
		this.title = this.GetString(buffer, ref num, 16);
		this.icon_path = this.GetString(buffer, ref num, 128);
		this.expire_time = BitConverter.ToInt64(buffer, num);
		num += 8;
		// list_count is not read from the buffer, so it must be set before Decoding. At its
		// default of 0 the array is empty and no records are read.
		this.special_product_list = new SPECIAL_PRODUCT_LIST[this.list_count];
		for (int i = 0; i < this.list_count; i++)
		{
			this.special_product_list[i] = new SPECIAL_PRODUCT_LIST();
			num = this.special_product_list[i].Decoding(buffer, num);
		}
		return num;
	}

	/// <summary>
	/// The copy shares the special_product_list array with the original.
	/// </summary>
	public SPECIAL_PRODUCT_EVENT ShallowCopy()
	{
		return base.MemberwiseClone() as SPECIAL_PRODUCT_EVENT;
	}

	/// <summary>
	/// Copies len + 1 bytes, so the 16-byte title consumes 17 and the 128-byte path 129. The fixed
	/// head of the event is 4+1+17+129+8 = 159 bytes whatever the text length.
	/// </summary>
	private string GetString(byte[] buffer, ref int offset, int len)
	{
		byte[] array = new byte[len + 1];
		Buffer.BlockCopy(buffer, offset, array, 0, array.Length);
		offset += array.Length;
		return Utility.ByteToString(array, -1);
	}

	public int seq;

	public byte ui_type;

	public string title;

	public string icon_path;

	public long expire_time;

	public int list_count;

	public SPECIAL_PRODUCT_LIST[] special_product_list;
}
