/// <summary>
/// Holds another user's profile values; the amounts are kept as strings that default to "0".
/// </summary>
public class OverlappedUserInfo
{
	public OverlappedUserInfo()
	{
	}

	public string overlappedUserKey;

	public string nickname;

	public string picture_url;

	public long login_time;

	public string exp = "0";

	public string cash_value = "0";

	public string gold_value = "0";

	public string joy_value = "0";
}
