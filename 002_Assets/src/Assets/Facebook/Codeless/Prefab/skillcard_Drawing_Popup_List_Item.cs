/*
 * Drives one entry in a skill-card draw list, which shows either a unique-pack layout or a
 * premium-pack layout and handles buying it. Initialize stores the shop entry and flag, binds
 * child objects and click handlers, clears any class-up effect and calls Refresh. Refresh picks
 * RefreshUnique or RefreshPremium, and both read the shop entry, the player's current class and
 * table data to set sprites, price, VIP-free and bonus markers. A click goes through TryPurchace,
 * which checks card space, class limit, a complete unique set and the wallet, then sends the buy
 * at once or after an OK/Cancel popup. SendBuySkillCard writes state onto the gacha screen on the
 * current root UI before sending either a VIP privilege request or a buy-item request.
 */
using System.Collections;
using UnityEngine;

public class Skillcard_Drawing_Popup_List_Item : UIRootEx
{
    /// <summary>
    /// Shop entry this item shows; while it is null, GetProductID returns 0 and TryPurchace
    /// refuses.
    /// </summary>
    private SHOP_INFO _shopInfo;
    /// <summary>
    /// Chooses the unique layout and rules over the premium ones; it also gates the guide hook in
    /// OnButton_Purchase and the gold egg count step in SendBuySkillCard.
    /// </summary>
    private bool _isUnique;
    private GameObject _goBgPremium;
    private GameObject _goBgUnique;
    private GameObject _goBgUniqueOn;
    private GameObject _goBgUniqueOff;
    private GameObject _goBgUniqueDisable;
    private GameObject _goHighestPackageClassInfo;
    /// <summary>
    /// Instance created by showChangeClassEffect; RemoveAllEffects destroys it.
    /// </summary>
    private GameObject _classUpEffect;
    /// <summary>
    /// Kept and reactivated while the effect is shown, destroyed when it is hidden.
    /// </summary>
    private GameObject _highestPackageClassEffect;
	
	protected override void Awake () {
		// Set before base.Awake runs; child references are looked up by path in InitComponent
		// instead.
		_BindComponent = false;
		base.Awake();
	}
	
	public int GetProductID()
	{
		if( _shopInfo == null )
			return 0;

		return _shopInfo.productID;
	}

	/// <summary>
	/// Runs on every Initialize, so references and handlers are rebound each time the item is
	/// reused.
	/// </summary>
	private void InitComponent()
	{
		//방태기 무료, 프리미엄 공용
		_goBgPremium = util.Find(gameObject, "premium");
		_goBgUnique = util.Find(gameObject, "unique");
		_goBgUniqueOn = util.Find(gameObject, "unique/on");
		_goBgUniqueOff = util.Find(gameObject, "unique/off");
		_goBgUniqueDisable = util.Find(gameObject, "unique/disable");
		_goHighestPackageClassInfo = util.Find(gameObject, "premium/btn_status_guide");


		// The whole item acts as the purchase button; onClick is assigned rather than added, so
		// repeated Initialize calls replace the handler instead of stacking it.
		UIEventListener.Get(gameObject).onClick = OnButton_Purchase;

		//유니크 전용
		UIEventListener.Get(util.Find(gameObject, "unique/on/btn_status_guide")).onClick 		= OnButton_Detail;
		UIEventListener.Get(util.Find(gameObject, "unique/off/btn_status_guide")).onClick 		= OnButton_Detail;

		//프리미엄 전용
		UIEventListener.Get(_goHighestPackageClassInfo).onClick 	= OnButton_HighestPackageClassInfo;
	}


	//-------------------------------------------------------------
	//	Refresh
	//-------------------------------------------------------------
	public void Initialize(SHOP_INFO shopInfo, bool isUnique)
	{
		// Must be set before Refresh, since both layouts and the VIP check read _shopInfo.
		_shopInfo = shopInfo;
		_isUnique = isUnique;

		InitComponent();

		// Destroys a class-up effect left from an earlier use of this item before the layout is
		// redrawn.
		RemoveAllEffects();
		Refresh();
	}

	private void RemoveAllEffects()
	{
		if( _classUpEffect != null )
		{
			Destroy(_classUpEffect);
			_classUpEffect = null;
		}
	}

