/*
 * Decodes a 32-byte dice item (long seq, two ints, two longs) in declaration order and returns the
 * offset just past it.
 */
using System;

public class USER_ITEM_DICE
{
    public long seq;
    public int iteminfo_dice_ID;
    public int grade;
    public long enchant_value;

    public long limittime;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        seq = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        iteminfo_dice_ID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        grade = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        enchant_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        limittime = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }
    /// <summary>
    /// All fields are value types, so the MemberwiseClone copy is fully independent of this object.
    /// </summary>
    public USER_ITEM_DICE ShallowCopy()
    {
        return (USER_ITEM_DICE)this.MemberwiseClone();
    }
}
