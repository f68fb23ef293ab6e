/*
 * Runs the startup splash. Awake clears loaded bundle state, and Start loads the language setting,
 * starts SDK setup and waits for a storage permission. It then clamps the Japanese font reduction,
 * starts the logo display and the remaining SDK initialization side by side, and instantiates the
 * update logic prefab. The logo coroutine plays a full-screen movie, shows two logo widgets in
 * turn and may open a video popup. It leaves for scene_update only once the MOVIE_OPENNING
 * preference exists, InitSDKs has set _isSDKInit and the bundle fonts are loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using GodLib;
using Welmeza;

public class Splash : MonoBehaviour 
{
	[SerializeField]
	private UIWidget _widgetJoy;
	[SerializeField]
	private UIWidget _widgetCytavik;
	[SerializeField]
	private int _japan_font_reduce;
	/// <summary>
	/// Set only at the end of InitSDKs. ShowCytavikCI polls it before leaving the splash.
	/// </summary>
	private bool _isSDKInit;

	private void Awake() {		
		// ベースAssetBundle読み込み状態クリア.
		ResourceManager.Clear();		
	}
	
	private IEnumerator Start() {		

		ResourceManager.LoadLangType();
		StartCoroutine("InitDradevo");

		//権限リクエスト
		DradevoController.instance.RequestPermission("WRITE_EXTERNAL_STORAGE");
		yield return StartCoroutine(DradevoController.instance.WaitPermissionGranted("WRITE_EXTERNAL_STORAGE"));

		SystemManager tmpSystem		= SystemManager.Instance();
		MemoryWarningReciever tmp	= Singleton<MemoryWarningReciever>.instance;

		GameGlobal tmpGlobal		= GameGlobal.Instance();
		// Values outside 1 to 19 fall back to 5. For example, 0 or 25 becomes 5, while 12 is kept.
		if ( _japan_font_reduce <= 0 || _japan_font_reduce >= 20) 
		{
			_japan_font_reduce = 5;
		}
		GameGlobal.ReduceFontJP 	= _japan_font_reduce;


		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// ShowCI and InitSDKs run at the same time. The scene change polls _isSDKInit, so it waits
		// for InitSDKs to finish.
		StartCoroutine(ShowCI());
		StartCoroutine(InitSDKs());

		// Instantiated without waiting for either coroutine, and unparented so it sits at the
		// scene root.
		var prefab			= Resources.Load("ExcludeAssetBundle/UpdateLogic") as GameObject;
		GameObject goUpdateLogic	= Instantiate(prefab) as GameObject;
		goUpdateLogic.transform.parent = null;
		
		yield break;
	}

	private IEnumerator InitDradevo()
	{
		DradevoSettings.ForceAppKey  				= DradevoInfoSettings.ClientSecretKey;
		DradevoSettings.ForceGameCode				= DradevoInfoSettings.GameCode;
		DradevoSettings.LogLevel logLevel			= DradevoSettings.LogLevel.DEBUG;
		string branchServerURL 						= WebDefineURL.DradevoBranchServer_LIVE;

		// This branch always replaces the initial values. Non-live builds use the QA server with
		// debug logging, and live builds use the live server with release logging.
		if (BuildSetting._isLiveBinary == false)
		{
			branchServerURL = WebDefineURL.DradevoBranchServer_QA;
			logLevel		= DradevoSettings.LogLevel.DEBUG;
		}
		else 
		{
			branchServerURL = WebDefineURL.DradevoBranchServer_LIVE;
			logLevel		= DradevoSettings.LogLevel.RELEASE;
		}

		// Dradevo Branch sdk 初期化.
		DradevoController.instance.SetDradevoGlobalInfoSdkConfig(branchServerURL, logLevel);	

		WebNetworkMgr.instance.CheckMCCnRequest();
		yield break;
	}

	private IEnumerator ShowCI()
	{
		// Serialized references are looked up by child name only when left unassigned.
		if (_widgetJoy == null)
		{
			_widgetJoy = util.Find(gameObject, "welmeza_ci", false).GetComponent<UIWidget>();
		}
		if (_widgetCytavik == null)
		{
			_widgetCytavik = util.Find(gameObject, "cytavik_ci", false).GetComponent<UIWidget>();
		}

		yield return StartCoroutine(CoPlayGoogleCI());

		yield break;
	}

	private IEnumerator CoPlayGoogleCI() {
		yield return StartCoroutine(ShowGoogleMovie());
		yield return StartCoroutine(ShowCytavikCI());
	}

	IEnumerator ShowGoogleMovie()
	{
		// CancelOnInput lets input end the movie. The coroutine itself waits just two frames after
		// the call.
		Handheld.PlayFullScreenMovie("g_splash.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
	}
	
	IEnumerator ShowCytavikCI()		
	{
		
		// The title background is switched to a white texture only when both the object and the
		// texture exist. Otherwise the failure is logged and the sequence goes on.
		GameObject goTitleBg = util.Find(gameObject, "title_bg", false);
		if (goTitleBg != null)
		{
			UITexture titleBg = goTitleBg.GetComponent<UITexture>();
			if (titleBg != null)
			{
				var whiteTexture = ResourceManager.Load("ExcludeAssetBundle/Update_Patch/Sprite/white") as Texture;
				if (whiteTexture != null)
				{
					titleBg.mainTexture = whiteTexture;
				}
				else
				{
					GodLib.MLog.LogCritical("Splash.ShowCytavikCI whiteTexture is Null");
				}
			}
			else
			{
				GodLib.MLog.LogCritical("Splash.ShowCytavikCI titleBg is Null");
			}
		}

		GameObject goSplash			= GameObject.Find("UI Root");
		UIWidget cytavikCi			= null;
		UIWidget welmezaCi			= null;

		if (goSplash != null)
		{
			cytavikCi					= util.Find(goSplash, "cytavik_ci", false).GetComponent<UIWidget>();
			welmezaCi				= util.Find(goSplash, "welmeza_ci", false).GetComponent<UIWidget>();

			// Shows the first logo for 1.5 s, then the second for 1 s. If either widget is
			// missing, the timed display is skipped and only logged.
			if (cytavikCi != null && welmezaCi != null)
			{
				cytavikCi.alpha		= 1f;			
				yield return new WaitForSeconds(1.5f);
				cytavikCi.alpha		= 0f;
				welmezaCi.alpha		= 1f;
				yield return new WaitForSeconds(1f);
			}
			else
			{
				if (cytavikCi == null)
					GodLib.MLog.LogCritical("Splash.ShowCytavikCI cytavikCi is Null");
				if (welmezaCi == null)
					GodLib.MLog.LogCritical("Splash.ShowCytavikCI welmezaCi is Null");
			}
		}
		else
		{
			GodLib.MLog.LogCritical("Splash.ShowCytavikCI goSplash is Null");
		}
		

		//CIの表示が終わると、動画の表示が始まる
		StartCoroutine ("MovieStart");

		//ムービーの表示が終わる
		if (GameGlobal.Instance().movieTexture != null && GameGlobal.Instance().movieTexture.movieTexture != null)
		{
			// Loops while the flag is absent and the movie has either not moved from position 0 or
			// is not playing, so it ends once the flag is stored or playback is under way.
			while( ! PlayerPrefs.HasKey("MOVIE_OPENNING") && (GameGlobal.Instance().movieTexture.movieTexture.PlayPosition == 0 || ! GameGlobal.Instance().movieTexture.movieTexture.IsPlaying))
			{
				yield return new WaitForEndOfFrame();
			}
		}

		// The second logo is hidden during the movie and shown again once MOVIE_OPENNING is
		// stored.
		if (welmezaCi != null)
		{
			welmezaCi.alpha = 0f;
		}
		else
		{
			GodLib.MLog.LogCritical("Splash.ShowCytavikCI welmezaCi is Null #2");
		}

		//MovieがEndされてもOPFが流れなかった場合、MovieOpenningフラグを見てリトライ
		while (!PlayerPrefs.HasKey("MOVIE_OPENNING"))
		{
			yield return new WaitForEndOfFrame();
		}

		if (welmezaCi != null)
		{
			welmezaCi.alpha = 1f;
		}
		else
		{
			GodLib.MLog.LogCritical("Splash.ShowCytavikCI welmezaCi is Null #3");
		}
		
		while (!_isSDKInit)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// The scene loads only after SDK initialization and the internal bundle font data are both
		// done, each polled once per frame.
		while(!ResourceManager._isInternalBundleFontDataLoaded)
		{
			yield return new WaitForEndOfFrame();
		}
        SceneManager.LoadScene("scene_update");
	}

	IEnumerator MovieStart()
	{
		//ムービー有効化
		yield return null;

		int version = 0;
		// Takes the two characters after the first '-', so "-23" gives "23". With no '-', IndexOf
		// returns -1 and the first two characters are used. A failed parse leaves version at 0,
		// and any value below 17 stores MOVIE_OPENNING, which ends the waits in ShowCytavikCI.
		string ver = SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf('-')+1, 2);
		MLog.LogInfo("[Android Version] " + ver);

		int.TryParse(ver,out version);

		if(version < 17)
		{
			PlayerPrefs.SetInt("MOVIE_OPENNING", 1);
		}

		//ムービーを見たかどうかのフラグ
		if (!PlayerPrefs.HasKey("MOVIE_OPENNING"))
		{
			// Shows the video popup for the splash scene. Nothing in this class stores the flag on
			// this path, yet ShowCytavikCI waits for it.
			GameObject goSplash		= GameObject.Find("UI Root");
			PopupInfo popInfo = new PopupInfo();
			popInfo.popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO;
			
			Video_Popup.ARG arg 		= new Video_Popup.ARG();
			arg._SceneType				= GameGlobal.SCENE.SCENE_SPLASH;
			popInfo.arg = arg;
			PopupManager.ShowPopupEx(popInfo);
		}

	}
	

	private IEnumerator InitSDKs() {		

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// After processLoadDex, isInit is polled each frame, and only then does GPGSController
		// initialize and the ExcludeAssetBundle prefab get instantiated.
		loaddex.processLoadDex();
		yield return new WaitForEndOfFrame();
		while (!loaddex.isInit())
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		
		GPGSController.instance.Init();

		GameObject adjustPrefab = Resources.Load<GameObject>("ExcludeAssetBundle/Adjust");
		GameObject adjustGo		= Instantiate(adjustPrefab) as GameObject;

		// Set last, so the scene change also waits for the instantiation above.
		_isSDKInit = true;
	}
	
}
