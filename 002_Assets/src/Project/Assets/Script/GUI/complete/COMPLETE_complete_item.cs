/*
 * Shows one required part in a crafting entry: a character piece, a skill card piece, a reward
 * item or another item. It displays the part's image, name, grade visuals and current count
 * against a maximum. SetInfo stores the part and only then looks up the child objects, because
 * which labels and textures are used depends on the part's item type. For that reason SetGrade,
 * SetLevel, SetName, SetCount and SetItemImage must be called after SetInfo. PlayEffect waits for
 * a delay, then plays a particle effect and a sound and updates the count. StopEffect cuts that
 * short and applies the count at once.
 */
using System.Collections;
using GodLib;
using UnityEngine;

public class COMPLETE_complete_item : MonoBehaviour
{
    /// <summary>
    /// The img_off overlay, which SetCount shows while the current count is below the maximum.
    /// </summary>
    private GameObject _go_item_deactive = null;

    // 등급
    private class CompleteItemGrade
    {
        /// <summary>
        /// Grade visuals. There are five small star objects and five skill card frames, each slot
        /// running from 2 stars up to 6 stars, plus three large objects for the gold, platinum and
        /// diamond character grades.
        /// </summary>
        public GameObject _go_small_root = null;
        public GameObject _go_large_root = null;
        public GameObject[] _go_small_grade = new GameObject[5];
        public GameObject[] _go_large_grade = new GameObject[3];
        public GameObject[] _go_skill_card_frame = new GameObject[5];
    }
    private CompleteItemGrade _go_grade_info = new CompleteItemGrade();

    // 카드 & 캐릭터에서만 표시
    private UILabel _ui_label_item_level = null;
    private UILabel _ui_label_item_name = null;

    private UILabel _ui_label_item_count = null;
    private UITexture _ui_texture_item = null;

    private COMPLETE_PARTS_INFO _part_info = new COMPLETE_PARTS_INFO();

    /// <summary>
    /// PlayEffect receives this object and keeps it until StopEffect, so the count can still be
    /// applied if the effect is cut short.
    /// </summary>
    public class UpdateCountData
    {
        public float _play_delay_time;      // 숫자 증가 이펙트가 시작하기까지 딜레이
        public long _current_count;         // 숫자 증가 이펙트가 시작하기 전의 현재 수량
        public long _success_count;         // 숫자 증가 이펙트 시작 후 적용 될 수량
    }
    void InitComponent()
    {
        _go_item_deactive = util.Find(this.gameObject, "img_off", false);

        _go_grade_info._go_large_root = util.Find(this.gameObject, "star_info/large", false);
        _go_grade_info._go_small_root = util.Find(this.gameObject, "star_info/small", false);
        // Slot 0 holds the 2-star object and slot 4 the 6-star object. SetGrade skips any slot
        // left null.
        _go_grade_info._go_small_grade[0] = util.Find(this.gameObject, "star_info/small/2star", true);
        _go_grade_info._go_small_grade[1] = util.Find(this.gameObject, "star_info/small/3star", true);
        _go_grade_info._go_small_grade[2] = util.Find(this.gameObject, "star_info/small/4star", true);
        _go_grade_info._go_small_grade[3] = util.Find(this.gameObject, "star_info/small/5star", true);
        _go_grade_info._go_small_grade[4] = util.Find(this.gameObject, "star_info/small/6star", true);

        // Character pieces use the level, name and character image children plus the three large
        // grade objects. Skill card pieces use the card texture and the frames. Reward items and
        // all other types share the same name, count and image paths.
        if (_part_info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_CH_PIECE)
        {
            _ui_label_item_level = util.GetComponent<UILabel>(this.gameObject, "star_info/info_level/Label", false);
            _ui_label_item_name = util.GetComponent<UILabel>(this.gameObject, "star_info/info_name/Label", false);
            _ui_label_item_count = util.GetComponent<UILabel>(this.gameObject, "num/Label", false);
            _ui_texture_item = util.GetComponent<UITexture>(this.gameObject, "img_char/img", false);

            _go_grade_info._go_large_grade[0] = util.Find(this.gameObject, "star_info/large/gold", false);
            _go_grade_info._go_large_grade[1] = util.Find(this.gameObject, "star_info/large/ple", false);
            _go_grade_info._go_large_grade[2] = util.Find(this.gameObject, "star_info/large/dia", false);
        }
        else if (_part_info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_PIECE)
        {
            _ui_label_item_name = util.GetComponent<UILabel>(this.gameObject, "info_bg/Label", false);
            _ui_label_item_count = util.GetComponent<UILabel>(this.gameObject, "num/Label", false);
            _ui_texture_item = util.GetComponent<UITexture>(this.gameObject, "skillcard/Texture_card", false);

            for (int i = 0; i < _go_grade_info._go_skill_card_frame.Length; i++)
            {
                // Frames are named by star count, so i = 0 finds skillcard/2star and i = 4 finds
                // skillcard/6star.
                _go_grade_info._go_skill_card_frame[i] = util.Find(this.gameObject, "skillcard/" + (i + 2) + "star", false);
            }
        }
        else if (_part_info.itemType ==  (int)Define.ITEM_TYPE.ITEM_TYPE_RWD_ITEM)
        {
            _ui_label_item_name = util.GetComponent<UILabel>(this.gameObject, "info_bg/Label", false);
            _ui_label_item_count = util.GetComponent<UILabel>(this.gameObject, "num/Label", false);
            _ui_texture_item = util.GetComponent<UITexture>(this.gameObject, "img_item/img", false);
        }
        else
        {
            _ui_label_item_name = util.GetComponent<UILabel>(this.gameObject, "info_bg/Label", false);
            _ui_label_item_count = util.GetComponent<UILabel>(this.gameObject, "num/Label", false);
            _ui_texture_item = util.GetComponent<UITexture>(this.gameObject, "img_item/img", false);
        }

        //스킬카드와 캐릭터는 상세보기 버튼 있음
        GameObject goView = util.Find(this.gameObject, "btn_view", true);
        // A click handler is attached only when the item has a btn_view child.
        if (null != goView)
        {
            UIEventListener.Get(goView).onClick = OnButton_btn_view;
        }

        // The reward effect object is looked up for every item type, because PlayEffect and
        // StopEffect both use it.
        _ui_effect_reward = util.Find(this.gameObject, "eff_complete_list_sub", false);
    }

