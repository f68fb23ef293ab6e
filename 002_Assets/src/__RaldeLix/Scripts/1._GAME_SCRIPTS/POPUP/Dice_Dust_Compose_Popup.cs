/*
 * Shows one dice and lets the player create or enchant it with that dice's dust. SetPopupArg
 * stores the dice item id and its current enchant grade, then calls Refresh. Refresh redraws the
 * title, the 3D model (built only once), the stars, the ability rows, and the dust and gold cost,
 * and shows a result toast. If the new grade unlocks more abilities than the stored grade, Refresh
 * runs a coroutine that scrolls to and reveals the new row, then stores the new grade.
 * InitComponent, called from Initialize, caches every widget, so it must run before SetPopupArg or
 * Refresh.
 */
using System.Collections;
using UnityEngine;
using static Define;
using GodLib;

public class Dice_Dust_Compose_Popup : POPUP_Base {
	/// <summary>
	/// Passed to Refresh and on to ShowResultToast. NONE returns early, and CREATED leaves the
	/// message empty, so only ENCHANTED shows a toast.
	/// </summary>
	public enum COMPOSE_RESULT_TOAST {
		NONE,
		CREATED,
		ENCHANTED,
	}

	/// <summary>
	/// Number of ability rows. It sizes every per-row array and bounds the row loops in
	/// InitComponent and SetUI_RightInfo.
	/// </summary>
	const int MAX_INFO_COUNT = 4;
	/// <summary>
	/// Three star-sprite sets with fixed sizes of 6, 5 and 4. SetUI_StarCount tints each set
	/// separately.
	/// </summary>
	UITexture[] _txtrStar6 = new UITexture[6];
	UITexture[] _txtrStar5 = new UITexture[5];
	UITexture[] _txtrStar4 = new UITexture[4];
	int _itemInfoID_Dice;
	UILabel _lblPoupName;
	UnityEngine.Animation _aniDice;
	UILabel _lblDiceName;
	GameObject[] _goInfo = new GameObject[MAX_INFO_COUNT];
	GameObject[] _goBlind = new GameObject[MAX_INFO_COUNT];
	UILabel[] _lblInfoName = new UILabel[MAX_INFO_COUNT];
	UILabel[] _lblInfoDesc = new UILabel[MAX_INFO_COUNT];
	UILabel[] _lblAbillityProb = new UILabel[MAX_INFO_COUNT];
	UILabel[] _lblAfterEnchant = new UILabel[MAX_INFO_COUNT];
	UITexture _txtrDiceDust;
	UILabel _lblDustCount;
	UILabel _lblBtnComposeName;
	UILabel _lblBtnComposeValue;
	UIProgressBar _sldrDustCount;
	GameObject _goEff_btn_active;

	Transform _trnPivotDice3D_Left;
	Transform _trnPivotEffectTailLeft;
	Transform _trnPivotEffectLeft1;
	Transform _trnPivotEffectLeft2;
	Transform _trnPivotDice3D_Right;
	Transform _trnPivotEffectTailRight;
	Transform _trnPivotEffectRight1;
	Transform _trnPivotEffectRight2;
	TextureGuider _textureGuider;
	UnityEngine.Animation _aniStar;
	UIScrollView _scrollView;
	UIGrid _grid;
	float _scrollViewOriginPosY;

	UIButton[] _btnCompose;
	Transform _trnDiceRoot;

	string _swingSoundName;
	string _boundSoundName;
	string _spcialBoundSoundName;
	GameObject[] _goNewAbilityEffect = new GameObject[MAX_INFO_COUNT];
	/// <summary>
	/// Cached by SetUI_DiceDustCountAndButton and read later by OnButton_btnCompose and
	/// ShowResultToast.
	/// </summary>
	int _curOwnDiceDustCount;
	long _needDiceDustCount;
	long _needGold;
	/// <summary>
	/// Grade seen at the previous Refresh. Refresh compares it with the fresh grade to find newly
	/// unlocked abilities.
	/// </summary>
	int _curDiceGrade;
	int _layer_ui_2;
	/// <summary>
	/// Makes SetDice3D_Model build the models and effects only once for each popup instance, even
	/// though Refresh calls it every time.
	/// </summary>
	bool _isDice3DModelCreated;

	public override void Initialize() {
		InitComponent();
	}

