/*
 * Builds and resets the in-game board scene. LoadData is a coroutine that creates the UI root and
 * caches its panels, HUD slots and buttons. It pools the movable-dice number alerts and loads the
 * cursor and skill-card prefabs, reporting each loading phase and yielding two frames between
 * phases, and it ends by handing control to LoadGamePlayData. OnFinishSendGetUsersInfo copies rank
 * and flag data from the server reply into the GamePlayer components held in _characters, then
 * opens the first-player popup or advances the tutorial. AllocBlockID, SettingBlocks and
 * LoadBlockLineMap number the board blocks, then decorate them and place their dialog lines, all
 * keyed by block id through _regionMap and _regionLineMap. Clear walks the same maps to return
 * players and blocks to an unowned state.
 */
using UnityEngine;
using GodLib;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using ObveVik;
using ObveVik.Packet;

public partial class ingame_main : MonoBehaviour
{
	#region 패킷 수신 핸들러
	/// <summary>
	/// Reply handler for the user-info request. The popup and tutorial steps after the success
	/// block run even when the reply failed. Any exception inside the try ends in a locked restart
	/// popup.
	/// </summary>
	private void OnFinishSendGetUsersInfo(PacketWrapper packetWrapper) {
		try
		{
			// Replies that arrive after leaving the game scene, or after a disconnect, are dropped
			// without touching any state.
			if(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME){return;}
			if (util.Disconnected(this))
				return;

	    if (packetWrapper._Success)
	    {
	        ReceiveGetUsersInfoPacket packet = packetWrapper._ReceivePacket as ReceiveGetUsersInfoPacket;

		    // NOTE: packet->lstUserInfo에서 _players의 GamePlayer로 정보 옮기기.
		    for (int i = 0; i < packet.lstUserInfo.Count; ++i) {
		        // GetPlayInfo returns null for a userkey that is not in _characters, so reply
		        // entries for unknown players are skipped.
		        GamePlayer player = GetPlayInfo(packet.lstUserInfo[i].userkey);

		        if (player != null) {
		            player.Rank = packet.lstUserInfo[i].rank;
		            player.maxRankpoint = packet.lstUserInfo[i].max_rankpoint;
                    player.CountryCode = packet.lstUserInfo[i].nationalFlag;
                }
            }

            // 봇에 대한 국기정보 복사
            var iter = _players.GetEnumerator();
            while (iter.MoveNext()) {
                var entry = iter.Current;
                var player = entry.Value;

                // Only account numbers strictly between -100 and -10 pass, so -11 through -99 are
                // treated as bots and -10 or -100 are not. Their flag comes from their own
                // UserInfo rather than from the server reply.
                if (player.UserInfo.accountSeq < -10 && player.UserInfo.accountSeq > -100) {
                    var owner = GetPlayInfo(player.UserInfo.accountSeq);
                    owner.CountryCode = player.UserInfo.nationalFlag;
                }
            }
        }

        // If the first-player popup exists, its Show coroutine continues the flow. Otherwise
        // nothing else would close the loading popup, so it is hidden here.
        Transform transSelectFirstPlayerPopup = util.FindChildRecursive(_uiPopupPanel.transform, "INGAME_POPUP_CHOOSE_FIRST_PLAYER", false);

        if(transSelectFirstPlayerPopup != null) {
            popup_choose_first_player popupSelectFirstPlayer = transSelectFirstPlayerPopup.GetComponent<popup_choose_first_player>();
            StartCoroutine(popupSelectFirstPlayer.Show(this));
        } else {
            GameGlobal.Instance().HideLoadingPopup();
        }
        _tutorialReady = true;
        // 튜토리얼관련 종료체크
        if (GameGlobal.Instance().isIngameTutorial && UseDummyServer)
        {
            // NOTE: 튜토리얼 처음 시작함. 트리거 동작시키고 다음 스텝으로 이동
            if (GameGlobal.Instance()._playTutorialStep == 0)
            {
                // A fresh tutorial moves from step 0 to 1 before firing guide 0, so a later call
                // of this handler takes the resume branch instead.
                GameGlobal.Instance()._playTutorialStep = 1;
                DummyServer._tutorialManager.ProcessGuideFunc(0);
            }
            // NOTE: 이어하기 등으로 튜토리얼을 시작한 상황임. 트리거 동작시키고 다음 스텝으로 이동
            else if (GameGlobal.Instance()._playTutorialStep > 0)
            {
                // A resumed tutorial removes the tutorial menu and fires guide 0 again, leaving
                // the stored step unchanged.
                StartCoroutine(CoDestroyTutorialMenu());
                DummyServer._tutorialManager.ProcessGuideFunc(0);
            }
        }
    }
    catch (Exception e)
    {
      if (e == null) return;

      MLog.LogCritical("[IngameLoading] OnFinishSendGetUsersInfo() exception Error: " + e.Message);
      MLog.LogCritical("[IngameLoading] OnFinishSendGetUsersInfo() exception Stack: " + e.StackTrace);

        // The PlayerPrefs flag is written before the popup, so it persists even if the player
        // never presses OK. Pressing OK loads the scene_clear scene, which per the inline note
        // runs the delayed cache clear.
        PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);
        PopupManager.ShowPopupEx(new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.OK,
            alwaysOnTop = true,
            message = StringManager.Instance().GetString("Restart_notice_02"),
            okAction = delegate
            {
            //게임, 로딩 종료하고 세팅씬으로 이동하여 딜레이 줬던 유니티 cacheclear 실행시키도록 수정
            UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear");
        },
            isLock = true
        });
    }
  }
	#endregion

    /// <summary>
    /// Each block of work ends with CheckIngameLoadingPhase and two yields of null, which spreads
    /// the setup over several frames. Nothing is returned, and the final call starts the board load
    /// with StartGamePlay as its callback.
    /// </summary>
    IEnumerator LoadData()
	{
		// NOTE: 의미없는 인게임로딩 체크포인트
		GameGlobal.Instance().CheckIngameLoadingPhase( GameGlobal.INGAME_LOADING_PHASE.LOAD_DATA_START );

	    // Measures the forced collection in real seconds, which are unaffected by Time.timeScale,
	    // and only logs it.
	    float startTime = Time.realtimeSinceStartup;
	    GC.Collect();
	    float dTime = Time.realtimeSinceStartup - startTime;
	    MLog.Log(string.Format("GC.Collect() time : {0}", dTime));

        //UI Root
        _uiRoot = Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_UI_ROOT")) as GameObject;
        // These cached panels must be found first, because the black box, the toast and every
        // popup below are looked up or parented through them.
        _uiPopupPanel = util.FindChildRecursive(_uiRoot.transform, "popup_panel", false).gameObject;
        _uiNonPopupPanel = util.Find(_uiRoot, "Anchor/Panel", false);
        _reconnectedInfo = util.FindChildRecursive(_uiRoot.transform, "Reconnected", false).gameObject;
        
		_uiBlackBox = util.FindChildRecursive(_uiPopupPanel.transform, "img_blackbox", false).gameObject;
		// The sprite's alpha and depth are captured here, before anything else in this setup
		// modifies the black box.
		_blackBoxOriginalAlpha = _uiBlackBox.GetComponent<UISprite>().color.a;
		_blackBoxOriginalDepth = _uiBlackBox.GetComponent<UISprite>().depth;

		//시점이동, 주의 붙임 배경. 
		_toastBox = NGUITools.AddChild(util.Find(GetUIRoot(), ("Anchor/popup_panel"), false), ResourceManager.Load<GameObject>("UI/Prefab/Common/TutorialToast"));
		// NGUITools.SetLayer applies the toast root's layer to all of its children, so the added
		// prefab renders on one layer.
		NGUITools.SetLayer(_toastBox, _toastBox.layer);
        //터치블락 제거
		util.Find(_toastBox, "toast_pop/TouchBlock",false).SetActive(false);
		_toastBox.SetActive(false);

		// On a continued game, the reconnecting animation is started here. ReconnectedInfoSuccess
		// later plays the success animation on the same object.
		if( GameGlobal.Instance().isContinueGame )
		{
			GameGlobal.Instance().ShowReconnectInGame( false );
			ReconnectedInfo.SetActive(true);
			ReconnectedInfo.GetComponent<Animation>().Play("common_reconnecting");
		}

		#region HUD_SETTING
		Transform anchorTop = util.FindChildRecursive(_uiRoot.transform, "AnchorTop", false);
		Transform anchorBottom = util.FindChildRecursive(_uiRoot.transform, "AnchorBottom", false);

		// Slots 0 and 1 come from AnchorBottom and the rest from AnchorTop. Names are 1-based, so
		// index 0 maps to HUD_01 and index 2 maps to HUD_03. All slots stay hidden until
		// SetupPlayerHUD activates the ones in use.
		for (int cnt = 0; cnt < _hudMainUI.Length; ++cnt)
		{
			if (cnt < 2)
			{
				_hudMainUI[cnt] = anchorBottom.FindChild( string.Format("HUD_0{0}", cnt+1) ).gameObject;
			}
			else
			{
				_hudMainUI[cnt] = anchorTop.FindChild( string.Format("HUD_0{0}", cnt+1) ).gameObject;
			}
			_hudMainUI[cnt].SetActive(false);
		}


	    #region 버튼들
		// EventDelegate.Set binds by method name, so renaming ShowExitPopup breaks the click
		// without any compile error. The same applies to the other string-bound handlers below.
		GameObject btnExit = util.FindChildRecursive( _uiRoot.transform , "btn_exit", true).gameObject;
		btnExit.SetActive(false);
		UIButton uiBtnExit = btnExit.transform.Find("main").transform.Find("btn_exit").gameObject.GetComponent<UIButton>();
		EventDelegate buttonEventExit = new EventDelegate();
		buttonEventExit.Set(this, "ShowExitPopup");
		uiBtnExit.onClick.Add(buttonEventExit);

        //AI모드(튜토리얼 제외)에서 나가기 버튼 추가
        if (GameGlobal.Instance().RoomInfo.playType == (int)GameGlobal.PlayType.PLAY_TYPE_DUMMY &&
            !GameGlobal.Instance().isIngameTutorial)
        {
            // The extra exit button in AI mode reuses the same delegate instance, so both buttons
            // open the same exit popup.
            GameObject goBtnExit = NGUITools.AddChild(util.Find(_uiRoot, "AnchorTop/ai_mode_btn_exit", false), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_TUTORIAL_BTN_EXIT"));

            var eventTrigger = util.Find(goBtnExit, "btn_exit", false).AddComponent<UIEventTrigger>();
            eventTrigger.onClick.Add(buttonEventExit);
        }

	   _uiBtnToggleTolls = util.FindChildRecursive(_uiRoot.transform , "btn_movable_tolls", false).gameObject.GetComponent<UIButton>();
	    EventDelegate buttonEventToggleShowBlockTollUI =  new EventDelegate();
		buttonEventToggleShowBlockTollUI.Set (this, "ToggleShowBlockTollUI");
		_uiBtnToggleTolls.onClick.Add(buttonEventToggleShowBlockTollUI);

		_uiBtnEmoticon = util.FindChildRecursive(_uiRoot.transform, "new_emoticon", true).gameObject;
		UIButton btnEmoticon = util.FindChildRecursive(_uiBtnEmoticon.transform, "btn_emoticon", true).gameObject.GetComponent<UIButton>();
		EventDelegate buttonEvent = new EventDelegate();
		buttonEvent.Set (this, "ToggleShowEmoticonSelect");
		btnEmoticon.onClick.Add(buttonEvent);
		// Four emoticon buttons, emo_btn_1 to emo_btn_4, share SendEmoticon. Each one passes its
		// own GameObject as parameter 0, so the handler can tell them apart.
		for (int cnt = 1; cnt <= 4; ++cnt)
		{
			GameObject goEmotionBtn = util.FindChildRecursive(_uiBtnEmoticon.transform, string.Format("emo_btn_{0}", cnt), true).gameObject;
			UIEventTrigger eventTriggerChild = goEmotionBtn.AddComponent<UIEventTrigger>();

			EventDelegate buttonEventChild = new EventDelegate();
			buttonEventChild.Set(this, "SendEmoticon");
			buttonEventChild.parameters[0] = util.MakeParameter( goEmotionBtn, typeof(GameObject));
			eventTriggerChild.onClick.Add(buttonEventChild);
		}

		// The stop-auto-play control starts hidden. Its click calls StopAutoPlay through the
		// name-bound delegate.
		_uiBtnStopAutoPlay = util.FindChildRecursive(_uiRoot.transform, "auto_progress", false).gameObject;
		UIEventTrigger eventTriggerAutoPlay = util.FindChildRecursive(_uiBtnStopAutoPlay.transform, "btn_auto_progress", false).gameObject.AddComponent<UIEventTrigger>();
		EventDelegate buttonEventAutoPlay = new EventDelegate();
		buttonEventAutoPlay.Set(this, "StopAutoPlay");
		eventTriggerAutoPlay.onClick.Add(buttonEventAutoPlay);
		_uiBtnStopAutoPlay.SetActive(false);
        #endregion
		
		#endregion

		GameGlobal.Instance().CheckIngameLoadingPhase( GameGlobal.INGAME_LOADING_PHASE.UI_ROOT );
		yield return null; yield return null;
		#region alert_movable_dice_nums
		// Creates a pool of 24 number alerts. _movableBlockNumberLink maps each pool index to the
		// block it is attached to, and -1 means it is not attached to any block.
		for (int cnt = 0; cnt < 24; ++cnt)
		{
			GameObject uiAlertMount = util.FindChildRecursive(GetUIRoot().transform, "alert_mount", false).gameObject;
			GameObject goNumber = NGUITools.AddChild(uiAlertMount, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_ALERT_MOVABLE_DICE_NUM"));
			if (goNumber != null)
			{
				goNumber.SetActive(false);
				_movableBlockNumber.Add( goNumber );
				_movableBlockNumberLink.Add(cnt, -1); //붙은블록아이디, 블록에 붙어 있지 않음.
			}
		}
		#endregion
		GameGlobal.Instance().CheckIngameLoadingPhase( GameGlobal.INGAME_LOADING_PHASE.ALERT_MOVABLE_DICE_NUMS );
		yield return null; yield return null;

		// These calls run in sequence, so LoadPrefab can rely on _uiRoot already existing when it
		// parents the skill card.
		InitControls();
		GameGlobal.Instance().CheckIngameLoadingPhase( GameGlobal.INGAME_LOADING_PHASE.INIT_CONTROL );
		yield return null; yield return null;

		CreateDirectionRoot();
		LoadPrefab();

		GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.LOAD_PREFAB);
		yield return null; yield return null;

		_changeOwnershipEffect = NGUITools.AddChild(_uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_EFFECT_CHANGE_OWNERSHIP"));
		_changeOwnershipEffect.SetActive(false);

		_goIngameChat = util.FindChildRecursive(_uiRoot.transform, "ingame_chat", false).gameObject;
		_ingame_chat = _goIngameChat.GetComponent<ingame_chat>(); 

		// The base UI is hidden and back-button handling is re-enabled before control passes to
		// the gameplay load.
		ActiveBaseUI(false, false);
		BackButtonController.instance.Wait = false;
        //bg script destroy
        GUIManager.Destroy();
        GameGlobal.Instance().CheckIngameLoadingPhase( GameGlobal.INGAME_LOADING_PHASE.LOAD_DATA_END );
        LoadGamePlayData(StartGamePlay);	// nothing else starts the board's loading (online and on dummy_server alike)
    }

	#region reconnected
	public GameObject ReconnectedInfo
	{
		get { return _reconnectedInfo; }
	}

	/// <summary>
	/// Waits until the success animation has deactivated the object. It then puts the Sprite child
	/// back at local origin and releases the effect mute.
	/// </summary>
	public IEnumerator ReconnectedInfoSuccess()
	{
		yield return StartCoroutine( util.DelayDeactiveByAnimation(ReconnectedInfo, "common_reconnected_success") );
        //reconnectedInfo 관련 자식오브젝트의 위치가 원래 위치로 원복되지 않는오류 강제로 원복
        util.FindChildRecursive(ReconnectedInfo.transform, "Sprite", false).transform.localPosition = new Vector3(0, 0, 0);
		SoundManager.instance.MuteEffectRelease();
	}
	#endregion
	
	public bool IsShowEmoticonSelect
	{
		get { return _bShowEmoticonSelect; }
	}

	public GameStatusAlert GameStatus { get { return _gameStatusAlert; } }
	public UIButton UIBtnToggleTolls { get { return _uiBtnToggleTolls; } }

    /// <summary>
    /// Returns null for an unknown id, unlike GetCharAlert, which indexes _characters directly and
    /// throws for a missing key.
    /// </summary>
    public GamePlayer GetPlayInfo(long playerID) {
        if (_characters.ContainsKey(playerID)) {
            return _characters[playerID].GetComponent<GamePlayer>();
        }

        return null;
    }

	public alert_control GetCharAlert(long playerID)
	{
		return _characters[playerID].GetComponent<alert_control>();
	}

	public GameObject GetRegion(int blockID)
	{
		return _regionMap[blockID];
	}

    /// <summary>
    /// Linear scan in dictionary order that returns the first region whose block_link type matches,
    /// or null if none matches.
    /// </summary>
    public GameObject GetRegion(Block.Type type) {
        foreach ( var pair in _regionMap ) {
            var region = pair.Value;
            var blockLink = region.GetComponent<block_link>();
            if ( blockLink.blockType == type )
                return region;
        }

        return null;
    }

	/// <summary>
	/// Entries are created by LoadBlockLineMap. An id without a line throws KeyNotFoundException.
	/// </summary>
	public GameObject GetRegionLine(int blockID)
	{
		return _regionLineMap[blockID];
	}

    public alert_control GetBlockAlert(int blockID)
	{
		return _regionMap[blockID].GetComponent<alert_control>();
	}

	public blockBuff_control GetBlockBuff(int blockID)
	{
		return GetBlock(blockID).GetBuffControl();
	}

	/// <summary>
	/// Finds the multiple-price effect that SettingBlocks adds under building_mount. Blocks without
	/// that mount return null.
	/// </summary>
	public BlockMultipleToll GetBlockMultiplyTollAllert(int blockID)
	{
		GameObject rgObj = _regionMap[blockID];
		Transform t = util.FindChildRecursive(rgObj.transform, "INGAME_EFFECT_MULTIPLE_PRICE", false);
		if (t)
			return t.GetComponent<BlockMultipleToll>();
		else
			return null;
	}

    /// <summary>
    /// Returns the board to an unowned, effect-free state. It works through the players, the queued
    /// work, the open popups, the controls and then every block.
    /// </summary>
    public void Clear() {
        _goWaitingOtherPlayerPopup.SetActive(false);

        var iter = GetPlayers().GetEnumerator();
        while (iter.MoveNext()) {
            var player = iter.Current.Value;

            player.Clear();

            // 턴표시 플레이어도 초기화시켜줘야함.
            GetCharAlert(player.UserInfo.accountSeq).OffCurrentAlert(0, true);

            // 치트 사용해서 강제 이동시킨 경우 감금층 남은 턴 수를 해제할 수 없기 때문에, 마지막으로 설정해줘야함.
            if (GetBlock(player.CurrentBlockId()).BlockType() == Block.Type.BT_PRISON_TAX) {
                player.SetPrisonRemainedCount(0);
            }
        }

        // Queued packets and delayed ownership changes are dropped after the players are reset, so
        // none of them is applied to the cleared board.
        _packetQueue.Clear();
        _delayChangeBlockOwnerQueue.Clear();
        InGamePopupManager.CloseAllPopup();
        HideBlockInfoPopup();

        // 기존 미니배틀 팝업이 켜져있다면 닫는다.
        if ( _curMiniBattle != null )
            StartCoroutine(_curMiniBattle.Close());
        if (_miniBattleStep != null)
            _miniBattleStep.Clear();
        RollButtonLock(false);
        _skillCardOwnerHud.RemoveAllMySkillCard();
        // The roll slingshot button is both hidden and cleared.
        _diceControl._rollBtn.GetComponent<UISlingShotButton>().SetVisible(false, false);
        _diceControl._rollBtn.GetComponent<UISlingShotButton>().Clear();

        ShowBlockTollUIByDice(false, true);

        // 블록 소유권
        foreach (var block in GetBlocks().Values) {
            // Only blocks that have an owner or are ghosts get Clear and lose ghost state. Resort
            // blocks among them also play the ground-disappear animation.
            if (block.Owner != -1 || block.IsGhost) {
                block.Clear();
                block.IsGhost = false;

                if (block.BlockType() == Block.Type.BT_RESORT) {
                    var region = GetRegion(block.Id());
                    if (region) {
                        var rigione_spriteRoot = util.Find(region, "block_ani/ground", false);
                        if ( rigione_spriteRoot ) {
                            rigione_spriteRoot.GetComponent<Animation>().Play( "ingame_block_resort_ground_disappear" );
                        }
                    }
                }
            }

            // Buffs, buff effects, the multiple-toll display and the monopoly colour are reset on
            // every block, owned or not.
            var buff = GetBlockBuff(block.Id());
            buff.Clear();

            var buff_effect_control = GetRegion(block.Id()).GetComponent<buffEffect_control>();
            buff_effect_control.ClearBuffEffect((int)buffEffect_control.TYPE.NONE);
            buff_effect_control.ClearBuffEffect((int)buffEffect_control.TYPE.MULTIPLE_TOLLS);

            BlockMultipleToll mt = GetBlockMultiplyTollAllert(block.Id());
            if (mt != null) {
                mt.Clear();
            }

            var monopolyObject = util.FindChildRecursive(GetRegion(block.Id()).transform, "eff_color_monopoly");
            if (monopolyObject) {
                monopolyObject.gameObject.SetActive(false);
            }
        }

        _gameStatusAlert.ClearTxtTypeBetting();
    }

	/// <summary>
	/// The turn cursor, arrival cursor and deck are instantiated with no parent and start hidden.
	/// The drawn skill card goes under the UI root and is marked as a dummy.
	/// </summary>
	private void LoadPrefab()
	{
        //턴 알림 큐사이클
        _turnMark = Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_CURSOR_TURN")) as GameObject;
        _turnMark.SetActive(false);
        //도착지 알림
        _destMark = Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_CURSOR_ARRIVAL")) as GameObject;
        _destMark.SetActive(false);
        //덱
        _skillDeck = Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_OBJECT_SKILLCARD_DECK_HUD_01")) as GameObject;
        _skillDeck.SetActive(false);
        _drawedSkillCard = NGUITools.AddChild(_uiRoot, ResourceManager.Load<GameObject>("UI/Prefab/Common/Skill_Card"));
        _drawedSkillCard.SetActive(false);
        _drawedSkillCard.GetComponent<UIMessageSkillCard>().IsDummy = true;

        // ability
        _abilityBuffAlert = NGUITools.AddChild(_drawedSkillCard, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_ALERT_ITEM_STATUS_SKILL_ABILITYBUFF"));
        _abilityBuffAlert.SetActive(false);

        // UIWidget Depth 조절
        UIWidget[] widgets = _drawedSkillCard.GetComponentsInChildren<UIWidget>(true);
        foreach (var widget in widgets) {
            widget.depth += 100;
        }
    }

    /// <summary>
    /// Index i is turn order and hudPositions[i] is the slot index. For example, positions [2, 0]
    /// give user 0 slot HUD_03 and user 1 slot HUD_01. If there are fewer users than positions, an
    /// error is logged and the loop stops.
    /// </summary>
    public void SetupPlayerHUD() {
        List<int> hudPositions = GetHudPosition();
        List<GameUser> users = GameGlobal.Instance().Users;

        // NOTE: 턴의 기본 순서대로 HUD가 그려짐
        // 인게임 첫 번째 턴을 잡은 유저가 지정한 자리에 그려짐
        for(int i=0; i< hudPositions.Count; i++)
        {
            if (users.Count <= i)
            {
                MLog.LogError("ERROR: No user data.");
                break;
            }
            GamePlayer player = _characters[users[i]._userInfo.accountSeq].GetComponent<GamePlayer>();

            int posIndex = hudPositions[i];

            player.HUD = _hudMainUI[posIndex];
            player.HUD.SetActive(true);

            player.SetupPlayerHUD(i);
         
	        RefreshBuyoutHUD( users[i]._userInfo.accountSeq );
        }

        // Ranks are refreshed only after every HUD has been assigned.
        _moneyControl.RefreshIngameRankUI();
    }

    /// <summary>
    /// Only blocks whose By() is non-null have the forked arrow, so only those blocks are toggled.
    /// </summary>
    public void VisibleBlockArrow( bool active ) {
        foreach ( var block in GetBlocks().Values ) {
            if ( block.By() != null ) {
                GameObject region = GetRegion( block.Id() );
                GameObject arrow = util.FindChildRecursive(region.transform, "effect_forked_lord_arrow", false).gameObject;
                arrow.SetActive( active );
            }
        }
    }

	public IEnumerator TestHudMoneyAni(int fromSlotIndex, int toSlotIndex, int fromMoney_start, int fromMoney_end, int toMoney_start, int toMoney_end)
	{
	    yield return StartCoroutine(_moneyControl.PlayMoveMoney(fromSlotIndex, toSlotIndex, fromMoney_start, fromMoney_end, toMoney_start, toMoney_end));
    }

    /// <summary>
    /// Clears regionMap and refills it with the start object's direct siblings, which includes
    /// start itself. Children from GetChildAll whose parent differs are skipped.
    /// </summary>
    public static void AllocBlockID(Dictionary<int, GameObject> regionMap, GameObject start)
	{
		int curBlockID = 0;
		regionMap.Clear();

		int blockPositionID = 0; 
		Dictionary<int, Vector3> blockPos = new Dictionary<int, Vector3>();
		GameObject parent = start.transform.parent.gameObject;
		var children = parent.gameObject.GetChildAll();

		foreach (GameObject child in children) {
		    if (parent != child.transform.parent.gameObject)
				continue;

            // SetBlockID returns the id actually used for the map key, and the next child starts
            // one above it. If an id repeats, regionMap.Add throws.
            curBlockID = child.GetComponent<block_link>().SetBlockID(curBlockID);
            // Siblings at exactly the same world position share a position id. For example,
            // children at A, B, A get 0, 1, 0. The inner lookup works because blockPos keys are
            // always 0 to Count-1.
            if ( blockPos.ContainsValue(child.transform.position) ) {
                for ( int cnt = 0 ; cnt < blockPos.Count ; cnt++ ) {
                    if ( blockPos[cnt].Equals(child.transform.position) ) {
                        child.GetComponent<block_link>()._blockPositionID = cnt;
                        break;
                    }
                }
            }
            else {
                blockPos.Add( blockPositionID, child.transform.position );
                child.GetComponent<block_link>()._blockPositionID = blockPositionID++;
            }
            regionMap.Add(curBlockID, child);
            ++curBlockID;
        }
    }

    //각 블럭 객체에 필요 요소 붙이기.
	private void SettingBlocks()
	{
		foreach (var pair in _regionMap)
		{
			GameObject blockRoot = pair.Value;
			Vector3 pos = blockRoot.transform.position;
			// Sets z from y, so y = 2 gives z = 60 and higher blocks sit further back.
			pos.z = pos.y * 30f;
			blockRoot.transform.position = pos;
			alert_control _alert = blockRoot.AddComponent<alert_control>();
			_alert.Init(this, "char_mount");
			blockRoot.AddComponent<buffEffect_control>();
			
			Transform multipleMount = util.FindChildRecursive(blockRoot.transform, "building_mount", false);
			if (multipleMount) {
				GameObject go = util.AddChild(multipleMount.gameObject, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_EFFECT_MULTIPLE_PRICE"));
				BlockMultipleToll p = go.GetComponent<BlockMultipleToll>();
				// Requires _blocks to hold an entry for every region key that has a
				// building_mount.
				p.Owner = _blocks[pair.Key];
			}

			block_link linkInfo = blockRoot.GetComponent<block_link>();
			// Only one gold cow reference is kept, so if several blocks match, the last one
			// visited wins.
			if (linkInfo.blockType == Block.Type.BT_GOLD_COW) // 블록이 황금암소라면 황금소 오브젝트를 찾아둔다.
            {
				_goGoldCow = util.Find(blockRoot, "block_ani/INGAME_OBJECT_GOLD_COW", false);
				_goGoldCowLevel = util.Find(blockRoot, "block_ani/gold_cow_level", false);
			}
			else if (linkInfo.blockType == Block.Type.BT_PRISON || linkInfo.blockType == Block.Type.BT_PRISON_TAX)
			{
				GameObject blind_fish = util.Find(blockRoot, "fish", false);
				if (blind_fish)
				{
					blind_fish.GetComponent<Animation>().Play("ingame_object_prison_fish_1_idle");
				}
			}
			else if (linkInfo.blockType == Block.Type.BT_MINI_BATTLE)
			{
				_miniBattleStep = util.Find(blockRoot, "block_ani/minibattle_number", false).GetComponent<MiniBattleStep>();
			}
			else if (linkInfo.blockType == Block.Type.BT_REWARD || linkInfo.blockType == Block.Type.BT_START_REWARD)
			{
				GameObject eff_money_in_tax = util.AddChild(blockRoot, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/eff_money_in_tax"));
				eff_money_in_tax.SetActive(false);
			}

			// The break means only the first collider found, including inactive ones, receives
			// BlockEventHandler.
			PolygonCollider2D[] polygonCollider2Ds = blockRoot.GetComponentsInChildren<PolygonCollider2D>(true);
			foreach (PolygonCollider2D polygonCollider2D in polygonCollider2Ds)
			{
				polygonCollider2D.gameObject.AddComponent<BlockEventHandler>();
				break;
			}
		}
	}

	/// <summary>
	/// frontId gets z = -9 and the local owner gets -7. Everyone else gets -1, -3, -5 and so on in
	/// enumeration order. The front check comes first, so the owner also gets -9 when the owner is
	/// the front player.
	/// </summary>
	private void SortCharacterPos(long frontId)
	{
		int z = -1;
		var enumerator = _characters.GetEnumerator();
		while (enumerator.MoveNext()) {
			GameObject v = enumerator.Current.Value;
			Transform render_object = v.transform.Find("render_object");
			Vector3 pos = render_object.localPosition;
			if (enumerator.Current.Key == frontId)
			{
				pos.z = -9;
			}
			else if (enumerator.Current.Key == GameGlobal.Instance().OwnerInfo.accountSeq)
			{
				pos.z = -7;
			}
			else
			{
				pos.z = z;
				z -= 2;
			}
			render_object.localPosition = pos;
		}
	}

	//다이얼로그 표시용 라인 표시 위치 데이터
	private void LoadBlockLineMap()
	{	
		// Rebuilds the line map with one hidden line per region, keyed by the same block id as
		// _regionMap.
		_regionLineMap.Clear();
		// 각 블록 생성
		foreach (var pair in _regionMap)
		{
			GameObject blockRoot = pair.Value;

			//라인만 일단 만든다.
			GameObject blockLine = NGUITools.AddChild(_uiRoot, GameGlobal.Instance().CDNPrefabLoad("UI/Prefab/InGame/INGAME_BLOCK_LINE"));
			blockLine.SetActive(false);

			GameObject mount = util.FindChildRecursive(blockRoot.transform, "char_mount", false).gameObject;

			Camera boardCamera	= NGUITools.FindCameraForLayer(mount.layer);	//워크, 블럭, 위치등을 표현하는 카메라
			Camera blockLineCamera	= NGUITools.FindCameraForLayer(blockLine.layer);	//라인을 표시하는 카메라


			Vector3 pos = mount.transform.position;
			// Lifting the point by 0.2 world units makes the line start slightly above the
			// character mount.
			pos.y += 0.2f;												//약간 위에 선이 그려지도록
			// Board world space is converted to the board camera's viewport, and that viewport
			// point is converted to the UI camera's world space. Zeroing z then keeps the line on
			// the UI plane.
			Vector3 t = blockLineCamera.ViewportToWorldPoint(boardCamera.WorldToViewportPoint(pos));	//보드상의 좌표를 라인그리는 좌표계에 바꿔준다.
			t.z = 0;

			blockLine.transform.position = t;	//북드상의 캐릭터 위치

			int blockID = pair.Key;
			_regionLineMap.Add(blockID, blockLine);
		}
	}
}
