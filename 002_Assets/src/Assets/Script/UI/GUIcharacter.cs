/*
 * Runs a character screen. Each time it is enabled it fills a scrollable grid with every character
 * whose equip_flag is above zero. For the selected character it shows a 3D model, grade badge,
 * level text, seven stat bars and the matching action buttons. Clicks send buy, level-up, upgrade,
 * quick-upgrade and equip requests through NetworkProcess, and the public OnFinishBuy,
 * OnFinishLevelUp and OnFinishEquip re-run the same Refresh helpers when results arrive.
 * _selectCharacterID, _selectGrade and _state are shared between the click handlers and those
 * callbacks: a handler sets _state before sending, and the callback reads it to choose effects and
 * motions. The single _current_coroutine slot holds the running model animation, and every new
 * motion stops it first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GodLib;


public class GUIcharacter : UIRootEx
{
	/// <summary>
	/// Last action the player confirmed. ProcessBuy, ProcessQuickUpgrade, ProcessUpgrade and
	/// ProcessLevelUp set it just before sending. OnFinishBuy and OnFinishLevelUp read it to decide
	/// between auto-equip, a level-up effect or an upgrade effect.
	/// </summary>
	public enum STATE
	{
		NONE = 0,
		LEVELUP,
		UPGRADE,
		BUY,
	}

	#region UI member
	//left
	private UILabel _lbCharacterCount = null;

	private List<Character> _lstGachaResult = new List<Character>();

	//right
	private UILabel _lbLevel;
	private UILabel _lbName;
	private GameObject _go3DCharacter;
	Animation _charAnimation;

	/// <summary>
	/// Maps each grade value to its badge object. RefreshGrade turns on only the entry whose key,
	/// cast to int, equals _selectGrade, so a grade missing from this map shows no badge at all.
	/// </summary>
	private Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject> _lstStarInfo = new Dictionary<Define.CHARACTER_GRADE_TYPE, GameObject>();

	private UILabel _lbSpecialAbilityName;

	private UILabel _lbStatTitle;
	/// <summary>
	/// Seven stat rows. Index i is bound to the child "stat0{i+1}" and to entry i of
	/// DataManager._lstCharacterAbilityDisplay, so the count 7 must match in InitComponent,
	/// RefreshStats and the stop loops.
	/// </summary>
	private StatInfo[] _statInfos = new StatInfo[7];
	private GameObject _goStatEffectLevelUp;
	private GameObject _goStatEffectUpgrade;

	private BuyButton _btnBuy;
	private BuyButton _btnLevelUp;
	private BuyButton _btnUpgrade;
	private BuyButton _btnUpgradeQuick;
	private GameObject _goBtnSelected;
	private GameObject _goBtnSelect;
	private GameObject _goBtnMax;
	private GameObject _goBtnDisableBuy;
	private GameObject _goBtnTutorial;
	#endregion

	#region Info
	/// <summary>
	/// Character shown on the right, with -1 meaning none. OnClickCharacterList ignores clicks on
	/// this id, and every buy, upgrade, level-up and equip request is sent for it.
	/// </summary>
	public int _selectCharacterID = -1;

	/// <summary>
	/// Grade used for stats, the special-ability popup and the buy request. RefreshGrade overwrites
	/// it on every refresh, and ProcessBuy and ProcessQuickUpgrade set it to the grade they
	/// request.
	/// </summary>
	public int _selectGrade = 0;

	/// <summary>
	/// While true, the level-up button asks for confirmation first. ProcessLevelUp clears it, so
	/// later presses on the same character skip the popup until Refresh or a new enable sets it
	/// again.
	/// </summary>
	private bool _isFirstEnchant = false;
	#endregion

	///////////
	private UIDefine.ScrollAlways _scrollAlways = new UIDefine.ScrollAlways();
	/// <summary>
	/// List item objects, reused by index on every rebuild. Items are only ever appended, so the
	/// list grows to the largest count seen.
	/// </summary>
	private List<GameObject> _lstCharacter = new List<GameObject>();

	private bool _initialized = false;

	private CharacterMotionControl _motionControl;

	/// <summary>
	/// The one running model-motion coroutine: an interaction motion or the idle loop it hands over
	/// to. It is stopped before any replacement is started, so motions never overlap.
	/// </summary>
	private IEnumerator _current_coroutine;

	public STATE _state = STATE.NONE;

	protected override void Awake()
	{
		// Set before base.Awake runs. This class looks up its own widgets by path in
		// InitComponent.
		_BindComponent = false;

		base.Awake();
	}

	/// <summary>
	/// Looks up every widget by fixed hierarchy path and wires click handlers. The four BuyButton
	/// fields must already exist, because their InitComponent is called here; CoInitialize creates
	/// them just before the first call.
	/// </summary>
	void InitComponent()
	{
		_lbCharacterCount = util.GetComponent<UILabel>(gameObject, "AnchorTop/char_count/lb_count");
		_motionControl = util.GetOrAddComponent<CharacterMotionControl>(gameObject);

		GameObject goInfo = util.Find(gameObject, "Anchor/select_character/panel/star_info");
		// Keys are grade enum values, and RefreshGrade compares them as ints against _selectGrade.
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_BEGIN, util.Find(goInfo, "2star"));
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_3, util.Find(goInfo, "3star"));
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4, util.Find(goInfo, "4star"));
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL, util.Find(goInfo, "5star"));
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD, util.Find(goInfo, "grade_gold"));
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM, util.Find(goInfo, "grade_platinum"));
		_lstStarInfo.Add(Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND, util.Find(goInfo, "grade_diamond"));

		_lbLevel = util.GetComponent<UILabel>(gameObject, "Anchor/select_character/panel/name_level/lb_level");
		_lbName = util.GetComponent<UILabel>(gameObject, "Anchor/select_character/panel/name_level/lb_name");

		_lbSpecialAbilityName = util.GetComponent<UILabel>(gameObject, "Anchor/select_character/panel/special_abillity/lb_skill_name");

		_lbStatTitle = util.GetComponent<UILabel>(gameObject, "Anchor/select_character/panel/character_stats/label_title");
		var goStats = util.Find(gameObject, "Anchor/select_character/panel/character_stats");
		for( int i = 0; i < 7; i++ )
		{
			// Child names are zero-padded, for example i = 0 gives "stat01" and i = 6 gives
			// "stat07".
			var goInfo2 = util.Find(goStats, string.Format("stat{0:00}", i+1));
			_statInfos[i] = goInfo2.AddComponent<StatInfo>();
			_statInfos[i].InitComponent();
		}

		var goEffect1 = util.Find(goStats, "eff_level_up");
		// Both effects are instantiated once under their anchor objects and kept hidden.
		// CoPlayLevelUpSuccess and CoPlayUpgradeSuccess show them briefly.
		GameObject effLevelUp = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_cha_levelup") as GameObject;
		_goStatEffectLevelUp = ResourceManager.Instantiate(effLevelUp, goEffect1.transform, goEffect1.layer);
		_goStatEffectLevelUp.SetActive(false);

		var goEffect2 = util.Find(goStats, "eff_upgrade");
		GameObject effUpgrade = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_cha_upgrade") as GameObject;
		_goStatEffectUpgrade = ResourceManager.Instantiate(effUpgrade, goEffect2.transform, goEffect2.layer);
		_goStatEffectUpgrade.SetActive(false);

		var goScrollView = util.Find(gameObject, "AnchorBottom/CharacterItemPanel/ScrollView");
		_scrollAlways._scrollview = util.GetComponent<UIScrollView>(goScrollView);
		_scrollAlways._grid = util.GetComponent<UIGrid>(goScrollView, "Grid");

		_btnBuy.InitComponent(util.Find(gameObject, "Anchor/select_character/panel/btn_buy"),
			OnButton_btn_buy);
		_btnLevelUp.InitComponent(util.Find(gameObject, "Anchor/select_character/panel/btn_levelup"),
			OnButton_btn_levelup);
		_btnUpgrade.InitComponent(util.Find(gameObject, "Anchor/select_character/panel/btn_upgrade"),
			OnButton_btn_upgrade);
		_btnUpgradeQuick.InitComponent(util.Find(gameObject, "Anchor/select_character/panel/btn_quick_upgrade"),
			OnButton_btn_quick_upgrade);
		_goBtnSelect = util.Find(gameObject, "Anchor/select_character/panel/btn_select");
		_goBtnSelected = util.Find(gameObject, "Anchor/select_character/panel/btn_selected");
		_goBtnMax = util.Find(gameObject, "Anchor/select_character/panel/btn_max");
		_goBtnDisableBuy = util.Find(gameObject, "Anchor/select_character/panel/btn_disable");
		_goBtnTutorial = util.Find(gameObject, "Anchor/select_character/panel/btn_tutorial");

		// The select and tutorial buttons have no price, so they take plain listeners instead of
		// BuyButton wrappers.
		UIEventListener.Get(_goBtnSelect).onClick = OnButton_btn_equip;
		UIEventListener.Get(_goBtnTutorial).onClick = OnButton_btn_tutorial;

		UIEventListener.Get(util.Find(gameObject, "Anchor/select_character/panel/special_abillity/btn_special_abillity")).onClick = OnButton_btn_special_abillity;
		UIEventListener.Get(util.Find(gameObject, "Anchor/select_character/panel/character_stats/btn_status_guide")).onClick = OnButton_btn_status_guide;

		var go = util.Find(gameObject, "AnchorBottom/btn_collection");
		UIEventListener.Get(go).onClick = OnButton_btn_collection;

		//Back Button
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/title_title/btn_back")).onClick = OnButton_btn_back;
	}

	/// <summary>
	/// Makes the panel invisible so the next enable starts hidden while CoInitialize rebuilds the
	/// content.
	/// </summary>
	void OnDisable()
	{
		SetGameObjectAlpha(0);
	}

	void OnEnable()
	{
		// Runs on every enable, so the list and selection are rebuilt each time the screen is
		// reopened.
		StartCoroutine(CoInitialize());
	}

	IEnumerator CoInitialize()
	{
		// Keeps the panel hidden until the data below is filled; alpha returns to 1 at the end.
		SetGameObjectAlpha(0);

		// Widget lookup and effect instantiation happen only on the first enable. Later enables
		// reuse them.
		if (_initialized == false)
		{
			_btnBuy = new BuyButton();
			_btnLevelUp = new BuyButton();
			_btnUpgrade = new BuyButton();
			_btnUpgradeQuick = new BuyButton();

			InitComponent();
		}

		// Waits one frame before filling data.
		yield return null;
		// Resets selection state so the equipped character is treated as a fresh pick.
		_isFirstEnchant = true;
		_selectCharacterID = -1;

		_goStatEffectLevelUp.SetActive(false);
		_goStatEffectUpgrade.SetActive(false);

		SettingCharacterList();

		// Shows the equipped character with the ENTRY motion. OnFinishEquip with isInit true then
		// marks the equipped and owned list items and re-renders the panel without playing the
		// SELECT motion.
		Refresh(GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID, true);
		RefreshCharacterCount();
		OnFinishEquip(GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID, true);

		_initialized = true;
		// The handler is registered by method name, so renaming OnButton_btn_back would detach the
		// device back button.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back");
		SetGameObjectAlpha(1);
	}

	/// <summary>
	/// Builds or refreshes the grid items in display order and sets each item's new, check and lock
	/// badges from inventory and equip state.
	/// </summary>
	private void SettingCharacterList()
	{
		List<int> lstSortingCharacter = new List<int>();

		foreach (KeyValuePair<int, ITEM_CHARACTER> item in DataManager.instance._itemCharacterMap)
		{
			ITEM_CHARACTER itemInfo = item.Value;
			if (itemInfo.equip_flag > 0)
			{
				lstSortingCharacter.Add(item.Value.itemInfoID);
			}
		}

		// Comparator: new items come before others (the comparison is negated so true sorts
		// first). Among new items, unowned ones come first. Ties are then ordered by shop order,
		// ascending. Example: A is new, unowned, order 5; B is new, owned, order 1; C is not new,
		// order 2. The result is A, B, C.
		lstSortingCharacter.Sort(delegate(int lhs, int rhs)
			{
				bool isNewLhs = DataManager.instance._gameToolManager.IsNewItem(GAMETOOL_ITEM_TYPE.GIT_GACHA_BEGIN, lhs);
				bool isNewRhs = DataManager.instance._gameToolManager.IsNewItem(GAMETOOL_ITEM_TYPE.GIT_GACHA_BEGIN, rhs);

				int comp = isNewLhs.CompareTo(isNewRhs);
				if( comp != 0 )
					return -comp;

				CHARACTER_SHOP lshopInfo = DataManager.instance._charShop[lhs];
				CHARACTER_SHOP rshopInfo = DataManager.instance._charShop[rhs];

				// Entries without shop data compare as equal and keep no defined relative
				// position.
				if (lshopInfo == null || rshopInfo == null)
					return 0;

				if( isNewLhs )
				{
					bool hasLhs = GameGlobal.Instance().Inventory.HasCharacter(lshopInfo.characterID);
					bool hasRhs = GameGlobal.Instance().Inventory.HasCharacter(rshopInfo.characterID);

					comp = hasLhs.CompareTo(hasRhs);
					if( comp != 0 )
						return comp;
				}

				comp = lshopInfo.order.CompareTo(rshopInfo.order);
				if( comp != 0 )
					return comp;

				return 0;
			});

		for (int idx = 0; idx < lstSortingCharacter.Count; ++idx)
		{
			GameObject newChar;

			// A new item is instantiated only when there are more ids than pooled objects;
			// otherwise the existing object at this index is reused.
			if (_lstCharacter.Count <= idx)
			{
				var itemGo = ResourceManager.Load("UI/Prefab/OutGame/Character_List") as GameObject;
				newChar = UnityEngine.Object.Instantiate(itemGo) as GameObject;
				// If instantiation fails, the rest of the rebuild is abandoned, including the grid
				// reposition.
				if (newChar == null)
					return;

				newChar.transform.parent = _scrollAlways._grid.transform;
				newChar.transform.localPosition = new Vector3(0, 0, 0);
				newChar.transform.localScale = Vector3.one;
				newChar.name = string.Format("Character_List_{0}", lstSortingCharacter[idx]);
				newChar.layer = gameObject.layer;

				_lstCharacter.Add(newChar);
			}
			else
			{
				newChar = _lstCharacter[idx];
			}

			// GetOrAddComponent keeps one CharacterList per object across rebuilds, and Initialize
			// re-binds its id, texture and click callback.
			var cmp = util.GetOrAddComponent<CharacterList>(newChar);
			cmp.Initialize(newChar, lstSortingCharacter[idx]);
			cmp.SetClickCb(OnClickCharacterList);

			bool hasChar = GameGlobal.Instance().Inventory.HasCharacter(lstSortingCharacter[idx]);

			// Owned characters show the check mark if equipped and the lock otherwise, with no new
			// badge. Unowned characters show the new badge only when they are in the shop and
			// flagged new.
			if( hasChar )
			{
				bool equip = GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == lstSortingCharacter[idx];
				cmp.Equip(equip);
				cmp.New(false);
			}
			else
			{
				if(DataManager.instance._charShop.ContainsKey(lstSortingCharacter[idx]))
				{
					bool isNew = DataManager.instance._gameToolManager.IsNewItem(GAMETOOL_ITEM_TYPE.GIT_GACHA_BEGIN, lstSortingCharacter[idx]);
					cmp.New(isNew);
				}
				else
				{
					cmp.New(false);
				}
			}
		}

		_scrollAlways.Reposition(false);
	}

	/// <summary>
	/// Returns the localized skill name for this grade, with one level number formatted into it: 1
	/// for grades 0–2, 2 for grades 3–5, 3 for grade 6 and up. Example: grade 4 fills {0} with 2.
	/// It returns an empty string when the character has no skill entry or grade is not below the
	/// number of skillInfos.
	/// </summary>
	public string GetCharacterSpecialAbilityName(int charId, int grade)
	{
		var lstInfo = DataManager.instance._characterSkillMap;

		if (lstInfo.ContainsKey(charId) == false || lstInfo[charId].skillInfos.Length <= grade)
			return string.Empty;

		var nameIdx = lstInfo[charId].skillInfos[grade].levelName;

		var str = StringManager.Instance().GetString(nameIdx);
		int LevelForSkillFormat = 0;
		if (grade >= 6)
		{
			LevelForSkillFormat = 3;
		}
		else if (grade >= 3)
		{
			LevelForSkillFormat = 2;
		}
		else if (grade >= 0)
		{
			LevelForSkillFormat = 1;
		}
		return string.Format(str, LevelForSkillFormat);
	}

	#region Update UI
	/// <summary>
	/// Redraws the whole right panel for characterID and marks it selected. RefreshGrade must run
	/// before RefreshStats because RefreshStats reads the _selectGrade that RefreshGrade sets.
	/// </summary>
	private void Refresh(int characterID, bool isEntry = false)
	{
		//3D Character Mesh
		Refresh3DCharacter(characterID);

		// Update Name, Level, Stats
		int enchantLevel = RefreshLevel(characterID);
		RefreshGrade(characterID);
		// For an unowned character, RefreshLevel returns the grade's limit level, so the preview
		// shows stats at that level.
		RefreshStats(characterID, _selectGrade, enchantLevel, false);
		RefreshName(characterID);

		// Refresh Button etc..
		RefreshButton(characterID);

		_selectCharacterID = characterID;
		_isFirstEnchant = true;
		
		// This replaces the ENTRY motion that Refresh3DCharacter may have started. It plays ENTRY
		// again on screen entry, or HIGHLIGHT after a list click.
		if (isEntry == true)
		{
			if (_current_coroutine != null) StopCoroutine(_current_coroutine);
			_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.ENTRY);
			StartCoroutine(_current_coroutine);
		}
		else
		{
			if (_current_coroutine != null) StopCoroutine(_current_coroutine);
			_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.HIGHLIGHT);
			StartCoroutine(_current_coroutine);
		}
	}

	/// <summary>
	/// Takes the name key from the item table for unowned characters and from the inventory copy
	/// for owned ones. If the lookup fails, the label is left unchanged.
	/// </summary>
	private void RefreshName(int characterID)
	{
		string nameIdx = string.Empty;
		bool hasCharacter = GameGlobal.Instance().Inventory.GetCharacter(characterID) != null;

		if (hasCharacter == false)
		{
			ITEM_CHARACTER info;
			DataManager.instance.GetItemInfo(characterID, out info);
			if (info == null)
				return;

			nameIdx = info.nameIndex;
		}
		else
		{
			Character inventoryCharacter = GameGlobal.Instance().Inventory.GetCharacter(characterID);
			if (inventoryCharacter == null)
				return;

			nameIdx = inventoryCharacter.charaterInfo.nameIndex;
		}

		_lbName.text = StringManager.Instance().GetString(nameIdx);
	}

	/// <summary>
	/// Returns the enchant level that stats are computed with and sets the level label. Unowned
	/// characters get the grade's limitLevel and an empty label. Owned ones get "current/limit"
	/// text below the limit and the max text at it. Example: limit 30 and enchant 12 gives
	/// Current_Lev_Context(12, 30). An enchant value above the limit leaves the label empty.
	/// </summary>
	private int RefreshLevel(int characterID)
	{
		int enchantLevel = 0;
		string level = string.Empty;
		bool hasCharacter = GameGlobal.Instance().Inventory.GetCharacter(characterID) != null;
		if (hasCharacter == false)
		{
			CHARACTER_SHOP shopInfo = DataManager.instance._charShop[characterID];
			if (shopInfo == null)
				return 0;

			enchantLevel = DataManager.instance._charEnchantInfoList[shopInfo.grade].limitLevel;
		}
		else
		{
			Character inventoryCharacter = GameGlobal.Instance().Inventory.GetCharacter(characterID);
			if (inventoryCharacter == null)
				return 0;

			enchantLevel = (int)inventoryCharacter.enchant_value;

			int limitLv = DataManager.instance._charEnchantInfoList[(int)inventoryCharacter.grade].limitLevel;

			if( enchantLevel < limitLv )
			{
				level = StringManager.Instance().GetSpecialString("Current_Lev_Context", inventoryCharacter.enchant_value, limitLv);
			}
			else if (enchantLevel == limitLv)
			{
				level = StringManager.Instance().GetSpecialString("Max_level_Context", limitLv);
			}
		}

		_lbLevel.text = level;
		
		return enchantLevel;
	}

	/// <summary>
	/// Sets _selectGrade from shop data for unowned characters or from the inventory for owned
	/// ones, then updates the ability name and badge. The grade is reset to 0 first, so a failed
	/// lookup leaves 0 and returns before the label and badges change.
	/// </summary>
	private void RefreshGrade(int characterID)
	{
		_selectGrade = 0;
		bool hasCharacter = GameGlobal.Instance().Inventory.GetCharacter(characterID) != null;

		if (hasCharacter == false)
		{
			CHARACTER_SHOP shopInfo = DataManager.instance._charShop[characterID];
			if (shopInfo == null)
				return;

			_selectGrade = shopInfo.grade;
		}
		else
		{
			Character inventoryCharacter = GameGlobal.Instance().Inventory.GetCharacter(characterID);
			if (inventoryCharacter == null)
				return;

			_selectGrade = (int)inventoryCharacter.grade;
		}

		_lbSpecialAbilityName.text = GetCharacterSpecialAbilityName(characterID, _selectGrade);

		foreach (var item in _lstStarInfo)
		{
			item.Value.SetActive((int)_selectGrade == (int)item.Key);
		}        
	}

	/// <summary>
	/// Replaces the lobby model with the character's prefab. If the prefab does not load, the old
	/// model and motion stay as they are. The new model is parented under the scene object
	/// "character_3D", put on the "3D" layer, scaled and rotated from table values, and given a
	/// shadow. It then starts the ENTRY motion.
	/// </summary>
	private void Refresh3DCharacter(int characterID)
	{		
		ITEM_CHARACTER itemChar = DataManager.instance._itemCharacterMap[characterID];
		GameObject newBird = ResourceManager.Load<GameObject>(itemChar.lobby3DPrefabPath);

		if(newBird != null)
		{
			if (_go3DCharacter != null)
				Destroy(_go3DCharacter);

			var goBase = GameObject.Find("character_3D");
			_go3DCharacter = NGUITools.AddChild(goBase);

			// Moves the container 2 units further along world z from where AddChild placed it.
			_go3DCharacter.transform.position = new Vector3(_go3DCharacter.transform.position.x, _go3DCharacter.transform.position.y,
				_go3DCharacter.transform.position.z + 2.0f);


			var obj = NGUITools.AddChild(_go3DCharacter, newBird);
			obj.layer = LayerMask.NameToLayer("3D");
			GameGlobal.Instance().SetLayerChild(obj, obj.layer);
			obj.name = "bird";

			// The table scale multiplies the prefab's own scale, and character_Rotate is added to
			// its existing Y rotation.
			Vector3 scale = obj.transform.localScale * (float)itemChar.scale_CharacterInfo;
			obj.transform.localScale = scale;
			obj.transform.eulerAngles = new Vector3(obj.transform.eulerAngles.x, obj.transform.eulerAngles.y + (float)itemChar.character_Rotate, obj.transform.eulerAngles.z);

			GameObject goShadow = UnityEngine.Object.Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby"));

			goShadow.layer = LayerMask.NameToLayer("3D");
			// The prefab must contain a child named "shadow_mount" for the shadow to attach there.
			Transform parentShadow = util.FindChildRecursive(obj.transform, "shadow_mount");
			goShadow.transform.parent = parentShadow;
			goShadow.transform.position = parentShadow.transform.position;
			// Only x and y take the table shadow scale; z keeps the shadow prefab's own value.
			goShadow.transform.localScale = new Vector3((float)itemChar.scale_Shadow, (float)itemChar.scale_Shadow, goShadow.transform.localScale.z);

			_charAnimation = obj.GetComponentInChildren<Animation>();

			_motionControl.SetIdleMotionList(IDLE_MOTION_STATE.CHARACTER);

			if (_current_coroutine != null) StopCoroutine(_current_coroutine);
			_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.ENTRY);
			StartCoroutine(_current_coroutine);
		}
	}

	/// <summary>
	/// Plays the interaction clip mapped to _STATE and, after the clip's length, hands the slot
	/// over to the idle loop from CharacterMotionControl. It ends at once, without starting idle,
	/// when there is no Animation component or no clip with the mapped name.
	/// </summary>
	private IEnumerator PlayInterMotion(INTER_MOTION_STATE _STATE)
	{
		if (_charAnimation != null) _charAnimation.Stop();
		
		string motionName = DataManager.instance._interactionMotionMap[((int)_STATE)];
		if (_charAnimation == null || _charAnimation.GetClip(motionName) == null)
		{
			yield break;
		}
		_charAnimation.Play(motionName);

		yield return new WaitForSeconds(_charAnimation.GetClip(motionName).length);

		if (_current_coroutine != null) StopCoroutine(_current_coroutine);
		_current_coroutine = _motionControl.UpdateIdleAni(_charAnimation);
		StartCoroutine(_current_coroutine);
	}

	/// <summary>
	/// Fills the seven stat rows for the given grade and enchant level. It then sorts each row into
	/// one of three states: locked, shown statically, or animated as a level-up gain.
	/// isEnchantResult true is what routes visible rows to the animated case.
	/// </summary>
	private void RefreshStats(int characterID, int grade, long enchant_value, bool isEnchantResult)
	{
		if (GameGlobal.Instance().Inventory.GetCharacter(characterID) == null)
		{
			_lbStatTitle.text = StringManager.Instance().GetString("Before_Buy_CharacterStats_Notice");
		}
		else
		{
			_lbStatTitle.text = StringManager.Instance().GetString("Buy_CharacterStats_Notice");
		}

		for( int i = 0; i < 7; i++ )
		{
			var dispInfo = DataManager.instance._lstCharacterAbilityDisplay[i];
			Define.ABILITY_TYPE abilityType = (Define.ABILITY_TYPE)dispInfo.abilityType;
			// Passes enchant_value - 1, so with enchant level 12 the lookup receives 11.
			int value = DataManager.instance.GetCharacterAbilityValue(abilityType, grade, enchant_value -1, characterID);
			string ability = StringManager.Instance().GetAbilityName(abilityType);

			// A row is visible only when its display flag equals 1. Hidden rows still get values
			// but are skipped by the level-up animation below.
			_statInfos[i]._go.SetActive(dispInfo.abilityDisplay == 1);
			_statInfos[i].SetInfo(dispInfo);
			_statInfos[i].SetStatName(ability);
			// The bar scale is fixed at 200, for example a value of 150 fills the bar to 0.75.
			_statInfos[i].SetVal(value, 200, isEnchantResult);
		}

		// Level-up rows are collected first and animated only after every row has been classified.
		List<StatInfo> lstPreUpgrade = new List<StatInfo>();

		for(int i = 0; i < 7; i++)
		{
			if( _statInfos[i].IsNotOpenStat() )
			{
				_statInfos[i].NotOpneStat();
			}
			else if( _statInfos[i].IsOpenStat() )
			{
				_statInfos[i].OpenStat();
			}
			else if( _statInfos[i]._go.activeSelf )
			{
				lstPreUpgrade.Add(_statInfos[i]);
			}
		}
		
		foreach( var item in lstPreUpgrade )
		{
			item.OpenLevelUpStat();
		}
	}

	/// <summary>
	/// Hides every action button, then shows the ones that fit the character. Unowned characters
	/// get a buy button, except a shop entry whose characterID is 7, which gets the tutorial
	/// button. Owned characters get quick upgrade, level up or upgrade as described below, plus
	/// select or selected. checkTutorial is forwarded to BuyButton.SetData.
	/// </summary>
	public void RefreshButton(int characterID, bool checkTutorial = true)
	{
		AllHideButton();
		
		bool hasChar = GameGlobal.Instance().Inventory.GetCharacter(characterID) != null;

		if(hasChar == false)
		{
			CHARACTER_SHOP shopInfo = DataManager.instance._charShop[characterID];
			if(shopInfo == null)
				return;

			if (shopInfo.characterID == 7)
			{
				_goBtnTutorial.SetActive(true);
			}
			else
			{
				_btnBuy.SetActive(true);
				_btnBuy.SetData(shopInfo.sellAssetType, shopInfo.sellPrice, checkTutorial);
			}
		}
		else
		{
			Character character = GameGlobal.Instance().Inventory.GetCharacter(characterID);
			int characterGrade = (int)character.grade;
			int characterEnchantValue = (int)character.enchant_value;

			int limitLevel = DataManager.instance._charEnchantInfoList[characterGrade].limitLevel;

			// Max is shown only when the grade has no upgrade entry and the enchant value equals
			// the limit. In that case no other action button appears.
			if( DataManager.instance._charUpgrade.ContainsKey(characterGrade) == false && characterEnchantValue == limitLevel )
			{
				_goBtnMax.SetActive(true);
			}
			else
			{
				// Quick upgrade appears for grades 0–1 at any level, and for grade 2 only below
				// the limit. Example: grade 1, enchant 10, limit 20 shows quick upgrade and level
				// up together; grade 2 at its limit shows only upgrade.
				if( characterGrade < 2 || ( characterGrade < 3 && characterEnchantValue < limitLevel ) )
				{
					_btnUpgradeQuick.SetActive(true);
					
					if(DataManager.instance._charQuickUpgrade.ContainsKey(characterGrade))
					{
						CHARACTER_QUICK_UPGRADE quickUpgradeInfo = DataManager.instance._charQuickUpgrade[characterGrade];
						_btnUpgradeQuick.SetData(quickUpgradeInfo.assetType, quickUpgradeInfo.assetPrice, checkTutorial);
					}
				}
				
				if (characterEnchantValue < limitLevel)
				{
					_btnLevelUp.SetActive(true);

					CHARACTER_LEVELUP upgradeInfo = DataManager.instance.GetCharacterLevelUp(characterGrade, characterEnchantValue);
					if (upgradeInfo != null)
					{
						_btnLevelUp.SetData(upgradeInfo.assetType, upgradeInfo.assetPrice, checkTutorial);
					}
				}
				else if( characterEnchantValue == limitLevel )
				{
					_btnUpgrade.SetActive(true);

					if(DataManager.instance._charUpgrade.ContainsKey(characterGrade))
					{
						CHARACTER_UPGRADE upgradeInfo = DataManager.instance._charUpgrade[characterGrade];
						_btnUpgrade.SetData(upgradeInfo.assetType, upgradeInfo.assetPrice, checkTutorial);
					}
				}
			}

			if (GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == characterID)
			{
				_goBtnSelected.SetActive(true);
			}
			else
			{
				_goBtnSelect.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The label shows only the number of owned characters.
	/// </summary>
	public void RefreshCharacterCount()
	{
		int totalcount = _lstCharacter.Count;
		int haveCount = GameGlobal.Instance().Inventory._characterList.Count;

		_lbCharacterCount.text = StringManager.Instance().GetSpecialString("Characters_Owened_Context", haveCount);
	}
	#endregion

	#region Clickevents
	/// <summary>
	/// Switches the selection to another list item. It stops every stat row's pending gain popup,
	/// moves the highlight to the clicked item and redraws with the HIGHLIGHT motion.
	/// </summary>
	private void OnClickCharacterList(int characterID, GameObject btnobj)
	{
		if (_selectCharacterID == characterID)
			return;
		
		MLog.Log("OnClickCharacterList ALL STOP!");
		for( int i = 0; i < 7; i++ )
		{
			_statInfos[i].StopCoShowEnchantPlus();
		}

		foreach (var item in _lstCharacter)
		{
			CharacterList cmp = item.GetComponent<CharacterList>();
			
			if( cmp != null )
			{
				cmp.Select(characterID == cmp._characterID);
			}
		}

		Refresh(characterID);
	}

	// 장착하기
	private void OnButton_btn_equip(GameObject btnobj)
	{
		// Only sends the request. OnFinishEquip updates the list and the model.
		NetworkProcess.Instance().Send_CG_EQUIP_USER_CHARACTER(_selectCharacterID);
	}

	/// <summary>
	/// Equips an owned character in the local inventory, refreshes every list item's highlight and
	/// badges, and redraws the panel. Ids not in the inventory are logged and ignored. The name
	/// label is not refreshed here. isInit true skips the SELECT motion, as used during
	/// CoInitialize.
	/// </summary>
	public void OnFinishEquip(int characterID, bool isInit = false)
	{
		if (GameGlobal.Instance().Inventory._characterList.ContainsKey(characterID) == false)
		{
			MLog.LogError("Invalid charater ID: " + characterID);
			return;
		}

		GameGlobal.Instance().Inventory.EquipCharacter(characterID);

		foreach (var item in _lstCharacter)
		{
			CharacterList cmp = item.GetComponent<CharacterList>();

			if (cmp != null)
			{
				// Every item is updated, not only the changed ones. Owned items get check or lock,
				// and the equipped one also loses its new badge.
				cmp.Select(characterID == cmp._characterID);

				bool hasChar = GameGlobal.Instance().Inventory.HasCharacter(cmp._characterID);
				if(hasChar)
				{
					bool equip = GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == cmp._characterID;
					cmp.Equip(equip);
					if( equip )
					{
						cmp.New(false);
					}
				}
			}
		}

		// Grade is refreshed before stats, because RefreshStats takes _selectGrade.
		Refresh3DCharacter(characterID);
		RefreshGrade(characterID);
		int enchantLevel = RefreshLevel(characterID);
		RefreshStats(characterID, _selectGrade, enchantLevel, false);
		RefreshButton(characterID);

		if (isInit == false)
		{
			if (_current_coroutine != null) StopCoroutine(_current_coroutine);
			_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.SELECT);
			StartCoroutine(_current_coroutine);
		}
	}

	/// <summary>
	/// Asks for confirmation with the price in the shop's currency; confirming runs ProcessBuy.
	/// Cash purchases use the gem message key and all other currencies use the gold one.
	/// </summary>
	private void OnButton_btn_buy(GameObject btnobj)
	{
		CHARACTER_SHOP characterShop = DataManager.instance._charShop[_selectCharacterID];
		if (characterShop == null)
			return;

		string count = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)characterShop.sellAssetType, characterShop.sellPrice);
		
		string message = string.Empty;
		if (characterShop.sellAssetType == (int)Define.ITEM_TYPE.ITEM_TYPE_CASH)
			message = "Character_Buy_Gem_PopUp_Context";
		else
			message = "Character_Buy_Gold_PopUp_Context";
		
		Character checkUpgradable = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);
		PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
				taskName = StringManager.Instance().GetString("Character_Buy_PopUp_Title"),
				message = StringManager.Instance().GetSpecialString(message, count),
				okAction = ProcessBuy
			});
	}

	/// <summary>
	/// Re-checks eligibility when the popup is confirmed, then records BUY and requests the shop's
	/// grade.
	/// </summary>
	private void ProcessBuy()
	{
		if( ProcessCanBuy() == false )
		{
			return;
		}
		_state = STATE.BUY;

		CHARACTER_SHOP characterShop = DataManager.instance._charShop[_selectCharacterID];
		_selectGrade = characterShop.grade;
		NetworkProcess.Instance().Send_CG_BUY_ITEM_CHARACTER(_selectCharacterID, _selectGrade);
	}

	/// <summary>
	/// Buying is refused if the character is already owned, has no shop entry, or util.CheckWallet
	/// rejects the price.
	/// </summary>
	private bool ProcessCanBuy()
	{
		Character checkUpgradable = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);

		if (checkUpgradable != null)
		{
			return false;
		}

		if(DataManager.instance._charShop.ContainsKey(_selectCharacterID) == false)
			return false;

		CHARACTER_SHOP charShop = DataManager.instance._charShop[_selectCharacterID];
		if( util.CheckWallet((Define.ITEM_TYPE)charShop.sellAssetType, charShop.sellPrice) == false )
			return false;

		return true;
	}

	/// <summary>
	/// Handles the result of Send_CG_BUY_ITEM_CHARACTER, which serves both a first purchase and a
	/// quick upgrade. After a BUY it immediately sends an equip request. Otherwise it redraws the
	/// panel, and after a quick upgrade (_state UPGRADE) it also plays the upgrade effect.
	/// </summary>
	public void OnFinishBuy(int characterID)
	{
		if( GameGlobal.Instance().Inventory._characterList.ContainsKey(characterID) == false )
		{
			MLog.LogError("Invalid charater ID: " + characterID);
			return;
		}

		RefreshCharacterCount();

		foreach (var item in _lstCharacter)
		{
			CharacterList cmp = item.GetComponent<CharacterList>();
			
			// Only the list item for the bought id is updated, and the loop stops there.
			if(cmp != null && characterID == cmp._characterID)
			{
				cmp.New(false);
				bool equip = GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID == cmp._characterID;
				cmp.Equip(equip);
				if( equip )
				{
					cmp.New(false);
				}
				break;
			}
		}

		// In the non-BUY branch below, Refresh3DCharacter stops this motion and starts ENTRY if
		// the prefab loads.
		if (_current_coroutine != null) StopCoroutine(_current_coroutine);
		_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.BUY);
		StartCoroutine(_current_coroutine);

		if (_state == STATE.BUY)
		{
			_selectCharacterID = characterID;
			OnButton_btn_equip(null);
		}
		else
		{
			Refresh3DCharacter(characterID);
			RefreshGrade(characterID);
			int enchantLevel = RefreshLevel(characterID);
			RefreshStats(characterID, _selectGrade, enchantLevel, false);
			RefreshButton(characterID);
		}

		if (_state == STATE.UPGRADE)
		{
			// These coroutines are started by name, so they must also be stopped by name. Stopping
			// both first restarts the effect and hides any level-up effect still showing.
			StopCoroutine("CoPlayLevelUpSuccess");
			StopCoroutine("CoPlayUpgradeSuccess");
			StartCoroutine("CoPlayUpgradeSuccess");
		}
	}

	/// <summary>
	/// Looks up the quick-upgrade price for the selected character's current grade. This assumes
	/// the character is owned and its grade has an entry; RefreshButton shows this button only for
	/// owned characters.
	/// </summary>
	private void OnButton_btn_quick_upgrade(GameObject btnobj)
	{
		Character upgradableChar = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);

		CHARACTER_QUICK_UPGRADE quickUpgradeInfo = DataManager.instance._charQuickUpgrade[(int)upgradableChar.grade];
		string count = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)quickUpgradeInfo.assetType, quickUpgradeInfo.assetPrice);
		PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
				taskName = StringManager.Instance().GetString("Character_5Upagrde_PopUp_Title"),
				message = StringManager.Instance().GetSpecialString("Character_5Upagrde_PopUp_Context", count),
				okAction = ProcessQuickUpgrade
			});
	}

	private void ProcessQuickUpgrade()
	{
		if (ProcessCanQuickUpgrade() == false)
		{
			return;
		}
		_state = STATE.UPGRADE;

		// The quick upgrade is sent as a buy request for the MAX grade value, and OnFinishBuy
		// handles the reply.
		_selectGrade = (int)Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_MAX;
		NetworkProcess.Instance().Send_CG_BUY_ITEM_CHARACTER(_selectCharacterID, _selectGrade);
	}
	
	/// <summary>
	/// Refused when the character is not owned, its grade has no quick-upgrade entry, or the wallet
	/// check fails.
	/// </summary>
	private bool ProcessCanQuickUpgrade()
	{
		Character checkUpgradable = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);
		if (checkUpgradable == null)
		{
			return false;
		}
		
		int grade = (int)checkUpgradable.grade;
		
		if (DataManager.instance._charQuickUpgrade.ContainsKey(grade) == false)
		{
			return false;
		}
		
		CHARACTER_QUICK_UPGRADE quickUpgradeInfo = DataManager.instance._charQuickUpgrade[grade];
		
		if (util.CheckWallet((Define.ITEM_TYPE)quickUpgradeInfo.assetType, quickUpgradeInfo.assetPrice) == false)
			return false;
		
		return true;
	}

	private void OnButton_btn_upgrade(GameObject btnobj)
	{
		// If the game guide consumes the touch, the popup is not shown.
		if(GameGuideManager.Instance().OnTouchButton(this.gameObject.name, btnobj.name, "CHARACTER_UPGRADE", _selectCharacterID.ToString()))
			return;

		Character upgradableChar = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);

		CHARACTER_UPGRADE upgradeInfo = DataManager.instance._charUpgrade[(int)upgradableChar.grade];
		string count = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)upgradeInfo.assetType, upgradeInfo.assetPrice);
		string msg = StringManager.Instance().GetSpecialString("Character_Advancement_PopUp_Context", count);
		PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
				taskName = StringManager.Instance().GetString("Character_Advancement_PopUp_Title"),
				message = msg,
				okAction = ProcessUpgrade
			});
	}

	/// <summary>
	/// Sends the enchant request with true for an upgrade; ProcessLevelUp sends false. Both replies
	/// go to OnFinishLevelUp, which uses _state to tell them apart.
	/// </summary>
	private void ProcessUpgrade()
	{
		if (ProcessCanUpgrade() == false)
		{
			return;
		}
		_state = STATE.UPGRADE;

		NetworkProcess.Instance().Send_CG_ENCHANT_CHARACTER(_selectCharacterID, true);
	}

	/// <summary>
	/// An upgrade needs the enchant value to have reached the grade's limitLevel, when an enchant
	/// entry exists for that grade. It also needs an upgrade entry keyed by the current grade and
	/// enough currency for its price.
	/// </summary>
	private bool ProcessCanUpgrade()
	{
		Character upgradableChar = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);

		if (DataManager.instance._charEnchantInfoList.Count > (int)upgradableChar.grade)
		{
			CHARACTER_ENCHANT_INFO charRankInfo = DataManager.instance._charEnchantInfoList[(int)upgradableChar.grade];
			if (charRankInfo.limitLevel > upgradableChar.enchant_value)
			{
				return false;
			}
		}

		int nextGrade = (int)upgradableChar.grade;

		if (DataManager.instance._charUpgrade.ContainsKey(nextGrade) == false)
		{
			return false;
		}

		CHARACTER_UPGRADE upgradeInfo = DataManager.instance._charUpgrade[nextGrade];

		if (util.CheckWallet((Define.ITEM_TYPE)upgradeInfo.assetType, upgradeInfo.assetPrice) == false)
			return false;
		
		return true;
	}

	private void OnButton_btn_levelup(GameObject btnobj)
	{
		if(GameGuideManager.Instance().OnTouchButton(this.gameObject.name, btnobj.name, "CHARACTER_LEVEL_UP", _selectCharacterID.ToString()))
			return;

		// Only the first level-up after a selection asks for confirmation; later presses send
		// directly. With no level-up entry, ProcessLevelUp is called so its check shows the toast.
		if (_isFirstEnchant == true)
		{
			Character upgradableChar = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);
			CHARACTER_LEVELUP levelupInfo = DataManager.instance.GetCharacterLevelUp(upgradableChar.grade, (int)upgradableChar.enchant_value);
			if (levelupInfo == null)
			{
				ProcessLevelUp();
				return;
			}
			string count = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)levelupInfo.assetType, levelupInfo.assetPrice);
			string msg = StringManager.Instance().GetSpecialString("Character_LevelUP_PopUp_Context", count);
			PopupManager.ShowPopupEx(new PopupInfo()
				{
					popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
					taskName = StringManager.Instance().GetString("Character_LevelUP_PopUp_Title"),
					message = msg,
					okAction = ProcessLevelUp
				});
		}
		else
		{
			ProcessLevelUp();
		}
	}

	/// <summary>
	/// Clears _isFirstEnchant only after the checks pass, so a refused attempt still asks for
	/// confirmation next time.
	/// </summary>
	private void ProcessLevelUp()
	{
		if (ProcessCanLevelUp() == false)
		{
			return;
		}
		_state = STATE.LEVELUP;

		_isFirstEnchant = false;
		NetworkProcess.Instance().Send_CG_ENCHANT_CHARACTER(_selectCharacterID, false);
	}

	/// <summary>
	/// Refused, with a toast, when there is no level-up entry for this grade and enchant value;
	/// also refused when the wallet check fails.
	/// </summary>
	private bool ProcessCanLevelUp()
	{
		Character upgradableChar = GameGlobal.Instance().Inventory.GetCharacter(_selectCharacterID);
		
		CHARACTER_LEVELUP levelupInfo = DataManager.instance.GetCharacterLevelUp(upgradableChar.grade, (int)upgradableChar.enchant_value);
		if(levelupInfo == null)
		{
			// 테이블에 맥스라면 여기로
			PopupManager.ShowToastID("s1941");
			return false;
		}
		
		if (util.CheckWallet((Define.ITEM_TYPE)levelupInfo.assetType, levelupInfo.assetPrice) == false)
			return false;
		
		return true;
	}

	/// <summary>
	/// Handles the reply to both level-up and upgrade requests. It stops pending gain popups, then
	/// refreshes grade, level, buttons and stats. After a level-up, stat rows animate from their
	/// saved values. It plays the effect and motion matching _state, plays the level-up sound, and
	/// when the character has reached its limit with an upgrade still available it advances the
	/// scene's game guide.
	/// </summary>
	public void OnFinishLevelUp(int characterID, bool checkTutorial)
	{
		// The character must be in the inventory, because its grade and enchant value are read
		// without a null check.
		Character character = GameGlobal.Instance().Inventory.GetCharacter(characterID);	

		MLog.Log("OnFinishLevelUp ALL STOP!");
		for( int i = 0; i < 7; i++ )
		{
			_statInfos[i].StopCoShowEnchantPlus();
		}

		RefreshGrade(characterID);

		RefreshLevel(characterID);
		// checkTutorial is inverted here before it reaches the price buttons.
		RefreshButton(characterID, !checkTutorial);

		RefreshStats(characterID, (int)character.grade, character.enchant_value, _state == STATE.LEVELUP);

		// The old motion is always stopped, but a new one starts only for LEVELUP or UPGRADE.
		if (_current_coroutine != null) StopCoroutine(_current_coroutine);

		if (_state == STATE.LEVELUP)
		{
			StopCoroutine("CoPlayUpgradeSuccess");
			StopCoroutine("CoPlayLevelUpSuccess");
			StartCoroutine("CoPlayLevelUpSuccess");

			_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.LEVELUP);
			StartCoroutine(_current_coroutine);
		}
		else if( _state == STATE.UPGRADE )
		{
			StopCoroutine("CoPlayLevelUpSuccess");
			StopCoroutine("CoPlayUpgradeSuccess");
			StartCoroutine("CoPlayUpgradeSuccess");

			_current_coroutine = PlayInterMotion(INTER_MOTION_STATE.UPGRADE);
			StartCoroutine(_current_coroutine);
		}

		SoundManager s = SoundManager.instance;
		SoundInfo info = new SoundInfo();
		info.isBGM = false;
		info.soundName = "Sound/FX_LevelUp";
		s.Play(info);


		int grade = (int)character.grade;
		int enchant_value = (int)character.enchant_value;

		int limitLevel = DataManager.instance._charEnchantInfoList[grade].limitLevel;

		// Nothing happens at the final limit with no upgrade entry. Reaching the limit with an
		// upgrade available triggers the next guide step.
		if (DataManager.instance._charUpgrade.ContainsKey(grade) == false && enchant_value == limitLevel)
		{
		}
		else if (enchant_value == limitLevel)
		{
			CharacterSceneMessage sceneMessage = GameGlobal.Instance().currentSceneMsg as CharacterSceneMessage;
			if (sceneMessage != null)
			{
				sceneMessage.CheckNextGameGuide();
			}
		}
	}

	/// <summary>
	/// Turning the effect off and on again restarts it even if it is still visible. It is hidden
	/// after 1.5 seconds, and the upgrade effect is hidden first so the two never show together.
	/// </summary>
	IEnumerator CoPlayLevelUpSuccess()
	{
		_goStatEffectUpgrade.SetActive(false);
		_goStatEffectLevelUp.SetActive(false);
		_goStatEffectLevelUp.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		_goStatEffectLevelUp.SetActive(false);
	}

	/// <summary>
	/// Same sequence as CoPlayLevelUpSuccess, but for the upgrade effect, and it hides the level-up
	/// effect.
	/// </summary>
	IEnumerator CoPlayUpgradeSuccess()
	{
		_goStatEffectLevelUp.SetActive(false);
		_goStatEffectUpgrade.SetActive(false);
		_goStatEffectUpgrade.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		_goStatEffectUpgrade.SetActive(false);
	}

	private void OnButton_btn_back(GameObject btnobj)
	{
		// Stops the model motion before leaving the scene.
		if (_current_coroutine != null) StopCoroutine(_current_coroutine);
		GameGlobal.Instance().PrevScene();        
	}

	/// <summary>
	/// Opens the special-ability popup for the shown character and grade unless the game guide
	/// consumes the touch.
	/// </summary>
	private void OnButton_btn_special_abillity(GameObject goBtn)
	{
		if(GameGuideManager.Instance().OnTouchButton(this.gameObject.name, goBtn.name, string.Empty, string.Empty))
			return;

		PopupInfo info = new PopupInfo();
		Character_Special_Ability_Popup.ARG arg = new Character_Special_Ability_Popup.ARG();
		arg._characterID = _selectCharacterID;
		arg._grade = _selectGrade;

		info.popupType = PopupManager.POPUPTYPE.CHARACTER_SPECIAL_ABILITY;
		info.hasCamera = true;
		info.arg = arg;

		PopupManager.ShowPopupEx(info);
	}

	private void OnButton_btn_status_guide(GameObject goBtn)
	{
		PopupInfo info = new PopupInfo();
		info.popupType = PopupManager.POPUPTYPE.CHARACTER_GUIDE;
		
		PopupManager.ShowPopupEx(info);
	}

	private void OnButton_btn_collection(GameObject btnobj)
	{
		PopupInfo info = new PopupInfo();
		info.hasCamera = true;
		info.isLock = true;

		info.popupType = PopupManager.POPUPTYPE.CHARACTER_BOOK;
		PopupManager.ShowPopupEx(info);
	}

	/// <summary>
	/// Opens the tutorial menu at a step chosen by the furthest finished tutorial, checked in this
	/// order: NEW_USERTUTORIAL gives step 4, SIMPLECOMBAT gives 2, BATTLEPREPARATION gives 1, and
	/// none gives 0.
	/// </summary>
	private void OnButton_btn_tutorial(GameObject btnobj)
	{
		MLog.Log("OnButton_btn_tutorial");
		int step = (int)Define.TUTORIAL_STEP.NEW_USERTUTORIAL_4;
		// get tutorial step
		if (GameGuideManager.Instance().IsFinishedTutorial((int)Define.TUTORIAL_COMPLETE_GAME.NEW_USERTUTORIAL) == true)
		{
			step = (int)Define.TUTORIAL_STEP.NEW_USERTUTORIAL_4;
		}
		else if (GameGuideManager.Instance().IsFinishedTutorial((int)Define.TUTORIAL_COMPLETE_GAME.SIMPLECOMBAT) == true)
		{
			step = (int)Define.TUTORIAL_STEP.NEW_USERTUTORIAL_2;
		}
		else if (GameGuideManager.Instance().IsFinishedTutorial((int)Define.TUTORIAL_COMPLETE_GAME.BATTLEPREPARATION) == true)
		{
			step = (int)Define.TUTORIAL_STEP.NEW_USERTUTORIAL_1;
		}
		else
		{
			step = (int)Define.TUTORIAL_STEP.NEW_USERTUTORIAL_0;
		}
		
		// Menu open
		GameObject go = NGUITools.AddChild(GUIManager.Instance._PivotAlwaysOnTop.gameObject, ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_MENU"));
		Tutorial_Menu tutorialMenu = go.GetComponent<Tutorial_Menu>();
		tutorialMenu.Initialize(step);
		NGUITools.SetLayer(go, LayerMask.NameToLayer("ALWAYSONTOP"));
	}
	#endregion

	#region util
	/// <summary>
	/// Every one of the nine action buttons is hidden so RefreshButton can show exactly the set it
	/// needs.
	/// </summary>
	private void AllHideButton()
	{
		_btnBuy.SetActive(false);
		_btnLevelUp.SetActive(false);
		_btnUpgrade.SetActive(false);
		_btnUpgradeQuick.SetActive(false);
		_goBtnMax.SetActive(false);
		_goBtnSelect.SetActive(false);
		_goBtnSelected.SetActive(false);
		_goBtnDisableBuy.SetActive(false);
		_goBtnTutorial.SetActive(false);
	}

	/// <summary>
	/// Fades the whole screen through its UIPanel alpha; it does nothing if there is no UIPanel.
	/// </summary>
	void SetGameObjectAlpha(float value)
	{
		UIPanel panelComp = gameObject.GetComponent<UIPanel>();
		if(panelComp)
		{
			panelComp.alpha = value;
		}
	}
	#endregion

	//Character Status
	class StatInfo : MonoBehaviour
	{
		/// <summary>
		/// Row root; RefreshStats toggles its activeSelf to hide rows.
		/// </summary>
		public GameObject _go;
		private UILabel _lbStatName;
		private UIProgressBar _pro;
		private UILabel _lbProgressVal;
		private UISprite _spProgressUpgrade;
		private GameObject	_goUpgrade;	// Animation (enchant value)
		private UILabel		_lbUpgradeVal;	// Animation (enchant value)
		/// <summary>
		/// _smoothCurVal animates the number and main bar, and _smoothUpgradeVal animates the gain
		/// gauge.
		/// </summary>
		private SmoothVal _smoothCurVal;
		private SmoothVal _smoothUpgradeVal;

		CharacterAbilityDisplay _dispInfo;
		
		/// <summary>
		/// Last value the row settled on. It is the start point of the level-up animation and is
		/// moved to _targetVal once that animation starts.
		/// </summary>
		int _saveVal;
		string _statName;
		bool _isLevelup;
		int _targetVal;
		/// <summary>
		/// Gain over _saveVal, never negative. Zero means no "+N" popup.
		/// </summary>
		int _plusVal;
		int _max;

		/// <summary>
		/// Must run once after the component is added; each call adds two more SmoothVal
		/// components.
		/// </summary>
		public void InitComponent()
		{
			_go = gameObject;

			_lbStatName = util.GetComponent<UILabel>(_go, "lb_name");
			_pro = util.GetComponent<UIProgressBar>(_go, "progress");
			_lbProgressVal = util.GetComponent<UILabel>(_go, "progress/lb_stats");
			_spProgressUpgrade = util.GetComponent<UISprite>(_go, "progress/gauge_upgrade");
			_goUpgrade = util.Find(_go, "level_up");
			_lbUpgradeVal = util.GetComponent<UILabel>(_goUpgrade, "lb_upgrade");


			_smoothCurVal = _go.AddComponent<SmoothVal>();
			_smoothUpgradeVal = _go.AddComponent<SmoothVal>();
		}

		public void SetStatName(string abilityName)
		{
			_statName = abilityName;
		}

		public void SetInfo(CharacterAbilityDisplay dispInfo)
		{
			_dispInfo = dispInfo;
		}

		/// <summary>
		/// Stores the new value, with negatives clamped to 0. Outside a level-up, the saved value
		/// jumps to the target at once. During a level-up it stays put so the animation can run
		/// from it. Example: saved 40, target 55, level-up gives _plusVal 15 and _saveVal stays 40.
		/// </summary>
		public void SetVal(int targetVal, int max, bool isLevelup)
		{
			_isLevelup = isLevelup;
			_targetVal = Mathf.Max(0, targetVal);
			_plusVal = Mathf.Max(0, targetVal - _saveVal);
			_max = Mathf.Max(0, max);

			if( isLevelup == false )
			{
				_saveVal = _targetVal;
			}
		}

		/// <summary>
		/// Locked look: the name is wrapped in an NGUI color tag "[color]name[-]", the value label
		/// shows the locking text, and the bar is empty.
		/// </summary>
		public void NotOpneStat()
		{
			ProgressStop();
			
			//잠금상태..
			_lbStatName.text = string.Format("[{0}]{1}[-]", _dispInfo.disableNameColor, _statName);
			_lbProgressVal.text = StringManager.Instance().GetString(_dispInfo.disableString);
			_lbProgressVal.color = UIDefine.CharacterStatLabelColorDefault;
			_pro.value = 0;
		}

		/// <summary>
		/// Static display of the target value, with the bar at target divided by max.
		/// </summary>
		public void OpenStat()
		{
			ProgressStop();

			_lbStatName.text = _statName;

			SetColor(_targetVal);

			_lbProgressVal.text = _targetVal.ToString();

			_pro.value = (float)_targetVal / (float)_max;
		}

		/// <summary>
		/// Shows the old value, sweeps the gain gauge from the old value to the new one, and starts
		/// the "+N" popup. The popup is started by name so StopCoShowEnchantPlus can stop it.
		/// </summary>
		public void OpenLevelUpStat()
		{
			ProgressStop();
			
			_lbStatName.text = _statName;

			SetColor(_saveVal);

			_lbProgressVal.text = _saveVal.ToString();
			
			_pro.value = (float)_saveVal / (float)_max;

			// The callback receives each interpolated value and converts it to a gauge fill
			// fraction.
			_smoothUpgradeVal.Play(x =>
			                       {
				_spProgressUpgrade.fillAmount = x / (float)_max;
			}, 20f, _saveVal, _targetVal, 180f);

			StartCoroutine("CoShowEnchantPlus");
		}

		/// <summary>
		/// Stops both animations and hides the gain gauge and popup, so each display mode starts
		/// from a clean row.
		/// </summary>
		void ProgressStop()
		{
			_smoothCurVal.Stop();
			_smoothUpgradeVal.Stop();

			_spProgressUpgrade.gameObject.SetActive(false);
			_goUpgrade.SetActive(false);
		}

		/// <summary>
		/// Plays the "+N" popup in, holds it for 1 second, plays it out, then counts the number and
		/// bar up from the saved value to the target. The saved value is updated right after the
		/// count-up starts, not when it finishes. It does nothing when there is no gain.
		/// </summary>
		IEnumerator CoShowEnchantPlus()
		{
			if( _plusVal == 0 )
				yield break;

			MLog.Log(string.Format("CoShowEnchantPlus START-!! cul:{0} plus:{1} target:{2}", _saveVal, _plusVal, _targetVal));

			_lbUpgradeVal.text = string.Format("+{0}", _plusVal);

			_spProgressUpgrade.gameObject.SetActive(true);
			_goUpgrade.SetActive(true);
			_goUpgrade.GetComponent<Animation>().Play("common_popup_in");
			// Polls each frame until the legacy Animation finishes the popup clip.
			while(_goUpgrade.GetComponent<Animation>().isPlaying)
			{
				yield return null;
			}

			MLog.Log("CoShowEnchantPlus WAIT!!!!");
			yield return new WaitForSeconds(1);

			_goUpgrade.GetComponent<Animation>().Play("common_popup_out");
			while( _goUpgrade.GetComponent<Animation>().isPlaying )
			{
				yield return null;
			}

			MLog.Log("CoShowEnchantPlus END...*");
			_goUpgrade.SetActive(false);
			
			_smoothCurVal.Stop();
			_smoothCurVal.Play(x =>
				{
					_lbProgressVal.text = ((int)(x)).ToString();

					// The color switches as the animated value crosses 100, the same threshold
					// SetColor uses.
					if (x > 100f)
					{
						// Color
						_lbProgressVal.color = UIDefine.CharacterStatLabelColorOver;
					}
					else
					{
						_lbProgressVal.color = UIDefine.CharacterStatLabelColorDefault;
					}
					
					_pro.value = x/(float)_max;

				}, 20f, _saveVal, _targetVal, 180f);			

			_saveVal = _targetVal;
		}

		/// <summary>
		/// Works only because OpenLevelUpStat starts the coroutine by its string name.
		/// </summary>
		public void StopCoShowEnchantPlus()
		{
			StopCoroutine("CoShowEnchantPlus");
		}

		/// <summary>
		/// A row is locked when its value is 0 and the display table gives it a locking text.
		/// </summary>
		public bool IsNotOpenStat()
		{
			if( _targetVal == 0 && string.IsNullOrEmpty(_dispInfo.disableString) == false )
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Unlocked rows outside a level-up are drawn statically. Level-up rows return false here
		/// and fall through to the animated case in RefreshStats.
		/// </summary>
		public bool IsOpenStat()
		{
			if( IsNotOpenStat() == true )
				return false;

			return _isLevelup == false;
		}

		/// <summary>
		/// Values above 100 use the "over" label color; 100 and below use the default.
		/// </summary>
		void SetColor(int val)
		{
			if (val > 100)
			{
				// Color
				_lbProgressVal.color = UIDefine.CharacterStatLabelColorOver;
			}
			else
			{
				_lbProgressVal.color = UIDefine.CharacterStatLabelColorDefault;
			}

		}
	}

	/// <summary>
	/// One grid item: it holds the character id, shows select, check, lock and new badges, and
	/// reports clicks back to GUIcharacter.
	/// </summary>
	class CharacterList : MonoBehaviour
	{
		public GameObject _go;
		UITexture		_txCharacter;
		GameObject _goSelect;
		GameObject _goCheck;
		GameObject _goLock;
		GameObject _goNew;

		public int _characterID;

		Action<int, GameObject> _clickCb;

		/// <summary>
		/// Finds the child widgets by name; it runs again on every Initialize.
		/// </summary>
		void InitComponent(GameObject go)
		{
			_txCharacter = util.GetComponent<UITexture>(go, "txt_character");
			_goSelect = util.Find(go, "sp_select");
			_goCheck = util.Find(go, "sp_check");
			_goLock = util.Find(go, "sp_lock");
			_goNew = util.Find(go, "ico_new");
		}

		/// <summary>
		/// Rebinds the item to a character id, hides the select, check and lock marks, loads the
		/// character texture and hooks the click. The new badge is not touched here; callers set
		/// it.
		/// </summary>
		public void Initialize(GameObject go, int characterID)
		{
			_go = go;
			_characterID = characterID;

			InitComponent(go);

			_goCheck.SetActive(false);
			_goLock.SetActive(false);
			_goSelect.SetActive(false);

			string texture = StringManager.Instance().GetTextureNameLargeCharacter(characterID);
			UtilForNGUI.SetTexture2(_txCharacter, texture);
			
			UIEventListener.Get(go).onClick = OnClickItem;
		}

		public void Select(bool flag)
		{
			_goSelect.SetActive(flag);
		}

		/// <summary>
		/// The check and lock marks are always opposite: the equipped item shows the check, any
		/// other shows the lock.
		/// </summary>
		public void Equip(bool flag)
		{
			_goCheck.SetActive(flag);
			_goLock.SetActive(!flag);
		}

		public void New(bool flag)
		{
			_goNew.SetActive(flag);
		}

		public void SetClickCb(Action<int, GameObject> cb)
		{
			_clickCb = cb;
		}

		/// <summary>
		/// Reports the bound id and the item's root object to the registered callback.
		/// </summary>
		void OnClickItem(GameObject btnobj)
		{
			if (_clickCb != null)
				_clickCb(_characterID, _go);
		}
	}

	/// <summary>
	/// Plain wrapper around a priced button, holding its currency icon and price label; it is
	/// created in CoInitialize, not added as a component.
	/// </summary>
	class BuyButton
	{
		public GameObject _go;
		UITexture _txIcon;
		UILabel _lbPrice;

		public void InitComponent(GameObject go, UIEventListener.VoidDelegate cb)
		{
			_go = go;
			_lbPrice = util.GetComponent<UILabel>(go, "price/lb_price");
			_txIcon = util.GetComponent<UITexture>(go, "price/tx_icon");
			UIEventListener.Get(go).onClick = cb;
		}

		public void SetActive(bool flag)
		{
			_go.SetActive(flag);
		}

		/// <summary>
		/// Sets the currency icon from the item type and the price with thousands separators. When
		/// checkTutorial is true, the price is left unchanged while a child named
		/// "Tutorial_Tooltip" exists under the button.
		/// </summary>
		public void SetData(int type, long value, bool checkTutorial)
		{
			string texture = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)type, 0);
			UtilForNGUI.SetTexture2(_txIcon, texture);

			if (checkTutorial == true)
			{
				Transform goTutorial = util.FindChildRecursive(_go.transform, "Tutorial_Tooltip", false);
				if (goTutorial == null)
					_lbPrice.text = StringManager.Instance().GetStringThousandMarking(value);
			}
			else
			{
				_lbPrice.text = StringManager.Instance().GetStringThousandMarking(value);
			}
		}
	}
}
