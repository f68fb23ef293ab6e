/*
 * Shows the rewards from a random-box mail in a popup. On initialization it binds the UI and
 * attaches an Item component to each existing child of the grid. It then unpacks a packet and
 * mail-info pair from the popup argument, sets the title and fills the slots from the packet
 * entries. A coroutine waits for the open animation to finish, then looks up the mailbox popup
 * root. The OK button closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;


public class Randombox_Popup : POPUP_Base
{
	#region sub class
	class Item : MonoBehaviour
	{
		UITexture _texIco = null;
		UILabel _lblName = null;
		UILabel _lblCount = null;

		public void Initialize(USER_MAIL_INFO mailInfo)
		{
			// Each slot prefab must contain these child paths; the same lookups run every time the
			// slot is filled.
			_texIco = util.GetComponent<UITexture>(gameObject, "txtrRewardItem");
			_lblName = util.GetComponent<UILabel>(gameObject, "lblRewardName");
			_lblCount = util.GetComponent<UILabel>(gameObject, "count/Label");

			USER_MAIL_DISP_INFO dispInfo = StringManager.Instance().GetMailDispInfo(mailInfo);
			UtilForNGUI.SetTexture2(_texIco, dispInfo.icoPath);
			_lblName.text = StringManager.Instance().GetItemTypeString((Define.ITEM_TYPE)mailInfo.itemType,mailInfo.iteminfo_ID);
			_lblCount.text = StringManager.Instance().GetCountStringFromItemType((Define.ITEM_TYPE)mailInfo.itemType,mailInfo.itemValue)
			;
		}
	}
	#endregion
	
	#region member
	UIGrid _grid = null;
	UILabel _lblTitle = null;

	P_GC_RECEIVE_MAIL_RANDOMBOX _packet;
	USER_MAIL_INFO _mailInfo;
	List<Item> _lstItem = new List<Item>();
	#endregion

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	void InitComponent()
	{
		_lblTitle = util.GetComponent<UILabel>(gameObject,"Anchor/title/Label");

		_grid = util.GetComponent<UIGrid>(gameObject,"Anchor/list");
		// The slot count comes from the prefab, with one Item per grid child, so packet entries
		// beyond that count are never displayed.
		for (int i = 0; i < _grid.transform.childCount; ++i)
		{
			GameObject child = _grid.transform.GetChild(i).gameObject;
			Item itemComponent = child.AddComponent<Item>();
			_lstItem.Add(itemComponent);
		}

		UIEventListener.Get(util.Find(gameObject,"Anchor/btn_ok")).onClick
			= OnButton_btn_ok;

		BackButtonController.instance.AddComponentEvent(this,"OnButton_btn_ok");
	}

	public override void OnInitialized ()
	{
		base.OnInitialized ();

		InitComponent();
		// The argument must be exactly this boxed pair type, or the cast throws.
		var pair = (KeyValuePair<P_GC_RECEIVE_MAIL_RANDOMBOX, USER_MAIL_INFO>)_PopupInfo.arg;
		_packet = pair.Key;
		_mailInfo = pair.Value;

		USER_MAIL_DISP_INFO dispInfo = StringManager.Instance().GetMailDispInfo(_mailInfo);
		_lblTitle.text = StringManager.Instance().GetSpecialString("LuckyBox_Rewardpopup_Title",dispInfo.title);

		for (int i = 0; i < _lstItem.Count; ++i)
		{
			// A slot is hidden when it has no packet entry or the entry's seq is 0 or below. For
			// example, 5 slots and 3 entries show slots 0 to 2 only.
			if(i >= _packet.userMailInfo.Length)
			{
				_lstItem[i].gameObject.SetActive(false);
				continue;
			}
			else if(_packet.userMailInfo[i].seq <= 0)
			{
				_lstItem[i].gameObject.SetActive(false);
				continue;
			}

			_lstItem[i].gameObject.SetActive(true);
			_lstItem[i].Initialize(_packet.userMailInfo[i]);
		}

		// Re-lays out the grid after the slots are shown or hidden.
		_grid.Reposition();

		StartCoroutine(CoWaitAndRefresh());
	}

	IEnumerator CoWaitAndRefresh()
	{
		// Polls once per frame until the open animation stops.
		while(GetComponent<Animation>().IsPlaying("common_popup_in"))
			yield return null;

		Mailbox_Popup popupRoot = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.MAIL) as Mailbox_Popup;

		if(popupRoot == null)
		{
			MLog.LogError("popupRoot == null");
			yield break;
		}
	}

	#region event handler
	void OnButton_btn_ok(GameObject go)
	{
		PopupManager.ClosePopupEx(_PopupInfo,gameObject);
	}
	#endregion
}
