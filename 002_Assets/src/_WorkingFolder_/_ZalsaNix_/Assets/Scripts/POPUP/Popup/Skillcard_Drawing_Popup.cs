/*
 * Skill card ticket shop with a premium tab and a unique tab. On first enable it loads the row
 * prefab, reads the skill card ticket shop list and splits it into two grids. Sell item types 1, 2
 * and 3 for the current class go to the premium grid and type 20 goes to the unique grid, each row
 * getting a list item component. Every enable selects the premium tab and refreshes the gold egg
 * counter and the visible scroll view. Tab clicks do the same for the chosen tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skillcard_Drawing_Popup : POPUP_Base
{
    public class ARG
	{
		public bool _isUnique;
	}

	private enum ENUM_TAB
	{
		UNSELECTED,
		PREMIUM,
		UNIQUE
	}

	/// <summary>
	/// Wraps one tab button. It keeps its on and off child objects in step with its status and
	/// reports its own index to the callback when clicked. Status starts false, but the on and off
	/// objects only change once SetStatus is called.
	/// </summary>
	private class Tab
	{
		private ENUM_TAB _idx;

		private GameObject _goSelf;

		private GameObject _goOn;

		private GameObject _goOff;

		private bool _status;

		private Action<ENUM_TAB> _cb;

		public void Init(ENUM_TAB idx, GameObject go, Action<ENUM_TAB> cb)
		{
			_idx = idx;
			_goSelf = go;
			_goOn = util.Find(go, "on");
			_goOff = util.Find(go, "off");
			_cb = cb;
			_status = false;
			UIEventListener.Get(_goSelf).onClick = OnButton_Click_Tab;
		}

		public void SetStatus(bool flag)
		{
			_goOn.SetActive(flag);
			_goOff.SetActive(!flag);
			_status = flag;
		}

		public bool GetStatus()
		{
			return _status;
		}

		public ENUM_TAB GetTabIdx()
		{
			return _idx;
		}

		private void OnButton_Click_Tab(GameObject go)
		{
			if (_cb != null)
			{
				_cb(_idx);
			}
		}
	}

	private ARG _arg;

	private bool _initiazlied;

	private Dictionary<ENUM_TAB, Tab> _Tabs = new Dictionary<ENUM_TAB, Tab>();

	private GameObject _goGoldEgg;

	private UILabel _lblGoldEggCnt;

	private UIScrollView _scrollPremium;

	private UIScrollView _scrollUnique;

	private UIGrid _gridPremium;

	private UIGrid _gridUnique;

	private List<SHOP_INFO> _lstPremiumItem = new List<SHOP_INFO>();

	private List<SHOP_INFO> _lstUniqueItem = new List<SHOP_INFO>();

	private GameObject _prefab;

	private ENUM_TAB _tab;

	/// <summary>
	/// Duplicate indexes and missing tab objects are ignored, so each index has at most one tab.
	/// </summary>
	private void AddTab(ENUM_TAB idx, GameObject go, Action<ENUM_TAB> cb)
	{
		if (!_Tabs.ContainsKey(idx) && !(go == null))
		{
			Tab tab = new Tab();
			tab.Init(idx, go, cb);
			_Tabs.Add(idx, tab);
		}
	}

	/// <summary>
	/// Switches off every tab except the selected one. An index with no tab leaves all tabs off.
	/// </summary>
	private void SelectTab(ENUM_TAB selected_idx)
	{
		Dictionary<ENUM_TAB, Tab>.Enumerator enumerator = _Tabs.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<ENUM_TAB, Tab> current = enumerator.Current;
			ENUM_TAB key = current.Key;
			Tab value = current.Value;
			if (key == selected_idx)
			{
				value.SetStatus(true);
			}
			else
			{
				value.SetStatus(false);
			}
		}
	}

	/// <summary>
	/// Returns the first tab found switched on, or UNSELECTED when none is; RefreshScrollView then
	/// hides both lists.
	/// </summary>
	private ENUM_TAB GetSelTab()
	{
		Dictionary<ENUM_TAB, Tab>.Enumerator enumerator = _Tabs.GetEnumerator();
		while (enumerator.MoveNext())
		{
			KeyValuePair<ENUM_TAB, Tab> current = enumerator.Current;
			ENUM_TAB key = current.Key;
			Tab value = current.Value;
			if (value.GetStatus())
			{
				return value.GetTabIdx();
			}
		}
		return ENUM_TAB.UNSELECTED;
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		_prefab = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Drawing_Popup_List_Item") as GameObject;
		_goGoldEgg = util.Find(base.gameObject, "Anchor/gold_egg");
		_lblGoldEggCnt = util.GetComponent<UILabel>(base.gameObject, "Anchor/gold_egg/lb_gauge");
		_scrollPremium = util.GetComponent<UIScrollView>(base.gameObject, "Anchor/ScrollView_premium");
		_scrollUnique = util.GetComponent<UIScrollView>(base.gameObject, "Anchor/ScrollView_unique");
		_gridPremium = util.GetComponent<UIGrid>(_scrollPremium.gameObject, "Grid");
		_gridUnique = util.GetComponent<UIGrid>(_scrollUnique.gameObject, "Grid");
		UIEventListener.Get(util.Find(base.gameObject, "AnchorBottom/btn_collection")).onClick = OnButton_Btn_collection;
		UIEventListener.Get(util.Find(base.gameObject, "AnchorTop/btn_back")).onClick = OnButton_Btn_Close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_Btn_Close");
		AddTab(ENUM_TAB.PREMIUM, util.Find(base.gameObject, "Anchor/tab/btn_tab_premium"), OnClickTab);
		AddTab(ENUM_TAB.UNIQUE, util.Find(base.gameObject, "Anchor/tab/btn_tab_unique"), OnClickTab);
	}

	private void OnClickTab(ENUM_TAB idx)
	{
		SelectTab(idx);
		Refresh();
	}

	/// <summary>
	/// Runs on every activation: it builds once, then always resets to the premium tab and
	/// refreshes, so the last chosen tab is not kept between openings.
	/// </summary>
	private void OnEnable()
	{
		Initialize();
		SelectTab(ENUM_TAB.PREMIUM);
		Refresh();
	}

	private void Initialize()
	{
		if (!_initiazlied)
		{
			InitComponent();
			List<SHOP_INFO> shopList = DataManager.instance.GetShopList(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD_TICKET);
			for (int i = 0; i < shopList.Count; i++)
			{
				SHOP_INFO sHOP_INFO = shopList[i];
				if (sHOP_INFO.sell_ItemType == 3 || sHOP_INFO.sell_ItemType == 1 || sHOP_INFO.sell_ItemType == 2)
				{
					// Premium rows are filtered to the player's current class, while unique rows
					// are not filtered by class.
					if (sHOP_INFO.limitClass != GameGlobal.Instance().GetCurClassType())
					{
						continue;
					}
					_lstPremiumItem.Add(sHOP_INFO);
					GameObject gameObject = UnityEngine.Object.Instantiate(_prefab);
					// Rows are named by their index in the full shop list, so names can skip
					// numbers where entries were filtered out.
					gameObject.name = $"Shop_List ({i})";
					Skillcard_Drawing_Popup_List_Item skillcard_Drawing_Popup_List_Item = gameObject.AddComponent<Skillcard_Drawing_Popup_List_Item>();
					skillcard_Drawing_Popup_List_Item.Initialize(sHOP_INFO, false);
					gameObject.transform.parent = _gridPremium.transform;
					// This local position is temporary; CoReposition has the grid lay the rows
					// out.
					gameObject.transform.localPosition = new Vector3(1500f, 0f, 0f);
					gameObject.transform.localScale = Vector3.one;
				}
				else if (sHOP_INFO.sell_ItemType == 20)
				{
					_lstUniqueItem.Add(sHOP_INFO);
					GameObject gameObject2 = UnityEngine.Object.Instantiate(_prefab);
					gameObject2.name = $"Shop_List ({i})";
					Skillcard_Drawing_Popup_List_Item skillcard_Drawing_Popup_List_Item2 = gameObject2.AddComponent<Skillcard_Drawing_Popup_List_Item>();
					skillcard_Drawing_Popup_List_Item2.Initialize(sHOP_INFO, true);
					gameObject2.transform.parent = _gridUnique.transform;
					gameObject2.transform.localPosition = new Vector3(1500f, 0f, 0f);
					gameObject2.transform.localScale = Vector3.one;
				}
			}
			StartCoroutine(CoReposition());
		}
		// The flag is set after building, so the shop list is read and rows are created only on
		// the first enable.
		_initiazlied = true;
	}

	private IEnumerator CoReposition()
	{
		// Waits until the end of the frame so every row created in this pass is under its grid
		// before the grids lay them out and the scroll views reset to their start.
		yield return new WaitForEndOfFrame();
		_gridPremium.Reposition();
		_scrollPremium.ResetPosition();
		_gridUnique.Reposition();
		_scrollUnique.ResetPosition();
	}

	private void OnButton_Btn_collection(GameObject goBtn)
	{
		PopupManager.ShowPopupEx(new PopupInfo
		{
			isLock = true,
			popupType = PopupManager.POPUPTYPE.SKILL_BOOK
		});
	}

	private void OnButton_Btn_Close(GameObject goBtn)
	{
		Close();
	}

	public void Close()
	{
		PopupManager.ClosePopupEx(_PopupInfo, base.gameObject);
	}

	public void Refresh()
	{
		RefreshMileage();
		RefreshScrollView();
	}

	/// <summary>
	/// Shows the wallet mileage, coloured with NGUI markup, over the value stored at index 6 of the
	/// global data list. For example, 120 and 300 display as 120 / 300 with 120 coloured.
	/// </summary>
	private void RefreshMileage()
	{
		long mileage_value = GameGlobal.Instance().WalletInfo.mileage_value;
		long value = DataManager.instance._globalDataList[6].value;
		_lblGoldEggCnt.text = $"[ffd800]{mileage_value}[-] / {value}";
	}

	/// <summary>
	/// Only the premium tab's rows get Refresh called when shown; the unique tab just switches
	/// which scroll view is active.
	/// </summary>
	private void RefreshScrollView()
	{
		ENUM_TAB selTab = GetSelTab();
		if (selTab == ENUM_TAB.PREMIUM)
		{
			_scrollPremium.gameObject.SetActive(true);
			_scrollUnique.gameObject.SetActive(false);
			for (int i = 0; i < _gridPremium.transform.childCount; i++)
			{
				Transform child = _gridPremium.transform.GetChild(i);
				Skillcard_Drawing_Popup_List_Item component = child.GetComponent<Skillcard_Drawing_Popup_List_Item>();
				if (component != null)
				{
					component.Refresh(true);
				}
			}
		}
		else if (selTab == ENUM_TAB.UNIQUE)
		{
			_scrollPremium.gameObject.SetActive(false);
			_scrollUnique.gameObject.SetActive(true);
		}
		else
		{
			_scrollPremium.gameObject.SetActive(false);
			_scrollUnique.gameObject.SetActive(false);
		}
	}
}
