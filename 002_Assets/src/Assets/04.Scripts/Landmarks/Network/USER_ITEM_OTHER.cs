/*
 * Decodes a 32-byte general item record in declaration order: long seq, int type, int info ID,
 * long value and long limit time. It returns startOffset plus 32, so another record can follow it
 * in the same buffer.
 */
using System;

public class USER_ITEM_OTHER
{
    public long seq;
    public int itemtype;
    public int iteminfo_ID;
    public long value;

    public long limittime;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        itemtype = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        iteminfo_ID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        limittime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
