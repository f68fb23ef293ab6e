using System.Globalization;

/// <summary>
/// StringManager, missions part: the short form of an amount of money that the mission texts and the
/// screens' small labels show.
/// </summary>
public partial class StringManager
{
	/// <summary>An amount of money in short: below 10,000 with thousands separators, above with K / M / B
	/// (12,345 → "12.3K", 5,000,000 → "5M").</summary>
	public string GetSimpleStringFromMoney(long money, bool forBMFont = true)
	{
		long abs = money < 0 ? -money : money;
		if (abs < 10000)
			return money.ToString("N0", CultureInfo.InvariantCulture);

		double value;
		string unit;
		if (abs >= 1000000000L)
		{
			value = money / 1000000000.0;
			unit = "B";
		}
		else if (abs >= 1000000L)
		{
			value = money / 1000000.0;
			unit = "M";
		}
		else
		{
			value = money / 1000.0;
			unit = "K";
		}
		return (System.Math.Truncate(value * 10) / 10).ToString("0.#", CultureInfo.InvariantCulture) + unit;
	}
}
