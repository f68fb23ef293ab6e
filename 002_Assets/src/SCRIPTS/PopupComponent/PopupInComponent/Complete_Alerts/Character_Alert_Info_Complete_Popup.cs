/*
 * Shows one character card with name, level label, large portrait, grade marker, seven stat bars
 * and buff stats, for the data passed in as a CharacterArgData. Initialize resolves the card's UI
 * nodes into _character_info and builds seven CharacterStatInfo rows, one for each
 * "Character_stat/statNN" node. SetPopupArg then looks up the character's item info and fills the
 * nodes. Each stat value comes from GetAbility, which maps a row index to
 * Character._arrCharacterAbility and asks DataManager for that ability's value at the given grade
 * and enchant. A click on the popup root or the back board texture, or the back button, closes the
 * popup.
 */
using GodLib;
using UnityEngine;

public class Character_Alert_Info_Complete_Popup : POPUP_Base
{
	/// <summary>
	/// Groups the card's label, portrait, buff-stat root and grade marker nodes so they are
	/// resolved once in InitComponent.
	/// </summary>
	private class CharacterInfo
	{
        public UILabel _ui_label_level;
		public UITexture _ui_texture_img;
        public UILabel _ui_label_name;
        public GameObject _go_stat_info;
        public CharacterGradeData _go_character_grade_data = new CharacterGradeData();
	}

	private class CharacterGradeData
	{
		public GameObject _go_diamond;
        public GameObject _go_platinum;
        public GameObject _go_gold;
		/// <summary>
		/// Index i holds the node named "(i+2)star", so the four entries cover 2star through 5star.
		/// </summary>
		public GameObject[] _go_normal_grade = new GameObject[4];
	}
	
	/// <summary>
	/// The caller must fill all three fields; _enchant is shown as the level and passed to
	/// GetAbility reduced by one.
	/// </summary>
	public class CharacterArgData
	{
        public int _char_item_info_id;
		public int _grade;
        public int _enchant;
	}

    CharacterInfo _character_info = new CharacterInfo();

    /// <summary>
    /// Drives one stat row: a name label, a value label and a progress bar. SetInfo must be called
    /// before SetVal, because SetVal reads _dispInfo.
    /// </summary>
    class CharacterStatInfo
    {
        public GameObject _go;
        UIProgressBar _pro;
        UILabel _lblStatName;
        UILabel _lblVal;
        SmoothVal _smoothVal;
        CharacterAbilityDisplay _dispInfo;
        string _statName;

        public void InitComponent(GameObject go)
        {
            _go = go;
            _lblStatName = util.GetComponent<UILabel>(go, "label");
            _lblVal = util.GetComponent<UILabel>(go, "progress/label");
            _pro = util.GetComponent<UIProgressBar>(go, "progress");
            // A new SmoothVal component is added to the row object on each call, so InitComponent
            // runs once per row.
            _smoothVal = go.AddComponent<SmoothVal>();
        }

        public void SetInfo(CharacterAbilityDisplay dispInfo)
        {
            _dispInfo = dispInfo;
        }

        /// <summary>
        /// Clamps negative values to 0. A zero value whose display info has a disable string shows
        /// the name in the disable color, shows that string, and leaves the bar empty; any other
        /// value is animated from 0 to val.
        /// </summary>
        public void SetVal(string abilityName, int val, int max)
        {
            _statName = abilityName;

            val = Mathf.Max(0, val);

            if (val == 0 && !string.IsNullOrEmpty(_dispInfo.disableString))
            {
                // NGUI color markup: the bracketed color opens and "[-]" closes it around the stat
                // name.
                _lblStatName.text = string.Format("[{0}]{1}[-]", _dispInfo.disableNameColor, _statName);
                _lblVal.text = StringManager.Instance().GetString(_dispInfo.disableString);
                _lblVal.color = UIDefine.CharacterStatLabelColorDefault;
                _pro.value = 0;
            }
            else
            {
                _lblStatName.text = abilityName;
                // On each animation step the label shows the value as an integer, turns to the
                // over color above 100, and the bar shows x / max. For example, val 150 with max
                // 200 ends as "150" in the over color with the bar at 0.75.
                _smoothVal.Play(x =>
                {
                    _lblVal.text = ((int)x).ToString();
                    if (x > 100)
                    {
                        _lblVal.color = UIDefine.CharacterStatLabelColorOver;
                    }
                    else
                    {
                        _lblVal.color = UIDefine.CharacterStatLabelColorDefault;
                    }
                    _pro.value = x / max;
                }, 20, 0, val, 180);
            }
        }
    }

    /// <summary>
    /// Seven rows, so DataManager._lstCharacterAbility and Character._arrCharacterAbility must each
    /// have at least seven entries, or SetPopupArg indexes past their end.
    /// </summary>
    CharacterStatInfo[] _character_stat_info = new CharacterStatInfo[7];

	protected override void Awake()
	{
		// Set before base.Awake so the flag already holds false when the base method runs.
		_BindComponent = false;
		
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		
		InitComponent();
	}

