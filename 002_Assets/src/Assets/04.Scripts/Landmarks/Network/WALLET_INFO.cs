/*
 * Holds wallet values and converts them to and from 52 bytes: six longs, then one four-byte int,
 * in declaration order for both Encoding and Decoding.
 */
using System;
using System.IO;

public class WALLET_INFO
{
    public long cash_value;
    public long cash_p_value;
    public long gold_value;
    public long joy_value;
    public long dust_value;
    public long mileage_value;
    public Int32 skillcard_dust_value;

    /// <summary>
    /// Sets every field to zero, which matches the defaults C# already gives new fields.
    /// </summary>
    public WALLET_INFO() {
	    cash_value = 0;
	    cash_p_value = 0;
	    gold_value = 0;
	    joy_value = 0;
	    dust_value = 0;
	    mileage_value = 0;
	    skillcard_dust_value = 0;
    }

    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(BitConverter.GetBytes(cash_value), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(cash_p_value), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(gold_value), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(joy_value), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(dust_value), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(mileage_value), 0, sizeof(long));
        // skillcard_dust_value is Int32, so only four bytes follow the six longs; widening it
        // would change the layout to 56 bytes on both sides.
        stream.Write(BitConverter.GetBytes(skillcard_dust_value), 0, sizeof(Int32));

        return stream.ToArray();
    }
    /// <summary>
    /// Returns startOffset plus 52.
    /// </summary>
    public Int32 Decoding(byte[] buffer, Int32 startOffset)
    {
        Int32 offset = startOffset;
        cash_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        cash_p_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        gold_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        joy_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        dust_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        mileage_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        skillcard_dust_value = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(Int32);

        return offset;
    }

    /// <summary>
    /// The clone shares no state with this object, so a later Decoding on either one leaves the
    /// other unchanged.
    /// </summary>
    public WALLET_INFO ShallowCopy()
    {
        return (WALLET_INFO)this.MemberwiseClone();
    }
}
