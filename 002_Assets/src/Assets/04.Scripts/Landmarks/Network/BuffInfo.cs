/*
 * Reads one 24-byte buff record from a byte buffer in host byte order (int type, double value,
 * long player id, int turn count) and returns the offset just past it, so another record can be
 * read from there.
 */
using System;

public class USER_BUFF_INFO
{
    public int _buffType;
    public double _buffValue;
    public long _buffTriggerPlayerId;
    public int _remainTurnCount;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        _buffType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        _buffValue = BitConverter.ToDouble(buffer, offset);
        offset += sizeof(double);

        _buffTriggerPlayerId = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        _remainTurnCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        return offset;
    }
}
