/*
 * Decodes a 53-byte mission completion record and returns the offset just past it.
 */
using System;

public class USER_MISSION_COMPLETE_ITEM_INFO
{
    public Byte[] mission_index = new Byte[33];
    public long seq;

    public long endtime;
    public int success_value;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        // The wire order differs from the declaration order: seq comes first, then the 33
        // mission_index bytes copied raw, then endtime and success_value.
        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        Buffer.BlockCopy(buffer, offset, mission_index, 0, mission_index.Length);
        offset += mission_index.Length;

        endtime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        success_value = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }
}
