/*
 * Converts two long charge limit times to and from 16 bytes, the free one first and the sns one
 * second; Encoding and Decoding keep that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

public class USER_CHARGE_INFO
{
    public long limitchargetime_free;    //무료 충전 제한 시간.
    public long limitchargetime_sns_joy; //joy 100개 충전 제한 시간

    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        
        stream.Write(BitConverter.GetBytes(limitchargetime_free), 0, sizeof(long));
        stream.Write(BitConverter.GetBytes(limitchargetime_sns_joy), 0, sizeof(long));

        return stream.ToArray();
    }
    /// <summary>
    /// Returns startOffset plus 16, so a caller can go on reading the next record from the returned
    /// position.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        
        limitchargetime_free = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        limitchargetime_sns_joy = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
