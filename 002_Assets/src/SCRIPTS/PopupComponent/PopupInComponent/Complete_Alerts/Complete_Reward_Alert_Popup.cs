/*
 * Shows one reward result (an item icon or a skill card, grade stars and a count label) and closes
 * on OK, running an optional callback. SetPopupArg takes a List<object> made of the reward info, a
 * texture path override and a count string index. It hides every content root, then branches on
 * the reward item type to choose which root to show and which texture to load, and calls
 * SetRewardGrade and SetRewardCount. SetRewardGrade clears all star markers before turning on the
 * one for the grade, and SetRewardCount chooses the label format. Initialize must run before
 * SetPopupArg, which uses the nodes InitComponent finds.
 */
using GodLib;
using System.Collections.Generic;
using UnityEngine;

public class Complete_Reward_Alert_Popup : POPUP_Base
{    
    /// <summary>
    /// Small markers hold the five nodes 2star to 6star; large markers hold the three nodes that
    /// SetRewardGrade uses for 5_GOLD, 5_PLATINUM and 5_DIAMOND, at indexes 0, 1 and 2.
    /// </summary>
    private class CompleteItemGrade
    {
        public GameObject _go_small_root;
        public GameObject _go_large_root;
        public GameObject[] _go_small_grade = new GameObject[5];
        public GameObject[] _go_large_grade = new GameObject[3];       
    }    

	#region member variables
    UILabel _ui_label_text_item_count;

    GameObject _go_item_root;
	UITexture _ui_tex_item_img;    
	UITexture _ui_character_img;
	UILabel _ui_character_level;
    GameObject _go_skill_root;    
    UITexture _ui_skill_img;    
    GameObject _go_buff_stat_object;

    /// <summary>
    /// Skill card star nodes, where index i is "skill/(i+2)star".
    /// </summary>
    GameObject[] _go_skill_card_grade = new GameObject[5];
    CompleteItemGrade _go_grade_info = new CompleteItemGrade();
	#endregion

