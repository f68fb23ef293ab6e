/*
 * Converts a 13-byte stamp record, one bool byte then an int and a long, to and from bytes in the
 * same order both ways.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

public class USER_MONTH_STAMP_INFO
{
    public bool isNewbe = false;
    public int newbeStampCount = 0;
    public long newbeStampTime = 0;

    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        
        stream.Write(BitConverter.GetBytes(isNewbe), 0, sizeof(bool));
        stream.Write(BitConverter.GetBytes(newbeStampCount), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(newbeStampTime), 0, sizeof(long));

        return stream.ToArray();
    }
    /// <summary>
    /// Returns startOffset plus 13.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        
        // Any nonzero byte decodes as true; Encoding writes 1 or 0 for the flag.
        isNewbe = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        newbeStampCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        newbeStampTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