	void InitComponent() {
		_lblPoupName = util.GetComponent<UILabel>(gameObject, "Title/label");
		_lblDiceName = util.GetComponent<UILabel>(gameObject, "LeftInfo/DiceName/label");
		_aniDice = util.GetComponent<UnityEngine.Animation>(gameObject, "LeftInfo/Dice/dice_3d");
		_trnPivotDice3D_Left = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_left/dice_r").transform;
		_trnPivotEffectTailLeft = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_left/dice_r/dice_effect_tail_left").transform;
		_trnPivotEffectLeft1 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_left").transform;
		_trnPivotEffectLeft2 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_left2").transform;
		_trnPivotDice3D_Right = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_right/dice_r").transform;
		_trnPivotEffectTailRight = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_right/dice_r/dice_effect_tail_right").transform;
		_trnPivotEffectRight1 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_right").transform;
		_trnPivotEffectRight2 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_right2").transform;
		_trnDiceRoot = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_center").transform;

		_trnPivotDice3D_Right = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_right/dice_r").transform;

		_textureGuider = util.GetComponent<TextureGuider>(gameObject, "LeftInfo/star_info/Stars_ani");
		// A single loop of six fills all three sets. The i < 5 and i < 4 guards keep the smaller
		// arrays in range. Names are one-based with two digits, e.g. i = 0 gives "6star_01".
		for (int i = 0; i < 6; ++i) {
			_txtrStar6[i] = util.GetComponent<UITexture>(gameObject, string.Format("LeftInfo/star_info/Stars_ani/6star_{0:00}", i + 1));

			if (i < 5) {
				_txtrStar5[i] = util.GetComponent<UITexture>(gameObject, string.Format("LeftInfo/star_info/Stars_ani/5star_{0:00}", i + 1));
			}

			if (i < 4) {
				_txtrStar4[i] = util.GetComponent<UITexture>(gameObject, string.Format("LeftInfo/star_info/Stars_ani/4star_{0:00}", i + 1));
			}
		}
		_aniStar = util.GetComponent<UnityEngine.Animation>(gameObject, "LeftInfo/star_info/Stars_ani");
		_scrollView = util.GetComponent<UIScrollView>(gameObject, "RightInfo/Info/ScrollView");
		// Stored before any scrolling, because CoNewAbilityEffect measures every move from this
		// starting Y.
		_scrollViewOriginPosY = _scrollView.transform.localPosition.y;
		_grid = util.GetComponent<UIGrid>(gameObject, "RightInfo/Info/ScrollView/Grid");

		for (int i = 0; i < MAX_INFO_COUNT; ++i) {
			// Row objects are named Ability0 to Ability3, matching the array index.
			_goInfo[i] = util.Find(gameObject, string.Format("RightInfo/Info/ScrollView/Grid/Ability{0}/", i));
			_goBlind[i] = util.Find(_goInfo[i], "black_cover");
			_lblInfoName[i] = util.GetComponent<UILabel>(_goInfo[i], "lblName");
			_lblInfoDesc[i] = util.GetComponent<UILabel>(_goInfo[i], "lblDesc");
			_lblAbillityProb[i] = util.GetComponent<UILabel>(_goInfo[i], "lblAbillityProb");
			_lblAfterEnchant[i] = util.GetComponent<UILabel>(_goInfo[i], "AfterEnchant/lblAfterEnchant");
			// The new-ability effect child is optional. Rows without it keep a null entry, which
			// CoNewAbilityEffect skips.
			Transform trnEffect = _goInfo[i].transform.Find("eff_open_a3_active");
			if (trnEffect != null) {
				_goNewAbilityEffect[i] = trnEffect.gameObject;
				_goNewAbilityEffect[i].SetActive(false);
			}
		}

		_sldrDustCount = util.GetComponent<UIProgressBar>(gameObject, "RightInfo/DiceDust/Slider");
		_txtrDiceDust = util.GetComponent<UITexture>(gameObject, "RightInfo/DiceDust/imgDiceDust/txtrDiceDust");
		_lblDustCount = util.GetComponent<UILabel>(gameObject, "RightInfo/DiceDust/imgDiceDust/lblDustCount");
		_lblBtnComposeName = util.GetComponent<UILabel>(gameObject, "RightInfo/DiceDust/btnCompose/Compose/lblName");
		_lblBtnComposeValue = util.GetComponent<UILabel>(gameObject, "RightInfo/DiceDust/btnCompose/Compose/price/lblValue");
		_btnCompose = util.GetComponents<UIButton>(gameObject, "RightInfo/DiceDust/btnCompose");
		_goEff_btn_active = util.Find(gameObject, "eff_btn_active");

		// Lets the device back button call the same close handler as the close button.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btnClose", 0.0f, null);
	}

	public override void SetPopupArg(object arg) {
		base.SetPopupArg(arg);

		// The popup argument must be a boxed int, or the unboxing cast throws. The grade is
		// captured before the first Refresh, so that Refresh sees no grade change and plays no
		// reveal.
		_itemInfoID_Dice = (int)GetPopupArg();
		_curDiceGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
		Refresh(false, COMPOSE_RESULT_TOAST.NONE);
	}

