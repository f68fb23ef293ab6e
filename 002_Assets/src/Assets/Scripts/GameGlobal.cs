using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GodLib;
using SimpleJSON;

/// <summary>
/// The game's global state: the current scene, the owner's account and the server addresses that the
/// version server hands out. Kept across scenes.
/// </summary>
public partial class GameGlobal : MonoBehaviour
{
	public enum SCENE
	{
		SCENE_NONE = 0,
		SCENE_SPLASH,
		SCENE_LOGIN,
		SCENE_TITLE,
		SCENE_CHARCREATE,
		SCENE_LOBBY,
		SCENE_ROOM,
		SCENE_GAME,
		SCENE_SHOP,
		SCENE_GUILD,
		SCENE_GUILD_CREATE,
		SCENE_SKILL,
		SCENE_DICE,
		SCENE_CHARACTER,
		SCENE_CLASS,
		SCENE_SKILL_GACHA,
		SCENE_DICE_GACHA,
		SCENE_INVENTORY,
		SCENE_COMPLETE,
	}

	public enum SHOP_SLOT_TYPES { GOLD, JOY, CASH, INAP, IAP_SUBSCRIPTION }
	public enum TIMER_TYPE { SKILLCARD_FREE, TREASURE_BOX, NEWBIE_STAMP, RANK_REWARD, GUILD_MATCH, GUILD_REWARD, WINNINGSTREAKS_MATCH, WINNINGSTREAKS_REWARD }
	public enum LACK_PROPERTY_PREVIOUS_SEQUENCE { NONE, CHARACTER_BUY_POPUP_TAB_NORMAL, CHARACTER_BUY_POPUP_TAB_PREMIUM }

	static GameGlobal _instance;

