/*
 * Decodes three consecutive long tutorial states, 24 bytes in declaration order, and returns
 * startOffset plus 24 so reading can continue.
 */
using System;

public class USER_TUTORIAL_INFO
{
    public long type1_state;
    public long type2_state;
    public long type3_state;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        type1_state = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        type2_state = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        type3_state = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
