/*
 * Shows the newbie stamp calendar: one slot per entry in DataManager's stamp list, bound to the
 * children "7days/1", "7days/2" and so on. Initialize closes at once when the list is empty.
 * Otherwise it binds the slots and, through SetInfo, greys out stamps already used. If the next
 * stamp's timer has run out, SetInfo makes that stamp idle and clickable. Clicking sends the use
 * request. SelectStamp plays the select animation for the newest used stamp, then waits for a
 * click on "Check" to play the hide animation. The popup closes once every stamp is used. A
 * per-frame timer label is started with SetInfo as its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Newbie_Stamp_Popup : POPUP_Base
{
	private Item[] _item;
	private UILabel _lbTime;
	/// <summary>
	/// Zero-based index of the stamp being animated. CoSelectStamp sets it, and CoHideStamp reads
	/// it.
	/// </summary>
	private int dayIndex = -1;

	protected override void Awake() {
		//사운드로 인한 타이밍 문제로 Initialize의 시점을 조정한다.
		_BindComponent = false;
		base.Awake();
	}

	#region init
	private void InitComponent()
	{
		for(int i = 0; i < _item.Length; i++)
		{
			// Slot i is bound to the child named i+1, so slot 0 uses "7days/1". _item must already
			// be sized by Initialize.
			_item[i] = util.Find (gameObject, "7days/" + (i+1).ToString()).AddComponent<Item>();
		}
		_lbTime = util.GetComponent<UILabel>(gameObject, "label_info");

		UIEventListener.Get (util.Find (gameObject, "btn_close")).onClick = OnButton_btn_close;
	}

	public override void Initialize()
	{
		base.Initialize ();

		_item = new Item[DataManager.instance._newbestampList.Count];

		// An empty stamp list closes the popup before any child is bound.
		if (_item.Length <= 0)
		{
			Close();
			return;
		}

		InitComponent ();

		BackButtonController.instance.AddComponentEvent (this, "OnButton_btn_close", 0, null);

		SetInfo ();
		TimeSetting ();

		// The lobby icon is updated only when the current scene message is a LobbySceneMessage.
		LobbySceneMessage scm = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
		if( scm != null )
			scm.UpdateNewbieStampIcon();

		GameGlobal.Instance().isShowMonthStamp = true;
	}
	#endregion

	private void Close()
	{
		PopupManager.ClosePopupEx (_PopupInfo, gameObject);
	}

	private void SetInfo()
	{
		// count is the number of stamps used. With count 2, slots 0 and 1 are shown off, and slot
		// 2 is the next candidate.
		int count = GameGlobal.Instance().monthStampInfo.newbeStampCount;

		for (int i = 0; i < DataManager.instance._newbestampList.Count; i++)
		{
			_item[i].Init(DataManager.instance._newbestampList[i]);
			_item[i].SetOFF(i < count);
		}

		// When every stamp is used there is no next slot. Otherwise the next slot becomes idle and
		// clickable only once the remaining time is zero or less.
		if (count < _item.Length)
		{
			long time = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.NEWBIE_STAMP);
			if (time <= 0)
			{
				_item[count].SetIdle(true);

				UIEventListener.Get (util.Find (gameObject, "7days/" + (count + 1).ToString())).onClick = OnButton_btn_check;
			}
		}
	}

	public void SelectStamp()
	{
		// Passes the current used count, so the animated slot is the most recently used one. A
		// count of 3 animates "7days/3" with stamp_select_03.
		StartCoroutine(CoSelectStamp(GameGlobal.Instance().monthStampInfo.newbeStampCount));

		TimeSetting();
	}

	private IEnumerator CoSelectStamp(int day)
	{
		dayIndex = day - 1;

		// The slot's click handler is removed, its collider disabled and its idle effect destroyed
		// before the select animation starts.
		UIEventListener.Get ( util.Find (gameObject, "7days/" + (dayIndex+1).ToString() ) ).onClick = null;
		_item[dayIndex]._collider.enabled = false;
		_item[dayIndex].SetIdle(false);

		SoundManager.instance.Play (new SoundInfo () {
			soundName = "Sound/FX_Stamp"
		});
		NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();
		yield return StartCoroutine (util.WaitAnimation(_item[dayIndex]._itemAnimation, string.Format("stamp_select_0{0}", dayIndex + 1)));

		// HideStamp is subscribed only after the select animation finishes, and it unsubscribes
		// itself, so it runs once per selection.
		UIEventListener.Get ( util.Find (gameObject, "Check") ).onClick += HideStamp;
	}
	
	private void TimeSetting()
	{
		StartCoroutine(CoTimeSetting());
	}
	
	private IEnumerator CoTimeSetting()
	{
		// SetTimer is deferred by one frame. SetInfo is passed as the timer's callback.
		yield return null;

		GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.NEWBIE_STAMP, _lbTime, "NewbieCalendar_ui_001", SetInfo);
	}

	private void HideStamp(GameObject btnobj)
	{
		UIEventListener.Get ( util.Find (gameObject, "Check") ).onClick -= HideStamp;

		StartCoroutine(CoHideStamp());
	}

	private IEnumerator CoHideStamp()
	{
		yield return StartCoroutine (util.WaitAnimation(_item[dayIndex]._itemAnimation, string.Format("stamp_hide_0{0}", (dayIndex + 1))));

		_item[dayIndex].SetOFF(true);

		// Closes once the used count reaches the size of the stamp list.
		if (GameGlobal.Instance().monthStampInfo.newbeStampCount >= DataManager.instance._newbestampList.Count)
		{
			Close();
		}
	}

	#region Event
	private void OnButton_btn_close(GameObject btnobj)
	{
		Close();
	}

	private void OnButton_btn_check(GameObject btnobj)
	{
		// Raises the clicked slot's UIPanel depth by 10 on every click. The slot must have a
		// UIPanel.
		btnobj.GetComponent<UIPanel> ().depth += 10;

		long time = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.NEWBIE_STAMP);
		// The use request goes out only while the remaining time is negative and unused stamps
		// remain.
		if (time < 0)
		{
			if (GameGlobal.Instance().monthStampInfo.newbeStampCount >= DataManager.instance._newbestampList.Count)
			{
				return;
			}

			NetworkProcess.Instance().Send_CG_USE_NEWBE_STAMP();
		}
	}
	#endregion

	/// <summary>
	/// One stamp slot. Its child paths are built from info.count, so count 4 reads
	/// "stamp_04/on/papper/…". Init leaves the collider disabled until SetIdle(true).
	/// </summary>
	private class Item : MonoBehaviour
	{
		private UITexture _texIco;
		private UILabel _lblDay;
		private UILabel _lblName;
		private UILabel _lblCount;
		private GameObject _goON;
		private GameObject _goOFF;
		public Animation _itemAnimation;
		public Collider _collider;

		public void Init(NEWBE_STAMP_INFO info)
		{
			_texIco = util.GetComponent<UITexture>(gameObject, string.Format("stamp_0{0}/on/papper/tx_reward", info.count));
			_lblDay = util.GetComponent<UILabel>(gameObject, string.Format("stamp_0{0}/on/papper/lb_day", info.count));
			_lblName = util.GetComponent<UILabel>(gameObject, string.Format("stamp_0{0}/on/papper/lb_name", info.count));
			_lblCount = util.GetComponent<UILabel>(gameObject, string.Format("stamp_0{0}/on/papper/lb_num", info.count));

			_goON = util.Find(gameObject, string.Format("stamp_0{0}/on", info.count));
			_goOFF = util.Find(gameObject, string.Format("stamp_0{0}/off", info.count));

			_itemAnimation = util.GetComponent<Animation>(gameObject, string.Format("stamp_0{0}", info.count));
			_collider = this.gameObject.GetComponent<Collider> ();
			_collider.enabled = false;

			var lootTextureName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)info.rewardItemInfo.reward_ItemType,info.rewardItemInfo.reward_iteminfoID);
			UtilForNGUI.SetTexture2(_texIco, lootTextureName);

			_lblDay.text = StringManager.Instance().GetString("DATE_DAY", info.count);
			_lblCount.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)info.rewardItemInfo.reward_ItemType, info.rewardItemInfo.reward_iteminfo_value);
			_lblName.text = StringManager.Instance().GetString(info.dispIndex);
		}

		public void SetIdle(bool flag)
		{
			// Idle mode plays the idle animation, enables clicks, and shows the effect, creating
			// it if missing. "(Clone)" is stripped so the next Find by name reuses the effect.
			// Leaving idle destroys the effect but does not re-disable the collider.
			if (flag) {
				StartCoroutine (util.WaitAnimation (_itemAnimation, "stamp_idle"));
				_collider.enabled = true;
			}

			GameObject effect = util.Find(gameObject, "fx_ui_lobby_newbie", true);
			if (flag)
			{
				if (effect != null) {
					if (!effect.activeSelf)
						effect.SetActive (true);
				}else{
					GameObject go = ResourceManager.Load("Effect/Prefab/UI_ab/Outgame/fx_ui_lobby_newbie") as GameObject;

					GameObject inst;
					inst = ResourceManager.Instantiate(go, gameObject.transform, gameObject.layer);
					inst.name = inst.name.Replace("(Clone)", string.Empty);
					inst.SetActive (true);
				}
			}
			else
			{
				if(effect != null)
					Destroy(effect);
			}
		}

		public void SetOFF(bool flag)
		{
			// true shows the used (off) child and hides the on child; false does the reverse.
			_goON.SetActive(!flag);
			_goOFF.SetActive(flag);
		}
	}
}
