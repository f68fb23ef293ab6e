// Stand-in of the publisher SDK's Google Play Games service (namespace Welmeza.PlayGameService, beside the
// game's own enums of that namespace): sign-in succeeds with the local account; achievement progress and
// leaderboard scores are kept in memory; the achievement and leaderboard screens draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welmeza.PlayGameService
{
	public static class JoyplePlayGameService
	{
		static bool s_signedIn;
		static readonly Dictionary<string, double> s_progress = new Dictionary<string, double>();
		static readonly Dictionary<string, long> s_bestScores = new Dictionary<string, long>();

		public static void SignIn(Action<bool, JoypleException> callback)
		{
			s_signedIn = true;
			callback?.Invoke(true, null);
		}

		public static bool IsSignIn() { return s_signedIn; }

		static bool Check(Action<bool, JoypleException> callback)
		{
			if (s_signedIn) return true;
			callback?.Invoke(false, new JoypleException(-1, "not signed in to Play Games"));
			return false;
		}

		public static void ReportProgress(string achievementId, double percent, Action<bool, JoypleException> callback)
		{
			if (!Check(callback)) return;
			s_progress.TryGetValue(achievementId ?? "", out var old);
			s_progress[achievementId ?? ""] = Math.Max(old, Math.Min(100.0, percent));
			callback?.Invoke(true, null);
		}

		public static void ReportScore(long score, string leaderboardId, Action<bool, JoypleException> callback)
		{
			if (!Check(callback)) return;
			if (!s_bestScores.TryGetValue(leaderboardId ?? "", out var best) || score > best) s_bestScores[leaderboardId ?? ""] = score;
			callback?.Invoke(true, null);
		}

		public static void ShowAchievementsUI(Action<bool, JoypleException> callback)
		{
			if (!Check(callback)) return;
			Debug.Log("[PlayGames] achievements: " + s_progress.Count + " reported");
			callback?.Invoke(true, null);
		}

		public static void ShowLeaderboardUI(string leaderboardId, Action<bool, JoypleException> callback)
		{
			if (!Check(callback)) return;
			s_bestScores.TryGetValue(leaderboardId ?? "", out var best);
			Debug.Log("[PlayGames] leaderboard " + leaderboardId + ": best " + best);
			callback?.Invoke(true, null);
		}
	}
}