	/// <summary>
	/// Shows the unique layout and picks its on or off variant by comparing the pack's class limit
	/// with the player's class.
	/// </summary>
	private void RefreshUnique()
	{
		_goBgUnique.SetActive(true);
		_goBgPremium.SetActive(false);
		
		UISprite spClass = null;
		UISprite spBGunique = null;
		UILabel	lbPrice = null;
		UITexture txIcon = null;
		Define.CLASS_TYPE highestClass = GameGlobal.GetHighestClassType();
		Define.CLASS_TYPE curClass = GameGlobal.Instance().GetCurClassType();
		Define.CLASS_TYPE limitClass = _shopInfo.limitClass;

		// Raises the highest class to at least the current class, so the test below in effect
		// comes down to whether the limit exceeds the current class.
		if( (int)curClass > (int)highestClass )
			highestClass = curClass;

		// For example, current 3, highest 5 and limit 4 give 4 > 3, so the off variant, which has
		// no price, is shown.
		if( (int)limitClass > (int)highestClass || (int)limitClass > (int)curClass )
		{
			_goBgUniqueOn.SetActive(false);
			_goBgUniqueOff.SetActive(true);
			_goBgUniqueDisable.SetActive(false);
			spClass	 		= util.GetComponent<UISprite>(gameObject, "unique/off/sp_name");
			spBGunique 		= util.GetComponent<UISprite>(gameObject, "unique/off/bg_unique");
		}
		else
		{
			_goBgUniqueOn.SetActive(true);
			_goBgUniqueOff.SetActive(false);
			_goBgUniqueDisable.SetActive(false);
			spClass	 		= util.GetComponent<UISprite>(gameObject, "unique/on/sp_name");
			spBGunique 		= util.GetComponent<UISprite>(gameObject, "unique/on/bg_unique");
			// Price label and icon exist only in the on variant; in the off branch they stay null
			// and the price update below is skipped.
			lbPrice 		= util.GetComponent<UILabel>(gameObject, "unique/on/price/lb_price");
			txIcon 			= util.GetComponent<UITexture>(gameObject, "unique/on/price/tx_icon");
		}

		string name = GameGlobal.Instance().GetSpritePlayType( limitClass );
		spClass.spriteName = name;
		spClass.MakePixelPerfect();

		spBGunique.spriteName = GameGlobal.Instance().GetSpriteSkillCardPack( limitClass, true );
		spBGunique.MakePixelPerfect();
		
		if(lbPrice != null && txIcon != null)
		{
			string textureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_shopInfo.sell_ItemType, 0);
			UtilForNGUI.SetTexture2(txIcon, textureName);
			// The price comes from CalcGradualSellValue rather than a fixed field and is formatted
			// with thousands separators ("N0", e.g. 12345 becomes 12,345).
			lbPrice.text = GameGlobal.Instance().CalcGradualSellValue(_shopInfo).ToString("N0");
		}
		
