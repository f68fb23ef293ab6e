/*
 * Loads and starts the in-game board scene, and exposes the scene's turn, popup, auto-play and
 * pause flags. Awake starts LoadData. LoadGamePlayData runs CoLoadGamePlayData, which steps
 * through LoadMap, starts the packet queue, builds popups, joins users and sets up skill cards and
 * dice. A second coroutine waits for that load and then invokes the caller's callback once.
 * StartGamePlay then readies players, requests their profiles, starts music and either resumes a
 * game or opens the first-player popup. Each stage reports a loading phase to GameGlobal and
 * yields two frames so the work spreads over several frames.
 */
using ICSharpCode.SharpZipLib.Zip;
using MiniJSON;
using ObveVik;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using URLDefines;
using GodLib;

public partial class ingame_main : MonoBehaviour
{
    public int CurGoldCowStep { get => this._curGoldCowStep; }
    public bool IsShowBlockTollUI { get => this._isShowBlockTollUI; set => this._isShowBlockTollUI = value; }
    public bool IsShowBlockTollUIByDice { get => this._isShowBlockTollUIByDice; set => this._isShowBlockTollUIByDice = value; }
    public bool IsEnableBlockTollUIByDice { get => this._bEnableBlockTollUIByDice; set => this._bEnableBlockTollUIByDice = value; }

    public bool IsShowBlockInfoPopup { get => this._isShowBlockInfoPopup; set => this._isShowBlockInfoPopup = value; }
    public bool IsEnableShowPopupBlockInfo { get => this._bEnablePopupBlockInfo; set => this._bEnablePopupBlockInfo = value; }

    public bool UsePlayerTurnLimiTime { get => this._bUsePlayerTurnLimiTime; set => this._bUsePlayerTurnLimiTime = value; }
    public bool UseMyTurnDirection { get => this._bUseMyTurnDirection; set => this._bUseMyTurnDirection = value; }

