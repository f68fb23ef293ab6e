/*
 * Converts a room record to and from 32 bytes: six four-byte ints in declaration order, then the
 * eight-byte roomStartTime. Encoding and Decoding use the same order, so bytes made by Encoding
 * decode back to equal field values on the same machine.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

public class ROOM_INFO
{
    public int mapID;
    public int nowUserCount; // easy는 스폰 몇명 남았는지, normal은 현재 유저수    
    public int maxUserCount; // easy는 스폰 몇명있는지, normal은 max
    public int state; // adventureState : -1은 모험모드 대기 상태
    public int playType; // 28 channel, 게임시 버프         
    public int dayBuffIndex;
    public long roomStartTime;

    /// <summary>
    /// Builds a new 32-byte array on each call; BitConverter uses the host byte order, so whatever
    /// reads these bytes must use that order too.
    /// </summary>
    public byte[] Encoding()
    {
        MemoryStream stream = new MemoryStream();
        stream.Write(BitConverter.GetBytes(mapID), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(nowUserCount), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(maxUserCount), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(state), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(playType), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(dayBuffIndex), 0, sizeof(int));
        stream.Write(BitConverter.GetBytes(roomStartTime), 0, sizeof(long));

        return stream.ToArray();
    }
    /// <summary>
    /// Throws if fewer than 32 bytes remain after startOffset; fields read before the failure keep
    /// their new values.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        mapID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        nowUserCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        maxUserCount = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        state = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        playType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        dayBuffIndex = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        roomStartTime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
}
