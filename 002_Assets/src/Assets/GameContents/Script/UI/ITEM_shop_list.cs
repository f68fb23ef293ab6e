/*
 * Drives one reusable shop list entry: it binds either an in-game shop product or an in-app
 * product to a cached set of NGUI widgets, then takes a tap through confirmation to purchase. Each
 * Initialize overload binds the child widgets once, resets them with Clear, then fills the name,
 * artwork, ribbons, bonus badges and price, leaving set only the info reference it was given. A
 * tap on the entry or its button runs OnButton_Shop_List, which rejects an active day pass or
 * subscription, opens a confirmation popup and passes CheckWallet as its OK action. CheckWallet
 * sends a server buy request for shop products or starts store billing for in-app products.
 * SetInapState is public so the button, price and remaining time of in-app products can be
 * refreshed after initialization.
 */
using System.Text;
using UnityEngine;
using Welmeza;
using GodLib;
using DralaTo;

public class ITEM_shop_list : UIRootEx
{
	/// <summary>
	/// Set only by the shop overload of Initialize; OnButton_Shop_List and CheckWallet treat a
	/// non-null value as a shop purchase.
	/// </summary>
	private SHOP_INFO _shopInfo;
	/// <summary>
	/// Set only by the in-app overload of Initialize; checked before _shopInfo in CheckWallet, so
	/// it decides the billing path whenever it is set.
	/// </summary>
	private IAP_INFO _inapInfo;

	/// <summary>
	/// GOLD or JOY for shop products, depending on the reward type, and INAP for in-app products;
	/// it picks the confirmation popup type and is passed to the popup's SetType.
	/// </summary>
	private GameGlobal.SHOP_SLOT_TYPES curSlot;
	
	// obj
	private UILabel _lbDebug;
	
	private UITexture _txIcon;
	private GameObject _goBg;
	private UILabel _lbName;
	private UILabel _lbPrice;
	private UILabel _lbPriceNoIcon;
	
	private GameObject _goTicket;
	private UILabel _lbTicketName;
	private UILabel _lbTicketDesc;
	
	private GameObject _goBonus;
	private UILabel _lbBonus;
	private GameObject _goBonusJoy;
	private UILabel _lbBonusJoy;
	
	private GameObject _goGoldenEgg;
	private UILabel _lbGoldenEgg;
	
	private GameObject _goBtnPurchase;
	
	private UILabel _lblRemaintime;
	private UILabel _lblNowSubscribed;	
	
	private GameObject _goEvent;
	private UILabel _lbEventPrice;
	private UITexture _txEventIcon;
	private UITexture _txItem;
	private GameObject _goSale;
	private GameObject _goRecommand;
	private GameObject _goLimited;
	private GameObject _goSkillcard;
	
	/// <summary>
	/// Makes InitComponent run once, so widget lookups and click handler registration are not
	/// repeated each time the entry is reused.
	/// </summary>
	private bool _bIsInit = false;

	/// <summary>
	/// Set once the in-app price has been written to the button, so repeated SetInapState calls
	/// skip rewriting it; Clear resets it for the next product.
	/// </summary>
	private bool _bSetInapPrice = false;
	
	protected override void Awake()
	{
		// Set before base.Awake runs; this class binds its own widgets in InitComponent.
		_BindComponent = false;
		base.Awake();
	}

