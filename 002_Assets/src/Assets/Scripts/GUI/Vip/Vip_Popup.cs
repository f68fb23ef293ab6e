/*
 * Shows the player's VIP status and a benefit list that can be browsed one grade at a time.
 * SetPopupArg takes a bool that, when true, starts the browser one grade above the player's own.
 * Refresh then fills the status block with SetUserInfo and builds the list with SetVipReward. The
 * arrow buttons rebuild the list for the neighbouring grade and store it in _curGrade. The charge
 * button leaves for the in-app purchase shop unless the shop is locked.
 */
using UnityEngine;
using System.Linq;

public class Vip_Popup : POPUP_Base
{
	/// <summary>
	/// The grade shown in the benefit browser, which may differ from the player's own grade.
	/// </summary>
	int				_curGrade;

	UISprite		_spVipIcon;
	UIProgressBar 	_pgbVipExp;
	UILabel			_lbVipExp;

	GameObject		_goVipNext;

	UILabel			_lbVipInfoTitle;
	GameObject		_goLeftArrow;
	GameObject		_goRightArrow;

	UIScrollView	_scrollView;
	UIGrid 			_grid;

	UILabel			_lbDesc;

	/// <summary>
	/// When true, the browser opens on the grade after the player's current one.
	/// </summary>
	bool			_nextShow = false;

	void InitComponent()
	{
		_spVipIcon = util.GetComponent<UISprite>(gameObject, "my_status/sp_vip");
		_pgbVipExp = util.GetComponent<UIProgressBar> (gameObject, "my_status/progress");
		_lbVipExp = util.GetComponent<UILabel> (gameObject, "my_status/progress/lb_value");

		_goVipNext = util.Find (gameObject, "my_status/next");

		_lbVipInfoTitle = util.GetComponent<UILabel> (gameObject, "vip_info/lb_title");
		_goLeftArrow = util.Find (gameObject, "vip_info/btn_<");
		_goRightArrow = util.Find (gameObject, "vip_info/btn_>");
		_scrollView = util.GetComponent<UIScrollView> (gameObject, "vip_info/vip_benefit/ScrollView");		
		_grid = util.GetComponent<UIGrid> (gameObject, "vip_info/vip_benefit/ScrollView/Grid");

		_lbDesc = util.GetComponent<UILabel> (gameObject, "my_status/lb_desc");

		UIEventListener.Get(util.Find(gameObject, "vip_info/btn_<")).onClick = OnButton_btn_left;
		UIEventListener.Get(util.Find(gameObject, "vip_info/btn_>")).onClick = OnButton_btn_right;
		
		UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
		UIEventListener.Get(util.Find(gameObject, "btn_charge")).onClick = OnButton_btn_charge;

		// The description depends on no popup argument, so it is set once here.
		SetDesc();
	}

	protected override void Awake ()
	{
		_BindComponent = false;

		base.Awake ();
	}

	public override void Initialize ()
	{		
		base.Initialize ();

		InitComponent ();
	}

	public override void SetPopupArg (object arg)
	{		
		base.SetPopupArg (arg);

		// The popup argument must be a boxed bool.
		_nextShow = (bool)GetPopupArg ();

		Refresh ();
	}

	public void Refresh()
	{
		_curGrade = GameGlobal.Instance ().curUserVipInfo.grade + (_nextShow == false ? 0 : 1);
		SetUserInfo ();
		SetVipReward (_curGrade);
	}

	void SetUserInfo()
	{
		USER_PRIVILEGE_INFO priInfo = GameGlobal.Instance ().privileageInfo;
		USER_INFO info = GameGlobal.Instance().OwnerInfo;
		VIP_INFO curInfo = GameGlobal.Instance ().curUserVipInfo;

		// The next grade is looked up as current grade plus one in the VIP table, which covers the
		// case of no such entry.
		VIP_INFO nextVipInfo = DataManager.instance._vipInfoList.FirstOrDefault ((VIP_INFO x) => {
			return x.grade == curInfo.grade + 1;
		});

		VIP_INFO lastVipInfo = DataManager.instance._vipInfoList.LastOrDefault();

		// At the top grade there is no next entry; the current entry stands in so the bar and text
		// still have a limit to divide by.
		if (nextVipInfo == null) 
		{
			_goVipNext.SetActive (false);
			nextVipInfo = curInfo;
		}
		else
		{
			_goVipNext.SetActive (true);
		}


		// A player whose limit equals the last table entry's limit is at the top, and a fixed
		// string replaces the numbers.
		if (curInfo.limitVipExp == lastVipInfo.limitVipExp) 
		{
			_lbVipExp.text = StringManager.Instance().GetString ("s2310");
		}
		else
		{
			// The first number is wrapped in an NGUI colour tag. Example: 1500 of a 3000 limit
			// shows as "1,500 / 3,000" in the colour, and the bar below is 0.5.
			_lbVipExp.text = string.Format ("[e5bb59]{0}[-] / {1}", priInfo.vip_exp.ToString("N0"), nextVipInfo.limitVipExp.ToString("N0"));
		}
		_pgbVipExp.value = (float)priInfo.vip_exp / (float)nextVipInfo.limitVipExp;

		// Grade 3 gives the sprite name "icon_vip_03".
		string iconSpName = string.Format ("icon_vip_{0:00}", curInfo.grade);
		_spVipIcon.spriteName = iconSpName;
	}

