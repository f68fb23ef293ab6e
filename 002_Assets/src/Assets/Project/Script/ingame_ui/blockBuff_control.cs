/*
 * Tracks the buffs attached to one board block, keyed by buff id, together with effect objects
 * that Clear destroys. Every change to the buff map ends in ShowBuffAlert, which picks one buff to
 * display as a turn-count alert through the block's alert_control, or hides that alert when none
 * qualifies. UpdateBuff counts down turns for buffs triggered by a given player and drops expired
 * ones, while ClearBuffByOwnerChange and ClearBuffByTriggerBankrupt drop buffs in bulk and clear
 * the region's buff effects. Init must run first, because it finds the main controller used to
 * reach regions, alerts and characters.
 */
using UnityEngine;
using System.Collections.Generic;

public class blockBuff_control 
{
	int _blockId;

	// {id - BUFF_INFO}
	public Dictionary<int, BUFF_INFO> _attachedBuffInfoMap = new Dictionary<int, BUFF_INFO>(); 
	// 이펙트도 자동 파괴 되지 않고 List에 들어있는 것으로 매핑함.
	public List<GameObject> _attachedBuffObjectList = new List<GameObject>();

	ingame_main _main;

	public void Init(int id) {
		_blockId = id;
		_main = GameObject.Find( "MainMessage" ).GetComponent<ingame_main>();
	}

	/// <summary>
	/// The alert is refreshed with an empty map, so a turn-count alert shown in slot 0 is turned
	/// off before the effect objects are destroyed.
	/// </summary>
	public void Clear() {
		_attachedBuffInfoMap.Clear();
		ShowBuffAlert();

		foreach (GameObject buffObject in _attachedBuffObjectList) {
			// Entries may already have been destroyed elsewhere, which Unity reports as null.
			if(buffObject != null)
				GameObject.Destroy(buffObject);
		}
		_attachedBuffObjectList.Clear();

	}

	public void AddBuffObject(GameObject obj) {
		_attachedBuffObjectList.Add(obj);
	}

	/// <summary>
	/// A block-overwrite buff replaces the value of the first existing overwrite entry, keeping
	/// that entry's key; any other buff is added under buffID, and Dictionary.Add throws if that id
	/// is already present.
	/// </summary>
	public void AddBuff(int buffID , BUFF_INFO info){
		bool duplicated = false;
		if( info.buffEffectType == BUFF_EFFECT_TYPE.BET_BLOCK_OVERWRITE ) {
			foreach( int id in _attachedBuffInfoMap.Keys ) {
				if(_attachedBuffInfoMap[id].buffEffectType == BUFF_EFFECT_TYPE.BET_BLOCK_OVERWRITE) {
					duplicated = true;
					_attachedBuffInfoMap[id] = info;
					break;
				}
			}
		}
		if( !duplicated )
			_attachedBuffInfoMap.Add(buffID,info);

		ShowBuffAlert();
	}
	