	// 주위 : 프리팹 로드하자마자 파라미터로 상점정보가 넘어오면 상세UI드를 바인딩하기위해 콜
	private void InitComponent()
	{
		if(_bIsInit) 
		{
			return;
		} 
		_bIsInit = true;

		// Every later lookup is relative to Anchor/ItemInfo or its art_cam_4_panel child, so
		// renaming a prefab node breaks the matching field.
		GameObject goInfo = util.Find(gameObject, "Anchor/ItemInfo");
		_goBg = util.Find(goInfo, "bg");
		_lbName = util.GetComponent<UILabel>(goInfo, "lb_name");
		_txItem = util.GetComponent<UITexture>(goInfo, "Item/art_cam_4_panel/tx_item");

		_goTicket = util.Find(goInfo, "ticket");
		_lbTicketName = util.GetComponent<UILabel>(_goTicket, "ItemName/lblItemName");
		_lbTicketDesc = util.GetComponent<UILabel>(_goTicket, "ItemName/lbl_desc");
	
		GameObject goPanel = util.Find(goInfo, "art_cam_4_panel");
		_goBtnPurchase = util.Find(goPanel, "btn_purchase");
		_txIcon = util.GetComponent<UITexture>(_goBtnPurchase, "tx_icon");
		_lbPrice = util.GetComponent<UILabel>(_goBtnPurchase, "lb_price");
		_lbPriceNoIcon = util.GetComponent<UILabel>(_goBtnPurchase, "lb_price_no_icon");
		
		_goBonus = util.Find(goPanel, "item_bonus");
		_lbBonus = util.GetComponent<UILabel>(_goBonus, "bonus/lb_desc");
		_goBonusJoy = util.Find(goPanel, "bonus_joy");
		_lbBonusJoy = util.GetComponent<UILabel>(_goBonusJoy, "lb_bonus");
		
		_goGoldenEgg = util.Find(goPanel, "golden_egg");
		_lbGoldenEgg = util.GetComponent<UILabel>(_goGoldenEgg, "lb_bonus");
		
		_goEvent = util.Find(goPanel, "event");
		_lbEventPrice = util.GetComponent<UILabel>(_goEvent, "lb_price");
		_txEventIcon = util.GetComponent<UITexture>(_goEvent, "tx_icon");
		
		_goSale = util.Find(goPanel, "ribbon_sale");
		_goRecommand = util.Find(goPanel, "ribbon_recommend");
		_goLimited = util.Find(goPanel, "ribbon_limited");
		
		_lblRemaintime = util.GetComponent<UILabel>(goPanel, "lb_remain_time");
		_lblNowSubscribed = util.GetComponent<UILabel>(goPanel, "lb_now_subscribed");
		
		_lbDebug = util.GetComponent<UILabel>(goPanel, "lb_debug");
		
		// The button and the whole entry share one handler, so tapping anywhere on the entry
		// starts a purchase.
		UIEventListener.Get(_goBtnPurchase).onClick = OnButton_Shop_List;
		UIEventListener.Get(this.gameObject).onClick = OnButton_Shop_List;
	}

	// 주의 : Item 묶음을 돌려가며 사용하기때문에 바인딩된 UI들을 기본으로 초기화 해주어야한다.
	private void Clear()
	{
		// Entries are reused for different products, so both references are dropped here;
		// otherwise the purchase handlers could act on the previous product.
		_shopInfo = null;
		_inapInfo = null;

		_bSetInapPrice = false;
		
		_lbName.SetText(string.Empty);
		_lbPrice.SetText(string.Empty);
		_lbPriceNoIcon.SetText(string.Empty);
		_lbBonus.SetText(string.Empty);
		_lbBonusJoy.SetText(string.Empty);
		_lbEventPrice.SetText(string.Empty);

		_lbDebug.SetText(string.Empty);

		// 상세UI- 가챠아이콘만 따로 비활성화해줘야한다.
		HideIcon();
		// Hidden by default; each Initialize path or SetInapState decides whether to show it
		// again.
		_goBtnPurchase.SetActive(false);

		_lblRemaintime.gameObject.SetActive(false);
		_lblNowSubscribed.gameObject.SetActive(false);
	}

