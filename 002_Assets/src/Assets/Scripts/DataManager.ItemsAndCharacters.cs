/*
 * Reads the game's CSV data tables through Aether.Csv.Table and turns each row into an in-memory
 * record on DataManager. Most loaders follow one pattern: clear their collection, walk the records
 * in file order, fill one struct per row, and store it keyed by an item ID or append it to a list.
 * LoadItemCharacter does more than one table: for each character that the game-tool manager has
 * not disabled, it reads three further tables named after that character's ID through
 * LoadCharacterAbility, LoadCharacterEmotionInfo and LoadCharacterSkillInfo. The global settings
 * loaders write every row into one shared object, so only the last row's values remain.
 * GetUserLevelInfo and GetUserMaxLevel answer from whatever LoadUserLevelInfo last stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class DataManager : MonoBehaviour
{

    /// <summary>
    /// Builds _priceTierMap from the price tier table, keyed by the Tier column, which is also
    /// stored as money. The regional prices are kept as the strings read from the file and are not
    /// parsed into numbers.
    /// </summary>
    private void LoadPriceTier()
    {
        // Clearing first lets this loader run again without leaving tiers behind from an earlier
        // load.
        _priceTierMap.Clear();

        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__PriceTier");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            PRICE_TIER pt = new PRICE_TIER();
            pt.money = record.GetField("Tier").Get<int>();
            pt.priceDollar = record.GetField("PriceDollar").Get<string>();
            pt.priceWon = record.GetField("PriceWon").Get<string>();
            pt.priceYen = record.GetField("PriceYen").Get<string>();
            // The New Taiwan dollar price comes from a column named just "NTD", with no "Price"
            // prefix like the other columns.
            pt.priceNTD = record.GetField("NTD").Get<string>();
            pt.priceYuan = record.GetField("PriceYuan").Get<string>();

            // There is no ContainsKey guard here, so each Tier value is expected to appear once in
            // the table.
            _priceTierMap.Add(pt.money, pt);
        }
    }

    /// <summary>
    /// Keys each row by its position rather than by any column. The first row becomes key 0, the
    /// next key 1, and so on, and each value is scaled by 100.
    /// </summary>
    private void LoadValuePerAbility()
    {
        _valuePerAbilityMap.Clear();

        Aether.Csv.Table table = new Aether.Csv.Table("Data/character__Value_Per_Ability");
        // index is local and the map was just cleared, so keys follow row order exactly, starting
        // from 0.
        int index = 0;
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            // The file value is multiplied by 100 before it is stored. For example, 0.05 in the
            // table becomes 5.0 in the map.
            double value = record.GetField("value").Get<double>() * 100;

            if (!_valuePerAbilityMap.ContainsKey(index))
            {
                // index++ is inside the guarded branch, so the position advances only when a row
                // is actually stored.
                _valuePerAbilityMap.Add(index++, value);
            }
        }
    }

    /// <summary>
    /// Loads every character row and its three per-character tables, and fills four maps: character
    /// items, grade abilities, emotions and skills. A character skipped as disabled gets no entry
    /// in any of the four.
    /// </summary>
    private void LoadItemCharacter()
    {
        // All four maps are cleared together because this method is the only place shown that
        // refills them. They stay consistent by sharing the same set of itemInfoIDs.
        _itemCharacterMap.Clear();
        _characterAbilityMap.Clear();
        _characterEmotionMap.Clear();
        _characterSkillMap.Clear();


        Aether.Csv.Table table = new Aether.Csv.Table("Data/character__Item_Character");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_CHARACTER item_Character = new ITEM_CHARACTER();


            int itemInfoID = record.GetField("ItemInfoID").Get<int>();

            // This asks the game-tool manager, reached through instance, whether this ID is
            // disabled for the GIT_GACHA_BEGIN type. It relies on that manager being ready before
            // this loader runs.
            bool disable = instance._gameToolManager.IsDisableItem(GAMETOOL_ITEM_TYPE.GIT_GACHA_BEGIN, itemInfoID);

            // A disabled character is dropped before any field is read or any per-character file
            // is opened. None of the maps will contain its ID.
            if (disable)
                continue;

            item_Character.itemInfoID = itemInfoID;
            item_Character.itemInfoID_SetDice = record.GetField("ItemInfoID_SetDice").Get<int>();
            item_Character.equip_flag = record.GetField("equip_flag").Get<int>();
            item_Character.enchant_flag = record.GetField("enchant_flag").Get<int>();
            item_Character.nameIndex = record.GetField("Name_stringindex").Get<string>();
            item_Character.explainIndex = record.GetField("Explain_stringindex").Get<string>();
            item_Character.lobby3DPrefabPath = record.GetField("Lobby_3DPrefabPath").Get<string>();
            item_Character.ingame3DPrefabPath = record.GetField("Ingame_3DPrefabPath").Get<string>();
            item_Character.largeportraitName = record.GetField("Large_PortraitName").Get<string>();
            item_Character.prefabName = record.GetField("PrefabPath").Get<string>();
            item_Character.portraitName = record.GetField("PortraitName").Get<string>();
            item_Character.smallportraitName = record.GetField("SmallPortraitName").Get<string>();
            item_Character.character_Rotate = record.GetField("Character_Rotate").Get<double>();
            item_Character.scale_Shadow = record.GetField("Scale_Shadow").Get<double>();
            item_Character.scale_Lobby = record.GetField("Scale_Lobby").Get<double>();
            item_Character.scale_CharacterInfo = record.GetField("Scale_CharacterInfo").Get<double>();
            item_Character.scale_Collection = record.GetField("Scale_Collection").Get<double>();
            item_Character.scale_Entry = record.GetField("Scale_Entry").Get<double>();
            item_Character.scale_InGame = record.GetField("Scale_InGame").Get<double>();
            item_Character.scale_UserCharacter = record.GetField("Scale_UserCharacter").Get<double>();
            // The struct field is spelled scale_GuiildWaiting, while the column it reads is
            // Scale_GuildWaiting.
            item_Character.scale_GuiildWaiting = record.GetField("Scale_GuildWaiting").Get<double>();
            item_Character.scale_GachaResult = record.GetField("Scale_GachaResult").Get<double>();
            item_Character.setAbilityType = record.GetField("Set_AbilityType").Get<int>();
            item_Character.setAbilityValue = record.GetField("Set_AbilityValue").Get<int>();
            item_Character.touchSoundName = record.GetField("TouchSound").Get<string>();
            // The struct field is named diceSetExplainInex and reads the DiceSetExplainIndex
            // column.
            item_Character.diceSetExplainInex = record.GetField("DiceSetExplainIndex").Get<string>();
            item_Character.buildingName = record.GetField("BuildingName").Get<string>();
            item_Character.codeName = record.GetField("CodeName").Get<string>();
            item_Character.mailIconPath = record.GetField("Mail_Icon").Get<string>();


            // The eight slots are filled up front so that LoadCharacterAbility can write to
            // abilityInfo[grade] for any grade from 0 to 7 without a null slot.
            CHARACTER_GRADE_ABILITY charGradeAbility  = new CHARACTER_GRADE_ABILITY();
            for (int i = 0; i < 8; i++)
            {
                charGradeAbility.abilityInfo[i] = new CHARACTER_ABILITY_INFO();
            }

            CHARACTER_SKILL_INFO charSkillInfo = new CHARACTER_SKILL_INFO();
            // Eight SKILL_INFO slots are made for the same reason, one per grade index that
            // LoadCharacterSkillInfo may write.
            for (int i = 0; i < 8; i++)
            {
                charSkillInfo.skillInfos[i] = new SKILL_INFO();
            }


            // Per-character file names embed the ID. For example, itemInfoID 1001 reads
            // "Data/character_1001__Grade", "Data/character_1001__Emotion" and
            // "Data/character_1001__CharSkill".
            LoadCharacterAbility(string.Format("Data/character_{0}__Grade", item_Character.itemInfoID),charGradeAbility.abilityInfo);
            // Unlike ability and skill data, which are filled into the local objects above, the
            // emotion loader builds its own object and adds it to _characterEmotionMap itself,
            // keyed by the ID passed in.
            LoadCharacterEmotionInfo(item_Character.itemInfoID, string.Format("Data/character_{0}__Emotion", item_Character.itemInfoID));
            LoadCharacterSkillInfo(string.Format("Data/character_{0}__CharSkill", item_Character.itemInfoID),charSkillInfo.skillInfos);

            // The guards mean the first row for a duplicated itemInfoID wins in all three maps.
            // The per-character files are still read again for the later duplicate.
            if (!_characterAbilityMap.ContainsKey(item_Character.itemInfoID))
            {
                _characterAbilityMap.Add(item_Character.itemInfoID, charGradeAbility);
            }

            if (!_characterSkillMap.ContainsKey(item_Character.itemInfoID))
            {
                _characterSkillMap.Add(item_Character.itemInfoID, charSkillInfo);
            }

            if (!_itemCharacterMap.ContainsKey(item_Character.itemInfoID))
            {
                _itemCharacterMap.Add(item_Character.itemInfoID, item_Character);
            }
        }
    }

    /// <summary>
    /// Builds _itemCharacterTicketMap keyed by iteminfo_ID. It holds the grade and the two
    /// probability columns as integers, with their meaning left to the callers.
    /// </summary>
    private void LoadItemCharacterTicket()
    {
        _itemCharacterTicketMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_Character_Ticket");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_CHARACTER_TICKET item_Character_ticket = new ITEM_CHARACTER_TICKET();
            item_Character_ticket.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
            item_Character_ticket.grade = record.GetField("grade").Get<int>();
            item_Character_ticket.probability_Grade = record.GetField("probability_grade").Get<int>();
            item_Character_ticket.probability_char = record.GetField("probability_char").Get<int>();
            item_Character_ticket.useType = record.GetField("useType").Get<int>();
            item_Character_ticket.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            item_Character_ticket.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();
            item_Character_ticket.nameStringIndex = record.GetField("NameStringIndex").Get<string>();
            

            // Unguarded Add, so each iteminfo_ID must be unique in this table.
            _itemCharacterTicketMap.Add(item_Character_ticket.itemInfoID, item_Character_ticket);
        }
    }

    /// <summary>
    /// Builds _itemInstanceMap keyed by iteminfo_ID. The sell value is read as a long, while type
    /// and sell type are plain ints.
    /// </summary>
    private void LoadItemInstance()
    {
        _itemInstanceMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_Instance");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_INSTANCE item_Instance = new ITEM_INSTANCE();
            item_Instance.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
            item_Instance.type = record.GetField("instance_type").Get<int>();
            item_Instance.sellType = record.GetField("sell_ItemType").Get<int>();
            item_Instance.sellValue = record.GetField("sell_Value").Get<long>();
            item_Instance.nameIndex = record.GetField("NameIndex").Get<string>();
            item_Instance.descIndex = record.GetField("DescStringIndex").Get<string>();
            item_Instance.displayResource = record.GetField("DisplayResource").Get<string>();
            item_Instance.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            item_Instance.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();
            item_Instance.nameStringIndex = record.GetField("NameStringIndex").Get<string>();

            _itemInstanceMap.Add(item_Instance.itemInfoID, item_Instance);
        }
    }

    /// <summary>
    /// Builds _itemskillcardMixMap keyed by iteminfo_ID, with grade, the special flag and the mail
    /// display fields.
    /// </summary>
    private void LoadItemSkillCardMix()
    {
        _itemskillcardMixMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_Skill_Card_Mix");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_SKILLCARD_MIX item_skillcard_Mix = new ITEM_SKILLCARD_MIX();
            item_skillcard_Mix.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
            item_skillcard_Mix.grade = record.GetField("Grade").Get<int>();
            item_skillcard_Mix.special = record.GetField("special").Get<int>();
            item_skillcard_Mix.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            item_skillcard_Mix.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();

            _itemskillcardMixMap.Add(item_skillcard_Mix.itemInfoID, item_skillcard_Mix);
        }
    }

    /// <summary>
    /// Builds _itemDayPassMap keyed by iteminfo_ID. Each pass has a day count and one reward whose
    /// mail name and message come from the NickName and Message string index columns.
    /// </summary>
    private void LoadItemDayPass()
    {
        _itemDayPassMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_DayPass");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_DAYPASS item_dayPass = new ITEM_DAYPASS();
            item_dayPass.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
            item_dayPass.day = record.GetField("Day").Get<int>();
            item_dayPass.rewardItemInfo.reward_ItemType = record.GetField("reward_itemType").Get<int>();
            item_dayPass.rewardItemInfo.reward_iteminfoID = record.GetField("reward_iteminfo").Get<int>();
            item_dayPass.rewardItemInfo.reward_iteminfo_value = record.GetField("reward_iteminfo_value").Get<long>();
            item_dayPass.rewardItemInfo.nameIndex = record.GetField("mail_NickNameStringIndex").Get<string>();
            item_dayPass.rewardItemInfo.messageIndex = record.GetField("mail_MessageStringIndex").Get<string>();

            _itemDayPassMap.Add(item_dayPass.itemInfoID, item_dayPass);
        }
    }

    /// <summary>
    /// Builds _itemPackageMap keyed by iteminfo_ID. Each package has exactly six reward slots.
    /// </summary>
    private void LoadItemPackage()
    {
        _itemPackageMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_Package");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_PACKAGE item_package = new ITEM_PACKAGE();
            item_package.itemInfoID = record.GetField("iteminfo_ID").Get<int>();

            // Slot i reads columns with the suffix i + 1. For example, slot 0 reads
            // reward_itemType1 through mail_MessageStringIndex1, and slot 5 reads the columns
            // ending in 6.
            for (int i = 0; i < 6; ++i)
            {
                item_package.rewardItemInfo[i].reward_ItemType = record.GetField("reward_itemType" + (i + 1)).Get<int>();
                item_package.rewardItemInfo[i].reward_iteminfoID = record.GetField("reward_iteminfo" + (i + 1)).Get<int>();
                item_package.rewardItemInfo[i].reward_iteminfo_value = record.GetField("reward_iteminfo_value" + (i + 1)).Get<long>();
                item_package.rewardItemInfo[i].nameIndex = record.GetField("mail_NickNameStringIndex" + (i + 1)).Get<string>();
                item_package.rewardItemInfo[i].messageIndex = record.GetField("mail_MessageStringIndex" + (i + 1)).Get<string>();
            }

            _itemPackageMap.Add(item_package.itemInfoID, item_package);
        }
    }

    /// <summary>
    /// Builds _itemChangeNickNameMap keyed by iteminfo_ID. Only the mail display resource and the
    /// mail name index are kept.
    /// </summary>
    private void LoadItemChangeNickName()
    {
        _itemChangeNickNameMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_ChangeNickName");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_CHANGE_NICKNAME item_changeNickname = new ITEM_CHANGE_NICKNAME();
            item_changeNickname.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
            item_changeNickname.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            item_changeNickname.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();

            _itemChangeNickNameMap.Add(item_changeNickname.itemInfoID, item_changeNickname);
        }
    }

    /// <summary>
    /// Builds _itemChannelTicketMap keyed by iteminfo_ID. The joyvalue column is read as a long,
    /// along with the display and string index columns.
    /// </summary>
    private void LoadItemChannelTicket()
    {
        _itemChannelTicketMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__Item_Channel_Ticket");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_CHANNEL_TICKET item_channelTicket = new ITEM_CHANNEL_TICKET();
            item_channelTicket.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
            item_channelTicket.joyValue = record.GetField("joyvalue").Get<long>();
            item_channelTicket.nameIndex = record.GetField("NameIndex").Get<string>();
            item_channelTicket.descIndex = record.GetField("DescStringIndex").Get<string>();
            item_channelTicket.displayResource = record.GetField("DisplayResource").Get<string>();
            item_channelTicket.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            item_channelTicket.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();
            item_channelTicket.nameStringIndex = record.GetField("NameStringIndex").Get<string>();

            _itemChannelTicketMap.Add(item_channelTicket.itemInfoID, item_channelTicket);
        }
    }

    /// <summary>
    /// Builds _itemRandomBoxtMap keyed by iteminfo_ID. Each box carries three probability table
    /// indices plus its display strings.
    /// </summary>
    private void LoadItemRandomBox()
    {
        _itemRandomBoxtMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/randombox__Item_Random_Box");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {

            ITEM_RANDOM_BOX item_random_box = new ITEM_RANDOM_BOX();
            item_random_box.itemInfoID = record.GetField("iteminfo_ID").Get<int>();
           
            // prob_index[0..2] comes from columns prob_index_1 to prob_index_3, in that order.
            for(int i = 0 ; i < 3 ; ++i)
                item_random_box .prob_index[i]= record.GetField("prob_index_"+(i + 1)).Get<int>();

            item_random_box.nameIndex = record.GetField("Name_stringindex").Get<string>();
            item_random_box.descIndex = record.GetField("descIndex").Get<string>();
            item_random_box.displayResource = record.GetField("DisplayResource").Get<string>();
            item_random_box.mail_DisplayResource = record.GetField("mail_DisplayResource").Get<string>();
            item_random_box.mail_NameStringIndex = record.GetField("mail_NameStringIndex").Get<string>();
            item_random_box.nameStringIndex = record.GetField("NameStringIndex").Get<string>();

            _itemRandomBoxtMap.Add(item_random_box.itemInfoID, item_random_box);
        }
    }

    /// <summary>
    /// Builds _itemTreasureBoxtMap keyed by iteminfo_ID, with the box type, a single probability
    /// index and a VIP grade.
    /// </summary>
    private void LoadItemTreasureBox()
    {
        _itemTreasureBoxtMap.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/treasurebox__Item_Treasure_Box");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            ITEM_TREASURE_BOX item_treasure_box = new ITEM_TREASURE_BOX();
            item_treasure_box.itemInfo_ID = record.GetField("iteminfo_ID").Get<int>();
            // The integer is cast straight to TREASURE_BOX_TYPE. A C# enum cast does not check the
            // value, so any number in box_type is accepted.
            item_treasure_box.buy_Type = (Define.TREASURE_BOX_TYPE)record.GetField("box_type").Get<int>();
            item_treasure_box.prob_Index = record.GetField("prob_index").Get<int>();
            item_treasure_box.vip_Grade = record.GetField("vip_grade").Get<int>();

            _itemTreasureBoxtMap.Add(item_treasure_box.itemInfo_ID, item_treasure_box);
        }
    }

    /// <summary>
    /// Fills four lists from two tables: mix points for the N and S groups, then probability rows
    /// for the N_Prob and S_Prob groups. Each list keeps the row order of its file.
    /// </summary>
    private void LoadSKillMixPoint()
    {
        _skillCardMix_N_Point.Clear();
        _skillCardMix_S_Point.Clear();

        Aether.Csv.Table table = new Aether.Csv.Table("Data/skillcard__SkillCard_Mix");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            string group = record.GetField("group").Get<string>();
            int mix_point = record.GetField("MixPoint").Get<int>();

            // string.Equals here is an exact, case-sensitive comparison. A row whose group matches
            // neither name is read but not stored.
            if (group.Equals("SkillCard_Mix_N"))
            {
                _skillCardMix_N_Point.Add(mix_point);
            }

            else if (group.Equals("SkillCard_Mix_S"))
            {
                _skillCardMix_S_Point.Add(mix_point);
            }
        }

        // The probability lists are cleared only after the point table has been fully read. The
        // two tables are independent, so this order does not change the result.
        _skillCardMix_N_ProbInfoList.Clear();
        _skillCardMix_S_ProbInfoList.Clear();

        Aether.Csv.Table table2 = new Aether.Csv.Table("Data/skillcard__SkillCard_Mix_Prob");
        foreach (Aether.Csv.Record record in table2.GetRecords())
        {
            string group = record.GetField("group").Get<string>();
            // info is built before the group is checked, so rows in unknown groups are parsed and
            // then discarded.
            SKILLCARD_MIX_PRO_INFO info = new SKILLCARD_MIX_PRO_INFO();
                info.sumMixPoint = record.GetField("SumMixPoint").Get<int>();
                info.skill_grade_ProbID = record.GetField("Skill_Grade_Prob_ID").Get<int>();
                info.toolTipStringIndex = record.GetField("TooltipStringIndex").Get<string>();

            if (group.Equals("SkillCard_Mix_N_Prob"))
            {
                _skillCardMix_N_ProbInfoList.Add(info);
            }

            else if (group.Equals("SkillCard_Mix_S_Prob"))
            {
                _skillCardMix_S_ProbInfoList.Add(info);
            }
        }
    }

    /// <summary>
    /// Fills the caller's eight-slot abilityInfo array from one character's grade table. The group
    /// column gives the grade slot, and consecutive rows of the same grade fill ability[0],
    /// ability[1], and so on.
    /// </summary>
    private void LoadCharacterAbility(string fileName, CHARACTER_ABILITY_INFO[] abilityInfo)
    {
        Aether.Csv.Table table = new Aether.Csv.Table(fileName);
        // prevGrade starts at -1 so that the first row always counts as a new grade and resets the
        // counter.
        int prevGrade = -1;
        int grideAbilityCount = 0;
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            // The group column holds a fake grade, which Define.CharacterFakeGradeToGrade converts
            // to the real grade. That real grade is used directly as an index into abilityInfo, so
            // it must land in 0 to 7.
            int grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("group").Get<int>());

            // The counter resets whenever the grade changes from the previous row, so rows of one
            // grade must be contiguous. For example, groups A, A, B give A slots 0 and 1 and B
            // slot 0. If A appeared again after B, its counter would start at 0 again and
            // overwrite A's slot 0.
            if (prevGrade != grade)
            {
                grideAbilityCount = 0;
            }
            prevGrade = grade;

            abilityInfo[grade].ability[grideAbilityCount] = new CHARACTER_ABILITY();
            abilityInfo[grade].ability[grideAbilityCount].abilityType = record.GetField("Type").Get<int>();
            // Reads forty level columns, Level_1 to Level_40, into abilityValue[0] to
            // abilityValue[39], one value per level for this ability type.
            for (int i = 0; i < 40; ++i)
            {
                abilityInfo[grade].ability[grideAbilityCount].abilityValue[i] = record.GetField("Level_" + (i + 1)).Get<int>();
            }
            grideAbilityCount++;
        }
    }

    /// <summary>
    /// Builds one CHARACTER_EMOTION_INFO for the character file and adds it to _characterEmotionMap
    /// under index, unless that key is already present.
    /// </summary>
    private void LoadCharacterEmotionInfo(int index, string fileName)
    {
        Aether.Csv.Table table = new Aether.Csv.Table(fileName);
        CHARACTER_EMOTION_INFO emotionInfo = new CHARACTER_EMOTION_INFO();
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            EMOTION_INFO info = new EMOTION_INFO();
            info.emotionType = record.GetField("Emotion_Type").Get<int>();
            info.soundName = record.GetField("Sound_Name").Get<string>();
            info.stringID = record.GetField("String_ID").Get<string>();

            // emotionType is used directly as the array slot, so two rows of the same type leave
            // only the later one. The type values must fit within emotionInfos.
            emotionInfo.emotionInfos[info.emotionType] = info;
        }

        // The entry is added even when the table has no rows, in which case it is just the freshly
        // constructed emotionInfo.
        if (!_characterEmotionMap.ContainsKey(index))
        {
            _characterEmotionMap.Add(index, emotionInfo);
        }
    }

    /// <summary>
    /// Writes one skill per grade into the caller's skillInfos array. The grade comes from
    /// grade_index through the same fake-to-real grade conversion used for abilities.
    /// </summary>
    private void LoadCharacterSkillInfo(string fileName, SKILL_INFO[] skillInfos)
    {
        Aether.Csv.Table table = new Aether.Csv.Table(fileName);
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            int grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("grade_index").Get<int>());

            // Unlike abilities, there is no per-grade counter here. A second row with the same
            // grade overwrites the first.
            skillInfos[grade].type = record.GetField("CharSkillType").Get<int>();

            // Four values come from CharSkillValue1 to CharSkillValue4 and go into value[0] to
            // value[3].
            for (int i = 0; i < 4; ++i)
            {
                skillInfos[grade].value[i] = record.GetField("CharSkillValue" + (i + 1)).Get<int>();
            }
            skillInfos[grade].usableCount = record.GetField("CharSkillUsableCount").Get<int>();

            skillInfos[grade].name = record.GetField("CharSkillName").Get<string>();
            skillInfos[grade].desc = record.GetField("CharSkillDesc").Get<string>();
            skillInfos[grade].levelName = record.GetField("CharSkillLevelName").Get<string>();
        }
    }

    /// <summary>
    /// Groups price rows by real grade into _charGradePriceMap, one list per grade from 0 to 7.
    /// Each list keeps the order of rows in the file.
    /// </summary>
    private void LoadCharacterGradePrice()
    {
        _charGradePriceMap.Clear();
        // All eight lists exist before any row is read, so a grade with no rows still has an empty
        // list. A grade outside 0 to 7 has no list to add to.
        for (int i = 0; i < 8; ++i)
        {
            List<CHARACTER_GRADE_PRICE> charGradePriceList = new List<CHARACTER_GRADE_PRICE>();
            _charGradePriceMap.Add(i, charGradePriceList);
        }

        Aether.Csv.Table table = new Aether.Csv.Table(string.Format("Data/character__Char_Grade_Price"));
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            CHARACTER_GRADE_PRICE charGradePrice = new CHARACTER_GRADE_PRICE();
            charGradePrice.enchant_itemType = record.GetField("enchant_asset_type").Get<int>();
            charGradePrice.enchant_priceValue = record.GetField("enchant_price").Get<long>();
            charGradePrice.resell_itemType = record.GetField("sell_asset_type").Get<int>();
            charGradePrice.resell_priceValue = record.GetField("sell_price").Get<long>();

            // The group column is converted from fake grade to real grade, as in the per-character
            // loaders, before it is used as the map key.
            int grade = (int)Define.CharacterFakeGradeToGrade((Define.CHARACTER_FAKE_GRADE_TYPE)record.GetField("group").Get<int>());
            

            _charGradePriceMap[grade].Add(charGradePrice);
        }
    }

    /// <summary>
    /// Appends one enchant level limit per row to _charEnchantInfoList. A row's position in the
    /// list is its only identifier.
    /// </summary>
    private void LoadCharacterEnchantInfo()
    {
        _charEnchantInfoList.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/character__Character_EnchantInfo");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            CHARACTER_ENCHANT_INFO enchantInfo = new CHARACTER_ENCHANT_INFO();
            enchantInfo.limitLevel = record.GetField("enchant_level_limit").Get<int>();

            _charEnchantInfoList.Add(enchantInfo);
        }
    }

    /// <summary>
    /// Despite its name, this method fills _charMixInfo from the Character_MixInfo table. It keeps
    /// the active flag, the probability index and the price per row, in row order.
    /// </summary>
    private void LoadCharacterGradeInfo()
    {
        _charMixInfo.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/character__Character_MixInfo");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            CHARACTER_MIX_INFO charMixInfo = new CHARACTER_MIX_INFO();
            charMixInfo.active = record.GetField("active").Get<int>();
            charMixInfo.char_probID = record.GetField("prob_char_index").Get<int>();
            charMixInfo.price_itemType = record.GetField("asset_type").Get<int>();
            charMixInfo.price_itemValue = record.GetField("price").Get<long>();
            

            _charMixInfo.Add(charMixInfo);
        }
    }


    /// <summary>
    /// Levels are 1-based, while the list is 0-based. With 50 rows loaded, level 1 returns element
    /// 0, level 50 returns element 49, and level 0 or 51 returns null.
    /// </summary>
    public USER_LEVEL_INFO GetUserLevelInfo(int level)
    {
        if (level < 1 || _userLevelInfoList.Count < level)
        {
            return null;
        }
        return _userLevelInfoList[level - 1];
    }
    /// <summary>
    /// The maximum level is simply the number of rows loaded, so each row of the UserLevel table
    /// stands for one level, in order.
    /// </summary>
    public int GetUserMaxLevel()
    {
        return _userLevelInfoList.Count;
    }

    /// <summary>
    /// Appends one USER_LEVEL_INFO per row. The row order defines the level numbering that
    /// GetUserLevelInfo uses.
    /// </summary>
    private void LoadUserLevelInfo()
    {
        _userLevelInfoList.Clear();

        Aether.Csv.Table table = new Aether.Csv.Table("Data/globaldata__UserLevel");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            USER_LEVEL_INFO userLvInfo = new USER_LEVEL_INFO();
            userLvInfo.limitExp = record.GetField("Exp").Get<long>();

            // Two reward slots per level. Slot i reads the columns with suffix i + 1, for example
            // reward_ItemType1 and reward_ItemType2.
            for (int i = 0; i < 2; i++)
            {
                userLvInfo.rewardInfo[i].reward_ItemType = record.GetField("reward_ItemType" + (i + 1)).Get<int>();
                userLvInfo.rewardInfo[i].reward_iteminfoID = record.GetField("reward_itemID" + (i + 1)).Get<int>();
                userLvInfo.rewardInfo[i].reward_iteminfo_value = record.GetField("reward_value" + (i + 1)).Get<long>();
                userLvInfo.rewardInfo[i].nameIndex = record.GetField("NameStringIndex" + (i + 1)).Get<string>();
                userLvInfo.rewardInfo[i].messageIndex = record.GetField("MessageStringIndex" + (i + 1)).Get<string>();
            }

            _userLevelInfoList.Add(userLvInfo);
        }
    }

    /// <summary>
    /// Builds _buyTicketInfoMap keyed by the itemType column rather than an item ID, with a
    /// purchase time limit and three continuation product IDs.
    /// </summary>
    private void LoadBuyTicketInfo()
    {
        _buyTicketInfoMap.Clear();

        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__buy_ticket_info");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            BUY_TICKET_INFO btInfo = new BUY_TICKET_INFO();
            btInfo.itemType = record.GetField("itemType").Get<int>();
            btInfo.buy_limit_time = record.GetField("buy_ticket_limittime").Get<long>();

            // productID_continue[0..2] is filled from continue_productID_1 to
            // continue_productID_3.
            for (int i = 0; i < 3; ++i)
            {
                btInfo.productID_continue[i] = record.GetField("continue_productID_" + (i + 1)).Get<int>();
            }

            _buyTicketInfoMap.Add(btInfo.itemType, btInfo);
        }
    }


    /// <summary>
    /// Writes into the single _continuousLoseReward object without clearing it. Every row
    /// overwrites the same fields, so the last row wins, and an empty table leaves the previous
    /// values in place.
    /// </summary>
    private void LoadContinuousLoseReward()
    {
        Aether.Csv.Table table = new Aether.Csv.Table("Data/globaldata__continuouslose");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            _continuousLoseReward.rewardLoseCount = record.GetField("lose_count").Get<int>();

            // Three reward slots, read from the columns suffixed 1 to 3.
            for (int i = 0; i < 3; i++)
            {
                _continuousLoseReward.rewardInfo[i].reward_ItemType = record.GetField("reward_ItemType" + (i + 1)).Get<int>();
                _continuousLoseReward.rewardInfo[i].reward_iteminfoID = record.GetField("reward_itemID" + (i + 1)).Get<int>();
                _continuousLoseReward.rewardInfo[i].reward_iteminfo_value = record.GetField("reward_value" + (i + 1)).Get<long>();
                _continuousLoseReward.rewardInfo[i].nameIndex = record.GetField("NameStringIndex" + (i + 1)).Get<string>();
                _continuousLoseReward.rewardInfo[i].messageIndex = record.GetField("MessageStringIndex" + (i + 1)).Get<string>();
            }
        }
    }

    /// <summary>
    /// Same single-object pattern as the lose reward: each row overwrites _freeChargeInfo, so the
    /// last row's values are kept. The ad-watch amount is stored apart from the normal charge
    /// value.
    /// </summary>
    private void LoadFreeChargeInfo()
    {
        Aether.Csv.Table table = new Aether.Csv.Table("Data/globaldata__freecharge");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            // The column is spelled limit_change_time, but the field it fills is limitChargeTime.
            _freeChargeInfo.limitChargeTime = record.GetField("limit_change_time").Get<long>();
            _freeChargeInfo.limitItemType = record.GetField("limit_itemtype").Get<int>();
            _freeChargeInfo.limitItemValue = record.GetField("limit_itemvalue").Get<long>();
            _freeChargeInfo.chargeItemType = record.GetField("charge_itemtype").Get<int>();
            _freeChargeInfo.chargeItemValue = record.GetField("charge_itemvalue").Get<long>();
            _freeChargeInfo.chargeItemvalueWhenWatchAd = record.GetField("charge_itemvalue_when_watch_ad").Get<long>();
        }
    }

    /// <summary>
    /// Each row overwrites _dailyRewardInfo, so only the last row counts. Besides the item reward,
    /// it stores a VIP experience amount from reward_vipexp.
    /// </summary>
    private void LoadDailyRewardInfo()
    {
        Aether.Csv.Table table = new Aether.Csv.Table("Data/globaldata__dailyreward");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            _dailyRewardInfo.limitChargeTime = record.GetField("limit_change_time").Get<long>();
            _dailyRewardInfo.rewardItemInfo.reward_ItemType = record.GetField("reward_itemtype").Get<int>();
            _dailyRewardInfo.rewardItemInfo.reward_iteminfoID = record.GetField("reward_itemInfoID").Get<int>();
            _dailyRewardInfo.rewardItemInfo.reward_iteminfo_value = record.GetField("reward_itemvalue").Get<long>();
            _dailyRewardInfo.rewardItemInfo.nameIndex = record.GetField("NameStringIndex").Get<string>();
            _dailyRewardInfo.rewardItemInfo.messageIndex = record.GetField("MessageStringIndex").Get<string>();
            _dailyRewardInfo.vipexp = record.GetField("reward_vipexp").Get<long>();
        }
    }


    /// <summary>
    /// Each row overwrites _beginnerChargeInfo. The reward1 columns fill the charge item type and
    /// value, and the reward2 columns fill the bonus fields.
    /// </summary>
    private void LoadBeginnerChargeInfo()
    {
        Aether.Csv.Table table = new Aether.Csv.Table("Data/globaldata__beginnercharge");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            _beginnerChargeInfo.resetHour = record.GetField("reset_hour").Get<int>();
            _beginnerChargeInfo.limitLevel = record.GetField("limitLevel").Get<int>();
            _beginnerChargeInfo.chargeCount = record.GetField("charge_count").Get<int>();
            _beginnerChargeInfo.limitItemType = record.GetField("limit_itemtype").Get<int>();
            _beginnerChargeInfo.limitItemValue = record.GetField("limit_itemvalue").Get<long>();
            _beginnerChargeInfo.chargeItemType = record.GetField("reward1_itemtype").Get<int>();
            _beginnerChargeInfo.chargeItemValue = record.GetField("reward1_itemvalue").Get<long>();
            _beginnerChargeInfo.chargeItemType_bonus = record.GetField("reward2_itemtype").Get<int>();
            _beginnerChargeInfo.chargeItemValue_bonus = record.GetField("reward2_itemvalue").Get<long>();
        }
    }


    /// <summary>
    /// Only the reset_hour column is read, stored as limitChargeTimeHour, with the last row
    /// winning.
    /// </summary>
    private void LoadJoyShieldInfo()
    {
        Aether.Csv.Table table = new Aether.Csv.Table("Data/globaldata__joyshield");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            _joyshieldInfo.limitChargeTimeHour = record.GetField("reset_hour").Get<int>();
        }
    }

    /// <summary>
    /// Appends one starting-character option per row, holding a character ID, a dice ID, nine skill
    /// IDs and three instance items with their amounts.
    /// </summary>
    private void LoadCreateSceneCharacterinfo()
    {
        _createSceneCharacterList.Clear();
        Aether.Csv.Table table = new Aether.Csv.Table("Data/shoptable__CreateScene_Char_List");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            CREATE_SCENE_CHRACTER_INFO createSceneCharacter = new CREATE_SCENE_CHRACTER_INFO();
            createSceneCharacter.itemInfoID_Char = record.GetField("ItemInfo_char_ID").Get<int>();
            createSceneCharacter.itemInfoID_Dice = record.GetField("ItemInfo_dice_ID").Get<int>();

            // Slots 0 to 2 hold start_skill1 to start_skill3, and slots 3 to 8 hold add_skill1 to
            // add_skill6. Code reading this array must use that split.
            createSceneCharacter.itemInfoID_skill[0] = record.GetField("start_skill" + (1)).Get<int>();
            createSceneCharacter.itemInfoID_skill[1] = record.GetField("start_skill" + (2)).Get<int>();
            createSceneCharacter.itemInfoID_skill[2] = record.GetField("start_skill" + (3)).Get<int>();

            createSceneCharacter.itemInfoID_skill[3] = record.GetField("add_skill" + (1)).Get<int>();
            createSceneCharacter.itemInfoID_skill[4] = record.GetField("add_skill" + (2)).Get<int>();
            createSceneCharacter.itemInfoID_skill[5] = record.GetField("add_skill" + (3)).Get<int>();
            createSceneCharacter.itemInfoID_skill[6] = record.GetField("add_skill" + (4)).Get<int>();
            createSceneCharacter.itemInfoID_skill[7] = record.GetField("add_skill" + (5)).Get<int>();
            createSceneCharacter.itemInfoID_skill[8] = record.GetField("add_skill" + (6)).Get<int>();

            // itemInfoID_Intance and itemInfoID_Intance_Value are parallel arrays. Index i of each
            // comes from the columns with suffix i + 1.
            for (int i = 0; i < 3; i++)
            {
                createSceneCharacter.itemInfoID_Intance[i] = record.GetField("instance_item_info_id"+(i+1)).Get<int>();
            }

            for (int i = 0; i < 3; i++)
            {
                createSceneCharacter.itemInfoID_Intance_Value[i] = record.GetField("instance_value" + (i + 1)).Get<long>();
            }

            _createSceneCharacterList.Add(createSceneCharacter);
        }
    }

    /// <summary>
    /// Builds _buffInfoMap keyed by the buff ID cast back to int, so lookups use the raw ID number
    /// rather than the enum.
    /// </summary>
    private void LoadBuffInfo()
    {
        _buffInfoMap.Clear();

        Aether.Csv.Table table = new Aether.Csv.Table("Data/buff__buff_list");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            BUFF_INFO info = new BUFF_INFO();
            // The ID and Effect_Type integers are cast to their enums without any range check.
            info.buffType = (BUFF_TYPE)record.GetField("ID").Get<int>();
            info.buffEffectType = (BUFF_EFFECT_TYPE)record.GetField("Effect_Type").Get<int>();
            info.buffName = record.GetField("Name").Get<string>();
            info.value = record.GetField("Default_Value").Get<double>();
            info.buffDesc = record.GetField("Desc").Get<string>();

            _buffInfoMap.Add((int)info.buffType, info);
        }
    }
    /// <summary>
    /// Appends one MAP_BASE_INFO per map row. For each map id, it calls the skin/BGM and tip
    /// loaders before adding the map to the list.
    /// </summary>
    private void LoadMapBaseInfo()
    {
        // The two per-map collections are cleared once here, not on each row. Every per-map call
        // in the loop below therefore runs against collections emptied at the start of this load.
        _mapBaseInfoList.Clear();
        _mapSkinBGMInfoListMap.Clear();
        _loadingTipInfoListMap.Clear();


        Aether.Csv.Table table = new Aether.Csv.Table("Data/map_info__map_list");
        foreach (Aether.Csv.Record record in table.GetRecords())
        {
            MAP_BASE_INFO mapInfo = new MAP_BASE_INFO();

            mapInfo.id = record.GetField("ID").Get<int>();
            mapInfo.name = record.GetField("Name").Get<string>();
            mapInfo.blockPrefabPath = record.GetField("Block_Prefab_Path").Get<string>();
            mapInfo.bgPrefabPath = record.GetField("BG_Prefab_Path").Get<string>();
            // The column name is read exactly as "Spritre_Path".
            mapInfo.spritePath = record.GetField("Spritre_Path").Get<string>();
            mapInfo.dataPath = record.GetField("Data_Path").Get<string>();

            // These two calls run before _mapBaseInfoList.Add, so at that moment the list does not
            // yet contain the current map.
            LoadMapSkinBGMInfo(mapInfo.id);
            LoadTipInfoList(mapInfo.id);

            _mapBaseInfoList.Add(mapInfo);
        }
    }
}
