// The game's global state, guild and SNS part (the project's own GameGlobal, missing from the sources, written
// from GUIGuildInfo and Account_Overlap_Popup, the callers): whether the national flag popup was opened for the
// guild's flag, and the owner's SNS link after an account merge.
using UnityEngine;

public partial class GameGlobal
{
	/// <summary>The national flag popup was opened to set the guild's flag (not the owner's).</summary>
	public static bool IsGuildFlag = false;

	/// <summary>The owner's account is now linked to his SNS (Facebook) account or no more: the next login goes
	/// through it (util.GetUserSnsType reads the login mode).</summary>
	public void UpdateMySns(bool connected)
	{
		int mode = PlayerPrefs.GetInt(PlayerPrefsKey.LOGIN_MODE);
		if (connected)
			PlayerPrefs.SetInt(PlayerPrefsKey.LOGIN_MODE, (int)Define.LOGIN_MODE.FACEBOOK);
		else if (mode == (int)Define.LOGIN_MODE.FACEBOOK)
			PlayerPrefs.SetInt(PlayerPrefsKey.LOGIN_MODE, (int)Define.LOGIN_MODE.GUEST);
		PlayerPrefs.Save();
	}
}