	public void Refresh(bool isUpgrade, COMPOSE_RESULT_TOAST eComposeResultToast) {
		ITEM_DICE baseItemDice = null;
		DataManager.instance.GetItemInfo(_itemInfoID_Dice, out baseItemDice);
		// If the dice info is missing, nothing is redrawn and _curDiceGrade keeps its old value.
		if (baseItemDice == null) {
			return;
		}

		SetUI_Title();
		_lblDiceName.text = StringManager.Instance().GetString(baseItemDice.nameIndex);
		SetDice3D_Model(baseItemDice);
		int newDiceGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
		SetUI_StarCount(newDiceGrade, isUpgrade);
		SetUI_RightInfo(baseItemDice);
		SetUI_DiceDustCountAndButton();
		ShowResultToast(eComposeResultToast);

		// Ability counts at the old and new grade. For example, 2 abilities at the old grade and 3
		// at the new one start a reveal of row index 2.
		int curAbilityCount = DataManager.instance.GetDiceAbilityCount(_itemInfoID_Dice, _curDiceGrade);
		int newAbilityCount = DataManager.instance.GetDiceAbilityCount(_itemInfoID_Dice, newDiceGrade);
		if (newAbilityCount > curAbilityCount) {
			StartCoroutine(CoNewAbilityEffect(newAbilityCount));
		}

		// Stored only after the comparison above, so the next Refresh compares against this grade.
		_curDiceGrade = newDiceGrade;
	}

	public override void OnInitialized() {
		// Moves the dice animation object to the UI_2 layer. NGUITools.SetLayer applies the layer
		// to its children too.
		_layer_ui_2 = LayerMask.NameToLayer("UI_2");
		NGUITools.SetLayer(_aniDice.gameObject, _layer_ui_2);
	}

	void SetUI_Title() {
		// Not owning the dice selects one title string, owning it selects the other.
		USER_ITEM_DICE userItemDice = GameGlobal.Instance().Inventory.GetDice(_itemInfoID_Dice);
		if (userItemDice == null) {
            _lblPoupName.text = StringManager.Instance().GetString("s1659");
        } else {
            _lblPoupName.text = StringManager.Instance().GetString("s1665");
		}
	}

