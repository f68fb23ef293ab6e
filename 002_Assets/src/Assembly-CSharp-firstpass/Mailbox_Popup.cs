/*
 * Runs a mailbox popup with three tabs: an email tab that lists inventory mail in a reusable grid,
 * and two tabs that show ad placements instead. A tab switch runs a coroutine that hides the old
 * placement and waits while its entity reports "Shown". It then swaps the titles, shows the new
 * placement and calls Refresh, which sets every tab, empty-state and button object from the
 * current tab and mail count. Receive-all sets _isAllReceiveState and sends one mail per step.
 * Each later Refresh on the email tab schedules the next step until no eligible mail remains or
 * one cannot be received. While the flag is set, the tab and close buttons do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GodLib;
using DralaTo;
using UnityEngine;

public class Mailbox_Popup : POPUP_Base
{
	/// <summary>
	/// Toons and Games map to placement IDs in GetPlacementId. Email has no placement and is the
	/// only tab that shows the mail grid.
	/// </summary>
	public enum TabState
	{
		Toons,
		Games,
		Email
	}

	/// <summary>
	/// True while a receive-all chain runs. Refresh reads it to schedule the next step, and
	/// ProceedAllReceive clears it wherever the chain stops. SendReceive skips its sound while it
	/// is set.
	/// </summary>
	private bool _isAllReceiveState;

	private UIGrid _grid;

	private UIGridReuse _gridReuse;

	private GameObject _goEmpty;

	private GameObject _goEmptyAd;

	private GameObject _goEmptyPoint;

	private GameObject _goEmptyGift;

	private GameObject _goReceiveAll;

	private GameObject _goMailTabOn;

	private GameObject _goToonsTabOn;

	private GameObject _goGamesTabOn;

	private GameObject _goMailTabOff;

	private GameObject _goToonsTabOff;

	private GameObject _goGamesTabOff;

	private GameObject _goMailTitle;

	private GameObject _goToonsTitle;

	private GameObject _goGamesTitle;

	/// <summary>
	/// Starts as Email, so the forced switch in InitComponent finds no placement to hide on first
	/// open.
	/// </summary>
	private TabState _currTabState = TabState.Email;
	
	/// <summary>
	/// Toast text that SendReceive prepares before sending. The reply handlers show it after
	/// Refresh, and an empty value means no toast.
	/// </summary>
	public string _ReceiveMsg = string.Empty;

	/// <summary>
	/// Email, and any value outside the enum, give null, which callers read as "no ad to hide or
	/// show".
	/// </summary>
	private string GetPlacementId(TabState state)
	{
		switch (state)
		{
		case TabState.Toons:
			return "NewsFeed.toons";
		case TabState.Games:
			return "NewsFeed.liveops";
		case TabState.Email:
			return null;
		default:
			return null;
		}
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	/// <summary>
	/// A switch to the tab already shown is skipped unless forced. InitComponent forces it so the
	/// starting Email tab still gets a full refresh.
	/// </summary>
	private void SetTabState(TabState newState, bool forced = false)
	{
		if (forced || newState != _currTabState)
		{
			StartCoroutine(Co_WaitStateChange(newState));
		}
	}
	
	private IEnumerator Co_WaitStateChange(TabState newState)
	{
		string showPlacementId = GetPlacementId(newState);
		// Read before _currTabState is replaced below, so it names the tab being left.
		string hidePlacementId = GetPlacementId(_currTabState);
		if (hidePlacementId != null)
		{
			Singleton<HatchManager>.instance.HideAd(hidePlacementId);

			AdsController.AdEntity entity = Singleton<HatchManager>.instance.GetEntity(hidePlacementId);
			if (entity != null)
			{
				// Polls once per frame until the hidden ad's status is no longer "Shown". The
				// title swap and state change wait for this.
				while (entity.status.Equals("Shown"))
					yield return new WaitForEndOfFrame();
			}
		}

		_goMailTitle.SetActive(newState == TabState.Email);
		_goToonsTitle.SetActive(newState == TabState.Toons);
		_goGamesTitle.SetActive(newState == TabState.Games);
		_currTabState = newState;

		if (showPlacementId != null)
		{
			// The return value of ShowAd decides whether the empty-ad placeholder covers the tab.
			bool dataExists = Singleton<HatchManager>.instance.ShowAd(showPlacementId);
			_goEmptyAd.SetActive(!dataExists);	
		}
		else
			_goEmptyAd.SetActive(false);

		Refresh();
	}

	/// <summary>
	/// Looks up child objects by fixed paths, so renaming them in the prefab breaks these lookups.
	/// The grid is given the list-row prefab and SetMailList as its per-row callback. Only the
	/// "off" tab objects get click handlers, since Refresh hides the off object of the current tab.
	/// </summary>
	private void InitComponent()
	{
		_grid = util.GetComponent<UIGrid>(gameObject, "Anchor/list_box/ScrollView/Grid", false);
		_gridReuse = util.GetOrAddComponent<UIGridReuse>(_grid.gameObject);
		_gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/Mailbox_Popup_List") as GameObject;
		_gridReuse.Initialize(SetMailList, 1f);
		
		_goEmpty = util.Find(gameObject, "Anchor/empty");
		
		_goEmptyPoint = util.Find(gameObject, "Anchor/empty/lbl_point");
		_goEmptyGift = util.Find(gameObject, "Anchor/empty/lbl_gift");
		_goEmptyAd= util.Find(gameObject, "Anchor/empty_sdk");
		
		_goReceiveAll = util.Find(gameObject, "Anchor/btn_all");

		_goMailTabOn = util.Find(gameObject, "Anchor/tap/tap_mail_on");
		_goToonsTabOn = util.Find(gameObject, "Anchor/tap/tap_toonstv_on");
		_goGamesTabOn = util.Find(gameObject, "Anchor/tap/tap_games_on");

		_goMailTabOff = util.Find(gameObject, "Anchor/tap/tap_mail_off");
		_goToonsTabOff = util.Find(gameObject, "Anchor/tap/tap_toonstv_off");
		_goGamesTabOff = util.Find(gameObject, "Anchor/tap/tap_games_off");

		_goMailTitle = util.Find(gameObject, "Anchor/label_title");
		_goToonsTitle = util.Find(gameObject, "Anchor/sp_toonstv");
		_goGamesTitle = util.Find(gameObject, "Anchor/title_games");

		UIEventListener.Get(_goMailTabOff).onClick = OnButton_btn_mail;
		UIEventListener.Get(_goToonsTabOff).onClick = OnButton_btn_toons;
		UIEventListener.Get(_goGamesTabOff).onClick = OnButton_btn_games;

		UIEventListener.Get(_goReceiveAll.gameObject).onClick = OnButton_btn_all;
		UIEventListener.Get(util.Find(gameObject, "Anchor/btn_close").gameObject).onClick = OnButton_btn_close;

		SetTabState(TabState.Email, true);
	}

	/// <summary>
	/// On first open the forced Email switch has nothing to wait for. Its coroutine therefore
	/// finishes inside StartCoroutine, so Refresh runs twice here. The back button is bound by
	/// method name, so renaming OnButton_btn_close breaks it.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		InitComponent();
		Refresh();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	/// <summary>
	/// Binds a grid row to the mail at the same inventory index, so row order follows the
	/// inventory's mail order.
	/// </summary>
	private void SetMailList(int index, GameObject go)
	{
		var mailInfo = GameGlobal.Instance().Inventory.GetMailAtIndex(index);
		var mailUI = util.GetOrAddComponent<ITEM_common_popup_mailbox_list>(go);
		mailUI.Initialize(this, mailInfo);
	}

	public void OnMailItemReceive()
	{
		Refresh();
		if (!string.IsNullOrEmpty(_ReceiveMsg))
			PopupManager.ShowToast(_ReceiveMsg);
	}

	/// <summary>
	/// Clears _ReceiveMsg so no generic toast follows. Entries whose char ID is 0 or less are
	/// skipped. If none remain, or the array is null or empty, a rebate toast is shown and the mail
	/// list is requested again. Otherwise the gacha result popup opens and gets only characters[0].
	/// </summary>
	public void OnMailItemCharacterReceive(P_GC_RECEIVE_MAIL_CHARACTER packet)
	{
		Refresh();
		_ReceiveMsg = string.Empty;

		if (packet.userItemInfo == null || packet.userItemInfo.Length == 0)
		{
			PopupManager.ShowToast(StringManager.Instance().GetString("Character_rebate_Contex"));
			NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();
		}
		else
		{
			List<Character> characters = new List<Character>();

			for (int i = 0; i < packet.userItemInfo.Length; ++i)
			{
				if (packet.userItemInfo[i].iteminfo_char_ID <= 0)
					continue;
				
				Character character = GameGlobal.Instance().Inventory.GetCharacter(packet.userItemInfo[i].iteminfo_char_ID);
				characters.Add(character);
			}

			if (characters.Count > 0)
			{
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.CHARACTER_GACHA_RESULT
				});

				Character_Gacha_Result_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.CHARACTER_GACHA_RESULT) as Character_Gacha_Result_Popup;
				if (popup != null)
					popup.SetData(characters[0]);
			}
			else
			{
				PopupManager.ShowToast(StringManager.Instance().GetString("Character_rebate_Contex"));
				NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();
			}
		}
	}

	/// <summary>
	/// With bShowGachaPopup set, entries whose seq is 0 or less are skipped and the rest go to the
	/// skill card result popup with gachaItemInfoID (-1 by default). Without it, the prepared toast
	/// is shown.
	/// </summary>
	public void OnMailItemSkillReceive(P_GC_RECEIVE_MAIL_SKILLCARD packet, bool bShowGachaPopup, int gachaItemInfoID = -1)
	{
		Refresh();

		if (bShowGachaPopup)
		{
			List<SkillCard> cards = new List<SkillCard>();

			for (int i = 0; i < packet.userItemInfo.Length; ++i)
			{
				if (packet.userItemInfo[i].seq <= 0)
					continue;

				SkillCard card = GameGlobal.Instance().Inventory.GetSkillCard(packet.userItemInfo[i].seq);
				cards.Add(card);
			}

			if (cards.Count >= 0)
			{
				var arg = new Skillcard_Gacha_Result_Popup.ARG
				{ 
					_OneMore = false,
					_ShopInfo = null,
					_LstSkillCard = cards,
					_SkillcardTicketItemInfoID = gachaItemInfoID
				};
				
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.SKILLCARD_GACHA_RESULT,
					hasCamera = true,
					arg = arg
				});
			}
		}
		else if (!string.IsNullOrEmpty(_ReceiveMsg))
			PopupManager.ShowToast(_ReceiveMsg);
	}

	/// <summary>
	/// Refreshes the list first so the received mail is gone, then shows the prepared toast if
	/// there is one.
	/// </summary>
	public void OnMailItemOtherReceive(P_GC_RECEIVE_MAIL_OTHER packet)
	{
		Refresh();
		
		if (!string.IsNullOrEmpty(_ReceiveMsg))
			PopupManager.ShowToast(_ReceiveMsg);
	}

	/// <summary>
	/// Same order as the other-item reply: refresh, then the prepared toast.
	/// </summary>
	public void OnMailItemWalletReceive(P_GC_RECEIVE_MAIL_WALLET packet)
	{
		Refresh();
		
		if (!string.IsNullOrEmpty(_ReceiveMsg))
			PopupManager.ShowToast(_ReceiveMsg);
	}

	/// <summary>
	/// Uses a string ID formatted with pointVal rather than _ReceiveMsg, and toasts before
	/// refreshing.
	/// </summary>
	public void OnMailItemSPointReceive(long pointVal)
	{
		PopupManager.ShowToastID("RECEIVE_GP", pointVal);
		Refresh();
	}

	/// <summary>
	/// A reply whose mail info is not a random box is logged and only refreshes the list. Otherwise
	/// the treasure result popup gets the first mail entry of the packet along with the received
	/// mail info. SendReceive left _ReceiveMsg empty for random boxes, so no toast is shown.
	/// </summary>
	public void OnMailItemRandomBoxReceive(P_GC_RECEIVE_MAIL_RANDOMBOX packet, USER_MAIL_INFO recieveMailInfo)
	{
		if (recieveMailInfo.itemType != (int)Define.ITEM_TYPE.ITEM_TYPE_RANDOM_BOX)
		{
			MLog.LogCritical("Invalid mailInfo.itemtype : " + recieveMailInfo.itemType);
			Refresh();
			return;
		}

		PopupManager.ShowPopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.TODAY_TREASURE_RESULT
		});

		Treasurebox_Result_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.TODAY_TREASURE_RESULT) as Treasurebox_Result_Popup;
		if (popup != null)
		{
			popup.SetRandomboxData(packet.userMailInfo[0], recieveMailInfo);
		}

		Refresh();
	}

	/// <summary>
	/// Example: Email tab with 0 mails shows the empty panel and hides receive-all. On Toons, the
	/// grid, the empty panel and receive-all are hidden whatever the count.
	/// </summary>
	private void Refresh()
	{
		var mailCount = GameGlobal.Instance().Inventory.GetMailCount();

		_goEmpty.SetActive(_currTabState == TabState.Email && mailCount == 0);
		// Within the empty panel the gift line is always on and the point line always off.
		_goEmptyGift.SetActive(true);
		_goEmptyPoint.SetActive(false);

		_grid.gameObject.SetActive(_currTabState == TabState.Email);

		if (_currTabState == TabState.Email)
		{
			_goReceiveAll.gameObject.SetActive(mailCount > 0);//이메일이 1개 이상 일때만 버튼 출현.
		}
		else
		{
			_goReceiveAll.gameObject.SetActive(false);
		}
		
		_goMailTabOn.SetActive(_currTabState == TabState.Email);
		_goMailTabOff.SetActive(_currTabState != TabState.Email);

		_goToonsTabOn.SetActive(_currTabState == TabState.Toons);
		_goToonsTabOff.SetActive(_currTabState != TabState.Toons);

		_goGamesTabOn.SetActive(_currTabState == TabState.Games);
		_goGamesTabOff.SetActive(_currTabState != TabState.Games);

		if (_currTabState == TabState.Email)
		{
			if (_isAllReceiveState)
			{
				_gridReuse.ResetPosition(mailCount);//수령 시작전 스크롤을 맨위로 리셋.
				// Started and stopped by name, because StopCoroutine(string) only matches
				// coroutines started by string. Repeated Refresh calls therefore leave a single
				// pending step.
				StopCoroutine("CoWaitAndReceive");
				StartCoroutine("CoWaitAndReceive");
			}
			else
			{
				_gridReuse.Refresh(mailCount);	
			}
		}
	}

	/// <summary>
	/// Turns off UI camera input for half a second so taps cannot land between steps, then sends
	/// the next mail.
	/// </summary>
	private IEnumerator CoWaitAndReceive()
	{
		GameGlobal.Instance().SetActiveUICameraInput(false);
		yield return new WaitForSeconds(0.5f);
		GameGlobal.Instance().SetActiveUICameraInput(true);
		ProceedAllReceive();
	}

	/// <summary>
	/// Returns false for mileage point, skill card, character and random box mails, so receive-all
	/// leaves them alone. Every other type, including unknown ones, returns true.
	/// </summary>
	private bool IsAllReceiveType(USER_MAIL_INFO mailInfo)
	{
		if (mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_MILEAGE_POINT
		    || mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD
		    || mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_CHARACTER
		    || mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_RANDOM_BOX)
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// One step of the chain. An eligible mail that cannot be received stops the chain at once.
	/// Otherwise mailInfo ends as the last eligible mail by index. Example: [wallet A, character,
	/// other B] skips the character and sends B. The next step then finds only A.
	/// </summary>
	private void ProceedAllReceive()
	{
		var mailCount = GameGlobal.Instance().Inventory.GetMailCount();

		if (mailCount == 0)
		{
			_isAllReceiveState = false;
			return;
		}

		USER_MAIL_INFO mailInfo = null;

		for (int i = 0; i < mailCount; ++i)
		{
			var info = GameGlobal.Instance().Inventory.GetMailAtIndex(i);

			if (!IsAllReceiveType(info))
				continue;

			// 받을수 없으면 스탑.
			if (!ProcessCanReceive(info))
			{
				_isAllReceiveState = false;
				return;
			}
			mailInfo = info;
		}

		// Reached when every mail is an excluded type. This ends the chain.
		if (mailInfo == null)
		{
			_isAllReceiveState = false;
			return;
		}
		
		// 받을수 없으면 스탑.
		if (!ProcessCanReceive(mailInfo))
		{
			_isAllReceiveState = false;
			return;
		}
		
		// 받을수 있으면 캐릭터 빼고 다 보내버림.
		SendReceive(mailInfo);
	}

	/// <summary>
	/// Clears momentum and turns off any SpringPanel before ResetPosition, so a running spring
	/// animation does not keep moving the view.
	/// </summary>
	private void ResetScroll()
	{
		var scroll = _grid.transform.parent.GetComponent<UIScrollView>();

		scroll.currentMomentum = Vector3.zero;
		var spring = scroll.transform.GetComponent<SpringPanel>();
		if (spring != null)
			spring.enabled = false;
		
		scroll.ResetPosition();
	}

	/// <summary>
	/// Ignored during receive-all. Otherwise the prepared message is cleared and closing waits in
	/// Co_ClosePopup.
	/// </summary>
	private void OnButton_btn_close(GameObject go)
	{
		if (_isAllReceiveState)
			return;

		_ReceiveMsg = string.Empty;
		StartCoroutine(Co_ClosePopup());
	}

	/// <summary>
	/// Uses the same hide-and-wait as a tab switch, then closes this popup as the MAIL popup type.
	/// </summary>
	private IEnumerator Co_ClosePopup()
	{
		string hidePlacementId = GetPlacementId(_currTabState);
		if (hidePlacementId != null)
		{
			Singleton<HatchManager>.instance.HideAd(hidePlacementId);

			AdsController.AdEntity entity = Singleton<HatchManager>.instance.GetEntity(hidePlacementId);
			if (entity != null)
			{
				while (entity.status.Equals("Shown"))
					yield return new WaitForEndOfFrame();
			}
		}

		PopupManager.ClosePopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.MAIL
		}, gameObject, false);
		yield break;
	}

	/// <summary>
	/// OneMailExist ends true only when every mail is an excluded type. A toast is then shown and
	/// no chain starts. With zero mails the check is skipped, ProceedAllReceive clears the flag at
	/// once, and no sound plays.
	/// </summary>
	private void OnButton_btn_all(GameObject go)
	{
		//수령이 가능한 타입이 하나라도 또는 전부 수령 불가능하면(캐릭터, 랜덤박스) 마지막 토스트를 종료시켜주고 메시지 표시.
		var mailCount = GameGlobal.Instance().Inventory.GetMailCount();
		if(mailCount > 0)
		{
			bool OneMailExist = true;
			for (int i = 0; i < mailCount; ++i)
			{
				var info = GameGlobal.Instance().Inventory.GetMailAtIndex(i);
				if(!IsAllReceiveType(info))
					continue;
				OneMailExist = false;
				break;
			}
			if(OneMailExist)
			{
				PopupManager.ShowToastID("s2034");
				return;
			}
		}
		_isAllReceiveState = true;
		ProceedAllReceive();
		//이펙트 애니메이션은 CG_RECIVE_MAIL 프로토콜을 반복해서 보낼때 타이밍의 문제로 비효율적이라판단. 어짜피 1회만 재생될것이기 때문에 여기서 소리만 재생.
		if(_isAllReceiveState)
			SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/UI_ReceiveReward" });
	}

	/// <summary>
	/// Tab buttons are ignored during receive-all. The chain only continues while the Email tab is
	/// current.
	/// </summary>
	private void OnButton_btn_mail(GameObject go)
	{
		if (_isAllReceiveState)
			return;
		SetTabState(TabState.Email);
	}

	private void OnButton_btn_toons(GameObject go)
	{
		if (_isAllReceiveState)
			return;
		SetTabState(TabState.Toons);
	}

	private void OnButton_btn_games(GameObject go)
	{
		if (_isAllReceiveState)
			return;
		SetTabState(TabState.Games);
	}

	/// <summary>
	/// Builds the count text that fills the GET_MAILGIFT format string in SendReceive.
	/// </summary>
	private string GetMailCountStr(USER_MAIL_INFO mailInfo)
	{
		string countString = StringManager.Instance().GetItemCountString((Define.ITEM_TYPE)mailInfo.itemType, mailInfo.itemValue, mailInfo.iteminfo_ID, true);
		return countString;
	}

	private bool ProcessCanReceive(USER_MAIL_INFO mailInfo)
	{
		return util.CanReceiveItem((Define.ITEM_TYPE) mailInfo.itemType, mailInfo.itemValue);
	}
	
	/// <summary>
	/// Returns silently if the item cannot be received. The message is prepared before the request
	/// so the reply handler can toast it. Random boxes get an empty message because their result
	/// popup is shown instead. The sound plays here only for single receives.
	/// </summary>
	public void SendReceive(USER_MAIL_INFO mailInfo)
	{
		if (!ProcessCanReceive(mailInfo))
			return;

		if (mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_RANDOM_BOX)
			_ReceiveMsg = string.Empty;
		else
		{
			string countString = GetMailCountStr(mailInfo);
			var mailString = StringManager.Instance().GetString("GET_MAILGIFT");
			_ReceiveMsg = string.Format(mailString, countString);
		}

		NetworkProcess.Instance().Send_CG_RECIVE_MAIL(mailInfo);
		// 다 일괄수령인 동안에는 에효과는 1회만 발생하도록.
		if(!_isAllReceiveState)
			SoundManager.instance.Play(new SoundInfo { isBGM = false, soundName = "Sound/UI_ReceiveReward" });
	}
}
