using UnityEngine;
using GodLib;

/// <summary>
/// The game's global state, debug part: the switches the debug console's commands set (DebugConsole)
/// and that the game's screens read.
/// </summary>
public partial class GameGlobal
{
	/// <summary>The dice class the ingame dice are set up with ("diceclass 1~6"); 0 = the dice of the player's equipment.</summary>
	public static int diceClassNum = 0;

	/// <summary>Set by "diceclass 0": the ingame dice go back to the equipment's once (ingame_main clears it).</summary>
	public static bool IsClassChange = false;

	/// <summary>Open spec mode ("openspec 1"; kept in PlayerPrefs IS_OPENSPEC_MODE by the console).</summary>
	public static bool IsOpenSpec = false;

	/// <summary>Developing mode ("developing 1"): screens show their unfinished parts.</summary>
	public static bool IsDeveloping = false;

	/// <summary>"restoretest 1": the client reconnects without telling the game server of a bought item.</summary>
	public bool _dbgRestoreItemTest;

	/// <summary>"fixchar n": the ingame character prefab INGAME_CHARACTER_{n:D2} for every player; -1 = each player's own.</summary>
	public int fixCharID = -1;

	/// <summary>"fcs 0|1|2": how scenes change (0 = normally).</summary>
	public int _FastChangeScene;

	/// <summary>"loginserverjoypleskip pw": the password argument added to the login server address.</summary>
	public string _JoypleSkipPassWord = string.Empty;

	/// <summary>Lays out the UI roots of the current screens for the screen size again (GUIUpdateResolution).</summary>
	public void ForceUpdateResolution()
	{
		foreach (GUIUpdateResolution gui in FindObjectsOfType<GUIUpdateResolution>())
		{
			gui.UpdateResolution();
		}
	}

	/// <summary>Deletes everything kept in PlayerPrefs ("deleteplayerprefs").</summary>
	public static void DeleteAllPlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		MLog.Log("GameGlobal.DeleteAllPlayerPrefs");
	}
}
