/*
 * Packs and unpacks a fixed 100-byte device record. The byte order on the wire is not the
 * declaration order: mcc, platform, os, deviceName, ip, the two doubles, then langType. Encoding
 * writes and Decoding reads in that same sequence, so the two methods must change together.
 */
using System;
using System.IO;

public class DEVICE_ENVIRONMENT
{
    /// <summary>
    /// The array lengths, 4 and 64, set how many bytes Encoding writes and Decoding copies; an
    /// array of another length shifts every later field.
    /// </summary>
    public Byte[] mcc = new Byte[4];
    public Byte[] ip = new Byte[64];
    public int platform;
    public int os;
    public int deviceName;
    public double accumLatency;
    public double pingCount;

    public int langType;

    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(mcc, 0, mcc.Length);
        stream.Write(BitConverter.GetBytes(platform), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(os), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(deviceName), 0, sizeof(int));
        stream.Write(ip, 0, ip.Length);
        stream.Write(BitConverter.GetBytes(accumLatency), 0, sizeof(double));
        stream.Write(BitConverter.GetBytes(pingCount), 0, sizeof(double));
        stream.Write(BitConverter.GetBytes(langType), 0, sizeof(int));

        return stream.ToArray();
    }
    /// <summary>
    /// Copies into the existing mcc and ip arrays instead of allocating new ones, and returns
    /// startOffset plus 100.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        Buffer.BlockCopy(buffer, offset, mcc, 0, mcc.Length);
        offset += mcc.Length;

        platform = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        os = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        deviceName = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        Buffer.BlockCopy(buffer, offset, ip, 0, ip.Length);
        offset += ip.Length;

        accumLatency = BitConverter.ToDouble(buffer, offset);
        offset += sizeof(double);

        pingCount = BitConverter.ToDouble(buffer, offset);
        offset += sizeof(double);

        langType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }
}
