// The project's string table, friend list and crafting part (the project's own StringManager, missing from the
// sources, written from the friend list row and the crafting list row, the callers): how long ago a friend was
// last connected, and a remaining time as hours and minutes.
using System;

public partial class StringManager
{
	/// <summary>Seconds ago in hours (at least one) under a day, in days after.</summary>
	public string TimeToStrHourBefore(long seconds)
	{
		seconds = Math.Max(0, seconds);
		if (seconds < 86400)
			return GetString("time_hour_before", Math.Max(1, seconds / 3600));
		return GetString("time_day_before", seconds / 86400);
	}

	/// <summary>Seconds as hours:minutes.</summary>
	public string TimeToStrHM(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		return string.Format("{0:00}:{1:00}", (int)span.TotalHours, span.Minutes);
	}
}
