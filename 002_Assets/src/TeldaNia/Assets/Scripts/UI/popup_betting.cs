/*
 * Runs the in-game popup where the player picks no bet, a low bet or a high bet on one block,
 * previews the resulting toll and fee, and reports the choice back to _main when it closes. Awake
 * looks up the child widgets and binds their clicks, and Show resets the selection for a given
 * block and raises the player's HUD. The three Select methods set _bettingType to 0, 1 or 2 and
 * recompute the preview. Close lowers the HUD, plays the out animation and then calls
 * _main.OnUseBetting with the stored type. Show must run before any Select method, because those
 * methods read _block and _blockID, which only Show sets.
 */
using UnityEngine;
using System.Collections;

public class popup_betting : popup_base
{
    public popup_betting()
    {
        // The back button is not allowed to close this popup directly; Show instead registers it
        // to call Cancel.
        _PopupType = INGAME_POPUP.POPUP_BETTING;
        _IsBackBtnClosed = false;
    }

    /// <summary>
    /// 0 means no bet, 1 means low and 2 means high. This value is read by Close and
    /// GetBettingType, and Show does not reset it.
    /// </summary>
    int _bettingType;
    int _blockID;
    ingame_main.Block _block;
    GameObject _goBlock;

    GameObject _goBG;

    GameObject _goBtnNoneBetting;
    GameObject _goBtnLowBetting;
    GameObject _goBtnHighBetting;

    GameObject _goSelectNoneBetting;
    GameObject _goSelectLowBetting;
    GameObject _goSelectHighBetting;

    GameObject _goSelectButtonLeft_None;
    GameObject _goSelectButtonLeft_Low;
    GameObject _goSelectButtonLeft_High;

    // 베팅 ON 버튼
    // 이새끼들은 보였다 안보였다 함
    GameObject _goBtnBettingOn;
    GameObject _goBtnBettingOff;
    GameObject _goBtnBettingNone;

    UILabel _nowTollLabel;
    UILabel _applyTollLabel;

    UILabel _bettingFeeLabel;

