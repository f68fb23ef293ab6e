/*
 * Shows a character collection popup. One list entry is built for each character book record.
 * Choosing a small item in any entry fills in that character's name, level, seven stat bars, star
 * and grade badges and a 3D lobby model. OnInitialized runs InitComponent, builds the entries
 * through LoadItem and selects a starting item. Later clicks arrive through OnItemClick, which
 * resets every item before SetCharacter, the only place that assigns _character, runs SetInfo,
 * SetStat and SetStar in turn. Closing stops the animation coroutines and destroys the SD pivot
 * instance if this popup created it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

/**
	@brief 캐릭터 도감
*/
public class Character_Book_Popup : POPUP_Base
{
    #region :::::: Variable

    /// <summary>
    /// Character currently on the card; read by SetInfo, SetStat, SetStar, SetSDCharacter and the
    /// special ability button.
    /// </summary>
    private Character _character;

    private UIGrid _grid;
    private UILabel _lblName;
    private UILabel _lblLevel;

    private GameObject _goGradeGold;
    private GameObject _goGradePlatinum;
    private GameObject _goGradeDiamond;

    /// <summary>
    /// Instance of the SDCharacterPivot prefab made in InitComponent and destroyed on close;
    /// _goPivotSD below is its CharacterPivot child, which holds the SD model.
    /// </summary>
    private GameObject _goPrefabPivotSD;
    private GameObject _goPivotSD;
    private GameObject _goSDCharacter;
    private Camera _camSDCharacter;

    /// <summary>
    /// Orthographic size read from the prefab camera before the aspect correction is applied to it.
    /// </summary>
    private float _camSDCharacterDefaultSize;

    /// <summary>
    /// Maps grade values 0 to 3 to the 2star to 5star objects; filled in InitComponent and toggled
    /// in SetStar.
    /// </summary>
    private Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject> _dicGoStar = new Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject>();

    /// <summary>
    /// Container made under character_Popup in SetInfo; it is destroyed and rebuilt on each
    /// character change whose prefab loads, so only one 3D model is shown.
    /// </summary>
    private GameObject _characterList;

    private Animation _charAnimation;
    /// <summary>
    /// Motion controller fetched or added in InitComponent; it drives the 3D model's idle animation
    /// coroutine.
    /// </summary>
    private CharacterMotionControl _motionControl;

    #region :::::: Stat Info

    /// <summary>
    /// Binds one stat row (name label, value label, progress bar) to its display settings and
    /// animates the shown value.
    /// </summary>
    class StatInfo
	{
		public GameObject _go;
		UIProgressBar _pro;
		UILabel _lblStatName;
		UILabel _lblVal;

        SmoothVal _smoothVal;

		CharacterAbilityDisplay _dispInfo;

		string _statName;

		public StatInfo()
		{
			_go = null;

			_pro = null;
			_lblStatName = null;	
			_lblVal = null;

            _smoothVal = null;

			_statName = string.Empty;
		}

		public void InitComponent(GameObject go)
		{
			_go = go;

			_lblStatName = util.GetComponent<UILabel>(go, "label");
			_lblVal = util.GetComponent<UILabel>(go, "progress/label");

            _pro = util.GetComponent<UIProgressBar>(go, "progress");

            // AddComponent adds a new SmoothVal each call, so InitComponent should run once per
            // row.
            _smoothVal = go.AddComponent<SmoothVal>();
		}

		/// <summary>
		/// Must be called before SetVal, which reads the disable settings from _dispInfo.
		/// </summary>
		public void SetInfo(CharacterAbilityDisplay dispInfo)
		{
			_dispInfo = dispInfo;
		}

