// Stand-in of the HockeyApp Android plugin (crash reports, feedback, beta updates): no HockeyApp service is
// reached; the feedback form and the update check only say so in the log.
using UnityEngine;

public static class HockeyAppAndroid
{
	public static void ShowFeedbackForm()
	{
		Debug.Log("[HockeyApp] feedback form: no HockeyApp service here");
	}

	public static void CheckForUpdate()
	{
		Debug.Log("[HockeyApp] update check: no HockeyApp service here");
	}
}
