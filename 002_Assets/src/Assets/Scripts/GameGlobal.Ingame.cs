using System;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

/// <summary>
/// The game's global state, ingame part: the play type the owner chose, his game record, what a finished game leaves for the
/// lobby (money lost, winning streaks), leaving the match room, whether an ad may be shown after a game, and the loading
/// screen of the game scene with its progress (ingame_main reports each loading phase it reaches).
/// </summary>
public partial class GameGlobal
{
	/// <summary>The play type (class) the owner chose to play.</summary>
	public Define.PLAY_TYPE currentGradeType = Define.PLAY_TYPE.PLAY_TYPE_BEGIN;

	/// <summary>The owner's game record (best rank points, wins, winning streaks).</summary>
	public USER_GAME_RECORD gameRecordInfo = new USER_GAME_RECORD();

	/// <summary>When the owner's account was made (UTC seconds).</summary>
	public long accountCreateTime;

	/// <summary>The money the owner lost in his last game (the lobby's continuous lose reward shows it).</summary>
	public long battleLoseMoney;

	/// <summary>The game being played is a winning streaks game.</summary>
	public bool _isWinningStreaksMode;

	/// <summary>What the lobby opens by itself after a winning streaks game (WinningStreaksManager.WINNING_CASE; 0: nothing).</summary>
	public int _autoWinningStreaksPopupCase;

	/// <summary>The owner left the room of his match (the game is over or given up): no room and no room users any more.</summary>
	public void OutMatchRoom()
	{
		MLog.Log("OutMatchRoom " + RoomInfo.playType);
		RoomInfo = new ROOM_INFO();
		Users.Clear();
		isContinueGame = false;
		isIngameTutorial = false;	// the tutorial's room is left with it (its last step's character goes to the lobby this way)
	}

	/// <summary>
	/// Whether an ad may be shown for the content (a key of the ad limited content table, limited_contents__ad_limited_contents):
	/// "..._vip": the owner's VIP grade is one of the values; "..._level": his level is at least the first value (and at most the
	/// second); "..._createaccount": his account is at least the first value days old; "..._playcount": the games played since the
	/// last ad (PlayerPrefs INGAME_RESULT_AD) are one of the values. A content that is not in the table shows no ad.
	/// </summary>
	public static bool IsAllowedContentInAD(string content)
	{
		AD_LIMITED_CONTENTS_INFO info;
		if (string.IsNullOrEmpty(content) || !DataManager.instance._adLimitedContentInfo.TryGetValue(content, out info) || info.lstValue.Count == 0)
			return false;

		GameGlobal global = Instance();
		if (content.EndsWith("_vip"))
		{
			return info.lstValue.Contains(global.curUserVipInfo.grade);
		}
		if (content.EndsWith("_level"))
		{
			int level = global.GetMyLevel();
			return level >= info.lstValue[0] && (info.lstValue.Count < 2 || level <= info.lstValue[1]);
		}
		if (content.EndsWith("_createaccount"))
		{
			long days = (TimeManager.GetCurrntUTCTime() - global.accountCreateTime) / (24L * 60L * 60L);
			return days >= info.lstValue[0];
		}
		if (content.EndsWith("_playcount"))
		{
			return info.lstValue.Contains(PlayerPrefs.GetInt(PlayerPrefsKey.INGAME_RESULT_AD, 0));
		}
		return true;
	}

	// ------------------------------------------------------------------------------------------------------------
	// the loading screen of the game scene

	const string _ingameLoadingPrefab = "UI/Prefab/Common/INGAME_LOADING";

	IngameLoading _ingameLoading = null;
	int _ingameLoadingPhase = -1;			// the last phase reached; -1 before a load starts
	float _ingameLoadingPhaseTime;			// when it was reached (real time)
	// how long each phase took the last time it was reached: the estimate of the time to the next phase
	readonly Dictionary<INGAME_LOADING_PHASE, float> _ingameLoadingPhaseSeconds = new Dictionary<INGAME_LOADING_PHASE, float>();

	/// <summary>
	/// ingame_main reached the loading phase: the first phase (LOAD_DATA_START) opens the loading screen; every phase moves
	/// its progress on.
	/// </summary>
	public void CheckIngameLoadingPhase(INGAME_LOADING_PHASE phase)
	{
		float now = Time.realtimeSinceStartup;
		if (phase == INGAME_LOADING_PHASE.LOAD_DATA_START)
		{
			ShowIngameLoading();
		}
		else if (_ingameLoadingPhase >= 0)
		{
			_ingameLoadingPhaseSeconds[phase] = now - _ingameLoadingPhaseTime;
		}

		_ingameLoadingPhase = (int)phase;
		_ingameLoadingPhaseTime = now;

		if (_ingameLoading != null)
			_ingameLoading.UpdateProgress();
	}

	/// <summary>The part of the loading done: 0 before the first phase, 1 at the last.</summary>
	public float GetIngameLoadingProgress()
	{
		if (_ingameLoadingPhase < 0)
			return 0f;
		int count = Enum.GetValues(typeof(INGAME_LOADING_PHASE)).Length;
		return Mathf.Clamp01((_ingameLoadingPhase + 1) / (float)count);
	}

	/// <summary>The seconds expected until the next phase (from how long it took the last time); false when there is no estimate.</summary>
	public bool GetNextIngameLoadingPhaseTime(ref float eta)
	{
		int count = Enum.GetValues(typeof(INGAME_LOADING_PHASE)).Length;
		if (_ingameLoadingPhase < 0 || _ingameLoadingPhase + 1 >= count)
			return false;

		float seconds;
		if (!_ingameLoadingPhaseSeconds.TryGetValue((INGAME_LOADING_PHASE)(_ingameLoadingPhase + 1), out seconds))
			return false;

		eta = seconds - (Time.realtimeSinceStartup - _ingameLoadingPhaseTime);
		return true;
	}

	/// <summary>Closes the loading screen of the game scene (its finish, then it goes); the next load starts from nothing.</summary>
	public void HideLoadingPopup()
	{
		_ingameLoadingPhase = -1;
		if (_ingameLoading == null)
			return;

		IngameLoading loading = _ingameLoading;
		_ingameLoading = null;
		loading.Finish(() =>
		{
			if (loading != null)
				Destroy(loading.gameObject);
		});
	}

	void ShowIngameLoading()
	{
		if (_ingameLoading != null)
			return;

		GameObject prefab = ResourceManager.Load<GameObject>(_ingameLoadingPrefab);
		if (prefab == null)
		{
			MLog.LogWarning("no ingame loading screen " + _ingameLoadingPrefab);
			return;
		}

		GameObject go = Instantiate(prefab);
		DontDestroyOnLoad(go);
		_ingameLoading = go.GetComponent<IngameLoading>();
		if (_ingameLoading == null)
			_ingameLoading = go.AddComponent<IngameLoading>();

		// the tips of the map are what the screen shows; a map without tips shows the bare screen
		if (DataManager.instance._loadingTipInfoListMap.ContainsKey(RoomInfo.mapID))
			_ingameLoading.Show();
	}
}