    /// <summary>
    /// Stays 0 unless the room's dayBuffIndex is 3, in which case Awake sets it to 1. It is then
    /// added to each betting table multiplier, so a table value of 2 becomes 3.
    /// </summary>
    double _bettingTodayEffectValue;
    void Awake()
    {
        _goBG = util.Find(gameObject, "sp_bg");
        _goBtnNoneBetting = util.FindChildRecursive(this.gameObject.transform, "betting_button_icon_x1").gameObject;
        _goSelectNoneBetting = util.FindChildRecursive(_goBtnNoneBetting.transform, "img_select").gameObject;
        _goSelectButtonLeft_None = util.FindChildRecursive(_goBtnNoneBetting.transform, "button_left", true).gameObject;
        // NGUI binds the handler by method name through reflection, so renaming SelectNoneBetting,
        // SelectLowBetting, SelectHighBetting or Ok breaks these clicks without a compile error.
        UIEventTrigger eventTrig = _goBtnNoneBetting.AddComponent<UIEventTrigger>();
        EventDelegate eventDeg = new EventDelegate();
        eventDeg.Set(this, "SelectNoneBetting");
        eventTrig.onClick.Add(eventDeg);
        //-----------------------------
        _goBtnLowBetting = util.FindChildRecursive(this.gameObject.transform, "betting_button_icon_x2", true).gameObject;
        _goSelectLowBetting = util.FindChildRecursive(_goBtnLowBetting.transform, "img_select").gameObject;
        _goSelectButtonLeft_Low = util.FindChildRecursive(_goBtnLowBetting.transform, "button_left", true).gameObject;
        eventTrig = _goBtnLowBetting.AddComponent<UIEventTrigger>();
        eventDeg = new EventDelegate();
        eventDeg.Set(this, "SelectLowBetting");
        eventTrig.onClick.Add(eventDeg);
        //-----------------------------
        _goBtnHighBetting = util.FindChildRecursive(this.gameObject.transform, "betting_button_icon_x4").gameObject;
        _goSelectHighBetting = util.FindChildRecursive(_goBtnHighBetting.transform, "img_select").gameObject;
        _goSelectButtonLeft_High = util.FindChildRecursive(_goBtnHighBetting.transform, "button_left", true).gameObject;
        eventTrig = _goBtnHighBetting.AddComponent<UIEventTrigger>();
        eventDeg = new EventDelegate();
        eventDeg.Set(this, "SelectHighBetting");
        eventTrig.onClick.Add(eventDeg);
        //-----------------------------

        eventDeg = new EventDelegate();
        eventDeg.Set(this, "Ok");
        _goBtnBettingOff = util.FindChildRecursive(this.gameObject.transform, "betting_button_off").gameObject;

        _goBtnBettingOn = util.FindChildRecursive(this.gameObject.transform, "betting_button_on").gameObject;
        eventTrig = _goBtnBettingOn.AddComponent<UIEventTrigger>();
        eventTrig.onClick.Add(eventDeg);

        _goBtnBettingNone = util.FindChildRecursive(this.gameObject.transform, "betting_button_none").gameObject;
        eventTrig = _goBtnBettingNone.AddComponent<UIEventTrigger>();
        eventTrig.onClick.Add(eventDeg);

        _nowTollLabel = util.FindChildRecursive(this.gameObject.transform, "text_now_toll").gameObject.GetComponent<UILabel>();
        _applyTollLabel = util.FindChildRecursive(this.gameObject.transform, "text_apply_toll").gameObject.GetComponent<UILabel>();
        _bettingFeeLabel = util.FindChildRecursive(_goBtnBettingOn.transform, "betting_fee").gameObject.GetComponent<UILabel>();

        // In free play types the on button shows the FREE image in place of the fee label.
        if ( DataManager.instance.IsPlayTypeFree( (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) )
        {
            util.FindChildRecursive(_goBtnBettingOn.transform, "img_text_FREE").gameObject.SetActive(true);
            util.FindChildRecursive(_goBtnBettingOn.transform, "betting_fee").gameObject.SetActive(false);
        }
        else
        {
            util.FindChildRecursive(_goBtnBettingOn.transform, "img_text_FREE").gameObject.SetActive(false);
            util.FindChildRecursive(_goBtnBettingOn.transform, "betting_fee").gameObject.SetActive(true);
        }

        // Swaps the multiplier sprites from x2 to x3 and from 4x to x5 so the pictures match the
        // extra 1 held in _bettingTodayEffectValue.
        if (GameGlobal.Instance().RoomInfo.dayBuffIndex == 3)
        {
            _bettingTodayEffectValue = 1d;
            util.Find(_goBtnLowBetting, "img_x2").GetComponent<UISprite>().spriteName = "img_x3";
            util.Find(_goBtnLowBetting, "complete_type/img_x2").GetComponent<UISprite>().spriteName = "img_x3";

            util.Find(_goBtnHighBetting, "img_4x").GetComponent<UISprite>().spriteName = "img_x5";
            util.Find(_goBtnHighBetting, "disabled_type/img_4x").GetComponent<UISprite>().spriteName = "img_x5";
        }
    }

    /// <summary>
    /// The joy arrow image is toggled only in paid play types. In free play it keeps whatever state
    /// it already had.
    /// </summary>
    void ShowBtnBettingOn(bool bShow)
    {
        _goBtnBettingOn.SetActive(bShow);

        if( !DataManager.instance.IsPlayTypeFree( (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType ) )
        {
            util.Find( _goBtnBettingOn, "img_joy_arrow" ).SetActive( bShow );
        }
    }

    /// <summary>
    /// Also shows the base popup and starts the HUD move. curJoyMoney is used only to decide
    /// whether the high bet button looks disabled.
    /// </summary>
    public void Show(int blockID, long curJoyMoney)
    {
        _goBG.SetActive(true);
        BackButtonController.instance.AddComponentEvent(this, "Cancel");
        _blockID = blockID;
        _block = _main.GetBlock(_blockID);
        _goBlock = _main.GetRegion(_blockID);

		// Clears any previous selection so the popup always opens in the off state, showing
		// neither the on button nor the none button.
		_goSelectNoneBetting.SetActive(false);
		_goSelectLowBetting.SetActive(false);
		_goSelectHighBetting.SetActive(false);

        _goSelectButtonLeft_None.SetActive(true);
        _goSelectButtonLeft_Low.SetActive(true);
        _goSelectButtonLeft_High.SetActive(true);

        ShowBtnBettingOn(false);
        _goBtnBettingOff.SetActive(true);
        _goBtnBettingNone.SetActive(false);

        blockBuff_control blockBuff = _main.GetBlockBuff(blockID);
		// When the block already carries the low betting buff, complete_type is shown on the low
		// button, and SelectLowBetting then ignores clicks.
		if (blockBuff.GetBuffByType(BUFF_TYPE.BFT_BETTING_TYPE_1) != null)
        {
            util.FindChildRecursive(_goBtnLowBetting.transform, "complete_type").gameObject.SetActive(true);
        }
        else
        {
            util.FindChildRecursive(_goBtnLowBetting.transform, "complete_type").gameObject.SetActive(false);
        }

        // Compares against the fee for betting type 2. For example, with a fee of 5000 and 4000
        // joy money, the high button shows its disabled overlay.
        if (curJoyMoney < _main.GetBettingFee(_block, 2))
        {
            util.FindChildRecursive(_goBtnHighBetting.transform, "disabled_type").gameObject.SetActive(true);
        }
        else
        {
            util.FindChildRecursive(_goBtnHighBetting.transform, "disabled_type").gameObject.SetActive(false);
        }

        GameObject textBlockName = util.FindChildRecursive(this.gameObject.transform, "text_block_name").gameObject;
        textBlockName.GetComponent<UILabel>().text = StringManager.Instance().GetString(_goBlock.GetComponent<block_link>().blockName);

        // Both labels start at the current toll; a Select method later overwrites the applied toll
        // with the preview.
        _nowTollLabel.text = StringManager.Instance().GetStringFromMoney(_main.GetBlockTollByCurGrade(_block));
        _applyTollLabel.text = StringManager.Instance().GetStringFromMoney(_main.GetBlockTollByCurGrade(_block));        
        
        base.Show();

        StartCoroutine(MoveMyHud(true));

        // In the dummy server tutorial the FREE text is replaced with a string-table entry and the
        // betting text starts flickering.
        if( _main.UseDummyServer && _main.DummyServer._directionTutorial != null )
        {
            util.FindChildRecursive(_goBtnBettingOn.transform, "img_text_FREE").GetComponent<UILabel>().text = StringManager.Instance().GetString("s2451");
            StartCoroutine(FlickerTextBetting());
        }
    }
   
    /// <summary>
    /// Does anything only in paid play types. Going up, it waits for the popup-in animation before
    /// moving the HUD. Going down, it waits for the HUD's out animation before moving it back to
    /// its origin.
    /// </summary>
    IEnumerator MoveMyHud( bool bUp )
    {
        if( !DataManager.instance.IsPlayTypeFree( (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType ) )
        {
            GamePlayer gPlayer = _main.GetPlayInfo( GameGlobal.Instance().OwnerInfo.accountSeq );
            
            if ( bUp )
            {
                // Gives the HUD its own NGUI panel at depth 101 so it draws above the popup. The
                // down branch removes this panel again.
                gPlayer.HUD.AddComponent<UIPanel>().depth = 101;

                yield return new WaitForSeconds( gameObject.GetComponent<Animation>()[ "common_popup_in"].length );
                
                UILabel joyMoneyLabel = util.FindChildRecursive( gPlayer.HUD.transform, "move_txt_joy" ).gameObject.GetComponent<UILabel>();
                joyMoneyLabel.text = StringManager.Instance().GetStringFromMoney( (long)_main.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq].JoyMoney );
                
                Transform targetTrans = util.FindChildRecursive( this.gameObject.transform, "HUD_01_position" );
                // Refreshes the joy money label first, then moves the HUD to the popup's
                // HUD_01_position marker over 0.1 seconds and takes on that marker's scale.
                yield return StartCoroutine( gPlayer.MovePlayerHUD( targetTrans.position, targetTrans.localScale, 0.1f ) );

                StartCoroutine( util.WaitAnimation( gPlayer.HUD.GetComponent<Animation>(), "ingame_hud_bottom_move_joy_in" ) );
            }
            else
            {
                GameObjectEx.RemoveComponent(gPlayer.HUD, typeof(UIPanel));

                yield return StartCoroutine( util.WaitAnimation( gPlayer.HUD.GetComponent<Animation>(), "ingame_hud_bottom_move_joy_out" ) );
                // Restores scale 1 and the stored origin position. This move is started without
                // being awaited, so Close continues at once.
                StartCoroutine( gPlayer.MovePlayerHUD( gPlayer.HUDOriginPos, new Vector3( 1.0f, 1.0f, 1.0f ), 0.1f ) );
            }
        }        
    }

    /// <summary>
    /// Loops forever with no exit. It stops when Close deactivates the GameObject, because Unity
    /// halts a MonoBehaviour's coroutines when its object is deactivated.
    /// </summary>
    IEnumerator FlickerTextBetting()
    {
        float speed = 5f;
        float step = 0f;

        UILabel _lbText = util.Find(gameObject, "text_batting").GetComponent<UILabel>();
        Color _originColor = _lbText.color;

        while (true)
        {
            step += speed * Time.deltaTime;
            // Alpha is sin(step)/2 + 0.5, so it swings between 0 and 1. Since step grows by 5 per
            // second, one full cycle takes about 2π/5, or 1.26 seconds.
            _lbText.color = new Color(_originColor.r, _originColor.g, _originColor.b, Mathf.Sin(step) / 2f + 0.5f);
            yield return null;
        }
    }

    /// <summary>
    /// Order matters here. First it broadcasts that the popup is hidden, then it waits for the HUD
    /// to return, hides the background, clears the current popup, and plays the sound and out
    /// animation. Only after all that does it report the bet and deactivate the popup.
    /// </summary>
    protected override IEnumerator Close( bool useBetting )
    {
        IngameTriggerConditionBase.EventData_IngamePopup data = new IngameTriggerConditionBase.EventData_IngamePopup();
        data._popupType = (int)_PopupType;
        data._isShow = false;
        _main.BroadCastTriggerEvent( IngameTriggerConditionBase.EventType.SHOW_INGAME_POPUP, data );

        yield return StartCoroutine(MoveMyHud(false));

        _goBG.SetActive(false);

        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.BETTING);

        SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out" });

        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));
        
