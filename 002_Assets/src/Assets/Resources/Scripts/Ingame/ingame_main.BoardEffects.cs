/*
 * Plays the board-side presentation of game events as coroutines and direct calls. It covers buff
 * effects and sounds when a buff lands on a block, then registers the buff with the block's buff
 * control, and it moves and reparents character objects and shows turn and destination markers. It
 * also updates skill card and HUD labels, animates the gold cow, and plays the start-money and
 * start-item sequence. Most methods find scene objects by block id or player id through GetRegion,
 * GetBlock, GetIngameCharacter and the _characters lookup, so those objects must exist first. The
 * turn and destination marks are single shared objects that get reparented from mount to mount,
 * and several coroutines signal completion through a util.Synchronizer.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class ingame_main : MonoBehaviour
{
	/// <summary>
	/// Picks an effect and sound from causeType, adds the buff to the block, then applies side
	/// effects by buff type. Only the first matching causeType branch runs. An unmatched causeType
	/// plays no effect, but the buff is still added and the buff-type handling below still runs.
	/// </summary>
	public IEnumerator AddBuffToBlock( int blockID, int buffID, BUFF_INFO info, int causeType )
	{
		ingame_main.Block block = GetBlock(blockID);
        GameObject goRegion = GetRegion(blockID);
        var buffEffectControl = goRegion.GetComponent<buffEffect_control>();

        if (causeType == 1)        // Add counter attack buffEffect
        {
            SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_Skill_BigOneShot"
                });

            // yield return makes this method wait until the effect coroutine ends, so the buff is
            // only registered below after the animation has played.
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_Counterattack", 0, true));
        }
        else if (causeType == 8)   //  Add celebrity visit buffEffect
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_Celebrity_Visit", 0, true));
        }
        else if (causeType == 23)   // Add Symbol of Wealth buffEffect
        {
            SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_Skill_RichGetRicher"
                });
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_Symbol_of_Wealth", 0, true));
        }
        else if (causeType == 24)   // Add not for sale buffEffect
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("fx_skill_NotForSale", 0, true));
        }
        else if (causeType == 33)
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_VacationPlans", 0, true));
        }
        else if (causeType == 49)   // Add reconstruction buffEffect   
        {
            // Like the NavalBase, NavyEnforcement and cause 80 branches, this passes 1 and false
            // to StartBuffEffect instead of the 0 and true the other branches use.
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_Reconstruction", 1, false));
        }
        else if (causeType == 34 || causeType == 60)
        {
            SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_Skill_Festival"
                });

            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_Leaveittofate_3", 0, true));
        }
        else if (causeType == 63)
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_RainbowParty", 0, true));
        }
        else if (causeType == 70)
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_BlockCountTollUp", 0, true));
        }
        else if ( causeType == 30 )
        {
            yield return StartCoroutine( buffEffectControl.StartBuffEffect( "eff_skill_Green_Belt", 0, true ) );
        }
        else if (causeType == 80)
        {
            // Started without yield return, so this method does not wait for the effect. The team
            // color is applied to CurBuffEffect[1] right after this call, so that slot must
            // already hold the effect by the time StartBuffEffect first yields.
            StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_SetNewStrongPoint_1", 1, false));

            // Falls back to color index 1 when no character is found for the triggering player.
            int colorIndex = 1;

            ingame_character ic = GetIngameCharacter(info.triggerPlayerId);
            if (ic != null)
            {
                colorIndex = ic.ColorIndex;
            }

            ApplyTeamColor(buffEffectControl.CurBuffEffect[1], colorIndex, false);
        }
        else if (causeType == 92)   // Add for NavalBase buffEffect
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_NavalBase_1", 1, false));
        }
        else if (causeType == 93)   // Add for NavyEnforcement buffEffect
        {
            yield return StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_NavyEnforcement_1", 1, false));
        }
        else if( causeType == 85 && info.buffType == BUFF_TYPE.BFT_INCREASE_BLOCK_TOLL )
        {
            yield return StartCoroutine( buffEffectControl.StartBuffEffect( "eff_skill_EmergencePirateKing_1", 0, true ) );
        }
        else if (causeType - 2000 == 16)
        {
            ShowItemAlertByBlockBuff(info.triggerPlayerId, "INGAME_ALERT_ITEM_STATUS_3RATE_COLORMONOPOLY");
        }
        else if (causeType - 2000 == 15)
        {
            ShowItemAlertByBlockBuff(info.triggerPlayerId, "INGAME_ALERT_ITEM_STATUS_BATTING_UP");
        }
        else if( causeType - 2000 == 20 )
        {
            ShowItemAlertByBlockBuff( info.triggerPlayerId, "INGAME_ALERT_ITEM_STATUS_4CITY_UPGRADE" );
        }
        else if( causeType - 2000 == 21 )
        {
            ShowItemAlertByBlockBuff( info.triggerPlayerId, "INGAME_ALERT_ITEM_STATUS_VACATION_UPGRADE" );
        }

        // Reached for every causeType, matched or not, once the chosen effect has finished or, for
        // cause 80, has been started.
        blockBuff_control buffControl = block.GetBuffControl();
		buffControl.AddBuff( buffID, info );

		//  Visible Multi Toll Icon
		BlockMultipleToll blockMultipleToll = GetBlockMultiplyTollAllert( blockID );
		// The multiple-toll icon is shown only when the block has one and it reports itself
		// enabled. Show is started without waiting.
		if (blockMultipleToll != null && blockMultipleToll.IsEnableActive() == true)
			StartCoroutine(blockMultipleToll.Show(true));
		
		// Betting buffs charge the triggering player's joy money, after playing one of five voice
		// variants; Random.Range with int bounds excludes the upper bound, so the suffix is 1 to
		// 5.
		if( info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_1 || info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_2 )
        {
            // play Batting sound effect
            SoundManager.instance.Play(new SoundInfo
                {
                    soundName = String.Format("Sound/Voice_Ingame_Batting_ex_{0}", UnityEngine.Random.Range(1, 6)),
                    isBGM = false
                });

            Player pl = GetPlayers()[info.triggerPlayerId]; 
            long prevJoyMoney = pl.JoyMoney;
            if (info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_1)
            {
 				pl.UpdateJoy(- GetBettingFee(block, 1));
            }
            else if (buffControl.GetBuffByType(BUFF_TYPE.BFT_BETTING_TYPE_1) != null)
            {
				pl.UpdateJoy(GetBettingFee(block, 1) - GetBettingFee(block, 2));
            }
            else
            {
				pl.UpdateJoy(- GetBettingFee(block, 2));
            }
            // Reports the actual drop in JoyMoney, measured before and after UpdateJoy, rather
            // than the computed fee. If JoyMoney goes from 1000 to 800, the alert gets 200.
            _gameStatusAlert.AddBettingMoney(prevJoyMoney - pl.JoyMoney);
        }
		else if( info.buffType == BUFF_TYPE.BFT_COLOR_MONOPOLY )
		{
			// Trigger listeners are notified with the block owner as the player before any visual
			// plays.
			IngameTriggerConditionBase.EventData_ColorMonopoly data = new IngameTriggerConditionBase.EventData_ColorMonopoly();
			data._playerID = GetBlock( blockID ).Owner;
			BroadCastTriggerEvent( IngameTriggerConditionBase.EventType.COLOR_MONOPOLY, data );

            // Because the event is broadcast before this loop, a pause that is already set, or one
            // set later, holds back the alert, sound and effects. The loop checks again once per
            // frame.
            while (IsPauseGame)
            {
                yield return new WaitForEndOfFrame();
            }

            this.GetBlockAlert(blockID).OnShowAlert("INGAME_ALERT_COLOR_MONOPOLY", 2.0f, 0);

            SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/FX_Ingame_ColorMonopoly"
                });
			
			// The deal effect is switched on and then hidden again after the length of eff_light's
			// animation clip. If eff_light has no Animation or no clip, the effect stays active.
			Transform effDealBlockTrans = goRegion.transform.FindChildRecursive("eff_block_deal_color_monopoly", false);
			if (effDealBlockTrans) 
			{
				effDealBlockTrans.gameObject.SetActive(true);
				GameObject eff_light = effDealBlockTrans.gameObject.Find("eff_light", false);
				if (eff_light && eff_light.GetComponent<Animation>() && eff_light.GetComponent<Animation>().clip)
				{
					GameGlobal.Instance().DelayCoroutine(eff_light.GetComponent<Animation>().clip.length, () =>
					{
						// The region can be destroyed before the delay ends. Unity's overloaded ==
						// makes a destroyed Transform compare equal to null, so this guard skips
						// it.
						if (effDealBlockTrans == null)
							return;
						effDealBlockTrans.gameObject.SetActive(false);
					});
				}
			}
			
			// The monopoly marker is switched on here, and this method never switches it off.
			Transform effBlockTrans = goRegion.transform.FindChildRecursive ("eff_color_monopoly", false);
            if (effBlockTrans)
            {
                effBlockTrans.gameObject.SetActive(true);
            }
        }
        else if (info.buffType == BUFF_TYPE.BFT_INCREASE_TOLL_BY_TODAY_EFFECT)
        {
            // Places a looping effect prefab under the region's block_ani child and registers it
            // with the buff control through AddBuffObject.
            GameObject block_ani = goRegion.Find("block_ani", false);
            GameObject effect = block_ani.AddChild(ResourceManager.Load<GameObject>("Effect/Prefab/ingame/block_loop_ani"));
            effect.name = "today_effect";

            buffControl.AddBuffObject(effect);
        }
	}
	
	/// <summary>
	/// Creates the two empty parents used by CreateDirectionPlayerObject and
	/// CreateDirectionSkillcardObject. It must run before either of them, because both assign their
	/// object's parent from these roots. Calling it again makes new roots and leaves the old ones
	/// behind.
	/// </summary>
	public void CreateDirectionRoot()
    {
        _directionPlayerRoot = new GameObject();
        _directionPlayerRoot.name = "auto_direction_player_root";
        _directionSkillcardRoot = new GameObject();
        _directionSkillcardRoot.name = "auto_direction_skillcard_root";
    }

	/// <summary>
	/// Instantiates the direction prefab, initializes it with the user's accountSeq, places it
	/// under the player root, and records it under that accountSeq.
	/// </summary>
	private direction_player CreateDirectionPlayerObject(GameUser user)
    {
        GameObject directionPlayer = GameObject.Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_DIRECTION_PLAYER")) as GameObject;
        direction_player dp = directionPlayer.GetComponent<direction_player>();
        dp.Init(user._userInfo.accountSeq, this);
        directionPlayer.transform.parent = _directionPlayerRoot.transform;
        _directionPlayerObjects.Add(user._userInfo.accountSeq, directionPlayer);
        return dp;
    }

    /// <summary>
    /// Follows the same steps as the player version, using the skill card prefab, root and
    /// collection.
    /// </summary>
    private direction_skillcard CreateDirectionSkillcardObject(GameUser user)
    {
        GameObject directionSC = GameObject.Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_DIRECTION_SKILLCARD")) as GameObject;
        direction_skillcard dsc = directionSC.GetComponent<direction_skillcard>();
        dsc.Init(user._userInfo.accountSeq, this);
        directionSC.transform.parent = _directionSkillcardRoot.transform;
        _directionSkillcardObjects.Add(user._userInfo.accountSeq, directionSC);
        return dsc;
    }



	/// <summary>
	/// Plays the clip on the first Animation found under the character's render_object/main_root
	/// child, not on the character root.
	/// </summary>
	public void CharacterAnimation(long id, string name) 
	{
        Transform ani_transform = _characters[id].Find("render_object/main_root", false).transform;
        ani_transform.GetComponentInChildren<Animation>().Play(name);
	}

    public void RegionAnimation(int id, string name)
    {
        GameObject goRegion = GetRegion(id);
        goRegion.GetComponent<Animation>().Play(name);
    }

	/// <summary>
	/// Only hands the target, time and upMove flag to the character's SetDestination; this method
	/// does not move anything itself.
	/// </summary>
	public void MoveCharacterPosition( long id, Vector3 dst, float time, bool upMove = false )
	{
        ingame_character ic = GetIngameCharacter(id);

        ic.SetDestination(dst, time, upMove);
	}

	/// <summary>
	/// Reparents the character object under t. Ids with no character object are ignored.
	/// </summary>
	public void AttachCharacterTo( long id, Transform t )
	{
		if( _characters.ContainsKey( id ) == true )
		{
			GameObject go = _characters[ id ];
			
			go.transform.parent = t;
		}
	}
	
	/// <summary>
	/// Unparents only while the character still sits under t. A detach for an old parent then
	/// leaves the character under any newer parent.
	/// </summary>
	public void DetachCharacterFrom( long id, Transform t )
	{
		if( _characters.ContainsKey( id ) == true )
		{
			GameObject go = _characters[ id ];
			if( go.transform.parent == t )
			{
				go.transform.parent = null;
			}
		}
	}

	/// <summary>
	/// Moves the shared turn mark onto the character's mark_mount and hides the character's shadow.
	/// It then tints the mark with the team color, waits for the appear clip, switches to the idle
	/// clip, and signals sync. Unlike the destination-mark methods, this one needs a non-null sync.
	/// </summary>
	public IEnumerator AttachTurnMarkToCharacter( util.Synchronizer sync, long id )
	{
		GameObject go = _characters[ id ];
		Transform markMount = go.transform.FindChildRecursive( "mark_mount", false );

        // The position is set before reparenting. Assigning transform.parent keeps the world
        // position, so the mark lands exactly on the mount.
        _turnMark.transform.position = markMount.transform.position;
		_turnMark.transform.parent = markMount;

        _turnMark.SetActive(true);
        _shadows[id].SetActive(false);

        ingame_character ic = GetIngameCharacter(id);

        ApplyTeamColor(_turnMark, ic.ColorIndex, false);

		yield return StartCoroutine( util.WaitAnimation( _turnMark.GetComponent<Animation>(), "ingame_cursor_turn_appear" ) );
		
        _turnMark.GetComponent<Animation>().Play("ingame_cursor_turn_idle");
		
		sync.SetFinish();
	}

	/// <summary>
	/// Hides the mark and shows again the shadow that AttachTurnMarkToCharacter hid, before waiting
	/// on the disappear clip.
	/// </summary>
	public IEnumerator DetachTurnMarkFromCharacter( long id )
	{
		GameObject go = _characters[ id ];

        _turnMark.transform.parent = null;
        _turnMark.SetActive(false);
        _shadows[id].SetActive(true);
		
		yield return StartCoroutine( util.WaitAnimation( _turnMark.GetComponent<Animation>(), "ingame_cursor_turn_disappear" ) );
	}

	// 도착 블럭 표시를 한다
	public IEnumerator AttachDestMarkToRegion( util.Synchronizer sync, long id, int bId )
	{
		GameObject go = GetRegion( bId );

		// character의 턴 마크를 지운다
		StartCoroutine( DetachTurnMarkFromCharacter( id ) );

		// The destination mark is anchored to the region's char_mount. The turn-mark detach
		// started above runs alongside this method and is not awaited.
		Transform markMount = go.transform.FindChildRecursive( "char_mount", false );
		
        _destMark.transform.position = markMount.transform.position;
        _destMark.transform.parent = markMount;

        _destMark.SetActive(true);

        ingame_character ic = GetIngameCharacter(id);

        ApplyTeamColor(_destMark, ic.ColorIndex, false);

		yield return StartCoroutine( util.WaitAnimation( _destMark.GetComponent<Animation>(), "ingame_cursor_arrival_appear" ) );

        _destMark.GetComponent<Animation>().Play("ingame_cursor_arrival_idle");

		// sync is optional here; passing null just skips the signal.
		if(sync != null)
		{
		    sync.SetFinish();
		}
	}

	/// <summary>
	/// Waits for the disappear clip before unparenting. Unlike the turn mark, the destination mark
	/// is not deactivated here.
	/// </summary>
	public IEnumerator DetachDestMarkFromRegion( util.Synchronizer sync )
	{
		yield return StartCoroutine( util.WaitAnimation( _destMark.GetComponent<Animation>(), "ingame_cursor_arrival_disappear" ) );
		
        _destMark.transform.parent = null;

		if(sync != null)
		{
		    sync.SetFinish();
		}
	}
	
	/// <summary>
	/// Forwards to the block's CastBlockAction for this player. AddBlockAction below hands a
	/// handler and packet to the same block for that player.
	/// </summary>
	public void OnPassRegion( int blockId, long id )
	{
		Block block = GetBlock( blockId );
		block.CastBlockAction( id );
	}
	
	public void AddBlockAction( int blockId, long id, Action<PACKET_GAME_BASE> a, PACKET_GAME_BASE packet )
	{
		Block block = GetBlock( blockId );
		block.AddBlockAction( id, a, packet );
	}

	public void SkillDeckAnimation( string name )
	{
        _skillDeck.GetComponent<Animation>().Play(name);
	}
	
	/// <summary>
	/// Unity's Animation indexer returns null when the deck has no clip with this name.
	/// </summary>
	public AnimationState SkillDeckAnimationState( string name )
	{
		return _skillDeck.GetComponent<Animation>()[name];
	}

    public void SkillDeckEnable( bool enable )
    {
		_skillDeck.SetActive( enable );
    }
   
    public void DrawedSkillCardAnimation(int skillId, string name)
    {
        _drawedSkillCard.GetComponent<UIMessageSkillCard>().SkillID = skillId;
        // Samples frame 0 before activating the card, so the first visible frame is the clip's
        // starting pose.
        _drawedSkillCard.GetComponent<Animation>().GetClip(name).SampleAnimation(_drawedSkillCard, 0);
        _drawedSkillCard.SetActive(true);
        _drawedSkillCard.GetComponent<Animation>().Play(name);
    }

    /// <summary>
    /// The skill id is set only when enabling; disabling leaves the last id in place.
    /// </summary>
    public void DrawedSkillCardEnable(bool enable, int sId)
    {
        if(enable)
            _drawedSkillCard.GetComponent<UIMessageSkillCard>().SkillID = sId;
        
        _drawedSkillCard.SetActive(enable);
    }

    /// <summary>
    /// Builds the local player's card at the drawn card's position and disables card touch. It then
    /// starts new-card processing for duration and runs the dump-wait popup processing.
    /// </summary>
    public void CreateOwnerSkillCard(int skillId, float duration)
    {
        _skillCardOwnerHud.CreateMySkillCard(skillId, _drawedSkillCard.transform);
        _skillCardOwnerHud.SetSkillCardTouch(false);
		_skillCardOwnerHud.ProcessNewSkillCard(duration);
        _skillCardOwnerHud.ProcessPopupSkillCardDumpWait();
    }

	/// <summary>
	/// Card objects are removed only for the local owner, but the dump-wait processing runs for any
	/// player.
	/// </summary>
	public void RemoveSkillCard(Player pl, int skillIdx )
	{
		if( GameGlobal.Instance().IsOwner( pl.AccountId() ) )
		{
			_skillCardOwnerHud.RemoveMySkillCard( skillIdx );
        }

        _skillCardOwnerHud.ProcessPopupSkillCardDumpWait();
	}

	public void RefreshSkillHUD( long id )
	{
		int hudIdx = GetHUDIndex( id );
		
		// HUD index 0 is skipped; only the other HUD slots get their skill count label refreshed.
		if( hudIdx != 0 )
		{
			GameObject objSkillInfo = util.FindChildRecursive( _hudMainUI[ hudIdx ].transform, "SkillInfo", false ).gameObject;
			GameObject objSkillLabel = objSkillInfo.transform.Find( "label" ).gameObject;
            Player pl = _players[id];

            objSkillLabel.GetComponent<UILabel>().text = pl.SkillCount().ToString();
		}
	}

    /// <summary>
    /// Unlike RefreshSkillHUD, this refreshes HUD index 0 as well.
    /// </summary>
    public void RefreshBuyoutHUD(long id)
    {
        int hudIdx = GetHUDIndex(id);

        GameObject objBuyoutInfo = util.FindChildRecursive(_hudMainUI[hudIdx].transform, "BuyoutInfo", false).gameObject;
        if (objBuyoutInfo != null)
        {
            GameObject objBuyoutLabel = objBuyoutInfo.transform.Find("label").gameObject;
            Player pl = _players[id];

            objBuyoutLabel.GetComponent<UILabel>().text = pl.GetBuyoutCount().ToString();
        }
    }

    /// <summary>
    /// Shows one emoticon in the balloon of the player's HUD slot for two seconds. It exits early
    /// outside the game scene, in simpleGUI mode, or when the balloon is not found. HUD index 0
    /// maps to HUD_01_emoticon_balloon.
    /// </summary>
    public IEnumerator ShowEmotionBalloon(long id, EMOTION_TYPE eType, string content = "", int value = 0, bool bSystem = false)
    {
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME) yield break;
        if (simpleGUI == true) yield break;

        Transform transEmoticonBalloon = GetUIRoot().transform.FindChildRecursive(
                string.Format("HUD_0{0}_emoticon_balloon", GetHUDIndex(id) + 1), true);
        if (transEmoticonBalloon == null)
            yield break;

        GameObject goEmoticonBalloon = transEmoticonBalloon.gameObject;

        // Only emotion types 1 to 4 have images; any other type shows nothing and just yields one
        // frame.
        if (1 <= (int)eType && (int)eType <= 4)
        {

            for (int i = 1; i <= 4; i++)
            {
                // Activates only the image whose number equals eType. eType 3 shows img_emo_3 and
                // hides 1, 2 and 4.
                transEmoticonBalloon.FindChildRecursive(string.Format("img_emo_{0}", i), true).gameObject.SetActive(i == (int)eType);
            }

            goEmoticonBalloon.SetActive(true);
            transEmoticonBalloon.FindChildRecursive("INGAME_EMOTICON_", false).GetComponent<Animation>().Play("ingame_emoticon_balloon");
            yield return new WaitForSeconds(2.0f);
            goEmoticonBalloon.SetActive(false);
        }
        else
        {
            yield return null;
        }
    }


	
    /// <summary>
    /// Loops forever through poses 1 to 3 after the first pose clip. Each pass plays a switch clip,
    /// then the target pose, then waits five seconds. It only ends when stopped by name, so
    /// ShowGoldCow and UpdateGoldCow start and stop it through the string overloads.
    /// </summary>
    public IEnumerator IdleGoldCow()
    {
        int prevStep = 1;

        yield return StartCoroutine(util.WaitAnimation(_goGoldCow.GetComponent<Animation>(), "ingame_gold_cow_pose_01"));

        while (true)
        {
            // The pose steps up or down by one with equal chance and wraps. Going up from 3 gives
            // 1, and going down from 1 gives 3, which plays ingame_gold_cow_pose_switch_1to3.
            int curStep = prevStep;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                curStep++;
                if (curStep == 4)
                {
                    curStep = 1;
                }
            }
            else
            {
                curStep--;
                if (curStep == 0)
                {
                    curStep = 3;
                }
            }

            yield return StartCoroutine(util.WaitAnimation(_goGoldCow.GetComponent<Animation>(),
                string.Format("ingame_gold_cow_pose_switch_{0}to{1}", prevStep, curStep)));

            _goGoldCow.GetComponent<Animation>().Play(string.Format("ingame_gold_cow_pose_0{0}", curStep));
            prevStep = curStep;

            yield return new WaitForSeconds(5.0f);
        }
    }
	
	/// <summary>
	/// Shows only the level marker matching _curGoldCowStep among levels 1 to 4, plays the level-up
	/// clip, and updates the cow's burf effects. Step 3 turns on burf_1, and step 4 or above swaps
	/// burf_1 for burf_2. At step 0 all four markers stay hidden.
	/// </summary>
	void PlayGoldCowLevelAnimation()
    {
        for (int i = 1; i < 5; i++)
        {
            _goGoldCowLevel.Find(string.Format("pivot/gold_cow_level_0{0}", i), false).SetActive(_curGoldCowStep == i);
        }

        _goGoldCowLevel.GetComponent<Animation>().Play("ingame_gold_cow_level_up");

        if (_curGoldCowStep > 3)
        {
            GameObject goCow2 = _goGoldCow.Find("eff_gold_cow_burf_2", false);
            // The swap runs only while burf_2 is inactive, so later calls at step 4 or above
            // change nothing.
            if (!goCow2.activeSelf)
            {
                _goGoldCow.Find("eff_gold_cow_burf_1", false).SetActive(false);
                goCow2.SetActive(true);
            }
        }
        else if (_curGoldCowStep > 2)
        {
            _goGoldCow.Find("eff_gold_cow_burf_1", false).SetActive(true);
        }
    }
    
    /// <summary>
    /// Showing activates the cow and waits for its entry clip. It then shows the level object,
    /// replays the current level if above 0, and starts idling. Hiding stops idling and plays both
    /// exit clips, but deactivates the objects only when _goldCowPlyerID is -1; otherwise they stay
    /// active.
    /// </summary>
    public IEnumerator ShowGoldCow( bool isShow )
	{
        if (isShow == true)
        {
            _goGoldCow.SetActive(isShow);

            yield return StartCoroutine(util.WaitAnimation(_goGoldCow.GetComponent<Animation>(), "ingame_gold_cow_input"));

            _goGoldCowLevel.SetActive(true);

            if (_curGoldCowStep > 0)
            {
                PlayGoldCowLevelAnimation();
            }

            // Started by its string name so that StopCoroutine("IdleGoldCow") can find it; the
            // string stop only affects coroutines started this way.
            StartCoroutine("IdleGoldCow");
        }
        else
        {
            StopCoroutine("IdleGoldCow");

            _goGoldCowLevel.GetComponent<Animation>().Play("ingame_gold_cow_level_ouput");
            yield return StartCoroutine(util.WaitAnimation(_goGoldCow.GetComponent<Animation>(), "ingame_gold_cow_output"));
            
            if (_goldCowPlyerID == -1)
            {
                _goGoldCowLevel.SetActive(false);
                _goGoldCow.SetActive(isShow);
            }
        }
    }

	/// <summary>
	/// Stops idling while the upgrade clip plays on the same Animation, then refreshes the level
	/// display and restarts idling.
	/// </summary>
	public IEnumerator UpdateGoldCow()
    {
        StopCoroutine("IdleGoldCow");

        yield return StartCoroutine(util.WaitAnimation(_goGoldCow.GetComponent<Animation>(), "ingame_gold_cow_upgrade"));

        PlayGoldCowLevelAnimation();
        
        StartCoroutine("IdleGoldCow");
    }

	/// <summary>
	/// Skips without error when the player has no character or the character is inactive.
	/// </summary>
	public IEnumerator PlayCharAnimation( long playerID, string aniName, bool reserveIdle = true, int priority = 0 )
	{
        ingame_character ic = GetIngameCharacter(playerID);

        if (ic == null || ic.gameObject.activeSelf == false)
            yield break;

        yield return StartCoroutine(ic.PlayAni(aniName, reserveIdle, priority));
	}

	/// <summary>
	/// Causes 9000 and 6023 skip the reaction entirely, and so does a BT_GOOD_CROSS block on map 3.
	/// </summary>
	public IEnumerator PlayCharAnimationAtArriveBlock( long playerID, int blockID, int causeType )
	{
		if( causeType == 9000 || causeType == 6023 )
			yield break;
		
		Block curBlock = GetBlock( blockID );

        if (curBlock.BlockType() == Block.Type.BT_GOOD_CROSS && _mapLogicInfo.mapID == 3)
            yield break;

		// On a block owned by another team, a reaction plays only when the arriving player's buff
		// is BFT_STEAL_BLOCK.
		if( curBlock.IsEmpty() == false )
		{
			if( IsSameTeam( curBlock.Owner, playerID ) == false )
			{
				Player pl = GetPlayers()[playerID];
				BUFF_INFO plBuffInfo = pl.GetBuffInfo();
                if (plBuffInfo.buffType == BUFF_TYPE.BFT_STEAL_BLOCK)
				{
                    // The owner's animation is not awaited. Both play at once, and this method
                    // waits only on the arriving player's.
                    StartCoroutine(PlayCharAnimation(curBlock.Owner, "bad", true, 0));
                    yield return StartCoroutine(PlayCharAnimation(playerID, "good"));
				}
			}
		}
		else
		{
			// On an unowned block, reward, gold-cow and good-cross types play good, prison, tax
			// and bad-cross types play bad, and all other types play nothing.
			switch( curBlock.BlockType() )
			{
			case Block.Type.BT_GOOD_CROSS:
			case Block.Type.BT_REWARD:
			case Block.Type.BT_GOLD_COW:
            case Block.Type.BT_EXEC_GOLD_COW:
            case Block.Type.BT_START_REWARD:
					yield return StartCoroutine(PlayCharAnimation(playerID, "good"));
					yield break;
			case Block.Type.BT_PRISON:
            case Block.Type.BT_BAD_CROSS:
            case Block.Type.BT_TAX:
            case Block.Type.BT_PRISON_TAX:
					yield return StartCoroutine(PlayCharAnimation(playerID, "bad"));
					yield break;
			default:
				yield break;
			}
		}
	}

    /// <summary>
    /// Item 0 keeps the defaults, which show the start-money bonus with value divided by ten: value
    /// 150 shows 15, and 155 shows 15.5. Items 1 and 2 swap in their own alert and text, while
    /// items 3 and 4 only change the alert.
    /// </summary>
    public IEnumerator ShowStartItemAlert(GamePlayer gp, int itemIdx, int value)
    {

        string alertName = "INGAME_START_ITEM_START_MONEY_BONUS";
        string contentText = string.Format
            (StringManager.Instance().GetString("item_alert002"), value / 10f);

        switch (itemIdx)
        {
            case 1:     // support invetment
                alertName = "INGAME_START_ITEM_SUPPORT_INVESTMENT";
                contentText = string.Format
                    (StringManager.Instance().GetString("item_alert014"), value);
                break;
            case 2:     // possible expand
                alertName = "INGAME_START_ITEM_INSTANCES_INCREASE";
                contentText = string.Format
                    (StringManager.Instance().GetString("item_alert024"), value); ;
                break;
            case 3:     // empire's origin
                alertName = "INGAME_START_ITEM_INSTANCES_FACTOR";
                break;
            case 4:     // City conquered
                alertName = "INGAME_START_ITEM_INSTANCES_CITY_CONQUERED";
                break;
        }
        // The alert object for this item is looked up by name in the player's HUD.
        GameObject goAlert = util.FindChildRecursive(gp.HUD.transform, alertName, false).gameObject;
        goAlert.SetActive(true);

        UILabel uiLabel = util.FindChildRecursive(goAlert.transform, "text_02", false).gameObject.GetComponent<UILabel>();
        // Only items 0 to 2 set the text and animate the HUD money; items 3 and 4 just play the
        // alert.
        if (itemIdx < 3)
        {
            uiLabel.text = contentText;

            if(GameGlobal.Instance().IsOwner(gp.PlayerID))
            {
                SoundManager.instance.PlayEffectLoopSound("FX_Money_Up");
            }

            UILabel playMoneyLabel =  util.FindChildRecursive(gp.HUD.transform, "txt_money", true).gameObject.GetComponent<UILabel>();
            // The bonus is value percent of startJoy, and a further tenth of that for item 0. With
            // startJoy 1,000,000 and value 150, item 0 gets 1,500,000 / 10 = 150,000. Items 1 or 2
            // with value 20 get 200,000.
            long bonusMoney = _classGradeInfo.startJoy * value / 100;
            if(itemIdx == 0)
            {
                bonusMoney /= 10;
            }

            // The count runs over the length of the in clip, so the number finishes with the
            // alert's entrance. CurPlayMoneyOnHud moves ahead at once, so the next alert starts
            // counting from the new total.
            StartCoroutine(util.ChangeNumberLabel(playMoneyLabel, gp.CurPlayMoneyOnHud, gp.CurPlayMoneyOnHud + bonusMoney,
                goAlert.GetComponent<Animation>()["ingame_item_in"].length, true));
            gp.CurPlayMoneyOnHud += bonusMoney;
        }
        yield return StartCoroutine(util.WaitAnimation(goAlert.GetComponent<Animation>(), "ingame_item_in"));
        
        // Stops the loop sound once the in clip ends, matching the same owner and item condition
        // used to start it.
        if (itemIdx < 3 && GameGlobal.Instance().IsOwner(gp.PlayerID))
        {
            SoundManager.instance.StopEffectLoopSound("FX_Money_Up");
        }

        yield return StartCoroutine(util.WaitAnimation(goAlert.GetComponent<Animation>(), "ingame_item_out"));
    }

    /// <summary>
    /// For paid play types, startJoy moves from joy money into play money. The joy label counts
    /// down from JoyMoney + startJoy to JoyMoney while play money counts up from 0 to startJoy.
    /// Free play types only count play money, and the in-game tutorial counts nothing. Then the
    /// start items play in order and the player is marked ready.
    /// </summary>
    public IEnumerator ApplyStartItem(Player pl, int[] startItemValue)
    {
        GamePlayer gp = GetPlayInfo(pl.AccountId());
        UILabel playMoneyLabel = util.FindChildRecursive(gp.HUD.transform, "txt_money", true).gameObject.GetComponent<UILabel>();

        if(!DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
        {
            UILabel joyMoneyLabel = util.FindChildRecursive(gp.HUD.transform, "move_txt_joy", false).gameObject.GetComponent<UILabel>();
            joyMoneyLabel.text = StringManager.Instance().GetStringFromMoney(pl.JoyMoney + _classGradeInfo.startJoy);
            // HUD slots 0 and 1 use the bottom variants of the move clips; other slots use the top
            // variants.
            if (GetHUDIndex(pl.AccountId()) < 2)
            {
                yield return StartCoroutine( util.WaitAnimation( gp.HUD.GetComponent<Animation>(), "ingame_hud_bottom_move_joy_in"));
            }
            else
            {
                yield return StartCoroutine( util.WaitAnimation( gp.HUD.GetComponent<Animation>(), "ingame_hud_top_move_joy_in"));    
            }

            if(GameGlobal.Instance().IsOwner(pl.AccountId()))
            {
                SoundManager.instance.PlayEffectLoopSound("FX_Money_Up");
            }
            // The joy countdown runs unawaited beside the awaited play-money count. Both use the
            // same one-second argument, so the sound stops after the play-money count ends.
            StartCoroutine(util.ChangeNumberLabel(joyMoneyLabel, pl.JoyMoney + _classGradeInfo.startJoy, pl.JoyMoney, 1));
            yield return StartCoroutine(util.ChangeNumberLabel(playMoneyLabel, 0, _classGradeInfo.startJoy, 1));
            if (GameGlobal.Instance().IsOwner(pl.AccountId()))
            {
                SoundManager.instance.StopEffectLoopSound("FX_Money_Up");
            }
            
            if (GetHUDIndex(pl.AccountId()) < 2)
            {
                yield return StartCoroutine( util.WaitAnimation( gp.HUD.GetComponent<Animation>(), "ingame_hud_bottom_move_joy_out"));
            }
            else
            {
                yield return StartCoroutine( util.WaitAnimation( gp.HUD.GetComponent<Animation>(), "ingame_hud_top_move_joy_out"));    
            }
        }
        else if (GameGlobal.Instance().isIngameTutorial == false)
        {
            if(GameGlobal.Instance().IsOwner(pl.AccountId()))
            {
                SoundManager.instance.PlayEffectLoopSound("FX_Money_Up");
            }
            yield return StartCoroutine(util.ChangeNumberLabel(playMoneyLabel, 0, _classGradeInfo.startJoy, 1));
            if (GameGlobal.Instance().IsOwner(pl.AccountId()))
            {
                SoundManager.instance.StopEffectLoopSound("FX_Money_Up");
            }
        }

        // Set on every path, including the tutorial where no label moved, so ShowStartItemAlert
        // adds each bonus on top of startJoy.
        gp.CurPlayMoneyOnHud = _classGradeInfo.startJoy;

        int cnt = 0;
        // startItemValue needs at least four entries. -1 marks an empty slot, and the slot index
        // is passed on as itemIdx, so slot 0 is the start-money bonus.
        while (cnt < 4)
        {
            if (startItemValue[cnt] != -1)
            {
                yield return StartCoroutine(ShowStartItemAlert(gp, cnt, startItemValue[cnt]));
            }
            cnt++;
        }

        // Reached only after every non-empty item alert has fully played out.
        pl.ReadyForPlay();

        _applyStartItemCount++;
    }
}