    /// <summary>
    /// True only when GameGlobal reports the user whose turn it is, per the turn controller, as the
    /// owning user.
    /// </summary>
    public bool IsOwnerTurn()
    {
        if (GameGlobal.Instance().IsOwner(this._turnControl.CurrentTurnUserId()))
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    public SkillHistory SkillHistory { get => this._skillHistory; }
    public SkillCardHud SkillHud { get => this._skillCardOwnerHud; }

    /// <summary>
    /// Predicate used by IsExistBlock and GetBlockCount to test each block on the map.
    /// </summary>
    public delegate bool ExistBlockCondition(Block block);
    /// <summary>
    /// Stops at the first block that satisfies the condition; returns false when the block map is
    /// empty.
    /// </summary>
    public bool IsExistBlock(ExistBlockCondition conditionFunc)
    {
        foreach (Block value in this.GetBlocks().Values)
        {
            if (conditionFunc(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike IsExistBlock, this visits every block and returns how many satisfy the condition, so
    /// 0 for an empty map or no match.
    /// </summary>
    public int GetBlockCount(ExistBlockCondition conditionFunc )
    {
        int ret = 0;
        foreach( Block value in this.GetBlocks().Values)
        {
            if( conditionFunc(value) )
            {
                ret += 1;
            }
        }
        return ret;
    }

    /// <summary>
    /// Auto-play flag; the setter acts only on an actual change of value.
    /// </summary>
    public bool IsAutoPlay
    {
        get
        {
            return this._bIsAutoPlay;
        }
        set
        {
            if (this._bIsAutoPlay != value)
            {
                this._bIsAutoPlay = value;

                // Switching auto-play on calls OnClick_Cancel on the owner's skill card HUD, when
                // that HUD exists. Switching it off does nothing extra.
                if (this._bIsAutoPlay == true && this._skillCardOwnerHud != null)
                {
                    this._skillCardOwnerHud.OnClick_Cancel();
                }
            }
        }
    }

    public bool IsIgnoreCameraZoom
    {
        get
        {
            return _isIgnoreCameraZoom;
        }
    }

    public MiniBattleStep MiniBattleStep { get => this._miniBattleStep; }

    public bool IsGameStart
    {
        get
        {
            return this._isGameStart;
        }
    }

    public bool IsPauseGame { get => this._isPauseGame; set => this._isPauseGame = value; }

    /// <summary>
    /// The result depends on whether the owner's player has a channel ticket (item id above 0).
    /// Example: wallet joy 1000 and player JoyMoney 700 gives 300 without a ticket; with a ticket,
    /// ClassGradeInfo.limitJoyMin is added to that.
    /// </summary>
    public long GetCurMyBattleLoseMoney()
    {
        ingame_main.Player player = this._players[GameGlobal.Instance().OwnerInfo.accountSeq];
        if (0 < player.EquipInfo.channelTicket.iteminfo_ID )
        {
            return GameGlobal.Instance().WalletInfo.joy_value + ClassGradeInfo.limitJoyMin - player.JoyMoney;
        }
        else
        {
            return GameGlobal.Instance().WalletInfo.joy_value - player.JoyMoney;
        }
    }

    /// <summary>
    /// Empties only the assigned colour map; _waitColorSet is left as it is.
    /// </summary>
    public void ClearColorset()
    {
        this._colorSet.Clear();
    }

    /// <summary>
    /// Team play types use HUD types 3 to 6 (end exclusive at 7); other types use 0 to 2. The first
    /// pass tries only the first HUD type of that range.
    /// </summary>
    public void InitializeColorset()
    {
        bool isTeam = DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType);

        int firstStart = isTeam == true ? 3 : 0;
        int firstEnd = isTeam == true ? 7 : 3;

        this.Place_ColorSet(firstStart);

        // The fallback pass runs only when the first pass hit a colour that another slot already
        // took.
        if (this._waitColorSet.Count > 0)
        {
            this.Place_WaitColorSet(firstStart, firstEnd);
        }
    }

    /// <summary>
    /// Looks up only by hudIndex; isTeam and charID are not read. Returns null when the slot got no
    /// colour, for example a null user or a clash that the fallback pass could not resolve.
    /// </summary>
    public CHARACTER_HUD_COLORSET GetColorset(bool isTeam, int hudIndex, int charID)
    {
        if (this._colorSet.ContainsKey(hudIndex) == true)        
        {
            int colorID = this._colorSet[hudIndex];
            return DataManager.instance._characterHudColorset[colorID];
         }
        
        return null;
    }

    /// <summary>
    /// First pass: each non-null user without a colour gets the colour set for startIndex and its
    /// character. If another slot already holds that colour id, the slot is recorded in
    /// _waitColorSet and stays unassigned for now.
    /// </summary>
    private void Place_ColorSet(int startIndex)
    {
        for (int hudIndex = 0; hudIndex < GameGlobal.Instance().Users.Count; hudIndex++)
        {
            GameUser user = GameGlobal.Instance().Users[hudIndex];

            if (user == null)
            {
                continue;
            }

            if (this._colorSet.ContainsKey(hudIndex) == true)
            {
                continue;
            }

            // The integer start index is cast directly to HUD_TYPE, so the enum's numeric values
            // must match the ranges chosen in InitializeColorset.
            HUD_TYPE type = (HUD_TYPE)startIndex;
            CHARACTER_HUD_COLORSET colorData = DataManager.instance.GetCharacterHudColorset(type, user._equipInfo.character.iteminfo_char_ID);
            if (colorData == null)
            {
                continue;
            }

            if (this._colorSet.ContainsValue(colorData.colorID) == true)
            {
                this._waitColorSet.Add(hudIndex, colorData.colorID);
            }
            else
            {
                this._colorSet.Add(hudIndex, colorData.colorID);
            }                
        }
    }

    /// <summary>
    /// Second pass over every user slot that still has no colour, including slots skipped earlier
    /// for missing data. Each HUD type in [startIndex, endIndex) is tried in order and the first
    /// colour not yet taken is kept. Example: two users with the same character in a non-team game
    /// both map to the same colour for type 0. Slot 0 keeps it and slot 1 waits; here slot 1 skips
    /// type 0 as taken and takes type 1 if its colour id differs.
    /// </summary>
    private void Place_WaitColorSet(int startIndex, int endIndex)
    {
        for (int hudIndex = 0; hudIndex < GameGlobal.Instance().Users.Count; hudIndex++)
        {
            GameUser user = GameGlobal.Instance().Users[hudIndex];

            if(user == null)
            {
                continue;
            }

            if (this._colorSet.ContainsKey(hudIndex) == true)
            {
                continue;
            }

            for (int type = startIndex; type < endIndex; type++)
            {
                HUD_TYPE subType = (HUD_TYPE)type;
                CHARACTER_HUD_COLORSET colorData = DataManager.instance.GetCharacterHudColorset(subType, user._equipInfo.character.iteminfo_char_ID);

                if (colorData == null)
                {
                    continue;
                }

                if (this._colorSet.ContainsValue(colorData.colorID) == true)
                {
                    continue;
                }

                this._colorSet.Add(hudIndex, colorData.colorID);

                // Stops after the first free colour, so each slot gets at most one entry.
                break;
            }            
        }
    }

    // Use this for initialization
    void Awake()
    {
        // The in-game tutorial always runs against the dummy server, even when the dummy flag was
        // not already set.
        if (UseDummyServer == false)
        {
            UseDummyServer = GameGlobal.Instance().isIngameTutorial;
        }

        if (UseDummyServer == true)
        {
            // The dummy server is found in the scene, not created, and is set up for either the
            // tutorial or the test environment.
            DummyServer = FindObjectOfType(typeof(dummy_server)) as dummy_server;
            if (GameGlobal.Instance().isIngameTutorial)
            {
                DummyServer.InitTutorialEnv();
            }
            else
            {
                DummyServer.InitTestEnv();
            }
        }

        // Sets the back button controller's Wait flag before the load coroutine starts.
        BackButtonController.instance.Wait = true;

        // If LoadData throws, the error is logged and a preference flag is set to clear cached
        // bundle info. A locked, always-on-top OK popup then offers only a reload into
        // scene_clear. LoadGamePlayData and StartGamePlay handle failures the same way.
        CoroutineEx.StartThrowingCoroutine(this, this.LoadData(), (ex) =>
        {
            if (ex != null)
            {
                MLog.LogCritical("[IngameLoading] LoadData() exception Error: " + ex.Message);
                MLog.LogCritical("[IngameLoading] LoadData() exception Stack: " + ex.StackTrace);

                PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);

                PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.OK, alwaysOnTop = true, message = StringManager.Instance().GetString("Restart_notice_02"), okAction = () => { UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear"); }, isLock = true });
            }
        });
    }

    /// <summary>
    /// Builds the board and its effect pools in stages, using table data for the room's map id and
    /// play type. It is run step by step from CoLoadGamePlayData, so it adds no error handling of
    /// its own.
    /// </summary>
    IEnumerator LoadMap()
    {
        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.LOAD_MAP_START);

        this._classGradeInfo = DataManager.instance.GetClassGradeInfo(GameGlobal.Instance().RoomInfo.playType);
        MAP_BASE_INFO basicInfo = DataManager.instance.GetMapBaseInfo(GameGlobal.Instance().RoomInfo.mapID);
        this._mapLogicInfo = DataManager.instance.GetMapLogicInfo(GameGlobal.Instance().RoomInfo.mapID);
        this._mapSkinBGMInfo = DataManager.instance.GetMapSkinBGMInfo(GameGlobal.Instance().RoomInfo.mapID, GameGlobal.Instance().RoomInfo.playType);

        // Preloads three numbered variants of the map BGM; StartGamePlay later plays _1 and queues
        // _2.
        SoundManager.instance.PreloadBGMSoundData(string.Format("{0}_1", this._mapSkinBGMInfo.mapBGMName));
        SoundManager.instance.PreloadBGMSoundData(string.Format("{0}_2", this._mapSkinBGMInfo.mapBGMName));
        SoundManager.instance.PreloadBGMSoundData(string.Format("{0}_3", this._mapSkinBGMInfo.mapBGMName));

        GameObject goMapBlock = Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + basicInfo.blockPrefabPath));

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.BLOCK_PREFAB);

        yield return null;
        yield return null;

        GameObject goMapBG = Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + basicInfo.bgPrefabPath));

        // The background sits at z = 3 and the sprite pivot is centred (0.5, 0.5), so the image is
        // centred on the world origin.
        goMapBG.transform.position = new Vector3(0.0f, 0.0f, 3.0f);

        Texture2D tx2D = ResourceManager.Load<Texture2D>(string.Format("Sprite/{0}", this._mapSkinBGMInfo.mapBGImageName));
        Sprite testSprite = Sprite.Create(tx2D, new Rect(0.0f, 0.0f, tx2D.width, tx2D.height), Vector2.one * 0.5f);
        goMapBG.transform.Find("background").gameObject.GetComponent<SpriteRenderer>().sprite = testSprite;

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.BG_IMAGE);

        yield return null;
        yield return null;

        // With vignetting, the four shadow strips keep their x and z but move to y =
        // +camOriginSize (top) or -camOriginSize (bottom). Example: a camera size of 10 puts the
        // top strips at y = 10 and the bottom strips at y = -10. Without vignetting the strips are
        // hidden.
        if (this._mapSkinBGMInfo.useVignetting == true)
        {
            Vector3 oriPos = goMapBG.transform.Find("background_shadow_top_1").transform.position;
            goMapBG.transform.Find("background_shadow_top_1").transform.position = new Vector3(oriPos.x, this._cameraControl._camOriginSize, oriPos.z);

            oriPos = goMapBG.transform.Find("background_shadow_top_2").transform.position;
            goMapBG.transform.Find("background_shadow_top_2").transform.position = new Vector3(oriPos.x, this._cameraControl._camOriginSize, oriPos.z);

            oriPos = goMapBG.transform.Find("background_shadow_bottom_1").transform.position;
            goMapBG.transform.Find("background_shadow_bottom_1").transform.position = new Vector3(oriPos.x, -this._cameraControl._camOriginSize, oriPos.z);

            oriPos = goMapBG.transform.Find("background_shadow_bottom_2").transform.position;
            goMapBG.transform.Find("background_shadow_bottom_2").transform.position = new Vector3(oriPos.x, -this._cameraControl._camOriginSize, oriPos.z);
        }
        else
        {
            util.Find(goMapBG, "background_shadow_top_1").SetActive(false);
            util.Find(goMapBG, "background_shadow_top_2").SetActive(false);
            util.Find(goMapBG, "background_shadow_bottom_1").SetActive(false);
            util.Find(goMapBG, "background_shadow_bottom_2").SetActive(false);
        }

        // START is found by name in the scene, so the block prefab must already be instantiated.
        // Block ids are allocated from it before blocks are created and set up, and the line map
        // is loaded only after that.
        this._startBlock = GameObject.Find("START");
        AllocBlockID(this._regionMap, this._startBlock);

        CreateBlocks();
        SettingBlocks();

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.SETTING_BLOCKS);

        yield return null;
        yield return null;

        LoadBlockLineMap();

        this.gameObject.GetComponent<Block_Pick>().Init(this);

        // The four stand-effect lists must exist before the pool loop below adds to them.
        for (int i = 0; i < 4; ++i)
        {
            _goldCowStandEffectList[i] = new List<GameObject>();
        }

        this._particleEffectRoot = new GameObject("ParticleEffectRoot");
        this._particleEffectRoot.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        this._particleEffectRoot.AddComponent<buffEffect_control>();

        _goCrossRoadTrailEffect = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/eff_gold_cow_trail_smallmap"));
        _goCrossRoadTrailEffect.SetActive(false);

        // Pre-built, inactive effect pools: 10 gold cow trails, and for each of the four upgrade
        // variants 10 stand effects (40 in all). Below there are also 4 resort upgrade trails and
        // 10 drop-item trails. All are parented under ParticleEffectRoot.
        for (int i = 0; i < 10; ++i)
        {
            GameObject effect = null;
            effect = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/eff_gold_cow_trail"));
            effect.SetActive(false);

            this._goldCowTrailEffectList.Add(effect);

            for (int j = 0; j < 4; ++j)
            {
                effect = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/eff_gold_cow_upgrade3_{0}", j + 1)));
                effect.SetActive(false);

                this._goldCowStandEffectList[j].Add(effect);
            }
        }

        for (int i=0; i< 4; ++i)
        {
            GameObject effect = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/Ingame_ab/fx_ingame_block_vacationSpot_levelUp_trail"));
            effect.SetActive(false);

            this._goResortUpgradeTrailEffectList.Add(effect);
        }

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.COW_EFFECTS);

        yield return null;
        yield return null;

        this._goDropItemSender = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/eff_pirate_ingame"));
        this._goDropItemSender.SetActive(false);

        this._goDropItemGet = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/eff_pirate_gift_box_get"));
        this._goDropItemGet.SetActive(false);
        
        for (int i = 0; i < 10; ++i)
        {
            GameObject dropItemTrailEffect = NGUITools.AddChild(this._particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/eff_pirate_gift_trail"));
            dropItemTrailEffect.SetActive(false);

            this._dropItemTrailEffectList.Add(dropItemTrailEffect);
        }

        // The waiting-for-others popup reuses the tutorial toast prefab on the toast box's layer.
        // Its touch blocker is turned off and its label is set from the string table.
        this._goWaitingOtherPlayerPopup = NGUITools.AddChild(util.Find(GetUIRoot(), "Anchor/popup_panel"), ResourceManager.Load<GameObject>("UI/Prefab/Common/TutorialToast"));
        NGUITools.SetLayer(this._goWaitingOtherPlayerPopup, this._toastBox.layer);
        util.Find(this._goWaitingOtherPlayerPopup, "toast_pop/TouchBlock").SetActive(false);
        util.Find(this._goWaitingOtherPlayerPopup, "toast_pop/pivot/label").GetComponent<UILabel>().text = StringManager.Instance().GetString("s2535");
        this._goWaitingOtherPlayerPopup.SetActive(false);

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.DROP_ITEM_EFFECTS);

        yield return null;
        yield return null;

        // These toasts are created only when the map logic enables the related feature, so their
        // fields can stay null on other maps.
        if (this._mapLogicInfo.useSkillRandomDraw == 1)
        {
            _goEventDrawSkillToastPopup = util.AddChild(GetUINonPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_UI_SKILLCARD_DRAW_TOAST"));
            _goEventDrawSkillToastPopup.SetActive(false);
        }

        if (this._mapLogicInfo.useDropItem == 1)
        {
            _goGetDropItemToastPopup = util.AddChild(GetUINonPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_POPUP_EVENT_TOAST"));
            _goGetDropItemToastPopup.SetActive(false);
        }
        
        if (this._mapLogicInfo.mapAbilityID != 0)
        {
            _goMapAbilityToastPopup = util.AddChild(GetUINonPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_ALERT_TREASURE_ISLAND"));
            _goMapAbilityToastPopup.SetActive(false);
        }

        this._blockControl.LoadPrefab();

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.BLOCK_CONTROL_LOAD_PREFAB);

        yield return null;
        yield return null;
        
        // Removes an object named bgTest01 from the scene if one is present.
        if (GameObject.Find("bgTest01") != null)
        {
            Destroy(GameObject.Find("bgTest01"));
        }

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.LOAD_MAP_END);
	}

    /// <summary>
    /// The flag and callback must be set before either coroutine starts, because the waiter polls
    /// the flag from its first frame. The load coroutine clears the flag at its last step; if it
    /// throws before then, the callback is never invoked and only the restart popup appears.
    /// </summary>
    public void LoadGamePlayData(Action cb)
    {
        this._onGamePlayDataLoading = true;
        this._gamePlayDataLoadingCB = cb;

        CoroutineEx.StartThrowingCoroutine(this, this.CoLoadGamePlayData(), (ex) =>
        {
            if (ex != null)
            {
                MLog.LogCritical("[IngameLoading] CoLoadGamePlayData() exception Error: " + ex.Message);
                MLog.LogCritical("[IngameLoading] CoLoadGamePlayData() exception Stack: " + ex.StackTrace);

                PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);

                PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.OK, alwaysOnTop = true, message = StringManager.Instance().GetString("Restart_notice_02"), okAction = () => { UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear"); }, isLock = true });
            }
        });

        CoroutineEx.StartThrowingCoroutine(this, this.WaitForGamePlayDataLoading(), (ex) =>
        {
            if (ex != null)
            {
                MLog.LogCritical("[IngameLoading] WaitForGamePlayDataLoading() exception Error: " + ex.Message);
                MLog.LogCritical("[IngameLoading] WaitForGamePlayDataLoading() exception Stack: " + ex.StackTrace);

                PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);

                PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.OK, alwaysOnTop = true, message = StringManager.Instance().GetString("Restart_notice_02"), okAction = () => { UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear"); }, isLock = true });
            }
        });
    }

    /// <summary>
    /// Checks the flag once per frame. The callback is invoked once and then cleared, so a finished
    /// wait does not call it again.
    /// </summary>
    IEnumerator WaitForGamePlayDataLoading()
    {
        while (this._onGamePlayDataLoading == true)
        {
            yield return null;
        }

        this._onGamePlayDataLoading = false;

        if (this._gamePlayDataLoadingCB != null)
        {
            this._gamePlayDataLoadingCB();
            this._gamePlayDataLoadingCB = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Adds every frame's delta to the deferred-run timer. Outside live builds and the
        // tutorial, once it passes 60 seconds a 10-second toast naming the latest deferred packet
        // type is shown, and it is shown again every frame after that.
        _current_DeferrendRun_RuningTime += Time.deltaTime;

        if (false == BuildSetting._isLiveBinary && false == GameGlobal.Instance().isIngameTutorial && _current_DeferrendRun_RuningTime > 60f)
        {
            ShowToast(string.Format("{0} 패킷을 처리하는데 60초를 넘겼습니다\n개발팀에 알려주세요", _latest_DeferrendRun_GamePacket_type.ToString()), 10f);
        }

        // Each registered trigger component advances by this frame's delta time.
        foreach (var comp in _triggerCompList)
        {
            comp.UpdateTrigger(Time.deltaTime);
        }
    }

    /// <summary>
    /// Starts processing the packet queue. An exception there is logged and treated as a lost
    /// connection rather than a load failure.
    /// </summary>
    void StartDeferredRun()
    {
        CoroutineEx.StartThrowingCoroutine(this, this.DeferredRun(_packetQueue), (ex) =>
        {
            if (ex != null)
            {
                MLog.LogCritical("DeferredRun exception Error: " + ex.Message);
                MLog.LogCritical("DeferredRun exception Stack: " + ex.StackTrace);

                NetworkProcess.Instance().ShowDisconnectPopup(string.Empty, true);
            }
        });
    }

    IEnumerator CoLoadGamePlayData()
    {
        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.LOAD_GAME_PLAY_DATA_START);

        // LoadMap is driven by hand and each of its yields is passed on, so it runs inside this
        // coroutine. Any exception it throws reaches this coroutine's error handler.
        IEnumerator loadMapRet = LoadMap();
        while (loadMapRet.MoveNext())
        {
            yield return loadMapRet.Current;
        }

        // Packet processing starts only after the map and blocks exist.
        StartDeferredRun();

        this._gameStatusAlert = util.FindChildRecursive(this._uiRoot.transform, "bg_turn").gameObject.GetComponent<GameStatusAlert>();
        this._gameStatusAlert.Init(this);
        this._popupManager.Init(this);

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.POPUP_MANAGER_INIT);

        yield return null;
        yield return null;

        this._blockInfoPopup = NGUITools.AddChild(this._uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_POPUP_BLOCK_INFO"));
        popup_block_info blockInfoPopupScript = this._blockInfoPopup.GetComponent<popup_block_info>();
        blockInfoPopupScript.Init(this);
        this._blockInfoPopup.SetActive(false);

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.BLOCK_INFO_PREFAB);

        yield return null;
        yield return null;

        // With the dummy server the network receiver is set and the dummy server is pointed at
        // this scene, but no users are joined here. The live path registers the receiver, assigns
        // HUD colours, joins each user by list index and sets up the player HUD.
        if (UseDummyServer == true)
        {
            DummyServer.SetInGame(this);            
            NetworkProcess.Instance().SetDelegateUpdateScene(new DelegateUpdateScene(this.Receiver));
        }
        else
        {
            NetworkProcess.Instance().SetDelegateUpdateScene(new DelegateUpdateScene(this.Receiver));            
            List<GameUser> lstUser = GameGlobal.Instance().Users;

            // Colours are assigned before any user joins.
            this.InitializeColorset();

            if (lstUser.Count > 0)
            {
                for (int i = 0; i < lstUser.Count; i++)
                {
                    this.JoinUser(lstUser[i], i);
                }
            }

            this.SetupPlayerHUD();
        }

        this._uiBtnEmoticon = util.FindChildRecursive(this._uiRoot.transform, "new_emoticon", true).gameObject;

        // Emoticon buttons 1 to 4 take their sprites from the first user's character code name,
        // for example img_<codeName>_emo_2 for button 2.
        for (int idx = 1; idx <= 4; ++idx)
        {
            GameObject goEmotionBtn = util.FindChildRecursive(this._uiBtnEmoticon.transform, string.Format("emo_btn_{0}", idx), true).gameObject;
            int _charID = GameGlobal.Instance().Users[0]._equipInfo.character.iteminfo_char_ID;
            string _codeName = DataManager.instance._itemCharacterMap[_charID].codeName;
            util.Find(goEmotionBtn, "emo").GetComponent<UISprite>().spriteName = string.Format("img_{0}_emo_{1}", _codeName, idx);
        }

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.SETUP_PLAYER);

        yield return null;
        yield return null;

        this.SortCharacterPos(GameGlobal.Instance().OwnerInfo.accountSeq);

        this._skillHistory = util.FindChildRecursive(this._uiRoot.transform, "skill_history").gameObject.GetComponent<SkillHistory>();
        this._skillHistory.Init(this);
        
        GameObject SkillCardHudGo = null;

        // HUD type 2 uses the bottom-left skill layout and type 1 the bottom layout. Any other
        // value is logged and no skill card HUD is created.
        if (this._mapLogicInfo.skillCardHudType == 2)
        {
            SkillCardHudGo = NGUITools.AddChild(util.Find(this._uiRoot, "AnchorBottom"), ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_SKILL_BOTTOM_LEFT"));
        }
        else if (this._mapLogicInfo.skillCardHudType == 1)
        {
            SkillCardHudGo = NGUITools.AddChild(util.Find(this._uiRoot, "AnchorBottom"), ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_SKILL_BOTTOM"));
        }
        else
        {
            MLog.LogError("Not Found SkillCard Hud Type "+ this._mapLogicInfo.skillCardHudType);
        }

        if (SkillCardHudGo)
        {
            this._skillCardOwnerHud = SkillCardHudGo.GetComponent<SkillCardHud>();
            this._skillCardOwnerHud.LoadPrefab(this._uiRoot);
        }

        // Starting hands are built only for a new game. For the owner's selected deck, the first
        // three slots are read and -1 marks an empty slot.
        if (GameGlobal.Instance().isContinueGame == false)
        {
            Player player = this._players[GameGlobal.Instance()._account_Seq];

            for (int i = 0; i < 3; ++i)
            {
                int skillId = (int)player.SkillDecks.iteminfo_skill_ID_list[player.SkillDecks.index][i];

                if (skillId != -1)
                {
                    this._skillCardOwnerHud.CreateMySkillCard(skillId);
                }                
            }

            // New-card processing starts, with a 0.0 argument, only when the player holds at least
            // one skill.
            if (player.SkillCount() != 0)
            {
                this._skillCardOwnerHud.ProcessNewSkillCard(0.0f);
            }
        }

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.SKILL_ETC);

        yield return null;
        yield return null;

        this._diceControl.SetupDice();

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.DICE_CONTROL_SETUP_DICE);

        yield return null;
        yield return null;

        GameGuideManager.Instance().LoadMatchTutorial();

        // Releases WaitForGamePlayDataLoading, which then invokes the stored callback.
        this._onGamePlayDataLoading = false;

        GameGlobal.Instance().CheckIngameLoadingPhase(GameGlobal.INGAME_LOADING_PHASE.LOAD_GAME_PLAY_DATA_END);
    }

    /// <summary>
    /// Called once loading is done. It readies each player, requests their profiles, starts music
    /// and input, and then moves to a resumed game, the first-player popup or the tutorial.
    /// </summary>
    public void StartGamePlay()
    {
        try
        {
            StringBuilder strUserIdList = new StringBuilder();

            foreach (Player player in GetPlayers().Values)
            {
                GamePlayer gamePlayer = GetPlayInfo(player.AccountId());

                // Players with an account id above 0 are listed for the profile request, each
                // followed by a comma. Example: ids 101 and 205 give "101,205,".
                if (0 < player.AccountId())
                {
                    strUserIdList.Append(string.Format("{0},", player.AccountId()));

                    //실제 플레이어는 국가코드 로비정보로 표시한다.
                    gamePlayer.CountryCode = gamePlayer.UserInfo.nationalFlag;
                }
                else
                {
                    //AI용 국가코드 MCC 정보로 변환
                    gamePlayer.CountryCode = DataManager.instance.GetNationalMccInfo(gamePlayer.UserInfo.mcc).flagID;
                }

                // Each player is readied and the money label on its HUD starts at a formatted 0.
                player.ReadyForPlay();

                UILabel tempLB = util.FindChildRecursive(gamePlayer.HUD.transform, "txt_money", true).gameObject.GetComponent<UILabel>();
                
                tempLB.text = StringManager.Instance().GetStringFromMoney(0, false);
            }

            WebNetworkMgr.instance.SendGetUsersInfo(OnFinishSendGetUsersInfo, strUserIdList.ToString());

            if (UseDummyServer == false)
            {
                // On resume, BGM variant _1 plays and _2 is queued with a fade; the resume packet
                // is then sent. A new game instead opens the first-player popup, and both
                // play-type branches load the same prefab.
                if ( GameGlobal.Instance().isContinueGame == true)
                {
                    SoundManager.instance.Play(new SoundInfo()
                    {
                        isBGM = true,
                        soundName = string.Format("Sound/{0}_1", this._mapSkinBGMInfo.mapBGMName),
                    });

                    SoundManager.instance.Play(new SoundInfo()
                    {
                        isBGM = true,
                        soundName = string.Format("Sound/{0}_2", this._mapSkinBGMInfo.mapBGMName),
                        isFadeOut = true,
                        isNext = true
                    });

                    NetworkProcess.Instance().Send_CG_CONTINUE_INGAME();
                }
                else
                {
                    if (true == util.IsGuildMatch((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
                    {
                        util.AddChild(this._uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_POPUP_CHOOSE_FIRST_PLAYER"));
                    }
                    else
                    {
                        util.AddChild(this._uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_POPUP_CHOOSE_FIRST_PLAYER"));
                    }
                }
            }
            else
            {
                // The dummy server path plays the same music but sends no resume packet and opens
                // no first-player popup.
                SoundManager.instance.Play(new SoundInfo()
                {
                    isBGM = true,
                    soundName = string.Format("Sound/{0}_1", this._mapSkinBGMInfo.mapBGMName),
                });

                SoundManager.instance.Play(new SoundInfo()
                {
                    isBGM = true,
                    soundName = string.Format("Sound/{0}_2", this._mapSkinBGMInfo.mapBGMName),
                    isFadeOut = true,
                    isNext = true
                });
            }

            SoundManager.instance.PlayEffectLoopSound("FX_Amb_Ingame");
            
            GameGlobal.Instance().SetActiveUICameraInput(true);
            // Input is enabled and IsLoadEnd is set before the auto-play stop button coroutine
            // starts with the current auto-play state.
            this.IsLoadEnd = true;

            StartCoroutine(this.ShowStopAutoPlayButton(this.IsAutoPlay));

            if (GameGlobal.Instance().isIngameTutorial == true && UseDummyServer == true)
            {
                // A tutorial step of -1 leads to one of two paths chosen by an A/B test. The
                // simplified path shows the base UI, runs the FREE_CAMERA guide directly and sets
                // the step to 1. The other path opens the tutorial menu at the same group. Any
                // other step only shows the base UI.
                if (GameGlobal.Instance()._playTutorialStep == -1)
                {
                    if (ABTest.IsActived("simplify_play_tutorial", GameGlobal.Instance()._account_Seq))
                    {
                        ActiveBaseUI(true);
                        DummyServer._tutorialManager.ProcessGuideFunc(DataManager.TUTORIAL_STEP_GROUP.FREE_CAMERA);
                        GameGlobal.Instance()._playTutorialStep = 1;
                    }
                    else
                    {
                        GameObject go = NGUITools.AddChild(this.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "TUTORIAL_MENU"));
                        Tutorial_Menu menu = go.GetComponent<Tutorial_Menu>();
                        menu.Initialize(DataManager.TUTORIAL_STEP_GROUP.FREE_CAMERA, this);
                        NGUITools.SetLayer(go, this.GetUIPopupPanel().layer);
                    }
                }
                else
                {
                    ActiveBaseUI(true);
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception during start-up takes the same restart path as the loading coroutines:
            // log, mark the bundle cache for clearing and offer a reload into scene_clear.
            if (ex != null)
            {
                MLog.LogCritical("[IngameLoading] StartGamePlay() exception Error: " + ex.Message);
                MLog.LogCritical("[IngameLoading] StartGamePlay() exception Stack: " + ex.StackTrace);

                PlayerPrefs.SetInt("CLEAR_BUNDLE_INFO_CACHE_DATA", 1);

                PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.OK, alwaysOnTop = true, message = StringManager.Instance().GetString("Restart_notice_02"), okAction = () => { UnityEngine.SceneManagement.SceneManager.LoadScene("scene_clear"); }, isLock = true });
            }
        }
    }
}