	public void Initialize(SHOP_INFO shopInfo)
	{		
		InitComponent();
		Clear();

		// Shop products start in the GOLD slot and move to JOY only when the reward is a JOY item.
		curSlot = GameGlobal.SHOP_SLOT_TYPES.GOLD;
		if(shopInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_JOY)
		{
			curSlot = GameGlobal.SHOP_SLOT_TYPES.JOY;
		}
		
		// 상세UI 레퍼런스 바인딩.
		_shopInfo = shopInfo;

		_lbName.text = StringManager.Instance().GetString(shopInfo.nameIndex);

		// 상세UI- 가챠아이콘만 따로 비활성화해줘야한다.
		ShowTicket(false);

		DefaultSet(shopInfo.displayResource, shopInfo.ribbonType, shopInfo.rewardItemInfo);

		// The badge shows only for a positive bonus; N0 adds digit grouping, e.g. 1500 becomes
		// "1,500" in an en-US culture.
		_goBonus.SetActive(shopInfo.displayBonus > 0);
		_lbBonus.text = StringManager.Instance().GetSpecialString("MALL_GOLD_BONUS", shopInfo.displayBonus.ToString("N0"));
		_goBonusJoy.SetActive(false);
		_goEvent.SetActive(false);
		_goGoldenEgg.SetActive(false);
		
		// SetPrice chooses between the icon label and the no-icon label from the item type it is
		// given.
		SetPrice(Define.ITEM_TYPE.ITEM_TYPE_CASH, shopInfo.sell_value.ToString("N0"));
		_goBtnPurchase.SetActive(true);

		// 인앱이 아니므로 이 라벨필드를 채워줄필요가없다.(디버깅용)
		_lbDebug.text = "NOT INAPP";
		_lbDebug.gameObject.SetActive(DebugConsole._isDebugShop);
	}

	public void Initialize(IAP_INFO inapInfo)
	{
		InitComponent();
		Clear();
		
		curSlot = GameGlobal.SHOP_SLOT_TYPES.INAP;

		// 상세UI 레퍼런스 바인딩.
		_inapInfo = inapInfo;

		_lbName.text = StringManager.Instance().GetString(inapInfo.nameIndex);

		DefaultSet(inapInfo.displayResource, inapInfo.ribbonType, inapInfo.rewardItemInfo);

		// Event Check
		_goEvent.SetActive(false);

		// Bonus Check
		long tierPrice = _inapInfo.bonusItemInfo.reward_iteminfo_value;

		// This badge follows the bonus amount whatever the bonus type is, so a JOY bonus shows
		// this badge as well as the joy badge below.
		_goBonus.SetActive(tierPrice > 0);
		_lbBonus.text = StringManager.Instance().GetSpecialString("MALL_GEM_BONUS", tierPrice.ToString("N0"));

		// bonus_joy
		if (_inapInfo.bonusItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_JOY)
		{
			_goBonusJoy.SetActive(true);
			_lbBonusJoy.text = StringManager.Instance().GetStringFromMoney(_inapInfo.bonusItemInfo.reward_iteminfo_value);
		}
		else
		{
			_goBonusJoy.SetActive(false);
		}

		// Only a positive value shows the golden egg badge, e.g. 3 is shown as "+3".
		if (inapInfo.goldenegg_value > 0)
		{
			_goGoldenEgg.SetActive(true);
			_lbGoldenEgg.text = string.Format("+{0}", inapInfo.goldenegg_value);
		}
		else
		{
			_goGoldenEgg.SetActive(false);
		}

		// Day pass products use the ticket layout in place of the normal background.
		bool isDayPass = _inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS;

		// goBtnPurchase는 이 함수에서 세팅함
		ShowTicket(isDayPass);			
		
		// Runs after Clear has hidden the button, so the button appears only where SetInapState
		// turns it on.
		SetInapState();

		SetDebugMsg();
		_lbDebug.gameObject.SetActive(DebugConsole._isDebugShop);
	}

	private void SetDebugMsg()
	{
		// Starts from the product ID, adds a line when the day pass or subscription is not active,
		// then adds the remaining time when there is some.
		string productID = _inapInfo.GetProductID();
		Define.ITEM_TYPE itemType = (Define.ITEM_TYPE)_inapInfo.rewardItemInfo.reward_ItemType;
		long time = 0;
		if (itemType == Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS)
		{
			time = GameGlobal.Instance().GetDayPassRemainTime();
			if(time <= 0)
			{
				productID += "\n월권 활성화 안됨";
			}
		}
		else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION)
		{
			time = GetRemainSubscriptionTime();
			if(time <= 0)
			{
				productID += "\n구독중이 아님";
			}
		}

