/*
 * Decodes one special-product record from a byte buffer in a fixed field order and returns the
 * offset after it, which SPECIAL_PRODUCT_EVENT uses to chain records.
 */
using System;
using System.Collections.Generic;

public class SPECIAL_PRODUCT_LIST
{
	public SPECIAL_PRODUCT_LIST()
	{
	}

	public int Decoding(byte[] buffer, int startOffset)
	{
		// One record takes 8+1+8+1+8+1+4+8+1+1+17 = 58 bytes, so a record at offset 159 ends at
		// 217.
		int num = startOffset;
		this.cval = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.state = buffer[num];
		num++;
		this.expire_time = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.complete_type = buffer[num];
		num++;
		this.complete_arg1 = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.rewardItemType = buffer[num];
		num++;
		this.rewardIteminfo_ID = BitConverter.ToInt32(buffer, num);
		num += 4;
		this.rewardItemValue = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.step = buffer[num];
		num++;
		this.total_step = buffer[num];
		num++;
		// The description is a fixed 17-byte block, so the offset always moves by 17 whatever the
		// text.
		byte[] array = new byte[17];
		Buffer.BlockCopy(buffer, num, array, 0, array.Length);
		num += array.Length;
		this.desc = Utility.ByteToString(array, -1);
		return num;
	}

	public SPECIAL_PRODUCT_LIST ShallowCopy()
	{
		return base.MemberwiseClone() as SPECIAL_PRODUCT_LIST;
	}

	/// <summary>
	/// Decoding does not set seq, event_list, display_index, title or mail_title; they keep
	/// whatever a caller assigns.
	/// </summary>
	public int seq;

	public List<int> event_list;

	public byte display_index;

	public string title;

	public string mail_title;

	public long cval;

	public byte state;

	public long expire_time;

	public byte complete_type;

	public long complete_arg1;

	public byte rewardItemType;

	public int rewardIteminfo_ID;

	public long rewardItemValue;

	public byte step;

	public byte total_step;

	public string desc;
}
