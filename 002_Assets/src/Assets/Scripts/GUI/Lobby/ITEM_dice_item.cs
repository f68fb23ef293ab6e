/*
 * Drives one dice slot in the lobby dice list. Awake caches the slot's child widgets by path and
 * wires the click handlers; Initialize then stores the dice ID, renames the object and calls
 * Refresh. Refresh rereads the dice's table row and the player's copy from the inventory, then
 * redraws the title, image, equipped state, stars, dust progress and new marker. The select button
 * sends an equip request for an owned, unequipped copy, while tapping the dice or the plus button
 * opens the dust compose popup if it is not already open.
 */
using UnityEngine;

public class ITEM_dice_item : MonoBehaviour {
	public ITEM_DICE _itemDice;
	public USER_ITEM_DICE _userItemDice;
	/// <summary>
	/// Key for every table, inventory and equip lookup in this slot; it is set only in Initialize,
	/// so Refresh reads the dice chosen there.
	/// </summary>
	public int _itemInfoID_Dice { get; private set; }
	bool _isInfo = false;
	GUIdice _guiDice;

	//info_type
	UILabel _lblTitleLabel;

	//dice_slot
	GameObject _goDice;
	UITexture _txtrDiceImg;
	UIGrid _gridStar;
	/// <summary>
	/// Six star slots, filled in InitComponent from the children named 01 to 06 under the star
	/// grid.
	/// </summary>
	UITexture[] _txtrStar = new UITexture[6];
	TextureGuider _textureGuider;

	UILabel _lblDiceDustCount;
	UITexture _txtrDiceDust;
	UIProgressBar _progressDiceDust;

	GameObject _goEff_btn_active;
	GameObject _goBtnPlusOn;
	GameObject _goBtnPlusOff;

	GameObject _goTimeRewardCount;
	UILabel _lblTimeRewardCount;

	GameObject _goTimeRewardOn;
	GameObject _goTimeRewardCaution;
	UILabel _lblTimeRewardCaution;

	GameObject _goBtnSelect;
	GameObject _goBtnSelected;
	GameObject _goBtnDisable;

	GameObject _goNew;

	Animation _animation;
	/// <summary>
	/// Equip effect instance owned by this slot; SetDiceSelected destroys it before every state
	/// change, so at most one exists at a time.
	/// </summary>
	GameObject _equipEffect;

	/// <summary>
	/// Needs Awake to have run first, because SetInfoPanel and Refresh write to the cached widgets.
	/// </summary>
	public void Initialize(GUIdice guiDice, ITEM_DICE diceInfo)
	{
		_guiDice = guiDice;
		_itemInfoID_Dice = diceInfo.itemInfoID;

		gameObject.name = string.Format("DICE_ITEM_{0}", _itemInfoID_Dice);

		// With false this already runs SetUI_DiceDust once, and Refresh then runs it a second
		// time.
		SetInfoPanel(false);

		Refresh();
	}

	public void Refresh()
	{
		// keep variables
		_itemDice = DataManager.instance._itemDiceMap[_itemInfoID_Dice];
		_userItemDice = GameGlobal.Instance().Inventory.GetDice(_itemInfoID_Dice);
		// An unowned dice gets an empty record so later seq reads never hit null; the seq > 0 test
		// below keeps an unset equipped seq from matching it.
		if (_userItemDice == null) _userItemDice = new USER_ITEM_DICE();

		// Title
		_lblTitleLabel.text = StringManager.Instance().GetString(_itemDice.nameIndex);

		// Dice Img
		string diceImgName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.SHOP, _itemDice.prefabName);
		UtilForNGUI.SetTexture2(_txtrDiceImg, diceImgName);

		// Select - 장착 상태
		if (GameGlobal.Instance().EquipInfo.dice.seq > 0 && GameGlobal.Instance().EquipInfo.dice.seq == _userItemDice.seq) SetDiceSelected(true);
		else SetDiceSelected(false);

		// Star Count, 없을 경우 무조건 0별.
		int curGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
		SetUI_StarCount(curGrade);

		// Dice Dust
		SetUI_DiceDust();