		if (time > 0)
		{
			long day = 0;
			// Days are split off only when time is above one UNIT_DAY: 2.5 days' worth gives day 2
			// plus half a day formatted as hours, minutes and seconds, while exactly one day
			// leaves day at 0 and formats the whole amount with TimeToStrHMS.
			if (time > (Define.UNIT_DAY))
			{
				day = time/(Define.UNIT_DAY);
			}
			string dateString = string.Empty;
			
			if (day > 0)
			{
				dateString = day + "일 ";
				long remainTime = time - (day*Define.UNIT_DAY);
				dateString = dateString + " " + StringManager.Instance().TimeToStrHMS(remainTime);
			}
			else
			{
				dateString = StringManager.Instance().TimeToStrHMS(time);			
			}

			productID = productID + "\n" + dateString;
		}

		_lbDebug.text = productID;
	}
	
	private void DefaultSet(string displayResource, Define.RIBBON_TYPE ribbonType, REWARD_ITEM_INFO rewardItemInfo)
	{
		// Skill cards replace the plain item texture with a card widget, which is created once
		// under the skillcard node and reused on later calls.
		if (rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD)
		{
			_txItem.gameObject.SetActive(false);

			ITEM_SKILLCARD itemSkillCard = DataManager.instance._itemSkillCardMap[rewardItemInfo.reward_iteminfoID];
			if (itemSkillCard != null)
			{
				if(_goSkillcard == null)
				{
					var goSlot = util.Find(gameObject, "Anchor/ItemInfo/skillcard");
					var goSkillcard = NGUITools.AddChild(goSlot, ResourceManager.Load<GameObject>("UI/Prefab/OutGame/Skillcard_Large_List"));
					// The card prefab is shrunk to 85% in x and y inside the slot.
					goSkillcard.transform.localScale = new Vector3(.85f,.85f,1f);
					_goSkillcard = goSkillcard;
					goSkillcard.AddComponent<ITEM_skillcard_large_list>();
				}
				_goSkillcard.SetActive(true);

				// A temporary user skill item built from the card's id and display grade gives the
				// card widget something to render.
				USER_ITEM_SKILL _useritem = new USER_ITEM_SKILL();
				_useritem.iteminfo_skill_ID = itemSkillCard.id;
				_useritem.grade = itemSkillCard.display_grade;
				SkillCard _skillCard = SkillCard.Create(_useritem);

				var _itemSlot = _goSkillcard.GetComponent<ITEM_skillcard_large_list>();
				_itemSlot.Initialize(_skillCard, 1);

				// The skill card texture still goes to _txItem, which stays hidden in this branch.
				string textureName = StringManager.Instance().GetFullTextureName((Define.ITEM_TYPE)rewardItemInfo.reward_ItemType, itemSkillCard.spriteName);
				UtilForNGUI.SetTexture2(_txItem, textureName);
			}
		}
		else
		{
			_txItem.gameObject.SetActive(true);
			// A reused entry may have shown a skill card before, so it is hidden for other reward
			// types.
			if (_goSkillcard != null)
			{
				_goSkillcard.SetActive(false);
			}
			string textureName = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.SHOP, displayResource);
			UtilForNGUI.SetTexture2(_txItem, textureName);
		}
		
		// Each ribbon compares against a different value, so at most one ribbon is active.
		_goSale.SetActive(Define.RIBBON_TYPE.DISCOUNT == ribbonType);
		_goRecommand.SetActive(Define.RIBBON_TYPE.RECOMMAND == ribbonType);
		_goLimited.SetActive(Define.RIBBON_TYPE.LIMITED == ribbonType);
	}
	
	public void OnButton_Shop_List(GameObject btnobj)
	{
		// The product name fills the confirmation message; it stays empty when neither reference
		// is set.
		string name = string.Empty;
		if (_shopInfo != null)
		{
			name = _shopInfo.nameIndex;
		}
		else if (_inapInfo != null)
		{
			name = _inapInfo.nameIndex;			

			int type = _inapInfo.rewardItemInfo.reward_ItemType;
			// CheckWallet repeats these two checks when OK is pressed, so the state is tested both
			// before and after confirmation.
			if (type == (int)Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS && ((ProcessCanBuyDaypass() == false)))
			{
				return;
			}

			if (type == (int)Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION && GetRemainSubscriptionTime() > 0)
			{
				PopupManager.ShowToastID("already_subscription");
				return;
			}
		}
		
		PopupInfo popupInfo = new PopupInfo();
		// GOLD and JOY use SHOP_BUY_FOOL, while the INAP slot uses SHOP_BUY.
		if (curSlot == GameGlobal.SHOP_SLOT_TYPES.GOLD || curSlot == GameGlobal.SHOP_SLOT_TYPES.JOY)
		{
			popupInfo.popupType = PopupManager.POPUPTYPE.SHOP_BUY_FOOL;
		}
		else
		{
			popupInfo.popupType = PopupManager.POPUPTYPE.SHOP_BUY;
		}
		
		if(_inapInfo != null && _inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS)
		{
			// 월간패스
			popupInfo.message = StringManager.Instance().GetString("shop_0253");
		}
		else if (_inapInfo != null && _inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION)
		{
			popupInfo.message = StringManager.Instance().GetPopupMessage("subscription_buy_confirm", name);
		}
		else
		{
			popupInfo.message = StringManager.Instance().GetPopupMessage("p_popup3", name);
		}
		
		// CheckWallet reads _shopInfo and _inapInfo when OK is pressed, not when the popup opens.
		popupInfo.okAction = CheckWallet;
		
		PopupManager.ShowPopupEx (popupInfo);

		// The popup is looked up after ShowPopupEx so it exists, and then gets its description or
		// the slot type.
		if (popupInfo.popupType == PopupManager.POPUPTYPE.SHOP_BUY_FOOL)
		{
			var popUp = GUIManager.Instance.GetPopupRoot<Shop_Buy_Fool_Popup>();
			if (popUp != null)
			{
				if(_inapInfo != null && _inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION)
				{
					popUp.SetSubscriptionDesc();
				}
				else if (_inapInfo != null && _inapInfo.rewardItemInfo.reward_ItemType == (int) Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS)
				{
					popUp.SetDayPassDesc();
				}
				else
				{
					popUp.SetType (curSlot);
				}
			}
		}
	}

	private bool ProcessCanBuyDaypass()
	{
		// 직접구매시 만료시간 확인 및 구매가능여부 체크.
		long time = GameGlobal.Instance().GetDayPassRemainTime();
		// A positive remaining time means a pass is active: a toast is shown and the purchase is
		// refused.
		if (time > 0)
		{
			PopupManager.ShowToastID("s2114");
			return false;
		}
		return true;
	}

	public void CheckWallet()
	{
		if (_inapInfo != null)
		{
			if (_inapInfo != null) 
			{
				if (_inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS && ((ProcessCanBuyDaypass() == false)))
				{
					return;
				}

				if (_inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION && GetRemainSubscriptionTime() > 0)
				{
					PopupManager.ShowToastID("already_subscription");
					return;
				}
			}

			DoPurchaseMarket();
		}
		else if (_shopInfo != null)
		{
			// The wallet check on the sell type and value comes before any capacity check.
			if (!util.CheckWallet((Define.ITEM_TYPE)_shopInfo.sell_ItemType, _shopInfo.sell_value))
			{
				return;
			}

			// When reward and bonus share a type, capacity is checked once on the sum, e.g. reward
			// 1000 plus bonus 200 checks 1200; otherwise each is checked alone, and the bonus only
			// when its type is above 0.
			if (_shopInfo.rewardItemInfo.reward_ItemType == _shopInfo.bonusItemInfo.reward_ItemType)
			{
				if (!util.CanBuyShopItem((Define.ITEM_TYPE)_shopInfo.rewardItemInfo.reward_ItemType, _shopInfo.rewardItemInfo.reward_iteminfo_value + _shopInfo.bonusItemInfo.reward_iteminfo_value))
				{
					return;
				}
			}
			else
			{
				if (!util.CanBuyShopItem((Define.ITEM_TYPE)_shopInfo.rewardItemInfo.reward_ItemType, _shopInfo.rewardItemInfo.reward_iteminfo_value))
				{
					return;
				}

				if (_shopInfo.bonusItemInfo.reward_ItemType > 0 
					&& !util.CanBuyShopItem((Define.ITEM_TYPE)_shopInfo.bonusItemInfo.reward_ItemType, _shopInfo.bonusItemInfo.reward_iteminfo_value))
				{
					return;
				}
			}

			RequestBuy();
		}
		else
		{
			// Reached only when neither reference is set; it logs an error and buys nothing.
			MLog.LogError("ITEM_shop_list - logic Error - Do Not ComeHere!!!");
		}
	}

	private void RequestBuy()
	{
		if (_shopInfo == null)
		{
			PopupManager.ShowToastID("s1941");
			return;
		}

		ShopSceneMessage msg = GameGlobal.Instance().currentSceneMsg as ShopSceneMessage;
		// Only the shop productID is sent with the buy request.
		NetworkProcess.Instance().Send_CG_BUY_ITEM(_shopInfo.productID);
	}
	
	private void DoPurchaseMarket()
	{
		if (_inapInfo == null)
		{
			MLog.Log("[Error:BuyItem] NOT packageItem or inapItem. Maybe ShopItem. Do Not Call DoPurchaseMarket.");
			return;
		}
		
		string productID = string.Empty;

		// The price is taken from the display price tier and passed to both billing paths.
		int price = DataManager.instance.GetPriceTier_MyCardPoint(_inapInfo.displayPrice);
		string text = StringManager.Instance().GetString(_inapInfo.nameIndex);

		int sdkMarketType = 0;
		// sdkMarketType stays 0 for markets not listed and is used only by the fake IAP path
		// below.
		if (JoypleInfoSettings.JOYPLE_CLIENT_SDK_MARKET == JoypleSettings.Market.GOOGLE)
		{
			sdkMarketType = 1;
		}
		else if (JoypleInfoSettings.JOYPLE_CLIENT_SDK_MARKET == JoypleSettings.Market.MYCARD)
		{
			sdkMarketType = 1;
		}
		else if (JoypleInfoSettings.JOYPLE_CLIENT_SDK_MARKET == JoypleSettings.Market.ONESTORE)
		{
			sdkMarketType = 0;
		}
		
		// IAP / DayPass
		productID = _inapInfo.GetProductID();
		
		ShopSceneMessage msg = GameGlobal.Instance().currentSceneMsg as ShopSceneMessage;
		// Set for CASH rewards before either purchase path starts.
		JoypleBillingController.instance._isDirectReceipt = _inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_CASH;
		
		// With IsFakeIAP the store purchase is skipped, and the item is requested with the app
		// environment and token for this product.
		if (GameGlobal.IsFakeIAP)
		{
			AppEnv appEnv = Singleton<HatchPayment>.instance.GetAppEnv(productID);
			JoypleBillingController.instance.GiveMeInAppItemJoypleSkip(text, price, sdkMarketType, productID, 1, null, appEnv.appEnv, appEnv.token, appEnv.clientBundleId);
		}
		else
		{
			// subscriptionId stays empty; isSubscription is true only for subscription rewards.
			string subscriptionId = string.Empty;
			bool isSubscription = false;
			if (_inapInfo.rewardItemInfo.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION)
			{
				isSubscription = true;
			}
			JoypleBillingController.instance.BuyItem(productID, price, text, subscriptionId, isSubscription, null);
		}
	}

	private void ShowMessage(string msg)
	{
		// Clears the wait lock first, then shows a locked OK popup with the message.
		PopupManager.HideWaitLockPacket();
		
		PopupInfo info = new PopupInfo ();
		
		info.isLock = true;
		info.popupType = PopupManager.POPUPTYPE.OK;
		info.message = msg;
		PopupManager.ShowPopupEx (info);
	}
	
	private void HideIcon()
	{
		// The texture is cleared before the icon object is hidden.
		UtilForNGUI.SetTexture2(_txIcon, string.Empty);
		_txIcon.gameObject.SetActive(false);
	}
	
	private void SetIcon(Define.ITEM_TYPE type)
	{
		// Types at or outside the BEGIN and END bounds have no icon, so the icon is hidden.
		if (type <= Define.ITEM_TYPE.ITEM_TYPE_BEGIN || type >= Define.ITEM_TYPE.ITEM_TYPE_END)
		{
			HideIcon();
			return;
		}

		string spriteName = StringManager.Instance().GetTextureNameFromItemType(type);
		UtilForNGUI.SetTexture2(_txIcon, spriteName);
		_txIcon.gameObject.SetActive(true);
	}
	
	private void ShowTicket(bool flag)
	{
		// The background and ticket are shown one at a time; both ticket labels are hidden either
		// way.
		_goBg.SetActive(!flag);
		_goTicket.SetActive(flag);
		
		_lbTicketName.gameObject.SetActive(false);
		_lbTicketDesc.gameObject.SetActive(false);
	}

	private void SetPrice(Define.ITEM_TYPE itemType, string sSellValue)
	{
		// In-app prices pass ITEM_TYPE_BEGIN, so they always take this no-icon path with the tier
		// price string.
		if (itemType <= Define.ITEM_TYPE.ITEM_TYPE_BEGIN || itemType >= Define.ITEM_TYPE.ITEM_TYPE_END)
		{
			HideIcon();
			_lbPriceNoIcon.text = sSellValue;
			_lbPrice.gameObject.SetActive(false);
			_lbPriceNoIcon.gameObject.SetActive(true);
		}
		else
		{
			_lbPriceNoIcon.gameObject.SetActive(false);

			SetIcon(itemType);
			_lbPrice.gameObject.SetActive(true);
			
			_lbPrice.text = sSellValue;
			// OnValidate is called after the new text is set so the attacher works on the updated
			// price.
			GUILabelIconAttacher attacher = _lbPrice.GetComponent<GUILabelIconAttacher>();
			attacher.OnValidate();
		}
	}
	
	/**
		@brief : 인앱패키지 목록용 /  월간패스
	*/
	public void SetInapState()
	{
		// Shop products have nothing to refresh here.
		if (_inapInfo == null)
		{
			return;
		}

		Define.ITEM_TYPE itemType = (Define.ITEM_TYPE)_inapInfo.rewardItemInfo.reward_ItemType;
		// Other reward types keep the state Clear left, so their purchase button stays hidden.
		if (itemType == Define.ITEM_TYPE.ITEM_TYPE_CASH 
			|| itemType == Define.ITEM_TYPE.ITEM_TYPE_CASH_P
			|| itemType == Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS 
			|| itemType == Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION)
		{
			if (itemType == Define.ITEM_TYPE.ITEM_TYPE_DAY_PASS)
			{
				_lblNowSubscribed.gameObject.SetActive(false);
				long time = GameGlobal.Instance().GetDayPassRemainTime();
				// With no day pass active, the button and price are shown; otherwise the button is
				// hidden and the remaining time is shown in days.
				if (time <= 0)
				{			
					_goBtnPurchase.SetActive(true);

					if (!_bSetInapPrice)
					{
						SetPrice(Define.ITEM_TYPE.ITEM_TYPE_BEGIN, DataManager.instance.GetPriceTierString(_inapInfo.displayPrice));
						_bSetInapPrice = true;
					}
					_lblRemaintime.gameObject.SetActive(false);
				}
				else
				{
					_goBtnPurchase.SetActive(false);
					_lblRemaintime.gameObject.SetActive(true);
					string date = StringManager.Instance().TimeToStrDay(time, string.Empty);
					_lblRemaintime.text = StringManager.Instance().GetSpecialString("SHOP_DAYPASS_BUY_IMPOSSIBLE2", date); // "[$1] 동안 구매 불가능" 팝업용.
				}
			}
			else if (itemType == Define.ITEM_TYPE.ITEM_TYPE_SUBSCRIPTION)
			{
				_lblRemaintime.gameObject.SetActive(false);
				// An active subscription hides the button and shows the subscribed label instead.
				if(GetRemainSubscriptionTime() > 0)
				{
					_lblNowSubscribed.gameObject.SetActive(true);
					_goBtnPurchase.SetActive(false);
				}
				else
				{					
					_lblNowSubscribed.gameObject.SetActive(false);
					_goBtnPurchase.SetActive(true);

					if (!_bSetInapPrice)
					{
						SetPrice(Define.ITEM_TYPE.ITEM_TYPE_BEGIN, DataManager.instance.GetPriceTierString(_inapInfo.displayPrice));
						_bSetInapPrice = true;
					}
				}
			}
			else
			{
				_lblRemaintime.gameObject.SetActive(false);
				_lblNowSubscribed.gameObject.SetActive(false);

				// The button is shown only on the first call after Clear; later calls leave it as
				// it is.
				if (!_bSetInapPrice)
				{
					_goBtnPurchase.SetActive(true);
					SetPrice(Define.ITEM_TYPE.ITEM_TYPE_BEGIN, DataManager.instance.GetPriceTierString(_inapInfo.displayPrice));
					_bSetInapPrice = true;
				}
			}

			// The debug text is rebuilt only while its label is visible.
			if(_lbDebug.gameObject.activeSelf)
			{
				// 연속으로 호출될경우 활성화 상태가 갱신되며 메세지가 또 갱신된다.
				SetDebugMsg();
			}
		}
	}

	private bool IsNowSubscribed()
	{
		if(_inapInfo == null)
		{
			return false;
		}

		// The first subscription entry whose itemType matches the reward item ID decides the
		// result; later matches are ignored.
		int targetAbusedID = _inapInfo.rewardItemInfo.reward_iteminfoID;

		for(int i = 0; i < GameGlobal.Instance().lstSubscriptionInfo.Count; i++)
		{
			if(GameGlobal.Instance().lstSubscriptionInfo[i].itemType == targetAbusedID)
			{
				long nowTime = TimeManager.GetCurrntUTCTime();
				long limitTime = GameGlobal.Instance().lstSubscriptionInfo[i].limitTime;
				if(nowTime > 0 && limitTime > nowTime)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		return false;
	}

	private long GetRemainSubscriptionTime()
	{
		if(_inapInfo == null)
		{
			return 0;
		}
		
		// The same lookup as IsNowSubscribed, returning remaining time instead of a flag: a limit
		// of 1000 at now 400 gives 600; a past limit or a zero current time gives 0.
		int targetAbusedID = _inapInfo.rewardItemInfo.reward_iteminfoID;
		
		for(int i = 0; i < GameGlobal.Instance().lstSubscriptionInfo.Count; i++)
		{
			if(GameGlobal.Instance().lstSubscriptionInfo[i].itemType == targetAbusedID)
			{
				long nowTime = TimeManager.GetCurrntUTCTime();
				long limitTime = GameGlobal.Instance().lstSubscriptionInfo[i].limitTime;
				if(nowTime > 0 && limitTime > nowTime)
				{
					return (limitTime - nowTime);
				}
				else
				{
					return 0;
				}
			}
		}
		return 0;
	}


	public int GetIAPProductID()
	{
		// Shop products and an uninitialized entry return 0.
		if (_inapInfo != null)
		{
			return _inapInfo.productID;
		}

		return 0;
	}

	public GameObject GetGoldenEggIcon()
	{
		// Returns null if the entry's GameObject is gone, otherwise the golden egg badge, whether
		// or not it is active.
		if (gameObject == null)
		{
			return null;
		}

		return _goGoldenEgg;
	}
}
