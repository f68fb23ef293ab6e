/*
 * Tracks a weekly competitive window whose days, hours and limits arrive in a server packet, and
 * reports whether play is open, stopped or closed. SetTime stores the schedule, sets the loaded
 * flag and calls MakeStatusInfo, which first runs MakeStartTime to find this week's, today's and
 * the next start times in Unix seconds, then sets the status and the next change time. A coroutine
 * started in OnEnable repeats that work every second once a change time exists. The per-user
 * getters trust record counts only while their stored time stamps match the computed start times.
 * Weekly-record checks compare the user record with a copy kept in PlayerPrefs and raise one
 * read-once flag per popup checker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

partial class WinningStreaksManager : Singleton<WinningStreaksManager>
{
	public enum Status
	{
		STATUS_OPENED,
		STATUS_STOPPED,
		STATUS_CLOSED,
	}
	/// <summary>
	/// END gives the size of the per-checker flag array, so START, GAME_RESULT and TRY_POPUP each
	/// get one slot.
	/// </summary>
	public enum NEW_WEEKLY_RECORD_CHECKER_TYPE
	{
		START,
		GAME_RESULT,
		TRY_POPUP,
		END,
	}

	public WinningStreaksManager()
	{
		_bTimeDataLoaded = false;
		_curStatus = Status.STATUS_CLOSED;
		_nextStatusChangeTime = 0;
		_thisWeekStartTime = 0;
		// The -1 values mark the schedule as unset until SetTime copies real values in;
		// MakeStatusInfo keeps the status CLOSED while _maxWinningCount is not above zero.
		_allowedLoseCount = -1;
		_maxWinningCount = -1;
		_startDayOfWeek = -1;
		_startHour = -1; 
		_endDayOfWeek = -1;
		_endHour = -1;
		_rewardDay = -1;
		_rewardStartHour = -1;

		// Adding these epoch ticks to seconds multiplied by TicksPerSecond turns a Unix-second
		// value into a UTC DateTime, which is how every weekday lookup below is done.
		DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		_baseTimeTick = baseTime.Ticks;

		_coTimer = null;

		for(int i = 0; i < _isNewWeeklyRecord.Length; ++i)
        {
			_isNewWeeklyRecord[i] = false;
		}

		ResetLastWeekRewardInfo();
	}

#region GAME META DATA

	public const Define.CLASS_TYPE MINIMUM_CLASS_TYPE = Define.CLASS_TYPE.PROFESSIONAL;

	private bool _bTimeDataLoaded;
	private Status _curStatus;
	private long _nextStatusChangeTime;
	private long _thisWeekStartTime;
	private long _todayStartTime;
	private long _nextStartTime;
	private int _allowedLoseCount;
	private int _maxWinningCount;

	private int _startDayOfWeek;
	private int _startHour;
	private int _endDayOfWeek;
	private int _endHour;
	private int _rewardDay;
	private int _rewardStartHour;

	private long _baseTimeTick;
	private Coroutine _coTimer;
    #endregion GAME_META_DATA

    #region GETTER, SETTER
    public long ThisWeekStartTime
    {
        get { return _thisWeekStartTime; }
    }
    public long TodayStartTime
    {
        get { return _todayStartTime; }
    }
    public long NextStartTime
    {
        get { return _nextStartTime; }
    }
    public int AllowedLoseCount
    {
        get { return _allowedLoseCount; }
    }
    public int MaxWinningCount
    {
        get { return _maxWinningCount; }
    }

    #endregion GETTER, SETTER

	/// <summary>
	/// The packet is cast with as and used directly. The loaded flag is set before MakeStatusInfo
	/// because that method returns CLOSED while the flag is false.
	/// </summary>
	public void SetTime(ObveVik.PacketWrapper pw)
	{
        ObveVik.Packet.PacketReceiveWinningStreaksInfo receivePacket = pw._ReceivePacket as ObveVik.Packet.PacketReceiveWinningStreaksInfo;

        _startDayOfWeek = receivePacket.start_day;
        _startHour = receivePacket.start_hour;
        _endDayOfWeek = receivePacket.end_day;
        _endHour = receivePacket.end_hour;
        _rewardDay = receivePacket.reward_day;
        _rewardStartHour = receivePacket.reward_start_hour;
		_allowedLoseCount = receivePacket.allow_lose_count;
		_maxWinningCount = receivePacket.max_winning_count;

		_bTimeDataLoaded = true;
		MakeStatusInfo();
	}
	/// <summary>
	/// Weekdays follow DayOfWeek numbering, with Sunday as 0. When end is not greater than start,
	/// the window wraps past Saturday, so a day counts if it is at or before end, or at or after
	/// start.
	/// </summary>
	public void MakeStartTime()
	{
		long now = TimeManager.NowDayTime();
		DateTime thisDay = new DateTime(now * TimeSpan.TicksPerSecond + _baseTimeTick);
		int thisDayOfWeek = ((int)(thisDay.DayOfWeek));

		// Example: with start day 1 and start hour 9, the week start is Sunday plus 86400 plus
		// 32400 seconds. If that lies in the future, the week start steps back seven days so it is
		// never after now.
		long sunday00OfThisWeekTime = now - thisDayOfWeek * 86400;
		_thisWeekStartTime = sunday00OfThisWeekTime + _startDayOfWeek * 86400 + _startHour * 3600;
		if(_thisWeekStartTime > TimeManager.GetCurrntUTCTime())
        {
			_thisWeekStartTime -= 7 * 86400;
		}
		_todayStartTime = 0;
		// Keeps the last day, up to now, whose weekday is in the window. _todayStartTime therefore
		// carries the start-hour offset and stays 0 when no such day exists.
		for(int i = 0; i < 7; ++i)
        {
			long day = _thisWeekStartTime + 86400 * i;
			if(day > TimeManager.GetCurrntUTCTime())
            {
				break;
			}
			DateTime toDay = new DateTime(day * TimeSpan.TicksPerSecond + _baseTimeTick);
			if(_endDayOfWeek > _startDayOfWeek)
            {
				if(_startDayOfWeek <= (int)toDay.DayOfWeek && (int)toDay.DayOfWeek <= _endDayOfWeek)
                {
					_todayStartTime = day;
				}
			}
			else
            {
				if( (int)(toDay.DayOfWeek) <= _endDayOfWeek || _startDayOfWeek <= (int)toDay.DayOfWeek)
                {
					_todayStartTime = day;
				}
			}
		}

		_nextStartTime = 0;
		// Steps forward from today's start and takes the first later day whose weekday is in the
		// window. The result is 0 if none of the seven steps qualifies.
		for(int i = 0; i < 7; ++i)
		{
			long day = _todayStartTime + 86400 * i;
			if(day <= TimeManager.GetCurrntUTCTime())
            {
				continue;
			}
			DateTime toDay = new DateTime(day * TimeSpan.TicksPerSecond + _baseTimeTick);
			if(_endDayOfWeek > _startDayOfWeek)
			{
				if(_startDayOfWeek <= (int)toDay.DayOfWeek && (int)toDay.DayOfWeek <= _endDayOfWeek)
				{
					_nextStartTime = day;
					break;
				}
			}
			else
			{
				if( (int)(toDay.DayOfWeek) <= _endDayOfWeek || _startDayOfWeek <= (int)toDay.DayOfWeek)
				{
					_nextStartTime = day;
					break;
				}
			}
		}
	}
	public void MakeStatusInfo()
	{
		if(false == _bTimeDataLoaded || 0 >= _maxWinningCount)
        {
			_curStatus = Status.STATUS_CLOSED;
			_nextStatusChangeTime = 0;
			return;
		}

		MakeStartTime();

		long nowDay = TimeManager.NowDayTime();
		long now = TimeManager.GetCurrntUTCTime();
		DateTime dateTime = new DateTime(TimeManager.GetCurrntUTCTime() * TimeSpan.TicksPerSecond + _baseTimeTick);
		int currentWeek = ((int)(dateTime.DayOfWeek));
		int currentHour = dateTime.Hour;

		// STOPPED means outside the window's days, or before the start hour on the first day, or
		// at or after the end hour on the last day. Inside the days, hours outside start..end give
		// CLOSED.
		if(_endDayOfWeek > _startDayOfWeek)
		{
			if(_startDayOfWeek > currentWeek || currentWeek > _endDayOfWeek || (_startDayOfWeek == currentWeek && _startHour > currentHour) || (_endDayOfWeek == currentWeek && _endHour <= currentHour))
			{
				_curStatus = Status.STATUS_STOPPED;
			}
			else if(_startDayOfWeek <= currentWeek && currentWeek <= _endDayOfWeek && _startHour <= currentHour && currentHour < _endHour)
			{
				_curStatus = Status.STATUS_OPENED;
			}
			else
			{
				_curStatus = Status.STATUS_CLOSED;
			}
		}
		else
		{
			// In the wrapped case, && binds tighter than ||, so the first test is a weekday
			// strictly between end and start.
			if(currentWeek < _startDayOfWeek && _endDayOfWeek < currentWeek || (_startDayOfWeek == currentWeek && _startHour > currentHour) || (_endDayOfWeek == currentWeek && _endHour <= currentHour))
			{
				_curStatus = Status.STATUS_STOPPED;
			}
			else if(_startDayOfWeek <= currentWeek || currentWeek <= _endDayOfWeek)
			{
				if(_startHour <= currentHour && currentHour < _endHour)
				{
					_curStatus = Status.STATUS_OPENED;
				}
				else
				{
					_curStatus = Status.STATUS_CLOSED;
				}
			}
			else
			{
				_curStatus = Status.STATUS_CLOSED;
			}
		}

		// Looks at up to eight days from nowDay, skipping days outside the window. If no candidate
		// lies in the future, _nextStatusChangeTime keeps its earlier value.
		for(int i = 0; i <= 7; ++i)
        {
			long day = nowDay + i * 86400;
			DateTime toDay = new DateTime(day * TimeSpan.TicksPerSecond + _baseTimeTick);
			if(_endDayOfWeek > _startDayOfWeek)
			{
				if(_startDayOfWeek > (int)(toDay.DayOfWeek) || (int)(toDay.DayOfWeek) > _endDayOfWeek)
				{
					continue;
				}
			}
			else
			{
				if(_endDayOfWeek < (int)(toDay.DayOfWeek) && (int)(toDay.DayOfWeek) < _startDayOfWeek)
				{
					continue;
				}
			}

			long start = day + _startHour * 3600;
			long end = day + _endHour * 3600;

			// When start is not before end, the later end is checked first, so the nearer boundary
			// in the future is chosen.
			if(start < end)
			{
				if(start > now)
				{
					_nextStatusChangeTime = start;
					break;
				}
				else if(end > now)
				{
					_nextStatusChangeTime = end;
					break;
				}
			}
			else
			{
				if(end > now)
				{
					_nextStatusChangeTime = end;
					break;
				}
				else if(start > now)
				{
					_nextStatusChangeTime = start;
					break;
				}
			}
		}
		
	}

	/// <summary>
	/// The coroutine is started by name only once; the stored handle stops later enables from
	/// starting a second timer.
	/// </summary>
	void OnEnable() 
	{
		if(null == _coTimer)
        {
			_coTimer = StartCoroutine("CoTimer");
		}
	}

	IEnumerator CoTimer()
	{
		while(true)
		{
			// Waits without recomputing until a schedule is loaded and a change time exists. After
			// that, status is recomputed every second and not only when the change time passes.
			if(false == _bTimeDataLoaded
				|| 0 >= _maxWinningCount
				|| 0 == _nextStatusChangeTime)
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}

			MakeStatusInfo();
			yield return new WaitForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Users the game record get packet ok.
	/// Need to check TimeData, after packet PacketReceiveWinningStreaksInfo
	/// </summary>
	public void OnUpdateUserGameRecord()
	{
		// The status is refreshed before the weekly-record check reads the new user record.
		MakeStatusInfo();
		LoadWinningStreaksWeeklyRecord();
	}

	/// <summary>
	/// Gets the current status.
	/// </summary>
	/// <returns>The current status.</returns>
	public Status GetCurrentStatus()
	{
		return _curStatus;
	}

	public long GetStatusRemainTime()
	{
		if(false == _bTimeDataLoaded || 0 >= _maxWinningCount || 0 == _nextStatusChangeTime)
        {
			return 0;
		}

		// Clamped at zero, so a change time 5 seconds in the past reports 0 and not -5.
		return System.Math.Max( 0, _nextStatusChangeTime - TimeManager.GetCurrntUTCTime());
	}

	public long GetNextStatusTime()
	{
		if(false == _bTimeDataLoaded || 0 >= _maxWinningCount || 0 == _nextStatusChangeTime)
		{
			return 0;
		}

		return _nextStatusChangeTime;
	}

	public int GetDailyMaxCount()
    {
		// A daily count is valid only for the day whose start time was stamped on the record; a
		// stale record reads as 0.
		if(GameGlobal.Instance().gameRecordInfo.winningStreaksDailyTime != _todayStartTime)
        {
			return 0;
        }
		return GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount;
	}

	public int GetWeeklyMaxCount()
	{
		if(GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyTime != _thisWeekStartTime)
        {
			return 0;
		}
		return GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyBestCount;
	}

	public int GetTodayDefeatedCount()
	{
		if(GameGlobal.Instance().gameRecordInfo.winningStreaksDailyTime != _todayStartTime)
		{
			return 0;
		}
		return GameGlobal.Instance().gameRecordInfo.winningStreaksDailyLosingCount;
	}

	public bool IsTodayAllDefeated()
	{
		if(GameGlobal.Instance().gameRecordInfo.winningStreaksDailyTime != _todayStartTime)
		{
			return false;
		}
		// The check is strictly greater than, so with 2 allowed losses the third loss makes the
		// day all defeated.
		return GameGlobal.Instance().gameRecordInfo.winningStreaksDailyLosingCount > _allowedLoseCount;
	}


	// LAST WEEK REWARD INFO

	public void SetLastWeekRewardInfo(long startTime, int winningCount)
    {
		_lastWeekRewardStartTime = startTime;
		_lastWeekRewardWinningCount = winningCount;
	}

	public void ResetLastWeekRewardInfo()
    {
		_lastWeekRewardStartTime = 0;
		_lastWeekRewardWinningCount = 0;
	}

	/// <summary>
	/// Only the count is returned; the stored start time is not read by any method here.
	/// </summary>
	public int GetLastWeekRewardInfo()
    {
		return _lastWeekRewardWinningCount;
    }

	private long _lastWeekRewardStartTime;
	private int _lastWeekRewardWinningCount;

	// NEW RECORD POPUP CONTROLER

	private bool[] _isNewWeeklyRecord = new bool[(int)NEW_WEEKLY_RECORD_CHECKER_TYPE.END];

	private void SaveWinningStreaksWeeklyRecord(long weekStartTime, long dayStartTime, int winningCount)
    {
		string prefsKey = PlayerPrefsKey.WINNING_STREAKS_WEEKLY_RECORD;

		// Stored as "week,day,count", the layout LoadWinningStreaksWeeklyRecord splits on commas.
		string value = weekStartTime + "," + dayStartTime + "," + winningCount;

		PlayerPrefs.SetString(prefsKey, value);
	}

	public void LoadWinningStreaksWeeklyRecord()
    {
		string prefsKey = PlayerPrefsKey.WINNING_STREAKS_WEEKLY_RECORD;

		// A missing key yields "0,0,0". A value without exactly three parts leaves all three at 0,
		// and a part that fails TryParse becomes 0.
		string value = PlayerPrefs.GetString(prefsKey, "0,0,0");

		string[] valueSplit = value.Split(',');

		long weekStartTime = 0;
		long dayStartTime = 0;
		int weeklyRecord = 0;

		if(3 == valueSplit.Length)
		{
			long.TryParse(valueSplit[0], out weekStartTime);
			long.TryParse(valueSplit[1], out dayStartTime);
			int.TryParse(valueSplit[2], out weeklyRecord);
		}

		bool isNewRecord = false;

		// In a new week any best of 1 or more reached by today's count is new. In the same week it
		// must also beat the saved count. Example: saved 4, today 5, best 5 means new and 5 is
		// saved, so the next load with 5 is not new.
		if(weekStartTime != GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyTime)
		{
			if(GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount == GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyBestCount && 1 <= GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount)
			{
				isNewRecord = true;
			}
		}
		else
		{
			if(GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount == GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyBestCount && 1 <= GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount
				&& GameGlobal.Instance().gameRecordInfo.winningStreaksDailyCount > weeklyRecord)
			{
				isNewRecord = true;
			}
		}

		// Every checker gets the same result, so each popup site can consume it on its own.
		for(int i = 0; i < _isNewWeeklyRecord.Length; ++i)
        {
			_isNewWeeklyRecord[i] = isNewRecord;
        }

		if(isNewRecord)
        {
			SaveWinningStreaksWeeklyRecord(GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyTime, GameGlobal.Instance().gameRecordInfo.winningStreaksDailyTime, GameGlobal.Instance().gameRecordInfo.winningStreaksWeeklyBestCount);
        }
	}

	public bool IsNewWeeklyRecord(NEW_WEEKLY_RECORD_CHECKER_TYPE checkerType)
    {
		// Read-and-clear: each checker sees a given true only once.
		bool ret = _isNewWeeklyRecord[(int)checkerType];
		_isNewWeeklyRecord[(int)checkerType] = false;
		return ret;
	}

	public void SetNewWeeklyRecordForTest(bool value)
    {
		for (int i = 0; i < _isNewWeeklyRecord.Length; ++i)
		{
			_isNewWeeklyRecord[i] = value;
		}
	}

	// for ingame
	public void CheckWinningStreaksModeForIngame(USER_GAME_RECORD oldData, USER_GAME_RECORD newData)
    {
		// The flag is cleared first, so it is true only in the game scene and only when one of the
		// tests below passes.
		GameGlobal.Instance()._isWinningStreaksMode = false;

		if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
		{
			bool isTodayWinningStreaksPlaying = (oldData.winningStreaksDailyTime == WinningStreaksManager.instance.TodayStartTime);
			bool isTodayWinningStreaksPlayingAfterPlay = (newData.winningStreaksDailyTime == WinningStreaksManager.instance.TodayStartTime);

			// Wins plus losses gives the number of attempts today, so an attempt shows as a rise
			// in this total.
			int todayWinningStreaksPlayCountBefore = oldData.winningStreaksDailyCount + oldData.winningStreaksDailyLosingCount;
			int todayWinningStreaksPlayCountAfter = newData.winningStreaksDailyCount + newData.winningStreaksDailyLosingCount;

			// 도전모드를 시도했었고(win or loss), 이번 게임에서도 시도했을 경우
			if (isTodayWinningStreaksPlaying && isTodayWinningStreaksPlayingAfterPlay && todayWinningStreaksPlayCountAfter > todayWinningStreaksPlayCountBefore)
			{
				GameGlobal.Instance()._isWinningStreaksMode = true;
			}

			// 오늘 처음으로 도전모드를 시도해서 이번 게임에 체크한 경우
			if (!isTodayWinningStreaksPlaying && isTodayWinningStreaksPlayingAfterPlay && todayWinningStreaksPlayCountAfter == 1)
			{
				GameGlobal.Instance()._isWinningStreaksMode = true;
			}
		}
	}
}