	#region override methods
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		
		InitComponent();
	}

	void InitComponent()
	{
        _ui_label_text_item_count = util.GetComponent<UILabel>(gameObject, "Label_reward");

        _go_item_root = util.Find(gameObject, "item01");
		_ui_tex_item_img 	= util.GetComponent<UITexture>(gameObject, "item01/Texture");
		_ui_character_img 	= util.GetComponent<UITexture>(gameObject, "char");  		
		_ui_character_level = util.GetComponent<UILabel>(gameObject, "char/info_level/Label");
        _go_buff_stat_object = util.Find(gameObject, "char/stat_info");

        _go_skill_root = util.Find(gameObject, "skill");
        _ui_skill_img = util.GetComponent<UITexture>(gameObject, "skill/Texture");

        for (int i = 0; i < _go_skill_card_grade.Length; ++i)
        {
            _go_skill_card_grade[i] = util.Find(gameObject, string.Format("skill/{0}star", (i + 2).ToString()));
        }

        _go_grade_info._go_large_root = util.Find(gameObject, "star/large");
        _go_grade_info._go_large_grade[0] = util.Find(gameObject, "star/large/gold");
        _go_grade_info._go_large_grade[1] = util.Find(gameObject, "star/large/ple");
        _go_grade_info._go_large_grade[2] = util.Find(gameObject, "star/large/dia");

        _go_grade_info._go_small_root = util.Find(gameObject, "star/small");
        _go_grade_info._go_small_grade[0] = util.Find(gameObject, "star/small/2star");
        _go_grade_info._go_small_grade[1] = util.Find(gameObject, "star/small/3star");
        _go_grade_info._go_small_grade[2] = util.Find(gameObject, "star/small/4star");
        _go_grade_info._go_small_grade[3] = util.Find(gameObject, "star/small/5star");
        _go_grade_info._go_small_grade[4] = util.Find(gameObject, "star/small/6star");

        // The OK button and the back button both go to OnButton_btn_ok, so either one runs the
        // callback.
        UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_ok;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok", 0.0f, null);

    }

	void OnButton_btn_ok(GameObject btn_obj)
	{
		// The callback is cleared after it runs, so a second press cannot run it again.
		if (_PopupInfo.okAction != null) {
			_PopupInfo.okAction ();
			_PopupInfo.okAction = null;
		}

		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	public override void SetPopupArg(object arg)
	{
		// Expected order: [0] REWARD_ITEM_INFO, [1] texture override path, [2] count string index.
		// Pass an empty string, not null, to mean "none": a null path replaces the texture name
		// with null, and a null count index throws in SetRewardCount.
		List<object> param_list = arg as List<object>;

        REWARD_ITEM_INFO info = param_list[0] as REWARD_ITEM_INFO;
        string etc_path = param_list[1] as string;
        string etc_count_string = param_list[2] as string;        
		
		// All content roots start hidden, and each branch below turns on only the one it needs.
		_go_item_root.SetActive(false);
		_ui_character_img.gameObject.SetActive(false);
        _go_skill_root.SetActive(false);
        _go_buff_stat_object.SetActive(false);

		if(info.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)			//스킬 카드에 대한 예외처리.
        {
            // The skill texture comes from the card's sprite name, the stars from itemSkill.level,
            // and the card name is passed on as the format argument for the count text.
            _go_skill_root.SetActive(true);

			ITEM_SKILLCARD itemSkill;
			DataManager.instance.GetItemInfo(info.reward_iteminfoID, out itemSkill);

            string card_name = StringManager.Instance().GetString(itemSkill.nameStrID);
            string szTextureName = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, itemSkill.spriteName);
            if (etc_path != string.Empty)
            {
                szTextureName = etc_path;
            }            

            UtilForNGUI.SetTexture2(_ui_skill_img, szTextureName);
            
            // 스킬등급에 따른 보상 화면 분기
            SetRewardGrade(info.reward_ItemType, itemSkill.level);
            SetRewardCount(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, StringManager.Instance().GetString(itemSkill.nameStrID), info, etc_count_string);
		}
		else if(info.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET)	//스킬 카드 티켓에 대한 예외 처리.
		{
            // A ticket uses the generic item icon, with its texture chosen by type and item info
            // ID, and no grade stars.
            _go_item_root.SetActive(true);

           	ITEM_SKILLCARD_TICKET itemSkillTicket = null;
            DataManager.instance.GetItemInfo(info.reward_iteminfoID, out itemSkillTicket);

			string stringName = StringManager.Instance().GetString(itemSkillTicket.nameStringIndex);
			string szTextureName = StringManager.Instance().GetTextureNameFromItemType(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET, itemSkillTicket.itemInfoID);
            if (etc_path != string.Empty)
            {
                szTextureName = etc_path;
            }

            UtilForNGUI.SetTexture2(_ui_tex_item_img, szTextureName);            
            SetRewardGrade(info.reward_ItemType, -1);
            SetRewardCount(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET, null, info, etc_count_string);
		}
        else if(info.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET)
        {
            // The icon path is built from the reward's type and ID, like the general case, with -1
            // passed so no stars show.
            _go_item_root.SetActive(true);

            ITEM_DICE_DUST_TICKET item_dice_dust_ticket = null;
            DataManager.instance.GetItemInfo(info.reward_iteminfoID, out item_dice_dust_ticket);

            string item_dust_ticket_path = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.reward_ItemType, info.reward_iteminfoID);
            if (etc_path != string.Empty)
            {
                item_dust_ticket_path = etc_path;
            }

            UtilForNGUI.SetTexture2(_ui_tex_item_img, item_dust_ticket_path);
            SetRewardGrade(info.reward_ItemType, -1);
            SetRewardCount(Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST_TICKET, null, info, etc_count_string);
        }
		else				// 일반적인 경우.
		{
            // Any other type uses the generic icon; passing -1 as grade only clears the markers,
            // since neither grade branch matches.
            _go_item_root.SetActive(true);

			string szTextureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.reward_ItemType, info.reward_iteminfoID);
            if (etc_path != string.Empty)
            {
                szTextureName = etc_path;
            }

            UtilForNGUI.SetTexture2(_ui_tex_item_img, szTextureName);			
			SetRewardGrade(info.reward_ItemType, -1);
			SetRewardCount((Define.ITEM_TYPE)info.reward_ItemType, null, info, etc_count_string);
		}
	}

    /// <summary>
    /// A non-empty count_string_index is used as a format string: characters and skill cards get
    /// arg (the name), money types get GetStringFromMoney of the value, and other types get the raw
    /// value. With an empty index, dice dust uses its own fixed string, characters get a blank
    /// label, money types show the formatted amount, and the rest use GetItemCountString. For
    /// example, gold worth 1500 with an empty index shows GetStringFromMoney(1500).
    /// </summary>
    void SetRewardCount(Define.ITEM_TYPE item_type, object arg, REWARD_ITEM_INFO reward_item_info, string count_string_index)
    {
        // 따로 설정이 되어 있는 경우 - ex) Label_reward,            
        if (count_string_index.Length > 0)
        {
            if (item_type == Define.ITEM_TYPE.ITEM_TYPE_CHARACTER || item_type == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
            {
                _ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString(count_string_index), arg);   
            }
            else if (item_type == Define.ITEM_TYPE.ITEM_TYPE_CASH || item_type == Define.ITEM_TYPE.ITEM_TYPE_CASH_P || item_type == Define.ITEM_TYPE.ITEM_TYPE_GOLD || item_type == Define.ITEM_TYPE.ITEM_TYPE_JOY)
            {
                _ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString(count_string_index), StringManager.Instance().GetStringFromMoney(reward_item_info.reward_iteminfo_value));
            }
            else
            {
                _ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString(count_string_index), reward_item_info.reward_iteminfo_value);
            }            
        }
        else if(item_type == Define.ITEM_TYPE.ITEM_TYPE_DICE_DUST)
        {
            _ui_label_text_item_count.text = string.Format(StringManager.Instance().GetString("shop_0337"), reward_item_info.reward_iteminfo_value);
        }
        else if (item_type == Define.ITEM_TYPE.ITEM_TYPE_CHARACTER)
        {
            _ui_label_text_item_count.text = string.Empty;
        }
        else if (item_type == Define.ITEM_TYPE.ITEM_TYPE_CASH || item_type == Define.ITEM_TYPE.ITEM_TYPE_CASH_P || item_type == Define.ITEM_TYPE.ITEM_TYPE_GOLD || item_type == Define.ITEM_TYPE.ITEM_TYPE_JOY)
        {
            _ui_label_text_item_count.text = StringManager.Instance().GetStringFromMoney(reward_item_info.reward_iteminfo_value);
        }
        else
        {
            _ui_label_text_item_count.text = StringManager.Instance().GetItemCountString(reward_item_info);

        }        
    }

    /// <summary>
    /// Clears every marker, then shows one based on the type. Other types show nothing, so the
    /// grade -1 passed for them has no effect.
    /// </summary>
    void SetRewardGrade(int item_type, int grade)
    {
        _go_grade_info._go_large_root.SetActive(false);
        _go_grade_info._go_small_root.SetActive(false);

        for(int i = 0; i < _go_grade_info._go_small_grade.Length; ++i)
        {
            if (_go_grade_info._go_small_grade[i] == null)
                continue;

            _go_grade_info._go_small_grade[i].SetActive(false);
        }

        for (int i = 0; i < _go_grade_info._go_large_grade.Length; ++i)
        {
            if (_go_grade_info._go_large_grade[i] == null)
                continue;

            _go_grade_info._go_large_grade[i].SetActive(false);
        }

        // Unlike the loops above there is no null check here, so all five skill star nodes must
        // exist.
        for (int i = 0; i < _go_skill_card_grade.Length; ++i)
        {
            _go_skill_card_grade[i].SetActive(false);
        }

        // 캐릭터의 등급은 색으로 표시
        if (item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_CHARACTER)
        {
            Define.CHARACTER_GRADE_TYPE type = (Define.CHARACTER_GRADE_TYPE)grade;
            // Grades above 4 turn on the large root and the matching color marker; a value in that
            // range matching none of the three leaves the large root shown with no marker lit.
            if (type > Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4)
            {
                _go_grade_info._go_large_root.SetActive(true);

                if (type == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
                {
                    _go_grade_info._go_large_grade[0].SetActive(true);
                }
                else if (type == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
                {
                    _go_grade_info._go_large_grade[1].SetActive(true);
                }
                else if (type == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
                {
                    _go_grade_info._go_large_grade[2].SetActive(true);
                }
            }
            else if (type >= Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN)
            {
                _go_grade_info._go_small_root.SetActive(true);
                // The grade is used directly as an index, so small-star character grades must be 0
                // to 4.
                _go_grade_info._go_small_grade[grade].SetActive(true);
            }
        }
        // 스킬 등급은 성으로 표시
        else if (item_type == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
        {
            // Skill level 2 to 6 maps to index 0 to 4; for example, level 4 becomes index 2 and
            // lights "4star" in both the small and skill card sets. Any level outside 2 to 6
            // indexes out of range.
            grade -= 2;            
            _go_grade_info._go_small_root.SetActive(true);
            _go_grade_info._go_small_grade[grade].SetActive(true);

            _go_skill_card_grade[grade].SetActive(true);
        }        
    }
	#endregion
}