	void SetVipReward(int grade)
	{
		_curGrade = grade;

		VIP_INFO lastVipInfo = DataManager.instance._vipInfoList.LastOrDefault ();				

		_goLeftArrow.SetActive (true);

		_goRightArrow.SetActive (true);
	


		// Because of the else-if, at most one arrow is hidden: the left at grade 1 or below,
		// otherwise the right at the last table grade.
		if (grade <= 1) 
		{
			_goLeftArrow.SetActive (false);
		}
		else if (grade == lastVipInfo.grade) 
		{
			_goRightArrow.SetActive (false);
		}

		string vipGradeString = StringManager.Instance().GetString ("s_viplevel2");
		_lbVipInfoTitle.text = string.Format (vipGradeString, grade);


		// Rows from the previously shown grade are removed before the new ones are built.
		NGUITools.DestroyChildren(_grid.transform);

		GameObject prefab = ResourceManager.Load("UI/Prefab/OutGame/VIP_Info_List") as GameObject;		
		for (int i = 0; i < DataManager.instance._vipRewardsList.Count; i++)
		{
			VipRewardsInfo rewardInfo = DataManager.instance._vipRewardsList[i];

			// A reward is listed only when its grade_limit is at or below the shown grade, and
			// also skipped when its text is empty.
			if( rewardInfo.grade_limit > grade ) continue;

			// The reward's list index is passed along with the entry and grade to build the text.
			string descString = StringManager.Instance ().GetVipBenefitDesc (i, rewardInfo, grade);

			if (descString.CompareTo (string.Empty) == 0)
				continue;

			GameObject go = ResourceManager.Instantiate ( prefab, _grid.transform, _grid.gameObject.layer);
			go.name = "VIP_Info_List";
			go.transform.parent = _grid.transform;			
			go.transform.localScale = Vector3.one;
			util.GetComponent<UILabel> (go, "lb_desc").text = descString;
		}

		// Laying out the grid and resetting the scroll after all rows are added keeps the new list
		// starting at its top.
		_grid.Reposition ();
		_scrollView.ResetPosition ();
	}

	void Close()
	{
		PopupManager.ClosePopupEx (new PopupInfo () { popupType = PopupManager.POPUPTYPE.VIP }, gameObject, false);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		Close ();	
	}
    
	public void OnButton_btn_left(GameObject btnobj)
	{
		SetVipReward (_curGrade - 1);
	}

	public void OnButton_btn_right (GameObject btnobj)
	{
		SetVipReward (_curGrade + 1);
	}

	/// <summary>
	/// Opens the level-up animation from the previous grade to the current one; grade 1 has no
	/// previous grade and returns.
	/// </summary>
	public void OnButton_btn_vip_card (GameObject btnobj)
	{		
		VIP_INFO vipInfo = GameGlobal.Instance().curUserVipInfo;

		if (vipInfo.grade == 1)
			return;
		
		PopupInfo popupInfo = new PopupInfo ();
		popupInfo.popupType = PopupManager.POPUPTYPE.VIP_LEVEL_UP;
		popupInfo.hasCamera = true;
		Vip_Levelup_Popup.ARG arg = new Vip_Levelup_Popup.ARG ();
		arg._PrevLevel = vipInfo.grade - 1;
        arg._Level = vipInfo.grade;
		popupInfo.arg = arg;

		GameObject go = PopupManager.ShowPopupEx (popupInfo);
		if (go != null) 
		{
			// Input is locked on the returned level-up popup.
			util.AddLockInput (go);
		}
	}

    private void OnButton_btn_change_nickname(GameObject btnobj)
    {
        PopupInfo popupInfo = new PopupInfo();
        popupInfo.popupType = PopupManager.POPUPTYPE.NICKNAME_INPUT;
        Nickname_Input_Popup.ARG arg = new Nickname_Input_Popup.ARG();
        arg._isCreateFirstNick = false;
        arg._isAutoCreateNick = false;
        popupInfo.arg = arg;
        PopupManager.ShowPopupEx(popupInfo);
    }

	public void OnButton_btn_charge(GameObject btnobj)
	{
		// With the shop locked, only the lock notice is shown and nothing else changes.
		if( LockButtonInfo.isShopLock )
		{
			LockButtonInfo.ShowPopup();
			return;
		}

		GUIManager.Instance.ClearAllPopup ();	
		GameGlobal.Instance ().currentShopType = GameGlobal.SHOP_SLOT_TYPES.INAP;

		// If the shop scene is already current, its GUIshop root is switched to the selected tab
		// instead of reloading the scene.
		if(( GameGlobal.Instance ().currentSceneMsg as ShopSceneMessage) != null )
		{
			GUIshop iShop = ( GameGlobal.Instance ().currentSceneMsg._CurrentRoot as GUIshop );
			if( iShop )
			{
				iShop.SetTab();
			}			
		}
		else
		{
			GameGlobal.Instance ().ChangeScene(GameGlobal.SCENE.SCENE_SHOP, false, false, false);
		}

	}

	void SetDesc()
	{
		// The reserved-point notice is formatted with the price string of tier 1.
		string stringWarning = StringManager.Instance().GetString("vip_point_reserved_context", DataManager.instance.GetPriceTierString(1));
		_lbDesc.SetText(stringWarning);		
	}
}
