/// <summary>
/// Decodes nine consecutive 24-byte skill records, 216 bytes, putting a new object in every array
/// slot on each call.
/// </summary>
public class USER_EQUIP_ITEM_SKILL_LIST
{
    // SKILL_SLOT_MAX = 9
    public USER_ITEM_SKILL[] skillList = new USER_ITEM_SKILL[9];

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;

        for (int i = 0; i < 9; ++i)
        {
            skillList[i] = new USER_ITEM_SKILL();
            offset = skillList[i].Decoding(buffer, offset);
        }

        return offset;
    }
}