        // When useBetting is false, the type is forced to 0, so _main.OnUseBetting receives "no
        // bet" whatever was selected.
        if (useBetting == false)   
        {
            _bettingType = 0;
        }   

        _main.OnUseBetting(_bettingType, _blockID);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// During the dummy server tutorial, choosing no bet only shows a toast and changes nothing.
    /// </summary>
    public void SelectNoneBetting()
    {
        if (_main.UseDummyServer && _main.DummyServer._directionTutorial != null)
        {
            _main.ShowToastForTutorial(_main.DummyServer._directionTutorial._toastBox, "new_tuto_play_029", 1.2f);
            return;
        }

        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/UI_Main" });
        }
		_goSelectNoneBetting.SetActive(true);
        _goSelectButtonLeft_None.SetActive(false);
        _goSelectButtonLeft_Low.SetActive(true);
        _goSelectButtonLeft_High.SetActive(true);

		_goSelectLowBetting.SetActive(false);
		_goSelectHighBetting.SetActive(false);

        ShowBtnBettingOn(false);
        _goBtnBettingOff.SetActive(false);
        _goBtnBettingNone.SetActive(true);

		_bettingType = 0;
        // With no bet, the applied toll is reset to the unchanged current toll.
        _applyTollLabel.text = StringManager.Instance().GetStringFromMoney(_main.GetBlockTollByCurGrade(_block));
        
	}

    public void SelectLowBetting()
    {
        // Ignores the click when the block already has the low betting buff, as flagged by Show.
        if (util.FindChildRecursive(_goBtnLowBetting.transform, "complete_type").gameObject != null
            && util.FindChildRecursive(_goBtnLowBetting.transform, "complete_type").gameObject.activeSelf)
        {
            return;
        }

        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/UI_Main" });
            SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Voice_Ingame_Batting_2rate", isBGM = false });
        }

		_goSelectNoneBetting.SetActive(false);
		_goSelectLowBetting.SetActive(true);
		_goSelectHighBetting.SetActive(false);
        _goSelectButtonLeft_None.SetActive(true);
        _goSelectButtonLeft_Low.SetActive(false);
        _goSelectButtonLeft_High.SetActive(true);

        ShowBtnBettingOn(true);
        _goBtnBettingOff.SetActive(false);
        _goBtnBettingNone.SetActive(false);

		_bettingType = 1;

        blockBuff_control blockBuff = _main.GetBlockBuff(_blockID);
        BUFF_INFO tableData = DataManager.instance.GetBuffInfo(BUFF_TYPE.BFT_BETTING_TYPE_1);

        // The preview is the block multiplier times (table value + today bonus), plus any betting
        // bonus buff value.
        double multiplyValue = _block.GetMultiplyValue(true);
        multiplyValue *= (tableData.value + _bettingTodayEffectValue);

        BUFF_INFO buff = blockBuff.GetBuffByType(BUFF_TYPE.BFT_BETTING_BONUS);

        if (buff != null)
        {
            multiplyValue += buff.value;
        }

        long addMoney = _block.GetTollData(_block.Grade());
        // Example: with a grade toll of 1000, a final multiplier of 2 and a class multipleValue of
        // 100, the result is 1000 × 2 × 100 × 0.01 = 2000.
        addMoney = util.GetMoneyFromDoubleType(addMoney * (multiplyValue) * _main.ClassGradeInfo.multipleValue * 0.01);
        // The toll-increase ability is then applied as a percentage of that result. With an
        // ability of 10, 2000 gains 200 and becomes 2200.
        addMoney += util.GetMoneyFromDoubleType(addMoney * _main.GetTollIncreaseAbilityValue(_main.GetBlock(_blockID)) * 0.01);

        _applyTollLabel.text = StringManager.Instance().GetStringFromMoney( addMoney );
        // Shows the full fee for betting type 1.
        _bettingFeeLabel.text = StringManager.Instance().GetStringFromMoney(_main.GetBettingFee(_block, 1));
    }

    /// <summary>
    /// Unlike SelectLowBetting, this method does not check the disabled_type overlay that Show sets
    /// when joy money is too low.
    /// </summary>
    public void SelectHighBetting()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/UI_Main" });
            SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Voice_Ingame_Batting_4rate", isBGM = false });
        }

        _goSelectNoneBetting.SetActive(false);
		_goSelectLowBetting.SetActive(false);
		_goSelectHighBetting.SetActive(true);
        _goSelectButtonLeft_None.SetActive(true);
        _goSelectButtonLeft_Low.SetActive(true);
        _goSelectButtonLeft_High.SetActive(false);

        ShowBtnBettingOn(true);
        _goBtnBettingOff.SetActive(false);
        _goBtnBettingNone.SetActive(false);

        _bettingType = 2;

        blockBuff_control blockBuff = _main.GetBlockBuff(_blockID);
        BUFF_INFO lowBuff = blockBuff.GetBuffByType(BUFF_TYPE.BFT_BETTING_TYPE_1);
        BUFF_INFO highTableData = DataManager.instance.GetBuffInfo(BUFF_TYPE.BFT_BETTING_TYPE_2);

        double multiplyValue = _block.GetMultiplyValue(true);
        
        // If the block already has the low buff, the multiplier is first divided by (low buff
        // value + today bonus) and then multiplied by the high factor. For example, a multiplier
        // of 2 with a low value of 2 and a high value of 4 gives 2 / 2 × 4 = 4.
        if (lowBuff != null)
        {
            multiplyValue = multiplyValue / (lowBuff.value + _bettingTodayEffectValue); //배팅가중치버프
            multiplyValue *= (highTableData.value + _bettingTodayEffectValue); //배팅가중치
            // Only the difference is charged when upgrading from an existing low bet. For example,
            // a type 2 fee of 5000 minus a type 1 fee of 2000 shows 3000.
            _bettingFeeLabel.text = StringManager.Instance().GetStringFromMoney( _main.GetBettingFee(_block, 2) - _main.GetBettingFee( _block, 1 ) );
        }
        else
        {
            multiplyValue *= (highTableData.value + _bettingTodayEffectValue); //배팅가중치
            _bettingFeeLabel.text = StringManager.Instance().GetStringFromMoney(_main.GetBettingFee(_block, 2));
        }
        
        BUFF_INFO buff = blockBuff.GetBuffByType(BUFF_TYPE.BFT_BETTING_BONUS);
        if (buff != null)
        {
            multiplyValue += buff.value;
        }

        long addMoney = _block.GetTollData(_block.Grade());
        addMoney = util.GetMoneyFromDoubleType(addMoney * (multiplyValue) * _main.ClassGradeInfo.multipleValue * 0.01);
        addMoney += util.GetMoneyFromDoubleType(addMoney * _main.GetTollIncreaseAbilityValue(_main.GetBlock(_blockID)) * 0.01);
        // The applied toll uses the same formula as SelectLowBetting: grade toll × multiplier ×
        // class multipleValue × 0.01, plus the ability percentage.
        _applyTollLabel.text = StringManager.Instance().GetStringFromMoney( addMoney );


        // Tells the dummy server that a bet was selected, so its flow can move on.
        if (_main.UseDummyServer)
        {
            _main.DummyServer.ClickBettingSelect();
        }
    }

	/// <summary>
	/// Returns the last selected type, 0, 1 or 2. Close may already have forced it to 0.
	/// </summary>
	public int GetBettingType()
	{
		return _bettingType;
	}
}
