using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

/// <summary>
/// The game's global state, outgame part: the owner's level and VIP grade, the scene to go back to,
/// the count-down labels of the screens (special shop, newbie stamp, treasure box, ...) and the flags
/// the shop and the lobby keep between scenes.
/// </summary>
public partial class GameGlobal
{
	/// <summary>Purchases skip the store and go to the server as test purchases (debug console "fakeiap").
	/// The server stand-in still refuses a real-money product bought this way.</summary>
	public static bool IsFakeIAP = false;

	/// <summary>The shop's restore of unfinished store purchases ran in this session.</summary>
	public bool _RestoreItemExcuted;

	/// <summary>The special shop was not yet shown in this session (the lobby shows it once by itself).</summary>
	public bool isFirstSpecialShop = true;

	// ------------------------------------------------------------------------------------------------------------
	// level and VIP

	/// <summary>The owner's level, from his experience and the level table.</summary>
	public int GetMyLevel()
	{
		return DataManager.instance.ExpToUserLevel(OwnerInfo.exp);
	}

	/// <summary>The level from which a content (a key of the level limited content table) opens; 0 when it has no limit.</summary>
	public int GetLimitedContentLevel(string content)
	{
		int level;
		if (DataManager.instance._levelLimitedContentInfo.TryGetValue(content, out level))
			return level;
		return 0;
	}