		bool isNewItem = DataManager.instance._gameToolManager.IsNewItem (GAMETOOL_ITEM_TYPE.GIT_DICE, _itemInfoID_Dice);
		_goNew.SetActive (isNewItem);
	}

	/// <summary>
	/// The selected overlay follows val for any dice. An owned dice shows the select button only
	/// when not selected, while an unowned dice shows the disabled button instead. The effect is
	/// always rebuilt from scratch.
	/// </summary>
	public void SetDiceSelected(bool val)
	{
		_goDice.SetActive(true);
		_goBtnSelected.SetActive(val);

		if (GameGlobal.Instance().Inventory.IsOwnDice(_itemInfoID_Dice))
		{
			_goBtnSelect.SetActive(!val);
			_goBtnDisable.SetActive(false);
		}
		else
		{
			_goBtnSelect.SetActive(false);
			_goBtnDisable.SetActive(!val);
		}

		if(_equipEffect != null) {
			Destroy(_equipEffect);
			_equipEffect = null;
		}
		if(val) {
			// Play only when not already playing, so reselecting does not restart the idle loop.
			if(!_animation.IsPlaying("lobby_dice_idle")) _animation.Play("lobby_dice_idle");

			GameObject fxBead = util.Find(gameObject, "dice_slot/SocFX_dice_selected");

			// No effect is made when the socket child is missing or the table row has no effect
			// name.
			if(fxBead != null && !string.IsNullOrEmpty(_itemDice.equipEffect)) {
				GameObject fxPrefab = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/" + _itemDice.equipEffect) as GameObject;
				if(fxPrefab != null) {
					_equipEffect = ResourceManager.Instantiate(fxPrefab, fxBead.transform, fxBead.layer);
					_equipEffect.SetActive(true);
				}
			}
		} else {
			// Stop alone leaves the dice frozen mid-pose; sampling time 0 with the clip briefly
			// enabled snaps the image back to the first frame, and disabling it again keeps it
			// still.
			if(_animation.IsPlaying("lobby_dice_idle")) {
				_animation.Stop();
				_animation["lobby_dice_idle"].time = 0.0f;
				_animation["lobby_dice_idle"].enabled = true;
				_animation.Sample();
				_animation["lobby_dice_idle"].enabled = false;
			}
		}
	}
	

	#region INITTIALIZE
	// Sequence 1
	void Awake()
	{	
		InitComponent();
	}

    // info_Type
    void InitComponent()
    {
        _lblTitleLabel = util.GetComponent<UILabel>(gameObject, "title/label");

		//dice_slot
		_goDice = util.Find(gameObject, "dice_slot/dice");
		_txtrDiceImg = util.GetComponent<UITexture>(gameObject, "dice_slot/dice/img_dice");
		
		_gridStar = util.GetComponent<UIGrid>(gameObject, "dice_slot/star_info/Stars");
		_textureGuider = util.GetComponent<TextureGuider>(gameObject, "dice_slot/star_info/Stars");

		_lblDiceDustCount = util.GetComponent<UILabel>(gameObject, "DiceDustCount/lblDustCount");
		_txtrDiceDust = util.GetComponent<UITexture>(gameObject, "DiceDustCount/txtrDiceDust");

		_progressDiceDust = util.GetComponent<UIProgressBar>(gameObject, "ProgressDiceDust");

		_goBtnPlusOn = util.Find(gameObject, "btn_plus/sp_on");
		_goBtnPlusOff = util.Find(gameObject, "btn_plus/sp_off");

		_goEff_btn_active = util.Find(gameObject, "eff_btn_active");

		_goBtnSelect = util.Find(gameObject, "btn_select");
		_goBtnSelected = util.Find(gameObject, "btn_selected");
		_goBtnDisable = util.Find(gameObject, "btn_disable");

		_goNew = util.Find (gameObject, "ico_new");

		// Taken from the dice image object, so _txtrDiceImg must be found before this line.
		_animation = _txtrDiceImg.GetComponent<Animation>();

		for ( int i = 0; i < 6; i++ )
		{
			int index = i + 1;
			// The {0:00} format pads the index, so i = 0 gives the path ending "Stars/01".
			_txtrStar[i] = util.GetComponent<UITexture>(gameObject, string.Format("dice_slot/star_info/Stars/{0:00}", index));
		}

		// The dice tap and the plus button share one handler, so both open the dust compose popup.
		UIEventListener.Get(_goDice).onClick = OnClick_btnDiceDust;
		UtilForNGUI.ButtonEventSet(this, "btn_plus", OnClick_btnDiceDust);
		UtilForNGUI.ButtonEventSet(this, "btn_select", OnClick_btn_select);
	}
	#endregion

	#region INFO_PANEL
	void SetInfoPanel(bool val)
	{
		_isInfo = val;

		if (_isInfo)
		{
			_goEff_btn_active.SetActive(false);
		}
		else
		{
			SetUI_DiceDust();
		}
	}
	#endregion

	void SetUI_StarCount(int grade)
	{
		SetUIFormat_StarCount(grade, _textureGuider, _txtrStar, _gridStar);
	}

	void SetUI_DiceDust()
	{
		// Dust Icon
		int dustItemInfoId = DataManager.instance.GetDiceDustItemInfoID(_itemInfoID_Dice);
		ITEM_DICE_DUST diceDustInfo;
		if(DataManager.instance.GetItemInfo(dustItemInfoId, out diceDustInfo))
		{
			string iconName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.DICE_DUST, diceDustInfo.prefabName);
			UtilForNGUI.SetTexture2(_txtrDiceDust, iconName);
		}

		// Dust Cnt
		int diceDustCnt = GameGlobal.Instance().Inventory.GetOwnDiceDustCount(_itemInfoID_Dice);

		// Dust Max
		int curGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
		// An owned dice measures progress toward the next grade, and an unowned one toward its
		// current grade. For example, an owned dice at grade 2 shows the dust needed for grade 3.
		int nextGrade = (!GameGlobal.Instance().Inventory.IsOwnDice(_itemInfoID_Dice) ? curGrade : curGrade + 1);
		long diceDustMaxCnt = DataManager.instance.GetDiceEnchantDustNeedValue(_itemInfoID_Dice, nextGrade);

		// Dust Cnt Max
		UtilForNGUI.SetSliderValue(_progressDiceDust, diceDustCnt, diceDustMaxCnt);

		// Dust Progress
		_lblDiceDustCount.text = string.Format("[FED841]{0:0}[-]/{1:0}", diceDustCnt, diceDustMaxCnt);

		// A zero need means there is no next grade. The count text is replaced by a fixed string
		// and the bar is forced full.
		if (diceDustMaxCnt == 0)
		{
			_lblDiceDustCount.text = StringManager.Instance().GetString("s1657");
			UtilForNGUI.SetSliderValue(_progressDiceDust, 1.0f, 1.0f);
		}

		// With a zero need this branch is always taken for a non-negative count, so the inner
		// check turns the plus button off instead of on.
		if (diceDustCnt >= diceDustMaxCnt)
		{
			// 다음 등급이 없는 상황. XX/XX 표현 하그와 바 꽉차게 만드는거만..
			if (diceDustMaxCnt == 0)
			{
				_goEff_btn_active.SetActive(false);
				
				_goBtnPlusOn.SetActive(false);
				_goBtnPlusOff.SetActive(true);
			}
			else
			{
				// 더스트 강화.
				_goEff_btn_active.SetActive(true);

				_goBtnPlusOn.SetActive(true);
				_goBtnPlusOff.SetActive(false);
			}
		}
		else
		{
			// 더스트 부족
			_goEff_btn_active.SetActive(false);

			_goBtnPlusOn.SetActive(false);
			_goBtnPlusOff.SetActive(true);
		}
	}

	public void SetUIFormat_StarCount(int grade, TextureGuider textureGuider, UITexture[] txtrStar, UIGrid gridStar)
	{
		// Grades count from zero, so grade 2 shows three stars, and grade 5 or more shows all six.
		int homeGrade = grade + 1;

		// Every star shares one texture chosen by grade; any value not listed below keeps
		// "Bronze".
		Define.DICE_GRADE_TYPE curGradeType = ((Define.DICE_GRADE_TYPE)grade);
		
		Texture diceStarTexture = null;
		string bgTextureName = "Bronze";
		
		switch (curGradeType)
		{
		case Define.DICE_GRADE_TYPE.DICE_GRADE_TYPE_BEGIN: bgTextureName = "Bronze"; break;
		case Define.DICE_GRADE_TYPE.DICE_GRADE_TYPE_2: bgTextureName = "Bronze"; break;
		case Define.DICE_GRADE_TYPE.DICE_GRADE_TYPE_3: bgTextureName = "Blue"; break;
		case Define.DICE_GRADE_TYPE.DICE_GRADE_TYPE_4: bgTextureName = "Purple"; break;
		case Define.DICE_GRADE_TYPE.DICE_GRADE_TYPE_5: bgTextureName = "Gold"; break;
		case Define.DICE_GRADE_TYPE.DICE_GRADE_TYPE_6: bgTextureName = "Star_6"; break;
		}

		diceStarTexture = textureGuider.GetTexture(bgTextureName);
		
		for ( int i = 0; i < txtrStar.Length; i++ )
		{
			txtrStar[i].mainTexture = diceStarTexture;

			if ( i < homeGrade )
			{
				txtrStar[i].gameObject.SetActive(true);
			}
			else
			{
				txtrStar[i].gameObject.SetActive(false);
			}
		}

		// Makes the grid lay the stars out again after some were hidden.
		gridStar.repositionNow = true;
	}

	#region BUTTON_CLICK

	void OnClick_btn_select(GameObject btnObj)
	{
		// Nothing is sent when this copy is already equipped.
		if (_userItemDice.seq == GameGlobal.Instance().EquipInfo.dice.seq)
		{
			return;
		}

		if (!GameGlobal.Instance().Inventory.IsOwnDice(_itemInfoID_Dice))
		{
			return;
		}

		// Only the request is sent here; the select buttons change when SetDiceSelected or Refresh
		// runs again.
		NetworkProcess.Instance().Send_CG_EQUIP_USER_DICE(_userItemDice.seq);
	}

	void OnClick_btnDiceDust(GameObject btnObj)
	{
		// Stops a second dust popup from opening while one is already open.
		if (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.DICE_DUST_COMPOSE) != null)
		{
			return;
		}

		PopupInfo info = new PopupInfo();
		info.popupType = PopupManager.POPUPTYPE.DICE_DUST_COMPOSE;
		// The popup receives the dice table ID, not the inventory seq.
		info.arg = _itemInfoID_Dice;

		PopupManager.ShowPopupEx(info);
	}
	#endregion
}
