/// <summary>
/// Decodes a full equipment set by chaining nested decoders, each starting at the offset the
/// previous one returned: character 16 bytes, dice 32, nine skills 216, three instance items 72,
/// then the channel ticket 32, for 368 bytes in all.
/// </summary>
public class USER_EQUIP_INFO
{
    public USER_ITEM_CHARACTER character;
    public USER_ITEM_DICE dice;
    public USER_EQUIP_ITEM_SKILL_LIST skillList;
    public EQUIP_INSTANCE_ITEM_INFO[] instance;
    public USER_ITEM_OTHER channelTicket;

    /// <summary>
    /// The instance array starts with three null slots that only Decoding fills, and its length
    /// must match the loop count of 3 there.
    /// </summary>
    public USER_EQUIP_INFO()
    {
        character = new USER_ITEM_CHARACTER();
        dice = new USER_ITEM_DICE();
        skillList = new USER_EQUIP_ITEM_SKILL_LIST();
        instance = new EQUIP_INSTANCE_ITEM_INFO[3];

        channelTicket = new USER_ITEM_OTHER();
    }

    public int Decoding(byte[] buffer, int startOffset)
    {
        int offset = startOffset;
        offset = character.Decoding(buffer, offset);
        offset = dice.Decoding(buffer, offset);
        offset = skillList.Decoding(buffer, offset);

        for (int i = 0; i < 3; ++i)
        {
            instance[i] = new EQUIP_INSTANCE_ITEM_INFO();
            offset = instance[i].Decoding(buffer, offset);
        }
        offset = channelTicket.Decoding(buffer, offset);

        return offset;
    }
}
