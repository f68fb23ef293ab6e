/*
 * Decodes a 693-byte user profile record in declaration order, keeping text as fixed-size raw byte
 * arrays. Three fields start at -1 and serverID starts at 0, but one complete Decoding overwrites
 * all of them.
 */
using System;

public class USER_INFO
{
    public int gameDBNo = -1;
    public long accountSeq = -1;
    /// <summary>
    /// The lengths 61 and 513 set how many bytes Decoding copies; nickName, snsPicURL and guildName
    /// hold raw bytes, not strings.
    /// </summary>
    public Byte[] nickName = new Byte[61];
    public Byte[] snsPicURL = new Byte[513];
    public int serverID = 0;

    public int IAPType;
    public long logintime;
    public bool boast_reject_flag;
    public bool picture_reject_flag;

    public int sex;
    public long exp;
    public int mcc;
    public int nationalFlag;

    public long guildSeq = -1;
    public Byte[] guildName = new Byte[61];

    /// <summary>
    /// Overwrites the three byte arrays in place and returns startOffset plus 693.
    /// </summary>
    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        
        gameDBNo = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        accountSeq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        Buffer.BlockCopy(buffer, offset, nickName, 0, nickName.Length);
        offset += nickName.Length;

        Buffer.BlockCopy(buffer, offset, snsPicURL, 0, snsPicURL.Length);
        offset += snsPicURL.Length;

        serverID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        IAPType = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        logintime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        // The two flags take one byte each with no padding: they sit at startOffset + 602 and +
        // 603, so sex starts at startOffset + 604.
        boast_reject_flag = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        picture_reject_flag = BitConverter.ToBoolean(buffer, offset);
        offset += sizeof(bool);

        sex = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        exp = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        mcc = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        nationalFlag = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        guildSeq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        Buffer.BlockCopy(buffer, offset, guildName, 0, guildName.Length);
        offset += guildName.Length;

        return offset;
    }
}
