/*
 * Decodes a 12-byte record, an int open state then a long reset time, and returns the offset just
 * past it.
 */
using System;

public class USER_TODAY_TREASURE_BOX_INFO
{
    public int openState;
    public long resetTime;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        openState = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        resetTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
