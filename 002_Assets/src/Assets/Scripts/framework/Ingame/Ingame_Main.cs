/*
 * Part of the in-game controller that builds each player's 3D character and links its events to
 * the turn, dice, block, money and per-player direction handlers, and that holds shared state such
 * as the character and shadow maps, a tag map of its own, the turn phase and the gold cow holder.
 * InitControls must run before JoinUser, because JoinUser binds handlers on the controls
 * InitControls creates. Board helpers walk the block chain to find a move's destination and map
 * players to HUD slots by play type. Tutorial coroutines show and hide toll alerts, and a small
 * string list lets coroutines wait on animation events posted elsewhere.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;
using GodLib;

public partial class ingame_main : MonoBehaviour {

    /// <summary>
    /// For Tutorial
    /// </summary>
    // 이것은 따로 만들어서 적용을 시켜줍니다.
    #region For Tutorial

    public IEnumerator CoShowBlockTollForTutorial(float interval = 0f, bool diffAni = false)
    {
        // The regular toll UI is hidden first; the tutorial flag is set only when an in-game
        // tutorial is running and its direction object exists, and it is set before the 0.2 second
        // pause and before any alert appears.
        ShowBlockTollUI(false);
        if (GameGlobal.Instance().isIngameTutorial &&
            DummyServer._directionTutorial != null)
        {
            DummyServer._directionTutorial._isShowBlockToll = true;
        }
        yield return new WaitForSeconds(0.2f);
        // Only non-empty blocks with a positive toll whose owner is on the owner's team get an
        // alert. The interval wait runs once per such block, even when OnShowAlert returns null,
        // so with interval 0.3 and four qualifying blocks the alerts come out over about 1.2
        // seconds; other blocks are passed with no wait.
        var iter = GetBlocks().GetEnumerator();
        while (iter.MoveNext())
        {
            var block = iter.Current.Value;
            long curToll = GetBlockTollByCurGrade(block);
            if (false == block.IsEmpty() && 0 < curToll)
            {
                var curRegion = GetRegion(block.Id());
                // Each region has its own alert_control, and the toll alert goes into that
                // control's LOGO_TOLL slot.
                alert_control curAlertControl = curRegion.GetComponent<alert_control>();
                GameObject curAlert = null;
                if (IsSameTeam(GameGlobal.Instance().OwnerInfo.accountSeq, block.Owner))
                {
                    curAlert = curAlertControl.OnShowAlert("INGAME_ALERT_MOVABLE_TOLLS_SAFETY", (int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL);
                    if (curAlert != null)
                    {
                        curAlert.transform.Find("text_money").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(curToll);
                        if (diffAni)
                        {
                            // With diffAni the default alert animation is stopped and the scale
                            // reset to 1 before the tutorial clip plays, so the clip starts from
                            // full size rather than from whatever frame the stopped animation
                            // reached.
                            curAlert.GetComponent<Animation>().Stop();
                            curAlert.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            curAlert.GetComponent<Animation>().Play("ingame_alert_in_tutorial");
                        }
                    }
                    yield return new WaitForSeconds(interval);
                }
            }
        }
    }

    public IEnumerator HideBlockTollForTutorial()
    {
        // Visits the same non-empty, positive-toll blocks as the show coroutine but with no team
        // check, and acts only on a LOGO_TOLL alert whose object name equals the safety alert key,
        // so toll alerts of other kinds are left alone.
        var iter = GetBlocks().GetEnumerator();
        while (iter.MoveNext())
        {
            var block = iter.Current.Value;
            long curToll = GetBlockTollByCurGrade(block);
            if (false == block.IsEmpty() && 0 < curToll)
            {
                var curRegion = GetRegion(block.Id());
                alert_control curAlertControl = curRegion.GetComponent<alert_control>();
                if (curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL] != null &&
                    curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL].name.Equals("INGAME_ALERT_MOVABLE_TOLLS_SAFETY"))
                { 
                    // 애니메이션을 중지시키는 코드입니다.
                    curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL].GetComponent<Animation>().Stop();
                    // Stopping the animation leaves text_money and img_back at whatever scale and
                    // position its last frame set, so both are put back to scale 1 and to their
                    // fixed y offsets of -4.3 and -4 before the alert is turned off.
                    util.Find(curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL], "text_money", false).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    util.Find(curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL], "text_money", false).transform.localPosition = new Vector3(0, -4.3f, 0);
                    util.Find(curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL], "img_back", false).transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    util.Find(curAlertControl.CurAlerts[(int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL], "img_back", false).transform.localPosition = new Vector3(0, -4f, 0);
                    curAlertControl.OffCurrentAlert((int)ingame_main.BLOCON_DIRCTION.LOGO_TOLL);
                }
            }
        }
        // The tutorial flag is cleared only after every matching alert is off, the reverse of the
        // show coroutine, which sets it before any alert appears.
        if (GameGlobal.Instance().isIngameTutorial &&
            DummyServer._directionTutorial != null)
        {
            DummyServer._directionTutorial._isShowBlockToll = false;
        }
        yield return new WaitForSeconds(0.2f);
    }
    #endregion

    #region GameObejct Tag

    /// <summary>
    /// Keeps the tag in _goWithTagMap, keyed by the new instance itself, instead of Unity's tag
    /// field; GetGameObejctWithTag reads only this map.
    /// </summary>
    public GameObject InstantiateWithTag(GameObject go, string tag)
    {
        GameObject newGo = (GameObject)Instantiate(go);

        if (_goWithTagMap.ContainsKey(newGo) == false)
        {
            _goWithTagMap.Add(newGo, tag);
        }
        else
        {
            MLog.Log("Already GameObject Instance");
        }

        return newGo;
    }

    /// <summary>
    /// Two passes over the map: the first counts matches so the array can be sized exactly, the
    /// second fills it. Matching goes through ToLower on both sides, so "Coin" and "coin" match.
    /// Order follows the dictionary's enumeration, and no match gives an empty array.
    /// </summary>
    public GameObject[] GetGameObejctWithTag(string tag)
    {
        int countWithTag = 0;
        foreach(KeyValuePair<GameObject, string> kv in _goWithTagMap)
        {
            if(kv.Value.ToLower() == tag.ToLower())
            {
                countWithTag++;
            }
        }

        int index = 0;
        GameObject[] goArray = new GameObject[countWithTag];
        foreach (KeyValuePair<GameObject, string> kv in _goWithTagMap)
        {
            if (kv.Value.ToLower() == tag.ToLower())
            {
                goArray[index++] = kv.Key;
            }
        }

        return goArray;
    }   

    #endregion    
    #region Character

    /// <summary>
    /// Returns the live map from account sequence to character root that CreateCharacter fills, not
    /// a copy.
    /// </summary>
    public Dictionary<long, GameObject> Characters
    {
        get { return _characters; }
    }

    /// <summary>
    /// The character is built first; if no item info was found it logs an error and returns before
    /// any Player is created or any handler is wired.
    /// </summary>
    public void JoinUser(GameUser user, int sortIndex)
    {
        // create character
        if (CreateCharacter(user, sortIndex) == false)
        {
            MLog.LogError("Not found Users CharacterID");
            return;
        }

        ingame_main.Player player = CreatePlayer(user, sortIndex);

        // add direction listener
        direction_player directionPlayer = CreateDirectionPlayerObject(user);
        // Each msg field is a multicast delegate, so handlers run in the order they are added when
        // the delegate is invoked as a whole: for msgGetTurn that is the direction player, the
        // turn control and the dice control, and for the owner the owner-only dice and direction
        // handlers last.
        player.msgMoveFoward += new Func<object, int, int, int, util.Synchronizer>(directionPlayer.OnMoveFoward);
        player.msgMoveBackward += new Func<object, int, int, int, util.Synchronizer>(directionPlayer.OnMoveBackward);
        player.msgLostTurn += new Func<object, util.Synchronizer>(directionPlayer.OnLostTurn);
        player.msgGetTurn += new Func<object, util.Synchronizer>(directionPlayer.OnGetTurn);
        player.msgClear += new Func<object, util.Synchronizer>(directionPlayer.Clear);

        direction_skillcard directionSkillcardObject = CreateDirectionSkillcardObject(user);
        player.msgTakeSkillCard   += new Func<object, int, util.Synchronizer>(directionSkillcardObject.OnTakeSkillCard);
        player.msgRemoveSkillCard += new Func<object, int, util.Synchronizer>(directionSkillcardObject.OnRemoveSkillCard);

        // add turn listener
        player.msgGetTurn += new Func<object, util.Synchronizer>(_turnControl.OnGetTurn);
        player.msgLostTurn += new Func<object, util.Synchronizer>(_turnControl.OnLostTurn);
        player.msgClear += new Func<object, util.Synchronizer>(_turnControl.Clear);

        // add dice listener
        player.msgGetTurn += new Func<object, util.Synchronizer>(_diceControl.OnGetTurn);
        player.msgLostTurn += new Func<object, util.Synchronizer>(_diceControl.OnLostTurn);
        // Only the dice control listens for msgPauseTurn, and only the block control for
        // msgOnPrison below.
        player.msgPauseTurn += new Func<object, bool, util.Synchronizer>(_diceControl.OnPauseTurn);
        player.msgClear += new Func<object, util.Synchronizer>(_diceControl.Clear);

        // add block listener
        player.msgOnPrison += new Func<object, util.Synchronizer>(_blockControl.OnPrison);

        // add money listener
        player.msgUpdateMoney += new Func<object, long, long, bool, util.Synchronizer>(_moneyControl.OnUpdateMoney);
        player.msgUpdateJoy += new Func<object, long, util.Synchronizer>(_moneyControl.OnUpdateJoy);
        player.msgPayToll += new Func<object, object, double, long[], util.Synchronizer>(_moneyControl.OnPayToll);
        player.msgMoveMoney += new Func<object, object, long[], util.Synchronizer>(_moneyControl.OnMoveMoney);
        player.msgGetReward += new Func<object, long, long, util.Synchronizer>(_moneyControl.OnGetReward);
        player.msgGetMoneyFromBank += new Func<object, long, long, util.Synchronizer>(_moneyControl.OnGetMoneyFromBank);
        player.msgSendMoneyToMoneyBox += new Func<object, long, long, util.Synchronizer>(_moneyControl.OnSendMoneyToMoneyBox);        
        player.msgPayPrisonBreakCharge += new Func<object, long, long, util.Synchronizer>(_moneyControl.OnPayPrisonBreakCharge);

        // Owner-only handlers are added after the shared ones for the same messages, so on the
        // owner's events they run after the shared handlers.
        if (GameGlobal.Instance().IsOwner(user._userInfo.accountSeq))
        {
            player.msgGetTurn += new Func<object, util.Synchronizer>(_diceControl.OnOwnerGetTurn);
            player.msgGetTurn += new Func<object, util.Synchronizer>(directionPlayer.OnOwnerGetTurn);
            player.msgLostTurn += new Func<object, util.Synchronizer>(_turnControl.OnOwnerLostTurn);
            player.msgClear += new Func<object, util.Synchronizer>(_turnControl.OwnerClear);
        }

        player.msgReadyForPlay += new Action<object>(_moneyControl.OnReadyForPlay);

        GodLib.MLog.Log(string.Format("Create character id:{0}", user._userInfo.accountSeq));
    }

    /// <summary>
    /// Looks up the character item by the equipped character ID and falls back to item 1; only when
    /// both lookups fail does it return false, before anything is created.
    /// </summary>
    bool CreateCharacter(GameUser user, int sortIndex)
    {
        ITEM_CHARACTER itemCharacter = null;
        if (DataManager.instance.GetItemInfo(user._equipInfo.character.iteminfo_char_ID, out itemCharacter) == false &&
            DataManager.instance.GetItemInfo(1, out itemCharacter) == false)
        {
            return false;
        }

        // The character is placed at the char_mount point of the region of the block the user
        // currently stands on.
        Transform mount = util.FindChildRecursive(GetRegion(user._playInfo._currentBlockId).transform, "char_mount");
        Vector3 mountPos = mount.transform.position;
        GameObject character = new GameObject(string.Format("Char_{0}", user._playInfo._slotIndex));
       
        // A new GameObject starts at local scale 1, so this sets every axis to the item's
        // scale_InGame; for example 0.8 gives (0.8, 0.8, 0.8).
        Vector3 scaler = character.transform.localScale * (float)itemCharacter.scale_InGame;
        character.transform.localScale = scaler;
        
        character.transform.position = mountPos;

        GameObject render = null;
        // A fixCharID other than -1 overrides the equipped character with a prefab named by a
        // two-digit ID, so 3 loads INGAME_CHARACTER_03; otherwise the item's ingame3DPrefabPath is
        // loaded.
        if (GameGlobal.Instance().fixCharID != -1)
        {
            render = util.AddChild(character, ResourceManager.Load<GameObject>(
                "UI/Prefab/InGame/" + string.Format("INGAME_CHARACTER_{0:D2}", GameGlobal.Instance().fixCharID)));
        }
        else if (GameGlobal.Instance().isIngameTutorial &&
            !GameGlobal.Instance().IsOwner(user._userInfo.accountSeq))
        {
            render = util.AddChild(character, ResourceManager.Load<GameObject>(
                itemCharacter.ingame3DPrefabPath));
        }
        else
        {
            render = util.AddChild(character, ResourceManager.Load<GameObject>(
                itemCharacter.ingame3DPrefabPath));
        }

        // The loaded model child is always named render_object, whichever prefab was used.
        render.name = "render_object";

        // GamePlayer is initialised before the color step and ApplyTeamColor, because they read
        // its ColorSet, EquipInfo and SortIndex.
        GamePlayer gamePlayer = character.AddComponent<GamePlayer>();
        gamePlayer.Init(this, user._userInfo, user._playInfo, user._equipInfo, user._userSkillDeck, sortIndex);

        ingame_character ingameCharacter = character.AddComponent<ingame_character>();
        // Current and previous block both start at the spawn block.
        ingameCharacter.CurrentBlock = user._playInfo._currentBlockId;
        ingameCharacter.PrevBlock = user._playInfo._currentBlockId;

        if (gamePlayer.ColorSet != null)
        {
            ingameCharacter.ColorIndex = gamePlayer.ColorSet.colorID;

            GameObject mainRoot = util.FindCharacterInChildren(render, "main_root");
            // material counts the SkinnedMeshRenderers under main_root and indexes
            // ColorSet.materialColor, which needs at least as many entries as there are renderers.
            // The path is built from the character ID and color entry, so ID 2 with entry x loads
            // Model/character/char_02/fbx/Materials/char_02_x. The first renderer always takes a
            // found material; later ones only when the character is flagged for several materials,
            // and a material that fails to load leaves the renderer as it was.
            int material = 0;
            foreach (SkinnedMeshRenderer renderer in mainRoot.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                Material mtrl = ResourceManager.Load<Material>(string.Format("Model/character/char_0{0}/fbx/Materials/char_0{1}_{2}",
                    gamePlayer.EquipInfo.character.iteminfo_char_ID, gamePlayer.EquipInfo.character.iteminfo_char_ID, gamePlayer.ColorSet.materialColor[material]));
                if (mtrl != null)
                {
                    if ((DataManager.instance.GetCharacterNumerousMaterials(user._equipInfo.character.iteminfo_char_ID) && (0 < material)) || (0 == material))
                    {
                        renderer.material = mtrl;
                    }
                }
                material++;
            }
        }
        else
        {
            // Without a color set the character uses color index 0.
            ingameCharacter.ColorIndex = 0;
        }

        alert_control alertControl = character.AddComponent<alert_control>();
        alertControl.Init(this, "mark_mount");

        int slotIndex = user._playInfo._slotIndex;
        if (GameGlobal.Instance().IsOwner(user._userInfo.accountSeq))
        {
            // Only the owner's slot index is recorded.
            _ownerSlotIndex = slotIndex;
        }

        // Tints the ModifyColor sprites by sort index; ApplyTeamColor does nothing for an index
        // below 1.
        ApplyTeamColor(character, gamePlayer.SortIndex);
        
        GameObject shadow = UnityEngine.Object.Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Ingame"));
        Transform shadow_mount = util.FindChildRecursive(render.transform, "shadow_mount");      
        shadow.transform.parent = shadow_mount;
        shadow.transform.position = shadow_mount.transform.position;
        // The shadow takes scale_Shadow on x and y but keeps the mount's own z scale.
        shadow.transform.localScale = new Vector3((float)itemCharacter.scale_Shadow, (float)itemCharacter.scale_Shadow, shadow_mount.transform.localScale.z);        
        ingameCharacter.ActiveIdleAni(true);
        _shadows.Add(user._userInfo.accountSeq, shadow);

        // _characters is the Dictionary that Characters exposes, and Dictionary.Add throws for a
        // key already present, so each account can join only once.
        _characters.Add(user._userInfo.accountSeq, character);

        // The method returns bool, so the new GameObject goes through UnityEngine.Object's
        // implicit bool conversion, which is true for a live object.
        return character;
    }

    /// <summary>
    /// Returns null for an unknown account instead of throwing.
    /// </summary>
    public ingame_character GetIngameCharacter(long id)
    {
        if (_characters.ContainsKey(id))
        {
            return _characters[id].GetComponent<ingame_character>();
        }
        return null;
    }

    #endregion

    #region Common

    /// <summary>
    /// Walks the block chain one block per step and returns the final block's ID; a step of 0
    /// returns the current block. Backward movement always follows Prev, while forward movement
    /// treats the first step and later steps differently.
    /// </summary>
    public int GetDestinationBlockID(ingame_main.Player player, int step, bool forward = true, int causeType = -1)
    {
        ingame_main.Block currentIterateBlock = GetBlock(player.CurrentBlockId());
        ingame_main.Block prevRealBlock       = GetBlock(player.CurrentBlockId());

        if (forward)
        {
            for (int i=0; i<step; i++)
            {
                if (i != 0)
                {
                    // With the reverse card, a later step takes the block's By() branch when one
                    // exists and the starting block and the current block are both good or both
                    // bad; otherwise it takes Next. prevRealBlock is never reassigned, so the
                    // comparison is always against the block the move started from.
                    if (causeType == (int)BEFFECT_NAMES.BE_38_REVERSE_CARD)
                    {
                        if (currentIterateBlock.By() != null &&
                            ((IsGoodBlock(prevRealBlock.BlockType()) && IsGoodBlock(currentIterateBlock.BlockType())) ||
                             (IsBadBlock(prevRealBlock.BlockType()) && IsBadBlock(currentIterateBlock.BlockType()))))
                        {
                            currentIterateBlock = currentIterateBlock.By();
                        }
                        else
                        {
                            currentIterateBlock = currentIterateBlock.Next();
                        }
                    }
                    else
                    {
                        currentIterateBlock = currentIterateBlock.Next();
                    }
                }
                else
                {
                    // 23598 치팅 카드 사용시 한칸 이동버그 수정
                    if (causeType == (int)BEFFECT_NAMES.BE_1054_SKIP_NEXT_TURN && _turnControl.CurrentTurnUserId() != player.AccountId() ||
                        causeType == (int)BEFFECT_NAMES.BE_2013_CHEAT)
                    {
                        // Because && binds tighter than ||, the test reads as (skip-next-turn card
                        // and not this player's turn) or cheat card; in those cases the first step
                        // takes plain Next, otherwise NextAtFirst with the player's account.
                        currentIterateBlock = currentIterateBlock.Next();
                    }
                    else
                    {
                        currentIterateBlock = currentIterateBlock.NextAtFirst(player.AccountId());
                    }
                }
            }
        }
        else
        {
            for (int i=0; i<step; i++)
            {
                currentIterateBlock = currentIterateBlock.Prev();
            }
        }

        return currentIterateBlock.Id();
    }

    public int GetHUDIndex(long accId)
    {
        // Returns -1 outside the game scene, with no users, when the play type has no HUD layout,
        // or when the account is not in the user list.
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME)
            return -1;

        List<GameUser> users = GameGlobal.Instance().Users;
        if (users.Count == 0)
            return -1;

        List<int> hudPoses = GetHudPosition();
        if (hudPoses.Count  == 0)
            return -1;

        for(int i=0; i<users.Count; i++)
        {
            if(users[i]._userInfo.accountSeq == accId)
            {
                // The user's character must already be in _characters or the indexer throws. Its
                // SortIndex picks the slot from the layout, so in a two-player room SortIndex 1
                // gives HUD position 2.
                GamePlayer gamePlayer = _characters[users[i]._userInfo.accountSeq].GetComponent<GamePlayer>();
                return hudPoses[gamePlayer.SortIndex];
            }
        }
        return -1;
    }

    /// <summary>
    /// Maps the room's play type to the HUD positions in use, indexed by sort index: two-player
    /// types use 0 and 2, three-player types 0, 2 and 3, and four-player and team types 0 to 3.
    /// </summary>
    List<int> GetHudPosition()
    {
        List<int> hudPositions = new List<int>();

        switch((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType)
        {
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_2              : 
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ROOKIE            : 
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ADVANCED          :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_PRO               :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_MASTER            :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_GRAND             :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_UNIVERS           :
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2       :
            case Define.PLAY_TYPE.PLAY_TYPE_AI_2                           :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_ROOKIE        :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_ADVANCED      :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_PRO           :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_MASTER        :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_GRAND         :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_UNIVERS       :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_DUEL_2_HEAVEN        :
                {
                    // right side
                    hudPositions.Add(0);
                    hudPositions.Add(2);
                }
                break;

            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE :  
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE       :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED     :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO          :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER       :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND        :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS      :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_HEAVEN       :          
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_3               :          
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3        :          
            case Define.PLAY_TYPE.PLAY_TYPE_SINGLE_TEST                     :         
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ROOKIE   :   
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_ADVANCED :   
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_PRO      :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_MASTER   :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_GRAND    :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_UNIVERS  :
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_INDIVIDUAL_3_HEAVEN   :
                {
                    // right top, bottom
                    hudPositions.Add(0);
                    hudPositions.Add(2);
                    hudPositions.Add(3);
                }
                break;

            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_4          :  
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE        :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ADVANCED      :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_PRO           :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_MASTER        :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GRAND         :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_UNIVERS       :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_HEAVEN        :
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR   :      
            case Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR   :      
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4                :          
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_4   :      
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4         :       
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_ROOKIE    :        
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_ADVANCED  :        
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_PRO       :        
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_MASTER    :        
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_GRAND     :        
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_UNIVERS   :        
            case Define.PLAY_TYPE.PLAY_TYPE_FAKE_USER_TEAM_4_HEAVEN    :        
                {
                    hudPositions.Add(0);
                    hudPositions.Add(1);
                    hudPositions.Add(2);
                    hudPositions.Add(3);
                }
                break;
            default:
                // An unknown play type only logs, so an empty list comes back and GetHUDIndex
                // returns -1.
                GodLib.MLog.LogError("ERROR: unknown play type");
                break;
        }
        return hudPositions;
    }

    #region Apply Effects

    /// <summary>
    /// Does nothing for an object already inactive. Alpha drops by 1/fadeTime per second of frame
    /// time, so fadeTime 0.5 fades over about 0.5 seconds; alpha 0 is never applied, since the loop
    /// ends once alpha is not positive and the object is deactivated instead. A fadeTime of 0 makes
    /// FadeSpeed infinite, so only one frame at full alpha passes before deactivation.
    /// </summary>
    public IEnumerator ApplyCharacterFadeOut(GameObject go, float fadeTime)
    {                
        if (go.activeSelf)
        {
            float FadeSpeed = 1 / fadeTime;
            float Alpha = 1.0f;

            while (0 < Alpha)
            {
                ApplyObjectAlpha(go, Alpha);
                Alpha -= FadeSpeed * Time.deltaTime;
                yield return null;
            }
            go.SetActive(false);
        }        
    }

    /// <summary>
    /// Sets alpha on every SpriteRenderer under go, inactive ones included, keeping each sprite's
    /// RGB.
    /// </summary>
    public void ApplyObjectAlpha(GameObject go, float alpha)
    {
        SpriteRenderer[] spriteRenderers = go.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
        }
    }

    /// <summary>
    /// idx is 1-based into each ModifyColor's _colors, and below 1 nothing is tinted. In team play
    /// types 9 is remapped to 1 and 10 to 3, so idx 10 uses _colors[2]. With isDarak the chosen
    /// color's RGB is halved and alpha forced to 1. Only ModifyColor objects that also carry a
    /// SpriteRenderer change.
    /// </summary>
    public void ApplyTeamColor(GameObject go, int idx, bool isDarak = false)
    {
        if(1 > idx)
        {
            return;
        }

        var items = go.GetComponentsInChildren<ModifyColor>(true);
        foreach (var it in items)
        {
            SpriteRenderer spriteRenderer = it.gameObject.GetComponent<SpriteRenderer>();
            if (null != spriteRenderer)
            {
                if(isDarak)
                {
                    Color DarkColor;
                    if (!DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
                    {
                        DarkColor = (Color)it._colors[idx-1];
                    }
                    else
                    {
                        if (idx == 9) idx = 1;
                        else if (idx == 10) idx = 3;
                        DarkColor = (Color)it._colors[idx-1];
                    }

                    spriteRenderer.color = new Color(DarkColor.r * 0.5f, DarkColor.g * 0.5f, DarkColor.b * 0.5f, 1.0f);
                }
                else if(!DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
                {
                    spriteRenderer.color = (Color)it._colors[idx-1];
                }
                else
                {
                    if (idx == 9) idx = 1;
                    else if (idx == 10) idx = 3;
                    spriteRenderer.color = (Color)it._colors[idx-1];
                }
            }
        }
    }

    /// <summary>
    /// UI variant for UISprite with the same team remap as ApplyTeamColor but no guard below 1, so
    /// callers must pass idx 1 or more.
    /// </summary>
    public void ApplyTeamColorForUI(GameObject go, int idx)
    {
        var items = go.GetComponentsInChildren<ModifyColor>(true);
        foreach (var it in items)
        {
            UISprite sprite = it.gameObject.GetComponent<UISprite>();
            if (null != sprite)
            {
                if (!DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
                {
                    sprite.color = (Color)it._colors[idx - 1];
                }
                else
                {
                    if (idx == 9) idx = 1;
                    else if (idx == 10) idx = 3;
                    sprite.color = (Color)it._colors[idx - 1];
                }
            }
        }
    }

    /// <summary>
    /// Resets ModifyColor sprites to white, or with isDarak to 0.5 grey, the value that halving a
    /// white color would give.
    /// </summary>
    public void ClearTeamColor(GameObject go, bool isDarak = false)
    {
        var items = go.GetComponentsInChildren<ModifyColor>(true);
        foreach (var it in items)
        {
            SpriteRenderer sprite = it.gameObject.GetComponent<SpriteRenderer>();
            if (null != sprite)
            {
                if(isDarak)
                {
                    sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                }
                else
                {
                    sprite.color = new Color(1, 1, 1, 1);
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Forwards the status to the alert control of the owner's own character, looked up by the
    /// owner's account sequence.
    /// </summary>
    public void SendOnceInTurn_CG_SHARED_STATUS(string status)
    {
        alert_control myIngameChar = GetCharAlert(GameGlobal.Instance().OwnerInfo.accountSeq);
        myIngameChar.SendOnceInTurn_CG_SHARED_STATUS(status);        
    }

    #endregion

    #region Controller

    public void RollButtonLock(bool isLock)
    {
        _diceControl.ButtonLock(isLock);
    }

    /// <summary>
    /// Must run once before any JoinUser. dice_control is fetched or added, so one already on the
    /// object is reused; the other controls are always added, so a second call would attach a
    /// second copy of each.
    /// </summary>
    public void InitControls()
    {
        _turnControl = base.gameObject.AddComponent<turn_control>();
        _turnControl.Init(this);
        _diceControl = util.GetOrAddComponent<dice_control>(base.gameObject);
        _diceControl.Init(this);
        _blockControl = base.gameObject.AddComponent<block_control>();
        _blockControl.Init(this);
        _moneyControl = base.gameObject.AddComponent<money_control>();
        _moneyControl.Init(this);
        _cameraControl = base.gameObject.AddComponent<camera_control>();
        _cameraControl.Init();
    }
    
	#endregion

    #region Root

    public GameObject GetUIRoot()
    {
        return _uiRoot;
    }

    public GameObject GetUIPopupPanel()
    {
        return _uiPopupPanel;
    }

    public GameObject GetUINonPopupPanel()
    {
        return _uiNonPopupPanel;
    }

    public GameObject ParticleEffectRoot
    {
        get { return _particleEffectRoot; }
    }

    #endregion

    #region Popup

    public bool PopupLock
    {
        get {  return _popupLock; }
        set { _popupLock = value; }
    }

    #endregion

    #region Turn Phase

    /// <summary>
    /// Number of packets waiting in _packetQueue.
    /// </summary>
    public int PacketCount()
    {
        return _packetQueue.Count;
    }

    /// <summary>
    /// game trigger
    /// </summary>
    public void AddTrigger(SimpleJSON.JSONNode rootNode)
    {
        // Each child of rootNode becomes one trigger component; a child that fails LoadData is
        // logged and skipped, so the rest still load.
        for(int i=0; i<rootNode.Count; i++)
        {
            IngameTriggerComponent triggerDataComp = new IngameTriggerComponent();
            if (false == triggerDataComp.LoadData(rootNode[i], this))
            {
                GodLib.MLog.LogError("Trigger Script Parsing Error");
            }
            else
            {
                _triggerCompList.Add(triggerDataComp);
            }
        }
    }

    /// <summary>
    /// Posts a named animation event for WaitIngameAnimEvent. The list holds each name at most
    /// once, so posting a name that is still pending is ignored.
    /// </summary>
    public void AddIngameAnimEvent(string msg)
    {
        if(_ingameAnimEventList.Contains(msg))
        {
            GodLib.MLog.Log("Already Add Ingame Event = " + msg);
            return;
        }
        else
        {
            _ingameAnimEventList.Add(msg);
        }
    }

    /// <summary>
    /// Checks before yielding, so an event posted earlier ends the wait at once; otherwise it polls
    /// at the end of each frame. A match is removed, so one post releases one waiter and a second
    /// waiter on the same name keeps waiting for the next post.
    /// </summary>
    public IEnumerator WaitIngameAnimEvent(string msg)
    {
        while(true)
        {
            if (_ingameAnimEventList.Contains(msg))
            {
                _ingameAnimEventList.Remove(msg);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region Chatting

    /// <summary>
    /// Does nothing while the chat object is inactive in the hierarchy.
    /// </summary>
    void ActiveChat(bool active)
    {
        if(_goIngameChat.activeInHierarchy)
        {
            _ingame_chat.Active(active);
        }
    }

    #endregion

    #region class grade

    public CLASS_GRADE_INFO ClassGradeInfo
    {
        get { return _classGradeInfo; }
    }

    #endregion

    #region MapInfo

    public MAP_LOGIC_INFO MapLogicInfo
    {
        get { return _mapLogicInfo; }
    }

    public MAP_SKIN_INFO MapSkinBGMInfo
    {
        get { return _mapSkinBGMInfo; }
    }

	#endregion

    /// <summary>
    /// Popup Manager
    /// </summary>
    public ingame_popup_manager InGamePopupManager
    {
        get {  return _popupManager; }
    }


    #region Turn Flag

    public TURN_PHASE CurTurnPhase
    {
        get { return _curTurnPhase; }
        // Only a real change runs the setter's logic, and the new phase is stored before the
        // checks. Entering DICE_PHASE on the owner's turn stops the dice time limit and cancels
        // any open skill card choice on the owner HUD.
        set { if (_curTurnPhase != value) { _curTurnPhase = value;
            if (_curTurnPhase == TURN_PHASE.DICE_PHASE)
            {
                // 내 차례 일때만 타이머를 초기화 한다.
                if(true == GameGlobal.Instance().IsOwner(_turnControl.CurrentTurnUserId()))
                {
                    _diceControl.StopProcessLimitTime();
                    _skillCardOwnerHud.OnClick_Cancel();
                }
            }
        } }
    }

    public bool IsPausedTurn
    {
        get { return _isPausedTurn; }
        set { _isPausedTurn = value; }
    }

    public bool IsPausedTurnBySkill
    {
        get { return _isPausedTurnBySkill; }
        set { _isPausedTurnBySkill = value; }
    }

    // 스킬 사용시 몇초동안 턴을 pause 시키기 위한 함수
    public IEnumerator PausedTurnBySkill()
    {
        // Holds IsPausedTurnBySkill true for two seconds. Runs that overlap share the one flag, so
        // the first run to finish clears it.
        IsPausedTurnBySkill = true;
        yield return new WaitForSeconds(2.0f);
        IsPausedTurnBySkill = false;
    }

    public bool IsEarlierSlingShot
    {
        get { return _isEarlierSlingShot; }
        set { _isEarlierSlingShot = value; }
    }

    public bool IsLoadEnd
    {
        get { return _isLoadEnd; }
        set { _isLoadEnd = value; }
    }

    public bool IsGameEnd
    {
        get { return _isGameEnd; }
        set { _isGameEnd = value; }
    }

    public bool IsInMovingMoney
    {
        get { return _isInMoveMoney; }
        set { _isInMoveMoney = value; }
    }

    public int LastMatchTutorialTurn
    {
        get { return _lastMatchTutorialCompleteTurn; }
        set { _lastMatchTutorialCompleteTurn = value; }
    }

    /// <summary>
    /// -1 means nobody holds the gold cow.
    /// </summary>
    public long GoldCowPlyerID
    {
        get { return _goldCowPlyerID; }
        set
        {
            if (_goldCowPlyerID != value)
            {
                // A change from -1 plays the get voice and shows the cow; a change to -1 hides it;
                // a change between holders plays the takeover voice and refreshes it. The lose
                // alert appears only when the owner was the old holder and the new holder is not a
                // teammate; _goldCowPlyerID still holds the old holder here because it is assigned
                // only after this block.
                if (_goldCowPlyerID != -1)
                {
                    if (value == -1)
                    {
                        StartCoroutine(ShowGoldCow(false));
                    }
                    else
                    {
                        SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/Voice_Ingame_Goldencow_Takeover", isBGM = false });
                        // 황소 뺏음
                        if (GameGlobal.Instance().IsOwner(_goldCowPlyerID))
                        {
                            if (false == IsSameTeam(_goldCowPlyerID, value))
                            {
                                StartCoroutine(util.DelayDeactiveByAnimation(util.Find(GetUIRoot(), "AnchorBottom/HUD_01/gold_cow_lose_alert", false), "ingame_alert_gold_cow_lose"));
                            }
                        }
                        // 황소 정보 갱신
                        StartCoroutine(UpdateGoldCow());
                    }
                }
                else
                {
                    // 최초의 황소 획득
                    SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/Voice_Ingame_Goldencow_Get", isBGM = false });
                    StartCoroutine(ShowGoldCow(true));
                }
                // StartCoroutine runs each coroutine up to its first yield at once, so that part
                // still sees the previous holder; the field changes only here.
                _goldCowPlyerID = value;

                if(-1 != _goldCowPlyerID)
                {
                    // The cow is tinted with the holder's color ID and darkened when the gold cow
                    // block is dark, so the holder's GamePlayer needs a ColorSet.
                    GamePlayer player = GetPlayInfo(_goldCowPlyerID);
                    ApplyTeamColor(_goGoldCow, player.ColorSet.colorID, GetBlockByType(Block.Type.BT_GOLD_COW).IsDark);
                }
           }
            else
            {
                // Setting the same holder again still plays the get voice and refreshes the cow;
                // setting -1 again does nothing.
                if (value != -1)
                {
                    // 황소 정보 갱신
                    SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/Voice_Ingame_Goldencow_Get", isBGM = false });
                    StartCoroutine(UpdateGoldCow());
                }
            }
        }
    }
    #endregion
}
