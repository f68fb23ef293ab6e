/*
 * Tracks the player's progress on completion missions, each of which needs certain quantities of
 * inventory items, and keeps those missions in six dictionaries keyed by mission key. CompleteInfo
 * holds one mission's static definition, the inventory entries that currently match each of its
 * parts, and a completed flag derived from them. CompleteItemManager.Init builds the maps from
 * DataManager and drops timed missions that have already ended. Server packets and local successes
 * then advance or remove entries, and RefreshCompleteItemCount re-queries the inventory. A
 * separate list of confirmed keys is mirrored into PlayerPrefs; IsExistReward uses it to report
 * completed missions that have not yet been confirmed.
 */
using System.Collections.Generic;
using System.Text;
using System;

using UnityEngine;
using GameMessage;
using GodLib;
// using GodLib.Debug;  (GodLib has no Debug namespace; one would hide Debug inside GodLib)
using UnityEngine.SocialPlatforms;
using GameMessage.Private;

public class CompleteInfo
{
	public bool						_is_completed = false;
	public int						_success_count = 0;
	
	/// <summary>
	/// Must be assigned before UpdatePartsData is called, because every method here reads partsInfo
	/// from it.
	/// </summary>
	public COMPLETE_ITEM_INFO		_complete_item_info = null;
	
	/// <summary>
	/// Slot i holds the inventory entries matching part i of _complete_item_info, as filled in by
	/// UpdatePartsData; a null slot counts as zero.
	/// </summary>
	public USE_MISSION_COMPLETE_ITEM[][] _current_complete_item_info = new USE_MISSION_COMPLETE_ITEM[10][];
	
	public CompleteInfo()
	{
	}
	
	/// <summary>
	/// Rebuilds every part slot from a fresh inventory query for that part's type, id, grade and
	/// enchant value, then recomputes the completed flag, so the flag always reflects the inventory
	/// at the last call.
	/// </summary>
	public void UpdatePartsData()
	{
		for (int i = 0; i < _complete_item_info.partsInfo.Length; i++)
		{
			COMPLETE_PARTS_INFO part = _complete_item_info.partsInfo[i];
			
			List<USE_MISSION_COMPLETE_ITEM> temp = new List<USE_MISSION_COMPLETE_ITEM>();

			GameGlobal.Instance().Inventory.GetCurrentItemList(part.itemType, part.itemInfoID, part.grade, part.enchantValue, ref temp);
			
			_current_complete_item_info[i] = new USE_MISSION_COMPLETE_ITEM[temp.Count];
			
			for (int j = 0; j < temp.Count; j++)
			{
				_current_complete_item_info[i][j] = temp[j];
			}
			
			temp = null;
		}
		
		ComputeComplete();
	}
	
	/// <summary>
	/// Sums itemValue across the part's matching entries and skips null entries; for example,
	/// entries worth 2 and 1 give 3.
	/// </summary>
	public long GetPartsCount(int parts_index)
	{
		long count = 0;
		
		if (_current_complete_item_info[parts_index] != null)
		{
			for (int i = 0; i < _current_complete_item_info[parts_index].Length; i++)
			{
				if (_current_complete_item_info[parts_index][i] != null)
				{
					count += _current_complete_item_info[parts_index][i].itemValue;
				}
			}
		}
		
		return count;
	}
	
	public bool IsComplete()
	{
		return _is_completed;
	}
	
	/// <summary>
	/// Counts the parts whose owned total reaches the part's required itemValue, and marks the
	/// mission complete only when every part passes. A part needing 3 with 2 owned keeps the whole
	/// mission incomplete, and a mission with no parts counts as complete because 0 equals 0.
	/// </summary>
	private void ComputeComplete()
	{
		int completeCount = 0;
		
		for (int i = 0; i < _complete_item_info.partsInfo.Length; i++)
		{
			COMPLETE_PARTS_INFO part = _complete_item_info.partsInfo[i];
			
			if (GetPartsCount(i) >= part.itemValue)
			{
				completeCount++;
			}
		}
		
		if (completeCount == _complete_item_info.partsInfo.Length)
		{
			_is_completed = true;
		}
		else
		{
			_is_completed = false;
		}
	}
}

