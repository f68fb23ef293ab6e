/*
 * Reads one 24-byte equipped item record (int id, long price, long sequence, int sell type) and
 * returns the offset past it, so records can be read back to back from one buffer.
 */
using System;

public class EQUIP_INSTANCE_ITEM_INFO
{
    public int itemInfoID;
    public long item_price;
    public long userItemSeq;
    public int sell_ItemType;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        itemInfoID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        item_price = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        userItemSeq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        sell_ItemType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }
}
