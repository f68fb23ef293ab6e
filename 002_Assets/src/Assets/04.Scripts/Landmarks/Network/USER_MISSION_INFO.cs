/*
 * Decodes a 62-byte mission record in which several fields are single bytes, and turns its
 * trailing 17-byte description into a string through Utility.ByteToString. A copy method is also
 * provided.
 */
using System;

public class USER_MISSION_INFO
{
    public int mission_seq;
    public long cval;
    public int state;
    public long expire_time;

    public byte complete_type;
    public long complete_arg1;//complete_type이 0일때 의미있는 변수

    public byte rewardItemType;
    public int rewardIteminfo_ID;
    public long rewardItemValue;

    public byte step;
    public byte total_step;

    public string desc;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        mission_seq = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        cval = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        // state is an int but takes only one byte here, so its value ranges from 0 to 255.
        state = buffer[offset];
        offset += sizeof(byte);

        expire_time = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        complete_type = buffer[offset];
        offset += sizeof(byte);

        complete_arg1 = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        rewardItemType = (buffer[offset]);
        offset += sizeof(byte);

        rewardIteminfo_ID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        rewardItemValue = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        step = buffer[offset];
        offset += sizeof(byte);

        total_step = buffer[offset];
        offset += sizeof(byte);

        // This local array shadows the field, which is why this.desc is used below; a new 17-byte
        // array is made on each call.
        Byte[] desc = new byte[17];
        Buffer.BlockCopy(buffer, offset, desc, 0, desc.Length);
        offset += desc.Length;

        this.desc = Utility.ByteToString(desc, -1);
        
        return offset;
    }
    /// <summary>
    /// desc is an immutable string and the other fields are value types, so the copy and the
    /// original share nothing that can change.
    /// </summary>
    public USER_MISSION_INFO ShallowCopy()
    {
        return (USER_MISSION_INFO)this.MemberwiseClone();
    }
}