/// <summary>
/// Complete item manager.
/// </summary>
public class CompleteItemManager
{
	#region --------------------------		CONST		--------------------------
	/// <summary>
	/// PlayerPrefs key for the confirmed mission keys, stored as one string with each key followed
	/// by ';', for example "a;b;".
	/// </summary>
	private const string CONFIRM_COMPLETE_KEY_LIST = "CONFIRM_COMPLETE_KEY_LIST";
	#endregion
	
	// 강제로 업데이트 받기 위한 완료 슬롯 패킷 카운트
	private int _recv_complete_finish_count = 0;
	// 데이터가 갱신됐다 아이템을 가지고 있냐에 대한 데이터 갱신
	private bool _is_dirty = false;
	
	// 데이터 초기화 했는지
	private bool _is_intialize = false;
	
	#region ---------------------------------------		Map				 -----------------------------------------
	// 기간 한정
	public Dictionary<string, CompleteInfo> _completeItemLimitInfoMap = new Dictionary<string, CompleteInfo>();
	// 무기한
	public Dictionary<string, CompleteInfo> _completeItemNoLimitInfoMap = new Dictionary<string, CompleteInfo>();
	// VIP 정보
	public Dictionary<string, CompleteInfo> _completeItemLimitVipInfoMap = new Dictionary<string, CompleteInfo>();
	// 캐릭터 획득시 활성화
	public Dictionary<string, CompleteInfo> _completeItemLimitCharacterInfoMap = new Dictionary<string, CompleteInfo>();
	// 스킬카드 획득시 활성화
	public Dictionary<string, CompleteInfo> _completeItemLimitSkillCardInfoMap = new Dictionary<string, CompleteInfo>();
	// 시즌 획득시 활성화
	public Dictionary<string, CompleteInfo> _completeItemLimitSeasonInfoMap = new Dictionary<string, CompleteInfo>();
	#endregion
	// 확인해본 미션 리스트 저장
	public List<string> _complete_item_confirm_list = new List<string>();
	
	// 완료 미션 카운트를 위한 마지막으로 수신받은 미션 시퀀스아이디
	private long _last_sequence_id = -1;
	
	public CompleteItemManager()
	{
	}
	
	#region --------------------------		Init & Clear		--------------------------
	/// <summary>
	/// Reloads the confirm list and resets the sequence id, receive count and dirty flag on every
	/// call. The six maps are rebuilt from DataManager only on the first call after construction or
	/// Clear, and every entry's inventory counts are refreshed at the end.
	/// </summary>
	public void Init()
	{
		LoadLocalConfirmData();
		
		_last_sequence_id = -1;
		_recv_complete_finish_count = 0;
		
		DirtyClear();
		
		// 맺음이 안되있을경우 무한 초기화 방지
		if (!_is_intialize)
		{
			_is_intialize = true;
			
			_completeItemLimitInfoMap.Clear();
			_completeItemNoLimitInfoMap.Clear();
			_completeItemLimitVipInfoMap.Clear();
			_completeItemLimitCharacterInfoMap.Clear();
			_completeItemLimitSkillCardInfoMap.Clear();
			_completeItemLimitSeasonInfoMap.Clear();
			
			LoadLocalNoLimitData();
			LoadLocalLimitData();
			LoadLocalLimitVipData();
			LoadLocalLimitCharacterData();
			LoadLocalLimitSkillCardData();
			LoadLocalLimitSeasonData();
		}
		
		RefreshCompleteItemCount();
	}
	
	/// <summary>
	/// Empties all six maps and clears the initialized flag, so the next Init rebuilds them from
	/// DataManager; the confirm list and PlayerPrefs are left as they are.
	/// </summary>
	public void Clear()
	{
		_is_intialize = false;
		
		_completeItemLimitInfoMap.Clear();
		_completeItemNoLimitInfoMap.Clear();
		_completeItemLimitVipInfoMap.Clear();
		_completeItemLimitCharacterInfoMap.Clear();
		_completeItemLimitSkillCardInfoMap.Clear();
		_completeItemLimitSeasonInfoMap.Clear();
	}
	
