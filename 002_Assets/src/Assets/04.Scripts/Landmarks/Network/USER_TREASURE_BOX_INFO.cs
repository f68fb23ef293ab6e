/*
 * Converts a 12-byte box record, a long seq then an int item type, to and from bytes; Encoding and
 * Decoding share that order.
 */
using System;
using System.IO;

//스테이지 보상상자
public class USER_TREASURE_BOX_INFO
{
    public long seq;
    public int itemType;

    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(BitConverter.GetBytes(seq), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(itemType), 0, sizeof(int));

        return stream.ToArray();
    }
    /// <summary>
    /// Returns startOffset plus 12, which is where the next record in the buffer begins.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        itemType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }
}
