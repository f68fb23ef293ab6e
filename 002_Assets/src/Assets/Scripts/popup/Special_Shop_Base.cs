/*
 * Runs a special-offer shop popup that shows a character image, MAX reward slots, title and
 * description labels, a remaining purchase count, a countdown and either a gem or a cash price
 * button. InitComponent must run before Show or Show_ClassDownJoy, because it looks up the child
 * widgets and fills the per-slot lists those methods index. Show fills the popup from an event and
 * list entry, while Show_ClassDownJoy fills it from class-down data and sets _isClassDown. That
 * flag sends the buy button to store billing instead of the web shop purchase. After a web
 * purchase succeeds, the shop data is fetched again and the popup is redrawn, or closed if the
 * event or list no longer resolves.
 */
using System.Collections.Generic;
using ObveVik;
using UnityEngine;

public class Special_Shop_Base : POPUP_Base
{
	protected override void Awake()
    {
		// Set before base.Awake so the base class sees the false value during its own Awake; child
		// widgets are bound by InitComponent instead.
		_BindComponent = false;

        base.Awake();
    }

    protected void InitComponent()
	{
		_txCharacter = util.GetComponent<UITexture>(gameObject, "txt_character");

		// Slot names are one-based and zero-padded: i = 0 finds "item_01" and i = 9 finds
		// "item_10". Each pass adds one entry to all three lists, so index i refers to the same
		// slot in each of them.
		for (int i = 0; i < MAX; ++i)
		{
			GameObject item = util.Find(gameObject, string.Format("item_{0:00}", i + 1));
			_lstItem.Add(item);
			_txRewardItem.Add(util.GetComponent<UITexture>(item, "tx_item"));
			_lbMailMessage.Add(util.GetComponent<UILabel>(item, "lb_num"));
		}

		_lbEventID = util.GetComponent<UILabel>(gameObject, "lb_title");
		_lbListID = util.GetComponent<UILabel>(gameObject, "lb_contents");
		_goOneTime = util.Find(gameObject, ("one_time"));
			_lbPurcharse = util.GetComponent<UILabel>(_goOneTime, "label");
		_goBuyCash = util.Find(gameObject, "buy_cash");
			_lbBuyCashDiscountPrice = util.GetComponent<UILabel>(_goBuyCash, "price/lb_sale_price");
			_lbBuyCashPrice = util.GetComponent<UILabel>(_goBuyCash, "price/lb_price");
		_goBuyGem = util.Find(gameObject, "buy_gem");
			_lbBuyGemPrice = util.GetComponent<UILabel>(_goBuyGem, "btn_buy/price/lb_price");
		_lbTime = util.GetComponent<UILabel>(gameObject, "time/lb_time");

		// Both price buttons share one handler; Show decides which of the two is visible from the
		// payment type.
		UIEventListener.Get(util.Find(_goBuyCash, "btn_buy")).onClick = OnButton_btn_buy;
		UIEventListener.Get(util.Find(_goBuyGem, "btn_buy")).onClick = OnButton_btn_buy;
		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;

		// The close handler is registered by its method name, so this string must keep matching
		// OnButton_btn_close.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	public void Show(SpecialEventID eventID, SpecialListID listID)
	{
		_eventID = eventID;
		_listID = listID;

		// _txCharacter
		if (DataManager.instance._specialShopUI[eventID.uiType].characterPath.Length > 0)
		{
			_txCharacter.gameObject.SetActive(true);

			// Backslashes in the table path become forward slashes, so "a\b" loads as "a/b".
			string strPath = DataManager.instance._specialShopUI[_eventID.uiType].characterPath.Replace("\\", "/");
			UtilForNGUI.SetTexture2 (_txCharacter, strPath);
		}
		else
		{
			_txCharacter.gameObject.SetActive(false);
		}

		// A gem price shows only the discounted value as money; a cash price shows both the
		// discounted and the original price tier strings.
		if (listID.paymentType == SpecialListID.PAY_TYPE.GEM)
		{
			_goBuyGem.SetActive(true);
			_goBuyCash.SetActive(false);

			_lbBuyGemPrice.text = StringManager.Instance().GetStringFromMoney(listID.discountValue);
		}
		else
		{
			_goBuyGem.SetActive(false);
			_goBuyCash.SetActive(true);

			_lbBuyCashDiscountPrice.text = DataManager.instance.GetPriceTierString(listID.discountValue);
			_lbBuyCashPrice.text = DataManager.instance.GetPriceTierString(listID.UndiscountValue);
		}

		// _lstItem, _lbMailMessage
		for (int i = 0; i < MAX; ++i)
		{
			// Reads lstReward[i] for every i below MAX, so the list entry must hold at least MAX
			// rewards.
			SetRewardItemTexture(i, (Define.ITEM_TYPE)listID.lstReward[i].itemType, listID.lstReward[i].itemInfo, listID.lstReward[i].itemValue);
			SetRewordItemString(i, (Define.ITEM_TYPE)listID.lstReward[i].itemType, listID.lstReward[i].itemInfo, listID.lstReward[i].itemValue, true);
		}

		// _lbEventID, _lbListID
		_lbEventID.text = StringManager.Instance().GetString(eventID.titleStringIndex);
		_lbListID.text = StringManager.Instance().GetString(listID.titleStringIndex);
		// If no entry in lstPurchase has a listID equal to listID.seq, this default instance
		// supplies the sellCount used below.
		SpecialEventID.PurchaseList purchaseList = new SpecialEventID.PurchaseList();
		foreach (KeyValuePair<int, SpecialEventID.PurchaseList> pair in eventID.lstPurchase)
		{
			if (pair.Value.listID == listID.seq)
			{
				purchaseList = pair.Value;
				break;
			}
		}

		_goOneTime.SetActive (true);
		// Remaining count is sellMax minus sold, clamped at zero: sellMax 5 and sold 2 gives 3,
		// while sellMax 3 and sold 5 gives 0.
		int cnt = Mathf.Max(0, listID.sellMax - purchaseList.sellCount);
		_lbPurcharse.text = StringManager.Instance ().GetString ("Special_Product_UI_002", cnt);

		DataManager.instance._gameToolManager.SpecialShopTimeSetting(_lbTime, eventID.endTime);
	}

	public void Show_ClassDownJoy(Define.CLASS_TYPE type)
	{
		// Once set here, _isClassDown stays true for this instance, since no shown code clears it.
		_isClassDown = true;
		_classDownInfo = DataManager.instance.GetClassDown(type);
		
		_txCharacter.gameObject.SetActive(false);
		
		_goBuyGem.SetActive(false);
		_goBuyCash.SetActive(true);
		
		_lbBuyCashDiscountPrice.text = DataManager.instance.GetPriceTierString(_classDownInfo.displayPrice);
		_lbBuyCashPrice.text = DataManager.instance.GetPriceTierString(_classDownInfo.beforeDisplayPrice);
		
		{
			IAP_INFO iapInfo = DataManager.instance._iapInfoMap[_classDownInfo.iapProductID];
			if (iapInfo != null)
			{
				// Only slot 0 is filled in this mode; the other slots keep whatever they already
				// showed.
				SetRewardItemTexture(0, (Define.ITEM_TYPE)iapInfo.rewardItemInfo.reward_ItemType, iapInfo.rewardItemInfo.reward_iteminfoID, iapInfo.rewardItemInfo.reward_iteminfo_value);
				SetRewordItemString(0, (Define.ITEM_TYPE)iapInfo.rewardItemInfo.reward_ItemType, iapInfo.rewardItemInfo.reward_iteminfoID, iapInfo.rewardItemInfo.reward_iteminfo_value, true);
			}
		}
		
		_lbEventID.text = StringManager.Instance().GetString(_classDownInfo.titleStringIndex);
		_lbListID.text = StringManager.Instance().GetString(_classDownInfo.descStringIndex);
		
		_goOneTime.SetActive(true);
		// Shows buyMax directly as the remaining count, with no purchases subtracted.
		_lbPurcharse.text = StringManager.Instance().GetString("Special_Product_UI_002", _classDownInfo.buyMax);
		
		// The duration is stored as a string; when the key is absent the default "0" parses to 0.
		long duration = long.Parse(PlayerPrefs.GetString(PlayerPrefsKey.CLASS_DOWN_DURATION_TIME, "0"));
		DataManager.instance._gameToolManager.SpecialShopTimeSetting(_lbTime, duration);
	}

	protected void SetRewordItemString(int index, Define.ITEM_TYPE type, int itemInfoID, long value, bool isMailType = false)
	{
		// Skill cards take their label from the skill card name string. Other types search the
		// display table from the end, so the last matching row wins. A row matches on equal type
		// and infoID and a minValue not above the value: with rows of minValue 100 and then 1000,
		// a value of 500 skips the 1000 row and uses the 100 row.
		if (type == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
		{
			_lbMailMessage[index].text = StringManager.Instance().GetString(DataManager.instance._itemSkillCardMap[itemInfoID].nameStrID);
		}
		else
		{
			List<SPECIAL_SHOP_DISPLAY_ITEM> lstSpecialShopDisplayItem = DataManager.instance._specialShopDisplay;
			for (int i = lstSpecialShopDisplayItem.Count - 1; i >= 0; --i)
			{
				SPECIAL_SHOP_DISPLAY_ITEM item = lstSpecialShopDisplayItem[i];
				if (item == null) continue;
				if (item.type != (int)type) continue;
				if (item.infoID != itemInfoID) continue;
				if (item.minValue > value) continue;

				string strPath = item.name_stringIndex.Replace("\\", "/");

				if (type == Define.ITEM_TYPE.ITEM_TYPE_JOY)
				{
					string strValue = StringManager.Instance().GetStringFromMoney(value);
					_lbMailMessage[index].text = StringManager.Instance().GetString(strPath, strValue);
				}
				else
				{
					// "N0" writes the value with group separators and no decimals.
					_lbMailMessage[index].text = StringManager.Instance().GetString(strPath, value.ToString("N0"));
				}

				return;
			}
			// Reached only when no display row matched.
			_lbMailMessage[index].text = StringManager.Instance().GetItemCountString(type, value, itemInfoID, isMailType);
		}
	}

	protected void SetRewardItemTexture(int index, Define.ITEM_TYPE type, int itemInfoID, long value)
	{
		// A skill card hides the slot texture and adds a card prefab as a child of the slot. The
		// card's widget depths are raised by 100 so NGUI draws them above lower-depth widgets.
		if (type == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
		{
			_txRewardItem[index].gameObject.SetActive(false);
			ITEM_SKILLCARD itemSkillCard = DataManager.instance._itemSkillCardMap[itemInfoID];
			if (itemSkillCard != null)
			{
				GameObject itemClone = NGUITools.AddChild(_lstItem[index], ResourceManager.Load<GameObject>("UI/Prefab/OutGame/Skillcard_Large_List"));
				// Shrinks the card to 65 percent in x and y and keeps z at 1.
				itemClone.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
				NGUITools.SetLayer(itemClone, _lstItem[index].layer);

				USER_ITEM_SKILL skillCard = new USER_ITEM_SKILL();
				skillCard.iteminfo_skill_ID = itemSkillCard.id;
				skillCard.grade = itemSkillCard.display_grade;
				SkillCard sd = SkillCard.Create(skillCard);
				var cardItem = itemClone.AddComponent<ITEM_skillcard_large_list>();
				cardItem.Initialize(sd, 1);
				cardItem.SetClickCb((item) =>
				{
					GameObject go = PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SKILL_LARGE });
					if (go != null)
					{
						Skill_Large_Popup pop = go.GetComponent<Skill_Large_Popup>();
						if (pop != null)
						{
							// The large skill popup receives this popup's gameObject together with
							// the clicked card's skill.
							pop.Set(gameObject, item._SkillCardItem._SkillCard);
						}
					}
				}, false);

				UIWidget[] widgets = cardItem.GetComponentsInChildren<UIWidget>(true);
				foreach (UIWidget widget in widgets)
				{
					widget.depth += 100;
				}
			}
		}
		else
		{
			// Uses the same backwards match as SetRewordItemString; if no row matches, the slot
			// texture keeps its current active state.
			List<SPECIAL_SHOP_DISPLAY_ITEM> lstSpecialShopDisplayItem = DataManager.instance._specialShopDisplay;
			for (int i = lstSpecialShopDisplayItem.Count - 1; i >= 0; --i)
			{
				SPECIAL_SHOP_DISPLAY_ITEM item = lstSpecialShopDisplayItem[i];
				if (item == null) continue;
				if (item.type != (int)type) continue;
				if (item.infoID != itemInfoID) continue;
				if (item.minValue > value) continue;

				_txRewardItem[index].gameObject.SetActive(true);

				string strPath = item.resourcePath.Replace("\\", "/");
				UtilForNGUI.SetTexture2(_txRewardItem[index], strPath);
				break;
			}
		}
	}

	protected void Hide ()
	{
		// Before closing, requests the mail list and IAP info again and refreshes the lobby
		// special icon when the current scene message is a LobbySceneMessage.
		NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();
		NetworkProcess.Instance().Send_CG_UPDATE_IAP_INFO();

		LobbySceneMessage lobbyScene = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
		if (lobbyScene != null)
		{
			lobbyScene.UpdateSpecialIcon(true);
		}

		if (_PopupInfo != null && this != null)
		{
			PopupManager.ClosePopupEx(_PopupInfo, gameObject);
		}
	}

	protected void OnButton_btn_close (GameObject go)
	{
		Hide ();
	}

	protected void OnButton_btn_buy(GameObject go)
	{
		if (_isClassDown == false)
		{
			// When the game tool is not open, an OK popup is shown and its OK action closes this
			// popup, so no purchase is attempted.
			if (DataManager.instance._gameToolManager._isOpen == false)
			{
				string msg = StringManager.Instance().GetString("Special_Product_UI_003");
				PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.OK, message = msg, okAction = Hide });
				return;
			}

			// The callback does nothing when this popup is disconnected or the purchase failed. On
			// success it shows a locked success popup and, unless IAP is faked, tracks the
			// discounted value with the product ID for the current market; other markets send an
			// empty ID.
			DataManager.instance._gameToolManager.WebBuySpecialShop((pwBuy) =>
			{
				if (util.Disconnected(this)) return;
				if (pwBuy._Success == false) return;

				string strBilingSuccess = StringManager.Instance().GetString("BILLING_SUCCESS");
				PopupManager.ShowPopupEx(new PopupInfo { isLock = true, popupType = PopupManager.POPUPTYPE.OK, message = strBilingSuccess});

				if (GameGlobal.IsFakeIAP == false)
				{
					string productID = string.Empty;
					if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.GOOGLE)
						productID = _listID.product_id_google_east;
					else if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.APPLE)
						productID = _listID.product_id_apple_east;

					Aether.AnalyticsHelper.TrackPurchase(Aether.AnalyticsHelper.AnalyticsType.ALL, _listID.discountValue, productID);
				}

				// Fetches shop data again, then resolves the event and the list entry once more;
				// if either comes back null the popup closes, otherwise Show redraws it with the
				// new counts.
				WebNetworkMgr.instance.SendGetGameToolSpecialShop((pwGet) =>
				{
					if (util.Disconnected(this)) return;
					if (pwGet._Success == false) return;

					_eventID = DataManager.instance._gameToolManager.GetSpecialEventID(false);
					if (_eventID == null)
					{
						Hide();
						return;
					}

					_listID = DataManager.instance._gameToolManager.GetSpecialListID(_eventID, _listID);
					if (_listID == null)
					{
						Hide();
						return;
					}

					Show(_eventID, _listID);
				});
			}, _eventID, _listID);
		}
		else
		{
			// Class-down purchases first ask for confirmation, and RequestDradevoBuy runs only
			// from the OK action.
			string msg = StringManager.Instance().GetPopupMessage("IAP_POPUP_STORE_BUY", _classDownInfo.titleStringIndex);
			PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.SHOP_BUY, okAction = () =>
			{
				RequestDradevoBuy();
			}, message = msg });
		}
	}

	/// <summary>
	/// Consumable is 1 for the GOOGLE and MYCARD market values and 0 for APPLE or any other market.
	/// With faked IAP the skip call is used; otherwise BuyItem is used. Either path ends in
	/// FinishBuy_ClassDownJoy, and nothing happens if iapInfo is null.
	/// </summary>
	private void RequestDradevoBuy()
	{
		string productID = string.Empty;
		int point = DataManager.instance.GetPriceTier_MyCardPoint(_classDownInfo.displayPrice);
		string itemName = StringManager.Instance().GetString(_classDownInfo.titleStringIndex);
		int consumable = 0;

		if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.GOOGLE)
			consumable = 1;
		else if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.MYCARD)
			consumable = 1;
		else if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.APPLE)
			consumable = 0;

		IAP_INFO iapInfo = DataManager.instance._iapInfoMap[_classDownInfo.iapProductID];
		if (iapInfo != null)
		{
			productID = iapInfo.GetProductID();

			if (GameGlobal.IsFakeIAP == true)
			{
				DradevoBillingController.instance.GiveMeInAppItemDradevoSkip(itemName, point, consumable, productID, 0, () =>
				{
					FinishBuy_ClassDownJoy();
				}, string.Empty, string.Empty, string.Empty);
			}
			else
			{
				DradevoBillingController.instance.BuyItem(productID, point, itemName, string.Empty, false,
				                                         () =>
				{
					FinishBuy_ClassDownJoy();
				});
			}
		}
	}

	private void FinishBuy_ClassDownJoy()
	{
		// Adds one to the stored class-down purchase count, so 0 becomes 1.
		int count = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_BUY_COUNT, 0);
		PlayerPrefs.SetInt(PlayerPrefsKey.CLASS_DOWN_BUY_COUNT, ++count);
		
		LobbySceneMessage lobbyScene = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
		if (lobbyScene != null)
		{
			lobbyScene.UpdateSpecialIcon(true);
		}
		
		// Closes without sending the mail and IAP requests that Hide sends.
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	/// <summary>
	/// Number of reward slots that InitComponent looks up and that Show fills.
	/// </summary>
	public int MAX;
	List<GameObject> _lstItem = new List<GameObject>();		// item_01~_MAX
	List<UITexture> _txRewardItem = new List<UITexture>();		// _lstItem/tx_item
	List<UILabel> _lbMailMessage = new List<UILabel>();			// lb_num
	UITexture _txCharacter;									// txt_character
	UILabel _lbEventID;										// lb_title
	UILabel _lbListID;										// lb_contents
	GameObject _goOneTime;									// one_time-----
	UILabel _lbPurcharse;									// label
	GameObject _goBuyCash;									// buy_cash-----
	UILabel _lbBuyCashDiscountPrice;						// price/lb_sale_price
	UILabel _lbBuyCashPrice;								// price/lb_price
	GameObject _goBuyGem;									// buy_gem-----
	UILabel _lbBuyGemPrice;									// btn_buy/price/lb_price
	UILabel _lbTime;										// time/lb_time

	protected SpecialEventID _eventID;
	protected SpecialListID _listID;

	protected bool _isClassDown = false;
	protected CLASS_DOWN _classDownInfo;
}
