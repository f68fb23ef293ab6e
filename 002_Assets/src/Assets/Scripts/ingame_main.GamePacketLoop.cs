/*
 * Runs the in-game client's packet playback loop. Game packets wait in the shared `queue` field,
 * and a single coroutine takes them out one at a time. For each packet it broadcasts a receive
 * trigger, waits while the game is paused, then runs that packet type's handler. Most handlers
 * yield on animations, effects or popups before the next packet is taken, which keeps board
 * visuals in server order. Other fields of this partial class carry state between packets: turn
 * phase, auto-play flags, the open mini-battle and draw popups, and the gold-cow step. The loop
 * ends, and drops anything still queued, once the current scene is no longer the game scene.
 */
using UnityEngine;
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using static Define;
using ICSharpCode.SharpZipLib.Zip;
using Join;

public partial class ingame_main : MonoBehaviour
{
	/// <summary>
	/// Each pass takes at most one packet. An empty queue is polled every 0.01 s. Handlers that
	/// `yield return` a coroutine block later packets until it finishes; a plain `StartCoroutine`
	/// lets the next packet start while that animation is still playing.
	/// </summary>
	IEnumerator DeferrendRun_GamePacket()
	{
		while (true)
		{
			// Reset at the top of every pass, including idle polls and passes that handle a
			// packet.
			_current_DeferrendRun_RuningTime = 0;

			// exception check by server res
			if (DebugConsole._bookDeferredException == true)
			{
				// Clearing the flag before showing the dummy means one flag set by the console
				// shows the object once, not on every later pass.
				DebugConsole._bookDeferredException = false;
				util.Find(gameObject, "NullExceptionDummy", false).SetActive(true);
			}

			// Leaving the game scene ends the coroutine for good. Clearing the queue first stops
			// stale packets from being handled if a later game starts the loop again on the same
			// queue.
			if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME)
			{
				queue.Clear();
				yield break;
			}
			// Empty queue: wait a short fixed time and poll again instead of spinning in the same
			// frame.
			if (queue.Count <= 0)
			{
				yield return new WaitForSeconds(0.01f);
				continue;
			}

			// The base packet is cast to its concrete type inside each case with `as`. A packet
			// whose `type` does not match its class would give null there.
			PACKET_GAME_BASE data = queue.Dequeue();
			// Kept in a field so that the type of the packet now being handled can be read while
			// its handler is suspended.
			_latest_DeferrendRun_GamePacket_type = (Packet_GC.PACKET_GC)data.type;
			IngameTriggerConditionBase.EventData_ReceivePacketGC ev_rp_gc_data = new IngameTriggerConditionBase.EventData_ReceivePacketGC();
			ev_rp_gc_data._playerID = data.playerID;
			ev_rp_gc_data._packetType = data.type;
			// Listeners get this receive event for every dequeued packet, before the pause wait
			// and before the handler runs, so they see the packet even while the game is paused.
			BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.RECEIVE_PACKET_GC, ev_rp_gc_data);

			// `processCompleted` is true only if the pause loop below ran at least once for this
			// packet. The tax handler reads it to decide whether to wait for its money animation.
			bool processCompleted = false;
			// While paused, the packet is held here and the handler does not start until
			// `IsPauseGame` goes false.
			while (true == IsPauseGame)
			{
				// Wait until de-pause
				processCompleted = true;
				yield return new WaitForEndOfFrame();
			}

