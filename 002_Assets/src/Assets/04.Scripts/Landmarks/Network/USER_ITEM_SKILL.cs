/*
 * Converts one skill item to and from 24 bytes: long seq, int skill ID, int grade, long limit
 * time. Encoding and Decoding share this order, and USER_EQUIP_ITEM_SKILL_LIST reads nine of these
 * back to back.
 */
using System;
using System.IO;

public class USER_ITEM_SKILL
{
    public long seq;
    public int iteminfo_skill_ID;
    public int grade;

    public long limittime; // UnixTime // limitTime이 더 길면, iteminfo_skill_ID == 0 

    /// <summary>
    /// Returns a new 24-byte array in host byte order, in the same layout that Decoding expects.
    /// </summary>
    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(BitConverter.GetBytes(seq), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(iteminfo_skill_ID), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(grade), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(limittime), 0, sizeof(long));

        return stream.ToArray();
    }
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        iteminfo_skill_ID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        grade = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        limittime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
