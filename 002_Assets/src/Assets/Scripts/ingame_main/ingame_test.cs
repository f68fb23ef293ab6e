/*
 * Drives a test entry scene for starting a match. Awake restores the saved account key, clears two
 * stored flags and picks the resource language. Start fetches version info with a five-second
 * limit, downloads and loads resources, and then registers ReceiverObj for packets. A start button
 * sets the map ID and calls Login, which connects to a fixed server. When the login-info packet
 * arrives, Connect waits for the connection and requests a single AI match on the chosen map.
 */
using GodLib;
using GodLib.Sound;
using LitJson;
using static Packet_GC;
using System;
using System.Collections;
using UnityEngine;

public class ingame_test : MonoBehaviour
{
	public UILabel _accountID_lbl;
	public UILabel _normalBtn_lbl;
	public UILabel _smallBtn_lbl;
	public UILabel _log_lbl;
	public GameObject _gameloading_txt;
	/// <summary>
	/// Holds the normal map by default; both start handlers overwrite it with 1 or 3 before Connect
	/// sends it in the match request.
	/// </summary>
	private int _mapID = 1;
	private void Awake()
	{
		this._accountID_lbl.gameObject.SetActive(true);
		this._normalBtn_lbl.gameObject.SetActive(true);
		this._smallBtn_lbl.gameObject.SetActive(true);
		// Prefills the account field with the key saved by the last Login, or with a default when
		// no key is stored.
		this._accountID_lbl.text = PlayerPrefs.GetString("aether_userkey", "1234");
		SystemManager.Instance();
		if (PlayerPrefs.HasKey("CHECK_BUNDLE_VERSION"))
		{
			PlayerPrefs.DeleteKey("CHECK_BUNDLE_VERSION");
		}
		if (PlayerPrefs.HasKey("FAST_CONTINUE_GAME"))
		{
			PlayerPrefs.DeleteKey("FAST_CONTINUE_GAME");
		}
		string text = string.Empty;
		if (PlayerPrefs.HasKey("LOCAL_LANGUAGE"))
		{
			text = PlayerPrefs.GetString("LOCAL_LANGUAGE");
		}
		else
		{
			text = "ko";
		}
		// Folds alternative codes into one set so the next chain needs only five cases; for
		// example "zh-Hans" becomes "cs" and "ja" becomes "jp". Any code left unmatched falls
		// through to English.
		if (text == "kr")
		{
			text = "ko";
		}
		else if (text == "ja")
		{
			text = "jp";
		}
		else if (text == "zt")
		{
			text = "ct";
		}
		else if (text == "zh-Hant")
		{
			text = "ct";
		}
		else if (text == "zh")
		{
			text = "cs";
		}
		else if (text == "zh-Hans")
		{
			text = "cs";
		}
		else if (text == "in")
		{
			text = "id";
		}
		if (text == "ko")
		{
			ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_BEGIN;
		}
		else if (text == "jp")
		{
			ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_JAPANESE;
		}
		else if (text == "cs")
		{
			ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_CHINESE;
		}
		else if (text == "ct")
		{
			ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_TAIWAN;
		}
		else
		{
			ResourceManager.LangType = ResourceManager.LANGUAGE_TYPE.LT_ENGLISH;
		}
		ResourceManager.LoadExcludeBundleString();
	}
	private IEnumerator Start()
	{
		string url = "http://203.0.113.197:5000/version/aos";
		WWW www = new WWW(url);
		bool waitCheckTime = false;
		long startTime = System.DateTime.Now.Ticks;
		// Polls every 0.2 s until the request finishes or reports an error.
		while (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			yield return new WaitForSeconds(0.2f);
			// Ticks are 100 ns each, so dividing by 10,000,000 gives whole seconds. For example,
			// 5.1 s elapsed truncates to 5, which reaches the limit and abandons the wait.
			long timeGap = (System.DateTime.Now.Ticks - startTime) / 10000000L;
			if (timeGap >= 5L)
			{
				waitCheckTime = true;
				break;
			}
		}
		// Version info is applied only when the request ended without error inside the limit;
		// otherwise startup continues and only logs a warning.
		if (www.error == null && !waitCheckTime)
		{
			GameGlobal.Instance().SetVersionInfo(www.text);
		}
		else
		{
			MLog.LogWarning("GetVersionInfo failed");
		}
		// Resources are downloaded before LoadData runs, and the packet receiver is registered
		// last, after both loads and the back-button setup.
		yield return StartCoroutine(ResourceManager.DownloadProcess());
		yield return StartCoroutine(ResourceManager.LoadData());
		ResourceManager._isInternalBundleFontDataLoaded = true;
		ResourceManager._isInternalBundleLoaded = true;
		BackButtonController.instance.Init();
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
	}
	public void ReceiverObj(int packetType, object packetObj)
	{
		PACKET_GC packet = (PACKET_GC)packetType;
		if (packet != PACKET_GC.GC_LOGIN_USER_INFO)
		{
		}
		else
		{
			// Because the coroutine is started by its name as a string, renaming Connect would
			// break this call. Every other packet type is ignored here.
			base.StartCoroutine("Connect");
		}
	}
	public void GameStartNormalMap()
	{
		this._mapID = 1;
		this.Login();
	}
	public void GameStartSmallMap()
	{
		this._mapID = 3;
		this.Login();
	}
	private void Login()
	{
		string text = this._accountID_lbl.text;
		// An empty field stops the login. A non-numeric one makes Convert.ToInt64 below throw
		// FormatException, after the BGM has already started.
		if (text == string.Empty)
		{
			return;
		}
		GameGlobal.Instance().SetFrameRate();
		SoundManager.instance.Play(new SoundInfo
		{
			isBGM = true,
			soundName = "ExcludeAssetBundle/Sound/BGM_Title",
			isFadeOut = true
		});
		// The same host value is stored on both NetworkManager and GameGlobal, and is saved to
		// PlayerPrefs below together with the account key.
		NetworkManager.Instance._host = (GameGlobal.Instance()._ip = "203.0.113.194");
		NetworkManager.Instance._port = 2505;
		GameGlobal.Instance()._account_Seq = Convert.ToInt64(text);
		NetworkManager.Instance.Connect();
		PlayerPrefs.SetString("aether_userkey", text);
		PlayerPrefs.SetString("aether_ip", GameGlobal.Instance()._ip);
		this._accountID_lbl.gameObject.SetActive(false);
		this._normalBtn_lbl.gameObject.SetActive(false);
		this._smallBtn_lbl.gameObject.SetActive(false);
		this._log_lbl.gameObject.SetActive(false);
		this._gameloading_txt.GetComponent<SpriteRenderer>().enabled = true;
	}
	private IEnumerator Connect()
	{
		// Checks once per frame until the server reports connected, then waits one more second
		// before setting up the room.
		while (!NetworkManager.Instance.IsServerConnected())
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		GameGlobal.Instance().SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_AI_2);
		GameGlobal.Instance().RoomSetting(Define.PLAY_TYPE.PLAY_TYPE_AI_2, 1, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
		GameGlobal.Instance().MyInfoSetting();
		// Sends the map ID chosen by the button handler: 1 for the normal map and 3 for the small
		// one.
		NetworkProcess.Instance().Send_CG_SINGLE_MATCH(Define.PLAY_TYPE.PLAY_TYPE_AI_2, 1, -1, this._mapID);
		GameGlobal.Instance().SetActiveUICameraInput(false);
	}
}
