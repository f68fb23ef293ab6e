// The project's string table, guild and friend part (the project's own StringManager, missing from the sources,
// written from the guild member, guild message, guild ranking and account overlap screens, the callers): how long
// ago a time was, and the ordinal of a rank.
using System;

public partial class StringManager
{
	/// <summary>Seconds ago as the largest whole unit: minutes under an hour (at least one), hours under a day,
	/// days after.</summary>
	public string TimeToStrMinBefore(long seconds)
	{
		seconds = Math.Max(0, seconds);
		if (seconds < 3600)
			return GetString("time_min_before", Math.Max(1, seconds / 60));
		if (seconds < 86400)
			return GetString("time_hour_before", seconds / 3600);
		return GetString("time_day_before", seconds / 86400);
	}

	/// <summary>A rank as an ordinal number: 1st, 2nd, 3rd, 4th, ..., 11th, 12th, 13th, 21st, ...</summary>
	public static string GetOrdinalNumber(long number)
	{
		long lastTwo = Math.Abs(number) % 100;
		long last = Math.Abs(number) % 10;
		string suffix = "th";
		if (lastTwo < 11 || lastTwo > 13)
		{
			if (last == 1)
				suffix = "st";
			else if (last == 2)
				suffix = "nd";
			else if (last == 3)
				suffix = "rd";
		}
		return number + suffix;
	}
}
