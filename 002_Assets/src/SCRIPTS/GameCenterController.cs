/*
 * Provides the same find-or-create singleton and shared PlatformControllerBase parenting as
 * GPGSController for a Game Center controller. Login state comes straight from Unity's Social
 * local user, and the score and progress result handlers log the success flag they receive.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GodLib;

public class GameCenterController : MonoBehaviour {
	
	#region Singleton
	private static GameCenterController s_Instance = null;

	/// <summary>
	/// Looks for an existing instance before creating a new GameObject, so at most one is created
	/// through this getter.
	/// </summary>
	public static GameCenterController instance
	{
		get 
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GameCenterController)) as GameCenterController;
				if (s_Instance == null)
				{
					GameObject container = new GameObject();
					container.name = "GameCenterController";
					s_Instance = container.AddComponent(typeof(GameCenterController)) as GameCenterController;
					
					DontDestroyOnLoad (s_Instance);
				}
			}
			
			return s_Instance;
		}
	}
	#endregion	// Singleton
	
	#region MonoBehaviour
	/// <summary>
	/// Puts this object under the same persistent PlatformControllerBase root as GPGSController,
	/// creating that root if no controller has done so yet.
	/// </summary>
	void Awake()
	{
		GameObject Parent = GameObject.Find("PlatformControllerBase");
		if (Parent == null)
		{
			Parent = new GameObject("PlatformControllerBase");
			DontDestroyOnLoad(Parent);
		}
		Parent.transform.localPosition = Vector3.zero;
		Parent.transform.localScale = Vector3.one;
		Parent.transform.localRotation = Quaternion.identity;
		this.transform.parent = Parent.transform;
	}
	#endregion	// MonoBehaviour
	
	public void Init()
	{

	}
	
	public void Login()
	{

	}
	
	public bool IsLogin()
	{
		return Social.localUser.authenticated;
	}
	
	void HandleAuthenticated(bool success)
	{
	}
	
	void HandleFriendsLoaded(bool success)
	{

	}
	
	void HandleAchievementsLoaded(IAchievement[] achievements)
	{
	}
	
	void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
	{
	}
	
	public void ReportProgress(string achievementId, double progress)
	{

	}
	
	void HandleProgressReposted(bool success)
	{
		MLog.Log("HandleProgressReposted : " + success);
	}
	
	public void ShowAchievements()
	{

	}

	public void RepostScore(string leaderboardId, long score)
	{

	}
	
	
	void HandleScoreReported(bool success)
	{
		MLog.Log("HandleScoreReported : " + success);
	}
	
	public void ShowLeaderboard()
	{

	}
}