    void OnButton_btn_view(GameObject btn_obj)
    {
        // Viewing a character piece does nothing. Only skill card pieces open the large skill
        // popup.
        if (_part_info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_CH_PIECE)
        {
        }
        else if (_part_info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_PIECE)
        {
            GameObject popup = PopupManager.ShowPopupEx(new PopupInfo
            {
                popupType = PopupManager.POPUPTYPE.SKILL_LARGE,
            });

            if (popup != null)
            {
                Skill_Large_Popup sp = popup.GetComponent<Skill_Large_Popup>();
                if (sp != null)
                {
                    ITEM_SKILLCARD itemInfo = null;
                    DataManager.instance.GetItemInfo(_part_info.itemInfoID, out itemInfo);
                    if (itemInfo != null)
                    {
                        // Builds a temporary user skill card from the data table entry, with seq
                        // 0, no time limit and its grade set to the card's level, so the popup has
                        // a SkillCard to show.
                        USER_ITEM_SKILL itemCard = new USER_ITEM_SKILL();
                        itemCard.seq = 0;
                        itemCard.iteminfo_skill_ID = _part_info.itemInfoID;
                        itemCard.limittime = 0;
                        itemCard.grade = itemInfo.level;
                        SkillCard skillCard = SkillCard.Create(itemCard);
                        skillCard.skillCardInfo = itemInfo;
                        // The popup is bound to the GUIcomplete component on the current root UI,
                        // which this line expects to find there.
                        GUIcomplete gui = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIcomplete>();
                        sp.Set(gui.gameObject, skillCard);
                        skillCard = null;
                    }
                    else
                    {
                        MLog.LogError("[COMPLETE_complete_item] error item id: " + _part_info.itemInfoID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Call this before any setter, because InitComponent chooses the children to use based on
    /// _part_info.itemType.
    /// </summary>
    public void SetInfo(COMPLETE_PARTS_INFO part_info)
    {
        _part_info = part_info;
        InitComponent();
    }

    public COMPLETE_PARTS_INFO GetInfo()
    {
        return _part_info;
    }

    /// <summary>
    /// Only the character-piece branch of InitComponent assigns the level label, so this setter is
    /// meant for that item type.
    /// </summary>
    public void SetLevel(int level)
    {
        _ui_label_item_level.text = level.ToString();
    }

    public void SetName(string name)
    {
        _ui_label_item_name.text = name;
    }

    /// <summary>
    /// Every grade visual is hidden first, then the one for the new grade is shown, so the previous
    /// grade is cleared on each call.
    /// </summary>
    public void SetGrade(int grade)
    {
        _go_grade_info._go_large_root.SetActive(false);
        _go_grade_info._go_small_root.SetActive(false);
        for (int i = 0; i < _go_grade_info._go_skill_card_frame.Length; i++)
        {
            if (null == _go_grade_info._go_skill_card_frame[i])
                continue;

            _go_grade_info._go_skill_card_frame[i].SetActive(false);
        }

        for (int i = 0; i < _go_grade_info._go_small_grade.Length; i++)
        {
            if (null == _go_grade_info._go_small_grade[i])
                continue;

            _go_grade_info._go_small_grade[i].SetActive(false);
        }

        if (_part_info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_CH_PIECE)
        {
            Define.CHARACTER_GRADE_TYPE type = (Define.CHARACTER_GRADE_TYPE)grade;
            // Character grades above CHARACTER_GRADE_TYPE_4 use the large objects: one of the
            // three variants is switched on and the other two off. Lower grades index the small
            // star array directly by grade.
            if ((int)type > (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4)
            {
                _go_grade_info._go_large_root.SetActive(true);
                if (type == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
                {
                    _go_grade_info._go_large_grade[0].SetActive(true);
                    _go_grade_info._go_large_grade[1].SetActive(false);
                    _go_grade_info._go_large_grade[2].SetActive(false);
                }
                else if (type == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
                {
                    _go_grade_info._go_large_grade[1].SetActive(true);
                    _go_grade_info._go_large_grade[0].SetActive(false);
                    _go_grade_info._go_large_grade[2].SetActive(false);
                }
                else if (type == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
                {
                    _go_grade_info._go_large_grade[2].SetActive(true);
                    _go_grade_info._go_large_grade[0].SetActive(false);
                    _go_grade_info._go_large_grade[1].SetActive(false);
                }
            }
            else
            {
                _go_grade_info._go_small_root.SetActive(true);
                // Here the raw grade value is the small-star index, so grade 0 shows the 2-star
                // object.
                _go_grade_info._go_small_grade[grade].SetActive(true);
            }
        }
        else if (_part_info.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_PIECE)
        {
            // The offset maps SKILLCARD_GRADE_TYPE_2 to index 0 in both the star and frame arrays,
            // so that grade shows the 2-star object and the 2-star frame. An index of 5 or more
            // shows neither.
            int index = grade - (int)Define.SKILLCARD_GRADE_TYPE.SKILLCARD_GRADE_TYPE_2;
            _go_grade_info._go_small_root.SetActive(true);
            if (index < _go_grade_info._go_small_grade.Length &&
                null != _go_grade_info._go_small_grade[index])
            {
                _go_grade_info._go_small_grade[index].SetActive(true);
            }
            if (index < _go_grade_info._go_skill_card_frame.Length &&
                null != _go_grade_info._go_skill_card_frame[index])
            {
                _go_grade_info._go_skill_card_frame[index].SetActive(true);
            }
        }
    }

    public void SetItemImage(string image_name)
    {
        UtilForNGUI.SetTexture2(_ui_texture_item, image_name);
    }

    public void SetCount(long current_count, long max_count)
    {
        // The overlay stays on while current is below max. For example, 3 of 5 shows it and 5 of 5
        // hides it.
        if (current_count < max_count)
        {
            _go_item_deactive.SetActive(true);
        }
        else
        {
            _go_item_deactive.SetActive(false);
        }

        // current_count is format argument 0 and max_count is argument 1 of the Craft_MinMax_Count
        // text.
        string strCount = string.Format(StringManager.Instance().GetString("Craft_MinMax_Count"), current_count, max_count);
        _ui_label_item_count.text = strCount;
    }

    private UpdateCountData _update_count_data = null;
    private GameObject _ui_effect_reward = null;
    public void PlayEffect(UpdateCountData update_count_data)
    {
        // Kept so StopEffect can apply the count. A null value means there is nothing to stop.
        _update_count_data = update_count_data;

        // Started by name so that StopCoroutine with the same name in StopEffect can stop it.
        StartCoroutine("StartRewardEffect", update_count_data);
    }

    IEnumerator StartRewardEffect(UpdateCountData update_count_data)
    {
        yield return new WaitForSeconds(update_count_data._play_delay_time);

        _ui_effect_reward.SetActive(true);

        // Particles are cleared when the effect is shown and again after it ends, so each run
        // starts with no leftover particles.
        var ps = _ui_effect_reward.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in ps)
        {
            p.Clear();
        }

        SetCount(update_count_data._current_count, update_count_data._success_count);

        SoundInfo param = new SoundInfo();
        param.isBGM = false;
        param.soundName = "Sound/FX_Craft_Start";
        SoundManager.instance.Play(param);

        yield return StartCoroutine(util.WaitParticleEffectAlive(_ui_effect_reward));

        ps = _ui_effect_reward.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in ps)
        {
            p.Clear();
        }

        _ui_effect_reward.SetActive(false);
    }

    public void StopEffect()
    {
        // Does nothing if PlayEffect has not run since the last StopEffect. The data is not
        // cleared when the coroutine finishes on its own, so a later StopEffect still reapplies
        // the count and hides the effect.
        if (_update_count_data == null)
            return;

        StopCoroutine("StartRewardEffect");

        SetCount(_update_count_data._current_count, _update_count_data._success_count);

        // The sound effect channel is stopped only when its current sound is named
        // Sound/FX_Craft_Start, so any other effect sound keeps playing.
        Sound snd = SoundManager.instance.GetSound(SoundManager.SoundType.SFX);
        if (snd.name == "Sound/FX_Craft_Start")
            SoundManager.instance.StopEffect();

        var ps = _ui_effect_reward.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem p in ps)
        {
            p.Clear();
        }

        _ui_effect_reward.SetActive(false);

        _update_count_data = null;
    }
}