        public void SetVal(string abilityName, int val, int max)
		{
            // Stops any animation still running for the previous character before the row is
            // rewritten.
            _smoothVal.Stop();

            _statName = abilityName;
            // Negative values are clamped to 0, so they take the disabled branch whenever a
            // disable string exists.
            val = Mathf.Max(0, val);

            // A zero value with a disable string shows the name in an NGUI color tag and a
            // localized text instead of a number, with an empty bar.
            if (val == 0 && !string.IsNullOrEmpty(_dispInfo.disableString))
            {
                _lblStatName.text =		string.Format("[{0}]{1}[-]", _dispInfo.disableNameColor, _statName);
                _lblVal.text =			StringManager.Instance().GetString(_dispInfo.disableString);
                _lblVal.color =			UIDefine.CharacterStatLabelColorDefault;

                _pro.value =			0;
            }
            else
            {
                _lblStatName.text = abilityName;

                _smoothVal.Play(
                    x =>
                    {
                        _lblVal.text = ((int)x).ToString();

                        // Values above 100 use the over color; with the max of 200 from SetStat, x
                        // = 150 shows "150" in the over color and fills the bar to 0.75.
                        if (x > 100)
                        {
                            _lblVal.color = UIDefine.CharacterStatLabelColorOver;
                        }
                        else
                        {
                            _lblVal.color = UIDefine.CharacterStatLabelColorDefault;
                        }

                        _pro.value =                                  x/max;
                     },
                    20,
                    0,
                    val,
                    180
                    );
            }
		}
    }

    /// <summary>
    /// Seven rows, one for each of the seven display entries SetStat reads.
    /// </summary>
    StatInfo [] _statInfos = new StatInfo[7];

    #endregion :::::: Stat Info

    /// <summary>
    /// List entries in load order; when a GUIcharacter exists, index 0 holds the selected
    /// character's entry.
    /// </summary>
    private List<ITEM_character_popup_book_list> _lstItem = new List<ITEM_character_popup_book_list>();

    /// <summary>
    /// Last SD color index, -1 before any pick; it is passed back to util.GetRandomNum on each
    /// pick.
    /// </summary>
    private int _sdCharacterColorIndex = -1;

    #endregion :::::: Variable

    /// <summary>
    /// Layer of this popup, updated by OnLayerChanged.
    /// </summary>
    public int _PopupLayer
    {
        get; private set;
    }