	/// <summary>The owner's VIP grade row: the highest grade whose limit his VIP points reach (the first row when none).</summary>
	public VIP_INFO curUserVipInfo
	{
		get
		{
			List<VIP_INFO> list = DataManager.instance._vipInfoList;
			VIP_INFO found = null;
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].limitVipExp <= privileageInfo.vip_exp && (found == null || list[i].grade > found.grade))
					found = list[i];
			}
			if (found == null && list.Count > 0)
				found = list[0];
			if (found == null)
				found = new VIP_INFO { grade = 0, limitVipExp = 0 };
			return found;
		}
	}

	// ------------------------------------------------------------------------------------------------------------
	// the scene to go back to

	readonly List<SCENE> _prevScenes = new List<SCENE>();
	bool _goingBack;

	/// <summary>Keeps the way back: called by ChangeScene with the scene it leaves and the one it goes to.
	/// The lobby (and login) start a new way; a screen opened from another adds to it; going back takes from it.</summary>
	public void NotePrevScene(SCENE from, SCENE to)
	{
		if (to == SCENE.SCENE_LOBBY || to == SCENE.SCENE_LOGIN || to == SCENE.SCENE_TITLE)
		{
			_prevScenes.Clear();
			_prevScenes.Add(from);
		}
		else if (!_goingBack && from != to)
		{
			_prevScenes.Add(from);
		}
		_goingBack = false;
	}

	/// <summary>The scene the current one was opened from; SCENE_NONE when there is none.</summary>
	public SCENE GetPrevScene()
	{
		if (_prevScenes.Count == 0)
			return SCENE.SCENE_NONE;
		return _prevScenes[_prevScenes.Count - 1];
	}

	public void ClearPrevScene()
	{
		_prevScenes.Clear();
	}

	/// <summary>Goes back to the scene the current one was opened from (the lobby when there is none).</summary>
	public void PrevScene()
	{
		SCENE scene = SCENE.SCENE_LOBBY;
		if (_prevScenes.Count > 0)
		{
			scene = _prevScenes[_prevScenes.Count - 1];
			_prevScenes.RemoveAt(_prevScenes.Count - 1);
		}
		if (scene == SCENE.SCENE_NONE || scene == SCENE.SCENE_SPLASH || scene == SCENE.SCENE_LOGIN || scene == SCENE.SCENE_CHARCREATE || scene == SCENE.SCENE_GAME || scene == SCENE.SCENE_COMPLETE)
			scene = SCENE.SCENE_LOBBY;
		_goingBack = true;
		ChangeScene(scene);
	}

	// ------------------------------------------------------------------------------------------------------------
	// count-downs

	readonly Dictionary<UnityEngine.Object, Coroutine> _timers = new Dictionary<UnityEngine.Object, Coroutine>();

	/// <summary>Seconds until the UTC time kept in PlayerPrefs under the key (as text: a float keeps only every 128th second);
	/// 0 when it is past (or unset).</summary>
	public long GetRemindTime(string prefsKey)
	{
		long endTime = long.Parse(PlayerPrefs.GetString(prefsKey, "0"));
		return Math.Max(0L, endTime - TimeManager.GetCurrntUTCTime());
	}

	/// <summary>Counts the label down to the UTC time (seconds), once a second: the remaining time as hours:minutes:seconds,
	/// put into the string of formatKey when there is one. At the end onEnd runs. A new count-down on the same label
	/// replaces the old one.</summary>
	public void SetTimer(UILabel label, long endTime, string formatKey, Action onEnd)
	{
		if (label == null)
			return;
		StartTimer(label, CoTimerLabel(label, () => endTime, formatKey, onEnd));
	}

	/// <summary>Counts the label down to the timer's end time (GetRemindTime).</summary>
	public void SetTimer(TIMER_TYPE type, UILabel label, string formatKey, Action onEnd)
	{
		if (label == null)
			return;
		StartTimer(label, CoTimerLabel(label, () => TimeManager.GetCurrntUTCTime() + GetRemindTime(type), formatKey, onEnd));
	}

	/// <summary>Keeps the object shown while the timer runs; hides it and runs onEnd when the timer is due.</summary>
	public void SetTimer(TIMER_TYPE type, GameObject go, Action onEnd)
	{
		if (go == null)
			return;
		StartTimer(go, CoTimerObject(go, type, onEnd));
	}

	void StartTimer(UnityEngine.Object key, IEnumerator routine)
	{
		Coroutine old;
		if (_timers.TryGetValue(key, out old) && old != null)
			StopCoroutine(old);
		_timers[key] = StartCoroutine(routine);
	}

	IEnumerator CoTimerLabel(UILabel label, Func<long> endTime, string formatKey, Action onEnd)
	{
		while (label != null)
		{
			long remain = Math.Max(0L, endTime() - TimeManager.GetCurrntUTCTime());
			string time = StringManager.Instance().TimeToStrHMS(remain);
			label.text = string.IsNullOrEmpty(formatKey) ? time : StringManager.Instance().GetString(formatKey, time);
			if (remain <= 0)
			{
				_timers.Remove(label);
				if (onEnd != null)
					onEnd();
				yield break;
			}
			yield return new WaitForSeconds(1f);
		}
		_timers.Remove(label);
	}

	IEnumerator CoTimerObject(GameObject go, TIMER_TYPE type, Action onEnd)
	{
		while (go != null)
		{
			bool running = GetRemindTime(type) > 0;
			go.SetActive(running);
			if (!running)
			{
				_timers.Remove(go);
				if (onEnd != null)
					onEnd();
				yield break;
			}
			yield return new WaitForSeconds(1f);
		}
		_timers.Remove(go);
	}
	// ------------------------------------------------------------------------------------------------------------
	// the lobby

	/// <summary>The owner's class now and at his last visit of the lobby (the lobby shows the change).</summary>
	public int _curClassType;
	public int _lastClassType;

	static Define.CLASS_TYPE _highestClassType = Define.CLASS_TYPE.START;

	/// <summary>Keeps the highest class the owner has reached in this session.</summary>
	public static void SetHighestClassType(Define.CLASS_TYPE classType)
	{
		if (classType > _highestClassType)
			_highestClassType = classType;
	}

	public static Define.CLASS_TYPE GetHighestClassType()
	{
		return _highestClassType;
	}

	/// <summary>The class down offer of the special shop is open (the lobby then skips the special shop popup).</summary>
	public bool bSpecailShopClassDownOpen;

	/// <summary>The connection came back after a drop (the lobby then skips the popups of its first entry).</summary>
	public static bool _bReconnectServer;

	/// <summary>An urgent notice asks for a restart; the lobby shows the restart popup.</summary>
	public bool _bNeedReconnectForUrgentNotice;

	/// <summary>Shows the restart popup when an urgent notice asked for it.</summary>
	public void ReconnectForUrgentNotice()
	{
		if (!_bNeedReconnectForUrgentNotice)
			return;
		PopupManager.ShowPopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.URGENT_RESTART,
			isLock = true,
			arg = new Urgent_Restart_Popup.Arg { bReconnect = true }
		});
	}

	/// <summary>The image notices were shown by themselves in this session.</summary>
	public bool _IsImageNoticePopupShowed;

	const string _lobbyNoticeExposureKey = "LOBBY_NOTICE_EXPOSURE_";
	const long _lobbyNoticeHideSeconds = 24L * 60L * 60L;

	/// <summary>The image notices (indexes of the publisher's notices) the lobby may show: those not hidden for a day by the player.</summary>
	public List<int> GetEnableLobbyNoticeIndexList()
	{
		List<int> list = new List<int>();
		int count = Math.Min(DradevoController.instance.GetImageNoticeCount(), UIDefine.LobbyImageNoticeMax);
		long now = TimeManager.GetCurrntUTCTime();
		for (int i = 0; i < count; ++i)
		{
			long hiddenAt = long.Parse(PlayerPrefs.GetString(_lobbyNoticeExposureKey + i, "0"));
			if (hiddenAt + _lobbyNoticeHideSeconds <= now)
				list.Add(i);
		}
		return list;
	}

	/// <summary>Hides the image notice for a day ("do not show today").</summary>
	public void SetLobbyNoticeExposureTime(int index)
	{
		PlayerPrefs.SetString(_lobbyNoticeExposureKey + index, TimeManager.GetCurrntUTCTime().ToString());
	}

	/// <summary>The store subscriptions the owner holds (login answer).</summary>
	public List<USER_SUBSCRIPTION_ITEM> lstSubscriptionInfo = new List<USER_SUBSCRIPTION_ITEM>();

	/// <summary>The owner's free charge times (login answer).</summary>
	public USER_CHARGE_INFO userChargeInfo = new USER_CHARGE_INFO();

	/// <summary>The newbie stamp popup was shown in this session.</summary>
	public bool isShowMonthStamp;

	/// <summary>The level the owner reached in his last game (the lobby shows the level up popup); -1 when none.</summary>
	public int levelUp = -1;

	/// <summary>The owner's result of his last game; null once the lobby has read it.</summary>
	public GAME_RESULT_INFO LastGameInfo;

	/// <summary>The publisher's (and the SDK's) friends were loaded in this session.</summary>
	public bool JoypleFriendLoad;
	public bool DradevoFriendLoad;

	/// <summary>The free charges the owner has now: his VIP grade's daily count (at least one) once the free charge time is past.</summary>
	public int GetFreeChargeCount()
	{
		if (userChargeInfo.limitchargetime_free > TimeManager.GetCurrntUTCTime())
			return 0;
		return Math.Max(1, curUserVipInfo.freeChargeCount);
	}

	/// <summary>The map the owner chose for his next game.</summary>
	public Define.MAP_ID curMapID = Define.MAP_ID.NOT_SELECTED;

	/// <summary>The play type (class) the owner chose to play.</summary>
	public void SetCurGradeType(Define.PLAY_TYPE playType)
	{
		currentGradeType = playType;
	}

	public void SetCurMapId(Define.MAP_ID mapID)
	{
		curMapID = mapID;
	}

	/// <summary>Puts the object and all its children on the layer.</summary>
	public void SetLayerChild(GameObject go, int layer)
	{
		if (go == null)
			return;
		go.layer = layer;
		foreach (Transform child in go.transform)
			SetLayerChild(child.gameObject, layer);
	}
	// ------------------------------------------------------------------------------------------------------------
	// shop, day pass and treasure boxes

	/// <summary>Seconds left of the owner's day pass; 0 when he has none running.</summary>
	public long GetDayPassRemainTime()
	{
		return Math.Max(0L, privileageInfo.daypasslimitTime - TimeManager.GetCurrntUTCTime());
	}

	/// <summary>The price of a shop product (its sale value); 0 for none.</summary>
	public long CalcGradualSellValue(SHOP_INFO shopInfo)
	{
		if (shopInfo == null)
			return 0L;
		return shopInfo.sell_value;
	}

	/// <summary>The treasure box item the owner opens (the result popup shows it).</summary>
	public int _selectTreasureBoxID;

	/// <summary>Today's treasure boxes: the normal one is free until it is opened; the VIP one needs VIP grade 2 (READY:
	/// locked) and is free until it is opened.</summary>
	public void GetBoxType(ref Define.TREASURE_BOX_TYPE typeNormal, ref Define.TREASURE_BOX_TYPE typeVIP)
	{
		int state = todayTreasureBoxInfo == null ? 0 : todayTreasureBoxInfo.openState;
		typeNormal = (state & (int)Define.TREASURE_BOX_TYPE.SALE_NORMAL) != 0 ? Define.TREASURE_BOX_TYPE.SALE_NORMAL_SOLDOUT : Define.TREASURE_BOX_TYPE.SALE_NORMAL;
		if (curUserVipInfo.grade < VIP_TREASURE_BOX_GRADE)
			typeVIP = Define.TREASURE_BOX_TYPE.READY;
		else
			typeVIP = (state & (int)Define.TREASURE_BOX_TYPE.SALE_VIP) != 0 ? Define.TREASURE_BOX_TYPE.SALE_VIP_SOLDOUT : Define.TREASURE_BOX_TYPE.SALE_VIP;
	}

	/// <summary>The VIP grade that opens the VIP treasure box.</summary>
	public const int VIP_TREASURE_BOX_GRADE = 2;

	/// <summary>Tells the promotion server the owner's progress (type, level and three values): sent as a web request.</summary>
	public void SendPromoUpdate(int type, int level, int value1, int value2, int value3)
	{
		WebNetworkMgr.instance.SendPromoUpdate(null, type, level, value1, value2, value3);
	}

	// ------------------------------------------------------------------------------------------------------------
	// classes

	/// <summary>The class a button of the class screen stands for.</summary>
	public Define.CLASS_TYPE GetClassType(UIDefine.CLASS_UI_TYPE uiType)
	{
		switch (uiType)
		{
			case UIDefine.CLASS_UI_TYPE.PRACTICE: return Define.CLASS_TYPE.PRACTICE;
			case UIDefine.CLASS_UI_TYPE.ROOKIE: return Define.CLASS_TYPE.ROOKIE;
			case UIDefine.CLASS_UI_TYPE.ADVANCED: return Define.CLASS_TYPE.ADVANCED;
			case UIDefine.CLASS_UI_TYPE.PROFESSIONAL: return Define.CLASS_TYPE.PROFESSIONAL;
			case UIDefine.CLASS_UI_TYPE.MASTER: return Define.CLASS_TYPE.MASTER;
			case UIDefine.CLASS_UI_TYPE.GRANDSLAM: return Define.CLASS_TYPE.GRANDSLAM;
			case UIDefine.CLASS_UI_TYPE.UNIVERS: return Define.CLASS_TYPE.UNIVERSE;
			case UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS: return WinningStreaksManager.MINIMUM_CLASS_TYPE;
			case UIDefine.CLASS_UI_TYPE.GUILD: return Define.CLASS_TYPE.GUILD;
		}
		return Define.CLASS_TYPE.INVAILD;
	}

	/// <summary>The play type a button of the class screen starts (the three player games of the classes).</summary>
	public Define.PLAY_TYPE GetPlayType(UIDefine.CLASS_UI_TYPE uiType)
	{
		switch (uiType)
		{
			case UIDefine.CLASS_UI_TYPE.PRACTICE: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE;
			case UIDefine.CLASS_UI_TYPE.ROOKIE: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE;
			case UIDefine.CLASS_UI_TYPE.ADVANCED: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED;
			case UIDefine.CLASS_UI_TYPE.PROFESSIONAL: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO;
			case UIDefine.CLASS_UI_TYPE.MASTER: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER;
			case UIDefine.CLASS_UI_TYPE.GRANDSLAM: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND;
			case UIDefine.CLASS_UI_TYPE.UNIVERS: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS;
			case UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS: return Define.PLAY_TYPE.PLAY_TYPE_WINNING_STREAK;
			case UIDefine.CLASS_UI_TYPE.GUILD: return Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR;
		}
		return Define.PLAY_TYPE.PLAY_TYPE_BEGIN;
	}

	/// <summary>Whether the server opens the class (up to the highest class the login answer named; the guild class always).</summary>
	public bool IsOpenedClass(Define.CLASS_TYPE classType)
	{
		if (classType == Define.CLASS_TYPE.GUILD)
			return true;
		return classType >= Define.CLASS_TYPE.START && classType <= _MaxOpenedClass;
	}

	/// <summary>The owner plays the rookie class as a newbie (the class screen decides it).</summary>
	public bool _IsNewbieClass;

	/// <summary>The instance items the owner takes into his next game, by slot: (true, his item seq) or (false, the item info id to buy).</summary>
	public Dictionary<int, KeyValuePair<bool, long>> _curInstanceDic = new Dictionary<int, KeyValuePair<bool, long>>();

	/// <summary>The owner opened the room he is in.</summary>
	public bool isHost;

	/// <summary>The sprite of a class's mark.</summary>
	public string GetSpritePlayType(Define.CLASS_TYPE classType)
	{
		return "icon_class_" + classType.ToString().ToLowerInvariant();
	}

	/// <summary>The sprite of a class's skill card pack (unique: the pack of the unique cards).</summary>
	public string GetSpriteSkillCardPack(Define.CLASS_TYPE classType, bool unique = false)
	{
		return "skillcard_pack_" + classType.ToString().ToLowerInvariant() + (unique ? "_unique" : string.Empty);
	}

	// ------------------------------------------------------------------------------------------------------------
	// skill cards

	/// <summary>The skill card dust a card of the grade (level) breaks into; 0 for a grade the table does not have.</summary>
	public static int GetSkillCardDisassembleDust(int grade)
	{
		int dust;
		DataManager.instance._skillcardDisassembleInfoList.TryGetValue(grade, out dust);
		return dust;
	}
}
