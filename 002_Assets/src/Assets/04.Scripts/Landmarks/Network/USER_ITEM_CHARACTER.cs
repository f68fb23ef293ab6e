/*
 * Decodes a 16-byte character item: an int ID, an int grade value and a long enchant value.
 */
using System;

public class USER_ITEM_CHARACTER
{
    public int iteminfo_char_ID;
    public int grade;
    public long enchant_value;

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        iteminfo_char_ID = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        // The wire grade is cast to Define.CHARACTER_FAKE_GRADE_TYPE and passed through
        // Define.CharacterFakeGradeToGrade; grade stores that result, not the raw int.
        int fakegrade = BitConverter.ToInt32(buffer, offset);
        offset += sizeof(int);

        grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)fakegrade);

        enchant_value = BitConverter.ToInt64(buffer, offset);
        offset += sizeof(long);

        return offset;
    }

    public USER_ITEM_CHARACTER ShallowCopy()
    {
        return (USER_ITEM_CHARACTER)this.MemberwiseClone();
    }
}