    private void InitComponent()
    {
        _character_info._ui_label_level = util.GetComponent<UILabel>(gameObject, "Card_back/name_level/Lv/level");
        _character_info._ui_label_name = util.GetComponent<UILabel>(gameObject, "Card_back/name_level/Lv/name");
        _character_info._ui_texture_img = util.GetComponent<UITexture>(gameObject, "Card_back/img_character");
        _character_info._go_stat_info = util.Find(gameObject, "Card_back/stat_info");
        _character_info._go_character_grade_data._go_diamond = util.Find(gameObject, "Card_back/star_info/grade_diamond");
        _character_info._go_character_grade_data._go_platinum = util.Find(gameObject, "Card_back/star_info/grade_platinum");
        _character_info._go_character_grade_data._go_gold = util.Find(gameObject, "Card_back/star_info/grade_gold");
        for (int i = 0; i < _character_info._go_character_grade_data._go_normal_grade.Length; ++i)
        {
            // i = 0..3 produces the paths "2star" through "5star".
            _character_info._go_character_grade_data._go_normal_grade[i] = util.Find(gameObject, string.Format("Card_back/star_info/{0}star", (i+2)));
        }
        for (int i = 0; i < _character_stat_info.Length; ++i)
        {
            // The {0:00} format gives two-digit names, stat01 through stat07.
            GameObject statUnit = util.Find(gameObject, string.Format("Character_stat/stat{0:00}", (i + 1)));
            _character_stat_info[i] = new CharacterStatInfo();
            _character_stat_info[i].InitComponent(statUnit);
        }

        // Event - Button Pointer Clicked
        UIEventListener.Get(gameObject).onClick = OnButton_btn_close;

        // The back button calls the same close handler as the click listeners.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0.0f, null);
    }


    public override void SetPopupArg(object arg)
    {
        // The argument must be a CharacterArgData; with `as`, any other type becomes null and the
        // next line throws.
        CharacterArgData characterArgData = arg as CharacterArgData;
        ITEM_CHARACTER itemInfo = null;
        // If the lookup finds no item info, itemInfo stays null and none of the card is updated.
        DataManager.instance.GetItemInfo(characterArgData._char_item_info_id, out itemInfo);
        MLog.Log(itemInfo);

        if (itemInfo != null)
        {
            _character_info._ui_label_name.text = StringManager.Instance().GetString(itemInfo.nameIndex);
            _character_info._ui_label_level.text = characterArgData._enchant.ToString();

            string texturePath = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_CHARACTER, itemInfo.largeportraitName);
            UtilForNGUI.SetTexture2(_character_info._ui_texture_img, texturePath);

            for (int i = 0; i < _character_stat_info.Length; ++i)
            {
                CharacterAbilityDisplay dispInfo = DataManager.instance._lstCharacterAbilityDisplay[i];
                // Rows whose abilityDisplay is not 1 are hidden but still filled.
                _character_stat_info[i]._go.SetActive(dispInfo.abilityDisplay == 1);

                string abilityName = StringManager.Instance().GetAbilityName(Character._arrCharacterAbility[i]);
                _character_stat_info[i].SetInfo(dispInfo);
                // The bar's maximum is fixed at 200, and the enchant is reduced by one before the
                // ability lookup.
                _character_stat_info[i].SetVal(abilityName, GetAbility(i, characterArgData._grade, characterArgData._enchant - 1, characterArgData._char_item_info_id), 200);
            }

            // Every grade marker is hidden first, so only the one chosen below stays visible.
            _character_info._go_character_grade_data._go_diamond.SetActive(false);
            _character_info._go_character_grade_data._go_platinum.SetActive(false);
            _character_info._go_character_grade_data._go_gold.SetActive(false);
            for (int i = 0; i < _character_info._go_character_grade_data._go_normal_grade.Length; ++i)
            {
                if (_character_info._go_character_grade_data._go_normal_grade[i] == null)
                {
                    continue;
                }
                _character_info._go_character_grade_data._go_normal_grade[i].SetActive(false);
            }

            // The three five-star grades each get their own marker. Any grade below 5_GOLD is used
            // directly as an index into _go_normal_grade, so it must be 0 to 3. A grade matching
            // no branch shows no marker.
            if (characterArgData._grade == (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
            {
                _character_info._go_character_grade_data._go_gold.SetActive(true);
            }
            else if (characterArgData._grade == (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
            {
                _character_info._go_character_grade_data._go_platinum.SetActive(true);
            }
            else if (characterArgData._grade == (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
            {
                _character_info._go_character_grade_data._go_diamond.SetActive(true);
            }
            else if (characterArgData._grade < (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
            {
                _character_info._go_character_grade_data._go_normal_grade[(int)characterArgData._grade].SetActive(true);
            }


            // 캐릭터의 버프.
            util.ShowBuffStat(_character_info._go_stat_info, characterArgData._char_item_info_id, _character_info._ui_texture_img.depth);

        }
    }

    /// <summary>
    /// Converts the row index into an ability type through Character._arrCharacterAbility and
    /// returns DataManager's value for that type, grade, enchant and character info ID.
    /// </summary>
    public int GetAbility(int ability_index, int grade, long enchant_value, int info_id)
    {
        Define.ABILITY_TYPE ability_type = Character._arrCharacterAbility[ability_index];
        int cur_value = DataManager.instance.GetCharacterAbilityValue(ability_type, grade, enchant_value, info_id);
        return cur_value;
    }

	public override void OnInitialized()
	{
		base.OnInitialized();

        // The back board texture gets the same close handler, so a click outside the card also
        // closes the popup.
        UIEventListener.Get(util.Find(gameObject, "back_board/Texture")).onClick = OnButton_btn_close;
	}

    void OnButton_btn_close(GameObject btn_obj)
    {
        MLog.Log("[Complete_Character_Alert_Info_Popup] OnButton_btn_close");
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);        
    }    
}