	public static GameGlobal Instance()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("GameGlobal");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<GameGlobal>();
		}
		return _instance;
	}

	public static int ReduceFontJP;
	public static bool UseResourceCaching = true;

	// scene
	public SceneMessageEx currentSceneMsg;
	public float _RealTimeSinceStartUpAtChangeScene;
	SCENE _currentScene = SCENE.SCENE_SPLASH;

	// version server answer
	public int _patch_Version;
	public bool UseBundleUpdate;
	public string _patch_BundleUrl = "";
	public string _patch_LoginUrl = "";
	public string _patch_FriendUrl = "";
	public string _patch_GuildUrl = "";
	public string _patch_ReportUrl = "";
	public string _patch_MissionUrl = "";
	public string _patch_BillingUrl = "";
	public string _patch_PromotionUrl = "";
	public string _patch_MiscUrl = "";
	public bool _isReviewServer;
	public string _chinaReviewString = "";

	// login
	public long _account_Seq;
	public string _profileImage = "";
	public string _ip = "";
	public int _port;
	public bool _Finish_MccSet;
	public bool isContinueGame;
	public bool _useCustomlServer;
	public bool _useLocalWebServer;
	public bool _dbgAutoCreateUser;
	public bool _dbgIgnoreTutorial;
	public bool _dbgDeveloperLog;

	// owner
	public USER_INFO OwnerInfo = new USER_INFO();
	public WALLET_INFO WalletInfo = new WALLET_INFO();

	public int _PopupCnt;
	public MovieTextureEx movieTexture;
	public SHOP_SLOT_TYPES currentShopType;
	public LACK_PROPERTY_PREVIOUS_SEQUENCE _lackPropertyPreviousSequence;
	public USER_PRIVILEGE_INFO privileageInfo = new USER_PRIVILEGE_INFO();

	// ingame tutorial
	public bool isIngameTutorial;
	public int _playTutorialStep;

	/// <summary>When each timed thing (free skill card, treasure box, ...) is next due, in UTC seconds.</summary>
	public Dictionary<TIMER_TYPE, long> _remindEndTime = new Dictionary<TIMER_TYPE, long>();
	readonly List<Coroutine> _delayCoroutines = new List<Coroutine>();

	public SCENE GetCurrentScene()
	{
		return _currentScene;
	}

	/// <summary>The Unity scene that holds a game scene: SCENE_LOBBY is "scene_lobby".</summary>
	public static string GetSceneName(SCENE scene)
	{
		return scene.ToString().ToLowerInvariant();
	}

	/// <summary>Loads the scene; the popups still open are closed (as their own close does) unless <paramref name="keepPopup"/>.</summary>
	public void ChangeScene(SCENE scene, bool fast = false, bool keepPopup = false, bool force = false)
	{
		MLog.Log("ChangeScene " + _currentScene + " -> " + scene);
		if (!keepPopup)
		{
			foreach (POPUP_Base popup in FindObjectsOfType<POPUP_Base>())
				if (popup._PopupInfo != null)
					PopupManager.ClosePopupEx(popup._PopupInfo, popup.gameObject, true);
		}
		if (currentSceneMsg != null)
		{
			currentSceneMsg.Release();
		}
		if (scene == SCENE.SCENE_ROOM)
			SetRoomSlots();
		NotePrevScene(_currentScene, scene);
		_currentScene = scene;
		_RealTimeSinceStartUpAtChangeScene = Time.realtimeSinceStartup;
		SceneManager.LoadScene(GetSceneName(scene));
	}

	/// <summary>Seconds until the timer is due; below 0 once it is past due, 0 when it was never set.</summary>
	public long GetRemindTime(TIMER_TYPE type)
	{
		long endTime;
		if (!_remindEndTime.TryGetValue(type, out endTime))
			return 0L;
		return endTime - TimeManager.GetCurrntUTCTime();
	}

	/// <summary>Starts the ingame tutorial at the step (-1: from the beginning) in the game scene: a room of two
	/// users, the owner and the tutorial's opponent (dummy_server.InitTutorialRoom names and seats them).</summary>
	public void PlayTutorialInGame(int step = -1)
	{
		isIngameTutorial = true;
		_playTutorialStep = step;
		MyInfoSetting();
		Users.Add(new GameUser());
		ChangeScene(SCENE.SCENE_GAME);
	}

	/// <summary>Shows (or hides) the waiting mark of the game scene while its connection comes back.</summary>
	public void ShowReconnectInGame(bool show)
	{
		if (_currentScene != SCENE.SCENE_GAME)
			return;
		if (show)
			PopupManager.ShowWaitLockPacket();
		else
			PopupManager.HideWaitLockPacket();
	}

	/// <summary>Runs the action after the seconds.</summary>
	public void DelayCoroutine(float seconds, Action action)
	{
		_delayCoroutines.RemoveAll(x => x == null);
		_delayCoroutines.Add(StartCoroutine(ProcessDelayCoroutine(seconds, action)));
	}

	public IEnumerator ProcessDelayCoroutine(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (action != null)
			action();
	}

	/// <summary>Drops the delayed actions still waiting (the screens they were for are going).</summary>
	public void StopWaitNextSpeed()
	{
		foreach (Coroutine co in _delayCoroutines)
		{
			if (co != null)
				StopCoroutine(co);
		}
		_delayCoroutines.Clear();
	}

	public void SetFrameRate()
	{
		Application.targetFrameRate = 30;
	}

	public void SetActiveUICameraInput(bool active)
	{
		UICamera.isEnableInput = active;
	}

	/// <summary>Reads the version server's answer: the patch version and the addresses of the other servers.</summary>
	public void SetVersionInfo(string text)
	{
		JSONNode node = JSON.Parse(text);
		if (node == null)
		{
			MLog.LogWarning("SetVersionInfo: no version info");
			return;
		}
		_patch_Version = node["patch_version"].AsInt;
		UseBundleUpdate = node["bundle_update"].AsBool;
		_patch_BundleUrl = node["bundle_url"].Value;
		_patch_LoginUrl = node["login_url"].Value;
		_patch_FriendUrl = node["friend_url"].Value;
		_patch_GuildUrl = node["guild_url"].Value;
		_patch_ReportUrl = node["report_url"].Value;
		_patch_MissionUrl = node["mission_url"].Value;
		_patch_BillingUrl = node["billing_url"].Value;
		_patch_PromotionUrl = node["promotion_url"].Value;
		_patch_MiscUrl = node["misc_url"].Value;
		_isReviewServer = node["review"].AsBool;
	}
}
