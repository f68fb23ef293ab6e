/*
 * Test lobby that takes a numeric account key from a label and connects straight to a fixed game
 * server. Awake restores the last saved key, clears two startup flags in PlayerPrefs and turns the
 * saved language code into a ResourceManager language type before loading the unbundled strings.
 * Start then fetches version text over HTTP with a five-second cutoff and runs the resource
 * download and load coroutines one after the other. Login saves the key and server IP to
 * PlayerPrefs, opens the socket and replaces the input UI with a loading sprite.
 */
using UnityEngine;
using System;
using System.Collections;
using GodLib;

public class LobbyTest : MonoBehaviour {

	public UILabel _accountID_lbl;
	public UILabel _loginBtn_lbl;
	public UILabel _log_lbl;
    public GameObject _gameloading_txt;

	private void Awake()
	{
		_accountID_lbl.gameObject.SetActive(true);
		_loginBtn_lbl.gameObject.SetActive(true);
		// The key that Login saved is shown again here; "1234" is only the fallback when no key
		// was ever saved.
		_accountID_lbl.text = PlayerPrefs.GetString("aether_userkey","1234");

        SystemManager.Instance();
        if (PlayerPrefs.HasKey("CHECK_BUNDLE_VERSION"))
        {
            PlayerPrefs.DeleteKey("CHECK_BUNDLE_VERSION");
        }

        if (PlayerPrefs.HasKey("FAST_CONTINUE_GAME"))
        {
            PlayerPrefs.DeleteKey("FAST_CONTINUE_GAME");
        }

        string lang = string.Empty;
        if (PlayerPrefs.HasKey("LOCAL_LANGUAGE"))
            lang = PlayerPrefs.GetString("LOCAL_LANGUAGE"); //언어 저장값으로 set
        else
            lang = "ko"; // 저장값 없으때 기본으로

        // Folds aliases onto the four codes the next chain checks. For example, "zh-Hant" becomes
        // "ct" and then LT_TAIWAN. A code left unmatched, such as "th", ends at LT_ENGLISH.
        if (lang == "kr")
            lang = "ko";
        else if (lang == "ja")
            lang = "jp";
        else if (lang == "zt")
            lang = "ct";
        else if (lang == "zh-Hant")
            lang = "ct";
        else if (lang == "zh")
            lang = "cs";
        else if (lang == "zh-Hans")
            lang = "cs";

        // ja -> jp
        // th->en / in->en
        if (lang == "ko")
            ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_BEGIN;
        else if (lang == "jp")
            ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_JAPANESE;
        else if (lang == "cs")
            ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_CHINESE;
        else if (lang == "ct")
            ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_TAIWAN;
        else
            ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_ENGLISH;

        ResourceManager.LoadExcludeBundleString();
    }

    IEnumerator Start()
	{
        //webcall 이용하여 서버로부터 게임버전 정보를 가져옴
        string url = "http://203.0.113.10:5000/version/aos";
        WWW www = new WWW(url);

        bool waitCheckTime = false;
        long startTime = System.DateTime.Now.Ticks;

        // Polls every 0.2 s. Ticks are 100 ns units, so dividing by 10,000,000 gives whole
        // seconds. A gap of 53,000,000 ticks (5.3 s) reads as 5 and ends the wait even while the
        // request is still running.
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {
            yield return new WaitForSeconds(0.2f);

            long timeGap = (System.DateTime.Now.Ticks - startTime) / 10000000;
            if (timeGap >= 5)
            {
                waitCheckTime = true;
                break;
            }
        }

        // A timed-out request counts as failed even when it has no error string. Either way
        // startup goes on to the downloads instead of stopping.
        if (www.error == null && waitCheckTime == false)
        {
            GameGlobal.Instance().SetVersionInfo(www.text);
        }
        else
            MLog.LogWarning("GetVersionInfo failed");

        // Each yield waits for its coroutine to end, so LoadData starts only after DownloadProcess
        // has finished.
        yield return StartCoroutine(ResourceManager.DownloadProcess());
        yield return StartCoroutine(ResourceManager.LoadData());

       
        ResourceManager._isInternalBundleFontDataLoaded = true;
        ResourceManager._isInternalBundleLoaded = true;

        // Init back button control
        BackButtonController.instance.Init();

    }
	
	public void Login()
	{
        string account = _accountID_lbl.text;

		// An empty label returns here before any setting or connection is touched.
		if (account == string.Empty)
			return;

        GameGlobal.Instance().SetFrameRate();

        SoundManager.instance.Play(new SoundInfo()
        {
            isBGM = true,
            soundName = "ExcludeAssetBundle/Sound/BGM_Title",
            isFadeOut = true
        });

        // The chained assignment gives NetworkManager and GameGlobal the same fixed host.
        NetworkManager.Instance._host = GameGlobal.Instance()._ip = "203.0.113.11";
        NetworkManager.Instance._port = 2505;
        // Convert.ToInt64 throws on non-numeric text, so for such input Connect and the
        // PlayerPrefs saves below are never reached.
        GameGlobal.Instance()._account_Seq = Convert.ToInt64(account);
        NetworkManager.Instance.Connect();
        PlayerPrefs.SetString("aether_userkey", account);
		// LoginSceneMessage.GameLogin reads this saved IP back when a custom server is enabled.
		PlayerPrefs.SetString("aether_ip", GameGlobal.Instance()._ip);


		_accountID_lbl.gameObject.SetActive(false);
		_loginBtn_lbl.gameObject.SetActive(false);
		_log_lbl.gameObject.SetActive (false);
		_gameloading_txt.GetComponent<SpriteRenderer> ().enabled = true;
	}

}