	/// <summary>
	/// Copies each timed mission whose startEnd is still in the future into the limited map with
	/// freshly computed part counts; missions whose time has already ended are skipped.
	/// </summary>
	private void LoadLocalLimitData()
	{
		Dictionary<string, COMPLETE_ITEM_INFO>.Enumerator enumerator = DataManager.instance._completeItemLimitInfoMap.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			// 종료 시간이 지났을 경우
			long difference_time = enumerator.Current.Value.startEnd - TimeManager.GetCurrntUTCTime();
			if (difference_time <= 0)
			{
				continue;
			}
			
			CompleteInfo data = new CompleteInfo();
			
			data._is_completed = false;
			data._complete_item_info = enumerator.Current.Value;
			data.UpdatePartsData();
			
			_completeItemLimitInfoMap.Add(enumerator.Current.Key, data);
		}
	}
	/// <summary>
	/// Unlike the timed loaders, this one applies no time filter, so every unlimited mission
	/// definition is loaded.
	/// </summary>
	private void LoadLocalNoLimitData()
	{
		Dictionary<string, COMPLETE_ITEM_INFO>.Enumerator enumerator = DataManager.instance._completeItemNoLimitInfoMap.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			CompleteInfo data = new CompleteInfo();
			
			data._is_completed = false;
			data._complete_item_info = enumerator.Current.Value;
			data.UpdatePartsData();
			
			_completeItemNoLimitInfoMap.Add(enumerator.Current.Key, data);
		}
	}
	private void LoadLocalLimitVipData()
	{
		Dictionary<string, COMPLETE_ITEM_INFO>.Enumerator enumerator = DataManager.instance._completeItemLimitVipInfoMap.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			// 종료 시간이 지났을 경우
			long difference_time = enumerator.Current.Value.startEnd - TimeManager.GetCurrntUTCTime();
			if (difference_time <= 0)
			{
				continue;
			}
			
			CompleteInfo data = new CompleteInfo();
			
			data._is_completed = false;
			data._complete_item_info = enumerator.Current.Value;
			data.UpdatePartsData();
			
			_completeItemLimitVipInfoMap.Add(enumerator.Current.Key, data);
		}
	}
	
	private void LoadLocalLimitCharacterData()
	{
		Dictionary<string, COMPLETE_ITEM_INFO>.Enumerator enumerator = DataManager.instance._completeItemLimitCharacterInfoMap.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			// 종료 시간이 지났을 경우
			long difference_time = enumerator.Current.Value.startEnd - TimeManager.GetCurrntUTCTime();
			if (difference_time <= 0)
			{
				continue;
			}

			CompleteInfo data = new CompleteInfo();
			
			data._is_completed = false;
			data._complete_item_info = enumerator.Current.Value;
			data.UpdatePartsData();
			
			_completeItemLimitCharacterInfoMap.Add(enumerator.Current.Key, data);
		}
	}
	
	private void LoadLocalLimitSkillCardData()
	{
		Dictionary<string, COMPLETE_ITEM_INFO>.Enumerator enumerator = DataManager.instance._completeItemLimitSkillCardInfoMap.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			// 종료 시간이 지났을 경우
			long difference_time = enumerator.Current.Value.startEnd - TimeManager.GetCurrntUTCTime();
			if (difference_time <= 0)
			{
				continue;
			}

			CompleteInfo data = new CompleteInfo();
			
			data._is_completed = false;
			data._complete_item_info = enumerator.Current.Value;
			data.UpdatePartsData();
			
			_completeItemLimitSkillCardInfoMap.Add(enumerator.Current.Key, data);
		}
	}
	
	private void LoadLocalLimitSeasonData()
	{
		Dictionary<string, COMPLETE_ITEM_INFO>.Enumerator enumerator = DataManager.instance._completeItemLimitSeasonInfoMap.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			// 종료 시간이 지났을 경우
			long difference_time = enumerator.Current.Value.startEnd - TimeManager.GetCurrntUTCTime();
			if (difference_time <= 0)
			{
				continue;
			}

			CompleteInfo data = new CompleteInfo();
			
			data._is_completed = false;
			data._complete_item_info = enumerator.Current.Value;
			data.UpdatePartsData();
			
			_completeItemLimitSeasonInfoMap.Add(enumerator.Current.Key, data);
		}
	}
	
	
	/// <summary>
	/// Parses the stored "key;key;" string back into the list. The trailing ';' produces an empty
	/// last piece, which is skipped, and a key that appears twice is added once.
	/// </summary>
	private void LoadLocalConfirmData()
	{
		_complete_item_confirm_list.Clear();

		if (PlayerPrefs.HasKey(CONFIRM_COMPLETE_KEY_LIST) == false)
			return;
		
		string confirm_keys = PlayerPrefs.GetString(CONFIRM_COMPLETE_KEY_LIST);
		
		string[] splitted_keys = confirm_keys.Split(new char[] { ';' });
		
		for (int i = 0; i < splitted_keys.Length; i++)
		{
			// 키가 없을 경우
			if (splitted_keys[i].Length <= 0)
				continue;
			
			// 리스트에 없을 경우 추가
			if (_complete_item_confirm_list.Contains(splitted_keys[i]) == false)
			{
				_complete_item_confirm_list.Add(splitted_keys[i]);
			}
		}
	}
	#endregion
	
	#region ------------------		Set			------------------
	// 임시로 완료 카운트를 늘린다
	public void SuccessCompleteData(string complete_key)
	{
		if (_completeItemNoLimitInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateSuccessCompleteData(ref _completeItemNoLimitInfoMap, complete_key);
		}
		else if (_completeItemLimitInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateSuccessCompleteData(ref _completeItemLimitInfoMap, complete_key);
		}
		else if (_completeItemLimitVipInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateSuccessCompleteData(ref _completeItemLimitVipInfoMap, complete_key);
		}
		else if (_completeItemLimitCharacterInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateSuccessCompleteData(ref _completeItemLimitCharacterInfoMap, complete_key);
		}
		else if (_completeItemLimitSkillCardInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateSuccessCompleteData(ref _completeItemLimitSkillCardInfoMap, complete_key);
		}
		else if (_completeItemLimitSeasonInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateSuccessCompleteData(ref _completeItemLimitSeasonInfoMap, complete_key);
		}
		else
		{
			MLog.Log("[CompleteItemManager] SuccessCompleteData none complete key");
		}
		
		RefreshCompleteItemCount();
	}
	
	/// <summary>
	/// Adds one local success. When limitCount is positive and the count reaches it, the entry is
	/// removed; for example, a limit of 3 with 2 successes reaches 3 and is removed, while a limit
	/// of 0 or less never removes the entry.
	/// </summary>
	private void UpdateSuccessCompleteData(ref Dictionary<string, CompleteInfo> complete_item_info_map, string complete_key)
	{
		complete_item_info_map[complete_key]._success_count++;
		
		if (complete_item_info_map[complete_key]._complete_item_info.limitCount > 0)
		{
			if (complete_item_info_map[complete_key]._success_count >= complete_item_info_map[complete_key]._complete_item_info.limitCount)
			{
				complete_item_info_map.Remove(complete_key);
			}
		}
	}
	
	// 서버로부터 미션을 설정함
	public void SetCompleteItemFromServer(USER_MISSION_COMPLETE_ITEM_INFO user_mission_complete_item_info)
	{
		// 강제 업데이트 카운트
		_recv_complete_finish_count++;
		
		// 마지막으로 수신받은 시퀀스 아이디 갱신
		_last_sequence_id = user_mission_complete_item_info.seq;
		
		string complete_key = Utility.ByteToString(user_mission_complete_item_info.mission_index, -1);
		
		if (_completeItemLimitInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateCompleteMainItemData(ref _completeItemLimitInfoMap, complete_key, user_mission_complete_item_info.success_value, true);
		}
		else if (_completeItemNoLimitInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateCompleteMainItemData(ref _completeItemNoLimitInfoMap, complete_key, user_mission_complete_item_info.success_value, false);
		}
		else if (_completeItemLimitVipInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateCompleteMainItemData(ref _completeItemLimitVipInfoMap, complete_key, user_mission_complete_item_info.success_value, true);
		}
		else if (_completeItemLimitCharacterInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateCompleteMainItemData(ref _completeItemLimitCharacterInfoMap, complete_key, user_mission_complete_item_info.success_value, true);
		}
		else if (_completeItemLimitSkillCardInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateCompleteMainItemData(ref _completeItemLimitSkillCardInfoMap, complete_key, user_mission_complete_item_info.success_value, true);
		}
		else if (_completeItemLimitSeasonInfoMap.ContainsKey(complete_key) == true)
		{
			UpdateCompleteMainItemData(ref _completeItemLimitSeasonInfoMap, complete_key, user_mission_complete_item_info.success_value, true);
		}
		else
		{
			// UmsDataManager 에서 삭제(완료)되어 더이상 필요하지 않은데이터일 경우 Continue
		}
	}
	#endregion
	
	#region ------------------		Get			------------------
	public long GetLastSequenceId()
	{
		return _last_sequence_id;
	}
	
	public long GetRecvCount()
	{
		return _recv_complete_finish_count;
	}
	#endregion
	
	#region ------------------		Update		------------------
	/// <summary>
	/// For a mission with a positive limit, the server's success value replaces the local count,
	/// and the entry is marked for removal once the limit is reached. With check_time set and a
	/// positive startEnd that has already passed, the entry is removed only when limitCount is at
	/// or below the success count. For example, a limit of 5 with 2 successes stays after it
	/// expires, while a limit of 0 is removed as soon as it expires, because 0 &lt;= count.
	/// </summary>
	public void UpdateCompleteMainItemData(ref Dictionary<string, CompleteInfo> complete_info_map, string complete_key, int success_value, bool check_time)
	{
		bool remove = false;
		
		if (complete_info_map[complete_key]._complete_item_info.limitCount > 0)
		{
			complete_info_map[complete_key]._success_count = success_value;
			
			if (complete_info_map[complete_key]._complete_item_info.limitCount <= complete_info_map[complete_key]._success_count)
			{
				remove = true;
			}
		}
		
		// 시작시간 & 종료시간
		if (check_time == true)
		{
			if (complete_info_map[complete_key]._complete_item_info.startEnd > 0)
			{
				long difference_time = complete_info_map[complete_key]._complete_item_info.startEnd - TimeManager.GetCurrntUTCTime();
				if (difference_time <= 0)
				{
					// 성공횟수를 넘어 삭제해야할때만 뺌
					if (complete_info_map[complete_key]._complete_item_info.limitCount <= complete_info_map[complete_key]._success_count)
					{
						remove = true;
					}
				}
			}
		}
		
		if (remove == true)
		{
			// 달성불가(횟수다참,기간경과)삭제
			complete_info_map.Remove(complete_key);
		}
	}
	
	public void Dirty()
	{
		_is_dirty = true;
	}
	
	public bool IsDirty()
	{
		return _is_dirty;
	}
	
	public void DirtyClear()
	{
		_is_dirty = false;
	}
	
	/// <summary>
	/// Reports whether any entry is inside its window, meaning startTime &lt; now &lt; startEnd, is
	/// complete, and has an index missing from the confirm list. For example, startTime 100,
	/// startEnd 200 and now 150 pass the window check, and the search stops at the first such
	/// entry.
	/// </summary>
	private bool CheckItemLimitExistReward(ref Dictionary<string, CompleteInfo> complete_limit_info_map)
	{
		Dictionary<string, CompleteInfo>.Enumerator enum_limited = complete_limit_info_map.GetEnumerator();
		
		while (enum_limited.MoveNext())
		{
			long difference_time = TimeManager.GetCurrntUTCTime() - enum_limited.Current.Value._complete_item_info.startTime;
			if (difference_time <= 0)
			{
				continue;
			}
			
			difference_time = enum_limited.Current.Value._complete_item_info.startEnd - TimeManager.GetCurrntUTCTime();
			if (difference_time <= 0)
			{
				continue;
			}
			
			if (enum_limited.Current.Value.IsComplete() == true)
			{
				if (IsConfirm(enum_limited.Current.Value._complete_item_info.index) == false)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks the maps in a fixed order and stops at the first unconfirmed completed mission. The
	/// unlimited map is checked inline without any time window; the other five go through
	/// CheckItemLimitExistReward.
	/// </summary>
	public bool IsExistReward()
	{
		bool is_exist = CheckItemLimitExistReward(ref _completeItemLimitInfoMap);
		if (is_exist == true)
		{
			return is_exist;
		}
		
		Dictionary<string, CompleteInfo>.Enumerator enum_no_limited = _completeItemNoLimitInfoMap.GetEnumerator();
		
		while (enum_no_limited.MoveNext())
		{
			if (enum_no_limited.Current.Value.IsComplete() == true)
			{
				if (IsConfirm(enum_no_limited.Current.Value._complete_item_info.index) == false)
				{
					return true;
				}
			}
		}
		
		is_exist = CheckItemLimitExistReward(ref _completeItemLimitVipInfoMap);
		if (is_exist == true)
		{
			return is_exist;
		}
		
		is_exist = CheckItemLimitExistReward(ref _completeItemLimitCharacterInfoMap);
		if (is_exist == true)
		{
			return is_exist;
		}
		
		is_exist = CheckItemLimitExistReward(ref _completeItemLimitSkillCardInfoMap);
		if (is_exist == true)
		{
			return is_exist;
		}

		is_exist = CheckItemLimitExistReward(ref _completeItemLimitSeasonInfoMap);
		if (is_exist == true)
		{
			return is_exist;
		}
		
		return false;
	}
	
	/// <summary>
	/// Re-runs UpdatePartsData for every entry so that its completed flag follows the current
	/// inventory. Null values are logged and skipped instead of dereferenced.
	/// </summary>
	private void UpdateCompleteItemCount(ref Dictionary<string, CompleteInfo> complete_item_info_map)
	{
		Dictionary<string, CompleteInfo>.Enumerator enumerator = complete_item_info_map.GetEnumerator();
		
		while (enumerator.MoveNext())
		{
			// 참조 방식이 잘못되었는지 들어가는데이터가 널일 경우 갱신 안해줌
			if (enumerator.Current.Value != null)
			{
				enumerator.Current.Value.UpdatePartsData();
			}
			else
			{
				MLog.LogWarning("[CompleteItemManager]UpdateCompleteItemCount: key: " + enumerator.Current.Key + " data null");
			}
		}
	}
	
	// 시퀀스 아이디 만료시 아이템 리스트를 초기화 해야한다
	public void RefreshCompleteItemCount()
	{
		MLog.Log("RefreshCompleteItemCount");
		
		UpdateCompleteItemCount(ref _completeItemLimitInfoMap);
		UpdateCompleteItemCount(ref _completeItemNoLimitInfoMap);
		UpdateCompleteItemCount(ref _completeItemLimitVipInfoMap);
		UpdateCompleteItemCount(ref _completeItemLimitCharacterInfoMap);
		UpdateCompleteItemCount(ref _completeItemLimitSkillCardInfoMap);
		UpdateCompleteItemCount(ref _completeItemLimitSeasonInfoMap);
	}

	/// <summary>
	/// complete_key in UpdateCompleteMainItemData
	/// </summary>
	public void AddConfirmList(string complete_key)
	{
		if (_complete_item_confirm_list.Contains(complete_key) == false)
		{
			_complete_item_confirm_list.Add(complete_key);
			
			if (PlayerPrefs.HasKey(CONFIRM_COMPLETE_KEY_LIST) == true)
			{
				string confirm_keys = PlayerPrefs.GetString(CONFIRM_COMPLETE_KEY_LIST);
				confirm_keys += complete_key + ";";
				
				PlayerPrefs.SetString(CONFIRM_COMPLETE_KEY_LIST, confirm_keys);
			}
			else
			{
				PlayerPrefs.SetString(CONFIRM_COMPLETE_KEY_LIST, complete_key + ";");
			}
		}
	}
	
	/// <summary>
	/// complete_key in UpdateCompleteMainItemData
	/// </summary>
	public void RemoveConfirmList(string complete_key)
	{
		if (_complete_item_confirm_list.Contains(complete_key) == true)
		{
			_complete_item_confirm_list.Remove(complete_key);
			
			PlayerPrefs.DeleteKey(CONFIRM_COMPLETE_KEY_LIST);
			
			string confirm_keys = string.Empty;
			
			for (int i = 0; i < _complete_item_confirm_list.Count; i++)
			{
				confirm_keys += _complete_item_confirm_list[i] + ";";
			}
			
			if (confirm_keys.Length > 0)
			{
				PlayerPrefs.SetString(CONFIRM_COMPLETE_KEY_LIST, confirm_keys);
			}
		}
	}
	
	public void ClearConfirmList()
	{
		_complete_item_confirm_list.Clear();
		PlayerPrefs.DeleteKey(CONFIRM_COMPLETE_KEY_LIST);
	}
	
	// complete_key in UpdateCompleteMainItemData
	public bool IsConfirm(string complete_key)
	{
		return _complete_item_confirm_list.Contains(complete_key);
	}
	#endregion
}
