/*
 * Drives the top HUD bar. Initialize looks up its labels, buttons and background sprites by child
 * path and wires the button clicks; until it runs, every field is null, so the setters should only
 * be called after it. Wallet setters write formatted amounts into the labels. The shop buttons
 * open or retab the shop, the settings button opens the option popup, and the chat button opens
 * the chat. A three-bar network indicator is set from each measured round trip by UpdateNetSpeed,
 * and a coroutine then drops one bar per second once replies stop arriving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIhud : UIRootEx
{
	UILabel _lblCashNum;
	UILabel _lblGameMoneyNum;
	UILabel _lblChat;

	GameObject _goJoy;
	GameObject _goJoyCharge;
	UILabel _lbJoyNum;

	GameObject _goGoldEgg;
	UILabel _lblGoldEggNum;
	GameObject _effectGoldEggGet;

	GameObject	_goSettingNews;

	List<GameObject> _goRedBgList = new List<GameObject>();
	List<GameObject> _goBlueBgList = new List<GameObject>();

	/// <summary>
	/// Network bar objects; index 0 is the lowest bar and is the last one switched off.
	/// </summary>
	GameObject[] _networkOn = new GameObject[3];

	/// <summary>
	/// sendEndTime of the most recent UpdateNetSpeed call, which NetSpeedUpdater uses to detect
	/// silence.
	/// </summary>
	long _latestReceive = 0;


	protected override void Awake()
	{
		// Assigned before base.Awake so the value is already in place while the base Awake runs.
		_BindComponent = false;
		base.Awake();
	}
	
	// Use this for initialization
	public override void Initialize()
	{
		base.Initialize();

		_lblCashNum = util.GetComponent<UILabel>(gameObject, "AnchorTop/Panel/diamond/cell/label");
		_lblGameMoneyNum = util.GetComponent<UILabel>(gameObject, "AnchorTop/Panel/gold/cell/label");
		_lblChat = util.GetComponent<UILabel>(gameObject, "AnchorTop/Notice/label");
		_lblChat.UseArial = true;

		_goJoy = util.Find(gameObject, "AnchorTop/Panel/joy");
		_goJoyCharge = util.Find(gameObject, "AnchorTop/Panel/joy/btn_joy");
		_lbJoyNum = util.GetComponent<UILabel>(gameObject, "AnchorTop/Panel/joy/cell/label");
		// Joy and gold egg start hidden; callers reveal them with ShowJoy and ShowGoldEgg.
		ShowJoy(false);

		_goGoldEgg = util.Find(gameObject, "AnchorTop/Panel/gold_egg");
		_lblGoldEggNum = util.GetComponent<UILabel>(gameObject, "AnchorTop/Panel/gold_egg/label");
		_effectGoldEggGet = util.Find(_goGoldEgg, "SocFX_Hud_goldEgg/get");
		ShowGoldEgg(false);

		UIEventListener.Get(util.Find(gameObject, "AnchorTop/btn_chat")).onClick = OnButton_btn_chat;
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/Panel/diamond/btn_diamond")).onClick = OnButton_btn_diamond;
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/Panel/gold/btn_gold")).onClick = OnButton_btn_gold;
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/Panel/joy/btn_joy")).onClick = OnButton_btn_joy;
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/Panel/btn_setting")).onClick = OnButton_btn_setting;

		//red background
		GameObject go = null;
		// Missing background sprites are skipped, so each list may hold fewer than four entries,
		// and SetBgColor only touches what was found.
		_goRedBgList.Clear();
		go = util.Find(gameObject, "AnchorTop/Panel/powder/sp_bg_red");
		if(go != null) 
		{
			_goRedBgList.Add(go);
		}
		go = util.Find(gameObject, "AnchorTop/Panel/joy/sp_bg_red");
		if(go != null) 
		{
			_goRedBgList.Add(go);
		}
		go = util.Find(gameObject, "AnchorTop/Panel/gold/sp_bg_red");
		if(go != null) 
		{
			_goRedBgList.Add(go);
		}
		go = util.Find(gameObject, "AnchorTop/Panel/diamond/sp_bg_red");
		if(go != null) 
		{
			_goRedBgList.Add(go);
		}
		
		//blue background
		_goBlueBgList.Clear();
		go = util.Find(gameObject, "AnchorTop/Panel/powder/sp_bg_blue");
		if(go != null) 
		{
			_goBlueBgList.Add(go);
		}
		go = util.Find(gameObject, "AnchorTop/Panel/joy/sp_bg_blue");
		if(go != null) 
		{
			_goBlueBgList.Add(go);
		}
		go = util.Find(gameObject, "AnchorTop/Panel/gold/sp_bg_blue");
		if(go != null) 
		{
			_goBlueBgList.Add(go);
		}
		go = util.Find(gameObject, "AnchorTop/Panel/diamond/sp_bg_blue");
		if(go != null) 
		{
			_goBlueBgList.Add(go);
		}

		//network status
		for(int i = 1; i < 4; i++)
		{
			// For i = 1..3 this finds sp_02, sp_03 and sp_04 and stores them at indices 0..2, so
			// the indicator starts with all three bars lit.
			_networkOn[i-1] = util.Find(gameObject, "AnchorTop/Panel/network/on/sp_0"+(i+1));
			_networkOn[i-1].SetActive(true);
		}

		_goSettingNews = util.Find(gameObject, "AnchorTop/Panel/btn_setting/sprite_new");
			

		UILabel lblFakeLogin = util.GetComponent<UILabel>(gameObject, "AnchorTop/Panel/lbl_fakelogin_server");
		lblFakeLogin.text = string.Empty;
	}

	public void UpdateNetSpeed(long sendStartTime, long sendEndTime)
	{
		// Stops the silence watcher before the bars are recalculated; it is restarted at the end,
		// which also resets its disconnected flag.
		StopCoroutine("NetSpeedUpdater");

		long diff = sendEndTime - sendStartTime;

		_latestReceive = sendEndTime;

		// Picks how many bars to light from the round-trip time. For example, with thresholds of
		// 100, 300 and 600, a diff of 250 lights bars 0 and 1, and a diff of 700 lights none.
		if(diff <= DataManager.instance._networkStatusInfo.network_best)
		{
			_networkOn[0].SetActive(true);
			_networkOn[1].SetActive(true);
			_networkOn[2].SetActive(true);
		}
		else if(diff > DataManager.instance._networkStatusInfo.network_best && diff <= DataManager.instance._networkStatusInfo.network_good)
		{
			_networkOn[0].SetActive(true);
			_networkOn[1].SetActive(true);
			_networkOn[2].SetActive(false);
		}
		else if(diff > DataManager.instance._networkStatusInfo.network_good && diff <= DataManager.instance._networkStatusInfo.network_normal)
		{
			_networkOn[0].SetActive(true);
			_networkOn[1].SetActive(false);
			_networkOn[2].SetActive(false);
		}
		else if(diff > DataManager.instance._networkStatusInfo.network_normal)
		{
			_networkOn[0].SetActive(false);
			_networkOn[1].SetActive(false);
			_networkOn[2].SetActive(false);
		}

		// StartCoroutine fails on an inactive object, so the watcher is only restarted while the
		// HUD is active.
		if(gameObject.activeSelf) StartCoroutine("NetSpeedUpdater");
	}

	/// <summary>
	/// Once no measurement has arrived for more than twice refresh_time, one bar is dropped. After
	/// that, another bar is dropped every second, so full bars reach zero within about three ticks.
	/// </summary>
	private IEnumerator NetSpeedUpdater()
	{
		bool disconnected = false;

		while(true)
		{
			if(disconnected)
			{
				DownNetSpeedState();
			}
			else
			{
				if(TimeManager.GetCurrntUTCTime() - _latestReceive > DataManager.instance._networkStatusInfo.refresh_time * 2)
				{
					DownNetSpeedState();
					disconnected = true;
				}
			}

			yield return new WaitForSeconds(1);
		}
	}

	void DownNetSpeedState()
	{			
		// Scans from the top bar down and turns off only the highest lit one; if all bars are
		// already off, it does nothing.
		for(int i = 2; i >= 0; i--)
		{
			if(_networkOn[i].activeInHierarchy)
			{
				_networkOn[i].SetActive(false);
				break;
			}
		}
	}

	public void SetWalletInfo(WALLET_INFO walletInfo)
	{
		SetGoldInfo(walletInfo);
		SetCashInfo(walletInfo);
		SetJoyInfo(walletInfo);
		SetGoldEggInfo(walletInfo);
	}

	public void SetGoldInfo(WALLET_INFO walletInfo)
	{
		// Each setter ignores calls made before Initialize and shows "0" when no wallet is given.
		if(_lblGameMoneyNum == null) return;

		if(walletInfo == null)
		{
			_lblGameMoneyNum.text = "0";
			return;
		}

		_lblGameMoneyNum.text = StringManager.Instance().GetStringThousandMarking(walletInfo.gold_value);		
	}	
	
	public void SetCashInfo(WALLET_INFO walletInfo)
	{
		if(_lblCashNum == null) return;

		if(walletInfo == null)
		{
			_lblCashNum.text = "0";
			return;
		}

		// Displays the sum of the two cash fields as a single figure.
		_lblCashNum.text = StringManager.Instance().GetStringThousandMarking(walletInfo.cash_value + walletInfo.cash_p_value);
	}

	public void SetJoyInfo(WALLET_INFO walletInfo)
	{
		if(_lbJoyNum == null) return;				

		if(walletInfo == null)
		{
			_lbJoyNum.text = "0";
			return;
		}

		_lbJoyNum.text = StringManager.Instance().GetStringFromMoney(walletInfo.joy_value);
	}

	public void SetGoldEggInfo(WALLET_INFO walletInfo)
	{
		if(_lblGoldEggNum == null) return;

		if(walletInfo == null)
		{
			_lblGoldEggNum.text = "0";
			return;
		}
		
		long current = walletInfo.mileage_value;
		// The denominator comes from entry 6 of the global data list. NGUI color markup tints only
		// the current count, so mileage 3 with a total of 10 shows as 3 / 10 with the 3 colored.
		long total	= DataManager.instance._globalDataList[6].value;
		_lblGoldEggNum.text = string.Format("[ffd800]{0}[-] / {1}", current, total);
	}

	public void ShowJoy(bool show_flag)
	{
		_goJoy.SetActive(show_flag);
		// The charge button is hidden whenever ShowJoy runs, whatever the flag.
		_goJoyCharge.SetActive(false);
	}

	public void UpdateSettingBtnBadge()
	{
		// If nothing has updated yet, the list is refreshed and the badge is turned on in the
		// callback when an update turns up. The callback never hides the badge.
		var anyTicketUpdated = Singleton<ZendeskManager>.instance.IsTicketUpdated();
		_goSettingNews.SetActive(anyTicketUpdated);
		
		if(!anyTicketUpdated)
		{
			Singleton<ZendeskManager>.instance.RequestsListUpdated(() => {
				if(Singleton<ZendeskManager>.instance.IsTicketUpdated()) {
					anyTicketUpdated = true;
					_goSettingNews.SetActive(anyTicketUpdated);
				}
			});
		}
	}

	public void SetSettingBtnBadge(bool show_flag)
	{
		_goSettingNews.SetActive(false);
	}

	public void OnButton_btn_diamond(GameObject btnobj)
	{
		// The three currency buttons share one flow: refuse inside a room, refuse while the shop
		// is locked, record which shop tab is wanted, and then either retab the open shop or
		// change to the shop scene.
		if(GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM)
		{
			PopupManager.ShowToastID("CANNOT_USE_HUD_MENU");
			return;
		}

		if(LockButtonInfo.isShopLock)
		{
			LockButtonInfo.ShowPopup();
			return;
		}

		// currentShopType is set before either branch, so both SetTab and the scene change run
		// after it is in place.
		GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.INAP;

		// When the shop is already the current scene, its root is reused instead of reloading the
		// scene.
		if(GameGlobal.Instance().currentSceneMsg is ShopSceneMessage)
		{
			GUIshop guiShop = GameGlobal.Instance().currentSceneMsg._CurrentRoot as GUIshop;
			guiShop.SetTab();
		}
		else
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SHOP);
		}
	}

	public void OnButton_btn_gold(GameObject btnobj)
	{	
		if(GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM)
		{
			PopupManager.ShowToastID("CANNOT_USE_HUD_MENU");
			return;
		}

		if(LockButtonInfo.isShopLock)
		{
			LockButtonInfo.ShowPopup();
			return;
		}

		GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.GOLD;		

		if(GameGlobal.Instance().currentSceneMsg is ShopSceneMessage)
		{
			GUIshop guiShop = GameGlobal.Instance().currentSceneMsg._CurrentRoot as GUIshop;
			guiShop.SetTab();
		}
		else
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SHOP);
		}
	}

	public void OnButton_btn_joy(GameObject btnobj)
	{
		if(GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM)
		{
			PopupManager.ShowToastID("CANNOT_USE_HUD_MENU");
			return;
		}

		if(LockButtonInfo.isShopLock)
		{
			LockButtonInfo.ShowPopup();
			return;
		}

		GameGlobal.Instance().currentShopType = GameGlobal.SHOP_SLOT_TYPES.JOY;		

		if(GameGlobal.Instance().currentSceneMsg is ShopSceneMessage)
		{
			GUIshop guiShop = GameGlobal.Instance().currentSceneMsg._CurrentRoot as GUIshop;
			guiShop.SetTab();
		}
		else
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SHOP);
		}
	}

	public void OnButton_btn_setting(GameObject btnobj)
	{
		if(GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM)
		{
			PopupManager.ShowToastID("CANNOT_USE_HUD_MENU");
			return;
		}

		PopupInfo info = new PopupInfo();
		info.popupType = PopupManager.POPUPTYPE.OPTION;
		PopupManager.ShowPopupEx(info);
	}

	public void OnButton_btn_chat(GameObject btnobj)
	{
		if(!NetworkManager.Instance.IsChatServerConnected())
		{
			// The chat window is shown at once, without waiting for the connection attempt to
			// finish.
			ChatManager.Instance.ConnectServer();
		}
		GUIManager.Instance.GetChat().Show();
	}

	public void SetChatLabel(string msg)
	{
		_lblChat.text = msg;
	}

	public void SetBgColor(string color)
	{
		// Only an exact "blue" or "red" activates the matching set; any other string hides both
		// sets.
		for(int i = 0; i < _goBlueBgList.Count; i++)
		{
			_goBlueBgList[i].SetActive(color.CompareTo("blue") == 0 ? true : false);
		}
		for(int i = 0; i < _goRedBgList.Count; i++)
		{
			_goRedBgList[i].SetActive(color.CompareTo("red") == 0 ? true : false);
		}
	}

	public void ShowGoldEgg(bool value)
	{
		_goGoldEgg.SetActive(value);
		// Hiding the egg also cancels a pending get effect, so it cannot appear after the delay on
		// a hidden egg.
		if(value == false)
		{
			StopCoroutine("ShowGoldEggEffect");
			_effectGoldEggGet.SetActive(false);
		}
	}

	public GameObject GetGoldEggIcon()
	{
		return util.Find(gameObject, "AnchorTop/Panel/gold_egg/ico");
	}

	public void ShowGoldEggGetEffect(float delayTime)
	{
		// The string form of StartCoroutine passes a single argument, so the mode and the delay
		// are packed into one array.
		object[] parameters = new object[2];
		parameters[0] = "get";
		parameters[1] = delayTime;
		
		// Restarting cancels any earlier delay, so only the latest request plays.
		StopCoroutine("ShowGoldEggEffect");
		StartCoroutine("ShowGoldEggEffect", parameters);
	}

	IEnumerator ShowGoldEggEffect(object[] parameters)
	{
		string mode = (string)parameters[0];
		float delayTime = (float)parameters[1];
		GameObject eff = null;

		if(mode == "get")
		{
			eff = _effectGoldEggGet;
		}

		// Visibility is checked only before the delay; a later ShowGoldEgg(false) stops the
		// coroutine instead.
		if(_goGoldEgg.activeSelf == false || eff == null)
		{
			yield break;
		}

		if(delayTime > 0f)
		{
			yield return new WaitForSeconds(delayTime);
		}

		// Switching the effect off before switching it on makes it re-enable even if it was
		// already active.
		_effectGoldEggGet.SetActive(false);
		eff.SetActive(true);
	}
}
