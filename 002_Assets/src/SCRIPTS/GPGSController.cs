/*
 * Keeps one persistent component that reaches a play-game service, parented under a shared
 * PlatformControllerBase object in Awake. Login first opens a session and then signs in to the
 * service. The achievement and leaderboard calls return silently unless the service reports a
 * sign-in, and each one only logs its outcome.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Welmeza.PlayGameService;
using GodLib;

public class GPGSController : MonoBehaviour {

	#region Singleton
	private static GPGSController s_Instance = null;
	
	/// <summary>
	/// Reuses any instance already in the scene; otherwise it creates a named GameObject for a new
	/// one and marks it to survive scene loads.
	/// </summary>
	public static GPGSController instance
	{
		get 
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(GPGSController)) as GPGSController;
				if(s_Instance == null)
				{
					GameObject container = new GameObject();
					container.name = "GPGSController";
					s_Instance = container.AddComponent(typeof(GPGSController)) as GPGSController;
					
					DontDestroyOnLoad (s_Instance);
				}
			}
			
			return s_Instance;
		}
	}
	#endregion	// Singleton
	
	public void Init()
	{

	}
	
	public bool IsActive {
		// Reads Unity's Social local user, not the play-game service that IsLogin asks.
		get { return Social.localUser.authenticated; }
	}

	#region Freefire

	const string szLeaderBoardID = "YOUR_LEADERBOARD_ID";
	
	/// <summary>
	/// Finds or creates the shared root that GameCenterController also uses and resets its
	/// transform, so both controllers sit under one object that persists across scenes.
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

	int nScore;
	public bool PGSLogin=false;
	
	public void Login()
	{
		PGSLogin = false;
		// PGSLogin turns true once the sign-in callback runs, whether or not sign-in succeeded. A
		// session that does not open leaves it false.
		JoypleSessionManager.Login(AuthType.GOOGLE_PLUS, delegate(SessionState state, JoypleException exception) {
			if(state == SessionState.OPEN)
			{
				JoyplePlayGameService.SignIn(delegate(bool success, JoypleException exception2)
				                             { 
					MLog.Log( "[JoyplePlayGameService] SignIn - " + success );
					PGSLogin=true;
				});
			}
		});
	}
	
	public bool IsLogin()
	{
		return JoyplePlayGameService.IsSignIn();
	}
	
	public void Achievement_Unlock(string key)
	{
		if(IsLogin() == false)
			return;
		
		// A progress of 100 reports the achievement as fully complete.
		JoyplePlayGameService.ReportProgress(key, 100,
			delegate (bool success, JoypleException exception)
			{
				MLog.Log( "[JoyplePlayGameService] ReportProgress - " + success );
			}
		);
	}
	
	public void ShowAchivement()
	{
		if(IsLogin() == false)
			return;
		
		JoyplePlayGameService.ShowAchievementsUI(delegate (bool success, JoypleException exception)
		                                         {
			MLog.Log( "[JoyplePlayGameService] ShowAchievementsUI - " + success );
		});
	}
	
	public void Leaderboard_SetScore(long score)
	{
		if(IsLogin() == false)
			return;
		
		JoyplePlayGameService.ReportScore(score, szLeaderBoardID,
			delegate (bool success, JoypleException exception)
			{
				MLog.Log( "[JoyplePlayGameService] ReportScore - " + success );
			}
		);
	}
	
	public void ShowLeaderBoard()
	{
		if(IsLogin() == false)
			return;
		
		JoyplePlayGameService.ShowLeaderboardUI(szLeaderBoardID, 
		                                        delegate (bool success, JoypleException exception)
		                                        {
			MLog.Log( "[JoyplePlayGameService] ShowLeaderboardUI - " + success );
		});
	}
	
	public void ApplicationQuit()
	{
		
	}
	#endregion Freefire
}
