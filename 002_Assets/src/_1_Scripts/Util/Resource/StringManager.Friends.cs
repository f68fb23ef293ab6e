// The project's string table, friend list and crafting part (the project's own StringManager, missing from the
// sources, written from the friend list row and the crafting list row, the callers): how long ago a friend was
// last connected, and a remaining time as hours and minutes.
using System;

public partial class StringManager
{
	/// <summary>Seconds ago as the largest whole unit, minutes under an hour (TimeToStrMinBefore).</summary>
	public string TimeToStrHourBefore(long seconds)
	{
		return TimeToStrMinBefore(seconds);
	}

	/// <summary>Seconds as hours:minutes.</summary>
	public string TimeToStrHM(long seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		return string.Format("{0:00}:{1:00}", (int)span.TotalHours, span.Minutes);
	}
}
