using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using GodLib;

/// <summary>
/// The update step between the splash and the login: reads the version server, installs the internal
/// bundles (the splash waits for the fonts), checks and downloads the updated bundles in scene_update,
/// then in scene_clear loads the data and the string table of the current language and goes to the login.
/// A later trip to scene_clear (a language change, a restart) loads them again.
/// </summary>
public class UpdateLogic : MonoBehaviour
{
	public Update_Popup _popup;
	bool _checkUrgentNoticeResult;

	/// <summary>Set when the urgent notice is held down: the notice is ignored.</summary>
	public bool CheckUrgentNoticeResult
	{
		get { return _checkUrgentNoticeResult; }
		set { _checkUrgentNoticeResult = value; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (_popup == null)
			_popup = GetComponentInChildren<Update_Popup>(true);
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	IEnumerator Start()
	{
		_popup.Initialize();
		ResourceManager.LoadExcludeBundleString();

		// the fonts first: the splash waits for them before it loads scene_update, where a version error's popup shows
		yield return StartCoroutine(ResourceManager.CheckInternalBundle());
		yield return StartCoroutine(ResourceManager.InstallInternalBundle("font"));
		ResourceManager._isInternalBundleFontDataLoaded = true;

		yield return StartCoroutine(CoVersionInfo());

		yield return StartCoroutine(ResourceManager.InstallInternalBundle("", "font"));
		ResourceManager._isInternalBundleLoaded = true;

		PlayerPrefs.SetString("MAJOR_VERSION", BuildSetting.MajorVersion.ToString());
		PlayerPrefs.SetString("MINOR_VERSION", BuildSetting.MinorVersion.ToString());
		PlayerPrefs.Save();
		MLog.Log("UpdateLogic : internal bundles ready");
	}

	IEnumerator CoVersionInfo()
	{
		while (true)
		{
			string url = WebDefineURL.VersionServerURL;
			MLog.Log("UpdateLogic : version info " + url);
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				GameGlobal.Instance().SetVersionInfo(www.text);
				yield break;
			}
			MLog.LogWarning("UpdateLogic : version info failed " + www.error);
			bool retry = false;
			yield return StartCoroutine(_popup.Show("UpdatePopup_2_title", "network_error", () => retry = true, "UpdatePopup_button_ok"));
			while (!retry)
				yield return null;
		}
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == "scene_update")
			StartCoroutine(CoUpdate());
		else if (scene.name == "scene_clear")
			StartCoroutine(CoClear());
	}

	IEnumerator CoUpdate()
	{
		// the update check reads the version info (bundle use, patch version), which Start reads before the other bundles
		while (!ResourceManager._isInternalBundleLoaded)
			yield return null;
		yield return StartCoroutine(ResourceManager.CheckUpdateBundle());
		if (ResourceManager._isShowWifiPopup)
		{
			bool ok = false;
			yield return StartCoroutine(_popup.Show("UpdatePopup_title", "UpdatePopup_desc", () => ok = true, "UpdatePopup_button_ok", Application.Quit, "UpdatePopup_button_cancel", true, true));
			while (!ok)
				yield return null;
		}
		yield return StartCoroutine(ResourceManager.DownloadProcess());
		if (ResourceManager.DownloadState == ResourceManager.DOWNLOAD_STATE.FINISH && ResourceManager.IsReady())
			ResourceManager.ClearSceneChange();
	}

	IEnumerator CoClear()
	{
		// a restart: the connections of the last login close (the login opens them again) and no popup is left open
		NetworkProcess.Instance().DoDisconnect(false);
		foreach (POPUP_Base popup in FindObjectsOfType<POPUP_Base>())
			if (popup._PopupInfo != null)
				PopupManager.ClosePopupEx(popup._PopupInfo, popup.gameObject, true);
		GUIManager.Destroy();
		GameGlobal.Instance()._PopupCnt = 0;
		yield return StartCoroutine(ResourceManager.LoadData());
		while (!ResourceManager.IsReady())
			yield return null;
		MLog.Log("UpdateLogic : data ready, to the login");
		GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOGIN);
	}
}
