/*
 * Decodes a 93-byte guild event record: two longs, an int type, a long guild sequence, 61 raw name
 * bytes, then an int.
 */
using System;
using UnityEngine;

public class USER_GUILD_EVENT_INFO
{
    public long seq;
    public long createtime;
    public int type;

    // GUILD_EVENT_TYPE_JOIN_FORCE
    public long guildSeq; 
    public Byte[] guildName = new Byte[61];
    public int mcc;

    /// <summary>
    /// The guild fields are read whatever type holds, so every record has the same length;
    /// guildName keeps the raw bytes and is not turned into a string.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        createtime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        type = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        guildSeq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        Buffer.BlockCopy(buffer, offset, guildName, 0, guildName.Length);
        offset += guildName.Length;

        mcc = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }
}
