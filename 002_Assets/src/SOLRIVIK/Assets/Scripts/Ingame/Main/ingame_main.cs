/*
 * Turns game-server packets into board, HUD and scene changes, and sends the local player's input
 * back to the server. Receiver handles a few packet types at once (emoticons, team chat, debug
 * logs, deck equips, player exits) and does quick bookkeeping for turn, pause and game-end
 * packets. It pushes every other packet onto _packetQueue. DeferredRun drains a packet queue in
 * arrival order and waits on handlers that run as coroutines, so one animation finishes before the
 * next packet is applied. The On* input methods call DummyServer when UseDummyServer is set and
 * otherwise send a request through NetworkProcess. The remaining helpers find skill targets,
 * highlight blocks and drive the exit, auto-play and gift-box effects, sharing _players,
 * CurTurnPhase, IsAutoPlay and IsGameEnd.
 */
using GodLib;
using UnityEngine;
using Network;
using Packet_GC;
using System;
using System.Collections;
using System.Collections.Generic;
using DataObject;
using CommandConstants;

using PACKET_GC = Packet_GC.PACKET_GC;

public partial class ingame_main : MonoBehaviour
{
	/// <summary>
	/// Entry point for packets. Anything derived from PACKET_GAME_BASE goes through the switch,
	/// where some cases act at once and never reach the queue, some update fields and then enqueue,
	/// and the default case only enqueues. A non-game object is acted on only when packetType is
	/// GC_CLIENT_ERROR; any other is ignored.
	/// </summary>
	public void Receiver(int packetType, object packetObj)
	{
		if(packetObj is PACKET_GAME_BASE) 
		{
			// The log line names the packetType argument, while the switch below uses the type
			// field stored in the packet itself.
			MLog.Log("ingame Receiver = " + ((PACKET_GC)packetType).ToString());

			PACKET_GAME_BASE packet = (PACKET_GAME_BASE)packetObj;
			switch((PACKET_GC)packet.type)
			{
			case PACKET_GC.GC_EMOTICON:
			{
				P_GC_EMOTICON packetData = packet as P_GC_EMOTICON;

				// A positive remainTime defers the balloon through GameGlobal.DelayCoroutine, with
				// the value cast to long. Zero or a negative value shows it at once.
				if (packetData.remainTime > 0)
				{
					GameGlobal.Instance().DelayCoroutine((long)packetData.remainTime,()=>
					{
						// The lambda captures packetData, so the delayed call still shows the
						// balloon for this packet's player and emotion type.
						StartCoroutine(ShowEmotionBalloon(packetData.playerID, (EMOTION_TYPE)packetData.emotionType));
					});
				}
				else
				{
					StartCoroutine(ShowEmotionBalloon(packetData.playerID, (EMOTION_TYPE)packetData.emotionType));
				}
				break;
			}

			case PACKET_GC.GC_INGAME_CHAT:
			{
				P_GC_INGAME_CHAT packetData = packet as P_GC_INGAME_CHAT;
				// Chat is shown only when the sender is on the local player's team. Messages from
				// other teams are dropped without being queued.
				if(IsSameTeam(packetData.playerID, GameGlobal.Instance().OwnerInfo.accountSeq))
				{
					string msg = Utility.ByteToString(packetData.chat);
					
					MLog.Log("Ingame Chat - "+msg);
					
					// The owner tag starts as ME and becomes ALLY when the sender's id differs
					// from the local account, so a teammate's line is styled apart from your own.
					ingame_chat.ChatOwner enChatOwner = ingame_chat.ChatOwner.ME;
					if(GameGlobal.Instance().OwnerInfo.accountSeq != packetData.playerID)
					{
						enChatOwner = ingame_chat.ChatOwner.ALLY;
					}
					// The sender's nickname is resolved through GetPlayInfo at display time rather
					// than taken from the packet.
					_ingame_chat.AddChat(GetPlayInfo(packetData.playerID).NickName(), msg, enChatOwner);
				}
				break;
			}

			case PACKET_GC.GC_DEBUG_LOG:	// 디버그 로그
			{
				// The server's text is only decoded and logged. The packet is not queued, so it
				// has no effect on play.
				P_GC_DEBUG_LOG packetData = packet as P_GC_DEBUG_LOG;
				string msg = Utility.ByteToString(packetData.log);

				MLog.Log("[GAME SERVER LOG] "+msg);
			}
			break;

			case PACKET_GC.GC_GAME_EQUIP_USER_SKILLCARD:
				{
					P_GC_GAME_EQUIP_USER_SKILLCARD packetData = packet as P_GC_GAME_EQUIP_USER_SKILLCARD;

					// The chosen deck index is stored on the target player whether or not that
					// player is local, so later reads of SkillDecks.index see the new deck.
					Player player = _players[packetData.targetPlayerId];
					player.SkillDecks.index = packetData.useDeckIndex;

					if(packetData.targetPlayerId == GameGlobal.Instance().OwnerInfo.accountSeq)
					{
						Player curPlayer = _players[GameGlobal.Instance().OwnerInfo.accountSeq];
						// The card HUD is rebuilt only for the local player, and not at all once
						// that player is bankrupt.
						if(false == curPlayer.Bankruptcy)
						{
							// All existing cards are cleared first, so the loop below rebuilds the
							// hand instead of adding to it.
							_skillCardOwnerHud.RemoveAllMySkillCard();

							// Each deck has three slots, and -1 marks an empty one. Example: a
							// deck holding 12, -1, 7 creates cards 12 and 7 and skips the middle
							// slot.
							for(int i = 0; i < 3; ++i)
							{
								int deckIdx = curPlayer.SkillDecks.index;
								int skillID = (int)curPlayer.SkillDecks.iteminfo_skill_ID_list[deckIdx][i];					
								if(skillID != -1)
								{
									_skillCardOwnerHud.CreateMySkillCard(skillID);
								}
							}

							// ProcessNewSkillCard(0) runs only while the player's SkillCount is
							// not zero.
							if(0 != curPlayer.SkillCount ())
							{
								_skillCardOwnerHud.ProcessNewSkillCard (0);
							}
						}
					}
				}
				break;

			case PACKET_GC.GC_EXIT_PLAY:
			{
				P_GC_EXIT_PLAY packetData = packet as P_GC_EXIT_PLAY;

				// When the local player is the one leaving, the lose_exp from the reward table for
				// this play type is added to the owner's exp (skipped if the table has no entry).
				// The client then requests the login-reward check, leaves the match room and loads
				// the lobby. Any other leaving player is only flagged with IsExitPlayer.
				if (GameGlobal.Instance().IsOwner(packetData.userId))
				{
					BATTLE_REWARD_INFO rewardInfo = DataManager.instance.GetBattleReward(GameGlobal.Instance().RoomInfo.playType);
					if (rewardInfo != null)
					{
						GameGlobal.Instance().OwnerInfo.exp += rewardInfo.lose_exp;	
					}
					WebNetworkMgr.instance.SendCheckLoginReward();
					GameGlobal.Instance().OutMatchRoom();
					GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
				}
				else
				{ 
					GetPlayInfo(packetData.userId).IsExitPlayer = true;
				}
			}
			break;

			case PACKET_GC.GC_GIVE_TURN:
				{
					P_GC_GIVE_TURN packetData = packet as P_GC_GIVE_TURN;
					// The old cycle count is saved before it is overwritten, so both the previous
					// and the current remaining cycle are available afterwards. toId becomes the
					// current player, and the packet is still queued so the visible turn change
					// runs in order.
					_prevServerRemainedCycle = _serverRemainedCycle;
					_serverRemainedCycle = (int)packetData.remainedCycle;
					_serverCurPlayerID = packetData.toId;

					_packetQueue.Enqueue(packet);
				}
				break;

			case PACKET_GC.GC_PAUSE_TURN:
				{
					P_GC_PAUSE_TURN packetData = packet as P_GC_PAUSE_TURN;

					// A slingshot that was held back is released here only when all of these hold:
					// this pause has bIs false, auto-play is off, the phase is SKILL_PHASE and the
					// named player is not bankrupt. IsEarlierSlingShot is then cleared so it is
					// not released twice. The packet is queued in every case.
					if(IsEarlierSlingShot == true && packetData.bIs == false && IsAutoPlay == false)
					{
						if(CurTurnPhase == TURN_PHASE.SKILL_PHASE)
						{
							Player pl = GetPlayers()[packetData.playerID];
							if (pl.Bankruptcy == false)
							{
								SlingShotVisible(true);
								IsEarlierSlingShot = false;
							}
						}
					}

					_packetQueue.Enqueue(packet);
				}
				break;

			case PACKET_GC.GC_GAME_END:
				{
					P_GC_GAME_END packetData = packet as P_GC_GAME_END;

					// The weekly winning-streak maximum is stored at the moment the end packet
					// arrives, before this result is handled.
					_lastWeeklyWinningStreaksRecord = Singleton<WinningStreaksManager>.instance.GetWeeklyMaxCount();

					// * 전적 갱신
					for(int i = 0; i < packetData.playResultInfoList.Length; ++i)
					{
						// Only the entry whose id matches the local account is copied into
						// LastGameInfo, together with the room's map, play type and start time. If
						// no entry matches, LastGameInfo keeps its old value.
						BATTLE_RESULT_PLAYER_INFO info = packetData.playResultInfoList[i];
						if (info._playerId == GameGlobal.Instance().OwnerInfo.accountSeq)
						{
							GAME_RESULT_INFO gameRsultInfo = new GAME_RESULT_INFO();
							gameRsultInfo._isWin = info._isWin;
							gameRsultInfo._originalJoy = info._originalJoy;
							gameRsultInfo._currentJoy = info._currentJoy;
							gameRsultInfo._exp = info._exp;
							gameRsultInfo._bettingJoy = info._bettingJoy;
							gameRsultInfo._gold = info._gold;
							gameRsultInfo._mapID = GameGlobal.Instance().RoomInfo.mapID;	
							gameRsultInfo._playType = GameGlobal.Instance().RoomInfo.playType;	
							gameRsultInfo._roomStartTime = GameGlobal.Instance().RoomInfo.roomStartTime;
							GameGlobal.Instance().LastGameInfo = gameRsultInfo;
						}
					}

					// When the server reports that room setup failed, the client goes straight
					// back to the lobby. The code below still runs afterwards, so IsGameEnd is set
					// and the packet is queued as well.
					if (packetData.roomInitPlaySuccess == false)
					{
						WebNetworkMgr.instance.SendCheckLoginReward();
						GameGlobal.Instance().OutMatchRoom();
						GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
					}

					// IsGameEnd is set before queuing. The GC_CLIENT_ERROR branch reads it and
					// skips its lobby redirect once the game has ended.
					IsGameEnd = true;
					_packetQueue.Enqueue(packet);

					// 돌아가기 버튼이 게임종료처리 되어도 보이는 문제 수정
					if(GameGlobal.Instance().RoomInfo.playType == (int) Define.PLAY_TYPE.PLAYTYPE_AI)
					{
						GameObject go = util.Find(_uiRoot, "AnchorTop/ai_mode_btn_exit", false);
						go.SetActive(false);
					}
				}
				break;

			default:
				{
					// Every other packet is queued first. In the in-game tutorial, a bankruptcy
					// packet also sets the tutorial's bankrupt flag, but only while a direction
					// tutorial exists.
					_packetQueue.Enqueue(packet);
					if (GameGlobal.Instance().isIngameTutorial)
					{
						if (DummyServer._directionTutorial != null)
						{
							if(packet.type == (int)PACKET_GC.GC_BANKRUPTCY)
							{
								DummyServer._directionTutorial._tutorialBankrupt = true;
							}
						}
					}
				}
				break;
			}
		}
		else if(packetType == (int)PACKET_GC.GC_CLIENT_ERROR)
		{
			// A client error is acted on only before the game ends, and only in a single-player
			// play type or a continued game. Cause 3 outside the tutorial uses the same
			// login-reward check, room exit and lobby change as a normal exit.
			if (IsGameEnd == false)
			{
				if (DataManager.instance.IsPlayTypeSingle((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) ||
					GameGlobal.Instance().isContinueGame == true)
				{
					P_GC_MATCHING_NOTICE P = packetObj as P_GC_MATCHING_NOTICE;
					if (P.cause == 3 && !GameGlobal.Instance().isIngameTutorial)	// 서버에서 연결끊김
					{
						WebNetworkMgr.instance.SendCheckLoginReward();
						GameGlobal.Instance().OutMatchRoom();
						GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs only when the turn moves between two different players; passing the same id twice does
	/// nothing. The previous player's buff counts drop by one and that player's buff HUD is
	/// refreshed with -1. Each block's buff control is then updated for the new player. Where the
	/// update returns true, the block's multiply-toll alert is shown if it is not active yet, or
	/// told the toll changed if it is.
	/// </summary>
	public void CalcBuffTurnCount(long prevID, long curID)
	{
		if(prevID != curID)
		{
			Player prev = _players[prevID];
			prev.DecreaseBuffRemainCount();

			GamePlayer prevInfo = GetPlayInfo(prevID);
			StartCoroutine(prevInfo.RefreshPlayerBuffUI(-1));

			foreach(Block block in GetBlocks().Values)
			{
				blockBuff_control control = block.GetBuffControl();
				if(control.UpdateBuff(curID))
				{
					BlockMultipleToll multipleAlert = GetBlockMultiplyTollAllert(block.Id());
					if(multipleAlert)
					{
						if(multipleAlert.IsEnableActive() == false){
							StartCoroutine(multipleAlert.Show(false));
						}
						else {
							StartCoroutine(multipleAlert.OnChangeMultiplyBlockToll());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Loops forever, taking one packet per pass. Plain handlers return immediately, so several
	/// queued packets can be applied in one frame. Cases written as yield return StartCoroutine
	/// stop the loop until that handler's coroutine ends. A packet type with no case is dequeued
	/// and dropped.
	/// </summary>
	public IEnumerator DeferredRun(Queue<PACKET_GAME_BASE> queue)
	{
		while (true)
		{
			if (queue.Count > 0)
			{
				PACKET_GAME_BASE packet = queue.Dequeue();
				switch ((PACKET_GC)packet.type)
				{
				case PACKET_GC.GC_BUDGET_INFO:           	Recv_GC_BUDGET_INFO(packet);					            break;
				case PACKET_GC.GC_SLEEP_COUNT_INFO:      	    Recv_GC_SLEEP_COUNT_INFO(packet);				        break;
				case PACKET_GC.GC_START_TURN:            		Recv_GC_START_TURN(packet);						        break;
				case PACKET_GC.GC_SELECT_DICE_CLASS:     	    Recv_GC_SELECT_DICE_CLASS(packet);				        break;
				// A dice number runs two handlers: the plain one first, then the coroutine one,
				// which the queue waits on before taking the next packet.
				case PACKET_GC.GC_DICE_NUMBER:           		Recv_GC_DICE_NUMBER((P_GC_DICE_NUMBER)packet);		yield return StartCoroutine(Recv_GC_DICE_NUMBER_NEW((P_GC_DICE_NUMBER)(packet)));	break;
				case PACKET_GC.GC_SPECIAL_DICE_NUMBER:      Recv_GC_SPECIAL_DICE_NUMBER(packet);                    break;
				case PACKET_GC.GC_ASK_SELECT_FOWARD_OR_BACK:Recv_GC_ASK_SELECT_FOWARD_OR_BACK(packet);                  break;
				case PACKET_GC.GC_PASS_BLOCK:            		Recv_GC_PASS_BLOCK(packet);						        break;
				case PACKET_GC.GC_PASS_RESORT_BLOCK:		Recv_GC_PASS_RESORT_BLOCK(packet);                              break;
				case PACKET_GC.GC_CONFUSION_PLAYER:         Recv_GC_CONFUSION_PLAYER(packet);                      break;
				case PACKET_GC.GC_PASS_CROSSROADS_BLOCK: 		Recv_GC_PASS_CROSSROADS_BLOCK(packet);                   break;
				case PACKET_GC.GC_CONVERT_BLOCK_BUFF:       Recv_GC_CONVERT_BLOCK_BUFF(packet);                     break;
				case PACKET_GC.GC_UPDATE_BLOCK_INFO:     	    Recv_GC_UPDATE_BLOCK_INFO(packet);                       break;
				case PACKET_GC.GC_ADD_PLAYER_DATA:			Recv_GC_ADD_PLAYER_DATA(packet);						break;
				case PACKET_GC.GC_MONSTERFARM_BLOCK_PROCESS:Recv_GC_MONSTERFARM_BLOCK_PROCESS(packet);              break;
				case PACKET_GC.GC_CREATIONLAND_BLOCK_PROCESS:Recv_GC_CREATIONLAND_BLOCK_PROCESS(packet);            break;
				case PACKET_GC.GC_GUILD_WAR_BLOCK_PROCESS:  Recv_GC_GUILD_WAR_BLOCK_PROCESS(packet);                break;
				case PACKET_GC.GC_BTOGETHER_BLOCK_PROCESS:  Recv_GC_BTOGETHER_BLOCK_PROCESS(packet);                break;
				case PACKET_GC.GC_CURSE_BLOCK_PROCESS:      Recv_GC_CURSE_BLOCK_PROCESS(packet);                    break;
				case PACKET_GC.GC_LUCKYDRAW_BLOCK_PROCESS:  Recv_GC_LUCKYDRAW_BLOCK_PROCESS(packet);                break;
				case PACKET_GC.GC_KALEIDOSCOPE_BLOCK_PROCESS:Recv_GC_KALEIDOSCOPE_BLOCK_PROCESS(packet);            break;
				case PACKET_GC.GC_EXEC_GOLD_COW:         	    Recv_GC_EXEC_GOLD_COW(packet);					        break;
				case PACKET_GC.GC_PICKED_BLESSING:             Recv_GC_PICKED_BLESSING(packet);                         break;                            
				// The crush, eggmass, skill-card use and draw, skill change, attack and
				// position-exchange cases all block the queue the same way until their coroutine
				// finishes.
				case PACKET_GC.GC_PICKED_CRUSH:    		       yield return StartCoroutine(Recv_GC_PICKED_CRUSH(packet)); break;
				case PACKET_GC.GC_PICKED_REPAIR:    		        Recv_GC_PICKED_REPAIR(packet);                         break;
				case PACKET_GC.GC_MOVETO_BLOCKPOSTION:   	    Recv_GC_MOVETO_BLOCKPOSTION(packet);                    break;
				case PACKET_GC.GC_PICKED_SNOWMAN:       Recv_GC_PICKED_SNOWMAN(packet);                                 break;
				case PACKET_GC.GC_SNOWMAN_SABOTAGE_SUCCESS: Recv_GC_SNOWMAN_SABOTAGE_SUCCESS(packet);                   break;
				case PACKET_GC.GC_SNOWMAN_SABOTAGE_FAIL: Recv_GC_SNOWMAN_SABOTAGE_FAIL(packet);                         break;
				case PACKET_GC.GC_SABOTAGE_OPTION:      Recv_GC_SABOTAGE_OPTION(packet);                                break;
				case PACKET_GC.GC_PICKED_EGGMASS:       yield return StartCoroutine(Recv_GC_PICKED_EGGMASS(packet));    break;
				case PACKET_GC.GC_SABOTAGE_EGG:         Recv_GC_SABOTAGE_EGG(packet);                                   break;
				case PACKET_GC.GC_MAKE_TURTLE_DELAY:    Recv_GC_MAKE_TURTLE_DELAY(packet);                              break;

				case PACKET_GC.GC_FAKE_BLOCK: 		    Recv_GC_FAKE_BLOCK(packet);					                break;
				case PACKET_GC.GC_PASS_TRIP_WORLD: 		Recv_GC_PASS_TRIP_WORLD(packet);			                break;


					case PACKET_GC.GC_RACE_EVENT_MOVE: Recv_GC_RACE_EVENT_MOVE(packet); break;
							
				case PACKET_GC.GC_STAY_BLOCK:            		Recv_GC_STAY_BLOCK(packet);						        break;
				case PACKET_GC.GC_STAY_CONFUSION_BLOCK:  		Recv_GC_STAY_CONFUSION_BLOCK(packet);                      break;
				case PACKET_GC.GC_FORCE_MOVETO:			    Recv_GC_FORCE_MOVETO(packet);                            break;
				case PACKET_GC.GC_TODAY_COUPON:          	    Recv_GC_TODAY_COUPON(packet);					        break;
				case PACKET_GC.GC_REQUIRED_COST:         		Recv_GC_REQUIRED_COST(packet);					        break;
				case PACKET_GC.GC_INSURANCE:             		Recv_GC_REQUIRE_INSURANCE(packet);				        break;
				case PACKET_GC.GC_HOSPITAL:              		Recv_GC_HOSPITAL_BLOCK(packet);					        break;
				case PACKET_GC.GC_BANKRUPTCY:            		Recv_GC_BANKRUPTCY(packet);						        break;
				case PACKET_GC.GC_NEXT_TURN_FORCED:      	Recv_GC_NEXT_TURN_FORCED(packet);                       break;
					case PACKET_GC.GC_MOVE_TIME_NUMBER:		Recv_GC_MOVE_TIME_NUMBER(packet);							break;	
				case PACKET_GC.GC_MOVE_TIME:				Recv_GC_MOVE_TIME(packet);									break;	
				case PACKET_GC.GC_SHOW_PAYOFF:           		Recv_GC_SHOW_PAYOFF(packet);					        break;
				case PACKET_GC.GC_DEAL:     	    				Recv_GC_DEAL(packet);				                    break;
				case PACKET_GC.GC_PAYTOLL:              		Recv_GC_PAYTOLL(packet);						        break;
				case PACKET_GC.GC_PAD_ENLARGE:          	    Recv_GC_PAD_ENLARGE(packet);					        break;
				case PACKET_GC.GC_LIMIT_MONEY_CAP:		Recv_GC_LIMIT_MONEY_CAP(packet);				        break;
				case PACKET_GC.GC_CHANGE_REGION_TYPE:	    Recv_GC_CHANGE_REGION_TYPE(packet);				    break;
				case PACKET_GC.GC_CANCEL_FIRE:			    Recv_GC_CANCEL_FIRE(packet);					        break;
				case PACKET_GC.GC_BUILDABLE_LAND:		Recv_GC_BUILDABLE_LAND(packet);						    break;
				case PACKET_GC.GC_MAKE_GOLD_COW:		Recv_GC_MAKE_GOLD_COW(packet);						    break;
				// UseSkillCard is awaited, so effects queued after a card use wait for its HUD
				// animation.
				case PACKET_GC.GC_USE_SKILLCARD:			yield return StartCoroutine(UseSkillCard((P_GC_USE_SKILLCARD)packet));	break;
				case PACKET_GC.GC_REMOVE_SKILLCARD:		    Recv_GC_REMOVE_SKILLCARD(packet);						break;
				case PACKET_GC.GC_GET_SKILLCARD:			yield return StartCoroutine(Recv_GC_GET_SKILLCARD(packet));				break;
				case PACKET_GC.GC_PULL_SKILLCARD_IN_DECK:	Recv_GC_PULL_SKILLCARD_IN_DECK(packet);					break;
				case PACKET_GC.GC_USE_SKILLCARD_FAILED:		    Recv_GC_USE_SKILLCARD_FAILED(packet);						break;
				case PACKET_GC.GC_INFLUENCED_BY_SLOW:	Recv_GC_INFLUENCED_BY_SLOW(packet);						break;
				case PACKET_GC.GC_INFLUENCED_BY_SPEEDUP:	Recv_GC_INFLUENCED_BY_SPEEDUP(packet);					break;
				case PACKET_GC.GC_WALL:					Recv_GC_WALL(packet);									break;
				case PACKET_GC.GC_BARRICADE:				Recv_GC_BARRICADE(packet);								break;
				case PACKET_GC.GC_SELL_REGION:			    Recv_GC_SELL_REGION(packet);							break;
				case PACKET_GC.GC_CHARGE_BONUS:				Recv_GC_CHARGE_BONUS(packet);							break;
				case PACKET_GC.GC_SKILL_CHANGE: 			yield return StartCoroutine(Recv_GC_SKILL_CHANGE(packet));	break;
				case PACKET_GC.GC_ATTACK:					yield return StartCoroutine(Recv_GC_ATTACK(packet));	break;
				case PACKET_GC.GC_WIPEOUT:			        Recv_GC_WIPEOUT(packet);								break;
				case PACKET_GC.GC_SNATCH_BLOCK: 			Recv_GC_SNATCH_BLOCK(packet);								break;
				case PACKET_GC.GC_LEVEL_UP_BLOCKTOLL:		    Recv_GC_LEVEL_UP_BLOCKTOLL(packet);						break;
				case PACKET_GC.GC_LOSE_BLOCK:			    Recv_GC_LOSE_BLOCK(packet);								break;
				case PACKET_GC.GC_CHANGE_LAND_MARK_TYPE:	Recv_GC_CHANGE_LAND_MARK_TYPE(packet);					break;
				case PACKET_GC.GC_SELECT_RESORT_MOVE_ID:    	Recv_GC_SELECT_RESORT_MOVE_ID(packet);						break;
				case PACKET_GC.GC_CONVERT_FACILITY:		Recv_GC_CONVERT_FACILITY(packet);				            break;
				case PACKET_GC.GC_COLLECT_TAXES:			Recv_GC_COLLECT_TAXES(packet);							break;
				case PACKET_GC.GC_YOUR_TURN_SKIP:			            Recv_GC_YOUR_TURN_SKIP(packet);						break;
				case PACKET_GC.GC_TURN_SKIP:				    Recv_GC_TURN_SKIP(packet);						break;
				case PACKET_GC.GC_BLOCK_CHANGE_TAX:			Recv_GC_BLOCK_CHANGE_TAX(packet);						break;
				case PACKET_GC.GC_MOVE_TO_DISASTER_LAND:	    Recv_GC_MOVE_TO_DISASTER_LAND(packet);						break;
				case PACKET_GC.GC_VIRTUAL_PAYREWARD_PLAYER:	Recv_GC_VIRTUAL_PAYREWARD_PLAYER(packet);				break;
				case PACKET_GC.GC_NEXT_TURN_NEXT_CYCLE:		Recv_GC_NEXT_TURN_NEXT_CYCLE(packet);					break;
				case PACKET_GC.GC_EXCHANGE_POSITION:      yield return StartCoroutine(Recv_GC_EXCHANGE_POSITION(packet)); break;
				case PACKET_GC.GC_USE_BUYOUT:			        Recv_GC_BUYOUT(packet);						break;	
			    case PACKET_GC.GC_BUYOUT:			            Recv_GC_UI_BUYOUT((P_GC_BUYOUT)packet);						break;	
				case PACKET_GC.GC_BETTING:					Recv_GC_INFO_BETTING(packet);						break;
				case PACKET_GC.GC_PRISON_BREAK:					Recv_GC_UI_PRISON_BREAK(packet);						break;
				case PACKET_GC.GC_SUSPICION:					Recv_GC_INFO_SUSPICION(packet);						break;
				case PACKET_GC.GC_LIGHT_CURSE:					Recv_GC_INFO_LIGHT_CURSE(packet);						break;
				case PACKET_GC.GC_FIRE:					        Recv_GC_FIRE(packet);						break;
				case PACKET_GC.GC_TSUNAMI:					    Recv_GC_INFO_TSUNAMI(packet);						break;
				case PACKET_GC.GC_LOAN:					        Recv_GC_UI_LOAN(packet);						break;
				case PACKET_GC.GC_MINI_BATTLE_START:			Recv_GC_MINI_BATTLE_START(packet);						break;
				case PACKET_GC.GC_MINI_BATTLE_PROCESS:			Recv_GC_MINI_BATTLE_PROCESS(packet);						break;
				case PACKET_GC.GC_MINI_BATTLE_RESULT:			Recv_GC_MINI_BATTLE_RESULT(packet);						break;
				case PACKET_GC.GC_EXEC_CUPID_ARROW:				Recv_GC_EXEC_CUPID_ARROW(packet);						break;
				case PACKET_GC.GC_EXEC_LANDING:					Recv_GC_EXEC_LANDING(packet);						break;
				case PACKET_GC.GC_EXEC_SETTING_COUNTER_TAX:		Recv_GC_EXEC_SETTING_COUNTER_TAX(packet);					break;
				case PACKET_GC.GC_ACTION_COUNTER_TAX:			Recv_GC_ACTION_COUNTER_TAX(packet);					break;
				case PACKET_GC.GC_BUILD_BLOCK:					Recv_GC_BUILD_BLOCK((P_GC_BUILD_BLOCK)packet);					break;
				case PACKET_GC.GC_SKILLCARD_EVENT_GOLDEN_SCROLL:	Recv_GC_SKILLCARD_EVENT_GOLDEN_SCROLL(packet);					break;
				case PACKET_GC.GC_SKILLCARD_EVENT_GIANT:	Recv_GC_SKILLCARD_EVENT_GIANT(packet);					break;
				case PACKET_GC.GC_SKILLCARD_EVENT_SENTINEL:	Recv_GC_SKILLCARD_EVENT_SENTINEL(packet);					break;
				case PACKET_GC.GC_SHIELD:	Recv_GC_SHIELD(packet);					break;
				case PACKET_GC.GC_EMOTICON:	Recv_GC_EMOTICON((P_GC_EMOTICON)packet);					break;
				case PACKET_GC.GC_CUPID_EMOTICON:	Recv_GC_CUPID_EMOTICON(packet);					break;
				case PACKET_GC.GC_CHOICE_BLOCK_AREA:	Recv_GC_CHOICE_BLOCK_AREA(packet);					break;
				case PACKET_GC.GC_CHOICE_BLOCK_OWNER:	Recv_GC_CHOICE_BLOCK_OWNER(packet);					break;
				case PACKET_GC.GC_CHOICE_TARGET_BLOCK:	Recv_GC_CHOICE_TARGET_BLOCK(packet);					break;
				case PACKET_GC.GC_USE_LUCKYDRAW_THISTURN:	Recv_GC_USE_LUCKYDRAW_THISTURN(packet);					break;
				case PACKET_GC.GC_MIRROR_DICENO:	Recv_GC_MIRROR_DICENO(packet);					break;
				case PACKET_GC.GC_BUILD_SPECIAL_BLOCK:	Recv_GC_BUILD_SPECIAL_BLOCK(packet);					break;
				case PACKET_GC.GC_PLAYER_POSITION_INFO:	Recv_GC_PLAYER_POSITION_INFO(packet);					break;
				case PACKET_GC.GC_MEDICAL_EXPENSE_CHANGE:	Recv_GC_MEDICAL_EXPENSE_CHANGE(packet);					break;
				case PACKET_GC.GC_INGAME_ITEM_FILTER_PLAY_DICE_4D6:	Recv_GC_INGAME_ITEM_FILTER_PLAY_DICE_4D6(packet);					break;
				case PACKET_GC.GC_INGAME_ITEM_FILTER_PLAY_TOLL_DOUBLE:	Recv_GC_INGAME_ITEM_FILTER_PLAY_TOLL_DOUBLE(packet);						break;
				case PACKET_GC.GC_EXEC_BLOCK_SABORTAGE:	Recv_GC_EXEC_BLOCK_SABORTAGE(packet);						break;
				case PACKET_GC.GC_GAME_EQUIP_USER_SKILLCARD: Recv_GC_GAME_EQUIP_USER_SKILLCARD(packet);                     break;
				case PACKET_GC.GC_ADD_COUNTER_TAX:	Recv_GC_ADD_COUNTER_TAX(packet);						break;
				case PACKET_GC.GC_CPU_STATUS:	Recv_GC_CPU_STATUS(packet);						break;
				case PACKET_GC.GC_MOVE_TO_CONFUSION:	Recv_GC_MOVE_TO_CONFUSION(packet);						break;
				case PACKET_GC.GC_GAME_START_ALERT:	Recv_GC_GAME_START_ALERT(packet);						break;
				case PACKET_GC.GC_FARMER_EVENT_CROPS_GROWTH: Recv_GC_FARMER_EVENT_CROPS_GROWTH(packet);             break;
				case PACKET_GC.GC_FARMER_EVENT_CROPS_HARVEST: Recv_GC_FARMER_EVENT_CROPS_HARVEST(packet);           break;
				case PACKET_GC.GC_FARMER_EVENT_CROPS_ROB: Recv_GC_FARMER_EVENT_CROPS_ROB(packet);                   break;
				case PACKET_GC.GC_FARMER_EVENT_COUNTER_ATTACK: Recv_GC_FARMER_EVENT_COUNTER_ATTACK(packet);         break;
				case PACKET_GC.GC_FARMER_EVENT_CHECK: Recv_GC_FARMER_EVENT_CHECK(packet);         break;
				case PACKET_GC.GC_FARMER_EVENT_JUSTICE: Recv_GC_FARMER_EVENT_JUSTICE(packet);         break;
				case PACKET_GC.GC_FREEZE_STATE: Recv_GC_FREEZE_STATE(packet);         break;
				case PACKET_GC.GC_LUCKY_OBSERVER_EFFECT: Recv_GC_LUCKY_OBSERVER_EFFECT(packet);         break;
				case PACKET_GC.GC_NEXT_SINGLE_BOARD: Recv_GC_NEXT_SINGLE_BOARD(packet);         break;
				case PACKET_GC.GC_CROPS_BUFF_LIST: Recv_GC_CROPS_BUFF_LIST(packet);         break;
				case PACKET_GC.GC_BLIND_BLOCKS: Recv_GC_BLIND_BLOCKS(packet);         break;
				case PACKET_GC.GC_PLAY_DITHERING: Recv_GC_PLAY_DITHERING(packet);         break;
				case PACKET_GC.GC_SELECT_NEXT_BOARD_SIDE: Recv_GC_SELECT_NEXT_BOARD_SIDE(packet);         break;
				case PACKET_GC.GC_SELECT_NEXT_BOARD_SIDE_EXCEPT: Recv_GC_SELECT_NEXT_BOARD_SIDE_EXCEPT(packet);         break;

					case PACKET_GC.GC_CONTROLL_MODE: Recv_GC_CONTROLL_MODE(packet); break;
					case PACKET_GC.GC_AUTO_PLAY: Recv_GC_AUTO_PLAY(packet); break;
					case PACKET_GC.GC_RESOURCES: Recv_GC_RESOURCES(packet); break;
					
					
					case PACKET_GC.GC_CROSSROADS_MOVE_START_POINT: Recv_GC_CROSSROADS_MOVE_START_POINT(packet); break;
					case PACKET_GC.GC_CROSSROADS_MOVE_END: Recv_GC_CROSSROADS_MOVE_END(packet); break;

					case PACKET_GC.GC_FACILITY_INFO: Recv_GC_FACILITY_INFO(packet); break;
					case PACKET_GC.GC_CHAIN_COMBO_INFO: Recv_GC_CHAIN_COMBO_INFO(packet); break;
					case PACKET_GC.GC_FACILITY_GET: Recv_GC_FACILITY_GET(packet); break;
					case PACKET_GC.GC_EXEC_FACILITY: Recv_GC_EXEC_FACILITY(packet); break;
					case PACKET_GC.GC_ACTION_FACILITY: Recv_GC_ACTION_FACILITY(packet); break;

					case PACKET_GC.GC_FACILITY_UI_INFO: Recv_GC_FACILITY_UI_INFO(packet); break;
				}
			}
			else
			{
				// When the queue is empty, the loop polls every 0.1 seconds instead of every
				// frame.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	/// <summary>
	/// Records the use in the skill history and lowers the user's skill count by one before the
	/// result is checked, so a failed use still costs a card. The local player's use goes through
	/// the owner HUD. Another player's use is animated from that player's HUD toward the target's
	/// HUD.
	/// </summary>
	public IEnumerator UseSkillCard(P_GC_USE_SKILLCARD p)
	{
		long playerID = p.playerID;
		int skillId = p.skillId;
		
		_skillHistory.AddUsedSkillInfo(playerID, skillId, p.targetPlayerID, p.targetBlockID);

		GetPlayers()[playerID].SetSkillCount(GetPlayers()[playerID].SkillCount() - 1);

		if( GameGlobal.Instance().IsOwner(playerID) == true )
		{					
			// The length of the deck disappear clip is passed to the owner HUD so it can time its
			// own work to that animation.
			float time = SkillDeckAnimationState("ingame_object_skillcard_deck_disappear").length;
			_skillCardOwnerHud.Recv_GC_USE_SKILLCARD(p.result, skillId, time);	

			ITEM_SKILLCARD skillInfo = new ITEM_SKILLCARD();
			// The ability-buff alert appears only if item info is found, the room started before
			// the card's eventEndTime and the card has at least one event buff. Example: a room
			// start of 100 against an end time of 200, with one buff, shows the alert. The text is
			// filled with args[2] of the first buff.
			if(DataManager.instance.GetItemInfo(skillId, out skillInfo) && GameGlobal.Instance().RoomInfo.roomStartTime <  skillInfo.eventEndTime && skillInfo.eventBuffList.Count > 0)
			{
				GamePlayer gPlayer = GetPlayInfo(playerID);

				GameObject goAlert = util.FindChildRecursive(gPlayer.HUD.transform, "INGAME_ALERT_ITEM_STATUS_SKILL_ABILITYBUFF_HUD", false).gameObject;
				goAlert.SetActive(true);
				
				UILabel text = util.FindChildRecursive(goAlert.transform, "text_02", false).gameObject.GetComponent<UILabel>();
				text.text = string.Format(StringManager.Instance().GetString(skillInfo.eventStrID), skillInfo.eventBuffList[0].args[2]);

				// The in clip and then the out clip are awaited one after the other, so the alert
				// is hidden only after both have played.
				yield return StartCoroutine(util.WaitAnimation(goAlert.GetComponent<Animation>(), "ingame_alert_item_skill_abilitybuff_hud_in"));
				yield return StartCoroutine(util.WaitAnimation(goAlert.GetComponent<Animation>(), "ingame_alert_item_skill_abilitybuff_hud_out"));

				goAlert.SetActive(false);
			}
		}
		else
		{
			// Another player's failed use ends here, after the history entry and the count
			// decrease already applied above.
			if(p.result != 0)
			{
				yield break;
			}

			RefreshSkillHUD(GetPlayers()[playerID].AccountId());

			_drawedSkillCard.GetComponent<UIMessageSkillCard>().SkillID = skillId;
			_drawedSkillCard.SetActive(true);

			// targetHud stays -1 when the packet has no target player (an id of zero or less).
			// Otherwise it is the HUD index plus one, the same offset applied to the user's index
			// below. Example: a HUD index of 2 becomes 3.
			int targetHud = -1;
			if(p.targetPlayerID > 0)
			{
 				targetHud = GetHUDIndex(p.targetPlayerID) + 1;
			}

			ITEM_SKILLCARD skillInfo = new ITEM_SKILLCARD();
			if(DataManager.instance.GetItemInfo(skillId, out skillInfo) && GameGlobal.Instance().RoomInfo.roomStartTime <  skillInfo.eventEndTime && skillInfo.eventBuffList.Count > 0)
			{
				// The shared buff alert stays visible for the whole card animation. It is hidden
				// after the animation whether or not it was shown.
				_abilityBuffAlert.SetActive(true);
				
				UILabel text = util.FindChildRecursive(_abilityBuffAlert.transform, "text_02", false).gameObject.GetComponent<UILabel>();
				text.text = string.Format(StringManager.Instance().GetString(skillInfo.eventStrID), skillInfo.eventBuffList[0].args[2]);				
			}
			yield return StartCoroutine(_drawedSkillCard.GetComponent<UIMessageSkillCard>().HudUseCardAnimation(GetHUDIndex(playerID)+1,targetHud));
			_abilityBuffAlert.SetActive(false);
		}
	}
	void Close()
	{	
		// Only the character collection is cleared; players and blocks are left as they are.
		_characters.Clear();
	}

	IEnumerator PlayBlockSelfUpgrade(Animation building, Animation block, Animation ground, string ani1, string ani2, string ani3, string ani4)
	{
		// The building's first clip plays alone; the three clips on the building, block and ground
		// are then awaited together.
		yield return StartCoroutine(util.WaitAnimation(building, ani1));
		yield return StartCoroutine(util.WaitThreeAnimation(building, ani2, block, ani3, ground, ani4, false));
	}

	public void OnDiceButton(float guageValue)
	{
		// The dice phase is set and the skill-card HUD is refreshed before the throw is sent, so
		// cards react to the phase change right away.
		CurTurnPhase = TURN_PHASE.DICE_PHASE;
		_skillCardOwnerHud.ProcessSkillCardActive();

		if(UseDummyServer == true)
		{
			DummyServer.DiceProcess();
		}
		else
		{
			// A diceClassNum of 0 is a normal server throw using the gauge value. If a class
			// change is pending, the flag is cleared and the dice are rebuilt before sending. Any
			// other diceClassNum sets up and throws debug dice locally, and nothing is sent.
			if (GameGlobal.diceClassNum == 0 && !GameGlobal.IsClassChange)
			{
				NetworkProcess.Instance().Send_CG_THROW_DICE(guageValue);
			}
			else if (GameGlobal.diceClassNum == 0 && GameGlobal.IsClassChange)
			{
				GameGlobal.IsClassChange = false;
				_diceControl.SetupDice();
				NetworkProcess.Instance().Send_CG_THROW_DICE(guageValue);
			}
			else
			{
				_diceControl.SetupDiceDebug(GameGlobal.diceClassNum);
				StartCoroutine(_diceControl.ThrowDiceDebug());
			}
		}

		// Toll labels for the dice are always hidden. The full toll UI is also hidden when it is
		// the local player's turn.
		ShowBlockTollUIByDice(false);
		if(IsOwnerTurn()){
			ShowBlockTollUI(false);
		}
	}

	public void OnRemoveSkillCard(int skillIdx)
	{
		// With the dummy server, the card is removed directly from the local player's hand.
		// Otherwise only the server is asked, and the hand changes when its reply arrives.
		if(UseDummyServer == true)
		{
			Player curPlayer = _players[GameGlobal.Instance().OwnerInfo.accountSeq];
			curPlayer.RemoveSkillCard(skillIdx);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_REMOVE_SKILLCARD(skillIdx);
		}
	}

	public void OnUseSkillCard(int skillIndex, int skillID, int targetBlockID, long targetPlayerID)
	{
		if(UseDummyServer == true)
		{
			// With the dummy server, the roll button is also unlocked right away, because no
			// server reply will come to unlock it.
			DummyServer.UseSkillCard(skillID, targetBlockID, targetPlayerID);
			RollButtonLock(false);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_USE_SKILLCARD(skillIndex, skillID, targetBlockID, targetPlayerID);
		}

		// These UI steps run in both modes: the phase becomes SKILL_PHASE, both toll displays are
		// hidden and the toll toggle button is disabled.
		_skillCardOwnerHud.ProcessSkillCardActive();
		CurTurnPhase = TURN_PHASE.SKILL_PHASE;
		ShowBlockTollUIByDice(false);
		ShowBlockTollUI(false);

		UIBtnToggleTolls.isEnabled = false;
	}

	/// <summary>
	/// This method and the buyout, betting, prison-break and loan handlers below share one pattern:
	/// the dummy server resolves the choice locally, or the choice is sent as a request and its
	/// result comes back through Receiver.
	/// </summary>
	public void OnUseBuyout(bool need, int blockID)
	{
		if(UseDummyServer == true)
		{
			DummyServer.BuyoutResultProcess(need, blockID);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_BUYOUT(need, blockID);
		}
	}

	public void OnUseBetting(int bettingType, int blockID)
	{
		if(UseDummyServer == true)
		{
			DummyServer.BettingResultProcess(bettingType, blockID);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_BETTING(bettingType, blockID);
		}
	}

	public void OnPrisonBreak(bool byMoney)
	{
		if (UseDummyServer == true)
		{
			DummyServer.PrisonBreakResultProcess(byMoney);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_SELECT_PRISON_BREAK_WAY(byMoney);
		}
	}

	public void OnUseLoan(bool use)
	{
		if(UseDummyServer == true)
		{
			DummyServer.LoanResultProcess(use);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_LOAN(use);
		}
	}

	public void OnMiniBattleSelect(int select)
	{
		if(UseDummyServer == true)
		{
			// The dummy server builds a fake result. Slot 0 is the local player with the chosen
			// select and an amount of 0. Slot 1 is id 2 and slots 2 and 3 are id -1, each with
			// select 0 and an amount of 10000*10000 = 100,000,000, which fits in an int. The
			// constructor must already have created resultList with at least four entries.
			P_GC_MINI_BATTLE_RESULT p = new P_GC_MINI_BATTLE_RESULT();		
			p.type = (int)PACKET_GC.GC_MINI_BATTLE_RESULT;
			p.playerID = 1;
			p.resultList[0] = new MINI_BATTLE_RESULT_PLAYER_INFO();
			p.resultList[0]._playerId = 1;
			p.resultList[0]._select = select;
			p.resultList[0]._amount = 0;			
			for(int i=1; i<4; i++)
			{
				p.resultList[i] = new MINI_BATTLE_RESULT_PLAYER_INFO();
				if(i==1)
				{
					p.resultList[i]._playerId = 2;	
				}
				else
				{
					p.resultList[i]._playerId = -1;	
				}				
				p.resultList[i]._select = 0;
				p.resultList[i]._amount = 10000*10000;
			}
			
			// The fake packet goes through the normal Receiver path, where the default case queues
			// it like a real server packet.
			Receiver((int)PACKET_GC.GC_MINI_BATTLE_RESULT, p);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_MINI_BATTLE_SELECT(select);
		}
	}

	public void OnSelectDrawCardIdx(int select)
	{
		// This method and the exit and emoticon handlers below do nothing in dummy mode; only the
		// server path exists for them.
		if(UseDummyServer == false)
		{
			NetworkProcess.Instance().Send_CG_DRAW_SELECT_CARD(select);
		}
	}

	public void OnExit()
	{
		if(UseDummyServer == false)
		{
			NetworkProcess.Instance().Send_CG_EXIT_PLAY();
		}
	}

	public void OnEmoticon(int emotionType)
	{
		if(UseDummyServer == false)
		{
			NetworkProcess.Instance().Send_CG_EMOTICON(emotionType);
		}
	}

	public void OnAutoPlay(bool on, bool byApplicationPause = false)
	{
		if(on == true)
		{
			// A bankrupt local player cannot turn auto-play on. The method returns before anything
			// is sent.
			if (GetPlayers()[GameGlobal.Instance()._account_Seq].Bankruptcy == true)
				return;
			
			IsAutoPlay = true;
			StartCoroutine(ShowStopAutoPlayButton(IsAutoPlay));
		}
		else if (IsLoadEnd == true)
		{
			// 대기중이면 중지
			if (_autoPlayOffCalledTurn != -1)
				return;

			// Turning off does not take effect at once. The button switches to its waiting state
			// and the current remaining cycle is recorded in _autoPlayOffCalledTurn, whose -1
			// value means no switch-off is pending. IsAutoPlay itself is not cleared here.
			util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress", false).SetActive(false);
			util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress_wait", false).SetActive(true);
			
			_autoPlayOffCalledTurn = _gameStatusAlert.RemainedCycle;
		}

		// The request is sent with the current remaining cycle whenever the early returns above
		// are not taken, including a switch-off that runs before loading has finished.
		if (UseDummyServer == false)
		{
			NetworkProcess.Instance().Send_CG_AUTO_PLAY(_gameStatusAlert.RemainedCycle, on, byApplicationPause);
		}
	}

	/// <summary>
	/// Collects players standing within step blocks of the local character. Ids are appended to the
	/// caller's list, which is not cleared first, and its total count is returned, so entries
	/// already in the list are counted too. The starting block itself is never checked; with step 0
	/// nothing is added.
	/// </summary>
	public int GetTargetListFowardOrBack(int step, bool isFoward, ref List<long> skillTargetCandidateIdList)
	{
		ingame_character character = GetIngameCharacter(GameGlobal.Instance().OwnerInfo.accountSeq);
		Block block = GetBlock(character.CurrentBlock);
				
		// A start on a trip-world block is walked from the BT_BAD_CROSS block, and a start on a
		// gold-cow block from the BT_GOOD_CROSS block.
		if(block.BlockType() == Block.Type.BT_TRIP_WORLD)
		{
			block = GetBlockByType(Block.Type.BT_BAD_CROSS);
		}
		else if(block.BlockType() == Block.Type.BT_EXEC_GOLD_COW)
		{
			block = GetBlockByType(Block.Type.BT_GOOD_CROSS);
		}

		for (int i = 0; i < step; ++i)
		{
			if (isFoward)
			{
				// Going forward, the first step uses NextAtFirst with the local account id and
				// later steps use Next. Going backward, every step uses Prev.
				if (i != 0)
				{
					block = block.Next();
				}
				else
				{
					block = block.NextAtFirst(GameGlobal.Instance().OwnerInfo.accountSeq);
				}
			}
			else
			{
				block = block.Prev();
			}

			foreach (Player pl in GetPlayers().Values)
			{
				// A player counts when not bankrupt and when their block's PositionId equals the
				// visited block's. Matching on position rather than block id lets different blocks
				// that share a position match each other.
				if (pl.Bankruptcy == false && GetBlock(pl.CurrentBlockId()).PositionId() == GetBlock(block.Id()).PositionId())
				{
					skillTargetCandidateIdList.Add(pl.AccountId());
				}
			}
		}

		return skillTargetCandidateIdList.Count;
	}

	/// <summary>
	/// Shows or hides the region line on every block that passes the filters. BT_NONE selects only
	/// deal and resort blocks, and any other type must match exactly. An ownerType outside 1 to 5
	/// applies no owner filter, and an ignoreGrade of -1 applies no grade filter.
	/// </summary>
	public void VisibleBlockLine(Block.Type blockType, int ownerType, int ignoreGrade, bool flag)
	{
		foreach (Block bl in GetBlocks().Values)
		{
			if (blockType == Block.Type.BT_NONE)
			{
				if (bl.BlockType() != Block.Type.BT_DEAL && bl.BlockType() != Block.Type.BT_RESORT)
				{
					continue;
				}
			}
			else
			{
				if(blockType != bl.BlockType())
				{
					continue;
				}
			}

			// 1:우리땅, 2:상대땅, 3:땅을 가지고 있는 전체, 4:빈 땅, 5:빈 땅을 제외한 전체
			if (ownerType == 1)
			{
				if (bl.Owner != GameGlobal.Instance().OwnerInfo.accountSeq)
				{
					continue;
				}
			}
			else if (ownerType == 2)
			{
				if (bl.IsEnemyBlock(GameGlobal.Instance().OwnerInfo.accountSeq) == false)
				{
					continue;
				}
			}
			else if (ownerType == 3)
			{
				// Under ownerType 3, empty blocks and the local player's own blocks are both
				// skipped.
				if (bl.IsEmpty() == true || bl.Owner == GameGlobal.Instance().OwnerInfo.accountSeq)
				{
					continue;
				}
			}
			else if (ownerType == 4)
			{
				if (bl.IsEmpty() == false)
				{
					continue;
				}
			}
			else if (ownerType == 5)
			{
				if (bl.IsEmpty() == true)
				{
					continue;
				}
			}

			if (ignoreGrade != -1)
			{
				if (bl.Grade() == ignoreGrade)
				{
					continue;
				}
			}

			GameObject go = GetRegion(bl.Id());

			Vector3 tempPos = go.transform.localPosition;
			// The region is raised by 0.2 only when its line goes from off to on, and lowered only
			// when it goes from on to off. Repeating the same call leaves it in place. Example:
			// off to on raises y by 0.2, and a second on call changes nothing.
			if (false == _regionLineMap[bl.Id()].activeSelf)
			{
				if(flag)
				{
					tempPos.y += 0.2f;
				}
			}
			else
			{
				if(!flag)
				{
					tempPos.y -= 0.2f;
				}
			}
			go.transform.localPosition = tempPos;

			_regionLineMap[bl.Id()].SetActive(flag);
		}


		// Every character is then snapped to the char_mount of its current block's region, so
		// characters follow tiles that were raised or lowered.
		foreach (Player pl in GetPlayers().Values)
		{
			int blockID = pl.CurrentBlockId();
			Transform charMount = util.FindChildRecursive(_regionMap[blockID].transform, "char_mount", false);

			GameObject character = GetIngameCharacter(pl.AccountId()).gameObject;
			character.transform.position = charMount.position;
		}
	}

	public void ActiveBaseUI(bool bEnableTouch, bool bBlockPopupInfo = false)
	{
		if (bBlockPopupInfo == false)
		{
			// The black box keeps its original alpha unless block popup info is requested while
			// touch is disabled. In that case the alpha is 1/255, nearly invisible but still
			// shown, so it still blocks touches.
			_uiBlackBox.GetComponent<UISprite>().color = new Color(0, 0, 0, _blackBoxOriginalAlpha);
		}
		else
		{
			if (bEnableTouch == true)
			{
				_uiBlackBox.GetComponent<UISprite>().color = new Color(0, 0, 0, _blackBoxOriginalAlpha);
			}
			else
			{
				_uiBlackBox.GetComponent<UISprite>().color = new Color(0, 0, 0, 1.0f / 255.0f);
			}
		}

		// The black box is shown exactly when touch is disabled, and popup block info is allowed
		// exactly when touch is enabled.
		ShowBlackBox(!bEnableTouch);
		IsEnableShowPopupBlockInfo = bEnableTouch;
	}

	IEnumerator ShowExitButton() 
	{		
		bool isGameEnd = false;
		List<long> alivePlayerIdList = new List<long>();
		foreach (Player curPl in GetPlayers().Values)
		{			
			if (curPl.Bankruptcy == false)
			{
				alivePlayerIdList.Add(curPl.AccountId());
			}
		}
		
		// The game counts as over when one player is left, or when two are left and they are on
		// the same team. Example: three survivors, or two on opposing teams, let the button
		// appear.
		if (alivePlayerIdList.Count == 1)
		{
			isGameEnd = true;
		}
		else if (alivePlayerIdList.Count == 2 && IsSameTeam(alivePlayerIdList[0], alivePlayerIdList[1]))
		{
			isGameEnd = true;
		}

		if (isGameEnd == false)
		{
			// The skill-card HUD is hidden and awaited first, so the exit button animates in only
			// after the cards are gone.
			yield return StartCoroutine(_skillCardOwnerHud.Show(false));
			GameObject btnExit = util.Find(_uiRoot, "AnchorBottom/btn_exit", false);
			btnExit.SetActive(true);
			btnExit.GetComponent<Animation>().Play("ingame_bottom_btn_in");
		}
	}

	public IEnumerator ShowWaitingOtherPlayerPopup()
	{
		// After a one-second wait, the popup appears only if the game still has not started and
		// the popup object exists.
		yield return new WaitForSeconds(1);
		if (_isGameStart == false)
		{
			if (_goWaitingOtherPlayerPopup != null)
			{
				_goWaitingOtherPlayerPopup.SetActive(true);
			}
		}
	}

	public void ShowExitPopup()
	{
		GameObject go = InGamePopupManager.Show(INGAME_POPUP_TYPE.EXIT);
		// A free play type shows a fixed question. Other types show a team or solo text filled
		// with lose_exp from the reward table for this play type.
		if(DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) == true)
		{
			UILabel ingameLabel = util.Find(go, "text_question", false).GetComponent<UILabel>();
			ingameLabel.text = StringManager.Instance().GetString("s1523");
		}
		else 
		{
			Player player = _players[GameGlobal.Instance().OwnerInfo.accountSeq];
			
			BATTLE_REWARD_INFO rewardInfo = DataManager.instance.GetBattleReward(GameGlobal.Instance().RoomInfo.playType);
			
			if(DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) == true)
			{
				UILabel ingameLabel = util.Find(go, "text_question", false).GetComponent<UILabel>();
				ingameLabel.text = string.Format(StringManager.Instance().GetString("s2368"), rewardInfo.lose_exp);
			}
			else
			{
				UILabel ingameLabel = util.Find(go, "text_question", false).GetComponent<UILabel>();
				ingameLabel.text = string.Format(StringManager.Instance().GetString("s2367"), rewardInfo.lose_exp);
			}
		}
	}

	IEnumerator ShowStopAutoPlayButton(bool bShow)
	{
		// Nothing happens before loading ends, or when the button is already in the requested
		// state, so repeated calls do not replay animations.
		if (IsLoadEnd == false)
			yield break;

		if (_uiBtnStopAutoPlay.activeSelf == bShow)
			yield break;
	
		if (bShow == true)
		{
			// When showing, the slingshot is cleared and the dice button disabled before the skill
			// HUD hides. The button then plays its in clip and switches to its looping auto-play
			// clip.
			_diceControl._rollBtn.GetComponent<UISlingShotButton>().Clear();
			_diceControl.ButtonEnable(false);

			if(_skillCardOwnerHud != null)
			{
				yield return StartCoroutine(_skillCardOwnerHud.Show(false));
			}
			
			if (_uiBtnStopAutoPlay != null)
			{
				_uiBtnStopAutoPlay.SetActive(true);
				util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress", false).SetActive(true);
				util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress_wait", false).SetActive(false);
				yield return StartCoroutine(util.WaitAnimation(_uiBtnStopAutoPlay.GetComponent<Animation>(), "ingame_bottom_btn_in"));

				_uiBtnStopAutoPlay.GetComponent<Animation>().Play("ingame_bottom_btn_autoplaying");
			}
		}
		else
		{
			// The out clip is awaited before the button is hidden. The skill HUD returns only for
			// a player who is not bankrupt.
			yield return StartCoroutine(util.WaitAnimation(_uiBtnStopAutoPlay.GetComponent<Animation>(), "ingame_bottom_btn_out"));
			_uiBtnStopAutoPlay.SetActive(false);

			Player myPlayer = _players[GameGlobal.Instance().OwnerInfo.accountSeq];
			if(myPlayer.Bankruptcy == false)
			{
				yield return StartCoroutine(_skillCardOwnerHud.Show(true));

				// Dice input is restored only outside the dice phase, on the local player's turn,
				// and before the game ends.
				if(_curTurnPhase != TURN_PHASE.DICE_PHASE)
				{
					if(IsOwnerTurn()== true && _isGameEnd == false)
					{
						_diceControl.ButtonEnable(true);
						Player myPl = GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
						Block block = GetBlock(myPl.CurrentBlockId());

						// The dice count is 1 on good or bad blocks or under the single-dice, slow
						// or confusion buffs, and 2 in all other cases.
						if(IsGoodBlock(block.BlockType()) == true || IsBadBlock(block.BlockType())== true || myPl.GetBuffInfo().buffType == BUFF_TYPE.BFT_USE_SINGLE_DICE 
						    || myPl.GetBuffInfo().buffType == BUFF_TYPE.BFT_SLOW || myPl.GetBuffInfo().buffType == BUFF_TYPE.BFT_CONFUSION)	// 운명 주사위
						{
							_diceControl.ChangeDiceCount(1);
						}
						else
						{
							_diceControl.ChangeDiceCount(2);
						}	
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Picks up a gift box placed on the arrival block, if there is one. The pickup effect is moved
	/// to the box's position with z at -20 and turned off and on again so it restarts. The box is
	/// then detached and destroyed. Only the local player also gets the toast.
	/// </summary>
	IEnumerator CheckDropItemAtArriveBlock(long playerID, int blockID)
	{
		Transform dropItem = util.FindChildRecursive(GetRegion(blockID).transform, "gift_box_", false);
		if (dropItem != null)
		{
			SoundManager.instance.Play(new SoundInfo { soundName = "Sound/FX_Ingame_GiftGet", isBGM = false });

			_goDropItemGet.transform.position = new Vector3(dropItem.position.x, dropItem.position.y, -20f);
			_goDropItemGet.SetActive(false);
			_goDropItemGet.SetActive(true);

			dropItem.parent = null;
			Destroy(dropItem.gameObject);

			if(GameGlobal.Instance().IsOwner(playerID))
			{
				_goGetDropItemToastPopup.SetActive(true);
				// The toast clip is rewound to time 0 at normal speed so it plays forward from the
				// start on every pickup.
				_goGetDropItemToastPopup.GetComponent<Animation>()["ingame_toast_alert"].time = 0;
				_goGetDropItemToastPopup.GetComponent<Animation>()["ingame_toast_alert"].speed = 1;
				_goGetDropItemToastPopup.GetComponent<Animation>().Play("ingame_toast_alert");

				// The grade is the last character of the box name, so only single-digit grades
				// parse. Example: a box named gift_box_2 gives grade 2, which enables icon_02
				// only. The toast title is looked up with EVENT_INGAME_GIFT_2.
				int grade = Convert.ToInt32(dropItem.name.Substring(dropItem.name.Length - 1));
				int cnt = 1;
				while (cnt < 4)
				{
					util.Find(_goGetDropItemToastPopup, string.Format("icon_0{0}", cnt), false).SetActive(cnt == grade);
					cnt++;
				}
				util.Find(_goGetDropItemToastPopup, "text_title", false).GetComponent<UILabel>().text = StringManager.Instance().GetString(string.Format("EVENT_INGAME_GIFT_{0}", grade));

				yield return new WaitForSeconds(2.0f);

				if (_goGetDropItemToastPopup.activeSelf == true)
				{
					// After two seconds, if the toast is still active, the clip is set to its end
					// with speed -1 to run backwards, and the toast is then deactivated.
					_goGetDropItemToastPopup.GetComponent<Animation>()["ingame_toast_alert"].time = _goGetDropItemToastPopup.GetComponent<Animation>()["ingame_toast_alert"].length;
					_goGetDropItemToastPopup.GetComponent<Animation>()["ingame_toast_alert"].speed = -1;
					_goGetDropItemToastPopup.GetComponent<Animation>().Play("ingame_toast_alert");
					_goGetDropItemToastPopup.SetActive(false);
				}
			}
		}
	}
	
	IEnumerator StartDropItemTrailEffect(Vector3 start, GameObject targetRegion, int effectCount, int dropItemGrade)
	{
		// Trail effects are pooled. The slot for effectCount is reused when it already exists;
		// otherwise a new effect is created under the particle root and appended to the pool.
		GameObject effect = null;
		if (effectCount < _dropItemTrailEffectList.Count)
		{
			effect = _dropItemTrailEffectList[effectCount];
		}
		else
		{
			effect = NGUITools.AddChild(_particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/eff_prirate_gift_trail"));
			_dropItemTrailEffectList.Add(effect);
		}

		// The effect is placed at the target region with z at -20, not at the start position
		// passed in.
		effect.transform.position = new Vector3(targetRegion.transform.position.x, targetRegion.transform.position.y, -20f);
		effect.SetActive(true);

		yield return new WaitForSeconds(0.8f);
		
		// Particles are cleared before the effect is disabled, so leftover particles do not show
		// the next time it is reused.
		ParticleSystem[] ps = effect.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem p in ps)
		{
			p.Clear();
		}

		effect.SetActive(false);

		// Any existing gift box on the region is removed first, so each region holds at most one
		// box.
		Transform dropItem = util.FindChildRecursive(targetRegion.transform, "gift_box_", false);
		if (dropItem != null)
		{
			dropItem.parent = null;
			Destroy(dropItem.gameObject);
		}

		GameObject goItem = util.AddChild(targetRegion, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/ingame/eff_pirate_gift_box_{0}", dropItemGrade)));
		// The name gift_box_ plus the grade is the form that CheckDropItemAtArriveBlock searches
		// for, and it reads the grade back from the name's last character.
		goItem.name = string.Format("gift_box_{0}", dropItemGrade);
	}
}
