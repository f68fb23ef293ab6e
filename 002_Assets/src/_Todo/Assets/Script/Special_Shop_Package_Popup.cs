/*
 * Shows a special shop event's purchase lists, each in a panel instantiated from a prefab under
 * list_01, list_02 and so on, with up to three reward slots per panel. Show builds the panels on
 * its first call, then resolves each purchase list and fills its panel with sold-out state, prices
 * and rewards. A buy button passes its list to Buy. After a successful purchase, Buy refetches the
 * shop and either shows the popup again or closes it when no event or unsold list is left. Hide
 * asks the server for mail and purchase info and refreshes the lobby icon before closing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObveVik;

public class Special_Shop_Package_Popup : POPUP_Base
{
	private const int MAX = 3;

	/// <summary>
	/// One reward slot, made of an icon texture, a name label and a count label found under the
	/// slot object.
	/// </summary>
	private class Item
	{
		private GameObject _Go;
		private UITexture _txIcon;
		private UILabel _lbName;
		private UILabel _lbValue;

		public Item()
		{
		}

		public GameObject Go
		{
			get
			{
				return _Go;
			}
		}

		public void InitComponent( GameObject go )
		{
			_Go = go;

			_txIcon = util.GetComponent<UITexture>( go, "img/list_box/img_item" );
			_lbName = util.GetComponent<UILabel>( go, "name" );
			_lbValue = util.GetComponent<UILabel>( go, "count" );
		}

		public void SetRewardItemString(Define.ITEM_TYPE type, long value, int itemInfoID, bool isMailType = false)
		{
			// 스킬카드
			if( type == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD )
			{
				_lbName.text = StringManager.Instance().GetString( DataManager.instance._itemSkillCardMap[itemInfoID].nameStrID );
				_lbValue.text = StringManager.Instance().GetString( "Special_Product_count_001", value.ToString("N0") );
			}
			else
			{
				// Scans the display table from its end, so the last row matching type and info ID
				// whose minValue is at most the amount wins; with rows of minValue 100 then 1000,
				// an amount of 500 picks the 100 row.
				List<SPECIAL_SHOP_DISPLAY_ITEM> list = DataManager.instance._specialShopDisplay;

				for( int i = list.Count - 1 ; i >= 0 ; i-- )
				{
					SPECIAL_SHOP_DISPLAY_ITEM s = list[i];
					if( s == null )
						continue;
					if( s.type != (int)type )
						continue;
					if( s.infoID != itemInfoID )
						continue;
					if( s.minValue > value )
						continue;

					// Table keys are stored with backslashes and are converted to forward slashes
					// before lookup.
					string key_name = s.name_package_stringIndex.Replace("\\", "/");
					string key_value = s.value_package_stringIndex.Replace("\\", "/");

					if( type == Define.ITEM_TYPE.ITEM_TYPE_JOY )
					{
						_lbName.text = StringManager.Instance().GetString( key_name );
						_lbValue.text = StringManager.Instance().GetString( key_value, StringManager.Instance().GetStringFromMoney(value, false) );					
					}
					else
					{
						_lbName.text = StringManager.Instance().GetString( key_name );
						// N0 adds thousands separators, so 12345 shows as 12,345.
						_lbValue.text = StringManager.Instance().GetString( key_value, value.ToString("N0") );
					}
					return;
				}

				// With no matching row, the name is cleared and the count comes from the generic
				// item count text.
				_lbName.text = string.Empty;
				_lbValue.text = StringManager.Instance().GetItemCountString(type, value, itemInfoID, isMailType);
			}
		}

		public void SetRewardItemTexture( Define.ITEM_TYPE type, int itemInfoID, long value )
		{
			if( type == Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD )
			{
				// Skill cards show a scaled large-card prefab instead of the icon texture.
				_txIcon.gameObject.SetActive(false);

				ITEM_SKILLCARD itemSkillCardInfo = DataManager.instance._itemSkillCardMap[itemInfoID];
				if( itemSkillCardInfo != null )
				{
					GameObject item = NGUITools.AddChild( _Go, ResourceManager.Load<GameObject>("UI/Prefab/OutGame/Skillcard_Large_List") );
					item.transform.localScale = new Vector3( 0.3f, 0.3f, 1.0f );
					NGUITools.SetLayer(item, _Go.layer);

					USER_ITEM_SKILL userItemSkill = new USER_ITEM_SKILL();
					userItemSkill.iteminfo_skill_ID = itemSkillCardInfo.id;
					userItemSkill.grade = itemSkillCardInfo.display_grade;						
					SkillCard skillCard = SkillCard.Create(userItemSkill);

					ITEM_skillcard_large_list skillcardItem = item.AddComponent<ITEM_skillcard_large_list>();
					skillcardItem.Initialize(skillCard, 1);

					// 클릭 시 큰뷰 팝업
					skillcardItem.SetClickCb(delegate(ITEM_skillcard_large_list clickedItem) {
						GameObject popup = PopupManager.ShowPopupEx(new PopupInfo()
						{
							popupType = PopupManager.POPUPTYPE.SKILL_LARGE,
						});
						if( popup != null )
						{
							Skill_Large_Popup sc = popup.GetComponent<Skill_Large_Popup>();
							if( sc != null )
							{
								sc.Set(null, clickedItem._SkillCardItem._SkillCard);
							}
						}
					}, false);

					// Raising every widget's depth by 100 draws the card above the panel's own
					// widgets.
					foreach( UIWidget w in skillcardItem.GetComponentsInChildren<UIWidget>(true) )
					{
						w.depth += 100;
					}
				}
				return;
			}

			// Uses the same backward search as SetRewardItemString; with no match, the icon keeps
			// whatever texture it had.
			List<SPECIAL_SHOP_DISPLAY_ITEM> list = DataManager.instance._specialShopDisplay;

			for( int i = list.Count - 1 ; i >= 0 ; i-- )
			{
				SPECIAL_SHOP_DISPLAY_ITEM s = list[i];
				if( s == null )
					continue;
				if( s.type != (int)type )
					continue;
				if( s.infoID != itemInfoID )
					continue;
				if( s.minValue > value )
					continue;

				string path = s.resourcePath.Replace("\\", "/");
				UtilForNGUI.SetTexture2(_txIcon, path, null);
				return;
			}
		}
	}

	private class Special_Shop_Package_List
	{
		private GameObject _Go;

		/// <summary>
		/// Sold-out state lives in this overlay's active flag, which IsSoulout reads back.
		/// </summary>
		private GameObject _goSoldout;
		private List<Item> _lstItem = new List<Item>();

		private GameObject _goBuyCash;
		private GameObject _goBtnBuyCash;
		private UILabel _lbBuyCashDiscountPrice;
		private UILabel _lbBuyCashPrice;

		public Special_Shop_Package_List()
		{
		}

		public GameObject Go
		{
			get
			{
				return _Go;
			}
		}

		public bool IsSoulout()
		{
			return _goSoldout.activeSelf;
		}

		public GameObject BtnBuyCash
		{
			get
			{
				return _goBtnBuyCash;
			}
		}

		public void InitComponent( GameObject go )
		{
			_Go = go;

			_goSoldout = util.Find( go, "sold_out" );

			for( int i = 0 ; i < MAX ; i++ )
			{
				// Slots item_01 to item_03 are searched recursively and missing ones are skipped,
				// while Show indexes all three, so the prefab is expected to contain them.
				GameObject obj = util.Find(go, string.Format("item_{0:00}", i + 1), true);
				if( obj != null )
				{
					Item item = new Item();
					item.InitComponent( obj );
					_lstItem.Add( item );
				}
			}

			_goBuyCash = util.Find( go, "buy_cash" );
			_lbBuyCashDiscountPrice = util.GetComponent<UILabel>( _goBuyCash, "price/lb_sale_price" );
			_lbBuyCashPrice = util.GetComponent<UILabel>( _goBuyCash, "price/lb_price" );
			_goBtnBuyCash = util.Find( _goBuyCash, "btn_buy" );
		}

		public void Show( SpecialEventID eventID, SpecialListID listID)
		{			
			// The purchase record is picked by the list's seq, and the panel counts as sold out
			// once sellCount reaches sellMax, e.g. 3 of 3.
			int sellCount = eventID.lstPurchase[listID.seq].sellCount;
			int sellMax = listID.sellMax;
			
			_goSoldout.SetActive( sellCount >= sellMax ); // 이벤트 무시
			
			_lbBuyCashDiscountPrice.text = DataManager.instance.GetPriceTierString(listID.discountValue);
			_lbBuyCashPrice.text = DataManager.instance.GetPriceTierString(listID.UndiscountValue);

			for( int i = 0 ; i < MAX ; i++ )
			{
				// Slots beyond the list's rewards are hidden, and rewards past the third are not
				// shown.
				if( i < listID.lstReward.Count )
				{
					_lstItem[i].Go.SetActive(true);
					_lstItem[i].SetRewardItemTexture((Define.ITEM_TYPE)listID.lstReward[i].itemType , listID.lstReward[i].itemInfo, listID.lstReward[i].itemValue );
					_lstItem[i].SetRewardItemString((Define.ITEM_TYPE)listID.lstReward[i].itemType, listID.lstReward[i].itemValue, listID.lstReward[i].itemInfo, true);
				}
				else
				{
					_lstItem[i].Go.SetActive(false);
				}
			}
		}						
	}

	//////////////////
	private UILabel _lbEventID;
	private UILabel _lbListID;
	private UILabel _lbTime;

	private List<Special_Shop_Package_List> _lstSpecialShopPackage = new List<Special_Shop_Package_List>();
	private SpecialEventID _eventID;
	private List<SpecialListID> _lstListID = new List<SpecialListID>();
	/// <summary>
	/// Set from the event's purchase list count in Show; the panel count is fixed by the first
	/// Show.
	/// </summary>
	private int MAX_SpecialList;

	private bool _initialized = false;


	//////////////////
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}	

	////////////////////////////////////////////////////////////////////
	void InitComponent()
	{
		_lbEventID = util.GetComponent<UILabel>( this.gameObject, "lb_title" );
		_lbListID = util.GetComponent<UILabel>( this.gameObject, "lb_contents" );
		_lbTime = util.GetComponent<UILabel>( this.gameObject, "time/lb_time" );
		
		// Panels are built only here, on the first Show, so later events are expected to have no
		// more purchase lists than the first. Only the first three panels get buy handlers.
		for(int i = 0; i < MAX_SpecialList; i++)
		{
			GameObject topObj = util.Find(gameObject, "list_" + string.Format("{0:00}", i +1));

			GameObject obj = NGUITools.AddChild(topObj, ResourceManager.Load<GameObject>("UI/Prefab/OutGame/Special_Shop_Package_List"));
			Special_Shop_Package_List list = new Special_Shop_Package_List();
			list.InitComponent(obj);
			_lstSpecialShopPackage.Add(list);

			if(i == 0)
				UIEventListener.Get(_lstSpecialShopPackage[i].BtnBuyCash).onClick = OnButton_btn_buy_1;
			if(i == 1)
				UIEventListener.Get(_lstSpecialShopPackage[i].BtnBuyCash).onClick = OnButton_btn_buy_2;
			if(i == 2)
				UIEventListener.Get(_lstSpecialShopPackage[i].BtnBuyCash).onClick = OnButton_btn_buy_3;
		}

		UIEventListener.Get( util.Find( gameObject, "btn_close" ) ).onClick = OnButton_btn_close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	////////////////////////////////////////////////////////////////////
	public void Show( SpecialEventID eventID )
	{
		_eventID = eventID;
		MAX_SpecialList = _eventID.lstPurchase.Count;

		// initialize
		if( !_initialized )
		{
			InitComponent();
			_initialized = true;
		}

		// show
		_lstListID.Clear();
		for(int i = 0; i < MAX_SpecialList; i++)
		{
			SpecialListID listID = DataManager.instance._gameToolManager.GetSpecialListID_ByPurchaseList( _eventID, i );
			_lstListID.Add( listID );

			_lstSpecialShopPackage[i].Show(_eventID, listID);
		}

		_lbEventID.text = StringManager.Instance().GetString(eventID.titleStringIndex);
		// The subtitle comes from the first purchase list, so the event needs at least one.
		_lbListID.text = StringManager.Instance().GetString(_lstListID[0].titleStringIndex);

		DataManager.instance._gameToolManager.SpecialShopTimeSetting( _lbTime, eventID.endTime );
	}

	private void Hide()
	{
		// Closing refreshes mail, purchase info and the lobby's special icon, whether or not
		// anything was bought.
		NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();
		NetworkProcess.Instance().Send_CG_UPDATE_IAP_INFO ();

		LobbySceneMessage lm = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
		if (lm != null) {
			lm.UpdateSpecialIcon (true);
		}

		if( _PopupInfo != null && this != null )
		{
			PopupManager.ClosePopupEx( _PopupInfo, this.gameObject );
		}
	}

	////////////////////////////////////////////////////////////////////
	void OnButton_btn_close( GameObject go )
	{
		Hide();
	}

	void OnButton_btn_buy_1( GameObject go )
	{
		// Each buy button checks its panel's sold-out overlay first and ignores the press while it
		// shows.
		if(_lstSpecialShopPackage[0].IsSoulout())
			return;

		Buy (_lstListID[0]);
	}

	void OnButton_btn_buy_2( GameObject go )
	{
		if(_lstSpecialShopPackage[1].IsSoulout())
			return;

		Buy (_lstListID[1]);
	}

	void OnButton_btn_buy_3( GameObject go )
	{
		if(_lstSpecialShopPackage[2].IsSoulout())
			return;

		Buy (_lstListID[2]);
	}

	void Buy( SpecialListID listID )
	{
		// While the shop is not open, an OK popup is shown whose OK closes this popup.
		if( ! DataManager.instance._gameToolManager._isOpen )
		{
			PopupManager.ShowPopupEx(new PopupInfo {
				popupType = PopupManager.POPUPTYPE.OK,
				message = StringManager.Instance().GetString("Special_Product_UI_003"),
				okAction = Hide
			});
			return;
		}

		DataManager.instance._gameToolManager.WebBuySpecialShop( (PacketWrapper pwBuy) => {
			// Responses that arrive after util.Disconnected reports this popup are dropped.
			if( util.Disconnected( this ) )
				return;

			if( ! pwBuy._Success )
				return;
			
			// 팝업
			string msg = StringManager.Instance().GetString("BILLING_SUCCESS");
			PopupManager.ShowPopupEx(new PopupInfo {
				isLock = true,
				popupType = PopupManager.POPUPTYPE.OK,
				message = msg,
			});

			// Purchase tracking uses the discounted price tier and the product ID for the current
			// store market, left empty for any other market.
			if( ! GameGlobal.IsFakeIAP )
			{
				string id = string.Empty;
				if(Welmeza.JoypleInfoSettings.JOYPLE_CLIENT_SDK_MARKET == Welmeza.JoypleSettings.Market.GOOGLE)
				{
					id = listID.product_id_google_east;					
				}
				else if(Welmeza.JoypleInfoSettings.JOYPLE_CLIENT_SDK_MARKET == Welmeza.JoypleSettings.Market.APPLE)
				{
					id = listID.product_id_apple_east;					
				}
				Aether.AnalyticsHelper.TrackPurchase(Aether.AnalyticsHelper.AnalyticsType.ALL, listID.discountValue, id);
			}

			// 정보 갱신
			WebNetworkMgr.instance.SendGetGameToolSpecialShop( (PacketWrapper pwGet) => {
				if( util.Disconnected( this ) )
					return;

				if( ! pwGet._Success )
					return;

				// After refetching, the popup closes if there is no current event or every list
				// has sellCount at or above sellMax; otherwise it is redrawn with the fresh data.
				_eventID = DataManager.instance._gameToolManager.GetSpecialEventID( false );
				if( _eventID == null )
				{
					Hide();
					return;
				}

				bool isExist = false;
				for(int i = 0; i < MAX_SpecialList; i++)
				{
					SpecialListID tmpPurchaseListInfo = DataManager.instance._gameToolManager.GetSpecialListID_ByPurchaseList(_eventID, i);

					if(tmpPurchaseListInfo != null)
					{
						int sellCount = _eventID.lstPurchase[tmpPurchaseListInfo.seq].sellCount;
						int sellMax = tmpPurchaseListInfo.sellMax;

						if(sellCount < sellMax)
						{
							isExist = true;
							break;
						}
					}
				}
				if(! isExist)
				{
					Hide();
					return;
				}

				// 출력
				Show( _eventID );
			});
		}, _eventID, listID);
	}
}
