/*
 * Compares two characters in a popup: each side shows its name, level and grade stars, and one row
 * per ability shows animated bars of the left value against the right value. InitComponent runs
 * from OnInitialized and must come before SetCharacter, which fills both sides and all the rows.
 * The OK button asks the server to equip the right-hand character unless it is already equipped,
 * and then closes the popup. _closing stops OK from acting once a close has started.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character_Compare_Popup : POPUP_Base
{
    /// <summary>
    /// Binds one side's name, level and grade-star objects and shows the stars that match a
    /// character's grade.
    /// </summary>
    private class CharacterInfo
    {
        private UILabel _lblName;
        private UILabel _lblLevel;
        private GameObject _goStar5Dia;
        private GameObject _goStar5Gold;
        private GameObject _goStar5Platinum;

        private Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject> _dicGoStar = new Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject>();

        public void InitComponent(GameObject go)
        {
            _lblName = util.GetComponent<UILabel>(go, "Lv_name/name");
            _lblLevel = util.GetComponent<UILabel>(go, "Lv_name/level");

            _dicGoStar.Clear();
            // Maps each grade value from CHARACTER_GRADE_TYPE_2 through
            // CHARACTER_GRADE_TYPE_5_NORMAL to a child named after value plus two, so a grade
            // value of 3 finds "5star"; gold, platinum and diamond have separately named objects.
            for (int i = (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_2; i <= (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL; i++)
            {
                GameObject goStar = util.Find(go, string.Format("{0}star", i + 2));
                _dicGoStar.Add((Define.CHARACTER_GRADE_TYPE)i, goStar);
            }

            _goStar5Gold = util.Find(go, "5gold");
            _goStar5Platinum = util.Find(go, "5platinum");
            _goStar5Dia = util.Find(go, "5dia");
        }

        public void SetCharacter(Character character)
        {
            _lblName.text = StringManager.Instance().GetString(character.charaterInfo.nameIndex);
            _lblLevel.text = character.enchant_value.ToString();

            // Only the star object whose grade equals the character's grade stays active; a gold,
            // platinum or diamond grade hides all of these and shows its own object below.
            var iter = _dicGoStar.GetEnumerator();
            while (iter.MoveNext())
            {
                bool show = iter.Current.Key == character.grade;
                iter.Current.Value.SetActive(show);
            }

            _goStar5Gold.SetActive(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD);
            _goStar5Platinum.SetActive(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM);
            _goStar5Dia.SetActive(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND);
        }
    }

    /// <summary>
    /// One ability row: a default bar for the shared part, a plus or minus bar for the difference,
    /// and a label showing the difference.
    /// </summary>
    private class StatInfo
    {
        public GameObject _go;
        private UIProgressBar _proDefault;
        private UIProgressBar _proMinus;
        private UIProgressBar _proPlus;
        private SmoothVal _smoothValDefault;
        private SmoothVal _smoothValMinus;
        private SmoothVal _smoothValPlus;
        private UILabel _lblStatName;
        private UILabel _lblVal;

        public void InitComponent(GameObject go)
        {
            _go = go;
            _lblStatName = util.GetComponent<UILabel>(go, "lbl_name");
            _lblVal = util.GetComponent<UILabel>(go, "lblVal");
            _proDefault = util.GetComponent<UIProgressBar>(go, "slider_default");
            _proPlus = util.GetComponent<UIProgressBar>(go, "slider_plus");
            _proMinus = util.GetComponent<UIProgressBar>(go, "slider_minus");
            // Each bar gets its own SmoothVal, so the three animations can run at the same time.
            _smoothValDefault = _proDefault.gameObject.AddComponent<SmoothVal>();
            _smoothValMinus = _proMinus.gameObject.AddComponent<SmoothVal>();
            _smoothValPlus = _proPlus.gameObject.AddComponent<SmoothVal>();
        }

        public void SetAbilityName(string name)
        {
            _lblStatName.text = name;
        }

        /// <summary>
        /// Negative values are clamped to 0 first. Each SmoothVal callback receives an animated
        /// value x and sets its bar fill to x / max. If left &lt; right, the default bar ends at
        /// left, the plus bar ends at right, and the label shows +(x - left). For example, with
        /// left 50, right 80 and max 200, the default bar fills to 0.25, the plus bar to 0.4, and
        /// the label ends at "+30".
        /// </summary>
        public void SetVal(int left, int right, int max)
        {
            left = Mathf.Max(0, left);
            right = Mathf.Max(0, right);

            _proMinus.gameObject.SetActive(false);
            _proPlus.gameObject.SetActive(false);

            if (left < right)
            {
                _proPlus.gameObject.SetActive(true);
                _smoothValDefault.Play(x => _proDefault.value = x / max, 20, 0, left, 180f);
                _smoothValPlus.Play(x => {
                    if ((int)x > left)
                    {
                        _lblVal.text = string.Format("+{0}", (int)x - left);
                        _lblVal.color = UIDefine.CharacterCompareLabelColorPlus;
                    }
                    else
                    {
                        _lblVal.text = "-";
                        _lblVal.color = UIDefine.CharacterCompareLabelColorDefault;
                    }
                    _proPlus.value = x / max;
                }, 20, 0, right, 180f);
            }
            else if (left > right)
            {
                _proMinus.gameObject.SetActive(true);
                _smoothValDefault.Play(x => _proDefault.value = x / max, 20, 0, right, 180f);
                // Mirrors the plus case: the default bar stops at the smaller right value, the
                // minus bar reaches left, and the label counts down as -(x - right).
                _smoothValMinus.Play(x => {
                    if ((int)x > right)
                    {
                        _lblVal.text = string.Format("-{0}", (int)x - right);
                        _lblVal.color = UIDefine.CharacterCompareLabelColorMinus;
                    }
                    else
                    {
                        _lblVal.text = "-";
                        _lblVal.color = UIDefine.CharacterCompareLabelColorDefault;
                    }
                    _proMinus.value = x / max;
                }, 20, 0, left, 180f);
            }
            else
            {
                // Equal values show "-" and animate only the default bar.
                _lblVal.text = "-";
                _lblVal.color = UIDefine.CharacterCompareLabelColorDefault;
                _smoothValDefault.Play(x => _proDefault.value = x / max, 20, 0, left, 180f);
            }
        }
    }

    private CharacterInfo _leftInfo = new CharacterInfo();
    private CharacterInfo _rightInfo = new CharacterInfo();
    /// <summary>
    /// One row per ability type, indexed by the ability enum's int value.
    /// </summary>
    private StatInfo[] _statInfos = new StatInfo[(int)Define.CHARACTER_ABILITY_TYPE.CHARACTER_ABILITY_TYPE_SIZE];
    /// <summary>
    /// Kept so that the OK handler knows which character to equip.
    /// </summary>
    public Character _right;

    /// <summary>
    /// Once set, OK requests are ignored, so a second click during closing cannot send another
    /// equip.
    /// </summary>
    private bool _closing = false;

    protected override void Awake()
    {
        _BindComponent = false;

        base.Awake();
    }

    private void InitComponent()
    {
        GameObject go = util.Find(gameObject, "pivotAni/user_info_left");
        _leftInfo.InitComponent(go);

        go = util.Find(gameObject, "pivotAni/user_info_right");
        _rightInfo.InitComponent(go);

        for (int i = (int)Define.CHARACTER_ABILITY_TYPE.CHARACTER_ABILITY_TYPE_ATK; i < (int)Define.CHARACTER_ABILITY_TYPE.CHARACTER_ABILITY_TYPE_SIZE; i++)
        {
            // The zero-padded format maps index 0 to "stat01", index 9 to "stat10", and so on.
            go = util.Find(gameObject, string.Format("pivotAni/character_stat/Grid/stat{0:00}", i + 1));
            _statInfos[i] = new StatInfo();
            _statInfos[i].InitComponent(go);
        }

        go = util.Find(gameObject, "pivotAni/btn_close");
        UIEventListener.Get(go).onClick = OnButton_btn_close;

        go = util.Find(gameObject, "pivotAni/btn_ok");
        UIEventListener.Get(go).onClick = OnButton_btn_ok;
    }

    public override void OnInitialized()
    {
        base.OnInitialized();

        InitComponent();
    }

    public void SetCharacter(Character left, Character right)
    {
        gameObject.SetActive(true);
        GetComponent<Animation>().Play("common_popup_in");

        _right = right;

        _leftInfo.SetCharacter(left);
        _rightInfo.SetCharacter(right);

        for (int i = (int)Define.CHARACTER_ABILITY_TYPE.CHARACTER_ABILITY_TYPE_ATK; i < (int)Define.CHARACTER_ABILITY_TYPE.CHARACTER_ABILITY_TYPE_SIZE; i++)
        {
            string abilityName = StringManager.Instance().GetAbilityName(Character._arrCharacterAbility[i]);
            CharacterAbilityDisplay characterAbilityDisplay = DataManager.instance._lstCharacterAbilityDisplay[i];
            // Rows whose display flag is not 1 are hidden but still filled in.
            _statInfos[i]._go.SetActive(characterAbilityDisplay.abilityDisplay == 1);
            _statInfos[i].SetAbilityName(abilityName);
            // Every bar uses a fixed scale of 200, so an ability value of 100 fills half of a bar.
            _statInfos[i].SetVal(left.GetAbility(i), right.GetAbility(i), 200);
        }

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    /// <summary>
    /// Refuses the right-hand character when its item ID matches the currently equipped one, and
    /// shows an error toast.
    /// </summary>
    private bool ProcessCanEquipCharacter(Character character)
    {
        if (GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == character.iteminfo_char_ID)
        {
            PopupManager.ShowToastID("r_char_equip_data_error");
            return false;
        }

        return true;
    }
    
    private void Close()
    {
        _closing = true;
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    private void OnButton_btn_close(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// The popup closes whether or not the equip request was sent.
    /// </summary>
    private void OnButton_btn_ok(GameObject go)
    {
        if (_closing)
        {
            return;
        }

        bool canEquip = ProcessCanEquipCharacter(_right);
        if (canEquip)
        {
            NetworkProcess.Instance().Send_CG_EQUIP_USER_CHARACTER(_right.iteminfo_char_ID);
        }
        Close();
    }
}