			switch ((Packet_GC.PACKET_GC)data.type)
			{
				// [ Start Version ]
				case Packet_GC.PACKET_GC.GC_APPLY_START_ITEM:
					{
						// One fixed-update step passes before the game is marked started and the
						// waiting popup is hidden.
						yield return new WaitForFixedUpdate();

						_isGameStart = true;
						_goWaitingOtherPlayerPopup.SetActive(false);

						// `startItemValue` is a two-dimensional array indexed by each player's
						// slot. Its second dimension holds four values per player.
						P_GC_APPLY_START_ITEM userInfo = data as P_GC_APPLY_START_ITEM;

						// GC.collect() before ingame play
                        var gcCallstartTime = Time.realtimeSinceStartup;
						// Unused bundles are unloaded and a full collection is forced before play
						// starts. The time spent is logged in seconds.
						ResourceManager.UnloadUnusedBundle();
						System.GC.Collect();
                        float gcCallEndTime = Time.realtimeSinceStartup - gcCallstartTime;
                        GodLib.MLog.Log( string.Format("GC.Collect() time : {0}", gcCallEndTime) );

						// The counter starts at zero. The wait further down ends only when it
						// equals the player count, so each `ApplyStartItem` run must be counted
						// once for the handler to move on.
						_applyStartItemCount = 0;
						foreach (var player in _players)
						{
							var Me = player.Value;
							var info = GetPlayInfo(Me.AccountId());

							// The four start-item values for this player's slot are copied into a
							// fresh array. For example, slot 2 takes `startItemValue[2,0]` through
							// `startItemValue[2,3]`.
							int[] arr = new int[4];
							for (int i = 0; i < 4; ++i)
								arr[i] = userInfo.startItemValue[info.SlotIndex,i];

							// All players' start items are applied at the same time, not one after
							// another.
							StartCoroutine(ApplyStartItem(Me, arr));
						}

						// Waits frame by frame until every player's start-item coroutine has been
						// counted.
						while (_applyStartItemCount != _players.Count)
							yield return null;

						foreach (var player in _players)
						{
							var Me = player.Value;

							// Greeting balloons start together and are not awaited.
							StartCoroutine(ShowEmotionBalloon(Me.AccountId(), EMOTION_TYPE.ET_HELLO));
						}

						// 오늘의 효과 적용
						if (GameGlobal.Instance().isIngameTutorial == false)
						{
							// The today effect is skipped in the in-game tutorial. Otherwise it
							// must finish before the ready message goes out, so the server hears
							// ready only after all start visuals are done.
							yield return StartCoroutine(ApplyTodayEffect(userInfo));
						}

						// 준비 완료 전송
                        NetworkProcess.Instance().Send_CG_READY_OK();
					}
					// After this handler the client has told the server it is ready. Turn packets
					// follow from the server.
					break;
				// [ Start Version ]


				// [ Game Version ]
				// 턴 넘어감
				case Packet_GC.PACKET_GC.GC_GIVE_TURN:
					{
						// Fake emoticons queued by earlier packets are processed when a new turn
						// begins.
						ProcessFakeEmoticon();

						// `firstDice` is cleared on the first turn handoff, so every user's play
						// info is switched to dark only once per game.
						if (firstDice)
						{
							firstDice = false;
							for (int i = 0; i < GameGlobal.Instance().Users.Count; ++i)
							{
								var playInfo = GetPlayInfo(GameGlobal.Instance().Users[i]._userInfo.accountSeq);
								playInfo.ChangeDark(true);
							}
						}

						// In this handler `playerID` is the player whose turn ends and `toId` is
						// the player who gets it. The two can be the same.
						P_GC_GIVE_TURN pGiveTurn = data as P_GC_GIVE_TURN;

						// The receiver's ignore-by-move flag is set before the map-change
						// handling, which runs with `-1` as its second argument and is awaited.
						_players[pGiveTurn.toId].SetIgnoreByMove(pGiveTurn.ignoreByMove);
						yield return StartCoroutine(ProcessChangeMapGiveTurn(pGiveTurn.toId, -1));

						// Fast mode is turned on for every turn handoff. It is turned off again
						// only when the locally held server cycle and current player already match
						// the packet, meaning the client has caught up.
						GameGlobal.Instance().FastModeTosyncIngame = true;
						CurTurnPhase = TURN_PHASE.BEFORE_SKILL_PHASE;
						// The turn starts in the before-skill phase and paused. Later dice and
						// skill packets move the phase on.
						IsPausedTurn = true;

						if (GameGlobal.Instance().FastModeTosyncIngame == true && (_serverRemainedCycle == pGiveTurn.remainedCycle && _serverCurPlayerID == pGiveTurn.toId))
						{
							GameGlobal.Instance().FastModeTosyncIngame = false;
						}

						// Only the local owner's turn hides the block toll UI, re-enables the toll
						// toggle button and resets the emoticon selector.
						if( GameGlobal.Instance().IsOwner(pGiveTurn.toId) )
						{
							ShowBlockTollUI(false);
							UIBtnToggleTolls.isEnabled = true;

							StartCoroutine(ShowEmoticonSelect(false));
						}

						// The toll-increase turn is looked up by map ID and by the group of the
						// current grade.
						var cTollIncInfo = DataManager.instance._classGradeInfoMap[(int)GameGlobal.Instance().currentGradeType].group;
						// The alert plays once, on the handoff where the remaining cycle changes
						// to the configured start turn. For example, with a start turn of 10, a
						// move from 11 to 10 shows it; a later handoff still at 10 does not,
						// because the cycle did not change.
						if (_gameStatusAlert.RemainedCycle != pGiveTurn.remainedCycle && pGiveTurn.remainedCycle == DataManager.instance._tollIncreaseClassValue[_mapLogicInfo.mapID][cTollIncInfo].tollIncreaseStartTurn )
						{
							// Awaited, so the turn visuals below wait until the alert is done.
							yield return StartCoroutine(_gameStatusAlert.VisibleTollIncreaseAlert());
						}

						// Character positions are re-sorted around the receiver before turn and
						// dice controls switch, so the new player's piece is placed first.
						SortCharacterPos(pGiveTurn.toId);
						_turnControl.ChangeTurn(pGiveTurn.playerID, pGiveTurn.toId);
						_diceControl.ChangeTurn(pGiveTurn.playerID, pGiveTurn.toId, pGiveTurn.diceNum);
						
						var prevMe = GetIngameCharacter(pGiveTurn.playerID);
						// The outgoing player's current block is saved as its previous block
						// before turn state moves on.
						prevMe.PrevBlock = prevMe.CurrentBlock;

						var Me = _players[pGiveTurn.playerID];
						// The turn passes in this order: the old holder loses it, then the
						// receiver gains it and is paused. The same object is used when `playerID`
						// equals `toId`.
						Me.LostTurn();
						Me = _players[pGiveTurn.toId];
						Me.GetTurn();
						Me.PauseTurn(true);

						// The double-dice alert shows at most once, because the flag is cleared
						// right after it is shown.
						if (Me.DoubleDiceAtFirstTurn)
						{
							GetCharAlert(pGiveTurn.toId).OnShowItemAlert("INGAME_ALERT_ITEM_STATUS_INSTANCES_DOUBLE_DICE");
							Me.DoubleDiceAtFirstTurn = false;
						}

						// Buff turn counters are updated using both the outgoing and incoming
						// player.
						CalcBuffTurnCount(pGiveTurn.playerID, pGiveTurn.toId);

						StartCoroutine(_gameStatusAlert.ChangeTurn(pGiveTurn.remainedCycle));

						// `_autoPlayOffCalledTurn` is -1 when no auto-play-off request is pending.
						// With a pending request made at cycle 10, a packet at cycle 9 gives 10 -
						// 9 = 1 and the off request is sent. At cycle 8 the gap is 2, so the
						// request is dropped and a reconnect is tried.
						if (true == IsAutoPlay && -1 != _autoPlayOffCalledTurn)
						{
							// turn count call - request AutoPlayOff
							if (_autoPlayOffCalledTurn - pGiveTurn.remainedCycle < 2)
							{
								if (false == UseDummyServer)
								{
									// The auto-play-off request goes only to a real server. Under
									// the dummy server nothing is sent.
									NetworkProcess.Instance().Send_CG_AUTO_PLAY(pGiveTurn.remainedCycle, false, false);
								}
							}
							// cancel request AutoPlayOff
							else
							{
								_autoPlayOffCalledTurn = -1;
								NetworkProcess.Instance().DoTryReconnect();
							}
						}

						// The in-turn animation and its effect play only when the turn actually
						// moves to another player.
						if(pGiveTurn.playerID != pGiveTurn.toId)
						{
							yield return StartCoroutine(PlayCharAnimation(pGiveTurn.toId, "in_turn", true, 0));

							if (Me.EquipInfo.character.iteminfo_char_ID == 3) // 오스카
							{
								// Effects attach to the `ef_bone` child found anywhere under the
								// receiver's play-info transform.
								GamePlayer ic = GetPlayInfo(pGiveTurn.toId);
								Transform bone = util.FindChildRecursive(ic.transform, "ef_bone");
								util.EffectAddAndDestroy(bone.gameObject, "Effect/Prefab/Ingame_ab/fx_cha_bomb_inTurn_wickSpark");
							}
						}

						// Only the receiver's current buff is checked. The listed buff types
						// suppress camera zoom for this turn. A long jump instead starts its
						// first-stage effect on the particle root.
						BUFF_INFO currBuff = Me.GetBuffInfo();
						if (currBuff.buffType == BUFF_TYPE.BFT_GET_MONEY_FROM_PASSED_CHAR ||
							currBuff.buffType == BUFF_TYPE.BFT_SPEEDING ||
							currBuff.buffType == BUFF_TYPE.BFT_LUCKY_SEVEN ||
							currBuff.buffType == BUFF_TYPE.BFT_GET_MONEY_BY_DICE ||
							currBuff.buffType == BUFF_TYPE.BFT_LOSE_MONEY_BY_DICE ||
							currBuff.buffType == BUFF_TYPE.BFT_MOVE_THE_BLESSING ||
							currBuff.buffType == BUFF_TYPE.BFT_TOUR ||
							currBuff.buffType == BUFF_TYPE.BFT_PUSH_MAN ||
							currBuff.buffType == BUFF_TYPE.BFT_BAN_PASS_BY ||
							currBuff.buffType == BUFF_TYPE.BFT_CONFUSION)
						{
							_isIgnoreCameraZoom = true;
						}
						else if (currBuff.buffType == BUFF_TYPE.BFT_LONG_JUMP)
						{
							// The effect sits in slot 0 of the particle root's buff effect
							// control. The map-3 override below moves that same slot-0 object.
							StartCoroutine(_particleEffectRoot.GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_longjump1", 0, false));
							// 맵 3에서는 스킬 이펙트 위치 보정
							if (_mapLogicInfo.mapID == 3)
								_particleEffectRoot.GetComponent<buffEffect_control>().CurBuffEffect[0].transform.position = new Vector3(-1.6f, 0.21f, 0.0f);
						}

						//주사위 체크시 플레이어 턴넘기기
						if (pGiveTurn.passTurn && GameGlobal.Instance().OwnerInfo.accountSeq == pGiveTurn.toId)
						{
							// 턴 정보 전송
							NetworkProcess.Instance().Send_CG_PASS_TURN();
						}

						// Tutorial only. The end trigger for turn handoffs fires first. Then the
						// next guide step moves on only if its first argument matches whose turn
						// it now is: the owner's turn or another player's.
						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							DummyServer._directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.GIVE_TURN);

							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								// my turn
								if (GameGlobal.Instance().OwnerInfo.accountSeq == pGiveTurn.toId)
								{
									// `_curGuidePos` is set before `MoveNextGuide` so the tutorial
									// manager can tell which point in the game reached the guide.
									if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "MY_TURN")
									{
										DummyServer._tutorialManager._curGuidePos = "MY_TURN";
										DummyServer._tutorialManager.MoveNextGuide();
									}
								}
								// enemy turn
								else
								{
									if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "ENEMY_TURN")
									{
										DummyServer._tutorialManager._curGuidePos = "ENEMY_TURN";
										DummyServer._tutorialManager.MoveNextGuide();
									}
								}
							}
						}

						IngameTriggerConditionBase.EventData_GiveTurn ev_givetrun_data = new IngameTriggerConditionBase.EventData_GiveTurn();
						ev_givetrun_data._playerID = pGiveTurn.playerID;
						// Trigger listeners get the outgoing player's ID, not the receiver's.
						BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.GIVE_TURN, ev_givetrun_data);
						
                        GodLib.MLog.Log(string.Format("turn from{0} to{1} total{2}", pGiveTurn.playerID, pGiveTurn.toId, _characters.Count));
					}
					break;

				case Packet_GC.PACKET_GC.GC_PAUSE_TURN:
					{
						P_GC_PAUSE_TURN data_PauseTurn = data as P_GC_PAUSE_TURN;
						// The global pause flag and the named player's pause state are both set
						// from the same packet value.
						IsPausedTurn = data_PauseTurn.bIs;
						var player = _players[data_PauseTurn.playerID];
						player.PauseTurn(data_PauseTurn.bIs);
					}
					break;

				case Packet_GC.PACKET_GC.GC_SKILL_STATE:
					{
						P_GC_SKILL_STATE pSkillState = data as P_GC_SKILL_STATE;

						// Skill-card state is applied to the HUD only when the packet is for the
						// local owner. Packets for other players are ignored.
						if( GameGlobal.Instance().IsOwner(pSkillState.playerID) )
						{
							_skillCardOwnerHud.ProcessSkillCardState(pSkillState);
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_AUTO_PLAY:
					{
						P_GC_AUTO_PLAY pAutoPlay = data as P_GC_AUTO_PLAY;

						// Auto-play changes for other players are ignored. For the owner, turning
						// it off also cancels any pending off request by resetting the turn marker
						// to -1.
						if (GameGlobal.Instance().IsOwner(pAutoPlay.playerID) == true)
						{
							if (false == pAutoPlay.on)
							{
								_autoPlayOffCalledTurn = -1;
							}

							IsAutoPlay = pAutoPlay.on;
							// Awaited, so the stop-auto-play button finishes appearing before the
							// next packet.
							yield return StartCoroutine(ShowStopAutoPlayButton(IsAutoPlay));
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_USE_CHAR_SKILL:
					{
						P_GC_USE_CHAR_SKILL pData = data as P_GC_USE_CHAR_SKILL;

						MLog.Log( string.Format("use char skill user{0} type{1} )", pData.targetID, pData.skillType) );

						// Find Skill User
						var skillUser = GetPlayInfo(pData.playerID);
						// The skill is shown in two steps. The first switch builds the alert title
						// and description from string tables, then the alert is shown. After 0.5 s
						// the second switch plays the effects and character animations for the
						// same skill type.
						if( null != skillUser )
						{
							ITEM_CHARACTER charaterInfo = null;
							// `charaterInfo` is filled here but not read later in this handler.
							DataManager.instance.GetItemInfo(GetPlayers()[pData.playerID].EquipInfo.character.iteminfo_char_ID, out charaterInfo);

							string skillName = string.Empty;
							string skillDesc = string.Empty;

							switch ((Define.CHAR_SKILL_TYPE)pData.skillType)
							{
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_THREAT:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Angry_Red");
										// The money value in `skillValue[0]` is formatted as a
										// money string and put into the description.
										string price = StringManager.Instance().GetStringFromMoney(pData.skillValue[0]);
										skillDesc = StringManager.Instance().GetSpecialString("Content_C_Skill_Angry_Red", price);
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_DOUBLE_BUILD:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_ Grow_Too_Fast");
										skillDesc = StringManager.Instance().GetString("Content_C_Skill_ Grow_Too_Fast");
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_BOMB:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Explosion");
										skillDesc = StringManager.Instance().GetString("Content_C_Skill_ Explosion");
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_EGG:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Lucky_Double");
										skillDesc = StringManager.Instance().GetSpecialString("Content_C_Skill_Lucky_Double", StringManager.Instance().GetStringFromMoney(pData.skillValue[0]));
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_TEASE:
									{
										// The begging text waits until no acquiring popup is open,
										// so it does not show on top of that popup.
										while (InGamePopupManager.CurPopupType == INGAME_POPUP_TYPE.ACQUIRING)
											yield return new WaitForEndOfFrame();

										skillName = StringManager.Instance().GetString("Title_C_Skill_Begging");
										// This skill and the one below take `skillValue[1]` as
										// they are, not as a formatted money amount.
										skillDesc = StringManager.Instance().GetSpecialString("Content_C_Skill_Begging", pData.skillValue[1]);
									}
									break;
								// This type gets neither text nor effects, so its alert shows
								// empty labels.
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_EMERGENCY_LOAN:
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_RIP_OFF:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Round_and_Round");
										skillDesc = StringManager.Instance().GetSpecialString("Content_C_Skill_Round_and_Round", pData.skillValue[1]);
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_LESSON_FEE:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Lesson_Fee");
										skillDesc = StringManager.Instance().GetSpecialString("Content_C_Skill_Lesson_Fee", StringManager.Instance().GetStringFromMoney(pData.skillValue[0]));
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_SUBTRACTION_DICE:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Angry_Red");
										// This case reuses the angry-red title and description
										// keys. It passes two raw values, `skillValue[1]` first
										// and then `skillValue[0]`.
										skillDesc = StringManager.Instance().GetSpecialString("Content_C_Skill_Angry_Red", pData.skillValue[1], pData.skillValue[0]);
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_BETTING_BONUS:
									{
										skillName = StringManager.Instance().GetString("Title_C_Skill_Heavy_Betting");
										skillDesc = StringManager.Instance().GetString("Content_C_Skill_Heavy_Betting");
									}
									break;
								default:
									{
										// Unknown skill types still show an alert, with a fixed
										// placeholder text.
										skillName = "Not Found Char Skill String";
										skillDesc = "Not Found Char Skill String";
									}
									break;
							}

							// The alert prefab is added under the non-popup UI panel. Its two
							// labels are found by child paths inside the prefab.
							GameObject go = NGUITools.AddChild(GetUINonPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_ALERT_CHAR_SKILL"));
							util.GetComponent<UILabel>(go, "main/back/text").SetText(skillName);
							util.GetComponent<UILabel>(go, "main/back/text_01").SetText(skillDesc);

							ingame_alert_char_skill iacs = go.GetComponent<ingame_alert_char_skill>();

							// The alert colour depends on team play type, the skill user's sort
							// index and their character ID.
							bool bIsTeam = DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)(GameGlobal.Instance().RoomInfo.playType));
							CHARACTER_HUD_COLORSET colorset = GetColorset(bIsTeam, skillUser.SortIndex, skillUser.EquipInfo.character.iteminfo_char_ID);
							iacs.SetColor(colorset);

							// The clip's length is read so a delay can be scheduled for that long.
							// Separately, the animation is played through `util.WaitAnimation`
							// without waiting on it.
							float time = go.GetComponent<Animation>().GetClip("ingame_alert_char_skill").length;
							StartCoroutine(util.WaitAnimation(go.GetComponent<Animation>(), "ingame_alert_char_skill"));
							GameGlobal.Instance().DelayCoroutine(time, () =>
							{
							});

                            // The 0.5 s gap lets the alert appear before the skill effects and
                            // animations start.
                            yield return new WaitForSeconds(0.5f);

							// play animation!!!
							switch ((Define.CHAR_SKILL_TYPE)pData.skillType)
							{
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_THREAT:
									{
										util.EffectAddAndDestroy(util.Find(skillUser.gameObject, "render_object").gameObject, "Effect/Prefab/Ingame_ab/fx_cha_red_skill_attack");
										// `targetID` has four slots and -1 marks an empty one.
										// Each target's "bad" animation starts without waiting, so
										// all of them play together. Only the user's skill
										// animation is awaited.
										for (int i = 0; i < 4; ++i)
										{
											if (pData.targetID[i] == -1)
												continue;
											StartCoroutine(PlayCharAnimation(pData.targetID[i], "bad", true, 0));
										}

										yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_DOUBLE_BUILD:
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_BOMB:
									{
										// Two effects start at once: one under the render object
										// and one at the `ef_bone` child. After that the skill
										// animation is awaited.
										util.EffectAddAndDestroy(util.Find(skillUser.gameObject, "render_object").gameObject, "Effect/Prefab/Ingame_ab/fx_cha_bomb_skill_explosion_chaRoot");
										Transform bone = util.FindChildRecursive(skillUser.transform, "ef_bone");
										util.EffectAddAndDestroy(bone.gameObject, "Effect/Prefab/Ingame_ab/fx_cha_bomb_skill_explosion_wickSpark");
										yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_EGG:
									SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/Ch_Skill_Lucky_Double", isBGM = false });
									yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_TEASE:
									yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_EMERGENCY_LOAN:
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_RIP_OFF:
									{
										yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_LESSON_FEE:
									{
										// The fraud-deal effect starts on the user's own buff
										// effect control alongside the skill animation.
										StartCoroutine(skillUser.BuffEffectControl.StartBuffEffect("Eff_skill_FraudDeal2"));
										yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									}
									break;
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_SUBTRACTION_DICE:
									{
										for (int i = 0; i < 4; ++i)
										{
											if (pData.targetID[i] == -1)
												continue;
											StartCoroutine( PlayCharAnimation(pData.targetID[i], "bad", true, 0) );
										}
										yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
										// This `break` sits inside the braces, unlike the other
										// cases. It still ends the case after the awaited
										// animation.
										break;
									}
								case Define.CHAR_SKILL_TYPE.CHAR_SKILL_BETTING_BONUS:
									{
										yield return StartCoroutine(PlayCharAnimation(pData.playerID, "skill", true, 1));
									}
									break;
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_THROW_DICE:
					{
						P_GC_THROW_DICE pData = data as P_GC_THROW_DICE;

						// Is in dice phase
						CurTurnPhase = TURN_PHASE.DICE_PHASE;

						var player = GetPlayers()[pData.playerID];
						BUFF_INFO currBuff = player.GetBuffInfo();
						// A sharpshooter buff has its slot-0 effect cleared as soon as the dice
						// are thrown.
						if( currBuff.buffType == BUFF_TYPE.BFT_SHARPSHOOTER )
						{
							GetPlayInfo(player.AccountId()).BuffEffectControl.ClearBuffEffect(0);
						}

						// If the player has no play-info entry, nothing else happens, including
						// the throw animation. Only the phase change above is kept.
						if(null != GetPlayInfo(pData.playerID))
						{
                            GetPlayInfo(pData.playerID).OnPauseTurn(true);

							// Any toll overlay shown for the dice is hidden before the throw.
							if (IsShowBlockTollUIByDice == true)
							{
								ShowBlockTollUIByDice(false);
							}

							
							var currBlockPlayer = GetPlayers()[pData.playerID];	// 정보 가져오기 참조용
							var currPlayerBuff = currBlockPlayer.GetBuffInfo();
                                                        // For these dice-affecting buffs the player's buff
                                                        // UI is enlarged during the throw.
                                                        if ( currPlayerBuff.buffType == BUFF_TYPE.BFT_FIX_DOUBLE_DICE || 
                                                                currPlayerBuff.buffType == BUFF_TYPE.BFT_USE_TRIPLE_DICE ||
                                                                currPlayerBuff.buffType == BUFF_TYPE.BFT_HIGH_JUMP ||
                                                                currPlayerBuff.buffType == BUFF_TYPE.BFT_DICECONTROL)
							{
								GetPlayInfo(pData.playerID).EnlargeBuffUI();
							}

							int[] dice = new int[3]{pData.dice1, pData.dice2, pData.dice3};
							// Awaited, so any long-jump result below plays only after the dice
							// animation ends.
							yield return StartCoroutine(_diceControl.ThrowDice(pData.playerID, dice[0], dice[1], dice[2], pData.jump, pData.successControl, pData.fixed_num));

							if (currPlayerBuff.buffType == BUFF_TYPE.BFT_LONG_JUMP)
							{
								// The long jump succeeds when the first two dice add up to at
								// least the buff value. With a value of 8, dice 3 and 5 make 8 and
								// play the second-stage effect; dice 3 and 4 make 7 and play the
								// third-stage effect. The third die is not counted.
								if (currPlayerBuff.value <= dice[0] + dice[1])
								{
									StartCoroutine(_particleEffectRoot.GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_longjump2", 0, true));
									if (_mapLogicInfo.mapID == 3)
										_particleEffectRoot.GetComponent<buffEffect_control>().CurBuffEffect[0].transform.position = new Vector3(-1.6f, 0.21f, 0.0f);
									//mini, island 만 총알이펙트 파티클 위치달라서 보정

									float alivetime = util.GetParticleEffectAliveTime(_particleEffectRoot.GetComponent<buffEffect_control>().CurBuffEffect[0]);
									// The packet waits for the effect's own particle lifetime, so
									// the next packet does not cut it short.
									yield return new WaitForSeconds(alivetime);
								}
								else
								{
									StartCoroutine(_particleEffectRoot.GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_longjump3", 0, true));
									if (_mapLogicInfo.mapID == 3)
										_particleEffectRoot.GetComponent<buffEffect_control>().CurBuffEffect[0].transform.position = new Vector3(-1.6f, 0.21f, 0.0f);

									float alivetime = util.GetParticleEffectAliveTime(_particleEffectRoot.GetComponent<buffEffect_control>().CurBuffEffect[0]);
									yield return new WaitForSeconds(alivetime);
								}
							}
							
							GodLib.MLog.Log(string.Format("throw dice user({0}) {1},{2},{3}", pData.playerID, dice[0],dice[1],dice[2]));
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_PASS_START:
					{
						P_GC_PASS_START pPassStart = data as P_GC_PASS_START;

                        _blockControl.RecvPassStart(pPassStart.playerID, pPassStart.blockId);
						_isIgnoreCameraZoom = true;

						GodLib.MLog.Log("recv pass start");
					}
					break;

				case Packet_GC.PACKET_GC.GC_MOVE_FORWARD:
					{
						// While the dice are still rolling, one frame passes before the move is
						// handled. This is a single frame, not a loop until dicing ends.
						if( true == _diceControl.IsNowDicing )
						{
							yield return null;
						}

						P_GC_MOVE_FORWARD data_Forward = data as P_GC_MOVE_FORWARD;
						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							// 주사위 굴리고 누군가 이동하기 바로 직전에 튜토리얼
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								// The tutorial pause pattern used in this method: set
								// `_curGuidePos`, move to the next guide, then yield each frame
								// until the tutorial manager changes `_curGuidePos`. Packet
								// handling is held until the player goes through that guide step.
								if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "GC_MOVE_FORWARD")
								{
									DummyServer._tutorialManager._curGuidePos = "GC_MOVE_FORWARD";
									DummyServer._tutorialManager.MoveNextGuide();

									while (DummyServer._tutorialManager._curGuidePos == "GC_MOVE_FORWARD")
										yield return null;
								}
							}
							// If the current guide, not the next one, is the dice-number alert,
							// handling waits until that position is left.
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.CurTutorialGuide != null && DummyServer._tutorialManager.CurTutorialGuide._argListEx.Count > 0)
							{
								if (DummyServer._tutorialManager.CurTutorialGuide._argListEx[0] == "DICE_NUM_ALERT")
								{
									while (DummyServer._tutorialManager._curGuidePos == "DICE_NUM_ALERT")
										yield return null;
								}
							}
						}
						// Every forward move is bracketed by the pre- and post-move processing,
						// both awaited, with the same player and cause type.
						yield return StartCoroutine(PreProcessForMove(data_Forward.playerID, data_Forward.causeType));
						var Me = _players[data_Forward.playerID];
						// Cause type 38 plays the wind-run effect around the move and clears
						// effect slot 0 when the move has finished.
						if (data_Forward.causeType == 38)
						{
							var Info = GetPlayInfo(data_Forward.playerID);
							StartCoroutine(Info.BuffEffectControl.StartBuffEffect("eff_skill_WindRun"));
							// The destination block is worked out locally from step count and
							// direction. `dest_id` from the server is passed along with it.
							var moveFoward = Me.MoveFoward(GetDestinationBlockID(Me, data_Forward.step, true, data_Forward.causeType), data_Forward.step, data_Forward.causeType, data_Forward.dest_id );
							yield return StartCoroutine(moveFoward.Wait());
							Info.BuffEffectControl.ClearBuffEffect(0);
						}
						else
						{
							// Cause type 1054 shows a push effect toward the region of the next
							// block, but only when the mover is not the player whose turn it is.
							// The move starts 0.8 s later.
							if (data_Forward.causeType == 1054 && _turnControl.CurrentTurnUserId() != data_Forward.playerID)
							{
								var block = GetBlock(Me.CurrentBlockId());
								StartCoroutine(ShowPushEffect(data_Forward.playerID, GetRegion(block.Next().Id())));
								yield return new WaitForSeconds(0.8f);
							}
							else if (data_Forward.causeType == 2013)
							{
								GetCharAlert(data_Forward.playerID).OnShowItemAlert("INGAME_ALERT_ITEM_STATUS_RESCUE");
							}

							var moveFoward = Me.MoveFoward(GetDestinationBlockID(Me, data_Forward.step, true, data_Forward.causeType), data_Forward.step, data_Forward.causeType, data_Forward.dest_id );
							yield return StartCoroutine(moveFoward.Wait());
						}
						yield return StartCoroutine(PostProcessForMove(data_Forward.playerID, data_Forward.causeType));
						// Cause type 6023 moves do not send the arrival trigger. All other forward
						// moves report the destination as an arrive-at-block event.
						if (data_Forward.causeType != 6023)
						{
							IngameTriggerConditionBase.EventData_ArriveAtBlock _ev_data = new IngameTriggerConditionBase.EventData_ArriveAtBlock();
							_ev_data._blockID = data_Forward.dest_id;
							_ev_data._playerID = data_Forward.playerID;
							_ev_data._arriveEventState = 1;
							BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.ARRIVE_AT_BLOCK, _ev_data);
						}

						// A pause that starts during the move holds the rest of the arrival
						// handling until it ends.
						while(IsPauseGame == true)
						{
							yield return new WaitForEndOfFrame();
						}


						// Cause type -2 turns on the dice toll UI that the throw handler turned
						// off.
						if (data_Forward.causeType == -2)
						{
							ShowBlockTollUIByDice(true);
						}

						// 플레이어 패스모션
						if ( _waitPassStart == true && GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null )
						{
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "BEFORE_PASS_START")
								{
									DummyServer._tutorialManager._curGuidePos = "BEFORE_PASS_START";
									DummyServer._tutorialManager.MoveNextGuide();

									while (DummyServer._tutorialManager._curGuidePos == "BEFORE_PASS_START")
										yield return null;
								}
							}

							OnPassRegion(0, GameGlobal.Instance().OwnerInfo.accountSeq);
							// `_waitPassStart` is cleared right away, so this tutorial pass runs
							// once.
							_waitPassStart = false;

							// 튜토리얼용 알림
							foreach (var pair in GetBlocks())
							{
								var block = pair.Value;
								long tollByCurGrade = GetBlockTollByCurGrade(block);
								if (false == block.IsEmpty() && 0 < tollByCurGrade)
								{
									GameObject objBlock = GetRegion(block.Id());
									alert_control ac = objBlock.GetComponent<alert_control>();
									// Slot 1 of each block's alert control is the alert that gets
									// the tutorial animation. Blocks where that slot is empty are
									// skipped.
									if (null != ac.CurAlerts[1])
									{
										ac.CurAlerts[1].GetComponent<Animation>().Play("ingame_alert_tutorial");
									}
								}
							}

							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "AFTER_PASS_START")
								{
									DummyServer._tutorialManager._curGuidePos = "AFTER_PASS_START";
									DummyServer._tutorialManager.MoveNextGuide();

									while (DummyServer._tutorialManager._curGuidePos == "AFTER_PASS_START")
										yield return null;
								}
							}
						}

						// Post-move processing gets the owner of the destination block as it is
						// after all of the above.
						PostMove(data_Forward.playerID, GetBlock(data_Forward.dest_id).Owner, data_Forward.dest_id );
					}
					break;

				case Packet_GC.PACKET_GC.GC_MOVE_BACKWARD:
					{
						// Same one-frame wait as the forward move when the dice are still rolling.
						if( true == _diceControl.IsNowDicing )
						{
							yield return null;
						}

						P_GC_MOVE_BACKWARD data_Backward = data as P_GC_MOVE_BACKWARD;
						yield return StartCoroutine(PreProcessForMove(data_Backward.playerID, data_Backward.causeType));
						var Me = _players[data_Backward.playerID];

						// Backward moves have no cause-specific effects. They follow the forward
						// pattern with the direction flag set to false.
						var moveBackward = Me.MoveBackward(GetDestinationBlockID(Me, data_Backward.step, false, data_Backward.causeType), data_Backward.step, data_Backward.causeType, data_Backward.dest_id );

						yield return StartCoroutine(moveBackward.Wait() );

						yield return StartCoroutine(PostProcessForMove(data_Backward.playerID, data_Backward.causeType));
						
						PostMove(data_Backward.playerID, GetBlock(data_Backward.dest_id).Owner, data_Backward.dest_id);
					}
					break;

				case Packet_GC.PACKET_GC.GC_MOVE_TO_BLOCK:
					{
						P_GC_MOVE_TO_BLOCK data_ToBlock = data as P_GC_MOVE_TO_BLOCK;
						var Me = _players[data_ToBlock.playerID];
						// The ignore-by-move flag is applied before `MoveToBlock` runs, as in the
						// turn handoff.
						Me.SetIgnoreByMove(data_ToBlock.ignoreByMove);
						yield return StartCoroutine(MoveToBlock(data_ToBlock));
						PostMove(data_ToBlock.playerID, GetBlock(data_ToBlock.blockID).Owner, data_ToBlock.blockID);
					}
					break;

				case Packet_GC.PACKET_GC.GC_GET_BLOCK:
					{
						P_GC_GET_BLOCK data_GetBlock = data as P_GC_GET_BLOCK;
						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								// This inner check looks at the current guide's first argument,
								// while the outer check looks at the next guide. The wait happens
								// only when the current guide names this packet.
								if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.CurTutorialGuide._argListEx.Count > 0)
								{
									if (DummyServer._tutorialManager.CurTutorialGuide._argListEx[0] == "GC_GET_BLOCK")
									{
										DummyServer._tutorialManager._curGuidePos = "GC_GET_BLOCK";
										DummyServer._tutorialManager.MoveNextGuide();

										while (DummyServer._tutorialManager._curGuidePos == "GC_GET_BLOCK")
											yield return null;
									}
								}
							}
						}

						Block newBlock = GetBlock(data_GetBlock.blockID);
						// Resort blocks go through the block control. Other blocks get owner and
						// grade set directly with the last flag false.
						if (newBlock.BlockType() == Block.Type.BT_RESORT)
						{
							_blockControl.RecvGetResort(data_GetBlock.playerID, data_GetBlock.blockID, data_GetBlock.grade);
						}
						else
						{
							// Only cause type 5001 waits for the ownership visuals to finish.
							// Other causes start them and continue at once.
							if (data_GetBlock.causeType == 5001) // fairy
							{
                                yield return StartCoroutine(newBlock.SetOwnerAndGrade(data_GetBlock.playerID, data_GetBlock.grade, false).Wait());							
							}
							else
							{
								newBlock.SetOwnerAndGrade(data_GetBlock.playerID, data_GetBlock.grade, false);
							}
						}

						// The multiply-toll alert is shown only when `IsEnableActive` reports the
						// block qualifies. It is not hidden here otherwise.
						BlockMultipleToll mta = GetBlockMultiplyTollAllert(data_GetBlock.blockID);
						if ( true == mta.IsEnableActive() )
                            StartCoroutine(mta.Show(true));


						IngameTriggerConditionBase.EventData_GetBlockByType _ev_data = new IngameTriggerConditionBase.EventData_GetBlockByType();
						_ev_data._playerID = data_GetBlock.playerID;
						// The trigger carries the block type as an int so listeners can filter
						// gains by type.
						_ev_data._blockType = (int)(GetBlock(data_GetBlock.blockID).BlockType());
						BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.GET_BLOCK_BY_TYPE, _ev_data);
					}
					break;

				case Packet_GC.PACKET_GC.GC_CHANGE_BLOCK_OWNER:
					{
						P_GC_CHANGE_BLOCK_OWNER data_ChangeOwner = data as P_GC_CHANGE_BLOCK_OWNER;
						// The previous owner is read before any change so the fake emoticon below
						// goes to the player who lost the block.
						long previousOwer = GetBlock(data_ChangeOwner.blockID).Owner;
						// Cause types are compared with an offset subtracted. Cause 1060 is
						// deferred to `_delayChangeBlockOwnerQueue`, handled elsewhere; causes
						// 1052 and 55 are awaited; any other cause runs the owner change without
						// waiting.
						if (data_ChangeOwner.causeType - 1000 == 60)
						{
							_delayChangeBlockOwnerQueue.Enqueue(data);
						}
						else if ((data_ChangeOwner.causeType - 1000 == 52) || (data_ChangeOwner.causeType == 55))
						{
							yield return StartCoroutine(ChangeBlockOwner(data_ChangeOwner));
						}
						else
						{
							StartCoroutine(ChangeBlockOwner(data_ChangeOwner));
						}
						
						// The trigger and emoticons are sent for every cause, including the
						// deferred one. They read the block type right away, not after the owner
						// change.
						IngameTriggerConditionBase.EventData_GetBlockByType _ev_data = new IngameTriggerConditionBase.EventData_GetBlockByType();
						_ev_data._playerID = data_ChangeOwner.playerID;
						_ev_data._blockType = (int)(GetBlock(data_ChangeOwner.blockID).BlockType());
						BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.GET_BLOCK_BY_TYPE, _ev_data);
						// 기업 스킬 사용 시 이모티콘 요청
						AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_PAY_TOLL_GOOD, data_ChangeOwner.playerID);
						AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_RECV_TOLL_BAD, previousOwer);
					}
					break;

				case Packet_GC.PACKET_GC.GC_CHANGE_BLOCK_GRADE:
					{
						P_GC_CHANGE_BLOCK_GRADE data_ChangeGrade = data as P_GC_CHANGE_BLOCK_GRADE;

						int id = data_ChangeGrade.blockID;

						int grade = data_ChangeGrade.grade;
						// Grades below 1 are logged and this `break` leaves the switch, so no
						// effect or grade change happens for that packet.
						if (grade < 1)
						{
							GodLib.MLog.Log("wrong grade");
							break; 
						}

						// `_blocks` is indexed directly by block ID, so an unknown ID throws here.
						Block block = _blocks[id];

						var region = GetRegion(id).GetComponent<buffEffect_control>();

						// 성장 가속화 스킬!
						if (data_ChangeGrade.causeType == 41)
						{
							StartCoroutine(region.StartBuffEffect("eff_skill_RapidGrowth", 0, true));
						}
						else if (data_ChangeGrade.causeType == 52) 
						{
							StartCoroutine(region.StartBuffEffect("eff_skill_MovetheBlessing2", 0, true));
						}
						else if (data_ChangeGrade.causeType == 5001)
						{
							StartCoroutine(PlayCharAnimation(data_ChangeGrade.playerID, "skill", true, 1));
						}

						// A higher grade is set with the block's own effects. An equal grade
						// changes nothing. A lower grade clears ownership and then restores the
						// same owner at the new grade.
						if(block.Grade() < grade)
						{
							// Cause 2014 shows the city-level-up item alert. It waits the combined
							// length of the alert's in and out clips, then waits for the grade
							// effects if any were returned.
							if (data_ChangeGrade.causeType - 2000 == 14)
							{
								var itemAlert = GetCharAlert(block.Owner).OnShowItemAlert("INGAME_ALERT_ITEM_STATUS_CITY_1UP", 0);
								var effects = block.SetGrade(grade, true);
								float itemAniTime = itemAlert.GetComponent<Animation>()["ingame_item_in"].length + itemAlert.GetComponent<Animation>()["ingame_item_out"].length;
								yield return new WaitForSeconds(itemAniTime);
								if (null != effects)
									yield return StartCoroutine(effects.Wait());
							}
							else
							{
                                var effects = block.SetGrade(grade, true);
							}
						}
						else if(grade < block.Grade())
						{
							// The owner is saved before clearing because the block is re-owned
							// right after with the lower grade. The clearing animation is awaited
							// first.
							long owner = block.Owner;
							var buyoutProcess = block.ClearOwner();
							yield return StartCoroutine(buyoutProcess.Wait());
							block.SetOwnerAndGrade(owner, grade, true);
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_MOVE_MONEY:
					{
						// This deferred action queues a second block action on the payer's current
						// block toward `toId`. When that one runs, it starts the money transfer
						// and then calls the supplied continuation to let the block queue go on.
						// The inner action runs 0.8 s after its block is reached.
						Action <PACKET_GAME_BASE> moveMoney = (callback) =>
						{
							P_GC_MOVE_MONEY pMoveMoney = callback as P_GC_MOVE_MONEY;
							AddBlockAction(GetPlayers()[pMoveMoney.fromId].CurrentBlockId(), pMoveMoney.toId, (ProcessRemain) =>
							{
								WindowGlobalLog.AddText("블록 도착 액션");
								StartCoroutine(ProcessMoveMoney(callback));
								ProcessRemain();
							}
							, pMoveMoney, 0.8f);
						};

						P_GC_MOVE_MONEY data_MoveMoney = data as P_GC_MOVE_MONEY;


                        // `processNow` stays true unless the transfer is deferred to a block
                        // action. Deferred transfers skip the effects and the `ProcessMoveMoney`
                        // call at the end of this case.
                        bool processNow = true;
						// 돈이 블록으로 감
						if( 1038 == data_MoveMoney.causeType )
						{
							// For cause 1038 the action is tied to the payer's current block. For
							// cause 1055 it is tied to the receiver's block, with the payer ID as
							// the other party.
							var Me = GetPlayers()[data_MoveMoney.fromId];
							AddBlockAction(Me.CurrentBlockId(), data_MoveMoney.toId, moveMoney, data);
							processNow = false;
						}
						// 블록에서 돈이옴
						else if ( 1055 == data_MoveMoney.causeType )
						{
							var Me = GetPlayers()[data_MoveMoney.toId];
							AddBlockAction(Me.CurrentBlockId(), data_MoveMoney.fromId, moveMoney, data);
							processNow = false;
						}
						else if (data_MoveMoney.causeType == 6)
						{
							// Cause 6 plays a camera sequence on the payer. The owner's dice
							// button is locked, the skill HUD is hidden, every other character is
							// hidden, the camera zooms in, target and steal effects play, the
							// camera zooms out and characters come back. After that the transfer
							// still runs, because `processNow` stays true.
							if (GameGlobal.Instance().IsOwner(data_MoveMoney.playerID))
							{
								_diceControl.ButtonEnable(false);
							}

							var showHud = StartCoroutine(_skillCardOwnerHud.Show(false));
							yield return showHud;

							foreach (var pair in GetPlayers())
							{
								// The payer, `fromId`, is the one character kept visible during
								// the zoom.
								if (pair.Key != data_MoveMoney.fromId)
									util.Find(_characters[pair.Key], "render_object").SetActive(false);
							}

							var targetInfo = GetPlayInfo(data_MoveMoney.fromId);
							var targetPlayer = GetPlayers()[data_MoveMoney.fromId];
							yield return StartCoroutine(CameraZoomIn(GetRegion(targetPlayer.CurrentBlockId()), 1.8f, 0.01f, true, 0f, 0.4f));

							StartCoroutine(GetRegion(targetPlayer.CurrentBlockId()).GetComponent<buffEffect_control>().StartBuffEffect("fx_skill_BombardTarget", 0, true));
							SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/FX_Skill_Snipe", isBGM = false });
							// The fixed waits of 1.0 s and 0.7 s set the pace of the target effect
							// and the steal effect before the zoom-out.
							yield return new WaitForSeconds(1.0f);

							StartCoroutine(targetInfo.BuffEffectControl.StartBuffEffect("eff_skill_StealWealth", 1, true));
							yield return new WaitForSeconds(0.7f);

							GetRegion(targetPlayer.CurrentBlockId()).GetComponent<buffEffect_control>().ClearBuffEffect(0);
							StartCoroutine(CameraZoomOut(0.01f));

							foreach (var pair in GetPlayers())
							{
								// Bankrupt players stay hidden when the others are shown again.
								if (pair.Key != data_MoveMoney.fromId && false == pair.Value.Bankruptcy)
									util.Find(_characters[pair.Key], "render_object").SetActive(true);
							}

							// In auto-play the skill HUD stays hidden after the sequence.
							if (false == IsAutoPlay)
							{
								yield return StartCoroutine(_skillCardOwnerHud.Show(true));
							}

							if (GameGlobal.Instance().IsOwner(data_MoveMoney.playerID))
							{
								_diceControl.ButtonEnable(true);
							}
							yield return new WaitForSeconds(0.1f);
						}

						if( true == processNow)
						{
							// Each listed cause type starts its effect on the payer or receiver,
							// then most wait 0.1 s before the transfer animation. Cause 84 instead
							// waits for its effect to finish.
							if (data_MoveMoney.causeType == 15 || data_MoveMoney.causeType == 21)
							{
								StartCoroutine(GetPlayInfo(data_MoveMoney.fromId).BuffEffectControl.StartBuffEffect("fx_skill_NoblesseOblige"));
								yield return new WaitForSeconds(0.1f);
							}
							else if (data_MoveMoney.causeType == 19)
							{
								StartCoroutine(GetPlayInfo(data_MoveMoney.toId).BuffEffectControl.StartBuffEffect("eff_skill_Star_Favorite"));
								yield return new WaitForSeconds(0.1f);
							}
							else if(data_MoveMoney.causeType == 36)
							{
								buffEffect_control bec = GetPlayInfo(data_MoveMoney.toId).BuffEffectControl;
								// Cause 36 restarts the birthday effect only when slot 0 is empty
								// or holds another effect, so repeated packets do not restart it.
								if (bec.CurBuffEffect[0] == null)
								{
									StartCoroutine(bec.StartBuffEffect("eff_skill_Birthday_Party"));
									yield return new WaitForSeconds(0.1f);
								}
								else if (bec.CurBuffEffect[0].name != "eff_skill_Birthday_Party")
								{
									StartCoroutine(bec.StartBuffEffect("eff_skill_Birthday_Party"));
									yield return new WaitForSeconds(0.1f);
								}
							}
							else if(data_MoveMoney.causeType == 57)
							{
								// `causeValue` 1 picks the second lottery-ticket effect. Any other
								// value picks the first.
								if (data_MoveMoney.causeValue == 1)
									StartCoroutine(GetPlayInfo(data_MoveMoney.toId).BuffEffectControl.StartBuffEffect("Eff_skill_OldLotteryTicket2"));
								else
									StartCoroutine(GetPlayInfo(data_MoveMoney.toId).BuffEffectControl.StartBuffEffect("Eff_skill_OldLotteryTicket1"));
								
								yield return new WaitForSeconds(0.1f);
							}
							else if (data_MoveMoney.causeType == 68)
							{
								StartCoroutine(GetPlayInfo(data_MoveMoney.toId).BuffEffectControl.StartBuffEffect("eff_skill_RentalService"));
								yield return new WaitForSeconds(0.1f);
							}
							else if (data_MoveMoney.causeType == 75)
							{
								StartCoroutine(GetPlayInfo(data_MoveMoney.fromId).BuffEffectControl.StartBuffEffect("eff_skill_Minibattlecounter"));
								yield return new WaitForSeconds(0.1f);
							}
							else if(data_MoveMoney.causeType == 82)
							{
								buffEffect_control bec = GetPlayInfo(data_MoveMoney.toId).BuffEffectControl;
								// Cause 82 starts the receiver's side effect in slot 0 only if it
								// is not already playing. The payer's effect always starts, and no
								// wait follows.
								if ((bec.CurBuffEffect[0] == null) || (bec.CurBuffEffect[0].name != "eff_skill_SideOneShot_1"))
								{
									StartCoroutine(bec.StartBuffEffect("eff_skill_SideOneShot_1", 0, true));
								}
								StartCoroutine(GetPlayInfo(data_MoveMoney.fromId).BuffEffectControl.StartBuffEffect("eff_skill_SideOneShot_2"));
							}
							else if(data_MoveMoney.causeType == 84)
							{
								yield return StartCoroutine(GetPlayInfo(data_MoveMoney.fromId).BuffEffectControl.StartBuffEffect("eff_skill_ReleaseByBail", 0, true));
							}
							else if(data_MoveMoney.causeType == 4000)
							{
								var player = GetPlayInfo(data_MoveMoney.fromId);
								// The target HUD marker is turned off again after 3 s while the
								// target effect plays.
								StartCoroutine(util.DelayDeactive(util.Find(player.HUD, "eff_Target_hud"), 3.0f));
								StartCoroutine(player.BuffEffectControl.StartBuffEffect("eff_skill_target_character"));
							}

							// The actual money transfer runs last and is awaited.
							yield return StartCoroutine(ProcessMoveMoney(data));
						}
						
					}
					break;

				case Packet_GC.PACKET_GC.GC_MOVE_MONEY_SIMULTANEOUSLY:
					{
						P_GC_MOVE_MONEY_SIMULTANEOUSLY data_moveSimul = data as P_GC_MOVE_MONEY_SIMULTANEOUSLY;

						// Cause 1051 starts the fraud-deal effect on the first receiver before the
						// transfers and checks that receiver's buff again after them.
						if (data_moveSimul.causeType - 1000 == 51)
						{
							StartCoroutine(GetPlayInfo(data_moveSimul.toIdList[0]).BuffEffectControl.StartBuffEffect("Eff_skill_FraudDeal2"));
							yield return new WaitForSeconds(0.1f);
						}

						// Up to three transfers are listed. An entry with -1 on both sides is
						// empty and skipped.
						for (int idx = 0; idx < 3; ++idx)
						{
							if (data_moveSimul.fromIdList[idx] == -1&& data_moveSimul.toIdList[idx] == -1)
								continue;

							// Both sides count as players when the ID is 0 or more, or -10 or
							// less. For example, from 5 to -12 is a player-to-player move. From -1
							// to 5 takes the bank branch. From 5 to -2 takes the money-box branch.
							// Other mixes do nothing.
							if ((0 <= data_moveSimul.fromIdList[idx] || data_moveSimul.fromIdList[idx] <= -10) && (0 <= data_moveSimul.toIdList[idx] || data_moveSimul.toIdList[idx] <= -10))
							{
								Player fromPlayer = GetPlayers()[data_moveSimul.fromIdList[idx]];
								Player toPlayer = GetPlayers()[data_moveSimul.toIdList[idx]];

								// All transfers start without waiting. The fixed 3 s wait after
								// the loop covers their animations.
								fromPlayer.MoveMoney(toPlayer, fromPlayer.PlayMoney, toPlayer.PlayMoney, data_moveSimul.amountList[idx]);
							}
							else
							{
								if (data_moveSimul.fromIdList[idx] == -1)
								{
									Player toPlayer = GetPlayers()[data_moveSimul.toIdList[idx]];	//은행에서 도착지 개인으로 받게됨
									toPlayer.GetMoneyFromBank(toPlayer.PlayMoney, data_moveSimul.amountList[idx]);
								}
								else if (data_moveSimul.toIdList[idx] == -2)
								{
									Player fromPlayer = GetPlayers()[data_moveSimul.fromIdList[idx]];
									// The amount is negated before it is sent to the money box.
									fromPlayer.SendMoneyToMoneyBox(fromPlayer.PlayMoney, -data_moveSimul.amountList[idx]);
								}
							}
						}

						yield return new WaitForSeconds(3.0f);

						if (data_moveSimul.causeType - 1000 == 51)
						{
							Player fraudTarget = GetPlayers()[data_moveSimul.toIdList[0]];
							BUFF_INFO fraudBuff = fraudTarget.GetBuffInfo();
							// After the wait, the slot-0 fraud effect plays again only if the
							// target still holds the fraud-deal buff.
							if (fraudBuff.buffType == BUFF_TYPE.BFT_FRAUD_DEAL)
							{
								StartCoroutine(GetPlayInfo(data_moveSimul.toIdList[0]).BuffEffectControl.StartBuffEffect("Eff_skill_FraudDeal1", 0, false));
							}
						}
					}
					break;
				case Packet_GC.PACKET_GC.GC_PAY_TOLL:
					{
						P_GC_PAY_TOLL data_payToll = data as P_GC_PAY_TOLL;

						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "GC_PAY_TOLL")
								{
									DummyServer._tutorialManager._curGuidePos = "GC_PAY_TOLL";
									DummyServer._tutorialManager.MoveNextGuide();

									while (DummyServer._tutorialManager._curGuidePos == "GC_PAY_TOLL")
										yield return null;
								}
							}
						}

						Player player = GetPlayers()[data_payToll.playerID];

						// Only the payer's buff picks the toll effect. Fake emoticons mark one
						// side good and the other bad. With the decrease buff this is the other
						// way round from the other branches.
						var buff = player.GetBuffInfo();

						if (buff.buffType == BUFF_TYPE.BFT_APPLY_TOLL_DECREASE)
						{
							var ui = GetPlayInfo(data_payToll.playerID);
							ui.EnlargeBuffUI();
							StartCoroutine(ui.BuffEffectControl.StartBuffEffect("eff_skill_Discount_Coupon_2"));
							
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_RECV_TOLL_BAD, data_payToll.toId);
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_PAY_TOLL_GOOD, data_payToll.playerID);
						}
						else if (buff.buffType == BUFF_TYPE.BFT_APPLY_TOLL_INCREASE )
						{
							var ui = GetPlayInfo(data_payToll.playerID);
							ui.EnlargeBuffUI();
							StartCoroutine(ui.BuffEffectControl.StartBuffEffect("fx_skill_ripOff_trigger"));
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_RECV_TOLL_GOOD, data_payToll.toId);
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_PAY_TOLL_BAD, data_payToll.playerID);
						}
						else if (buff.buffType == BUFF_TYPE.BFT_SHIPWRECK && data_payToll.playerID == _turnControl.CurrentTurnUserId())
						{
							var ui = GetPlayInfo(data_payToll.playerID);
							ui.EnlargeBuffUI();
							StartCoroutine(ui.BuffEffectControl.StartBuffEffect("eff_skill_Shipwreck"));
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_RECV_TOLL_GOOD, data_payToll.toId);
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_PAY_TOLL_BAD, data_payToll.playerID);
						}
						else
						{
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_RECV_TOLL_GOOD, data_payToll.toId);
							AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_PAY_TOLL_BAD, data_payToll.playerID);
						}

						Player toPlayer = GetPlayers()[data_payToll.toId];
						// Both players' money values before the toll come from the packet, so the
						// animation starts from server values rather than local ones.
						var go = player.PayToll(toPlayer, data_payToll.fromBeforeMoney, data_payToll.toBeforeMoney, data_payToll.amount, data_payToll.discountValue);
						yield return StartCoroutine(go.Wait());
					}
					break;
				case Packet_GC.PACKET_GC.GC_TAKE_SKILLCARD:
					{
						// A skill card is not taken while a decision popup is waiting for input.
						while (InGamePopupManager.IsWaitingDecision())
						{
							yield return null;
						}

						P_GC_TAKE_SKILLCARD data_TakeSkill = data as P_GC_TAKE_SKILLCARD;

						// The draw toast plays only for the owner, on maps with random skill draw
						// set to 1, and only when the card has event draw info.
						if (GameGlobal.Instance().IsOwner(data_TakeSkill.playerID) && _mapLogicInfo.useSkillRandomDraw == 1)
						{
							EVENT_GET_SKILL_CARD_INFO skillCard = DataManager.instance.GetEventSkillCardInfo(data_TakeSkill.skillId);
							if (skillCard != null)
							{
								_goEventDrawSkillToastPopup.SetActive(true);
								yield return StartCoroutine(util.WaitAnimation(_goEventDrawSkillToastPopup.GetComponent<Animation>(), "ingame_ui_skillcard_draw_toast"));
								_goEventDrawSkillToastPopup.SetActive(false);
							}
						}

						Player player = _players[data_TakeSkill.playerID];
						var go = player.TakeSkillCard(data_TakeSkill.skillId);
						yield return StartCoroutine(go.Wait());
					}
					break;

				case Packet_GC.PACKET_GC.GC_REMOVE_SKILLCARD:
					{
						P_GC_REMOVE_SKILLCARD data_RemoveSkill = data as P_GC_REMOVE_SKILLCARD;

						Player player = _players[data_RemoveSkill.playerID];
						player.RemoveSkillCard(data_RemoveSkill.skillIdx);
					}
					break;

				case Packet_GC.PACKET_GC.GC_USE_SKILLCARD:
					{
						ITEM_SKILLCARD item = null;
						P_GC_USE_SKILLCARD data_UseSkill = data as P_GC_USE_SKILLCARD;
					
						// Result 1 cancels the owner's skill-card selection. Any other result
						// enters the skill phase, hides and locks the toll UI, and starts the card
						// use without waiting. The target and type effects below then play
						// alongside it.
						if (data_UseSkill.result == 1) // 사용 실패
						{
							if (GameGlobal.Instance().IsOwner(data_UseSkill.playerID))
							{
								_skillCardOwnerHud.OnClick_Cancel();
							}
						}
						else
						{
							CurTurnPhase = TURN_PHASE.SKILL_PHASE;
							ShowBlockTollUI(false);
							UIBtnToggleTolls.isEnabled = false;

							StartCoroutine(UseSkillCard(data_UseSkill));							
						}

						if (data_UseSkill.result != 1)	// 스킬 사용 성공
						{
							// Effects are keyed on the card's item `type`, looked up from
							// `skillId`. If the lookup fails, no effects play.
							if (DataManager.instance.GetItemInfo(data_UseSkill.skillId, out item) == true)
							{
								// The target-marker effects are skipped under the dummy server.
								// The type-specific effects further down still run.
								if (false == UseDummyServer)
								{
									// A target player gets the HUD marker and the awaited target
									// effect. Without a target player, a target block ID other
									// than -1 gets the block effect instead.
									if (data_UseSkill.targetPlayerID != -1)
									{
										if (item.type != 55 && item.type != 81 && item.type != 6)	//무덤 이미지, 마법 소용돌이, 유니버설 이벤트
										{
											var player = GetPlayInfo(data_UseSkill.targetPlayerID);
											StartCoroutine(util.DelayDeactive(util.Find(player.HUD, "eff_Target_hud"), 3.0f));
											yield return StartCoroutine(player.BuffEffectControl.StartBuffEffect("eff_skill_target_character", 0, true));
										}
									}
									else
									{
										if (data_UseSkill.targetBlockID != -1)
										{
											yield return StartCoroutine(GetRegion(data_UseSkill.targetBlockID).GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_target_block", 0, true));
										}
									}
								}
								// For these three types a first effect plays, then a second effect
								// starts on every matching block. Type 60 matches all owned
								// blocks, type 34 the user's blocks, and type 88 the user's deal
								// blocks.
								if (item.type == 60 || item.type == 34 || item.type == 88) //그들에게 보물을
								{
									if (item.type == 88) //보물선 발견
									{
										Block.Type bt = Block.Type.BT_NONE;
										// The effect goes on the reward region when the map has
										// one, otherwise on the start-reward region. Those blocks
										// are then searched for the matching type.
										if (GetRegion(Block.Type.BT_REWARD) != null)
											bt = Block.Type.BT_REWARD;
										else
											bt = Block.Type.BT_START_REWARD;

										var go = GetRegion(bt).GetComponent<buffEffect_control>();
										yield return StartCoroutine(go.StartBuffEffect("eff_skill_TreasureShipFound_1"));

										// The charged tax is zeroed locally and the first block of
										// the chosen type has its reward alert turned off.
										_moneyControl._chargedTax = 0;
										foreach (Block rewardBlock in GetBlocks().Values)
										{
											if (rewardBlock.BlockType() == bt)
											{
												GetBlockAlert(rewardBlock.Id()).Off("INGAME_STATUS_ALERT_REWARD");
												break;
											}
										}
									}
									else
									{
										var player = GetPlayInfo(data_UseSkill.playerID);
										yield return StartCoroutine(player.BuffEffectControl.StartBuffEffect("eff_skill_Leaveittofate_1"));
									}

									float effectTime = 0f;
									foreach (var pair in _blocks)
									{
										var block = pair.Value;
										buffEffect_control blockEffect = null;
										if (item.type == 60)
										{
											if (false == block.IsEmpty())
											{
												blockEffect = GetRegion(block.Id()).GetComponent<buffEffect_control>();
												StartCoroutine(blockEffect.StartBuffEffect("eff_skill_Leaveittofate_2", 0, true));
											}
										}
										else if (item.type == 34)
										{
											if (data_UseSkill.playerID == block.Owner)
											{
												blockEffect = GetRegion(block.Id()).GetComponent<buffEffect_control>();
												StartCoroutine(blockEffect.StartBuffEffect("eff_skill_Leaveittofate_2", 0, true));
											}
										}
										else if (item.type == 88 && data_UseSkill.playerID == block.Owner && block.BlockType() == Block.Type.BT_DEAL)
										{
											blockEffect = GetRegion(block.Id()).GetComponent<buffEffect_control>();
											StartCoroutine(blockEffect.StartBuffEffect("eff_skill_TreasureShipFound_2", 0, true));
										}

										// `effectTime` comes from the first block effect started,
										// so the wait after the loop lasts one effect lifetime. If
										// no block matched, it stays 0 and there is no wait.
										if (effectTime == 0f && null != blockEffect)
										{
											effectTime = util.GetParticleEffectAliveTime(blockEffect.CurBuffEffect[0]);
										}
									}
									yield return new WaitForSeconds(effectTime);
								}
								else if (item.type == 74) //황금 소
								{
									var go = GetRegion(Block.Type.BT_GOLD_COW).GetComponent<buffEffect_control>();
									StartCoroutine(go.StartBuffEffect("eff_skill_Goldcow0", 0, true));
								}
								else if (item.type == 95) // 포격 카드
								{
									foreach(var pair in _blocks)
									{
										var block = pair.Value;
										if(block.BlockType() == Block.Type.BT_DEAL)
										{
											var effect = GetRegion(block.Id()).GetComponent<buffEffect_control>();
											// Each deal block's effect starts after a random delay
											// of 0 to 0.3 s, so they stagger. A fixed 1.5 s wait
											// follows.
											StartCoroutine(effect.StartBuffEffect("eff_skill_OpenFire", 0, true, false, UnityEngine.Random.Range(0f, .3f)));
										}
									}
									yield return new WaitForSeconds(1.5f);
								}
								else if (item.type == 46)
								{
									var player = GetPlayInfo(data_UseSkill.targetPlayerID);
									yield return StartCoroutine(player.BuffEffectControl.StartBuffEffect("fx_skill_Single", 0, true));
								}
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_ON_PRISON:
					{
						P_GC_ON_PRISON data_onPrison = data as P_GC_ON_PRISON;

						var prisoner = _players[data_onPrison.playerID];
						prisoner.SetPrisonRemainedCount(data_onPrison.remainedCount);
					}
					break;

				case Packet_GC.PACKET_GC.GC_SELECT_PRISON_BREAK_WAY:
					{
						P_GC_SELECT_PRISON_BREAK_WAY data_prisonBreakWay = data as P_GC_SELECT_PRISON_BREAK_WAY;

						var prisoner = _players[data_prisonBreakWay.playerID];
						// When a prisoner picks a break method, other non-bankrupt players on the
						// same block have their slot-0 alert turned off.
						foreach (var item in _players.Values)
						{
							if (item.Bankruptcy == false 
								&& item != prisoner 
								&& item.CurrentBlockId() == prisoner.CurrentBlockId())
							{
								GetCharAlert(item.AccountId()).OffCurrentAlert(0);
							}
						}

						if (GameGlobal.Instance().IsOwner(data_prisonBreakWay.playerID))
						{
							// The owner's jail-break popup waits for any decision popup to close.
							// `OnPrisonBreak` receives the choice.
							while (InGamePopupManager.IsWaitingDecision())
							{
								yield return null;
							}

							GameObject obj = InGamePopupManager.Show(INGAME_POPUP_TYPE.PRISON_BREAK);
							if (null != obj)
							{
								popup_jail_break pjb = obj.GetComponent<popup_jail_break>();
								pjb.Show(data_prisonBreakWay.breakCharge, data_prisonBreakWay.discountValue, OnPrisonBreak);
							}
						}
						else
						{
							GetCharAlert(data_prisonBreakWay.playerID).OnShowAlert("INGAME_STATUS_ALERT_JAILBREAK_POPUP_SELECT");
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_ON_MINI_BATTLE:
					{
                        P_GC_ON_MINI_BATTLE data_miniBattle = data as P_GC_ON_MINI_BATTLE;

						GameObject obj = InGamePopupManager.Show(INGAME_POPUP_TYPE.MINI_BATTLE);
						if (null != obj)
						{
							// The popup is kept in `_curMiniBattle` so the select and result
							// packets that follow reach the same instance. They are ignored if the
							// popup could not be shown.
							_curMiniBattle = obj.GetComponent<popup_mini_battle>();
							_curMiniBattle.Init(this, data_miniBattle);
							yield return StartCoroutine(_curMiniBattle.Show());
                        }
					}
					break;

				case Packet_GC.PACKET_GC.GC_MINI_BATTLE_SELECT:
					{
						if (null != _curMiniBattle)
						{
							P_GC_MINI_BATTLE_SELECT data_MiniSelect = data as P_GC_MINI_BATTLE_SELECT;
							yield return StartCoroutine(_curMiniBattle.SelectIndex(data_MiniSelect.select));
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_MINI_BATTLE_RESULT:
					{
						if (null != _curMiniBattle)
						{
							P_GC_MINI_BATTLE_RESULT data_MiniResult = data as P_GC_MINI_BATTLE_RESULT;

							yield return StartCoroutine(_curMiniBattle.ProcessResult(data_MiniResult));

                            // The popup reference is cleared once its result has been processed,
                            // so later select packets without a new battle are ignored.
                            _curMiniBattle = null;
							_miniBattleStep.SetStep(data_MiniResult.curMiniBattleStep);

							IEnumerator moveMoneyWait = null;
							// Entry 0 is the reference player and the loop compares everyone else
							// with it. A different selection means that player pays entry 0. The
							// same selection means entry 0 pays them. Entries with player -1 are
							// skipped.
							for (int i = 1; i < data_MiniResult.resultList.Length; ++i)
							{
								var result = data_MiniResult.resultList[i];
								if (result._playerId == -1)
									continue;

								if (data_MiniResult.resultList[0]._select != result._select)
								{
									Player fromPlayer = GetPlayers()[result._playerId];
									Player toPlayer = GetPlayers()[data_MiniResult.resultList[0]._playerId];
									// The last payment's wait is kept. It is awaited before the
									// next payment in the other direction, so money does not move
									// both ways at the same time.
									moveMoneyWait = fromPlayer.MoveMoney(toPlayer, fromPlayer.PlayMoney, toPlayer.PlayMoney, result._amount).Wait();
								}
								else
								{
									if (null != moveMoneyWait)
									{
										yield return StartCoroutine(moveMoneyWait);
										moveMoneyWait = null;
									}

									Player fromPlayer = GetPlayers()[data_MiniResult.resultList[0]._playerId];
									Player toPlayer = GetPlayers()[result._playerId];
									fromPlayer.MoveMoney(toPlayer, fromPlayer.PlayMoney, toPlayer.PlayMoney, result._amount);
								}
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_ON_GOLD_COW:
					{
						P_GC_ON_GOLD_COW data_onGoldCow = data as P_GC_ON_GOLD_COW;

						// The step and player are stored even when the player is -1. A player of
						// -1 skips the effect and all block updates.
						_curGoldCowStep = data_onGoldCow.goldCowStep;
						GoldCowPlyerID = data_onGoldCow.playerID;

						int startBlockBuffID = data_onGoldCow.startBlockBuffID;
						int tempIdx = 0;
						if (GoldCowPlyerID != -1)
						{
							// The gold-cow effect is yielded before any block buff changes.
							yield return ShowGoldCowEffect();
							foreach (var pair in _blocks)
							{
								var block = pair.Value;
								if (block.BlockType() == Block.Type.BT_DEAL || block.BlockType() == Block.Type.BT_RESORT)
								{
									var cHudElement = GetBlockMultiplyTollAllert(block.Id());
									blockBuff_control bbf = block.GetBuffControl();
									BUFF_INFO binfo = bbf.GetBuffByType(BUFF_TYPE.BFT_GOLD_COW);

									// Deal and resort blocks owned by the gold-cow player or a
									// teammate get the buff, with a new value or a freshly added
									// one. Other blocks that still hold the buff lose it.
									if (!block.IsEmpty() && IsSameTeam(block.Owner, data_onGoldCow.playerID))
									{
										// The buff value is the map reward for this step plus a
										// weight of 1 when the day buff index is 5. For example,
										// step 2 with rewards [1, 2, 3] and day buff 5 gives 2 + 1
										// = 3. Step must be 1 or more.
										double weight = 0;
										if (GameGlobal.Instance().RoomInfo.dayBuffIndex == 5)
											weight = 1;

										if (null != binfo)
										{
											binfo.value = _mapLogicInfo.goldCowReward[data_onGoldCow.goldCowStep - 1] + weight;
											binfo.triggerPlayerId = data_onGoldCow.playerID;
										}
										else
										{
											binfo = DataManager.instance.GetBuffInfo(BUFF_TYPE.BFT_GOLD_COW);
											binfo.value = _mapLogicInfo.goldCowReward[data_onGoldCow.goldCowStep - 1] + weight;
											binfo.triggerPlayerId = data_onGoldCow.playerID;
											binfo.remainTurnCount = -1;
											binfo.isInfinity = false;
                                            // New buffs take sequential IDs from the server's
                                            // start ID. `tempIdx` counts only newly added buffs
                                            // and is checked against the server's count
                                            // afterwards.
                                            bbf.AddBuff(startBlockBuffID + tempIdx, binfo);
											++tempIdx;
										}
										if (cHudElement.IsEnableActive())
											StartCoroutine(cHudElement.Show(true));
									}
									else if (null != binfo)
									{
										bbf.RemoveBuffByType(BUFF_TYPE.BFT_GOLD_COW);
										// The HUD hides when the block no longer qualifies.
										// Otherwise it refreshes the multiplier it shows.
										if (!cHudElement.IsEnableActive())
											StartCoroutine(cHudElement.Show(false));
										else
											StartCoroutine(cHudElement.OnChangeMultiplyBlockToll());
									}
								}
							}

							// A count mismatch is only logged. The client keeps the buffs it
							// applied.
							if (data_onGoldCow.updateBlockBuffCount != tempIdx)
							{
								GodLib.MLog.LogErrorFormat("GOLDCOW BlockBuffCount not match {0}, {1}", data_onGoldCow.updateBlockBuffCount, tempIdx);
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_ON_CROSS_BLOCK:
					{
						P_GC_ON_CROSS_BLOCK data_CrossBlock = data as P_GC_ON_CROSS_BLOCK;
						var blockType = (Block.Type)data_CrossBlock.blockType;
						GameObject obj = null;
						// Good and bad block types each open their own popup type. The same type
						// is passed to `Show` so the popup knows which variant it is.
						if (IsGoodBlock(blockType))
						{
							obj = InGamePopupManager.Show(INGAME_POPUP_TYPE.LUCKY_CROSS_BLOCK);
						}
						else
						{
							obj = InGamePopupManager.Show(INGAME_POPUP_TYPE.MISERY_CROSS_BLOCK);
						}

						if (null != obj)
						{
							popup_cross_block pcb = obj.GetComponent<popup_cross_block>();
							if (IsGoodBlock(blockType))
							{
								pcb.Show(blockType, data_CrossBlock.enable, INGAME_POPUP_TYPE.LUCKY_CROSS_BLOCK);
							}
							else
							{
								pcb.Show(blockType, data_CrossBlock.enable, INGAME_POPUP_TYPE.MISERY_CROSS_BLOCK);
							}
						}
						// A fixed 1 s wait, whether or not the popup opened.
						yield return new WaitForSeconds(1.0f);
					}
					break;

				case Packet_GC.PACKET_GC.GC_PAY_TAX:
					{
						P_GC_PAY_TAX data_payTax = data as P_GC_PAY_TAX;

						// The tax alert shows for 3 s with the current amount. The label below is
						// filled from a format string with the literal "30".
						var go = GetCharAlert(data_payTax.playerID).OnShowAlert("INGAME_ALERT_TAX", 3.0f);
						util.FindChildRecursive(go.transform, "text_money", true).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(data_payTax.curAmount, true);

						GameObject goNoTax = go.transform.FindChild("SPECIAL_BENEFIT").gameObject;
						util.FindChildRecursive(go.transform, "Label", true).gameObject.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("SmallIsland_UI_015"),"30");
						// A positive amount hides the no-tax badge and charges the money box. Zero
						// or less only shows the badge.
						if (0 < data_payTax.curAmount)
						{
							goNoTax.SetActive(false);

							// For the owner with a discount, the stat text shows the discount
							// value times the per-ability tax discount. For example, 2 points at 5
							// per point gives 10.
							if (0 < data_payTax.discountValue && GameGlobal.Instance().IsOwner(data_payTax.playerID))
							{
								_moneyControl.MoneyHUD = util.FindChildRecursive(GetUIRoot().transform, "HUD_Money_stat", true).gameObject;

								UILabel clabel_desc = util.Find(_moneyControl.MoneyHUD, "effect_MoneyInfo/txt_stat").GetComponent<UILabel>();
								clabel_desc.text = string.Format(StringManager.Instance().GetString("Ingame_Character_stat_003"),
									data_payTax.discountValue * DataManager.instance.GetValuePerAbility(Define.VALUE_PER_ABILITY.VALUE_PER_ABILITY_TAX_DISCOUNT));
							}

							Player player = GetPlayers()[data_payTax.playerID];
							// The money-box animation is waited on only when this packet was held
							// by a pause before its handler ran.
							if (processCompleted == true)
							{
								// The original amount, before discount, is what is negated and
								// sent to the money box.
								var Money = player.SendMoneyToMoneyBox(data_payTax.fromBeforeMoney, -data_payTax.originalAmount);
								yield return Money.Wait();
							}
							else
							{
								player.SendMoneyToMoneyBox(data_payTax.fromBeforeMoney, -data_payTax.originalAmount);
							}	
						}
						else
						{
							goNoTax.SetActive(true);
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_PAY_PRISON_BREAK_CHARGE:
					{
						P_GC_PAY_PRISON_BREAK_CHARGE data_payCharge = data as P_GC_PAY_PRISON_BREAK_CHARGE;
						
						Player player = GetPlayers()[data_payCharge.playerID];
						// The charge is negated and the payment animation is awaited.
						var sendMoney = player.PayPrisonBreakCharge(data_payCharge.fromBeforeMoney, -data_payCharge.charge);
						yield return StartCoroutine(sendMoney.Wait()); 
					}
					break;

				case Packet_GC.PACKET_GC.GC_GET_REWARD:
					{
						P_GC_GET_REWARD data_getReward = data as P_GC_GET_REWARD;
						Player player = GetPlayers()[data_getReward.playerID];
						player.GetReward(data_getReward.toBeforeMoney, data_getReward.amount);
					}
					break;

				case Packet_GC.PACKET_GC.GC_BANKRUPT:
					{
						P_GC_BANKRUPT data_Bankrupty = data as P_GC_BANKRUPT;

						// Bankruptcy processing starts without waiting, so packets after it are
						// handled while it plays.
						StartCoroutine(ProcessBankrupt(data_Bankrupty));
					}
					break;

				case Packet_GC.PACKET_GC.GC_BUYOUT:
					{
						P_GC_BUYOUT data_Buyout = data as P_GC_BUYOUT;
						// Only the owner gets the acquiring popup with their buyout count. Others
						// see a status alert over the acquiring player.
						if( GameGlobal.Instance().IsOwner(data_Buyout.playerID) )
						{
							Player player = GetPlayers()[data_Buyout.playerID];
							var go = InGamePopupManager.Show(INGAME_POPUP_TYPE.ACQUIRING);
							if (null != go)
							{
								popup_acquiring pa = go.GetComponent<popup_acquiring>();
								pa.Show(player.GetBuyoutCount(), data_Buyout.blockId);
							}
						}
						else
						{
							GetCharAlert(data_Buyout.playerID).OnShowAlert("INGAME_STATUS_ALERT_ACQUIRING");
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_USE_BUYOUT:
					{
						P_GC_USE_BUYOUT data_UseBuyout = data as P_GC_USE_BUYOUT;

						IngameTriggerConditionBase.EventData_Buyout _ev_data = new IngameTriggerConditionBase.EventData_Buyout();
						_ev_data._playerID = data_UseBuyout.playerID;
						BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.BUYOUT, _ev_data);
						Player player = GetPlayers()[data_UseBuyout.playerID];
						// The buyout count is decremented locally by one. The change-buyout-count
						// packet instead sets an absolute value.
						player.SetBuyoutCount(player.GetBuyoutCount() - 1);
						RefreshBuyoutHUD(data_UseBuyout.playerID);
					}
					break;

				case Packet_GC.PACKET_GC.GC_BETTING:
					{
						P_GC_BETTING data_betting = data as P_GC_BETTING;
						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "GC_BETTING")
								{
									DummyServer._tutorialManager._curGuidePos = "GC_BETTING";
									DummyServer._tutorialManager.MoveNextGuide();

									while (DummyServer._tutorialManager._curGuidePos == "GC_BETTING")
										yield return null;
								}
							}
						}
						// A disabled bet shows a no-money alert for 2 s. Otherwise the owner gets
						// the betting popup with their joy money and others see an alert.
						if (!data_betting.enable)
						{
							GetCharAlert(data_betting.playerID).OnShowAlert("INGAME_STATUS_ALERT_BATTING_NOJOY", 2.0f);
						}
						else if (GameGlobal.Instance().IsOwner(data_betting.playerID))
						{
							Player player = _players[data_betting.playerID];
							var go = InGamePopupManager.Show(INGAME_POPUP_TYPE.BETTING);
							if (null != go)
							{
								popup_betting pb = go.GetComponent<popup_betting>();
								pb.Show(data_betting.blockId, player.JoyMoney);
							}
						}
						else
						{
							GetCharAlert(data_betting.playerID).OnShowAlert("INGAME_STATUS_ALERT_BETTING");
						}

						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							// In the tutorial, bets for players other than the owner are made by
							// the tutorial AI on the same block.
							if (GameGlobal.Instance().OwnerInfo.accountSeq != data_betting.playerID)
							{
								DummyServer._directionTutorial.AiBettingProcess(data_betting.blockId);
							}
						}

						if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
						{
							if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
							{
								if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "BETTING_POPUP")
								{
									DummyServer._tutorialManager._curGuidePos = "BETTING_POPUP";
									DummyServer._tutorialManager.MoveNextGuide();

									while (DummyServer._tutorialManager._curGuidePos == "BETTING_POPUP")
										yield return null;
								}
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_LOAN:
					{
						P_GC_LOAN data_loan = data as P_GC_LOAN;

						// An amount of -1 means no loan. Only the owner sees the alert and waits 2
						// s. For other players nothing happens.
						if(data_loan.amount == -1)
						{
							if(GameGlobal.Instance().IsOwner(data_loan.playerID) )
							{
								GetCharAlert(data_loan.playerID).OnShowAlert("INGAME_STATUS_ALERT_NO_LOAN", 2.0f);
								yield return new WaitForSeconds(2.0f);
							}
						}
						else
						{
							if ( GameGlobal.Instance().IsOwner(data_loan.playerID) )
							{
								// The loan popup waits for any decision popup to close.
								// `OnUseLoan` receives the answer.
								while (InGamePopupManager.IsWaitingDecision())
								{
									yield return null;
								}

								var go = InGamePopupManager.Show(INGAME_POPUP_TYPE.LOAN);
								if (null != go)
								{
									popup_loan pl = go.GetComponent<popup_loan>();
									pl.Show(data_loan.amount, OnUseLoan);
								}
							}
							else
							{
								GetCharAlert(data_loan.playerID).OnShowAlert("INGAME_STATUS_ALERT_LOAN");
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_LOAN_RESULT:
					{
						P_GC_LOAN_RESULT data_loanResult = data as P_GC_LOAN_RESULT;
						GetCharAlert(data_loanResult.playerID).Off("INGAME_STATUS_ALERT_LOAN");

						Player player = _players[data_loanResult.playerID];
                        // The loan amount is credited with a before-money value of 0.
                        player.GetMoneyFromJoy(0, data_loanResult.amount);
					}
					break;

				case Packet_GC.PACKET_GC.GC_SHARED_STATUS:
					{
						P_GC_SHARED_STATUS data_SharedStatus = data as P_GC_SHARED_STATUS;

						// The status string is an alert key decoded from bytes. The skill-target
						// alert is not shown over the owner's own character. Every other status
						// shows for 2 s.
						string str = Utility.ByteToString(data_SharedStatus.status);
						if (	data_SharedStatus.playerID != GameGlobal.Instance().OwnerInfo.accountSeq
							||  !str.Contains("INGAME_STATUS_ALERT_SKILL_TARGET_PLAYER"))
						{
							GetCharAlert(data_SharedStatus.playerID).OnShowAlert(str, 2.0f);

							// The double-over jailbreak alert holds the queue for its full 2 s.
							if(str.Contains("INGAME_STATUS_ALERT_JAILBREAK_DOUBLE_OVER"))
							{
								yield return new WaitForSeconds(2.0f);
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_ADD_BUFF_TO_BLOCK:
					{
						P_GC_ADD_BUFF_TO_BLOCK data_AddBuffBlock = data as P_GC_ADD_BUFF_TO_BLOCK;

						BUFF_TYPE buffType = (BUFF_TYPE)data_AddBuffBlock.buffType;
						// A fresh buff info for the type is filled in from the packet before it is
						// added to the block.
						BUFF_INFO buffInfo = DataManager.instance.GetBuffInfo(buffType);

						buffInfo.value = data_AddBuffBlock.buffValue;
						buffInfo.triggerPlayerId = data_AddBuffBlock.triggerPlayerID;
						buffInfo.remainTurnCount = data_AddBuffBlock.turnCount;
                        buffInfo.isInfinity = data_AddBuffBlock.isInfinity;

						// 컬러 동맹 버프라면
						if (buffInfo.buffType == BUFF_TYPE.BFT_COLOR_MONOPOLY)
						{
							// Colour-monopoly buffs are awaited. Other buff types are added
							// without waiting.
							yield return StartCoroutine(AddBuffToBlock(data_AddBuffBlock.blockID, data_AddBuffBlock.buffID, buffInfo, data_AddBuffBlock.causeType));
						}
						else
						{
							StartCoroutine(AddBuffToBlock(data_AddBuffBlock.blockID, data_AddBuffBlock.buffID, buffInfo, data_AddBuffBlock.causeType));
						}

						// 블록으로 이동하는 거면 대기
						if ( data_AddBuffBlock.causeType - 2000 == 20 )
						{
							yield return new WaitForSeconds(1.5f);
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_REMOVE_BUFF_FROM_BLOCK:
					{
						P_GC_REMOVE_BUFF_FROM_BLOCK data_RemoveBuffBlock = data as P_GC_REMOVE_BUFF_FROM_BLOCK;
						BUFF_TYPE buffType = (BUFF_TYPE)data_RemoveBuffBlock.buffType;
						blockBuff_control bbc = GetBlockBuff(data_RemoveBuffBlock.blockID);

						// The buff is removed by its ID. The multiply-toll HUD is then hidden or
						// refreshed depending on whether the block still qualifies.
						bbc.RemoveBuffByID(data_RemoveBuffBlock.buffID, buffType);

						BlockMultipleToll mta = GetBlockMultiplyTollAllert(data_RemoveBuffBlock.blockID);
						if (null != mta)
						{
							if (false == mta.IsEnableActive())
								StartCoroutine(mta.Show(false));
							else	// 멀티 플라이 블록 UI
								StartCoroutine(mta.OnChangeMultiplyBlockToll());
						}

						if (buffType == BUFF_TYPE.BFT_COLOR_MONOPOLY)
						{
							// Colour-monopoly visuals are turned off by child name. A missing
							// child is skipped.
							var go = GetRegion(data_RemoveBuffBlock.blockID);
							var effect = util.FindChildRecursive(go.transform, "eff_block_deal_color_monopoly");
							if (effect)
								effect.gameObject.SetActive(false);
							effect = util.FindChildRecursive(go.transform, "eff_color_monopoly");
							if (effect)
								effect.gameObject.SetActive(false);
						}
						else if (buffType == BUFF_TYPE.BFT_RECONSTRUCTION || buffType == BUFF_TYPE.BFT_RESERVED_GET || buffType == BUFF_TYPE.BFT_MOVE_RANDOM_AT_ARRIVE || buffType == BUFF_TYPE.BFT_MOVE_PRISON_AT_ARRIVE)
						{
							var go = GetRegion(data_RemoveBuffBlock.blockID).GetComponent<buffEffect_control>();
							// These buff types keep their looping effect in slot 1, so only that
							// slot is cleared.
							go.ClearBuffEffect(1);
						}
						if (buffType == BUFF_TYPE.BFT_INCAPACITATION)
						{
							var go = GetRegion(data_RemoveBuffBlock.blockID);
							alert_control go_alertController = go.GetComponent<alert_control>();
							go_alertController.Off("INGAME_ALERT_INCAPACITATION");
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_ADD_BUFF_TO_CHAR:
					{
						P_GC_ADD_BUFF_TO_CHAR data_AddBuff = data as P_GC_ADD_BUFF_TO_CHAR;

						// Character buffs are added without any waiting in this loop.
						AddBuffToChar(data_AddBuff);
					}
					break;

				case Packet_GC.PACKET_GC.GC_REMOVE_BUFF_FROM_CHAR:
					{
						P_GC_REMOVE_BUFF_FROM_CHAR data_RemoveBuff = data as P_GC_REMOVE_BUFF_FROM_CHAR;
						var targetPlayer = GetPlayers()[data_RemoveBuff.targetPlayerID];
						var playerBuff = targetPlayer.GetBuffInfo();
						// A wanted-until-pass-start buff is kept while its turn count is not 0.
						// Every other buff is removed at once.
						if (BUFF_TYPE.BFT_WANTED_UNTIL_PASS_START != playerBuff.buffType || 0 == playerBuff.remainTurnCount)
						{
							RemoveBuffFromChar(targetPlayer);
							GamePlayer ui = GetPlayInfo(data_RemoveBuff.targetPlayerID);
							StartCoroutine(ui.RefreshPlayerBuffUI());

							// On the owner's turn, with the dice toll UI shown, it is turned off
							// and on again so it reflects the buff removal.
							if (IsOwnerTurn() == true && IsShowBlockTollUIByDice == true && data_RemoveBuff.targetPlayerID == GameGlobal.Instance().OwnerInfo.accountSeq)
							{
								ShowBlockTollUIByDice(false);
								ShowBlockTollUIByDice(true);
							}
						}
						
					}
					break;

				case Packet_GC.PACKET_GC.GC_ADD_ABILITY_BUFF_TO_CHAR:
					{
						P_GC_ADD_ABILITY_BUFF_TO_CHAR data_AddAbilityBuff = data as P_GC_ADD_ABILITY_BUFF_TO_CHAR;
						var player = GetPlayers()[data_AddAbilityBuff.targetPlayerID];
						// The ability buff's type, value and turn count are replaced as a whole.
						// Removal sets only the type to -1.
						player.AbilityBuffType = data_AddAbilityBuff.abilityType;
						player.AbilityBuffValue = data_AddAbilityBuff.abilityValue;
						player.AbilityBuffTurnCount = data_AddAbilityBuff.abilityTurnCount;
						var playInfo = GetPlayInfo(data_AddAbilityBuff.targetPlayerID);
						playInfo.RefreshPlayerAbilityBuffUI(data_AddAbilityBuff.causeType);
					}
					break;

				case Packet_GC.PACKET_GC.GC_REMOVE_ABILITY_BUFF_FROM_CHAR:
					{
						P_GC_REMOVE_ABILITY_BUFF_FROM_CHAR data_RemoveAbility = data as P_GC_REMOVE_ABILITY_BUFF_FROM_CHAR;
						var player = GetPlayers()[data_RemoveAbility.targetPlayerID];
						player.AbilityBuffType = -1;
						var playInfo = GetPlayInfo(data_RemoveAbility.targetPlayerID);
						playInfo.RefreshPlayerAbilityBuffUI();
					}
					break;
				// Map ability grade packets are accepted and ignored.
				case Packet_GC.PACKET_GC.GC_SET_MAP_ABILITY_GRADE:
					break;

				case Packet_GC.PACKET_GC.GC_SHOW_POPUP:
					{
						P_GC_SHOW_POPUP data_ShowPopup = data as P_GC_SHOW_POPUP;

						// Only popup type 0 is handled. It hides any drop-item toast and fills the
						// map ability toast.
						if (0 == data_ShowPopup.popupType)
						{
							if (null != _goGetDropItemToastPopup)
								_goGetDropItemToastPopup.SetActive(false);

							_goMapAbilityToastPopup.SetActive(true);

							GameObject popupMain = util.Find(_goMapAbilityToastPopup, "main");

							List<MAP_ABILITY_INFO> lstMapAbilityInfos = DataManager.instance.GetMapAbilityInfoList(MapLogicInfo.mapAbilityID);
							// `arg` is a 1-based index into the map's ability list, so 1 picks the
							// first entry.
							MAP_ABILITY_INFO info = lstMapAbilityInfos[data_ShowPopup.arg - 1];

							util.Find(popupMain, "text_title").GetComponent<UILabel>().text = StringManager.Instance().GetString(info.nameIndex);
							util.Find(popupMain, "text_sub/Sprite").GetComponent<UITexture>().mainTexture = ResourceManager.Load(string.Format("Sprite/icon_group/icon_money/{0}", info.iconName)) as Texture;
							// The first script argument picks how the description is formatted.
							// The all-enemy-curse type passes arguments 2 and 1 in that order.
							// Other types leave the text as it was.
							switch (Convert.ToInt32(info.scriptList[0].args[0]))
							{
								case (int)Define.MAP_ABILTIY_BUFF_TYPE.MABT_ALL_ENEMY_STEAL_MONEY:
									{
										util.Find(popupMain, "text_sub").GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString(info.descIndex), info.scriptList[0].args[1]);
									}
									break;
								case (int)Define.MAP_ABILTIY_BUFF_TYPE.MABT_ALL_ENEMY_CURSE:
									{
										util.Find(popupMain, "text_sub").GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString(info.descIndex), info.scriptList[0].args[2], info.scriptList[0].args[1]);
									}
									break;
								case (int)Define.MAP_ABILTIY_BUFF_TYPE.MABT_RANDOM_ENMEY_MOVE_MY_BLOCK:
									{
										util.Find(popupMain, "text_sub").GetComponent<UILabel>().text = StringManager.Instance().GetString(info.descIndex);
									}
									break;
							}

							popupMain.GetComponent<Animation>().Play("ingame_alert_in");

							// The toast stays in for 3 s and holds the queue before it plays out.
							yield return new WaitForSeconds(3.0f);

							popupMain.GetComponent<Animation>().Play("ingame_alert_out");
						}
					}
                    break;

				case Packet_GC.PACKET_GC.GC_LOTTO:
					{
						P_GC_LOTTO data_lotto = data as P_GC_LOTTO;
						Player player = GetPlayers()[data_lotto.playerID];
						player.GetMoneyFromBank(data_lotto.toBeforeMoney, data_lotto.lottoMoney);
					}
					break;
				case Packet_GC.PACKET_GC.GC_CHANGE_BUYOUT_COUNT:
					{
						P_GC_CHANGE_BUYOUT_COUNT data_cbcount = data as P_GC_CHANGE_BUYOUT_COUNT;
						Player player = GetPlayers()[data_cbcount.playerID];
						player.SetBuyoutCount(data_cbcount.buyoutCount);
						RefreshBuyoutHUD(data_cbcount.playerID);

						if (data_cbcount.causeType - 2000 == 18)
						{
							GetCharAlert(data_cbcount.playerID).OnShowItemAlert("INGAME_ALERT_ITEM_STATUS_2TAKEOVER");
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_TURN_END:
					{
						// Under the dummy server, a turn end may wait for a tutorial guide. After
						// a tutorial bankruptcy, the `break` leaves the switch at once, so neither
						// the next turn nor the turn-end map change runs. Otherwise the dummy
						// server is told to move to the next turn.
						if (true == UseDummyServer)
						{
							if (GameGlobal.Instance().isIngameTutorial == true && DummyServer._directionTutorial != null)
							{
								if (DummyServer._directionTutorial._isGuideProcess == true && DummyServer._tutorialManager.NextTutorialGuide != null && DummyServer._tutorialManager.NextTutorialGuide._argListEx.Count > 0)
								{
									if (DummyServer._tutorialManager.NextTutorialGuide._argListEx[0] == "GC_TURN_END")
									{
										DummyServer._tutorialManager._curGuidePos = "GC_TURN_END";
										DummyServer._tutorialManager.MoveNextGuide();

										while (DummyServer._tutorialManager._curGuidePos == "GC_TURN_END")
											yield return null;
									}
								}

								if (DummyServer._directionTutorial._tutorialBankrupt == true)
								{
									DummyServer._directionTutorial._tutorialBankrupt = false;
									break;
								}
							}

							DummyServer.SendMessage("NextTurn");
						}
						else
						{
							P_GC_TURN_END data_TurnEnd = data as P_GC_TURN_END;
							util.Unused<P_GC_TURN_END>(data_TurnEnd);

							// With a real server the client only reports that its turn is
							// finished.
							NetworkProcess.Instance().Send_CG_FINISH_TURN();
						}
                        // The turn-end map change runs for whoever the turn control now lists as
                        // current, in both server modes.
                        yield return StartCoroutine(ProcessChangeMapTurnEnd(_turnControl.CurrentTurnUserId()));			

					}
					break;

				case Packet_GC.PACKET_GC.GC_PASS_TURN_END:
					{
						if (true == UseDummyServer)
						{
							// Only the dummy server path acts on a pass-turn end.
							DummyServer.SendMessage("PassNextTurn");
						}
						else
						{
							P_GC_PASS_TURN_END pEnd = data as P_GC_PASS_TURN_END;
							var Me = _players[pEnd.playerID];
						}
					}break;

				case Packet_GC.PACKET_GC.GC_CONTINUE_DATA_INFO:
					{
						P_GC_CONTINUE_DATA_INFO data_cdinfo = data as P_GC_CONTINUE_DATA_INFO;

						// Reconnect state is rebuilt from scratch. Local state is cleared, then
						// players, blocks, buffs and the owner's HUD are restored from the packet.
						Clear();
						{
							// character
							_turnControl.ChangeTurn(data_cdinfo.currentPlayerId, data_cdinfo.currentPlayerId);
							var user = GameGlobal.Instance().Users;
							// Entries with slot -1 are empty. Each other entry is matched to a
							// user by order number, not by account.
							for (int i = 0; i < data_cdinfo.playInfo.Length; ++i)
							{
								if (data_cdinfo.playInfo[i]._slotIndex == -1)
									continue;

								for (int j = 0; j < user.Count; ++j)
								{
									if (data_cdinfo.playInfo[i]._orderNum == user[j]._playInfo._orderNum)
									{
										Player player = GetPlayers()[user[j]._userInfo.accountSeq];

										player.SetPlayerInfo(data_cdinfo.playInfo[i]);

										var ic = GetIngameCharacter(user[j]._userInfo.accountSeq);
										ic.PrevBlock = data_cdinfo.playInfo[i]._prevBlockid;
										break;
									}
								}
							}

							foreach (var player in GetPlayers().Values)
							{
								// Bankrupt players are hidden, and their HUD shows the bankruptcy
								// badge unless they left the game.
								if (player.Bankruptcy == true)
								{
									util.Find(_characters[player.AccountId()], "render_object").SetActive(false);

									var ui = GetPlayInfo(player.AccountId());
									if (false == ui.IsExitPlayer)
									{
										GameObject go = util.FindChildRecursive(ui.HUD.transform, "bankruptcy").gameObject;
										go.SetActive(true);
									}
								}
								else
								{
									player.ReadyForPlay();
									var ui = GetPlayInfo(player.AccountId());
									StartCoroutine(ui.RefreshPlayerBuffUI());

									var obj = _characters[player.AccountId()];
									var go = GetRegion(player.CurrentBlockId());

									var charMount = util.FindChildRecursive(go.transform, "char_mount");

									Vector3 target = charMount.transform.position;

									var render = util.Find(ui.gameObject, "render_object");
									var ic = GetIngameCharacter(player.AccountId());
									// The character faces its block: a target to the right flips
									// the render object to scale -1 on x and flips the sprite.
									if (target.x > ui.gameObject.transform.position.x)
									{
										render.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
										ic.FlipSprite(true);
									}
									else
									{
										render.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
										ic.FlipSprite(false);
									}
									obj.transform.position = target;
									ic.CurrentBlock = player.CurrentBlockId();

									if (player.PrisonRemainedCount() != 0)
									{
										// The stay count is derived from the remaining count. For
										// example, a maximum stay of 3 with 2 remaining gives 1
										// turn served.
										player.PrisonStayCount = MapLogicInfo.maxPrisonStay - player.PrisonRemainedCount();
										player.SetPrisonRemainedCount(player.PrisonRemainedCount());
									}
									else
									{
										player.PrisonStayCount = 0;
										player.SetPrisonRemainedCount(0);
									}
								}
								// The first-turn double-dice flag is cleared for everyone,
								// bankrupt or not.
								player.DoubleDiceAtFirstTurn = false;
							}

							_gameStatusAlert.RemainedCycle = data_cdinfo.remainedCycle;

                            if (0 < data_cdinfo.miniBattleStep && null != _miniBattleStep)
                                _miniBattleStep.SetStep(data_cdinfo.miniBattleStep);

							_curGoldCowStep = data_cdinfo.goldCowStep;
							GoldCowPlyerID = data_cdinfo.goldCowPlayerId;

							_gameStatusAlert.AddBettingMoney(data_cdinfo.totalBettingMoney);
							_moneyControl._chargedTax = data_cdinfo.chargedTax;

							// Only the first reward block gets the reward alert with the charged
							// tax.
							foreach (Block block in GetBlocks().Values)
							{
								if (block.BlockType() == Block.Type.BT_REWARD)
								{
									var go = GetBlockAlert(block.Id()).OnShowAlert("INGAME_STATUS_ALERT_REWARD");
									util.FindChildRecursive(go.transform, "txt_money", true).gameObject.GetComponent<UILabel>().text
										= StringManager.Instance().GetStringFromMoney(data_cdinfo.chargedTax, true);
									break;
								}
							}

							var owner = _players[GameGlobal.Instance().OwnerInfo.accountSeq];
							_skillCardOwnerHud.RemoveAllMySkillCard();

							if (owner.Bankruptcy)
							{
								StartCoroutine(ShowExitButton());
							}
							else
							{
								// The owner's skills come in three slots, with -1 for an empty
								// slot. Bankrupt owners get the exit button and no cards.
								for (int i = 0; i < 3; ++i)
								{
									if (data_cdinfo.mySkill[i] != -1)
									{
										_skillCardOwnerHud.CreateMySkillCard(data_cdinfo.mySkill[i], null);
									}
								}

								if (0 != owner.SkillCount())
								{
									_skillCardOwnerHud.ProcessNewSkillCard();
								}
							}

							// Only the wait from the last owned non-resort region is kept. It is
							// awaited after all buffs are applied.
							IEnumerator ie = null;

							for (int i = 0; i < data_cdinfo.regions.Count; ++i)
							{
								var region = data_cdinfo.regions[i];
								var block = GetBlock(region.id);
								block.IsGhost = region.isGhost;

								var go = GetRegion(region.id);
								if (region.owner != -1)
								{
									if (block.BlockType() == Block.Type.BT_RESORT)
									{
										_blockControl.RecvGetResort(region.owner, region.id, region.grade);
									}
									else
									{
										ie = block.SetOwnerAndGrade(region.owner, region.grade, false).Wait();
									}
								}
								else if (true == region.isGhost)
								{
									// Ghost blocks without an owner get their grade and a building
									// from a random character's building, with stand animations on
									// the building and the ground.
									block.SetGrade(region.grade, false);
									var building_pivot = util.FindChildRecursive(go.transform, "building_mount");
									var bankruptGround = util.Find(go, "block_ani/ground");

									// Building names are collected without duplicates, so every
									// distinct building has the same chance in `RandomElement`.
									var name_list = new List<string>();
									foreach (var item in DataManager.instance._itemCharacterMap)
									{
										if (!name_list.Contains(item.Value.buildingName))
											name_list.Add(item.Value.buildingName);
									}

									var random_name = name_list.RandomElement();
									var buildingResource = ResourceManager.Load<GameObject>(string.Format("UI/Prefab/InGame/{0}", random_name.ToUpper()));
									var building = (GameObject)GameObject.Instantiate(buildingResource, building_pivot.position, Quaternion.identity);
									building.transform.parent = building_pivot.transform;
									StartCoroutine(util.WaitTwoAnimation(building.GetComponent<Animation>(), string.Format("{0}_level{1}_stand", random_name, region.grade), bankruptGround.GetComponent<Animation>(), "ingame_block_deal_ground_stand"));
								}
								if (region.dropItemID != -1)
								{
									// A gift box is added only when the drop item resolves to a
									// grade. Its name includes that grade.
									int giftGrade = DataManager.instance.GetEventDropItemGrade(region.dropItemProbID, region.dropItemID, (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType);
									if (giftGrade != -1)
									{
										var giftBox = util.AddChild(go, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/ingame/eff_pirate_gift_box_{0}", giftGrade)));
										giftBox.name = string.Format("gift_box_{0}", giftGrade);
									}
								}
							}

							List<int> blockBuffIDList = new List<int>();
							for (int i = 0; i < data_cdinfo.regionBuffs.Count; ++i)
							{
								var region = data_cdinfo.regionBuffs[i];

								// A block ID is recorded only when it differs from the previous
								// entry. This assumes `regionBuffs` lists each block's buffs
								// together, so the toll HUD is shown once per block.
								if (blockBuffIDList.Count == 0 || blockBuffIDList[blockBuffIDList.Count - 1] != region.blockID)
									blockBuffIDList.Add(region.blockID);

								BUFF_TYPE buffType = (BUFF_TYPE)region.buffType;
								BUFF_INFO buffInfo = DataManager.instance.GetBuffInfo(buffType);
								buffInfo.value = region.buffValue;
								buffInfo.triggerPlayerId = region.triggerPlayerID;
								buffInfo.remainTurnCount = region.turnCount;
								buffInfo.isInfinity = region.isInfinity;
								var SaveBuffControl = GetBlockBuff(region.blockID);
								SaveBuffControl.AddBuff(region.buffID, buffInfo);
								// 신기루일때만
								if (buffInfo.buffType == BUFF_TYPE.BFT_INCREASE_TOLL_BY_TODAY_EFFECT)
								{
									var go = GetRegion(region.blockID);
                                    // The today-effect buff adds the numbered loop effect on
                                    // unowned blocks and the version without a number on owned
                                    // ones. The object is registered with the block's buff
                                    // control.
                                    if (GetBlock(region.blockID).Owner == -1)
                                    {
                                        GameObject todayEffect = util.AddChild(go, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/block_loop_ani"));
                                        todayEffect.name = "today_effect";
                                        SaveBuffControl.AddBuffObject(todayEffect);
                                    }
                                    else
                                    {
                                        GameObject todayEffect = util.AddChild(go, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/block_loop_ani_withoutnumber"));
										SaveBuffControl.AddBuffObject(todayEffect);
                                    }
								}
								else if (buffInfo.buffType == BUFF_TYPE.BFT_RESERVED_GET) 
								{
									var go = GetRegion(region.blockID).GetComponent<buffEffect_control>();
                                    StartCoroutine(go.StartBuffEffect("eff_skill_SetNewStrongPoint_1", 1));

									// The reserved-get effect is tinted with the trigger player's
									// colour index. It falls back to 1 when that character is not
									// found.
									int index = 1;
									ingame_character triggerCharacter = GetIngameCharacter(region.triggerPlayerID);
									if (triggerCharacter != null)
										index = triggerCharacter.ColorIndex;
									ApplyTeamColor(go.CurBuffEffect[1], index);
								}
								else if (buffInfo.buffType == BUFF_TYPE.BFT_RECONSTRUCTION)
								{
									var go = GetRegion(region.blockID).GetComponent<buffEffect_control>();
									StartCoroutine(go.StartBuffEffect("eff_skill_Reconstruction", 1));
								}
								else if (buffInfo.buffType == BUFF_TYPE.BFT_MOVE_RANDOM_AT_ARRIVE)
								{
									var go = GetRegion(region.blockID).GetComponent<buffEffect_control>();
									StartCoroutine(go.StartBuffEffect("eff_skill_NavalBase_1", 1));
								}
								else if (buffInfo.buffType == BUFF_TYPE.BFT_MOVE_PRISON_AT_ARRIVE)
								{
									var go = GetRegion(region.blockID).GetComponent<buffEffect_control>();
									StartCoroutine(go.StartBuffEffect("eff_skill_NavyEnforcement_1", 1));
								}
							}

							for (int i = 0; i < blockBuffIDList.Count; ++i)
							{
								BlockMultipleToll cHudElement = GetBlockMultiplyTollAllert(blockBuffIDList[i]);
								if (cHudElement.IsEnableActive() == true)
								{
									StartCoroutine(cHudElement.Show(true));
								}
							}

							if (null != ie)
								yield return StartCoroutine(ie);

							// After the ownership wait, every block marked ghost starts its
							// bankrupt animation.
							foreach (var block in GetBlocks().Values)
							{
								if (true == block.IsGhost)
								{
									StartCoroutine(_blockControl.DirectionBankruptBlock(block.Id()));
								}
							}

						}

						// Outside the tutorial the base UI returns and the reconnect notice runs.
						// In the tutorial only the loading wait flag is cleared.
						if (false == GameGlobal.Instance().isIngameTutorial)
						{
							ActiveBaseUI(true);
							yield return StartCoroutine(ReconnectedInfoSuccess());
						}
						else
						{
							if (null != DummyServer._directionTutorial)
								DummyServer._directionTutorial._waitingLoad = false;
						}

						GameGlobal.Instance().SetActiveUICameraInput(true);

						// UI camera input is re-enabled and the game is marked started after the
						// rebuild, on both paths.
						_isGameStart = true;
					}
					break;

				case Packet_GC.PACKET_GC.GC_GHOST_CITY_INFO:
					{
						P_GC_GHOST_CITY_INFO data_GhostCity = data as P_GC_GHOST_CITY_INFO;

						// Each listed ghost city gets its grade, a random building and the
						// bankrupt animation, the same way as the reconnect path. A fixed 1 s wait
						// follows.
						for (int i = 0; i < data_GhostCity.cityList.Count; ++i)
						{
							var city = data_GhostCity.cityList[i];
							var block = GetBlock(city.id);
							block.SetGrade(city.grade, false);

							var go = GetRegion(city.id);
							var building_pivot = util.FindChildRecursive(go.transform, "building_mount");
							var bankruptGround = util.Find(go, "block_ani/ground");

							var name_list = new List<string>();
							foreach (var item in DataManager.instance._itemCharacterMap)
							{
								if (!name_list.Contains(item.Value.buildingName))
									name_list.Add(item.Value.buildingName);
							}

							var random_name = name_list.RandomElement();
							var buildingResource = ResourceManager.Load<GameObject>(string.Format("UI/Prefab/InGame/{0}", random_name.ToUpper()));
							var building = (GameObject)GameObject.Instantiate(buildingResource, building_pivot.position, Quaternion.identity);
							building.transform.parent = building_pivot.transform;
							StartCoroutine(util.WaitTwoAnimation(building.GetComponent<Animation>(), string.Format("{0}_level{1}_stand", random_name, city.grade), bankruptGround.GetComponent<Animation>(), "ingame_block_deal_ground_stand"));
							StartCoroutine(_blockControl.DirectionBankruptBlock(city.id));
						}

						yield return new WaitForSeconds(1.0f);
					}
					break;

				case Packet_GC.PACKET_GC.GC_DROP_ITEM:
					{
						P_GC_DROP_ITEM data_DropItem = data as P_GC_DROP_ITEM;

						// The sender is turned off and on so its animation starts from the
						// beginning, then 1.4 s pass before items fly.
						_goDropItemSender.SetActive(false);
						_goDropItemSender.SetActive(true);
						SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/FX_Ingame_GiftStart", isBGM = false });
						yield return new WaitForSeconds(1.4f);

						// Every trail starts from the same fixed point at the sender's depth. The
						// loop index is passed along so each item's trail can differ.
						Vector3 senderPos = new Vector3(-1.0f, 0.9f, _goDropItemSender.transform.position.z);
						for (int i = 0; i < data_DropItem.itemList.Count; ++i)
						{
							var dropItem = data_DropItem.itemList[i];
							int giftGrade = DataManager.instance.GetEventDropItemGrade(dropItem.probID, dropItem.itemID, (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType);
							if (giftGrade != -1)
							{
								var targetRegion = GetRegion(dropItem.blockID);
								StartCoroutine(StartDropItemTrailEffect(senderPos, targetRegion, i, giftGrade));
							}
						}

						yield return new WaitForSeconds(1.5f);
					}
					break;

				case Packet_GC.PACKET_GC.GC_PACKET_LIST:
					{
						P_GC_PACKET_LIST data_PacketList = data as P_GC_PACKET_LIST;

						// The last 50 entries are logged from index 49 down to 0. When the GC type
						// slot holds 20000, the entry is logged by its CG type instead.
						for (int i = 49; i >= 0; --i)
						{
							if (data_PacketList.packetTypeGC[i] == 20000)
							{
								GodLib.MLog.Log(string.Format("Packet List : AccountId({0}) Packet Type({1})", data_PacketList.accountId[i], ((Packet_CG.PACKET_CG)data_PacketList.packetTypeCG[i]).ToString()));
							}
							else
							{
								GodLib.MLog.Log(string.Format("Packet List : AccountId({0}) Packet Type({1})", data_PacketList.accountId[i], ((Packet_GC.PACKET_GC)data_PacketList.packetTypeGC[i]).ToString()));
							}
						}
					}
					break;

				case Packet_GC.PACKET_GC.GC_TURN_OVER:
					{
						// The turn-over alert resets the status display to 0 remaining and waits
						// for the finish alert's animation to end.
						StartCoroutine(_gameStatusAlert.ChangeTurn(0));
						yield return StartCoroutine(util.DelayDeactiveByAnimation(util.Find(GetUIRoot(), "Anchor/Panel/game_finish_alert", false), "ingame_alert"));
					}
					break;

				case Packet_GC.PACKET_GC.GC_DRAW:
                    {
						var packet = data as P_GC_DRAW;

						var go = InGamePopupManager.Show(INGAME_POPUP_TYPE.DRAW);
						if (null != go)
						{
							// The draw popup is kept in `_curDrawPopup` for the select and result
							// packets, and cleared after the result even if it was never shown.
							_curDrawPopup = go.GetComponent<popup_draw>();
							_curDrawPopup.Init(this, packet);
							yield return StartCoroutine(_curDrawPopup.Show());
						}
                    }
                    break;

				case Packet_GC.PACKET_GC.GC_DRAW_SELECT_CARD:
					{
						var packet = data as P_GC_DRAW_SELECT_CARD;

						if (null != _curDrawPopup)
							_curDrawPopup.ProcessSelectIndex(packet.playerID, packet.selectCardIdx);
					}
					break;

				case Packet_GC.PACKET_GC.GC_DRAW_RESULT:
                    {
                        var packet = data as P_GC_DRAW_RESULT;

                        if (null != _curDrawPopup)
						    yield return StartCoroutine(_curDrawPopup.ProcessResult(packet));

                        _curDrawPopup = null;
                    }
                    break;

				case Packet_GC.PACKET_GC.GC_GAME_END:
					{
						#region AD_BATTLE_RESULT

						// `adCondition` is true for every path except the one reading `LOGIN_MODE`
						// 1, which also zeroes the result-ad counter.
						bool adCondition = false;

						bool isGuest = 
							!GameGlobal.IsAllowedContentByMCC("guest_no_ads");
						bool checkCoppa = 
							UnityEngine.PlayerPrefs.GetInt("LOGIN_MODE") == 1;

						if (isGuest)
						{
							adCondition = true;
						}
						else if ( checkCoppa )
						{
							PlayerPrefs.SetInt(PlayerPrefsKey.INGAME_RESULT_AD, 0);
						}
						else
						{
							adCondition = true;
						}

						//VIP
						bool isVip = 
							GameGlobal.IsAllowedContentInAD("gameresult_vip");
						bool isLevel = 
							GameGlobal.IsAllowedContentInAD("gameresult_level");
						bool isCreateDate = 
							GameGlobal.IsAllowedContentInAD("gameresult_createaccount");

						// All content checks passing starts a time window. If the saved start plus
						// the window length minus 1 is earlier than now, the start resets and the
						// counter becomes 1. Otherwise the counter goes up. For example, a window
						// of 86400 and a start of 1000 reset at any time after 87399.
						if (isVip && isLevel && isCreateDate && adCondition)
						{
							int prevStartTime = 
								PlayerPrefs.GetInt(PlayerPrefsKey.INGAME_RESULT_START_TIME, 0);
							int oneDaySeconds = 
								(int)DataManager.instance._lstStandardTIme[Define.STANDARD_TIME.GAME_END_AD] - 1;
							long curTime = TimeManager.GetCurrntUTCTime();

							if ((prevStartTime + oneDaySeconds) < curTime)
							{
								PlayerPrefs.SetInt(PlayerPrefsKey.INGAME_RESULT_START_TIME, (int)curTime);
								PlayerPrefs.SetInt(PlayerPrefsKey.INGAME_RESULT_AD, 1);
							}
							else
							{
								int prevGameCount = 
									PlayerPrefs.GetInt(PlayerPrefsKey.INGAME_RESULT_AD, 0);

								PlayerPrefs.SetInt(PlayerPrefsKey.INGAME_RESULT_AD, ++prevGameCount);
							}
						}
						else
						{
							// The account creation time is turned into local time by adding its
							// offset from the current UTC time to now, for the log line.
							DateTime Created = System.DateTime.Now.AddSeconds (GameGlobal.Instance().accountCreateTime - TimeManager.GetCurrntUTCTime ());

							PlayerPrefs.SetInt(PlayerPrefsKey.INGAME_RESULT_AD, 0);
							MLog.LogInfo("[AD] You can not see it because it does not fit the conditions."
								+(isGuest ? string.Empty : (checkCoppa ? "(Guest)" : string.Empty))
								+(isVip ? string.Empty : "(Vip:"+GameGlobal.Instance().curUserVipInfo.grade+")")
								+(isLevel ? string.Empty : "(Level:"+GameGlobal.Instance().GetMyLevel()+")")
								+(isCreateDate ? string.Empty : "(Account creation date:"+Created.ToString()+")")
							);
						}
						#endregion

						P_GC_GAME_END data_GameEnd = data as P_GC_GAME_END;

                        // Open popups and the block info popup are closed, and auto-play is turned
                        // off before the result animations.
                        InGamePopupManager.CloseCurPopupForBattleResult();

						yield return StartCoroutine(ShowBlockInfoPopup(false));

						if (IsAutoPlay)
						{
							IsAutoPlay = false;
							yield return StartCoroutine(ShowStopAutoPlayButton(IsAutoPlay));
						}

						// The result wait lasts at least 5 s and grows to the longest win or lose
						// clip among players who are not bankrupt. For example, clips of 3.2 s and
						// 6.0 s give a 7.0 s wait.
						float highestAniLength = 5f;
						// If the owner is not in the list, index 0 is used for the owner's result.
						int ownerIndex = 0;

						for (int i = 0; i < data_GameEnd.playResultInfoList.Length; ++i)
						{
							if (data_GameEnd.playResultInfoList[i]._playerId != -1)
							{
								if (data_GameEnd.playResultInfoList[i]._playerId == GameGlobal.Instance().OwnerInfo.accountSeq)
								{
									ownerIndex = i;
									if (data_GameEnd.playResultInfoList[i]._isWin)
									{
										// A winning owner's leaderboard score is the joy gained
										// this game: current minus original.
										long joyChange = data_GameEnd.playResultInfoList[i]._currentJoy - data_GameEnd.playResultInfoList[i]._originalJoy;
										GPGSController.instance.Leaderboard_SetScore(joyChange);
									}
								}

								if (!GetPlayers()[data_GameEnd.playResultInfoList[i]._playerId].Bankruptcy)
								{
									var character = GetIngameCharacter(data_GameEnd.playResultInfoList[i]._playerId);
									var game_object = util.FindCharacterInChildren(character.gameObject, "main_root");
									var animation = game_object.GetComponent<Animation>();
									var unused = character;
									util.Unused<ingame_character>(unused);
									if (true == data_GameEnd.playResultInfoList[i]._isWin)
									{
										var aniLength = animation.GetClip("ingame_character_win").length;
										if (aniLength > highestAniLength)
											highestAniLength = aniLength;
										StartCoroutine(PlayCharAnimation(data_GameEnd.playResultInfoList[i]._playerId, "win", true));
									}
									else
									{
										var aniLength = animation.GetClip("ingame_character_lose").length;
										if (aniLength > highestAniLength)
											highestAniLength = aniLength;
										StartCoroutine(PlayCharAnimation(data_GameEnd.playResultInfoList[i]._playerId, "lose", true));
									}
								}
								// Every listed player, bankrupt or not, gets a good-game or sorry
								// balloon.
								StartCoroutine(ShowEmotionBalloon(data_GameEnd.playResultInfoList[i]._playerId, data_GameEnd.playResultInfoList[i]._isWin ? EMOTION_TYPE.ET_GOOD_GAME : EMOTION_TYPE.ET_SORRY, string.Empty, 0, true));
							}
						}

						var selfCharacter = GetIngameCharacter(GameGlobal.Instance().OwnerInfo.accountSeq);
						// The owner's win or lose sound plays only when the character's first
						// child is active.
						if (null != selfCharacter && selfCharacter.transform.GetChild(0).gameObject.activeInHierarchy)
						{
							if (data_GameEnd.playResultInfoList[ownerIndex]._isWin)
							{
								selfCharacter._charSounds.PlaySoundOnIndex(0);
							}
							else
							{
								selfCharacter._charSounds.PlaySoundOnIndex(1);
							}
						}

                        IsEnableShowPopupBlockInfo = false;

                        yield return new WaitForSeconds(highestAniLength + 1.0f);

                        InGamePopupManager.CloseCurPopupForBattleResult();
						ActiveBaseUI(false);

						SoundManager.instance.StopBGM();
						SoundManager.instance.ClearBGMSound();

						// A reconnect notice still showing is finished before the result popup
						// appears.
						if (ReconnectedInfo.activeSelf)
						{
							StartCoroutine(ReconnectedInfoSuccess());
						}

						InGamePopupManager.SetResultPopup();

						GameObject resultObject = null;
						// Free play types and other play types each have their own win and lose
						// result prefabs.
						if (DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)(GameGlobal.Instance().RoomInfo.playType)))
						{
							if (data_GameEnd.playResultInfoList[ownerIndex]._isWin)
							{
								resultObject = NGUITools.AddChild(_uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_RESULT_FREE_WIN"));
							}
							else
							{
								resultObject = NGUITools.AddChild(_uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_RESULT_FREE_LOSE"));
							}
						}
						else
						{
							if (data_GameEnd.playResultInfoList[ownerIndex]._isWin)
							{
								resultObject = NGUITools.AddChild(_uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_RESULT_CHAMPIONSHIP_WIN"));
							}
							else
							{
								resultObject = NGUITools.AddChild(_uiPopupPanel, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_RESULT_CHAMPIONSHIP_LOSE"));
							}
						}

						GameObject exitButton = util.Find(_uiRoot, "AnchorBottom/btn_exit", false);
						exitButton.SetActive(false);

						popup_result gr = resultObject.GetComponent<popup_result>();
						gr.Init(this, data_GameEnd.playResultInfoList, ownerIndex);

						for (int i = 0; i < data_GameEnd.playResultInfoList.Length; ++i)
						{
							BATTLE_RESULT_PLAYER_INFO playResult = data_GameEnd.playResultInfoList[i];
							if (GameGlobal.Instance().OwnerInfo.accountSeq == playResult._playerId)
							{
								// The owner's experience is increased locally by the amount in
								// their result entry.
								GameGlobal.Instance().OwnerInfo.exp += playResult._exp;
								break;
							}
						}
					}
					break;

				default:
					// Unhandled packet types are logged and dropped.
					GodLib.MLog.LogError("ERROR: unknown packet");
					break;
			}

			// Every handled packet ends with a zero-second wait, so the next packet is taken on a
			// later frame.
			yield return new WaitForSeconds(0.0f);
		}
	}
}
