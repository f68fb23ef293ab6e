/*
 * Keeps a Unix-seconds clock that starts from a value handed to SetUTCStandard and moves forward
 * with Unity's realtimeSinceStartup, so the current time does not depend on the device clock.
 * Until SetUTCStandard is called, the base is 0 and GetCurrntUTCTime returns whole seconds since
 * startup. The remaining helpers convert between Unix seconds and DateTime. The day helpers build
 * on the converted current time and compare calendar days in UTC.
 */
using System;
using System.Linq;
using GodLib;
using UnityEngine;

public static class TimeManager {
    private static long _UTCStandard = 0;
    public static float _realTimeSinceStartUp = 0;

    /// <summary>
    /// The long cast drops the fractional part: if the standard was set at 12.7s and now is 15.2s,
    /// this returns 2.
    /// </summary>
    public static long runTime { get { return (long)(Time.realtimeSinceStartup - _realTimeSinceStartUp); } }

    public static readonly long MIN_SEC = 60;
    public static readonly long HOUR_SEC = MIN_SEC * 60;
    public static readonly long DAY_SEC = HOUR_SEC * 24;

    public static void SetUTCStandard(long std) {
        _UTCStandard = std;
        _realTimeSinceStartUp = Time.realtimeSinceStartup;
    }

    public static long GetCurrntUTCTime() {
        return _UTCStandard + runTime;
    }

    public static DateTime ToLocalTime(long utcTime) {
        // Device offset between local and UTC clocks, for example +9h adds 32400 seconds before
        // conversion.
        TimeSpan tmpDiff = DateTime.Now - DateTime.UtcNow;
        var utcLocal = utcTime + (long)tmpDiff.TotalSeconds;
        return ToCSharpTime(utcLocal);
    }

    /// <summary>
    /// The epoch has Kind Unspecified, and DateTime subtraction ignores Kind, so the clock fields
    /// of date are read as UTC whatever its Kind; Convert.ToInt64 rounds fractional seconds.
    /// </summary>
    public static long ToUTCTime(this DateTime date) {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        return Convert.ToInt64((date - dtStart).TotalSeconds);
    }

    public static long ToUTCTime(string date_str) {
        // date_str to DateTime
        DateTime date = DateTime.Parse(date_str);
        // Rebuilds the parsed value without milliseconds and marks it Utc, so the parsed clock
        // fields count as UTC as they stand.
        DateTime new_date = new DateTime(date.Year, date.Month, date.Day,
                                         date.Hour, date.Minute, date.Second,
                                         DateTimeKind.Utc);

        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        return Convert.ToInt64((new_date - dtStart).TotalSeconds);
    }

    public static int GetLocalDateDiffMinutesUTC() {
        var utcTime = DateTime.UtcNow;
        var localTime = DateTime.Now;
        var diffTime = localTime - utcTime;

        // Only the Hours and Minutes parts are used, so any whole-day part is dropped; +5:30 gives
        // 330 and -3:30 gives -210, since both parts carry the sign.
        var diffHour = diffTime.Hours;
        var diffMinute = diffTime.Minutes;

        return (diffHour * 60) + diffMinute;
    }

    public static bool IsDayPassed(long checkTime, long fromTime = -1) {
        // A check time of 0 counts as never set, so it always reports a passed day.
        if(checkTime == 0) {
            return true;
        }
        DateTime now;
        if (fromTime == -1) {
            now = ToCSharpTime(GetCurrntUTCTime());
        } else { 
            now = ToCSharpTime(fromTime);
        }
        
        DateTime check = ToCSharpTime(checkTime);

        // Compares UTC calendar fields, not elapsed time: check 23:59 on the 1st and now 00:01 on
        // the 2nd gives true, while a "now" earlier than check gives false.
        if(now.Year > check.Year) {
            return true;
        }
        if(now.Year == check.Year && now.Month > check.Month) {
            return true;
        }
        if(now.Year == check.Year && now.Month == check.Month && now.Day > check.Day) {
            return true;
        }
        return false;
    }

    public static int NowYear() {
        return ToCSharpTime(GetCurrntUTCTime()).Year;
    }

    public static int NowMonth() {
        return ToCSharpTime(GetCurrntUTCTime()).Month;
    }

    public static DateTime ToCSharpTime(long unixTime) {
        return new DateTime(1970, 1, 1, 0, 0, 0, 0)
               .AddSeconds(Convert.ToDouble(unixTime));
    }
    
    /// <summary>
    /// Unix seconds of 00:00 UTC of the current day.
    /// </summary>
    public static long NowDayTime() {
        var now = ToCSharpTime(GetCurrntUTCTime());
        var nowDay = new DateTime(now.Year, now.Month, now.Day);
        var nowDayTime = ToUTCTime(nowDay);
        return nowDayTime;
    }

    public static DayOfWeek NowDayOfWeek() {
        var now = ToCSharpTime(GetCurrntUTCTime());
        return now.DayOfWeek;
    }

    /// <summary>
    /// Unix seconds of the next time the UTC clock reads the given hour: at 15:00 with hour 9 the
    /// result is tomorrow 09:00, and exactly at 09:00 it is today.
    /// </summary>
    public static long ClosestHourTime(long from, int hour) {
        var now = ToCSharpTime(GetCurrntUTCTime());
        var nowDay = new DateTime(now.Year, now.Month, now.Day);

        var hourTime = nowDay.AddHours(hour);
        if(now > hourTime) {
            hourTime = hourTime.AddDays(1);
        }


        var nowDayTime = ToUTCTime(hourTime);
        return nowDayTime;
    }
}