    private void InitComponent()
    {
        _grid = util.GetComponent<UIGrid>(gameObject, "ScrollView/Grid");

		_lblLevel = util.GetComponent<UILabel>(gameObject, "Card_back/name_level/Lv/level");
		_lblName = util.GetComponent<UILabel>(gameObject, "Card_back/name_level/Lv/name");

        _goGradeGold = util.Find(gameObject, "Card_back/star_info/grade_gold");
        _goGradePlatinum = util.Find(gameObject, "Card_back/star_info/grade_platinum");
        _goGradeDiamond = util.Find(gameObject, "Card_back/star_info/grade_diamond");

        // The pivot prefab is created only when no object named SDCharacterPivot exists; otherwise
        // _goPrefabPivotSD, _goPivotSD and _camSDCharacter stay unassigned.
        if (GameObject.Find("SDCharacterPivot") == null)
        {
            UnityEngine.Object obj = ResourceManager.Load("UI/Prefab/OutGame/SDCharacterPivot");

		    _goPrefabPivotSD = UnityEngine.Object.Instantiate(obj) as GameObject;
		    _goPivotSD = util.Find(_goPrefabPivotSD, "CharacterPivot");
		    _camSDCharacter = util.GetComponent<Camera>(_goPrefabPivotSD, "Camera");
		    
		    _camSDCharacterDefaultSize = _camSDCharacter.orthographicSize;

		    // Scales the camera by design aspect divided by screen aspect: 1920/1080 is about
		    // 1.778, so a 4:3 screen (1.333) gives about 1.333 and a larger size, while a
		    // 2560x1080 screen (about 2.370) gives 0.75.
		    float widthProportion = 1920f / 1080f;
		    float proportion = (float)Screen.width / (float)Screen.height;
		    float setProportion = widthProportion / proportion;

		    _camSDCharacter.orthographicSize = _camSDCharacterDefaultSize * setProportion;
        }
		    

        // Cleared first because Dictionary.Add throws on a duplicate key if this runs again.
        _dicGoStar.Clear();

		for (int i = 0; i <= 3; ++i)
		{
			// Grade i uses the object named (i + 2)star, so grade 0 maps to 2star and grade 3 to
			// 5star.
			GameObject goGrade = util.Find(gameObject, string.Format("Card_back/star_info/{0}star", i + 2));
			_dicGoStar.Add((Define.CHARACTER_GRADE_TYPE)i, goGrade);
		}

		for (int i = 0; i < 7; ++i)
		{
			// The {0:00} format gives row names stat01 to stat07.
			GameObject goStatInfo = util.Find(gameObject, string.Format("Character_stat/stat{0:00}", i + 1));
			_statInfos[i] = new StatInfo();
			_statInfos[i].InitComponent(goStatInfo);
		}

		_motionControl = util.GetOrAddComponent<CharacterMotionControl>(gameObject);

        // The back button calls the same close handler by name.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }	

    public override void OnLayerChanged(GUIManager.PopupInfo popupInfo)
    {
        UIPanel panel = popupInfo._Pivot.GetComponent<UIPanel>();

        if (panel != null)
        {
        }

        _PopupLayer = popupInfo._Layer;
    }

    public override void OnInitialized()
    {
        base.OnInitialized();

		// Components must exist before LoadItem parents entries under _grid.
		InitComponent();

        UnityEngine.Object objCharacterBookList = ResourceManager.Load("UI/Prefab/OutGame/Character_Book_Popup_List");
        UnityEngine.Object objCharacterSmallList = ResourceManager.Load("UI/Prefab/OutGame/Character_Small_List");

        // With a GUIcharacter on the root UI, the popup opens on that screen's selected character;
        // otherwise it opens on the first book entry.
        GUIcharacter guiCharacter = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIcharacter>();
        if (null != guiCharacter)
        {
            // The selected character is loaded first, so it becomes _lstItem[0], which the
            // selection loop below relies on; its id must be a key in the map.
            ITEM_CHARACTER itemCharacter = DataManager.instance._itemCharacterMap[guiCharacter._selectCharacterID];

            LoadItem(itemCharacter, objCharacterBookList, objCharacterSmallList);

            for (int i=0;i<DataManager.instance._characterBookInfoList.Count;++i)
            {
                int itemInfoID = DataManager.instance._characterBookInfoList[i].iteminfo_id;

                // Skips the already loaded selected character so it appears once; records with no
                // ITEM_CHARACTER are skipped too.
                if (itemInfoID == guiCharacter._selectCharacterID)
                    continue;

                if (DataManager.instance._itemCharacterMap.ContainsKey(itemInfoID) == false)
                    continue;

                itemCharacter = DataManager.instance._itemCharacterMap[itemInfoID];
                LoadItem(itemCharacter, objCharacterBookList, objCharacterSmallList);
            }


            // Grade comes from the owned character in the inventory, else from the shop table,
            // else stays at CHARACTER_GRADE_TYPE_BEGIN.
            Define.CHARACTER_GRADE_TYPE selectCharacterGradeType = Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN;
            var charInfo = GameGlobal.Instance().Inventory.GetCharacter(guiCharacter._selectCharacterID);

            if ( charInfo != null )
            {
                selectCharacterGradeType = charInfo.grade;
            }
            else
            {
                var shopInfo = DataManager.instance._charShop[guiCharacter._selectCharacterID];
                if (shopInfo != null)
                    selectCharacterGradeType = (Define.CHARACTER_GRADE_TYPE)shopInfo.grade;
            }

            //해당 캐릭터의 등급에 해당하는 스몰아이템을 바로 선택상태로 만든다
            for (int i = 0; i < _lstItem[0]._LstSmallItem.Count; ++i)
            {
                // Only the first small item of the matching grade is selected; if none matches,
                // SetCharacter is not called.
                if (_lstItem[0]._LstSmallItem[i]._Character.grade == selectCharacterGradeType)
                {
                    SetCharacter(_lstItem[0]._LstSmallItem[i]);
                    break;
                }
            }

        }
        else
        {
            for (int i=0;i<DataManager.instance._characterBookInfoList.Count;++i)
            {
                int itemInfoID = DataManager.instance._characterBookInfoList[i].iteminfo_id;
                if (DataManager.instance._itemCharacterMap.ContainsKey(itemInfoID))
                {
                    ITEM_CHARACTER itemCharacter = DataManager.instance._itemCharacterMap[itemInfoID];
                    LoadItem(itemCharacter, objCharacterBookList, objCharacterSmallList);
                }

            }

            // Needs at least one loaded entry with at least one small item.
            SetCharacter(_lstItem[0]._LstSmallItem[0]);
        }
    }

    /// <summary>
    /// Creates one list entry under the grid, resets its local position and scale, and appends it
    /// to _lstItem, so list order follows load order.
    /// </summary>
    private void LoadItem(ITEM_CHARACTER itemCharacter, UnityEngine.Object objBookList, UnityEngine.Object objCharacterSmallList)
    {
        GameObject goBook = UnityEngine.Object.Instantiate(objBookList) as GameObject;
	
		goBook.transform.parent = _grid.transform;
		goBook.transform.localPosition = Vector3.zero;
		goBook.transform.localScale = Vector3.one;

		ITEM_character_popup_book_list item = goBook.AddComponent<ITEM_character_popup_book_list>();

        item.Initialize(this, itemCharacter.itemInfoID, objCharacterSmallList);

		_lstItem.Add(item);
    }

    /// <summary>
    /// Marks only this item as selected without clearing the others (OnItemClick clears them
    /// first); _character must be set before SetInfo, SetStat and SetStar, which all read it.
    /// </summary>
    private void SetCharacter(ITEM_character_small_list smallItem)
    {
        smallItem.SetState(ITEM_character_small_list.State.SELECT);
		_character = smallItem._Character;

		SetInfo();
		SetStat();	
        SetStar(_character.grade);
    }

	private void SetSDCharacterColor()
    {
        _sdCharacterColorIndex = util.GetRandomNum(0, 3, _sdCharacterColorIndex);
        util.SetSDCharacterColor(_goSDCharacter, _sdCharacterColorIndex);
    }

	private void SetSDCharacter(Character character)
    {
        // Returns early when this character is already current, leaving the existing SD model and
        // its animation running.
        if(_character != null && character.iteminfo_char_ID == _character.iteminfo_char_ID)
            return ;

        // Removes the previous SD model before the new one is added under the pivot.
        NGUITools.DestroyChildren(_goPivotSD.transform);

        GameObject objCharacter = ResourceManager.Load<GameObject>(string.Format("Prefab/{0}", character.charaterInfo.prefabName));
        _goSDCharacter = ResourceManager.Instantiate(objCharacter, _goPivotSD.transform, LayerMask.NameToLayer("ART_CAM_3")) as GameObject;
        _goSDCharacter.name = "MyCharacter";

        // The coroutine is started by name so that the stop by name here and in OnButton_btn_close
        // can end it; stopping first keeps one loop running.
        StopCoroutine("CoPlaySDAnimation");
        StartCoroutine("CoPlaySDAnimation");
    }

    /// <summary>
    /// Loops forever between the idle clip and one clip picked by util.GetRandomNum over indices 0
    /// to 6, which may be idle again.
    /// </summary>
    private IEnumerator CoPlaySDAnimation()
    {
        if (_goSDCharacter == null)
        {
            yield break;
        }
        string[] aniNames = new string[7] { "ingame_character_idle", "ingame_character_in_turn", "ingame_character_build", "ingame_character_good", "ingame_character_bad", "ingame_character_win", "ingame_character_lose", };
        // WrapMode.Once lets isPlaying turn false at clip end, which the wait loops below poll
        // each frame.
        _goSDCharacter.GetComponent<Animation>().wrapMode = WrapMode.Once;
        while (true)
        {
            _goSDCharacter.GetComponent<Animation>().Play(aniNames[0]);
            while (_goSDCharacter.GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }
            int curAniIndex = util.GetRandomNum(0, aniNames.Length - 1, 0);
            string aniName = aniNames[curAniIndex];
            _goSDCharacter.GetComponent<Animation>().Play(aniName);
            while (_goSDCharacter.GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }
        }
    }

	private void SetInfo()
	{
		_lblName.text = StringManager.Instance().GetString(_character.charaterInfo.nameIndex);
		// Level text is built from the Max_level_Context string and enchant_value.
		_lblLevel.text = StringManager.Instance().GetSpecialString("Max_level_Context", _character.enchant_value);

        //set character 3d model //
        GameObject objChar = ResourceManager.Load<GameObject>(_character.charaterInfo.lobby3DPrefabPath);

        // If the lobby prefab fails to load, the previous 3D model stays while the labels already
        // show the new character.
        if ( objChar != null )
        {
            if (_characterList != null)
            {
                Destroy(_characterList);
            }

            // The rotation offset comes from the ITEM_CHARACTER record keyed by the character's
            // itemInfoID, so that key must exist.
            ITEM_CHARACTER itemCharacter = DataManager.instance._itemCharacterMap[_character.charaterInfo.itemInfoID];
            GameObject _pivotCharacter = GameObject.Find("character_Popup");
            _characterList = NGUITools.AddChild(_pivotCharacter);
            _characterList.name = "Character";
            // Moves the container 2 units further along world z.
            _characterList.transform.position = new Vector3(_characterList.transform.position.x, _characterList.transform.position.y, _characterList.transform.position.z + 2f);
            //get character
            GameObject temp = NGUITools.AddChild(_characterList, objChar);
            // SetLayerChild applies UI_2 to the whole model hierarchy.
            temp.layer = LayerMask.NameToLayer("UI_2");
            GameGlobal.Instance().SetLayerChild(temp, temp.layer);
            temp.name = "bird";

			// Scaled by scale_Collection; for example 1.5 turns a prefab scale of (1,1,1) into
			// (1.5,1.5,1.5).
			Vector3 v3 = temp.transform.localScale * (float)_character.charaterInfo.scale_Collection;
			temp.transform.localScale = v3;
			temp.transform.eulerAngles =
                new Vector3(temp.transform.eulerAngles.x, temp.transform.eulerAngles.y + (float)itemCharacter.character_Rotate,temp.transform.eulerAngles.z);

            GameObject _objPrefab = (GameObject)Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby"));
						
			// The shadow is parented to the model's shadow_mount child, found by recursive search,
			// and its x and y are scaled by scale_Shadow while z is taken from the mount.
			Transform _trChar = util.FindChildRecursive(temp.transform, "shadow_mount");
            _objPrefab.layer = LayerMask.NameToLayer("UI_2");
			_objPrefab.transform.parent = _trChar;
			_objPrefab.transform.position = _trChar.transform.position;
			
			//set animation
			_objPrefab.transform.localScale = new Vector3((float)_character.charaterInfo.scale_Shadow, (float)_character.charaterInfo.scale_Shadow, _trChar.transform.localScale.z);
			// Idle motion starts only when some child of the model has an Animation component.
			_charAnimation = temp.GetComponentInChildren<Animation>();

            if (_charAnimation != null)
            {
                StopCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
                // Selects the CHARACTER_BOOK idle set before the idle coroutine starts.
                _motionControl.SetIdleMotionList(IDLE_MOTION_STATE.CHARACTER_BOOK);
                StartCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
            }
			
		}
    }

    /// <summary>
    /// Fills the seven rows in order from the first seven ability display entries; each value is
    /// computed from grade, enchant and character id and drawn against a max of 200. Rows whose
    /// abilityDisplay is not 1 are hidden but still filled.
    /// </summary>
    private void SetStat()
    {
		int cnt = 0;
        for (int i = 0; i < 7; ++i)
		{
			var disp = DataManager.instance._lstCharacterAbilityDisplay[i];
            Define.ABILITY_TYPE abilityType = (Define.ABILITY_TYPE)disp.abilityType;
            int abilityValue = DataManager.instance.GetCharacterAbilityValue(abilityType, (int)_character.grade, _character.enchant_value, _character.iteminfo_char_ID);
            string abilityName = StringManager.Instance().GetAbilityName(abilityType);

            _statInfos[cnt]._go.SetActive(disp.abilityDisplay == 1);
            _statInfos[cnt].SetInfo(disp);
            _statInfos[cnt].SetVal(abilityName, abilityValue, 200);

			++cnt;
        }
    }

    /// <summary>
    /// Shows only the star object for this grade, so a grade with no dictionary entry hides all
    /// stars; then it hides all three badges and shows the gold, platinum or diamond one for the
    /// matching grade.
    /// </summary>
    private void SetStar(Define.CHARACTER_GRADE_TYPE charGradeType)
    {
        foreach(var pair in _dicGoStar)
        {
            bool isActive = (pair.Key == charGradeType);

            pair.Value.SetActive(isActive);
        }

        _goGradeDiamond.SetActive(false);
        _goGradeGold.SetActive(false);
        _goGradePlatinum.SetActive(false);

        if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
            _goGradeGold.SetActive(true);

        else if( charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
            _goGradePlatinum.SetActive(true);

        else if( charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
            _goGradeDiamond.SetActive(true);
    }

    /// <summary>
    /// ITEM_character_small_list 를 클릭할시 호출
    /// </summary>
	public void OnItemClick(ITEM_character_small_list item)
    {
		// Every small item in every entry is reset to NORMAL first, so only the clicked item ends
		// up SELECT.
		for (int i = 0; i < _lstItem.Count; ++i)
        {
            for (int j = 0; j < _lstItem[i]._LstSmallItem.Count; ++j)
            {
                _lstItem[i]._LstSmallItem[j].SetState(ITEM_character_small_list.State.NORMAL);
            }
        }

		SetCharacter(item);
    }

    /// <summary>
    /// Stops both animation loops, destroys the SD pivot instance if this popup made it, hides the
    /// badges and closes the popup through PopupManager as CHARACTER_BOOK.
    /// </summary>
    void OnButton_btn_close(GameObject goBtn)
    {
        StopCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
        StopCoroutine("CoPlaySDAnimation");

        if(_goPrefabPivotSD !=null)
        {
            Destroy(_goPrefabPivotSD);
        }

        _goGradeGold.SetActive(false);
        _goGradePlatinum.SetActive(false);
        _goGradeDiamond.SetActive(false);
        PopupManager.ClosePopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.CHARACTER_BOOK }, gameObject);
    }

    /// <summary>
    /// Opens the special ability popup with the current character's id and grade; _character must
    /// already be set.
    /// </summary>
    void OnButton_btn_special_abillity(GameObject goBtn)
    {
        PopupInfo info = new PopupInfo();
        info.popupType = PopupManager.POPUPTYPE.CHARACTER_SPECIAL_ABILITY;
        info.hasCamera = true;
        var arg = new Character_Special_Ability_Popup.ARG();
        arg._characterID = _character.iteminfo_char_ID;
        arg._grade = (int)_character.grade;

        info.arg = arg;

        PopupManager.ShowPopupEx(info);
    }
    void OnButton_btn_status_guide(GameObject goBtn)
    {
        // 캐릭터 상태 가이드
        PopupInfo info = new PopupInfo();
        info.popupType = PopupManager.POPUPTYPE.CHARACTER_GUIDE;
       
        PopupManager.ShowPopupEx(info);
    }
}
