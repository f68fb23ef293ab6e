/*
 * Keeps client-side state for game-tool items and a special shop: per-type sets of disabled and
 * new items, and special-shop events and product lists keyed by seq. Data enters through the Add
 * methods and is dropped by ClearItemStatus, ClearSpecialShop or ClearAllList. loadState tracks
 * the item-status request so WebGetItemStatus stops resending after a success. A purchase goes
 * from WebBuySpecialShop through a confirmation popup, then either to the web server or to the
 * billing controller; in that second case the callback, event and list are stored for
 * WebBuySpecialShopWithDradevo. A PlayerPrefs key remembers which event is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObveVik;
using UnityEngine;

public class GameToolManager
{
	public GameToolManager()
	{
		this._lstDisableItem = new Dictionary<GAMETOOL_ITEM_TYPE, Dictionary<int, DisableItem>>();
		this._lstNewItem = new Dictionary<GAMETOOL_ITEM_TYPE, List<NewItem>>();
		this._lstSpecialEvent = new Dictionary<int, SpecialEventID>();
		this._lstSpecialList = new Dictionary<int, SpecialListID>();
	}

	/// <summary>
	/// Returns without a popup unless eventID is one of the stored event objects and listID.seq is
	/// a stored list key.
	/// </summary>
	public void WebBuySpecialShop(Action<PacketWrapper> callback, SpecialEventID eventID, SpecialListID listID)
	{
		bool found = false;
		foreach (KeyValuePair<int, SpecialEventID> keyValuePair in this._lstSpecialEvent)
		{
			// This is a reference comparison because SpecialEventID defines no equality, so an
			// equal copy, for example from ShallowCopy, is not accepted.
			if (eventID == keyValuePair.Value)
			{
				found = true;
				break;
			}
		}
		if (!found)
		{
			return;
		}
		if (!this._lstSpecialList.ContainsKey(listID.seq))
		{
			return;
		}
		// marketCode is 1 for GOOGLE and MYCARD, 0 for APPLE, and stays 0 for any other market. It
		// chooses the product id below and is passed to the skip request.
		int marketCode = 0;
		if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.GOOGLE)
		{
			marketCode = 1;
		}
		else if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.MYCARD)
		{
			marketCode = 1;
		}
		else if (Welmeza.DradevoInfoSettings.DRADEVO_CLIENT_SDK_MARKET == Welmeza.DradevoSettings.Market.APPLE)
		{
			marketCode = 0;
		}
		// GEM purchases first run CheckWallet against discountValue in ITEM_TYPE_CASH and return
		// without a popup when it fails.
		if (listID.paymentType == SpecialListID.PAY_TYPE.GEM)
		{
			if (!util.CheckWallet(Define.ITEM_TYPE.ITEM_TYPE_CASH, listID.discountValue, null, true))
			{
				return;
			}
			// The OK handler runs later, after confirmation, so callback, eventID, listID and
			// marketCode are captured by the closure.
			PopupManager.ShowPopupEx(new PopupInfo
			{
				popupType = PopupManager.POPUPTYPE.SHOP_BUY,
				message = StringManager.Instance().GetPopupMessage("p_popup3", listID.mailNameStringIndex),
				isLock = true,
				okAction = delegate()
				{
					// With IsFakeIAP set, the skip request carries marketCode. Otherwise the
					// regular shop request is sent with empty url, key and token fields.
					if (GameGlobal.IsFakeIAP)
					{
						WebNetworkMgr.instance.SendBuyGameToolSpecialShopDradevoSkip(callback, eventID.seq, listID.seq, (int)listID.paymentType, 0, string.Empty, string.Empty, string.Empty, marketCode);
					}
					else
					{
						WebNetworkMgr.instance.SendBuyGameToolSpecialShop(callback, eventID.seq, listID.seq, (int)listID.paymentType, string.Empty, string.Empty, 0, string.Empty, string.Empty, string.Empty);
					}
				}
			});
		}
		else
		{
			// Purchases of any non-GEM pay type go to the billing controller unless IsFakeIAP is
			// set.
			PopupManager.ShowPopupEx(new PopupInfo
			{
				popupType = PopupManager.POPUPTYPE.SHOP_BUY,
				message = StringManager.Instance().GetPopupMessage("p_popup3", listID.mailNameStringIndex),
				isLock = true,
				okAction = delegate()
				{
					int priceTier_MyCardPoint = DataManager.instance.GetPriceTier_MyCardPoint(listID.discountValue);
					string titleName = StringManager.Instance().GetString(listID.titleStringIndex, null);
					string productID = string.Empty;
					// Only the east product ids are used: marketCode 0 takes the Apple id and 1
					// takes the Google id.
					if (marketCode == 0)
					{
						productID = listID.product_id_apple_east;
					}
					else if (marketCode == 1)
					{
						productID = listID.product_id_google_east;
					}
					// Stored so that WebBuySpecialShopWithDradevo, called later with the payment
					// url and key, sends this event and list. Starting another billing purchase
					// first overwrites them.
					this._buyCallback = callback;
					this._buyEventID = eventID;
					this._buyListID = listID;
					if (GameGlobal.IsFakeIAP)
					{
						WebNetworkMgr.instance.SendBuyGameToolSpecialShopDradevoSkip(callback, eventID.seq, listID.seq, (int)listID.paymentType, 0, string.Empty, string.Empty, string.Empty, marketCode);
					}
					else
					{
						DradevoBillingController.instance.BuySpecialItem(productID, priceTier_MyCardPoint, titleName, string.Empty, false);
					}
				}
			});
		}
	}

	/// <summary>
	/// Sends the purchase stored by the last billing-path OK handler. It reads _buyEventID and
	/// _buyListID directly, so that handler must have run first.
	/// </summary>
	public void WebBuySpecialShopWithDradevo(string url, string paymentKey, int DoNotifyToHatch = 0, string AppEnv = "", string AccessToken = "", string ClientBundleId = "")
	{
		WebNetworkMgr.instance.SendBuyGameToolSpecialShop(this._buyCallback, this._buyEventID.seq, this._buyListID.seq, (int)this._buyListID.paymentType, url, paymentKey, DoNotifyToHatch, AppEnv, AccessToken, ClientBundleId);
	}

	/// <summary>
	/// Clears events and lists and marks the shop closed. The stored purchase fields are left as
	/// they are.
	/// </summary>
	public void ClearSpecialShop()
	{
		this._lstSpecialEvent.Clear();
		this._lstSpecialList.Clear();
		this._isOpen = false;
	}

	/// <summary>
	/// An event whose seq is already stored is ignored, so the first one added with that seq wins.
	/// </summary>
	public void AddSpecialShopData(SpecialEventID eventID)
	{
		if (!this._lstSpecialEvent.ContainsKey(eventID.seq))
		{
			this._lstSpecialEvent.Add(eventID.seq, eventID);
		}
	}

	/// <summary>
	/// Same rule as for events: the first list added for a seq is kept and later ones are dropped.
	/// </summary>
	public void AddSpecialShopData(SpecialListID listID)
	{
		if (!this._lstSpecialList.ContainsKey(listID.seq))
		{
			this._lstSpecialList.Add(listID.seq, listID);
		}
	}

	/// <summary>
	/// Without rolling, this returns the event whose seq is saved in PlayerPrefs, or null. With
	/// rolling, it moves to the next event in the dictionary's enumeration order and saves its seq.
	/// Example: with events 5, 7 and 9 and 7 saved, it returns 9 and saves 9; the next call wraps
	/// back to 5.
	/// </summary>
	public SpecialEventID GetSpecialEventID(bool rolling = false)
	{
		if (this._lstSpecialEvent == null)
		{
			return null;
		}
		if (this._lstSpecialEvent.Count == 0)
		{
			return null;
		}
		// When nothing is saved this reads 0, which matches only an event with seq 0.
		int savedEventId = PlayerPrefs.GetInt(PlayerPrefsKey.SPECIAL_SHOP_EVENT_ID, 0);
		if (rolling)
		{
			SpecialEventID firstEvent = null;
			SpecialEventID nextEvent = null;
			bool found = false;
			foreach (KeyValuePair<int, SpecialEventID> pair in this._lstSpecialEvent)
			{
				if (firstEvent == null)
				{
					firstEvent = pair.Value;
				}
				if (!found)
				{
					if (savedEventId == pair.Key)
					{
						found = true;
					}
				}
				else
				{
					nextEvent = pair.Value;
					break;
				}
			}
			// If the saved seq is not found, or it belongs to the last event, the method goes back
			// to the first event and saves that seq.
			if (!found)
			{
				PlayerPrefs.SetInt(PlayerPrefsKey.SPECIAL_SHOP_EVENT_ID, firstEvent.seq);
				return firstEvent;
			}
			if (nextEvent == null)
			{
				PlayerPrefs.SetInt(PlayerPrefsKey.SPECIAL_SHOP_EVENT_ID, firstEvent.seq);
				return firstEvent;
			}
			PlayerPrefs.SetInt(PlayerPrefsKey.SPECIAL_SHOP_EVENT_ID, nextEvent.seq);
			return nextEvent;
		}
		// The non-rolling path only looks the saved seq up and changes nothing in PlayerPrefs.
		bool exists = false;
		foreach (KeyValuePair<int, SpecialEventID> pair in this._lstSpecialEvent)
		{
			if (savedEventId == pair.Key)
			{
				exists = true;
				break;
			}
		}
		if (exists)
		{
			return this._lstSpecialEvent[savedEventId];
		}
		return null;
	}

	/// <summary>
	/// Returns null when nothing is available or the list is sold out. With no listID, only the
	/// first purchase entry in enumeration order is checked. With a listID, its seq must be a
	/// purchase key of the event. Example: sellCount 3 against sellMax 3 gives null, and sellCount
	/// 2 gives the list.
	/// </summary>
	public SpecialListID GetSpecialListID(SpecialEventID eventID, SpecialListID listID = null)
	{
		if (eventID == null)
		{
			return null;
		}
		if (eventID.lstPurchase == null)
		{
			return null;
		}
		if (eventID.lstPurchase.Count == 0)
		{
			return null;
		}
		if (listID == null)
		{
			int num = -1;
			foreach (KeyValuePair<int, SpecialEventID.PurchaseList> keyValuePair in eventID.lstPurchase)
			{
				num = keyValuePair.Key;
				break;
			}
			if (num == -1)
			{
				return null;
			}
			// The purchase's listID must already be stored in _lstSpecialList, or the indexer
			// throws.
			int sellCount = eventID.lstPurchase[num].sellCount;
			int sellMax = this._lstSpecialList[eventID.lstPurchase[num].listID].sellMax;
			if (sellCount >= sellMax)
			{
				return null;
			}
			return this._lstSpecialList[eventID.lstPurchase[num].listID];
		}
		else
		{
			bool found = false;
			foreach (KeyValuePair<int, SpecialEventID.PurchaseList> keyValuePair2 in eventID.lstPurchase)
			{
				if (listID.seq == keyValuePair2.Key)
				{
					found = true;
					break;
				}
			}
			if (!found)
			{
				return null;
			}
			// This branch checks sellMax on the passed listID but returns the stored list with the
			// same seq.
			int sellCount2 = eventID.lstPurchase[listID.seq].sellCount;
			int sellMax2 = listID.sellMax;
			if (sellCount2 >= sellMax2)
			{
				return null;
			}
			return this._lstSpecialList[listID.seq];
		}
	}

	/// <summary>
	/// Orders the event's purchase keys by their lists' displayOrder and returns the list at index.
	/// Example: keys 4 and 2 with displayOrder 20 and 10 sort to 2, 4, so index 0 gives list 2 and
	/// index 2 gives null.
	/// </summary>
	public SpecialListID GetSpecialListID_ByPurchaseList(SpecialEventID eventID, int index)
	{
		if (eventID == null)
		{
			return null;
		}
		if (eventID.lstPurchase == null)
		{
			return null;
		}
		if (eventID.lstPurchase.Count == 0)
		{
			return null;
		}
		List<int> list = new List<int>();
		foreach (KeyValuePair<int, SpecialEventID.PurchaseList> keyValuePair in eventID.lstPurchase)
		{
			list.Add(keyValuePair.Key);
		}
		// Every purchase key needs a stored list or the comparer throws. List.Sort is unstable, so
		// lists with equal displayOrder can come out in either order.
		list.Sort((int lhs, int rhs) => this._lstSpecialList[lhs].displayOrder.CompareTo(this._lstSpecialList[rhs].displayOrder));
		// Only indexes past the end are caught here; the index must also be non-negative.
		if (list.Count <= index)
		{
			return null;
		}
		return this._lstSpecialList[list[index]];
	}

	/// <summary>
	/// Sets _isOpen from whether eventEndTime is still ahead of the current UTC time, then starts a
	/// timer on the label whose callback closes the shop.
	/// </summary>
	public void SpecialShopTimeSetting(UILabel obj, long eventEndTime)
	{
		this._lbTime = obj;
		long currntUTCTime = TimeManager.GetCurrntUTCTime();
		// The clamp turns a past end time into 0. Example: end 1000 and now 990 give 10, so the
		// shop opens; end equal to now gives 0, so it stays closed.
		if (Mathf.Max((float)(eventEndTime - currntUTCTime), 0f) > 0L)
		{
			this._isOpen = true;
		}
		else
		{
			this._isOpen = false;
		}
		GameGlobal.Instance().SetTimer(this._lbTime, eventEndTime, string.Empty, delegate
		{
			this._isOpen = false;
		});
	}

	/// <summary>
	/// True when the saved seq equals the key of the last event in enumeration order, or when that
	/// last key is 0.
	/// </summary>
	public bool IsThisSpecialItemTheLastIndex()
	{
		int savedEventId = PlayerPrefs.GetInt(PlayerPrefsKey.SPECIAL_SHOP_EVENT_ID, 0);
		// LastOrDefault on an empty dictionary gives a pair with key 0, so an empty event map also
		// returns true.
		return this._lstSpecialEvent.LastOrDefault<KeyValuePair<int, SpecialEventID>>().Key == 0 || this._lstSpecialEvent.LastOrDefault<KeyValuePair<int, SpecialEventID>>().Key == savedEventId;
	}

	/// <summary>
	/// True as soon as an event flagged exceptableActivation has a purchase whose list has a reward
	/// of item type 9 whose itemInfo matches a skill card's iteminfo_skill_ID in the inventory.
	/// </summary>
	public bool IsExceptableActivation()
	{
		if (this._lstSpecialEvent == null)
		{
			return false;
		}
		if (this._lstSpecialList == null)
		{
			return false;
		}
		foreach (KeyValuePair<int, SpecialEventID> keyValuePair in this._lstSpecialEvent)
		{
			if (keyValuePair.Value.exceptableActivation)
			{
				foreach (KeyValuePair<int, SpecialEventID.PurchaseList> keyValuePair2 in keyValuePair.Value.lstPurchase)
				{
					// Each purchase key must be a stored list seq, or this indexer throws.
					SpecialListID specialListID = this._lstSpecialList[keyValuePair2.Key];
					if (specialListID != null)
					{
						foreach (SpecialListID.Reward reward in specialListID.lstReward)
						{
							if (reward.itemType == 9 && GameGlobal.Instance().Inventory._skillCardList.Find((SkillCard x) => x.iteminfo_skill_ID == reward.itemInfo) != null)
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Setting loadState back to READY lets the next WebGetItemStatus send its request again.
	/// </summary>
	public void ClearAllList()
	{
		this.ClearItemStatus();
		this.ClearSpecialShop();
		this.loadState = GameToolManager.STATE.READY;
	}

	/// <summary>
	/// Starts at READY, its default value, and only this class sets it.
	/// </summary>
	public GameToolManager.STATE loadState { get; private set; }

	public void CompleteItemStatus()
	{
		this.loadState = GameToolManager.STATE.RESPONSE_SUCESS;
	}

	public void FailItemStatus()
	{
		this.loadState = GameToolManager.STATE.RESPONSE_FAIL;
	}

	/// <summary>
	/// Skips the request only after a recorded success. In READY, REQUEST or RESPONSE_FAIL it marks
	/// REQUEST and sends, so a second call while the first is still pending sends again.
	/// </summary>
	public void WebGetItemStatus(Action callback)
	{
		if (this.loadState == GameToolManager.STATE.RESPONSE_SUCESS)
		{
			return;
		}
		this.loadState = GameToolManager.STATE.REQUEST;
		WebNetworkMgr.instance.SendGetGameToolItemStatus(callback);
	}

	public void ClearItemStatus()
	{
		this._lstDisableItem.Clear();
		this._lstNewItem.Clear();
	}

	/// <summary>
	/// Items are grouped by type and then keyed by id.
	/// </summary>
	public void AddDisableItem(DisableItem item)
	{
		if (!this._lstDisableItem.ContainsKey(item._type))
		{
			Dictionary<int, DisableItem> dictionary = new Dictionary<int, DisableItem>();
			dictionary.Add(item._id, item);
			this._lstDisableItem.Add(item._type, dictionary);
		}
		else
		{
			// A second item with the same type and id makes Dictionary.Add throw, unlike the
			// special-shop adds, which skip duplicates.
			this._lstDisableItem[item._type].Add(item._id, item);
		}
	}

	/// <summary>
	/// Returns the stored inner dictionary itself, so changes a caller makes show up here. Returns
	/// null when the type has no entries.
	/// </summary>
	public Dictionary<int, DisableItem> GetDisableItem(GAMETOOL_ITEM_TYPE type)
	{
		if (!this._lstDisableItem.ContainsKey(type))
		{
			return null;
		}
		return this._lstDisableItem[type];
	}

	public bool IsDisableItem(GAMETOOL_ITEM_TYPE type, int itemInfoId)
	{
		if (!this._lstDisableItem.ContainsKey(type))
		{
			return false;
		}
		if (!this._lstDisableItem[type].ContainsKey(itemInfoId))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Duplicates are kept, because each type holds a list, not a keyed map.
	/// </summary>
	public void AddNewItem(NewItem item)
	{
		if (!this._lstNewItem.ContainsKey(item._type))
		{
			List<NewItem> list = new List<NewItem>();
			list.Add(item);
			this._lstNewItem.Add(item._type, list);
		}
		else
		{
			this._lstNewItem[item._type].Add(item);
		}
	}

	public List<NewItem> GetNewItem(GAMETOOL_ITEM_TYPE type)
	{
		if (!this._lstNewItem.ContainsKey(type))
		{
			return null;
		}
		return this._lstNewItem[type];
	}

	/// <summary>
	/// Checks every new item of the type in turn; the first matching id returns true.
	/// </summary>
	public bool IsNewItem(GAMETOOL_ITEM_TYPE type, int itemInfoId)
	{
		if (!this._lstNewItem.ContainsKey(type))
		{
			return false;
		}
		foreach (NewItem newItem in this._lstNewItem[type])
		{
			if (newItem._id == itemInfoId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keyed by SpecialEventID.seq; WebBuySpecialShop and the rolling lookup search it.
	/// </summary>
	private Dictionary<int, SpecialEventID> _lstSpecialEvent;

	/// <summary>
	/// Keyed by SpecialListID.seq and also looked up by the listID values in an event's
	/// lstPurchase.
	/// </summary>
	private Dictionary<int, SpecialListID> _lstSpecialList;

	/// <summary>
	/// Set by SpecialShopTimeSetting, cleared by its timer callback and by ClearSpecialShop.
	/// </summary>
	public bool _isOpen;

	private UILabel _lbTime;

	/// <summary>
	/// This field and the two after it hold the pending billing purchase between WebBuySpecialShop
	/// and WebBuySpecialShopWithDradevo.
	/// </summary>
	private Action<PacketWrapper> _buyCallback;

	private SpecialEventID _buyEventID;

	private SpecialListID _buyListID;

	private Dictionary<GAMETOOL_ITEM_TYPE, Dictionary<int, DisableItem>> _lstDisableItem;

	private Dictionary<GAMETOOL_ITEM_TYPE, List<NewItem>> _lstNewItem;

	/// <summary>
	/// READY after ClearAllList, REQUEST once WebGetItemStatus sends, and RESPONSE_SUCESS or
	/// RESPONSE_FAIL after CompleteItemStatus or FailItemStatus.
	/// </summary>
	public enum STATE
	{
		READY,
		REQUEST,
		RESPONSE_SUCESS,
		RESPONSE_FAIL
	}
}
