/*
 * Builds and drives one in-game skill card view: setting SkillID fills its art, name, description,
 * event label, rarity stars and frame from item data, and SetSkillState decides whether the use
 * button or a tip explaining why the card is blocked is shown. Touching a card enlarges it toward
 * LocationLarge through the shared SkillCardHud, touching it again hands control back to the HUD,
 * and DisableSkillCard shrinks it back to Location before calling the HUD back. Every card reads
 * the turn state from the "MainMessage" object's ingame_main component. Awake must run before
 * SkillID is set, because the view update writes to the child objects Awake looks up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIMessageSkillCard : MonoBehaviour
{
#region variables
    /// <summary>
    /// -1 until SkillID is assigned; each assignment rebuilds the whole card view.
    /// </summary>
    private int _skillId = -1;
    /// <summary>
    /// A dummy card ignores presses and the use button.
    /// </summary>
    private bool _isDummy = false;

    /// <summary>
    /// Seconds used both by the enlarge move and by the shrink in UIMoveToSkillCard.
    /// </summary>
    private float _moveTime = 0.2f;
    /// <summary>
    /// Static, so every card instance reports to the same HUD object.
    /// </summary>
    private static SkillCardHud _skillHud = null;

    /// <summary>
    /// Anchor the card moves to when enlarged; when it is null, touching the card does not move it.
    /// </summary>
    private Transform _locationLarge = null;
    /// <summary>
    /// Anchor the card returns to when it is disabled; when it is null, DisableSkillCard does
    /// nothing.
    /// </summary>
    private Transform _location = null;

    private bool _clickSkillCard = false;

    private GameObject _btnUse;
    private GameObject _btnClose;
    private GameObject _normalEffect;
    private GameObject _bestEffect;

    private ITEM_SKILLCARD _skillInfo = null;
    private GameObject _skillBG = null;
    private GameObject _skillName = null;
    private GameObject _skillDesc = null;
    private GameObject _skillUseTip = null;
    private GameObject _skillEvent = null;
    /// <summary>
    /// Restriction passed in through SetSkillState; ProcessSkillCardActive uses it only after the
    /// turn and board checks pass.
    /// </summary>
    private SKILL_USE_RESTRICTIONS_TYPE _useRestriction;
    /// <summary>
    /// Chooses the stronger "best" glow over the normal one when the card can be used.
    /// </summary>
    private bool _isRecommend;
#endregion

#region auto methods
    public int SkillID
    {
        get { return _skillId; }
        set
        {
            _skillId = value;
            // Rebuilding on every assignment means SkillID must not be set before Awake has cached
            // the child objects.
            SetViewData();
        }
    }
    public bool IsDummy
    {
        get { return _isDummy; }
        set { _isDummy = value; }
    }
    public Transform LocationLarge
    {
        get { return _locationLarge; }
        set { _locationLarge = value; }
    }
    public Transform Location
    {
        get { return _location; }
        set { _location = value; }
    }
#endregion

#region public methods
    /// <summary>
    /// The first call wins and later calls are ignored; because the field is static, one assignment
    /// serves all cards.
    /// </summary>
    public void SetSkillHud(SkillCardHud obj)
    {
        if (_skillHud != null)
            return;

        _skillHud = obj;
    }

    /// <summary>
    /// Caches the child objects by path and hides the button, the tip and both glows until
    /// ProcessSkillCardActive decides what should be shown.
    /// </summary>
    void Awake()
    {
        _btnUse = util.Find(this.gameObject, "btn_use");
        _skillBG = util.Find(this.gameObject, "img_skill_bg");
        _skillName = util.Find(this.gameObject, "img_SkillCard/txt_name");
        _skillDesc = util.Find(this.gameObject, "img_SkillCard/txt_desc");
        _skillEvent = util.Find(this.gameObject, "img_SkillCard/txt_event");
        _skillUseTip = util.Find(this.gameObject, "SB");

        _normalEffect = util.Find(this.gameObject, "EFFECT_CARD_ACTIVE");
        _bestEffect = util.Find(this.gameObject, "EFFECT_CARD_ACTIVE_BEST");

        _btnUse.SetActive(false);
        _skillUseTip.SetActive(false);
        _normalEffect.SetActive(false);
        _bestEffect.SetActive(false);



    }

    private void SetViewData()
    {
        // If the item lookup fails, the method returns and the card keeps whatever it showed
        // before.
        if (!DataManager.instance.GetItemInfo(SkillID, out _skillInfo))
            return;

        _skillBG.GetComponent<UITexture>().mainTexture = ResourceManager.Load(StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, _skillInfo.spriteName)) as Texture;
        StringManager.Instance().FillUILabel(_skillName.GetComponent<UILabel>(), _skillInfo.nameStrID);

        // Event values apply only when the room started before the event ended.
        bool isPossibleEvent = GameGlobal.Instance().RoomInfo.roomStartTime < _skillInfo.eventEndTime;
        List<SKILL_SCRIPT> SCRIPT_LIST = null;
        if (isPossibleEvent && _skillInfo.eventScriptList.Count > 0)
        {
            _skillEvent.SetActive(true);
            SCRIPT_LIST = _skillInfo.eventScriptList;
            // Holds the difference between an event argument and the normal one. Only the inner
            // loop breaks, so the value that remains comes from the last script that has a changed
            // argument. For example, an event argument of "15" against a normal one of "10" gives
            // 5.
            int changeNum = 0;
            for (int i = SCRIPT_LIST.Count, j = 0; j < i; j++)
            {
                // Indexes scriptList in step with eventScriptList, so the normal list needs at
                // least as many scripts and arguments as the event list.
                for (int m = _skillInfo.eventScriptList[j].args.Length, n = 0; n < m; n++)
                {
                    if (_skillInfo.eventScriptList[j].args[n] != _skillInfo.scriptList[j].args[n])
                    {
                        changeNum = Convert.ToInt32(_skillInfo.eventScriptList[j].args[n]) - Convert.ToInt32(_skillInfo.scriptList[j].args[n]);
                        break;
                    }
                }
            }
            _skillEvent.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString(_skillInfo.eventStrID), changeNum);
        }
        else
        {
            _skillEvent.SetActive(false);
            SCRIPT_LIST = _skillInfo.scriptList;
        }
        // When an event buff exists, this overwrites the label text set by the script comparison
        // above, using the buff's third argument instead.
        if (isPossibleEvent && _skillInfo.eventBuffList.Count > 0)
        {
            _skillEvent.SetActive(true);
            _skillEvent.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString(_skillInfo.eventStrID), _skillInfo.eventBuffList[0].args[2]);
        }

        ingame_main ingameMainMessage = GameObject.Find("MainMessage").GetComponent<ingame_main>();
        string _txt_desc = null;
        // For these type codes, the second script's third argument is a percentage of the room's
        // starting joy. For example, a starting joy of 1,000,000 and an argument of "30" give
        // 300,000. Integer division drops any fraction.
        if (_skillInfo.type == 2 || _skillInfo.type == 5 || _skillInfo.type == 31 || _skillInfo.type == 6 || _skillInfo.type == 61 
            || _skillInfo.type == 67 || _skillInfo.type == 68 || _skillInfo.type == 75)
        {
            // SCRIPT_LIST is the event list or the normal list, depending on the branch taken
            // above.
            long rewardValue = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(SCRIPT_LIST[1].args[2]) / 100;
            _txt_desc = string.Format(StringManager.Instance().GetString(string.Format("{0}_ingame", _skillInfo.descStrID)), StringManager.Instance().GetStringFromMoney(rewardValue));
        }
        else if (_skillInfo.type == 19)
        {
            // Same percentage rule, but it takes the second argument of the second script.
            long rewardValue = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(SCRIPT_LIST[1].args[1]) / 100;
            _txt_desc = string.Format(StringManager.Instance().GetString(string.Format("{0}_ingame", _skillInfo.descStrID)), StringManager.Instance().GetStringFromMoney(rewardValue));
        }
        else if (_skillInfo.type == 57)
        {
            // Two percentages of the starting joy are formatted into the same description string.
            long rewardValue = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(SCRIPT_LIST[1].args[1]) / 100;
            long rewardValue2 = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(SCRIPT_LIST[1].args[2]) / 100;
            _txt_desc = string.Format(StringManager.Instance().GetString(string.Format("{0}_ingame", _skillInfo.descStrID)), StringManager.Instance().GetStringFromMoney(rewardValue), StringManager.Instance().GetStringFromMoney(rewardValue2));
        }
        else if (_skillInfo.type == 88)
        {
            // The percentage comes from the first use restriction, and the raw script argument is
            // shown next to the money value.
            long rewardValue = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(_skillInfo.useRestrictionList[0].value) / 100;
            _txt_desc = string.Format(StringManager.Instance().GetString(string.Format("{0}_ingame", _skillInfo.descStrID)), SCRIPT_LIST[1].args[2], StringManager.Instance().GetStringFromMoney(rewardValue));
        }
        else if (_skillInfo.type == 94)
        {
            long rewardValue = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(_skillInfo.useRestrictionList[0].value) / 100;
            _txt_desc = string.Format(StringManager.Instance().GetString(string.Format("{0}_ingame", _skillInfo.descStrID)), StringManager.Instance().GetStringFromMoney(rewardValue));
        }
        else
            _txt_desc = StringManager.Instance().GetSkillCardDesc(_skillInfo, GameGlobal.Instance().RoomInfo.roomStartTime);
        _skillDesc.GetComponent<UILabel>().text = _txt_desc;

        GameObject myPlayerIcon = util.Find(this.gameObject, "event_sticker");
        // The event sticker is shown only while the event applies and a sticker is set.
        myPlayerIcon.SetActive(isPossibleEvent && !string.IsNullOrEmpty(_skillInfo.eventSticker));

        GameObject rarityStar = null;
        // A unique card hides all five star frames and their glows and shows the unique frame
        // instead.
        if (_skillInfo.isUnique > 0)
        {
            rarityStar = transform.Find("unique_card").gameObject;
            rarityStar.SetActive(true);
            for (int i = 1; i < 6; i++)
            {
                transform.Find(string.Format("{0}star_card", i)).gameObject.SetActive(false);
                transform.Find(string.Format("EFFECT_CARD_ACTIVE_BEST/{0}star_card_active", i)).gameObject.SetActive(false);
            }
            transform.Find(string.Format("EFFECT_CARD_ACTIVE_BEST/unique_card_active")).gameObject.SetActive(true);
        }
        else
        {
            transform.Find("unique_card").gameObject.SetActive(false);
            transform.Find(string.Format("EFFECT_CARD_ACTIVE_BEST/unique_card_active")).gameObject.SetActive(false);
            // Only the star frame and glow that match the card's level stay active. For example,
            // level 3 leaves "3star_card" and "3star_card_active" on.
            for (int i = 1; i < 6; i++)
            {
                rarityStar = transform.Find(string.Format("{0}star_card", i)).gameObject;
                rarityStar.SetActive(i == _skillInfo.level);
                transform.Find(string.Format("EFFECT_CARD_ACTIVE_BEST/{0}star_card_active", i)).gameObject.SetActive(i == _skillInfo.level);
            }

            // Keeps the frame for the current level so that the event and custom frames below can
            // hide its sprite. This lookup expects a child named for the level to exist.
            rarityStar = transform.Find(string.Format("{0}star_card", _skillInfo.level)).gameObject;
        }

        GameObject _eventFrame = transform.Find("event_frame").gameObject;
        EVENT_GET_SKILL_CARD_INFO eventGetCard = DataManager.instance.GetEventSkillCardInfo(_skillId);
        // An event card frame takes precedence over the item's custom frame. Either one hides the
        // rarity sprite and shows the event frame in its place.
        if (eventGetCard != null)
        {
            rarityStar.GetComponent<UISprite>().enabled = false;
            _eventFrame.SetActive(true);
            UtilForNGUI.SetSprite2(_eventFrame.GetComponent<UISprite>(), eventGetCard.cardFrameResource);
        }
        else if (!string.IsNullOrEmpty(_skillInfo.customFrame))
        {
            rarityStar.GetComponent<UISprite>().enabled = false;
            _eventFrame.SetActive(true);
            UtilForNGUI.SetSprite2(_eventFrame.GetComponent<UISprite>(), _skillInfo.customFrame);
        }
        else
        {
            rarityStar.GetComponent<UISprite>().enabled = true;
            _eventFrame.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the restriction and the recommendation, then refreshes the button, tip and glow right
    /// away.
    /// </summary>
    public void SetSkillState(int useRestriction, bool isRecommend)
    {
        _useRestriction = (SKILL_USE_RESTRICTIONS_TYPE)useRestriction;
        _isRecommend = isRecommend;
        ProcessSkillCardActive();
    }

    private void VisibleSkillCard()
    {
        // Registers this card with the HUD as the one currently enlarged, which OnPress compares
        // against.
        _skillHud.SetVisibleSkillCardObj(this.gameObject);

        GameObject _INGAME_MAIN = GameObject.Find("MainMessage");
        ingame_main ingameMainMessage = _INGAME_MAIN.GetComponent<ingame_main>();
        // During the owner's pre-skill phase, it signals once per turn that a skill is being
        // considered.
        if (ingameMainMessage.IsOwnerTurn() && ingameMainMessage.CurTurnPhase == ingame_main.TURN_PHASE.BEFORE_SKILL_PHASE)
        {
            ingameMainMessage.SendOnceInTurn_CG_SHARED_STATUS("INGAME_STATUS_ALERT_SKILL_TRY");
        }

        if (ingameMainMessage.UseDummyServer == true)
        {
            ingameMainMessage.DummyServer.ClickSkillCard();
        }

        // Adds a panel at depth 5 so that the enlarged card draws above the others. The off/on
        // toggle reruns the card's disable and enable handlers, so its widgets pick up the new
        // panel. DisableSkillCard destroys this panel again.
        if (this.gameObject.GetComponent<UIPanel>() == null)
        {
            UIPanel panel = this.gameObject.AddComponent<UIPanel>();
            panel.depth = 5;
            this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
        }

        // Both moves are stopped first so that an enlarge and a shrink never move the transform in
        // the same frames.
        if (gameObject.activeSelf && _locationLarge != null)
        {
            if (smallCoroutine != null)
                StopCoroutine(smallCoroutine);

            if (largeCoroutine != null)
                StopCoroutine(largeCoroutine);

            largeCoroutine = util.UIMoveTo(this.gameObject, _locationLarge, _moveTime);
            StartCoroutine(largeCoroutine);
        }
    }

    /// <summary>
    /// Handles to the running enlarge and shrink moves, kept so that either can be stopped before
    /// the other starts.
    /// </summary>
    private IEnumerator largeCoroutine = null;
    private IEnumerator smallCoroutine = null;

    /// <summary>
    /// Acts on release only. Presses on dummy or hidden cards are ignored, as are presses while a
    /// skill is in use or the HUD has locked touches.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (IsDummy || !gameObject.activeSelf)
            return;

        if (_skillHud.InUseSkill)
            return;

        if (_skillHud.SkillCardTouchLock)
            return;

        if (!isPressed)
        {
            // Releasing on the card that is already enlarged hands the click to the HUD's
            // empty-click handler and plays the next sound. Releasing on any other card enlarges
            // it.
            if (_skillHud.VisibleSkillCard == this.gameObject)
            {
                _skillHud.Empty_Click();
                _skillHud.gameObject.GetComponent<SoundsList>().PlaySoundInOrder();
            }
            else
                VisibleSkillCard();
        }
    }

    /// <summary>
    /// Returns true only when the card can be used now. An inactive card returns false without
    /// changing anything.
    /// </summary>
    public bool ProcessSkillCardActive()
    {
        if (!gameObject.activeSelf)
            return false;

        // Resets the card to the first frame of its use animation, so a previous play does not
        // leave it in a used pose.
        gameObject.GetComponent<Animation>().GetClip("ingame_skillcard_use").SampleAnimation(gameObject, 0.0f);

        GameObject _gMainMessage = GameObject.Find("MainMessage");
        ingame_main ingameMainMessage = _gMainMessage.GetComponent<ingame_main>();
        SKILL_USE_RESTRICTIONS_TYPE result = SKILL_USE_RESTRICTIONS_TYPE.SUT_ENABLE_USE;
        // Checks run in a fixed priority. The small-map restriction comes first, then whose turn
        // it is along with auto-play and pause, then the turn phase, then the player's current
        // block. Only when all of these pass does the stored restriction decide.
        if (ingameMainMessage.MapLogicInfo.mapID == (int)Define.BOARD_TYPE_ID.BTYPE_RED_MINI && _useRestriction == SKILL_USE_RESTRICTIONS_TYPE.SUT_NO_USE_SMALL_MAP)
        {
            result = SKILL_USE_RESTRICTIONS_TYPE.SUT_NO_USE_SMALL_MAP;
        }
        else if (ingameMainMessage.IsOwnerTurn() == false || ingameMainMessage.IsAutoPlay || ingameMainMessage.IsPausedTurn)
        {
            result = SKILL_USE_RESTRICTIONS_TYPE.SUT_MY_TURN;
        }
        else if (ingameMainMessage.CurTurnPhase != ingame_main.TURN_PHASE.BEFORE_SKILL_PHASE)
        {
            result = SKILL_USE_RESTRICTIONS_TYPE.SUT_ALEADY_USE_SKILL;
        }
        else if (ingameMainMessage.GetBlock(ingameMainMessage.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq].CurrentBlockId()).NoUseSkillCard)
        {
            result = SKILL_USE_RESTRICTIONS_TYPE.SUT_NO_USE_SKILL_BLOCK;
        }
        else
        {
            result = _useRestriction;
        }

        bool isCanUse = result == SKILL_USE_RESTRICTIONS_TYPE.SUT_ENABLE_USE;
        if (isCanUse == true)       // NOTE: skill card 사용 가능한 경우. 
        {
            _btnUse.SetActive(true);
            _skillUseTip.SetActive(false);

            if (_isRecommend == true)
            {
                _bestEffect.SetActive(true);
                _normalEffect.SetActive(false);
            }
            else
            {
                _bestEffect.SetActive(false);
                _normalEffect.SetActive(true);
                _normalEffect.GetComponent<Animation>().Play("ingame_skillcard_effect_card_active");
            }
        }
        else
        {
            _btnUse.SetActive(false);
            _skillUseTip.SetActive(true);

            // The turn and block cases share one message. The other restrictions are looked up by
            // the key "Skill_" followed by the restriction's numeric value.
            if (result == SKILL_USE_RESTRICTIONS_TYPE.SUT_NO_USE_SMALL_MAP)
            {
                _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString("skill_53");
            }
            else if (result == SKILL_USE_RESTRICTIONS_TYPE.SUT_MY_TURN)
            {
                _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString("b1203");
            }
            else if (result == SKILL_USE_RESTRICTIONS_TYPE.SUT_NO_USE_SKILL_BLOCK)
            {
                _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString("b1203");
            }
            else
            {
                string _txtMsg = StringManager.Instance().GetString(string.Format("Skill_{0}", (int)result));
                #region SUT takes a parameter

                // These messages take the first script's second argument as their parameter.
                if (result == SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_FOWARD
                    || result == SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_BACK
                    || result == SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_SIDE)
                {
                    _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text
                        = string.Format(_txtMsg, _skillInfo.scriptList[0].args[1]);
                }
                else if (result == SKILL_USE_RESTRICTIONS_TYPE.SUT_EMPTY_BLOCK_COUNT_UP
                    || result == SKILL_USE_RESTRICTIONS_TYPE.SUT_REMAINED_GAME_CYCLE_UP
                    || result == SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_SKILL_COUNT_ENEMY)
                {
                    // These messages take the value of the matching use restriction. If none
                    // matches, the label keeps its previous text.
                    for (int i = _skillInfo.useRestrictionList.Count, j = 0; j < i; j++)
                    {
                        if (_skillInfo.useRestrictionList[j].type == result)
                        {
                            _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text
                                = string.Format(_txtMsg, _skillInfo.useRestrictionList[j].value);
                            break;
                        }
                    }
                }
                else if (result == SKILL_USE_RESTRICTIONS_TYPE.SUT_REWARD_DOWN
                    || result == SKILL_USE_RESTRICTIONS_TYPE.SUT_MY_JOY_DOWN
                    || result == SKILL_USE_RESTRICTIONS_TYPE.SUT_MY_JOY_UP)
                {
                    // These convert the matching restriction's percentage into money from the
                    // starting joy, as the description does, before formatting.
                    for (int i = _skillInfo.useRestrictionList.Count, j = 0; j < i; j++)
                    {
                        if (_skillInfo.useRestrictionList[j].type == result)
                        {
                            long _rewardValue = ingameMainMessage.ClassGradeInfo.startJoy * System.Convert.ToInt64(_skillInfo.useRestrictionList[j].value) / 100;
                            _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text 
                                = string.Format(_txtMsg, StringManager.Instance().GetStringFromMoney(_rewardValue));
                            break;
                        }
                    }
                }
                else
                {
                    _skillUseTip.transform.Find("txt_tip").gameObject.GetComponent<UILabel>().text = _txtMsg;
                }
                #endregion
            }

            // A blocked card shows no glow at all.
            _normalEffect.SetActive(false);
            _bestEffect.SetActive(false);
        }
		
		// Both disappear effects are hidden in either case, so a reused card does not show a
		// leftover effect.
		GameObject _skillcard_disappear_yellow = util.Find(this.gameObject, "skillcard_disappear_yellow");
		_skillcard_disappear_yellow.SetActive(false);
		GameObject _skillcard_disappear = util.Find(this.gameObject, "skillcard_disappear");
		_skillcard_disappear.SetActive(false);
        return isCanUse;
    }

    /// <summary>
    /// Plays the clip for the given HUD slot, with a "0" prefix before the index, so slot 2 gives
    /// "ingame_skillcard_opponent_use_hud_02". The card is deactivated once the clip ends.
    /// </summary>
    public IEnumerator HudUseCardAnimation(int hudIndex, int targetHud)
    {
        string ani = string.Format("ingame_skillcard_opponent_use_hud_0{0}", hudIndex);
        yield return StartCoroutine(util.WaitAnimation(this.gameObject.GetComponent<Animation>(), ani));
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored for dummy cards and outside the pre-skill phase. Otherwise it hides the use button
    /// so it cannot be pressed twice, disables the HUD's empty-click handling, and hands the card
    /// and its id to the HUD.
    /// </summary>
    private void OnClick_Use()
    {
        if (IsDummy)
            return;

        GameObject _INGAME_MAIN = GameObject.Find("MainMessage");
        ingame_main ingameMainMessage = _INGAME_MAIN.GetComponent<ingame_main>();
        if (ingameMainMessage.CurTurnPhase != ingame_main.TURN_PHASE.BEFORE_SKILL_PHASE)
            return;

        if (ingameMainMessage.UseDummyServer == true)
        {
            ingameMainMessage.DummyServer.ClickSkillCardUse();
        }

        _skillHud.SetActiveEmptyClick(false);
        _btnUse.SetActive(false);
        _skillHud.OnClick_Use(this.gameObject, SkillID);
    }

    /// <summary>
    /// Shrinks the card back to Location, then snaps the transform there exactly and notifies the
    /// HUD. With no Location, it exits before notifying the HUD.
    /// </summary>
    public IEnumerator DisableSkillCard()
    {
        if (_location == null)
            yield break;

        // Removes the depth panel added when the card was enlarged, so it drops back to normal
        // draw order.
        Destroy(this.gameObject.GetComponent<UIPanel>());

        // An inactive card cannot run coroutines, so it skips the move and is only snapped into
        // place.
        if (gameObject.activeSelf)
        {
            if (smallCoroutine != null)
                StopCoroutine(smallCoroutine);

            if (largeCoroutine != null)
                StopCoroutine(largeCoroutine);

            smallCoroutine = UIMoveToSkillCard();
            yield return StartCoroutine(smallCoroutine);
        }

        gameObject.transform.localScale = _location.localScale;
        gameObject.transform.rotation = _location.rotation;
        gameObject.transform.position = _location.position;

        _skillHud.CallBackDisableSkillCard();
    }

    /// <summary>
    /// Moves the card to Location over _moveTime seconds. When _moveTime is zero, it skips straight
    /// to the snap.
    /// </summary>
    public IEnumerator UIMoveToSkillCard()
    {
        if (_moveTime != 0)
        {
            float dis = Vector3.Distance(_location.position, this.gameObject.transform.position);
            // Speeds are chosen so the full gap closes in _moveTime. For example, 100 units over
            // 0.2 seconds gives 500 units per second.
            float disStep = dis / _moveTime;
            float scaleDis = Vector3.Distance(_location.localScale, this.gameObject.transform.localScale);
            float scaleStep = scaleDis / _moveTime;
            // The rotation lerps from its current value with t equal to the elapsed time divided
            // by _moveTime, so it reaches the target as time runs out.
            float rotateStep = 1.0f / _moveTime;
            float elaspedTime = 0.0f;

            while (elaspedTime < _moveTime)
            {
                // Stops quietly if the card is destroyed partway through the move.
                if (this.gameObject == null)
                    yield break;

                this.gameObject.transform.rotation = Quaternion.Lerp(this.gameObject.transform.rotation, _location.rotation, (rotateStep * elaspedTime));
                this.gameObject.transform.localScale = Vector3.MoveTowards(this.gameObject.transform.localScale, _location.localScale, scaleStep * Time.deltaTime);
                this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, _location.position, disStep * Time.deltaTime);

                elaspedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        // Snaps to the exact target, because stepping by frame time can stop just short of it.
        gameObject.transform.localScale = _location.localScale;
        gameObject.transform.rotation = _location.rotation;
        gameObject.transform.position = _location.position;
    }
#endregion
}
