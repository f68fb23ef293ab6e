/*
 * Converts a 16-byte record, two ints then a long, to and from bytes. Encoding and Decoding use
 * the same order, so a round trip on one machine restores every field.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

public class USE_MISSION_COMPLETE_ITEM
{
    public int characterID;
    public int itemType;
    public long itemValue;
    
    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(BitConverter.GetBytes(characterID), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(itemType), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(itemValue), 0, sizeof(long));

        return stream.ToArray();
    }
    /// <summary>
    /// Throws if fewer than 16 bytes remain from startOffset.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        characterID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        itemType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        itemValue = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