	public void RemoveBuffByID(int buffID , BUFF_TYPE buffType){
		// Only an entry matching both id and type is removed; the break is required because
		// changing the dictionary invalidates the running enumerator.
		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];
			if(id == buffID && info.buffType == buffType){
				_attachedBuffInfoMap.Remove(id);
				break;
			}
		}
		ShowBuffAlert();
	}

	public void RemoveBuffByType(BUFF_TYPE buffType){
		// Only the first buff of the type, in enumeration order, is removed per call.
		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];
			if(info.buffType == buffType){
				_attachedBuffInfoMap.Remove(id);
				break;
			}
		}
		ShowBuffAlert();
	}

	public int GetAttachedBuffCount(){
		return _attachedBuffInfoMap.Count;
	}

	public BUFF_INFO GetBuffByID(int id) {
		if( _attachedBuffInfoMap.ContainsKey(id) ) {
			return _attachedBuffInfoMap[id];
		}
		return null;
	}

	public BUFF_INFO GetBuffByType(BUFF_TYPE buffType) {
		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];
			if(info.buffType == buffType){
				return _attachedBuffInfoMap[id];
			}
		}
		return null;
	}

	// 이동이벤트가 일어났을때, 유효하면 true, 아니면 false를 리턴.
	public bool UpdateBuff(long triggerPlayerId) {
		bool onTurnEnd = false;
		// Expired ids are collected and removed after the loop, since the dictionary cannot change
		// during enumeration.
		List<int> removeList = new List<int>();

		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];

			if(info.remainTurnCount < 0)
				continue;

			if(info.triggerPlayerId == triggerPlayerId) {
				// BUFF_INFO is a reference type, so this decrement changes the stored entry
				// itself.
				--info.remainTurnCount;
			}
			
			//만료된 버프 
			if(info.remainTurnCount == 0){
				//리콘스터럭션의 경우 만료시 턴을 넘길때 이펙트를 제거.
				if(info.buffType == BUFF_TYPE.BFT_RECONSTRUCTION || info.buffType == BUFF_TYPE.BFT_RESERVED_GET || info.buffType == BUFF_TYPE.BFT_MOVE_RANDOM_AT_ARRIVE || info.buffType == BUFF_TYPE.BFT_MOVE_PRISON_AT_ARRIVE) {
					buffEffect_control buffEffect = _main.GetRegion(_blockId).GetComponent<buffEffect_control>();
					buffEffect.ClearBuffEffect(1);
				}	

				removeList.Add(id);
				onTurnEnd = true;
			}
		}

		foreach( int id in removeList ) {
			_attachedBuffInfoMap.Remove(id);
		}

		ShowBuffAlert();

		return onTurnEnd;
	}
	
	public void ClearBuffByOwnerChange(){//외부의 메시지(소유권의 변화등)로 자신의 버프 이펙트가 강제로 지워져야할때
		buffEffect_control buffEffect = _main.GetRegion(_blockId).GetComponent<buffEffect_control>();


		List<int> removeList = new List<int>();

		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];

			// Infinite buffs survive the owner change.
			if( info.isInfinity ) {
				// 무한인 버프는 남겨뒀다가 상태에서 처리
					continue;
			}

			//배달중인 예약건물이라면, 턴이 0일 때까지 남겨두면 안됨(소유권을 잃는 것이므로 더이상 필요없음)
			if( info.remainTurnCount != 0 && (info.buffType == BUFF_TYPE.BFT_RESERVED_GET || info.buffType == BUFF_TYPE.BFT_RESERVED_DESTORY) ) {
				continue;
			}

			if(info.buffType == BUFF_TYPE.BFT_RECONSTRUCTION || info.buffType == BUFF_TYPE.BFT_RESERVED_GET || info.buffType == BUFF_TYPE.BFT_MOVE_RANDOM_AT_ARRIVE || info.buffType == BUFF_TYPE.BFT_MOVE_PRISON_AT_ARRIVE) {
				buffEffect.ClearBuffEffect(1);
			}	

			removeList.Add(id);
		}

		foreach( int id in removeList ) {
			_attachedBuffInfoMap.Remove(id);
		}
		// Effect 0 of the region is cleared on every call, whatever was removed.
		buffEffect.ClearBuffEffect(0);

		ShowBuffAlert();
	}

	public void ClearBuffByTriggerBankrupt(long bankruptID) {
		List<int> removeList = new List<int>();

		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];

			if(info.isInfinity) {
				continue;
			}
			// Only non-infinite buffs started by the bankrupt player are removed.
			if( info.triggerPlayerId == bankruptID  ) {
				if(info.buffType == BUFF_TYPE.BFT_RECONSTRUCTION || info.buffType == BUFF_TYPE.BFT_RESERVED_GET || info.buffType == BUFF_TYPE.BFT_MOVE_RANDOM_AT_ARRIVE || info.buffType == BUFF_TYPE.BFT_MOVE_PRISON_AT_ARRIVE) {
					buffEffect_control buffEffect = _main.GetRegion(_blockId).GetComponent<buffEffect_control>();
					buffEffect.ClearBuffEffect(1);
				}	
				removeList.Add(id);

			}
		}


		foreach( int id in removeList ) {
			_attachedBuffInfoMap.Remove(id);
		}

		ShowBuffAlert();
	}

	/// <summary>
	/// The first buff, in enumeration order, of a reserved, block-change, acquisition-limit,
	/// reconstruction or upgrade-limit type decides the alert and ends the search. Toll buffs keep
	/// the one with the largest positive count, so counts 2 and 3 show 3, unless a later buff of
	/// one of the other types overrides it. A resulting count of 0 shows nothing.
	/// </summary>
	public void ShowBuffAlert() {
		string alertName = string.Empty;
		int turnCount = 0;

		alert_control alertControl = _main.GetBlockAlert(_blockId);

		BUFF_INFO usingInfo = null;

		foreach( int id in _attachedBuffInfoMap.Keys ) {
			BUFF_INFO info = _attachedBuffInfoMap[id];
			if( info.buffType == BUFF_TYPE.BFT_RESERVED_GET ) {
				alertName = "INGAME_ALERT_SKILL_TURNCOUNT_MY_BLOCK";
				turnCount = info.remainTurnCount;
				usingInfo = info;
				break;
			}
			else if( info.buffType == BUFF_TYPE.BFT_RESERVED_DESTORY ) {
				alertName = "INGAME_ALERT_SKILL_TURNCOUNT_DESTROY_BLOCK";
				turnCount = info.remainTurnCount;
				usingInfo = info;
				break;
			}
			else if(info.buffType == BUFF_TYPE.BFT_MOVE_RANDOM_AT_ARRIVE || info.buffType == BUFF_TYPE.BFT_MOVE_PRISON_AT_ARRIVE) {
				alertName = "INGAME_ALERT_SKILL_TURNCOUNT_BLOCK_CHANGE";
				turnCount = info.remainTurnCount;
				usingInfo = info;
				break;
			}
			else if(info.buffType == BUFF_TYPE.BFT_LIMIT_ACQUISITION_BLOCK) {
				alertName = "INGAME_ALERT_SKILL_TURNCOUNT_ACQUISITION_BLOCK";
				turnCount = info.remainTurnCount;
				usingInfo = info;
				break;
			}
			else if(info.buffType == BUFF_TYPE.BFT_RECONSTRUCTION ) {
				alertName = "INGAME_ALERT_SKILL_TURNCOUNT_LIMIT_UPGRADE_BLOCK";
				turnCount = info.remainTurnCount;
				usingInfo = info;
				break;
			}
			else if(info.buffType == BUFF_TYPE.BFT_LIMIT_UPGRADE_BLOCK ) {
				alertName = "INGAME_ALERT_SKILL_TURNCOUNT_DESTROY_BLOCK";
				turnCount = info.remainTurnCount;
				usingInfo = info;
				break;
			}
			else if(info.buffType == BUFF_TYPE.BFT_INCREASE_BLOCK_TOLL || info.buffType == BUFF_TYPE.BFT_MULTIPLY_BLOCK_TOLL ) {
				if(turnCount < info.remainTurnCount){
					alertName = "INGAME_ALERT_SKILL_TURNCOUNT_TOLL_INCREASE";
					turnCount = info.remainTurnCount;
					usingInfo = info;
				}
			}
		}
		if( turnCount != 0 ) {
			GameObject alert = alertControl.OnShowAlert(alertName,0);
			// A negative count shows the alert without a number.
			if( turnCount > 0 ) {
				util.FindChildRecursive( alert.transform, "text_num", false).gameObject.GetComponent<UILabel>().text = turnCount.ToString();
			}
			// Team 1 is used when the triggering player has no in-game character.
			int team = 1;
			ingame_character usingCharacter = _main.GetIngameCharacter(usingInfo.triggerPlayerId);
			if( usingCharacter != null) {
				team = usingCharacter.ColorIndex;
			}
			_main.ApplyTeamColorForUI(alert, team);
		
		} else if( alertControl.CurAlerts[0] != null && alertControl.CurAlerts[0].name.Contains("INGAME_ALERT_SKILL_TURNCOUNT")) {
			//턴 카운터가 0 이인데, 턴 카운터 아이템이 떠있다면 끈다.(턴넘김등에 의해서 터런카운트 버프가 제거된 경우)
			alertControl.OffCurrentAlert();
		}
	}

}
