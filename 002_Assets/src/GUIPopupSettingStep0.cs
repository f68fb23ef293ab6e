/*
 * Runs the first step of a settings popup. Show reveals either a map panel (original and small-map
 * buttons) or a guild panel (minor and major buttons) and fills the description label. Initialize
 * must run before Show: it binds the owner Setting_Popup, finds the child objects by name and
 * caches the small-map level limit. Every click handler checks the shared _bTouchEnable flag,
 * which coroutines clear while an animation plays, and CoMakeTutorial waits for it before raising
 * a guide condition. A valid pick sets _SelectType, plays the button's select animation, then
 * hides this panel and hands control to the owner's step 1 or instance popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class GUIPopupSettingStep0 : MonoBehaviour
{
	/// <summary>
	/// Values run from 0 to 4. Only EVENT and SMALL map to a map id other than NORMAL in the
	/// _SelectType setter.
	/// </summary>
	public enum SELECT_TYPE // 클라이언트 에서만 쓰는 셀렉트 타입..
	{
		ORIGINAL 		= 0,
		EVENT			= 1,
		SMALL			= 2,
		GUILD_MINOR		= 3,
		GUILD_MAJOR		= 4,
	}
	/// <summary>
	/// Chooses which of the two panels Show turns on.
	/// </summary>
	public enum TYPE
	{
		MAP,
		GUILD
	}
	/// <summary>
	/// Written by Show on each call, so it reflects the panel currently on screen.
	/// </summary>
	public TYPE _Type;

	SELECT_TYPE _selectType;
	Setting_Popup _owner;

	BtnGuild _btnMinor = new BtnGuild();
	BtnGuild _btnMajor = new BtnGuild();

	Setting_Popup.Btn _btnOriginal	= new Setting_Popup.Btn();
	Setting_Popup.Btn _btnSmall		= new Setting_Popup.Btn();

	GameObject	_goMap;
	GameObject	_goGuild;

	UILabel	_lblDesc;

	GameObject	_goSmallMapLock;
	UILabel		_lbSmallMapDesc;
	int			_smallLimitLevel;

	/// <summary>
	/// Shared gate for all click handlers and for CoMakeTutorial. Show sets it true, the select
	/// coroutines clear it, and CoSetSmallMap clears it only during the lock-open animation.
	/// </summary>
	bool _bTouchEnable;

	/// <summary>
	/// The setter has a side effect: every assignment also sets GameGlobal's current map id.
	/// ORIGINAL, GUILD_MINOR and GUILD_MAJOR all fall through to NORMAL.
	/// </summary>
	public SELECT_TYPE _SelectType
	{
		get
		{
			return _selectType;
		}
		set
		{
			_selectType = value;

			if( _selectType == SELECT_TYPE.EVENT )
				GameGlobal.Instance().SetCurMapId(Define.MAP_ID.EVENT);
			else if( _selectType == SELECT_TYPE.SMALL )
				GameGlobal.Instance().SetCurMapId(Define.MAP_ID.SMALL);
			else
				GameGlobal.Instance().SetCurMapId(Define.MAP_ID.NORMAL);
		}
	}

	public bool IsTouchEnabled()
	{
		return _bTouchEnable;
	}

	/// <summary>
	/// Finds children by name under the two panels, then hooks NGUI click listeners to them.
	/// _lbSmallMapDesc is looked up only when the lock object exists; otherwise it stays null and
	/// CoSetSmallMap skips the label.
	/// </summary>
	void InitComponent()
	{
		_goMap = util.Find(gameObject, "step0_map");
		_btnOriginal._Go = util.FindChildRecursive(_goMap.transform, "btn_original", true).gameObject;
		_btnSmall._Go = util.FindChildRecursive(_goMap.transform, "btn_small", true).gameObject;
		_goSmallMapLock = util.FindChildRecursive(_goMap.transform, "lock", true).gameObject;

		_goGuild = util.Find(gameObject, "step0_guild");
		_btnMinor.Init(util.FindChildRecursive(_goGuild.transform, "btn_minor", false).gameObject);
		_btnMajor.Init(util.FindChildRecursive(_goGuild.transform, "btn_major", false).gameObject);

		_lblDesc = util.GetComponent<UILabel>(gameObject, "label_desc");

		if( _goSmallMapLock != null ) _lbSmallMapDesc = util.GetComponent<UILabel>(_goSmallMapLock, "lb_level");

		UIEventListener.Get(_btnOriginal._Go).onClick	= OnButton_btn_original;
		UIEventListener.Get(_btnSmall._Go).onClick		= OnButton_btn_small;

		UIEventListener.Get(_btnMinor._Go).onClick		= OnButton_btn_minor;
		UIEventListener.Get(_btnMajor._Go).onClick		= OnButton_btn_major;
	}

	/// <summary>
	/// Must be called once before Show. The limitLevel cached from map logic entry 3 is read both
	/// by CoSetSmallMap and by the small-map click check.
	/// </summary>
	public void Initialize(Setting_Popup owner)
	{
		_owner = owner;
		InitComponent();

		MAP_LOGIC_INFO smallMapLogicInfo =  DataManager.instance.GetMapLogicInfo(3);
		_smallLimitLevel = smallMapLogicInfo.limitLevel;
	}

	/// <summary>
	/// Hides both panels before turning one on, so switching from MAP to GUILD never leaves the
	/// other visible. The coroutines start only after gameObject.SetActive(true), because Unity
	/// cannot start a coroutine on an inactive object.
	/// </summary>
	public void Show(TYPE type)
	{
		_bTouchEnable = true;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(true);

		_Type = type;
		_owner._CurStep = 0;

		// 초기화
		_lblDesc.gameObject.SetActive(true);
		
		_goMap.SetActive(false);
		_goGuild.SetActive(false);

		gameObject.SetActive(true);

		if( type == TYPE.MAP )
		{
			_goMap.SetActive(true);

			_lblDesc.text = StringManager.Instance().GetString("MAP_DESC");

			// Stopping by name before restarting keeps repeated Show calls from running two copies
			// at once.
			StopCoroutine("CoSetSmallMap");
			StartCoroutine("CoSetSmallMap");
		}
		else if( type == TYPE.GUILD )
		{
			_goGuild.SetActive(true);

			// Grade entries 22 and 23 drive both the buttons' lock state, through Refresh, and the
			// minimum joy amounts shown in the guild description.
			CLASS_GRADE_INFO infoMinor = DataManager.instance.GetClassGradeInfo(22);
			CLASS_GRADE_INFO infoMajor = DataManager.instance.GetClassGradeInfo(23);

			string minJoyMinor = StringManager.Instance().GetStringFromMoney(infoMinor.limitJoyMin, false);
			string minJoyMajor = StringManager.Instance().GetStringFromMoney(infoMajor.limitJoyMin, false);

			_btnMinor.Refresh(infoMinor, GameGlobal.Instance().WalletInfo.joy_value);
			_btnMajor.Refresh(infoMajor, GameGlobal.Instance().WalletInfo.joy_value);

			_lblDesc.text = StringManager.Instance().GetSpecialString("GUILD_DESC", minJoyMinor, minJoyMajor, null, null);
		}

		StopCoroutine("CoMakeTutorial");
		StartCoroutine("CoMakeTutorial");
	}

	/// <summary>
	/// Unlocks the small-map button when the player's level is at least the cached limit. For
	/// example, with a limit of 10, level 9 shows the lock and hides both effects, while level 10
	/// hides the lock. If ContentOpenEventManager allows the open effect, touch is blocked while
	/// "lock_open" plays, and the effect state is recorded afterward.
	/// </summary>
	IEnumerator CoSetSmallMap()
	{
		if( _lbSmallMapDesc != null )
		{
			_lbSmallMapDesc.text = StringManager.Instance().GetString("small_map_limit_lv", _smallLimitLevel);
		}

		if( _goSmallMapLock != null )
		{
			Animation aniLockOpen = util.GetComponent<Animation>(_btnSmall._Go, "SocFx_open/Lock_open");
			GameObject effLabelItem =  util.Find (_btnSmall._Go, "SocFx_open/eff_label_item");

			bool bEnableShow = ContentOpenEventManager.instance.EnableShowOpenEffect(ContentOpenEventManager.Type.Type_Start);

			if (GameGlobal.Instance().GetMyLevel () >= _smallLimitLevel) {
				_goSmallMapLock.SetActive(false);

				if( bEnableShow )
				{
					_bTouchEnable = false;
					effLabelItem.SetActive (true);
					aniLockOpen.gameObject.SetActive(true);

					yield return StartCoroutine(util.WaitAnimation(aniLockOpen, "lock_open"));

					ContentOpenEventManager.instance.SetOpenEffectState(ContentOpenEventManager.Type.Type_Start);
				}
				else
				{
					effLabelItem.SetActive (false);
					aniLockOpen.gameObject.SetActive(false);
				}
			}
			else
			{
				_goSmallMapLock.SetActive(true);

				effLabelItem.SetActive (false);
				aniLockOpen.gameObject.SetActive(false);
			}						
		}

		// Reached on every path, including after the animation wait, so touch is always restored
		// when this coroutine finishes.
		_bTouchEnable = true;
		yield return null;
	}

	/// <summary>
	/// Polls at the end of each frame until touch is enabled, so the guide condition is not raised
	/// during the lock-open animation. It then waits 0.1 s and passes the popup name, the step name
	/// and the group of the current grade type.
	/// </summary>
	IEnumerator CoMakeTutorial()
	{
		while (true)                                                                                   
		{                                                                                              
			yield return new WaitForEndOfFrame();                                                      
			if (_bTouchEnable) {                                                                       
				break;                                                                                 
			}                                                                                          
		} 

		yield return new WaitForSeconds(0.1f);

		// 튜토리얼
		List<string> args = new List<string> ();
		args.Add ("Setting_Popup");
		args.Add ("step0");
		args.Add (DataManager.instance._classGradeInfoMap [(int)GameGlobal.Instance().currentGradeType].group.ToString());
		GameGuideManager.Instance().OnCustomCondition (args);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The owner's _Arg._IsFree decides whether step 1 opens in FREE or RANKING mode.
	/// </summary>
	void ShowStep1()
	{
		if( _owner._Arg._IsFree )
			_owner._Step1.Show(GUIPopupSettingStep1.TYPE.FREE);
		else
			_owner._Step1.Show(GUIPopupSettingStep1.TYPE.RANKING);
	}

	void OnButton_btn_original(GameObject go)
	{
		if (!_bTouchEnable)
			return;

		_SelectType = SELECT_TYPE.ORIGINAL;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);

		StopCoroutine("CoProcessBtnOriginal");
		StartCoroutine("CoProcessBtnOriginal");
	}

	/// <summary>
	/// Touch stays disabled after this coroutine; only the next Show re-enables it. The label's
	/// "btn_out" animation is started without waiting, while the button's "btn_select" animation is
	/// awaited before moving on.
	/// </summary>
	IEnumerator CoProcessBtnOriginal()
	{
		_bTouchEnable = false;

		_lblDesc.gameObject.GetComponent<Animation>().Play("btn_out");
		yield return StartCoroutine(util.WaitAnimation(_btnOriginal._Go.GetComponent<Animation>(), "btn_select"));

		ShowStep1();
		Hide();
	}

	void OnButton_btn_event(GameObject go)
	{
		if (!_bTouchEnable)
			return;

		_SelectType = SELECT_TYPE.EVENT;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);

		StopCoroutine("CoProcessBtnEvent");
		StartCoroutine("CoProcessBtnEvent");
	}
	
	/// <summary>
	/// Checks run in order: level limit, then skill deck. Below the limit, only an OK notice
	/// appears and nothing is selected. If the deck holds a card restricted on the small map, the
	/// selection happens only inside the OK action of the OK/Cancel popup, so Cancel leaves the
	/// state untouched.
	/// </summary>
	void OnButton_btn_small(GameObject go)
	{
		if (!_bTouchEnable)
			return;

		if(GameGlobal.Instance().GetMyLevel() < _smallLimitLevel)
		{
			PopupManager.Instance.ShowPopup(new PopupInfo()
			{
				popupType 	= PopupManager.POPUPTYPE.OK,
				message		= StringManager.Instance().GetString("notice_small_map_limit_lv", _smallLimitLevel),
			});
			return;	
		}

		// 스킬 체크
		if(HasSmallMapSkillcard())
		{
			PopupManager.ShowPopupEx(new PopupInfo()
			{
				okAction = delegate 
				{
					_owner.PrevButtonSetActive(false);
					_owner.CloseButtonSetActive(false);
					_SelectType = SELECT_TYPE.SMALL;
					StopCoroutine("CoProcessBtnSmall");
					StartCoroutine("CoProcessBtnSmall");
				},
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = StringManager.Instance().GetString("Com_Card_Check_PopUp")
			});
		}
		else
		{
			_owner.PrevButtonSetActive(false);
			_owner.CloseButtonSetActive(false);

			_SelectType = SELECT_TYPE.SMALL;

			StopCoroutine("CoProcessBtnSmall");
			StartCoroutine("CoProcessBtnSmall");
		}
	}

	/// <summary>
	/// Scans the card sequence ids of the currently selected deck index. It skips ids missing from
	/// the inventory, cards absent from the skill-card table and cards with no restriction list. It
	/// returns true on the first SUT_NO_USE_SMALL_MAP restriction, and false for an empty deck.
	/// </summary>
	bool HasSmallMapSkillcard()
	{
		int nDeck = GameGlobal.Instance().SkillDeckInfo.index;
		long[] seqArray = GameGlobal.Instance().SkillDeckInfo.seq_list[nDeck];
		if(seqArray.Length <= 0)
			return false;
		
		foreach(long value in seqArray)
		{
			SkillCard card = GameGlobal.Instance().Inventory.GetSkillCard(value);
			if(card == null)
				continue;
			
			if(DataManager.instance._itemSkillCardMap.ContainsKey(card.iteminfo_skill_ID) == false)
				continue;
			
			if(DataManager.instance._itemSkillCardMap[card.iteminfo_skill_ID].useRestrictionList == null)
				continue;
			
			foreach(SKILL_USE_RESTRICTION restriction in DataManager.instance._itemSkillCardMap[card.iteminfo_skill_ID].useRestrictionList)
			{
				if(restriction != null)
				{
					if(restriction.type == SKILL_USE_RESTRICTIONS_TYPE.SUT_NO_USE_SMALL_MAP)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	IEnumerator CoProcessBtnSmall()
	{
		_bTouchEnable = false;

		_lblDesc.gameObject.GetComponent<Animation>().Play("btn_out");
		yield return StartCoroutine(util.WaitAnimation(_btnSmall._Go.GetComponent<Animation>(), "btn_select"));
		
		ShowStep1();
		Hide();
	}
	
	/// <summary>
	/// The lock object's active state, set by BtnGuild.Refresh, stands in for "joy outside the
	/// allowed range". While it is active, the handler only informs the player and returns, either
	/// with a toast or, when joy is below entry 22's minimum, through CheckWallet with that
	/// minimum.
	/// </summary>
	void OnButton_btn_minor(GameObject go)
	{
		if (!_bTouchEnable)
			return;

		if (_btnMinor._GoLock.activeSelf)
		{
			bool bHideJoyToast = false;

			if (GameGlobal.IsAllowedContentByMCC ("shop_hide_joy") || ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_KOREAN)		//국내에서는 요구이상잇어서 토스트만
				bHideJoyToast = true;

			if (bHideJoyToast == true) {
				PopupManager.ShowToast(StringManager.Instance().GetString("not_enough_joy"));
			}
			else {
				CLASS_GRADE_INFO info = DataManager.instance.GetClassGradeInfo(22);
				if (info == null) return;

				long curJoy = GameGlobal.Instance().WalletInfo.joy_value;
				if (curJoy < info.limitJoyMin)
					util.CheckWallet (Define.ITEM_TYPE.ITEM_TYPE_JOY, info.limitJoyMin, null, true);
			}

			return;
		}

		_SelectType = SELECT_TYPE.GUILD_MINOR;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);

		StopCoroutine("CoProcessBtnMinor");
		StartCoroutine("CoProcessBtnMinor");
	}

	/// <summary>
	/// Sets the play type on the owner before RoomSetting, which reads GameGlobal's
	/// currentGradeType and curMapID. Unlike the map path, this panel is hidden before the owner
	/// shows its instance popup.
	/// </summary>
	IEnumerator CoProcessBtnMinor()
	{
		_bTouchEnable = false;

		_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR);
		GameGlobal.Instance().RoomSetting(GameGlobal.Instance().currentGradeType, (int)GameGlobal.Instance().curMapID, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
		GameGlobal.Instance().MyInfoSetting();

		_lblDesc.gameObject.GetComponent<Animation>().Play("btn_out");
		yield return StartCoroutine(util.WaitAnimation(_btnMinor._Go.GetComponent<Animation>(), "btn_select"));
		
		Hide();
		_owner.ShowInstancePopup(true, true);
	}

	/// <summary>
	/// Mirrors the minor handler but uses grade entry 23 and the major button's lock.
	/// </summary>
	void OnButton_btn_major(GameObject go)
	{
		if (!_bTouchEnable)
			return;

		if (_btnMajor._GoLock.activeSelf)
		{
			bool bHideJoyToast = false;
			
			if (GameGlobal.IsAllowedContentByMCC ("shop_hide_joy") || ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_KOREAN)		//국내에서는 요구이상잇어서 토스트만
				bHideJoyToast = true;
			
			if (bHideJoyToast == true) {
				PopupManager.ShowToast(StringManager.Instance().GetString("not_enough_joy"));
			}
			else {
				CLASS_GRADE_INFO info = DataManager.instance.GetClassGradeInfo(23);
				if (info == null) return;

				long curJoy = GameGlobal.Instance().WalletInfo.joy_value;
				if (curJoy < info.limitJoyMin)
					util.CheckWallet (Define.ITEM_TYPE.ITEM_TYPE_JOY, info.limitJoyMin, null, true);
			}

			return;
		}

		_SelectType = SELECT_TYPE.GUILD_MAJOR;

		_owner.PrevButtonSetActive(false);
		_owner.CloseButtonSetActive(false);

		StopCoroutine("CoProcessBtnMajor");
		StartCoroutine("CoProcessBtnMajor");
	}

	/// <summary>
	/// Same sequence as CoProcessBtnMinor, but with the GUILD_MAJOR play type.
	/// </summary>
	IEnumerator CoProcessBtnMajor()
	{
		_bTouchEnable = false;

		_owner.SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR);
		GameGlobal.Instance().RoomSetting(GameGlobal.Instance().currentGradeType, (int)GameGlobal.Instance().curMapID, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
		GameGlobal.Instance().MyInfoSetting();

		_lblDesc.gameObject.GetComponent<Animation>().Play("btn_out");
		yield return StartCoroutine(util.WaitAnimation(_btnMajor._Go.GetComponent<Animation>(), "btn_select"));

		Hide();
		_owner.ShowInstancePopup(true, true);
	}

	/// <summary>
	/// Extends the owner's button with a minimum-joy label and the lock object the click handlers
	/// check.
	/// </summary>
	class BtnGuild : Setting_Popup.Btn
	{
		UILabel _lblLimitJoy;
		UILabel _lblLimitJoyLock;
		public GameObject	_GoLock;

		public void Init(GameObject go)
		{
			_Go				= go;

			_lblLimitJoy	= util.GetComponent<UILabel>(_Go, "info/limited_price/label");
			_GoLock			= util.Find(_Go, "lock");
		}
		
		/// <summary>
		/// A limitJoyMax of -1 is treated as no upper bound (long.MaxValue). For example, with a
		/// minimum of 1000 and a maximum of -1, joy 500 shows the lock and joy 5000 hides it; both
		/// bounds are inclusive.
		/// </summary>
		public void Refresh(CLASS_GRADE_INFO info, long joy)
		{
			_lblLimitJoy.text = StringManager.Instance().GetStringFromMoney(info.limitJoyMin, true);

			string joyMin = StringManager.Instance().GetStringFromMoney(info.limitJoyMin, false);

			long limitMax = info.limitJoyMax == -1 ? long.MaxValue : info.limitJoyMax;
			bool bCanAccess = info.limitJoyMin <= joy && joy <= limitMax;
			_GoLock.SetActive(!bCanAccess);
		}
	}
}
