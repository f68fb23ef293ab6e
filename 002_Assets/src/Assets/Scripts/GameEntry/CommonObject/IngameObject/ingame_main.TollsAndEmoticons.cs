/*
 * Drives the board's on-screen feedback: particle trails between blocks for the gold cow,
 * cross-road and resort upgrades, darkening blocks and labelling reachable ones with toll alerts
 * and numbered markers from the dice count and active buff, the emoticon popup and its send
 * cooldown, the block info popup, team chat visibility, money-move packet playback with skill
 * effects, delayed emoticons for NPC players and the tutorial replay reset. Block darkness is
 * tracked by each Block's IsDark flag, which must stay in step with the sprite colours that
 * ChangeObjectDark halves or doubles. The reachable-block markers are a fixed set of 24 slots,
 * with _movableBlockNumberLink recording which block id each slot marks (-1 for free). Fake
 * emoticons work in two calls: AddFakeEmoticon queues at most one entry per NPC, and
 * ProcessFakeEmoticon schedules all queued entries and then empties the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataStructs;
using SocketLib;
using static Packet;
using Prime31;

public partial class ingame_main : MonoBehaviour
{
	///////////////////////////////////////////////////////////////
	#region Road Trail Effects
	
	public IEnumerator StartGoodCrossTrailEffect(Vector3 start, Vector3 dest, int effectCount)
	{
		// Start and destination both use z = -20, so the one-second move only changes x and y.
		_goCrossRoadTrailEffect.transform.position = new Vector3(start.x, start.y, -20);
		_goCrossRoadTrailEffect.SetActive(true);
		// Particles are cleared only after the move finishes, so a later reuse of this single
		// shared object does not show particles left over from this run.
		yield return StartCoroutine(util.MovePosition(_goCrossRoadTrailEffect, new Vector3(dest.x, dest.y, -20.0f), 1.0f));
		ParticleSystem[] ps = _goCrossRoadTrailEffect.GetComponentsInChildren<ParticleSystem>(true);
		foreach(ParticleSystem p in ps) { p.Clear(); }
		_goCrossRoadTrailEffect.SetActive(false);
	}

	IEnumerator StartGoldCowTrailEffect(Vector3 start, Vector3 dest, int effectCount)
	{
		GameObject effect = null;
		// The trail objects are pooled by index. ShowGoldCowEffect passes 0, 1, 2, … in order, so
		// a missing slot is always the next one, and a new instance is appended to fill it.
		if (effectCount < _goldCowTrailEffectList.Count)
		{
			effect = _goldCowTrailEffectList[effectCount];
		}
		else
		{
			effect = NGUITools.AddChild(_particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/eff_gold_cow_trail"));
			_goldCowTrailEffectList.Add(effect);
		}

		effect.transform.position = new Vector3(start.x, start.y, -20);
		effect.SetActive(true);
		yield return StartCoroutine(util.MovePosition(effect, new Vector3(dest.x, dest.y, -20.0f), 1.0f));
		ParticleSystem[] ps = effect.GetComponentsInChildren<ParticleSystem>(true);
		foreach(ParticleSystem p in ps) { p.Clear(); }
		effect.SetActive(false);

		// 골드 카우 효과 표시
		if (_curGoldCowStep == 0)
			yield break;

		// Stand effects have one pool per gold cow step, at index step - 1. For example, step 2
		// uses list 1 and, when that pool is short, loads the prefab ending in "_2".
		if (effectCount < _goldCowStandEffectList[_curGoldCowStep - 1].Count)
		{
			effect = _goldCowStandEffectList[_curGoldCowStep - 1][effectCount];
		}
		else
		{
			effect = NGUITools.AddChild(_particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/eff_gold_cow_upgrade3_" + _curGoldCowStep));
			_goldCowStandEffectList[_curGoldCowStep - 1].Add(effect);
		}

		effect.transform.position = dest;
		effect.SetActive(true);
		// The stand effect stays active until its particles have finished, then it is hidden so
		// the pool can reuse it.
		yield return StartCoroutine(util.WaitParticleEffectAlive(effect));
		effect.SetActive(false);
	}

	IEnumerator ShowGoldCowEffect()
	{
		GameObject goldCowBlock = GetRegion((int)Block.Type.BT_GOLD_COW);
		int tCnt = 0;
		bool delay = false;
		// One trail coroutine is started for each non-empty block owned by the gold cow player's
		// team, and each gets its own pool slot through tCnt.
		foreach (KeyValuePair<int, Block> pair in _blocks)
		{
			Block block = pair.Value;
			if (!block.IsEmpty() && IsSameTeam(block.Owner, _goldCowPlyerID))
			{
				GameObject curBlock = GetRegion(block.Id());
				StartCoroutine(StartGoldCowTrailEffect(goldCowBlock.transform.position, curBlock.transform.position, tCnt));
				++tCnt;
				delay = true;
			}
		}

		// The one-second wait matches the trail move time. It happens only when at least one trail
		// was started.
		if (delay)
			yield return new WaitForSeconds(1.0f);
	}

	public IEnumerator StartResortUpgradeTrailEffect(long accountID, bool ignoreTrail = false)
	{
		// Trails start from the block the player is standing on. _goResortUpgradeTrailEffectList
		// must hold one entry for each resort the team owns, because each resort takes the next
		// index.
		GameObject curBlockGo = GetRegion(GetPlayers()[accountID].CurrentBlockId());
		int tCnt = 0;
		bool delay = false;
		foreach(KeyValuePair<int, Block> pair in _blocks)
		{
			Block block = pair.Value;
			GameObject goDest = GetRegion(pair.Key);
			if (!block.IsEmpty() && IsSameTeam(block.Owner, accountID) && block.BlockType() == Block.Type.BT_RESORT)
			{
				// The resort the player is standing on gets no visible trail, since start and end
				// would be the same block. ignoreTrail hides every trail, and the level-up effect
				// is passed only for grade 2 and above.
				bool showTrail = !(block.Id() == GetPlayers()[accountID].CurrentBlockId());
				if (ignoreTrail)
					showTrail = false;
				StartCoroutine(ShowResortUpgradeTrailEffect(accountID, block.Grade(), curBlockGo, goDest, tCnt++, showTrail, block.Grade() > 1));
				delay = true;
			}
		}

		if (delay)
			yield return new WaitForSeconds(1.0f);
	}

	IEnumerator ShowResortUpgradeTrailEffect(long accountID, int grade, GameObject goStart, GameObject goDest, int tCnt, bool showTrail = true, bool gradeUp = true)
	{
		// A hidden trail is still moved for the full second from the origin. This keeps the
		// level-up effect and the character animation on the same timing as resorts that do show a
		// trail.
		if (!showTrail)
			_goResortUpgradeTrailEffectList[tCnt].transform.position = new Vector3(0, 0, -20);
		else
			_goResortUpgradeTrailEffectList[tCnt].transform.position = new Vector3(goStart.transform.position.x, goStart.transform.position.y, -20);

		_goResortUpgradeTrailEffectList[tCnt].SetActive(showTrail);
		yield return StartCoroutine(util.MovePosition(_goResortUpgradeTrailEffectList[tCnt], new Vector3(goDest.transform.position.x, goDest.transform.position.y, -20.0f), 1.0f));
		ParticleSystem[] ps = _goResortUpgradeTrailEffectList[tCnt].GetComponentsInChildren<ParticleSystem>(true);
		foreach(ParticleSystem p in ps) { p.Clear(); }
		_goResortUpgradeTrailEffectList[tCnt].SetActive(false);

		if (gradeUp)
			util.EffectAddAndDestroy(util.Find(goDest, "block_ani/building_mount", false), "Effect/Prefab/Ingame_ab/fx_ingame_block_vacationSpot_levelUp");

		yield return new WaitForSeconds(0.6f);

		// 캐릭터 애니메이션 표시
		Transform char_mount = util.FindChildRecursive(goDest.transform, "char_mount", false);
		// The character is attached to the block's char_mount only while the building plays the
		// animation for this grade, for example "ingame_object_building_vacation_level3" for grade
		// 3. It is then detached again.
		AttachCharacterTo(accountID, char_mount);
		yield return StartCoroutine(util.WaitAnimation(util.Find(goDest, "block_ani/building_mount/INGAME_OBJECT_BUILDING_VACATION(Clone)", false).GetComponent<Animation>(), "ingame_object_building_vacation_level" + grade));		
		DetachCharacterFrom(accountID, char_mount);
	}

	#endregion
	///////////////////////////////////////////////////////////////
	#region Block Toll
	public void ChangeObjectDark(GameObject go, bool isDark)
	{
		// 캐릭터 마운트는 분리한 후, 하부에 attach된 캐릭터까지 같이 어둡게 함
		Transform charMount = util.FindChildRecursive(go.transform, "char_mount", false);
		// Unparenting char_mount takes it and any character under it out of the
		// GetComponentsInChildren search below, so their sprites keep their colour. It is then
		// re-parented under "block_ani", whatever its parent was before.
		if (charMount != null)
			charMount.parent = null;
		SpriteRenderer[] sprites = go.GetComponentsInChildren<SpriteRenderer>(true);
		foreach(SpriteRenderer sprite in sprites)
		{
			Color col = sprite.color;
			if (isDark == true)
			{
				// Halving and doubling undo each other, for example 0.8 → 0.4 → 0.8. Darkening
				// twice would compound to 0.2, which is why callers check IsDark before calling.
				col.r = col.r * 0.5f;
				col.g = col.g * 0.5f;
				col.b = col.b * 0.5f;
			}
			else // undark
			{
				col.r = col.r * 2.0f;
				col.g = col.g * 2.0f;
				col.b = col.b * 2.0f;
			}
			sprite.color = col;
		}
		if (charMount != null)
			charMount.parent = util.FindChildRecursive(go.transform, "block_ani", false);
	}

	public void ChangeAllBlockDark(bool isDark)
	{
		// 모든 블럭을 어둡거나 밝게 만든다
		foreach(KeyValuePair<int, GameObject> pair in _regionMap)
		{
			// Only blocks whose IsDark flag differs are changed, and the flag is updated with
			// them, so repeated calls never halve or double a colour twice.
			if (_blocks[pair.Key].IsDark != isDark)
			{
				GameObject go = pair.Value;
				ChangeObjectDark(go, isDark);
				_blocks[pair.Key].IsDark = isDark;
			}
		}
	}

	public void ToggleShowBlockTollUI()
	{
		ShowBlockTollUI(!IsShowBlockTollUI);
	}

	public void ShowBlockTollUI(bool bShow)
	{
		// Returns early when there is no state change or when the tutorial is currently showing
		// tolls itself.
		if (IsShowBlockTollUI == bShow)
			return;
		if (GameGlobal.Instance().isIngameTutorial && DummyServer._directionTutorial != null && DummyServer._directionTutorial._isShowBlockToll == true)
			return;

		IsShowBlockTollUI = bShow;

		foreach(KeyValuePair<int, Block> pair in _blocks)
		{
			Block block = pair.Value;
			long tollType = GetBlockTollByCurGrade(block);
			// && binds tighter than ||, so this reads as (ghost and hiding) or non-empty. Empty
			// ghost blocks are visited only to clear their alerts.
			if (block.IsGhost && !bShow || !block.IsEmpty())
			{
				if (0 < tollType)
				{
					GameObject go = GetRegion(block.Id());
					alert_control alertControl = go.GetComponent<alert_control>();
					if (bShow)
					{
						GameObject alert = null;
						// Alerts use slot 1. Blocks owned by the local player's team show the
						// safety alert, and all others show the danger alert with the toll amount.
						if (IsSameTeam(GameGlobal.Instance().OwnerInfo.accountSeq, block.Owner))
							alert = alertControl.OnShowAlert("INGAME_ALERT_MOVABLE_TOLLS_SAFETY", 1); // 통행료 받는 블럭이 내땅일 경우
						else
							alert = alertControl.OnShowAlert("INGAME_ALERT_MOVABLE_TOLLS_DANGER", 1); // 통행료 주는 블럭이 남의땅일 경우

						if (alert != null)
							alert.transform.Find("text_money").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(tollType, true);
					}
					else
					{
						// Only toll alerts are turned off, so any other alert shown in slot 1 is
						// left as it is.
						if (alertControl.CurAlerts[1] != null)
						{
							if (alertControl.CurAlerts[1].name.Equals("INGAME_ALERT_MOVABLE_TOLLS_DANGER") ||
								alertControl.CurAlerts[1].name.Equals("INGAME_ALERT_MOVABLE_TOLLS_SAFETY"))
								alertControl.OffCurrentAlert(1, IsShowBlockTollUIByDice);
						}
					}
				}
			}
		}

		// Owned-block counts are shown or hidden on every character except those waiting on a
		// skill selection.
		foreach(KeyValuePair<long, GameObject> pair in _characters)
		{
			GameObject go = pair.Value;
			GamePlayer gamePlayer = go.GetComponent<GamePlayer>();
			if (gamePlayer.WaitingSkillSelect == false)
				StartCoroutine(gamePlayer.ShowOwnedBlockCount(bShow));
		}

		// Hiding cleared the slot-1 toll alerts. If the dice-range display was active, it is
		// rebuilt so its danger alerts and markers return.
		if (IsShowBlockTollUIByDice && !bShow)
			ShowBlockTollUIByDice(true);
	}

	IEnumerator ShowBlockNumber(GameObject go, bool bShow)
	{
		// Nothing happens when the object is already in the requested state. Hiding waits for the
		// out animation before deactivating.
		if (go.activeSelf != bShow)
		{
			Animation anim = go.transform.Find("main").gameObject.GetComponent<Animation>();
			if (bShow)
				go.SetActive(true);
			else
			{
				yield return StartCoroutine(util.WaitAnimation(anim, "ingame_alert_out"));
				go.SetActive(false);
			}
		}
	}

	public void ShowBlockTollUIByDice(ingame_main.Player pl, int step, int minStep, bool isFoward = true, int blockNumOffset = 0)
	{
		// Index i stands for a distance of i + 1 blocks, and only i > minStep is marked. With two
		// dice (minStep 0, step 12) this marks distances 2–12, with one die (-1, 6) it marks 1–6,
		// and with three dice (1, 18) it marks 3–18.
		BUFF_INFO buff = pl.GetBuffInfo();

		Block block = GetBlock(pl.CurrentBlockId());

		bool force = false;
		// This first pass always walks forward. It only decides whether an enemy-owned block lies
		// in range. If one does, force limits the markers to enemy blocks. If not, the buff adds
		// no filter and every distance is shown.
		if (buff.buffType == BUFF_TYPE.BFT_ARRIVE_ENEMY_CITY)
		{
			for(int i = 0 ; i < step ; ++i)
			{
				// The first step uses NextAtFirst with the local player's account, and later steps
				// follow Next.
				if (i != 0)
					block = block.Next();
				else
					block = block.NextAtFirst(GameGlobal.Instance().OwnerInfo.accountSeq);

				// 1.반드시 적 땅 도시에 도착 2.최소 step보다 이후 위치부터만 보여줌
				if (minStep < i && !block.IsEmpty() && !IsSameTeam(block.Owner, pl.AccountId()))
				{
					force = true;
					break;
				}
			}
		}

		block = GetBlock(pl.CurrentBlockId());
		for(int i = 0 ; i < step ; ++i)
		{
			if (isFoward)
			{
				if (i != 0)
					block = block.Next();
				else
					block = block.NextAtFirst(GameGlobal.Instance().OwnerInfo.accountSeq);
			}
			else
				block = block.Prev();

			if (block == null)
				break;

			// 최소 step보다 이후 위치부터만 보여줌
			if (minStep < i)
			{		
				// 버프에 따라 제한이 있을 경우 걸러냄
				if (buff.buffType == BUFF_TYPE.BFT_DICECONTROL)
				{
					// Dice control keeps only the buff's exact distance. For example, a value of 7
					// shows only i = 6.
					if ((int)buff.value != i + 1)
						continue;
				}
				else if (buff.buffType == BUFF_TYPE.BFT_AVOID_ENEMY_CITY)
				{
					if (!block.IsEmpty() && !IsSameTeam(block.Owner, pl.AccountId()))
						continue;
				}
				else if (buff.buffType == BUFF_TYPE.BFT_ARRIVE_ENEMY_CITY && force == true)
				{
					if (IsSameTeam(block.Owner, pl.AccountId()) || block.IsEmpty())
						continue;
				}
				else if (i % 2 == 0)
				{
					if (buff.buffType == BUFF_TYPE.BFT_FIX_DOUBLE_DICE || 
						buff.buffType == BUFF_TYPE.BFT_FIX_EVEN_DICE)
						continue;
				}
				else
				{
					if (buff.buffType == BUFF_TYPE.BFT_FIX_ODD_DICE)
						continue;
				}

				// 이동 가능 블럭들만 걸러냄
				GameObject go = GetRegion(block.Id());

				// 밝게
				if (block.IsDark)
				{
					ChangeObjectDark(go, false);
					block.IsDark = false;
				}
				
				// 넘버 표시
				bool showAlert = false;

				// 통행료 블럭일 경우 통행료 표시
				alert_control alertControl = go.GetComponent<alert_control>();
				long tollType = GetBlockTollByCurGrade(block);
				// The danger alert and arrow appear only on enemy-owned blocks with a positive
				// toll. All other reachable blocks get the safety arrow.
				if (!block.IsEmpty() && 0 < tollType && !IsSameTeam(GameGlobal.Instance().OwnerInfo.accountSeq, block.Owner))
				{
					showAlert = true;
					GameObject alert = alertControl.OnShowAlert("INGAME_ALERT_MOVABLE_TOLLS_DANGER", 1); // 통행료 주는 블럭이 남의땅일 경우
					if (alert != null)
						alert.transform.Find("text_money").gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(tollType, true);
				}
				
				// 동일 block 존재하는지 확인
				int index = -1;
				// Searches the slot-to-block table for a marker already placed on this block, for
				// example by the forward pass before a reverse pass under confusion.
				foreach(KeyValuePair<int, int> pair in _movableBlockNumberLink)
				{
					if (pair.Value == block.Id())
						index = pair.Key;
				}

				// 발견 된 경우 해당 index 삭제
				if (index > 0)
				{
					_movableBlockNumber[index].SetActive(false);
					_movableBlockNumberLink[index] = -1;
				}

				// 새로운 위치에 보여줌
				GameObject numObj = _movableBlockNumber[i + blockNumOffset];
				numObj.SetActive(true);
				UILabel num = util.Find(numObj, "text_num", false).GetComponent<UILabel>();
				num.text = (i + 1).ToString();
				_movableBlockNumberLink[i + blockNumOffset] = block.Id();

				// 블럭의 위치로 이동
				util.TransToUIWorldPoint(numObj, go);

				// After the marker is placed at the block's UI point, it is raised by 0.1 in y.
				Vector3 pos = numObj.transform.position;
				pos.y += 0.1f;
				numObj.transform.position = pos;

				// 위험/안전 화살표 설정
				util.Find(numObj, "img_danger_arrow", false).SetActive(showAlert);
				util.Find(numObj, "img_safety_arrow", false).SetActive(!showAlert);
			}
		}
	}

	public void ShowBlockTollUIByDice(bool bShow, bool force = false)
	{
		// Unless forced, this runs only on the local player's turn and while the display is
		// enabled. In simple GUI mode, show requests are ignored but hiding still runs.
		if (!force)
		{
			if (!IsOwnerTurn() || !IsEnableBlockTollUIByDice)
				return;
		}

		if (simpleGUI)
		{
			if (bShow)
				return;
		}

		IsShowBlockTollUIByDice = bShow;

		if (bShow)
		{
			Player pl = GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
			// A player who still has prison turns gets no range display, although the show flag is
			// still set.
			if (pl.PrisonRemainedCount() == 0)
			{
				ChangeAllBlockDark(true);
				int min = 0;
				int step = 12;
				if (_diceControl.CurrentDiceCount == 1)
				{
					min = -1;
					step = 6;
				}
				else if (_diceControl.CurrentDiceCount == 3)
				{
					min = 1;
					step = 18;
				}

				BUFF_INFO buff = pl.GetBuffInfo();
				// High jump adds to the dice range (for example 12 + 3 = 15), while slow and
				// confusion replace it with the buff value.
				if (buff.buffType == BUFF_TYPE.BFT_HIGH_JUMP)
					step = step + (int)buff.value;
				else if (buff.buffType == BUFF_TYPE.BFT_SLOW || buff.buffType == BUFF_TYPE.BFT_CONFUSION)
					step = (int)buff.value;

				// 전진으로 움직일경우 체크
				ShowBlockTollUIByDice(pl, step, min, buff.buffType != BUFF_TYPE.BFT_U_TURN);

				// 역주행 예상경로 체크
				if (buff.buffType == BUFF_TYPE.BFT_CONFUSION)
					ShowBlockTollUIByDice(pl, step, min, false, 12);
			}
		}
		else
		{
			ChangeAllBlockDark(false);

			// All 24 marker slots are hidden and unlinked.
			for(int i = 0 ; i < 24 ; ++i)
			{
				_movableBlockNumber[i].SetActive(false);
				_movableBlockNumberLink[i] = -1;
			}
			
			// Only danger alerts are removed here, because the dice display places only danger
			// alerts.
			foreach(KeyValuePair<int, GameObject> pair in _regionMap)
			{
				GameObject go = pair.Value;
				alert_control alertControl = go.GetComponent<alert_control>();
				if (alertControl.CurAlerts[1] != null)
				{
					if (alertControl.CurAlerts[1].name.Equals("INGAME_ALERT_MOVABLE_TOLLS_DANGER"))
						alertControl.OffCurrentAlert(1, false);
				}
			}
		}
	}
	#endregion

	///////////////////////////////////////////////////////////////
	#region Emoticon
	public IEnumerator ShowEmoticonSelect(bool bShow)
	{
		// 열린 상태로 켜질때 또 요청이 들어오는 경우 무시
		if (_bShowEmoticonSelect == bShow)
			yield break;

		// The flag is set before the out animation, so a toggle arriving during the animation sees
		// the new state.
		_bShowEmoticonSelect = bShow;
		GameObject goEmoPopup = util.Find(_uiBtnEmoticon, "emo_popup", false);
		if (_bShowEmoticonSelect)
		{
			goEmoPopup.SetActive(true);
			goEmoPopup.GetComponent<Animation>().Play("ingame_ui_emo_popup_in");
		}
		else
		{
			yield return StartCoroutine(util.WaitAnimation(goEmoPopup.GetComponent<Animation>(), "ingame_ui_emo_popup_out"));
			// This uses the current flag rather than false. If the popup was reopened during the
			// out animation, it stays active.
			goEmoPopup.SetActive(_bShowEmoticonSelect);
		}
	}

	void ToggleShowEmoticonSelect()
	{
		// Sending has a three-second cooldown. For example, with a send at 10.0 and a press at
		// 11.2, the guide balloon gets (int)(10.0 - 11.2 + 3 + 1) = 2.
		float emoticonSendDelay = 3.0f;
		float time = Time.realtimeSinceStartup;
		if (time < _lastSendEmotioconTime + emoticonSendDelay)
		{
			StartCoroutine(ShowEmotionBalloon(GameGlobal.Instance().OwnerInfo.accountSeq, EMOTION_TYPE.ET_MAX, "e_emotionguide", (int)(_lastSendEmotioconTime - time + emoticonSendDelay + 1.0f), false)); // +1.0f reason is covertType(float,int)
			return;
		}
		StartCoroutine(ShowEmoticonSelect(!_bShowEmoticonSelect));
	}

	void SendEmoticon(GameObject obj)
	{
		// The emoticon number is parsed from the button name after its first eight characters. A
		// name with fewer characters, or a non-numeric tail, throws.
		string numString = obj.name.Substring(8);
		OnEmoticon(System.Convert.ToInt32(numString));
		StartCoroutine(ShowEmoticonSelect(false));
		// The cooldown clock starts only after a successful send.
		_lastSendEmotioconTime = Time.realtimeSinceStartup;
	}
	#endregion
	///////////////////////////////////////////////////////////////
	#region Auto Play
	void StopAutoPlay()
	{
		// Turns auto play off through OnAutoPlay with both flags false.
		OnAutoPlay(false, false);
	}
	#endregion
	///////////////////////////////////////////////////////////////
	#region Block Info Popup
	public void HideBlockInfoPopup()
	{
		StartCoroutine(ShowBlockInfoPopup(false));
	}

	public IEnumerator ShowBlockInfoPopup(bool bShow, int blockID = 0)
	{
		popup_block_info popupScript = _blockInfoPopup.GetComponent<popup_block_info>();
		if (bShow)
		{
			// If a popup is already open, it plays its out animation, is hidden, and the base UI
			// is restored before the new block is shown.
			if (IsShowBlockInfoPopup)
			{
				yield return StartCoroutine(util.WaitAnimation(popupScript.gameObject.GetComponent<Animation>(), "common_popup_out"));
				popupScript.gameObject.SetActive(false);
				ActiveBaseUI(true, true);
			}

			if (IsEnableShowPopupBlockInfo)
			{
				// The new popup opens only while IsEnableShowPopupBlockInfo allows it. Otherwise
				// this ends with the popup closed.
				popupScript.Show(true, GetBlock(blockID));
			}
		}
		else
		{
			popupScript.Show(false, null);
		}
	}
	#endregion
	///////////////////////////////////////////////////////////////


	public void ShowIngameChat()
	{
		// Chat starts hidden and is shown only in team play types, when at least one teammate
		// other than the local player is a friend or belongs to the same guild. Both guild numbers
		// must be positive. The search stops at the first match.
		_goIngameChat.SetActive(false);

		if (DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
		{
			foreach(var player in GetPlayers().Values)
			{
				if (player.UserInfo.accountSeq == GameGlobal.Instance().OwnerInfo.accountSeq)
					continue;

				if (IsSameTeam(player.UserInfo.accountSeq, GameGlobal.Instance().OwnerInfo.accountSeq))
				{
					// 그 플레이어가 친구인지
					UserInfo friend = FriendManager.instance.GetFriend(player.UserInfo.accountSeq);
					if (friend != null)
					{
						_goIngameChat.SetActive(true);
						ActiveChat(false);
						break;
					}
					else
					{
						// 길드에 가입되어 있는 상태인가?
						if (player.UserInfo.guildSeq > 0 && GameGlobal.Instance().OwnerInfo.guildSeq > 0)
						{
							// 길드원인가?
							if (player.UserInfo.guildSeq == GameGlobal.Instance().OwnerInfo.guildSeq)
							{
								_goIngameChat.SetActive(true);
								ActiveChat(false);
								break;
							}
						}
					}
				}
			}
		}
	}

	IEnumerator ProcessMoveMoney(PACKET_GAME_BASE packet)
	{
		P_GC_MOVE_MONEY moveMoneyPacket = packet as P_GC_MOVE_MONEY;

		// 아이템 스킬 버프 이펙트 표시
		if (moveMoneyPacket.causeType >= (int)Define.MONEY_MOVE_CAUSE.CAUSE_ITEM)
		{
			// Cause values at or above CAUSE_ITEM encode an item skill as an offset. For example,
			// CAUSE_ITEM + 3 gives skill type 3.
			int skillType = moveMoneyPacket.causeType - (int)Define.MONEY_MOVE_CAUSE.CAUSE_ITEM;
			switch((ITEM_SKILL_BUFF_TYPE_MAINTYPE)skillType)
			{
			// From & To의 버프 이펙트 표시
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_AMBUSH: //암습
				{
					GamePlayer toGPl = GetPlayInfo(moveMoneyPacket.toId);
					toGPl.EnlargeBuffUI();
					StartCoroutine(GetPlayInfo(moveMoneyPacket.fromId).BuffEffectControl.StartBuffEffect("eff_skill_Ambush_2", 0, true));
					break;
				}
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_SPEEDING: //고속주행
				{
					GamePlayer fromGPl = GetPlayInfo(moveMoneyPacket.fromId);
					fromGPl.EnlargeBuffUI();
					StartCoroutine(fromGPl.BuffEffectControl.StartBuffEffect("eff_skill_Speeding_2", 0, true));
					break;
				}
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_LUCKYSEVEN://럭키 세븐
				{
					GamePlayer fromGPl = GetPlayInfo(moveMoneyPacket.fromId);
                    fromGPl.EnlargeBuffUI();
                    StartCoroutine(fromGPl.BuffEffectControl.StartBuffEffect("eff_skill_Lucky_Seven_2", 0, true));
					break;
				}
			// To의 버프 이펙트만 표시
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_DICEBLESSING: //축복의 주사위
				{
					GamePlayer toGPl = GetPlayInfo(moveMoneyPacket.toId);
					toGPl.EnlargeBuffUI();
					StartCoroutine(_particleEffectRoot.GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_Dice_of_blessing_2", 0, true));
					break;
				}
			// From의 버프 이펙트만 표시
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_DIVINEJUDGMENT: //신의 심판
				{
					GamePlayer fromGPl = GetPlayInfo(moveMoneyPacket.fromId);
					fromGPl.EnlargeBuffUI();
					StartCoroutine(_particleEffectRoot.GetComponent<buffEffect_control>().StartBuffEffect("eff_skill_Divine_Judgment_2", 0, true));
					break;
				}
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_YOURSTOP: //너 멈춰
				{
					GamePlayer fromGPl = GetPlayInfo(moveMoneyPacket.fromId);
					fromGPl.EnlargeBuffUI();
					buffEffect_control buffEffectControl = GetPlayInfo(moveMoneyPacket.fromId).BuffEffectControl;
					StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_YourStop_2", 0, false));
					// StartCoroutine runs StartBuffEffect up to its first yield before returning,
					// so CurBuffEffect[0] is read after that first part. The second effect then
					// starts once the first one's particle lifetime has passed.
					float aliveTime = util.GetParticleEffectAliveTime(buffEffectControl.CurBuffEffect[0]);
					StartCoroutine(buffEffectControl.DelayCharStartBuffEffect(aliveTime, moveMoneyPacket.fromId, "eff_skill_YourStop_1", 0, false));
					break;
				}
			case ITEM_SKILL_BUFF_TYPE_MAINTYPE.ISBTMT_XMASMONEY: //뿌려라 돈돈돈!
				{
					GamePlayer toGPl = GetPlayInfo(moveMoneyPacket.toId);
					toGPl.EnlargeBuffUI();
					buffEffect_control buffEffectControl = GetPlayInfo(moveMoneyPacket.toId).BuffEffectControl;
					StartCoroutine(buffEffectControl.StartBuffEffect("eff_skill_XmarsMoney_2", 0, false));
					float aliveTime = util.GetParticleEffectAliveTime(buffEffectControl.CurBuffEffect[0]);
					StartCoroutine(buffEffectControl.DelayCharStartBuffEffect(aliveTime, moveMoneyPacket.toId, "eff_skill_XmarsMoney_1", 0, false));
					break;
				}
			}
		}

		// 돈 이동 시키기
		if (0 <= moveMoneyPacket.fromId || moveMoneyPacket.fromId <= -10) // 돈 이동의 출발 타입(Player)이 플레이어(NPC도 포함)태우로 분기
		{
			if (0 <= moveMoneyPacket.toId || moveMoneyPacket.toId <= -10) // 돈 이동에 목적지가 플레이어(NPC도 포함)인지 분기
			{
				Player toPl = GetPlayers()[moveMoneyPacket.toId];
				// 조이머니 보유자를 제거(강제파산, 퇴장, 나가기등)했을 경우 클라는 캐릭터 삭제 후 조이머니 이동 패킷을 받게되므로 해당 캐릭터 seq를 찾지 못한다(UpdateMoneyIfNeeded에서도 예외처리)
				if (moveMoneyPacket.fromId == moveMoneyPacket.toId) // from, to id가 같을 경우(더블)
					yield return StartCoroutine(toPl.GetMoneyFromJoy(moveMoneyPacket.toBeforeMoney, moveMoneyPacket.amount).Wait());
				else
				{
					Player fromPl = GetPlayers()[moveMoneyPacket.fromId];
					yield return StartCoroutine(fromPl.MoveMoney(toPl, moveMoneyPacket.fromBeforeMoney, moveMoneyPacket.toBeforeMoney, moveMoneyPacket.amount).Wait());
				}
				yield break;
			}
		}

		// When either side is not a player, only two cases move money: bank to player, and player
		// to the aggregation box. The box case passes the negated amount. Other id pairs play no
		// money animation.
		if (moveMoneyPacket.fromId == (int)Define.MONEY_MOVE_ID.FROM_BANK) // Bank로 부터 가져올 경우
		{
			Player toPl = GetPlayers()[moveMoneyPacket.toId];
			yield return StartCoroutine(toPl.GetMoneyFromBank(moveMoneyPacket.toBeforeMoney, moveMoneyPacket.amount).Wait());
		}
		else if (moveMoneyPacket.toId == (int)Define.MONEY_MOVE_ID.TO_AGGREGATION_BOX) // 모금함으로 갈경우
		{
			Player fromPl = GetPlayers()[moveMoneyPacket.fromId];
			yield return StartCoroutine(fromPl.SendMoneyToMoneyBox(moveMoneyPacket.fromBeforeMoney, -moveMoneyPacket.amount).Wait());
		}
		// 이펙트 +,- 처리를 하기 위해 애니 끝나고 BasePlayer.UpdateBalance()
	}

	void AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION fec, long playerID)
	{
		// Only ids below -1 queue a fake emoticon, so players with ids of 0 or more and the -1 id
		// never trigger one. Conditions with no table entry, and tutorial games, are skipped as
		// well.
		if (playerID >= -1)
			return;

		if (!DataManager.instance._fakeUserEmoticon.ContainsKey((int)fec))
			return;

		if (GameGlobal.Instance().isIngameTutorial)
			return;

		FAKEUSER_EMOTICON emoticonData = DataManager.instance._fakeUserEmoticon[(int)fec];

		// 확률이 안됐다면 끝
		if (UnityEngine.Random.Range(0, 99) >= emoticonData.probability)
			return;

		// 타입 골라서
		int emoType = emoticonData.emoticon_type_list[UnityEngine.Random.Range(0, emoticonData.emoticon_type_list.Count)];

		// 등록. 동일 인원이 등록을 시도하면 기존 등록 내역 삭제함. 동일 인원이 1개만 출력되게.
		FakeEmoticonData data;
		// FakeEmoticonData is a struct, since its fields are set on an unassigned local. Each
		// queued entry and each lambda capture is therefore its own copy.
		data._accountID = playerID;
		data._time = UnityEngine.Random.Range(emoticonData.min_time, emoticonData.max_time);
		data._type = (EMOTION_TYPE)emoType;

		// Removing before adding keeps one pending entry per player, and the newest request
		// replaces any earlier one.
		_fakeEmoticonDataDIc.Remove(playerID);
		_fakeEmoticonDataDIc.Add(playerID, data);
	}

	void ProcessFakeEmoticon()
	{
		foreach(FakeEmoticonData data in _fakeEmoticonDataDIc.Values)
		{
			// Each entry fires after its own random delay. Clearing the dictionary afterwards does
			// not affect scheduled callbacks, because they hold copies.
			GameGlobal.Instance().DelayCoroutine(data._time, () =>
			{
				// 혹시 딜레이 사이에 다른 씬으로 넘어갔다면 종료
				if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ingame_main"))
					return;

				// 혹시 딜레이 사이에 나간 사람일수 있으므로 너한번 체크
				if (GetPlayInfo(data._accountID) && !GetPlayInfo(data._accountID).IsExitPlayer)
				{
					StartCoroutine(ShowEmotionBalloon(data._accountID, data._type, string.Empty, 0, false));
				}
			});
		}

		// 처리 목록 비우기
		_fakeEmoticonDataDIc.Clear();
	}

	#region TUTORIAL BACK(Step 2,3)
	public void ReLoadGamePlayDataForTutorial()
	{
		if (GameGlobal.Instance().isIngameTutorial && DummyServer._directionTutorial != null)
		{
			// The turn mark is unparented and hidden first, so it is not destroyed along with a
			// character object it may be parented to.
			_turnMark.transform.parent = null;
			_turnMark.SetActive(false);
			_gameStatusAlert.Init(this);

			//GamePlayer 초기화
			foreach(var pl in Characters)
			{
				// Characters are undarkened and their hub button events cleared before the objects
				// are destroyed.
				pl.Value.GetComponent<GamePlayer>().ChangeDark(false);
				pl.Value.GetComponent<GamePlayer>().ClearHubButtonEvent();
				Destroy(pl.Value);
			}
			Characters.Clear();

			foreach(var pl in _shadows)
			{
				Destroy(pl.Value);
			}
			_shadows.Clear();

			_players.Clear();

			_directionPlayerObjects.Clear();
			
			NGUITools.DestroyChildren(_directionPlayerRoot.transform);

			_directionSkillcardObjects.Clear();

			NGUITools.DestroyChildren(_directionSkillcardRoot.transform);

			//게임 정보 클리어
			DummyServer.SetInGame(this);

			///////////////////////////////////////////
			// 보유한 스킬카드 추가
			///////////////////////////////////////////
			Player gPlayer = _players[GameGlobal.Instance()._account_Seq];
			// Reads the three skill slots of the current deck, where -1 marks an empty slot.
			for (int skillCnt = 0; skillCnt < 3; ++skillCnt)
			{
				int seq = gPlayer.SkillDecks.index;
				int skillID = (int)gPlayer.SkillDecks.iteminfo_skill_ID_list[seq][skillCnt];
				if (skillID != -1)
				{
					_skillCardOwnerHud.CreateMySkillCard(skillID, null);
				}
			}

			if (gPlayer.SkillCount() != 0)
				_skillCardOwnerHud.ProcessNewSkillCard(0.0f);

			//////////////////////////////////////////////////////////
			if (GameGlobal.Instance()._playTutorialStep == 1)
				DummyServer._tutorialManager.LoadPhaseList("tutorial_ingame_1");
			else if (GameGlobal.Instance()._playTutorialStep == 2)
				DummyServer._tutorialManager.LoadPhaseList("tutorial_ingame_2");
			else if (GameGlobal.Instance()._playTutorialStep == 3)
				DummyServer._tutorialManager.LoadPhaseList("tutorial_ingame_3");
			else
				GodLib.MLog.LogError("Wrong PlayTutorial Step");

			// The tutorial direction flags are reset before StartGamePlay, so the replay begins
			// from a clean state.
			DummyServer._directionTutorial._isGuideProcess = false;
			DummyServer._directionTutorial._isShowBlockToll = false;
			DummyServer._directionTutorial._tutorialBankrupt = false;
			DummyServer._directionTutorial._waitingLoad = false;
			DummyServer._directionTutorial._retryCount = 0;
			DummyServer._directionTutorial.InitEnemyPlayerID();

			StartGamePlay();
		}
	}
	#endregion

	IEnumerator CoDestroyTutorialMenu()
	{
		Transform _transTutoMenu = util.FindChildRecursive(GetUIPopupPanel().transform, "TUTORIAL_MENU", false);
		// When the tutorial menu exists, it waits 0.2 s, plays the out animation, destroys the
		// menu and restores the base UI. Without a menu, nothing happens.
		if (_transTutoMenu != null)
		{
			yield return new WaitForSeconds(0.2f);
			yield return StartCoroutine(util.WaitAnimation(_transTutoMenu.GetComponent<Animation>(), "tutorial_menu_out"));
			Destroy(_transTutoMenu.gameObject);
			_tutorialReady = false;
			ActiveBaseUI(true, false);
		}
	}

	public void PlayAnimationFromPositionID(int id, string name)
	{
		// Every block that shares the position id of block id plays the same bounce animation.
		IEnumerable<Block> binder = GetBlocksByPosition(GetBlock(id).PositionId());
		foreach (var item in binder)
		{
			GetRegion(item.Id()).GetComponent<Animation>().Play("ingame_blocks_bounce_character_change_bounce");
		}
	}
}