	/// <summary>
	/// Loads the dice prefab from "Model/Dice/" plus the upper-cased prefab name and places one
	/// copy at each of the two dice pivots, each with a random face rotation. Effect names are
	/// taken from index 5 of each DICE_EFFECT table. A name containing "/" is loaded as a full
	/// resource path. Any other name gets "Effect/Prefab/dice/" in front, e.g. "fx_a" becomes
	/// "Effect/Prefab/dice/fx_a".
	/// </summary>
	void SetDice3D_Model(ITEM_DICE baseItemDice) {
		if (_isDice3DModelCreated) {
			return;
		}
		// Cleared first, so PlayBounceSound_1 falls back to the regular bounce sound when there is
		// no special effect.
		_spcialBoundSoundName = null;

		GameObject prefabDice3D = ResourceManager.Load("Model/Dice/" + baseItemDice.prefabName.ToUpper()) as GameObject;
		GameObject goDice = ResourceManager.Instantiate(prefabDice3D, _trnPivotDice3D_Left);
		goDice.transform.localEulerAngles = GetRandomDice3DModelRotation();
		goDice = ResourceManager.Instantiate(prefabDice3D, _trnPivotDice3D_Right);
		goDice.transform.localEulerAngles = GetRandomDice3DModelRotation();

		DICE_EFFECT baseItemDiceEffect = DataManager.instance.GetDiceEffect(baseItemDice.itemInfoID);
		// The tail effect goes under both spinning dice pivots, so it follows each dice.
		if (!string.IsNullOrEmpty(baseItemDiceEffect.tailEffectName[5])) {
			if (baseItemDiceEffect.tailEffectName[5].Contains("/")) {
				prefabDice3D = ResourceManager.Load(baseItemDiceEffect.tailEffectName[5]) as GameObject;
			} else {
				prefabDice3D = ResourceManager.Load("Effect/Prefab/dice/" + baseItemDiceEffect.tailEffectName[5]) as GameObject;
			}
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectTailLeft);
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectTailRight);
		}
		// The global bounce effect gets one copy at the center root, which CoPlayAnimation hides
		// after the roll.
		if (!string.IsNullOrEmpty(baseItemDiceEffect.bounceGlobalEffectName[5])) {
			if (baseItemDiceEffect.bounceGlobalEffectName[5].Contains("/")) {
				prefabDice3D = ResourceManager.Load(baseItemDiceEffect.bounceGlobalEffectName[5]) as GameObject;
			} else {
				prefabDice3D = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", baseItemDiceEffect.bounceGlobalEffectName[5])) as GameObject;
			}
			ResourceManager.Instantiate(prefabDice3D, _trnDiceRoot);
		}
		// The special bounce effect also sets the special sound that PlayBounceSound_1 prefers. It
		// goes only to the first left and right effect pivots.
		if (!string.IsNullOrEmpty(baseItemDiceEffect.bounceSpecialEffectName[5])) {
			_spcialBoundSoundName = "Sound/" + baseItemDiceEffect.bounceSpecialSoundName[5];
			if (baseItemDiceEffect.bounceSpecialEffectName[5].Contains("/")) {
				prefabDice3D = ResourceManager.Load(baseItemDiceEffect.bounceSpecialEffectName[5]) as GameObject;
			} else {
				prefabDice3D = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", baseItemDiceEffect.bounceSpecialEffectName[5])) as GameObject;
			}
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectLeft1);
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectRight1);
		}
		// The regular bounce effect goes to all four effect pivots, so the first two pivots can
		// hold both it and the special effect.
		if (!string.IsNullOrEmpty(baseItemDiceEffect.bounceEffectName[5])) {
			if (baseItemDiceEffect.bounceEffectName[5].Contains("/")) {
				prefabDice3D = ResourceManager.Load(baseItemDiceEffect.bounceEffectName[5]) as GameObject;
			} else {
				prefabDice3D = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", baseItemDiceEffect.bounceEffectName[5])) as GameObject;
			}
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectLeft1);
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectLeft2);
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectRight1);
			ResourceManager.Instantiate(prefabDice3D, _trnPivotEffectRight2);
		}

		// Sound paths read by CoPlayAnimation and PlayBounceSound_1. They are set before the roll
		// coroutine starts below.
		_swingSoundName = "Sound/" + baseItemDice.swingSoundName;
		_boundSoundName = "Sound/" + baseItemDiceEffect.bounceSoundName[5];
		_isDice3DModelCreated = true;

		// Stopping first keeps only one roll running. The string form is needed because Unity's
		// StopCoroutine(string) stops only coroutines that were started by name.
		StopCoroutine("CoPlayAnimation");
		StartCoroutine("CoPlayAnimation");
	}

	void SetUI_RightInfo(ITEM_DICE baseItemDice) {
		int curDiceGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
		// The table maximum is reduced by one to compare it with the zero-based grade, which
		// SetUI_StarCount shows as grade + 1 stars. For example, enchantValueMax 6 makes grade 5
		// the top grade.
		int enchantValueMax = DataManager.instance.GetDiceEnchantInfo(_itemInfoID_Dice).enchantValueMax - 1;
		int enchantValueMin = DataManager.instance.GetDiceEnchantInfo(_itemInfoID_Dice).enchantValueMin - 1;
		bool isOwnDice = GameGlobal.Instance().Inventory.IsOwnDice(_itemInfoID_Dice);
		int nAbillityID;
		long nAbillityValue = 0;
		for (int i = 0; i < MAX_INFO_COUNT; ++i) {
			DataManager.instance.GetDiceAbility(
				baseItemDice.abilityIndex,
				i,
				_itemInfoID_Dice,
				curDiceGrade,
				out nAbillityID,
				out nAbillityValue
				);

			// A negative ability id means this slot has no ability, so the row is hidden.
			if (nAbillityID < 0) {
				_goInfo[i].SetActive(false);
				continue;
			} else {
				// The black cover stays on when the ability has no positive value at the current
				// grade.
				_goBlind[i].SetActive(nAbillityValue <= 0);
			}

			ABILITY_TYPE eAbillityType = (ABILITY_TYPE)nAbillityID;
			_lblInfoName[i].text = StringManager.Instance().GetAbilityName(eAbillityType);
			_lblInfoDesc[i].text = StringManager.Instance().GetAbilityDesc(eAbillityType);

			string strCurEnchantLevelProb = string.Empty;
			// Three text forms. If the dice is not owned, the create format shows the current
			// value. If it is owned at the top grade, only the current value is shown. Otherwise
			// the current value is shown next to the value at grade + 1.
			if (!isOwnDice) {
				strCurEnchantLevelProb = StringManager.Instance().GetSpecialString("dice_trigger_create", nAbillityValue);
			} else {
				if (curDiceGrade == enchantValueMax) {
					strCurEnchantLevelProb = StringManager.Instance().GetSpecialString("dice_trigger", nAbillityValue);
				} else {
					int t;
					long v = 0;
					DataManager.instance.GetDiceAbility(
						baseItemDice.abilityIndex,
						i,
						_itemInfoID_Dice,
						curDiceGrade + 1,
						out t,
						out v
						);
					strCurEnchantLevelProb = StringManager.Instance().GetSpecialString("dice_trigger_up", nAbillityValue, v);
				}
			}

			_lblAbillityProb[i].text = strCurEnchantLevelProb;

			string strAfterEnchantLevelProb = "-";

			// The second column shows the max-level string at the top grade. Otherwise it shows
			// the value at the top grade, not at the next grade.
			if (curDiceGrade == enchantValueMax) {
				strAfterEnchantLevelProb = StringManager.Instance().GetString("dice_max_level");
			} else {
				DataManager.instance.GetDiceAbility(
					baseItemDice.abilityIndex,
					i,
					_itemInfoID_Dice,
					enchantValueMax,
					out nAbillityID,
					out nAbillityValue
					);

				strAfterEnchantLevelProb = StringManager.Instance().GetSpecialString("dice_trigger_5", nAbillityValue);
			}

			_lblAfterEnchant[i].text = strAfterEnchantLevelProb;
			// Set active again on each pass, because the hide branch above can switch a row off.
			_goInfo[i].SetActive(true);
		}
	}

	/// <summary>
	/// The cost index depends on ownership. An unowned dice uses its current grade, i.e. the
	/// creation cost. An owned dice uses the next grade, e.g. grade 2 reads the cost for grade 3.
	/// </summary>
	void SetUI_DiceDustCountAndButton() {
		USER_ITEM_DICE userItemDice = GameGlobal.Instance().Inventory.GetDice(_itemInfoID_Dice);
		if (userItemDice == null) {
			_lblBtnComposeName.text = StringManager.Instance().GetString("b1078"); ;
		} else {
			_lblBtnComposeName.text = StringManager.Instance().GetString("b1079"); ;
		}

		ITEM_DICE_DUST baseItemDiceDust;
		_curOwnDiceDustCount = GameGlobal.Instance().Inventory.GetOwnDiceDustCount(_itemInfoID_Dice);
		int curDiceGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
		int enchantValue = userItemDice == null ? curDiceGrade : curDiceGrade + 1;
		_needDiceDustCount = DataManager.instance.GetDiceEnchantDustNeedValue(_itemInfoID_Dice, enchantValue);
		_needGold = DataManager.instance.GetDiceEnchantGoldNeedValue(_itemInfoID_Dice, enchantValue);

		if (DataManager.instance.GetItemInfo(_itemInfoID_Dice, out baseItemDiceDust)) {
			string texturePath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.DICE_DUST, baseItemDiceDust.prefabName);
			UtilForNGUI.SetTexture2(_txtrDiceDust, texturePath);
		}

		// Shows owned over needed, e.g. 12 and 30 give "12/30". The slider uses the same two
		// numbers.
		_lblDustCount.text = string.Format("{0:0}/{1:0}", _curOwnDiceDustCount, _needDiceDustCount);
		UtilForNGUI.SetSliderValue(_sldrDustCount, _curOwnDiceDustCount, _needDiceDustCount);
		// A needed count of zero is treated as fully enchanted. The label and button text are
		// replaced, and the slider is forced full.
		if (_needDiceDustCount == 0) {
			_lblDustCount.text = StringManager.Instance().GetString("s1657");
			UtilForNGUI.SetSliderValue(_sldrDustCount, 1.0f, 1.0f);
			_lblBtnComposeName.text = StringManager.Instance().GetString("s1657");
		}

		// Zero gold shows "-". Any other amount uses group separators from the current culture,
		// e.g. 12500 gives "12,500".
		_lblBtnComposeValue.text = _needGold == 0 ? "-" : _needGold.ToString("N0");

		// Enchant Max Explicit Disable of Button
		DICE_ENCHANT_INFO diceEchantInfo = DataManager.instance.GetDiceEnchantInfo(_itemInfoID_Dice);
		// With enchantValueMax 6, grade 5 gives 6 >= 6 and the button is disabled. Grade 4 gives 5
		// and is left as it was.
		if (curDiceGrade + 1 >= diceEchantInfo.enchantValueMax) {
			UtilForNGUI.SetButtonEnable(_btnCompose, false);
		}

		// The button glow shows only when some dust is needed and the owned dust covers it.
		if (_needDiceDustCount == 0 || _curOwnDiceDustCount < _needDiceDustCount) {
			_goEff_btn_active.SetActive(false);
		} else if (_needDiceDustCount <= _curOwnDiceDustCount) {
			_goEff_btn_active.SetActive(true);
		}

	}

	void ShowResultToast(COMPOSE_RESULT_TOAST eComposeResultToast) {
		if (COMPOSE_RESULT_TOAST.NONE == eComposeResultToast) {
			return;
		}

		USER_ITEM_DICE userItemDice = GameGlobal.Instance().Inventory.GetDice(_itemInfoID_Dice);
		if (userItemDice == null) {
			GodLib.MLog.LogError("Should not come here!!! must exist userItemDice!!");
			return;
		}

		// Shown as a star count, so it is one above the zero-based grade.
		int diceGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice) + 1;
		
		ITEM_DICE tItem = null;
		DataManager.instance.GetItemInfo(_itemInfoID_Dice, out tItem);
		if (tItem == null) {
			return;
		}

		string diceName = StringManager.Instance().GetString(tItem.nameIndex);
		string toastMessage = string.Empty;
		switch (eComposeResultToast) {
			case COMPOSE_RESULT_TOAST.ENCHANTED: {
				// _needDiceDustCount was already refreshed earlier in the same Refresh, so zero
				// here means this enchant reached the top grade.
				if (_needDiceDustCount == 0) {
					toastMessage = StringManager.Instance().GetSpecialString("dice_maxupgrade", diceName, diceGrade);
				} else {
					toastMessage = StringManager.Instance().GetSpecialString("dice_upgrade", diceName, diceGrade);
				}

				break;
			}
		}

		if (!string.IsNullOrEmpty(toastMessage)) {
			PopupManager.ShowToast(toastMessage);
		}
	}

	/// <summary>
	/// Odd counts tint the 5-star set with the count and the 4-star set with count + 1. Even counts
	/// do the reverse and also tint the 6-star set with the count. For example, grade 3 gives 4
	/// stars: the 4-star set Purple, the 5-star set Gold, and the 6-star set Purple.
	/// </summary>
	void SetUI_StarCount(int grade, bool isUpgrade) {
		int starCount = grade + 1;
		if (starCount % 2 == 1) {
			SetUIFormat_StarCount(starCount, _textureGuider, _txtrStar5);
			SetUIFormat_StarCount(starCount + 1, _textureGuider, _txtrStar4);
		} else if (starCount % 2 == 0) {
			SetUIFormat_StarCount(starCount, _textureGuider, _txtrStar4);
			SetUIFormat_StarCount(starCount + 1, _textureGuider, _txtrStar5);
			SetUIFormat_StarCount(starCount, _textureGuider, _txtrStar6);
		}

		PlayStarAnimation(grade, isUpgrade);
	}

	/// <summary>
	/// Maps a star count to a TextureGuider key and applies that one texture to every sprite in the
	/// set. Counts outside 1 to 6 keep the Bronze default.
	/// </summary>
	void SetUIFormat_StarCount(
		int starCount,
		TextureGuider textureGuider,
		UITexture[] txtrStar) {

		Texture texture = null;
		string colorType = "Bronze";

		switch (starCount) {
			case 1:
			case 2: {
				colorType = "Bronze";
				break;
			}
			case 3: {
				colorType = "Blue";
				break;
			}
			case 4: {
				colorType = "Purple";
				break;
			}
			case 5: {
				colorType = "Gold";
				break;
			}
			case 6: {
				colorType = "Star_6";
				break;
			}
		}

		texture = textureGuider.GetTexture(colorType);

		for (int i = 0; i < txtrStar.Length; ++i) {
			txtrStar[i].mainTexture = texture;
		}
	}

	/// <summary>
	/// Picks the idle clip for the star count, defaulting to the 6-star clip. When isUpgrade is
	/// set, counts 2 to 6 use the matching upgrade clip instead, while count 1 keeps its idle clip.
	/// </summary>
	void PlayStarAnimation(int grade, bool isUpgrade) {
		int starCount = grade + 1;
		string animationName = "dice_dust_compose_stand_6star";

		switch (starCount) {
			case 1: {
				animationName = "dice_dust_compose_stand_1star";
				break;
			}
			case 2: {
				animationName = "dice_dust_compose_stand_2star";
				break;
			}
			case 3: {
				animationName = "dice_dust_compose_stand_3star";
				break;
			}
			case 4: {
				animationName = "dice_dust_compose_stand_4star";
				break;
			}
			case 5: {
				animationName = "dice_dust_compose_stand_5star";
				break;
			}
			case 6: {
				animationName = "dice_dust_compose_stand_6star";
				break;
			}
		}

		if (isUpgrade) {
			switch (starCount) {
				case 2: {
					animationName = "dice_dust_compose_upgrade_to_2star";
					break;
				}
				case 3: {
					animationName = "dice_dust_compose_upgrade_to_3star";
					break;
				}
				case 4: {
					animationName = "dice_dust_compose_upgrade_to_4star";
					break;
				}
				case 5: {
					animationName = "dice_dust_compose_upgrade_to_5star";
					break;
				}
				case 6: {
					animationName = "dice_dust_compose_upgrade_to_6star";
					break;
				}
			}
		}

		_aniStar.Play(animationName);
	}

	/// <summary>
	/// Stops the dice roll, runs the caller's okAction, closes the popup, and then restarts the
	/// dice scene's game guide if that scene is active.
	/// </summary>
	public void OnButton_btnClose(GameObject btnobj) {
		StopCoroutine("CoPlayAnimation");
		if (_PopupInfo.okAction != null)
			_PopupInfo.okAction();

		PopupManager.ClosePopupEx(_PopupInfo, gameObject);

		DiceSceneMessage diceMessage = GameGlobal.Instance().currentSceneMsg as DiceSceneMessage;
		if (diceMessage != null) {
			diceMessage.RestartGameGuide();
		}
	}

	public void OnButton_btn_info(GameObject btnobj) {
	}

	/// <summary>
	/// Checks run in order: the top-grade guard, the game-guide hook, gold, then dust. Only after
	/// all of them is a buy request sent for an unowned dice, or an enchant request for an owned
	/// one.
	/// </summary>
	public void OnButton_btnCompose(GameObject btnObj) {
		if (_needDiceDustCount == 0) {
			PopupManager.ShowToastID("최고 등급일때는 강화 버튼이 눌리면 안됨.");
			return;
		}

		USER_ITEM_OTHER userItemOther = GameGlobal.Instance().Inventory.GetOtherItem(ITEM_TYPE.ITEM_TYPE_DICE_DUST, _itemInfoID_Dice);
		if (userItemOther != null) {
			string additional = string.Format("{0},{1}", _itemInfoID_Dice, userItemOther.seq);
			// The guide hook runs only when a dust item exists. If the guide handles the touch,
			// the normal compose flow is skipped.
			if (GameGuideManager.Instance().OnTouchButton(gameObject.name, btnObj.name, "DICE_COMPOSE", additional)) {
				return;
			}
		}

		// check gold
		if (!util.CheckWallet(ITEM_TYPE.ITEM_TYPE_GOLD, _needGold, this)) {
			return;
		}

		// Not enough dust opens a locked OK/Cancel popup. Its OK closes this popup and switches to
		// the dice gacha scene.
		if (_needDiceDustCount > _curOwnDiceDustCount) {
			string strDisplayMsg = StringManager.Instance().GetString("s1975");

			PopupManager.ShowPopupEx(new PopupInfo {
				isLock = true,
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = strDisplayMsg,
				okAction = () => {
					PopupManager.ClosePopupEx(_PopupInfo, gameObject);
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_DICE_GACHA, false, false, false);
				}
			});
			return;
		}

		USER_ITEM_DICE userItem = GameGlobal.Instance().Inventory.GetDice(_itemInfoID_Dice);
		if (userItem == null) {
			// Create Dice
			USER_ITEM_OTHER itemOther = GameGlobal.Instance().Inventory.GetOtherItem(ITEM_TYPE.ITEM_TYPE_DICE_DUST, _itemInfoID_Dice);
			// Creation sends the dice item id with the dust item's seq. Enchanting, below, sends
			// the owned dice's seq instead.
			NetworkProcess.Instance().Send_CG_BUY_ITEM_DICE(_itemInfoID_Dice, itemOther.seq);
		} else {
			// Enchant Dice
			USER_ITEM_OTHER itemOther = GameGlobal.Instance().Inventory.GetOtherItem(ITEM_TYPE.ITEM_TYPE_DICE_DUST, _itemInfoID_Dice);
			NetworkProcess.Instance().Send_CG_ENCHANT_DICE(userItem.seq, itemOther.seq);
		}
	}

	/// <summary>
	/// Replays the roll. Stopping first keeps two rolls from overlapping.
	/// </summary>
	public void OnButton_btn_play(GameObject go) {
		StopCoroutine("CoPlayAnimation");
		StartCoroutine("CoPlayAnimation");
	}

	/// <summary>
	/// Stops the clip and waits one frame before the roll. The bounce sounds run in a parallel
	/// coroutine timed from the roll start. After the roll clip ends, the bounce effect pivots and
	/// the center root are hidden.
	/// </summary>
	IEnumerator CoPlayAnimation() {
		_aniDice.Stop();
		yield return null;

		SoundManager.instance.Play(new SoundInfo {
			soundName = _swingSoundName,
			isBGM = false
		});

		StopCoroutine("PlayBounceSound_1");
		StartCoroutine("PlayBounceSound_1");

		yield return util.WaitAnimation(_aniDice, "dice_dust_compose_dice_3d_roll");

		_trnPivotEffectLeft1.gameObject.SetActive(false);
		_trnPivotEffectLeft2.gameObject.SetActive(false);
		_trnPivotEffectRight1.gameObject.SetActive(false);
		_trnPivotEffectRight2.gameObject.SetActive(false);
		_trnDiceRoot.gameObject.SetActive(false);
	}

	/// <summary>
	/// Bounce sounds are timed from the roll start. At 1.0 s the special sound plays, or the
	/// regular one if there is no special sound, together with the regular sound. At 1.4 s the
	/// regular sound plays once more.
	/// </summary>
	IEnumerator PlayBounceSound_1() {
		yield return new WaitForSeconds(1.0f);
		MLog.Log("PlayBounceSound_1-1");

		if (_spcialBoundSoundName != null) {
			SoundManager.instance.Play(new SoundInfo {
				soundName = _spcialBoundSoundName,
				isBGM = false
			});
		} else {
			SoundManager.instance.Play(new SoundInfo {
				soundName = _boundSoundName,
				isBGM = false
			});
		}

		SoundManager.instance.Play(new SoundInfo {
			soundName = _boundSoundName,
			isBGM = false
		});

		yield return new WaitForSeconds(0.4f);
		MLog.Log("PlayBounceSound_1-2");
		SoundManager.instance.Play(new SoundInfo {
			soundName = _boundSoundName,
			isBGM = false
		});
	}

	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so the result is 1 to 6. Each value picks
	/// one rotation of 90, 180 or 270 degrees about x or z.
	/// </summary>
	Vector3 GetRandomDice3DModelRotation() {
		Vector3 vecRotation = new Vector3();
		int randomNumber = Random.Range(1, 7);
		switch (randomNumber) {
			case 1: {
				vecRotation.x = 90;
				break;
			}
			case 2: {
				vecRotation.x = 180;
				break;
			}
			case 3: {
				vecRotation.x = 270;
				break;
			}
			case 4: {
				vecRotation.z = 90;
				break;
			}
			case 5: {
				vecRotation.z = 180;
				break;
			}
			case 6: {
				vecRotation.z = 270;
				break;
			}
		}

		return vecRotation;
	}

	/// <summary>
	/// Resets the scroll view, waits a frame for the layout, and lifts panel restriction so the
	/// view can move past its bounds. The row at newAbilityCount - 1 is the new one, e.g. a count
	/// of 3 reveals row 2.
	/// </summary>
	IEnumerator CoNewAbilityEffect(int newAbilityCount) {
		_scrollView.ResetPosition();
		yield return null;
		_scrollView.restrictWithinPanel = false;

		int infoIndex = newAbilityCount - 1;
		_goBlind[infoIndex].SetActive(true);

		UIPanel panel = _scrollView.GetComponent<UIPanel>();
		Vector2 panelOriginOffset = panel.clipOffset;

		// The scroll needed is the rows' total height minus the visible clip height, never below
		// zero. For example, cell height 100, 4 rows and a 300 clip give diffY 100.
		float toNewAbilityCellHeight = _grid.cellHeight * newAbilityCount;
		float displaySize = toNewAbilityCellHeight;
		float panelViewY = _scrollView.panel.baseClipRegion.w;
		float diffY = displaySize - panelViewY;
		diffY = Mathf.Max(0, diffY);

		float targetY = _scrollViewOriginPosY + diffY;
		// SpringVal eases the value toward the target and sets moveFinished through its callback.
		// Each frame, the loop copies the value into the view's Y and shifts clipOffset the
		// opposite way, so the clip window stays put while the content moves.
		SpringVal springVal = util.GetOrAddComponent<SpringVal>(_scrollView.gameObject);
		bool moveFinished = false;
		springVal._TargetVal = targetY;
		springVal.enabled = true;
		springVal._OnFinished = () => {
			moveFinished = true;
		};

		while (!moveFinished) {
			_scrollView.transform.localPosition = new Vector3(
				_scrollView.transform.localPosition.x,
				springVal._CurVal,
				_scrollView.transform.localPosition.z);

			float diffPosY = _scrollViewOriginPosY - _scrollView.transform.localPosition.y;
			panel.clipOffset = new Vector2(
				panelOriginOffset.x,
				panelOriginOffset.y + diffPosY
				);
			yield return null;
		}

		// Sets the final offset exactly from diffY, instead of relying on the spring's last frame.
		panel.clipOffset = new Vector2(
			panelOriginOffset.x,
			panelOriginOffset.y - diffY
			);

		// The unlock effect and its sound play only for rows that have the optional effect child.
		if (_goNewAbilityEffect[infoIndex] != null) {
			_goNewAbilityEffect[infoIndex].SetActive(true);
			SoundManager.instance.Play(new SoundInfo {
				soundName = "Sound/FX_Dice6Upgrade",
				isBGM = false
			});
		}

		// Uncovers the new row and restores panel restriction after the move.
		_goBlind[infoIndex].SetActive(false);
		_scrollView.restrictWithinPanel = true;
	}

	/// <summary>
	/// True only when the given id matches the dice this popup shows.
	/// </summary>
	public bool CheckTutorialMode(int ItemInfoID_Dice) {
		if (_itemInfoID_Dice != ItemInfoID_Dice)
			return false;

		return true;
	}
}