		// Unique packs never show the highest-package effect; this destroys one left from a
		// premium use.
		showHighestPackageClassEffect(false);
	}

	/// <summary>
	/// When checkTutorial is true and a Tutorial_Tooltip child exists under the premium background,
	/// the price label keeps its current text.
	/// </summary>
	private void RefreshPremium(bool bIsVipBenefit, bool checkTutorial)
	{
		_goBgPremium.SetActive(true);
		_goBgUnique.SetActive(false);
		
		Define.CLASS_TYPE curClass = GameGlobal.Instance().GetCurClassType();

		UISprite spClass = util.GetComponent<UISprite>(gameObject, "premium/sp_name");
		// With limit class 0, the name sprite uses highest_package_class from the ticket row of
		// the player's current class instead of the limit.
		if( _shopInfo.limitClass == (Define.CLASS_TYPE)0 )
		{
			CLASS_TICKET_INFO inIter = DataManager.instance._classTicketInfoList[curClass];
			string name = GameGlobal.Instance().GetSpritePlayType( (Define.CLASS_TYPE)inIter.highest_package_class );
			spClass.spriteName = name;
		}
		else
		{
			string name = GameGlobal.Instance().GetSpritePlayType( _shopInfo.limitClass );
			spClass.spriteName = name;
		}		
		spClass.MakePixelPerfect();

		UISprite spBG = util.GetComponent<UISprite>(gameObject, "premium/sprite_bg");
		if( _shopInfo.limitClass == (Define.CLASS_TYPE)0 )
		{
			CLASS_TICKET_INFO inIter = DataManager.instance._classTicketInfoList[curClass];
			spBG.spriteName = GameGlobal.Instance().GetSpriteSkillCardPack( (Define.CLASS_TYPE)inIter.highest_package_class, false);
		}
		else
			spBG.spriteName = GameGlobal.Instance().GetSpriteSkillCardPack( _shopInfo.limitClass, false );

		spBG.MakePixelPerfect();

		// The status guide button appears only for packs limited to START.
		_goHighestPackageClassInfo.SetActive(_shopInfo.limitClass == Define.CLASS_TYPE.START);
		
		GameObject goFree	= util.Find(gameObject, "premium/free") as GameObject;
		goFree.SetActive(bIsVipBenefit);
		
		GameObject goPrice	= util.Find(gameObject, "premium/price") as GameObject;
		UILabel	lbPrice	= util.GetComponent<UILabel>(gameObject, "premium/price/lb_price");
		UITexture txIcon		= util.GetComponent<UITexture>(gameObject, "premium/price/tx_icon");

		// VIP-free packs hide the price and show the free marker instead.
		if( bIsVipBenefit )
		{
			goPrice.SetActive(false);
		}
		else
		{
			goPrice.SetActive(true);

			string textureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)_shopInfo.sell_ItemType, 0);
			UtilForNGUI.SetTexture2(txIcon, textureName);

			if( checkTutorial )
			{

				// Searches by name under the premium background; when the tooltip is found, the
				// label below is not written.
				Transform goDisplayCheckTuto = util.FindChildRecursive(_goBgPremium.transform, "Tutorial_Tooltip", false);
				
				if( goDisplayCheckTuto == null )
				{
					lbPrice.text = GameGlobal.Instance().CalcGradualSellValue(_shopInfo).ToString("N0");
				}
			}
			else
			{
				lbPrice.text = GameGlobal.Instance().CalcGradualSellValue(_shopInfo).ToString("N0");
			}
		}

		GameObject vip_benefit			= util.Find(gameObject, "premium/vip_benefit");
		UITexture txVip					= util.GetComponent<UITexture>(gameObject, "premium/vip_benefit/tx_vip");

		if( bIsVipBenefit )
		{
			vip_benefit.SetActive(true);			
			UtilForNGUI.SetTexture2(txVip, StringManager.Instance().GetTextureNameVIP(-1));
		}
		else
		{
			vip_benefit.SetActive(false);
		}
		
		GameObject pack_number			= util.Find(gameObject, "premium/pack_number");
		UILabel	lb_pack_number_label	= util.GetComponent<UILabel>(gameObject, "premium/pack_number/label_number");

		long packageReward = _shopInfo.rewardItemInfo.reward_iteminfo_value;

		// The count badge shows only for rewards above one, e.g. a value of 10 renders "x10".
		if(packageReward > 1)
		{
			pack_number.SetActive(true);
			lb_pack_number_label.text = string.Format("x{0}", packageReward);
		}
		else
		{
			pack_number.SetActive(false);
		}
		
		GameObject bonus				= util.Find(gameObject, "premium/bonus");
		UILabel	lb_bonus				= util.GetComponent<UILabel>(gameObject, "premium/bonus/lb_bonus");


		// Shows mileage_value, e.g. 5 gives "+5"; SendBuySkillCard adds the same value to the
		// gacha screen's gold egg count.
		if(_shopInfo.mileage_value > 0)
		{
			bonus.SetActive(true);
			lb_bonus.text = string.Format("+{0}", _shopInfo.mileage_value);
		}
		else
		{
			bonus.SetActive(false);
		}

		// The highest-package effect follows the same START condition as the guide button.
		showHighestPackageClassEffect(_shopInfo.limitClass == Define.CLASS_TYPE.START);
	}

	public GameObject GetBonusIcon()
	{
		if( gameObject == null )
			return null;

		return util.Find(gameObject, "premium/bonus/tx_icon");
	}

	/// <summary>
	/// Restarts the coroutine by name so that repeated calls reset the delay instead of running two
	/// timers; it is skipped on an inactive object, where Unity cannot start coroutines.
	/// </summary>
	public void ShowGoldEggUseEffect(float delayTime)
	{
		if( gameObject == null || gameObject.activeSelf == false )
			return;

		StopCoroutine("ShowGoldEggEffect");
		StartCoroutine("ShowGoldEggEffect", delayTime);
	}

	/// <summary>
	/// Hides the use effect, waits delayTime seconds if that is positive, then shows it.
	/// </summary>
	IEnumerator ShowGoldEggEffect(float delayTime)
	{
		GameObject goEffect = util.Find(gameObject, "unique/on/price/tx_icon/effect/use");
		if( goEffect == null )
			yield break;

		goEffect.SetActive(false);
		if( delayTime > 0.0f )
			yield return new WaitForSeconds(delayTime);

		goEffect.SetActive(true);
	}
	
	/// <summary>
	/// The VIP-free flag is computed here and passed only to the premium layout; the unique layout
	/// does not use it.
	/// </summary>
	public void Refresh(bool checkTutorial = true)
	{
		bool bIsVipBenefit = false;
		if( util.IsAbleVipEnhanceFreeSkillCard() && util.GetVipBenefitSkillCardID( _shopInfo.limitClass) == _shopInfo.productID )
			bIsVipBenefit = true;
		
		if( _isUnique )
		{
			RefreshUnique();
		}
		else
		{
			RefreshPremium( bIsVipBenefit, checkTutorial);
		}

		// Keeps the gold egg use effect hidden after every refresh; ShowGoldEggUseEffect turns it
		// back on.
		GameObject goUse = util.Find(gameObject, "unique/on/price/tx_icon/effect/use");
		if( goUse )
			goUse.SetActive(false);
	}

	void OnEnable()
	{
	}

	//-------------------------------------------------------------
	//	Event
	//-------------------------------------------------------------
	public bool TryPurchace(GameObject go)
	{
		// Checks run in order and the first failure returns false: null entry, card space, class
		// limit, full unique set, then the wallet unless the pack is VIP-free.
		if( _shopInfo == null )
			return false;
		
		int iCardCnt = GameGlobal.Instance().Inventory._skillCardList.Count;
		int iMaxCnt = GameGlobal.Instance().Inventory.skillCardMaxCount;
		int iNeedCnt = (int)_shopInfo.rewardItemInfo.reward_iteminfo_value ;

		// For example, 48 cards, a max of 50 and a pack of 3 give 51 > 50, so the purchase stops
		// with a toast.
		if( iCardCnt + iNeedCnt > iMaxCnt )
		{
			PopupManager.ShowToastID("not_enough_space");

			return false;
		}

		Define.CLASS_TYPE curClass = GameGlobal.Instance().GetCurClassType();
		if( (int)_shopInfo.limitClass > (int)curClass )
		{
			PopupManager.ShowToastID("need_more_class_buy");
			return false;
		}
		
		// Only unique packs can fail here; see IsUniqueCardFull.
		if( IsUniqueCardFull() )
		{
			PopupManager.ShowToastID("having_it_all");			
			return false;
		}		
		
		bool bIsVipBenefit = false;
		if( util.IsAbleVipEnhanceFreeSkillCard() && util.GetVipBenefitSkillCardID(_shopInfo.limitClass) == _shopInfo.productID )
			bIsVipBenefit = true;		


		long sellPrice = GameGlobal.Instance().CalcGradualSellValue(_shopInfo);
		// VIP-free purchases skip the wallet check.
		if( bIsVipBenefit == false && util.CheckWallet( (Define.ITEM_TYPE)_shopInfo.sell_ItemType, sellPrice) == false )
			return false;


		// A null sender sends at once with the redraw flag set; a click first asks for OK/Cancel
		// and then sends without it.
		if( go == null )
		{
			SendBuySkillCard(true);
		}
		else
		{
			string strName = StringManager.Instance().GetString(_shopInfo.nameIndex);
			string strEx = StringManager.Instance().GetString("s_buy_popup");
			string strText = string.Format("{0}\n{1}", strName, strEx);
			PopupManager.ShowPopupEx(new PopupInfo()
			{
				okAction = delegate {
					SendBuySkillCard(false);
				},
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = strText
			});
		}
		// True means a request was sent or the confirmation popup opened, not that the purchase
		// succeeded.
		return true;
	}

	public void OnButton_Purchase(GameObject go)
	{
		if( _isUnique == false )
		{
			// For premium packs, when the guide manager handles the tap for the current gacha
			// screen, the purchase is skipped.
			GUIskill_gacha guiGacha = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIskill_gacha>();
			if( guiGacha )
			{
				if( GameGuideManager.Instance().OnTouchButton(guiGacha.name, name, "CLIENT_SKILL_GACHA_1EA", GetProductID().ToString()) )
					return;
			}	
		}

		TryPurchace(go);
	}

	private void SendBuySkillCard(bool bRedraw)
	{
		// The gacha screen on the current root UI receives the redraw flag, gold egg count and
		// privilege product ID before the request goes out.
		GUIskill_gacha guiGacha = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIskill_gacha>();
		if( guiGacha )
			guiGacha._IsRedraw = bRedraw;

		if( bRedraw == false)
		{
			// A confirmed, non-redraw purchase resets the gold egg count before the premium
			// mileage is added below.
			guiGacha.ResetGoldEggIncCount();
		}

		bool bIsVipBenefit = false;
		if( util.IsAbleVipEnhanceFreeSkillCard() && util.GetVipBenefitSkillCardID(_shopInfo.limitClass) == _shopInfo.productID )
			bIsVipBenefit = true;
		
		if( !_isUnique )
		{
			int iIncCount = (int)(_shopInfo.mileage_value);
			guiGacha.AddGoldEggIncCount(iIncCount);
		}
		
		if( bIsVipBenefit )		
		{
			// VIP-free draws record the product ID and send a privilege request; normal buys store
			// -1 and send a buy request for the product.
			guiGacha._privilegeProductID = _shopInfo.productID;
			NetworkProcess.Instance().Send_CG_USE_VIP_PRIVILEGE(Define.VIP_PRIVILEGE_TYPE.VIP_PRIVILEGE_BEGIN);
		}
		else
		{
			guiGacha._privilegeProductID = -1;
			NetworkProcess.Instance().Send_CG_BUY_ITEM(_shopInfo.productID);
		}
	}
	
	private void OnButton_Detail(GameObject go)
	{
		PopupManager.ShowPopupEx(new PopupInfo()
		{
			popupType = PopupManager.POPUPTYPE.SKILLCARD_DRAWING_INFO,
			arg = _shopInfo.limitClass
		});
	}

	private void OnButton_HighestPackageClassInfo(GameObject go)
	{
		PopupManager.ShowPopupEx(new PopupInfo()
		{
			popupType = PopupManager.POPUPTYPE.OK_TITLE,
			taskName = StringManager.Instance().GetString("s2455"),    //설명
			message = StringManager.Instance().GetString("highest_pack_desc")
		});
	}

	/// <summary>
	/// True only for a unique pack whose ticket row exists and whose listed skill cards are all
	/// owned; missing data counts as not full, and an empty card list counts as full.
	/// </summary>
	private bool IsUniqueCardFull()
	{
		if( _isUnique == false || _shopInfo == null )
			return false;

		if( DataManager.instance._classTicketInfoList.ContainsKey(_shopInfo.limitClass) == false )
			return false;

		CLASS_TICKET_INFO classTicketInfo = DataManager.instance._classTicketInfoList[_shopInfo.limitClass];
		if( classTicketInfo == null )
			return false;

		for(int i=0; i<classTicketInfo.skillcard_id_List.Count; ++i)
		{
			int skillCardID = classTicketInfo.skillcard_id_List[i];
			if( GameGlobal.Instance().Inventory.hasSkillCardByID(skillCardID) == false )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Hiding destroys the instance; showing reuses an existing one, or loads and instantiates the
	/// effect under the SocFX child and does nothing if that child or the prefab is missing.
	/// </summary>
	private void showHighestPackageClassEffect(bool bShow)
	{
		if(!bShow)
		{
			if(_highestPackageClassEffect != null)
				Destroy(_highestPackageClassEffect);
			
			return;
		}
		else
		{
			if(_highestPackageClassEffect != null)
			{
				_highestPackageClassEffect.SetActive(true);
				return;
			}
		}

		GameObject goSocialRoot = util.Find(gameObject, "SocFX", false);
		if( goSocialRoot == null )
			return;	

		GameObject goJokerPack = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardPack_special") as GameObject;
		if( goJokerPack != null )
		{
			_highestPackageClassEffect = ResourceManager.Instantiate(goJokerPack, goSocialRoot.transform, goSocialRoot.layer);
			if( _highestPackageClassEffect != null )
				_highestPackageClassEffect.SetActive(true);
		}	
	}

	/// <summary>
	/// Overrides only the premium name and background sprites with the given class; the next
	/// Refresh sets them again from the shop entry.
	/// </summary>
	public void forcedChangeClass(Define.CLASS_TYPE forcedClass)
	{
		string name = GameGlobal.Instance().GetSpritePlayType(forcedClass);
		UISprite spClass 	= util.GetComponent<UISprite>(gameObject, "premium/sp_name");
		spClass.spriteName = name;
		spClass.MakePixelPerfect();

		UISprite spBG 	= util.GetComponent<UISprite>(gameObject, "premium/sprite_bg");
		spBG.spriteName = GameGlobal.Instance().GetSpriteSkillCardPack( forcedClass, _isUnique);
		spBG.MakePixelPerfect();
	}


	/// <summary>
	/// Replaces any earlier class-up effect with a new instance under SocFX, so only one exists at
	/// a time.
	/// </summary>
	public void showChangeClassEffect()
	{
		RemoveAllEffects();
		GameObject socialRoot = util.Find(gameObject, "SocFX");
		if( socialRoot != null )
		{
			GameObject GoEffect = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_sikllCardPack_classUp") as GameObject;
			if( GoEffect != null )
			{
				_classUpEffect = ResourceManager.Instantiate(GoEffect, socialRoot.transform, socialRoot.layer);
				_classUpEffect.SetActive(true);
			}
		}
	}
}
