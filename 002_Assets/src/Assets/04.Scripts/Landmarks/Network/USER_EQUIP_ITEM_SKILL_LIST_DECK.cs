/*
 * Decodes a 436-byte skill deck: an int index, then all 27 sequence longs for three rows of nine,
 * then all 27 skill ID longs in the same row order.
 */
using System;

public class USER_EQUIP_ITEM_SKILL_LIST_DECK
{
    public int index;
    public long[][] seq_list = new long[3][];
    public long[][] iteminfo_skill_ID_list = new long[3][];

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        index = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        // Row-major order: seq_list[1][0] sits at startOffset + 4 + 9 * 8, which is startOffset +
        // 76.
        for (int i = 0; i < 3; ++i)
        {
            seq_list[i] = new long[9];
            for (int j = 0; j < 9; ++j)
            {
                seq_list[i][j] = BitConverter.ToInt64(buffer, offset);
                offset += sizeof(long);
            }
        }

        for (int i = 0; i < 3; ++i)
        {
            iteminfo_skill_ID_list[i] = new long[9];
            for (int j = 0; j < 9; ++j)
            {
                iteminfo_skill_ID_list[i][j] = BitConverter.ToInt64(buffer, offset);
                offset += sizeof(long);
            }
        }

        return offset;
    }
}
