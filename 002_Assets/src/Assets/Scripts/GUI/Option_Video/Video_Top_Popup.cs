/*
 * Runs the intro movie overlay and its skip controls on top of the separate video popup.
 * Initialize finds the UI parts, registers the back button and starts MovieStart, which loads and
 * plays one clip with OnFinishMovie as its end callback. SetPopupArg picks a layout by scene and
 * relies on fields set in InitComponent, so Initialize must run first. On the splash scene a close
 * tap skips at once and patch progress is polled; elsewhere the first tap shows a hint for two
 * seconds and a second tap inside that window skips. Skipping and finishing both close both video
 * popups, set the MOVIE_OPENNING preference and restore BGM.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class Video_Top_Popup : POPUP_Base
{
    public struct ARG
    {
        public GameGlobal.SCENE _SceneType;
    }

    private ARG _arg;

	/// <summary>
	/// The label under the centre anchor is the hint that ShowText flashes after the first close
	/// tap.
	/// </summary>
	GameObject	_goAnchorCenter;
	UILabel		_uiLabel;

	GameObject	_goAnchorBottom;
	GameObject	_btnSkip;

	UISlider _progress;
	UILabel _progressLabel;

	/// <summary>
	/// True while the two-second hint is showing; a close tap in that window skips the movie
	/// instead of showing the hint again.
	/// </summary>
	bool bTouch;

	protected override void Awake()
	{
		_BindComponent = false;

		base.Awake ();	
	}

	IEnumerator Start()
	{		
		yield return null;
		GameObject board = transform.FindChild ("back_board").gameObject;
		if (board != null)
		{
			NGUITools.SetActive (board, false);	
		}
	}

	void InitComponent()
	{
		_goAnchorCenter = util.Find(gameObject, "Anchor - Center");
		_uiLabel = util.GetComponent<UILabel>(_goAnchorCenter, "Label");
		_goAnchorBottom = util.Find(gameObject, "Anchor - Bottom");

		GameObject goClose = util.Find(_goAnchorCenter, "Button");
		
		UIEventListener.Get(goClose).onClick = OnButton_btn_close;
		// The bottom skip button shares the close handler, so its tap follows the same splash or
		// two-tap rule.
		UIEventListener.Get(util.Find(_goAnchorBottom, "btn_skip")).onClick = OnButton_btn_close;
		_btnSkip = util.Find (_goAnchorBottom, "btn_skip");
		_btnSkip.SetActive (false);

		_progress = util.Find(_goAnchorBottom, "Install_Progress_Bar").GetComponent<UISlider> ();
		_progressLabel = util.Find (_progress.gameObject, "Label").GetComponent<UILabel> ();
		_progress.gameObject.SetActive (false);

		UpdateFont ();
	}

	public void UpdateFont()
	{
		UILabel[] lbls = gameObject.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel l in lbls)
		{
			l.trueTypeFont = ResourceManager.GetFont(false, false);
		}
	}

	public override void Initialize ()
	{
		base.Initialize();
		InitComponent();

		// The back key is routed by method name to the same close handler as the buttons.
		BackButtonController.instance.AddComponentEvent (this, "OnButton_btn_close");
		StartCoroutine ("MovieStart");
	}

	public override void SetPopupArg (object arg)
	{
		base.SetPopupArg (arg);
		// The argument must be an ARG struct, since it is cast, not tested.
		_arg = (ARG)GetPopupArg ();

		switch (_arg._SceneType)
		{
		case GameGlobal.SCENE.SCENE_LOGIN:
			_goAnchorCenter.SetActive (false);
			_goAnchorBottom.SetActive (true);
			break;
		// Splash hides both progress parts at first; UpdateProgress shows them once the movie is
		// playing and progress is known.
		case GameGlobal.SCENE.SCENE_SPLASH:
			_goAnchorCenter.SetActive (false);
			_uiLabel.gameObject.SetActive (false);
			_goAnchorBottom.SetActive (true);
			_progress.gameObject.SetActive (false);
			_progressLabel.gameObject.SetActive (false);
			StartCoroutine (UpdateProgress ());
			break;
		default:
			_goAnchorCenter.SetActive (true);
			_uiLabel.gameObject.SetActive (false);
			_goAnchorBottom.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Polls every 0.2 seconds by starting a fresh copy of itself. At 100 percent, or when bundle
	/// cache data is not in use, it shows the skip button, hides the bar and stops. Example: a rate
	/// of 45 gives a bar value of 0.45 and the label text "45".
	/// </summary>
	IEnumerator UpdateProgress()
	{
		float progress = ResourceManager.GetPatchAchieveRate();
		if (progress == 100 || ResourceManager._useBundleInfoCacheData==false)
		{
			_btnSkip.SetActive (true);
			_progress.gameObject.SetActive (false);
			yield break;
		}

		if (_progress)
		{
			// The bar is shown only once the movie has started and progress is above zero, so it
			// does not appear over a black screen at 0.
			if (GameGlobal.Instance ().movieTexture.movieTexture.PlayPosition > 0 &&
				_progress.gameObject.activeSelf == false && progress > 0) 
			{			
				_progress.gameObject.SetActive (true);
			}
			_progress.value = (float)progress * 0.01f;
		}

		// The label text is set only after the bundle font data has loaded.
		if (_progressLabel && ResourceManager._isInternalBundleFontDataLoaded) 
		{
			if (GameGlobal.Instance ().movieTexture.movieTexture.PlayPosition > 0) 
			{
				if (_progressLabel.gameObject.activeSelf == false)
				{
					_progressLabel.gameObject.SetActive (true);
				}
				_progressLabel.text = Convert.ToInt32 (progress).ToString ();
			}
		}

		yield return new WaitForSeconds (0.2f);
		StartCoroutine (UpdateProgress ());
	}




	void OnButton_btn_close(GameObject btnobj)
	{
		if (_arg._SceneType == GameGlobal.SCENE.SCENE_SPLASH)
		{
			OnSkipMovie ();
		}
		else
		{
			if (bTouch == false)
			{
				bTouch = true;
				// Stopping first means a restarted hint never overlaps an older timer that would
				// reset bTouch early.
				StopCoroutine ("ShowText");
				StartCoroutine ("ShowText");
			}
			else
			{
				OnSkipMovie ();
			}	
		}

	}

	IEnumerator MovieStart()
	{
		// Three end-of-frame waits let the popup finish laying out before the back board is hidden
		// and the movie starts.
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();

		transform.FindChild ("back_board").gameObject.SetActive (false);

		//movie load
		List<string> movieList = new List<string>();
		movieList.Add ("intro.ogv");

		MovieTextureEx movieTexture = GameGlobal.Instance ().movieTexture;
		movieTexture.LoadMovieList (movieList.AsEnumerable (), OnFinishMovie);

		// BGM volume is lowered to 0.2 while the movie plays.
		SoundManager.instance.SetVolume (0.2f);

		// One frame passes between loading the list and playing it.
		yield return null;

		movieTexture.PlayMovieList ();
		movieTexture.ResizePlanePatch (1.09f, 0.613f, 1);
		movieTexture.SetPlanePos (0, 0);


		UICamera.isEnableInput = true;
		SoundManager.instance._MuteBGM = false;
	}

	void OnSkipMovie()
	{
		SoundManager.instance.StopBGM ();
		//movie Stop
		MovieTextureEx movieTexture = GameGlobal.Instance ().movieTexture;
		movieTexture.StopMovie ();

		movieTexture.ResizePlanePatch (1.09f, 0.613f, 1);
		movieTexture.SetPlanePos (0, 0);

		// A stored BGMSet of 0 means not muted; any other value mutes.
		SoundManager.instance._MuteBGM = PlayerPrefs.GetInt ("BGMSet") == 0 ? false : true;
		SoundManager.instance.Play(new SoundInfo() { isBGM = true, soundName = "Sound/BGM_Lobby", isFadeOut = true });

		Video_Popup step1_movie = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO) as Video_Popup;
		PopupManager.ClosePopupEx (new PopupInfo () { popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO }, step1_movie.gameObject, false);
		PopupManager.ClosePopupEx (new PopupInfo () { popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO_TOP }, gameObject, false);


		// Marks the opening movie as seen.
		PlayerPrefs.SetInt ("MOVIE_OPENNING", 1);

		if (MMT.MobileMovieManager.Instance != null)
		{
			// Reduces the shared count of playing movies, because StopMovie ends playback before
			// the clip reaches its end.
			MMT.MobileMovieManager.Instance.PlayingMovieCount--;
		}
	}

	void OnFinishMovie()
	{
		MovieTextureEx movieTexture = GameGlobal.Instance ().movieTexture;
		movieTexture.ResizePlanePatch (1.09f, 0.613f, 1);
		movieTexture.SetPlanePos (0, 0);

		Video_Popup step1_movie = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO) as Video_Popup;
		PopupManager.ClosePopupEx (new PopupInfo () { popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO }, step1_movie.gameObject, false);
		PopupManager.ClosePopupEx (new PopupInfo () { popupType = PopupManager.POPUPTYPE.OPTION_POPUP_VIDEO_TOP }, gameObject, false);

		PlayerPrefs.SetInt ("MOVIE_OPENNING", 1);

		SoundManager.instance.StopBGM ();

		SoundManager.instance._MuteBGM = PlayerPrefs.GetInt ("BGMSet") == 0 ? false : true;

		// Splash returns to the title BGM from the excluded bundle path; every other scene gets
		// the lobby BGM.
		if (_arg._SceneType == GameGlobal.SCENE.SCENE_SPLASH)
		{
			SoundManager.instance.Play(new SoundInfo() { isBGM = true, soundName = "ExcludeAssetBundle/Sound/BGM_Title", isFadeOut = true });
		} 
		else
		{
			SoundManager.instance.Play(new SoundInfo() { isBGM = true, soundName = "Sound/BGM_Lobby", isFadeOut = true });
		}
	}

	IEnumerator ShowText()
	{		
		NGUITools.SetActive (_uiLabel.gameObject, true);
		yield return new WaitForSeconds (2f);
		NGUITools.SetActive (_uiLabel.gameObject, false);
		bTouch = false;
	}
}
