using UnityEngine;

/// <summary>
/// The "content opened" effect (the lock breaking on a button whose content the player's level opens):
/// it plays once for each content and account. Whether it played is kept in PlayerPrefs, so it does not
/// play again after a restart.
/// </summary>
public partial class ContentOpenEventManager : Singleton<ContentOpenEventManager>
{
	const string _prefsKeyFormat = "CONTENT_OPEN_EFFECT_{0}_{1}";

	/// <summary>Whether the opening effect of the content has still to be shown to this account.</summary>
	public bool EnableShowOpenEffect(Type type)
	{
		return PlayerPrefs.GetInt(GetPrefsKey(type), 0) == 0;
	}

	/// <summary>Marks the opening effect of the content as shown.</summary>
	public void SetOpenEffectState(Type type)
	{
		PlayerPrefs.SetInt(GetPrefsKey(type), 1);
		PlayerPrefs.Save();
	}

	static string GetPrefsKey(Type type)
	{
		return string.Format(_prefsKeyFormat, GameGlobal.Instance()._account_Seq, (int)type);
	}
}
