/*
 * Runs the lobby chat popup. Awake sets up the labels, buttons, room-change popup and the input's
 * submit handler, then hides the popup. Show activates it, plays the in animation, refreshes the
 * room label and registers OnButton_Close with BackButtonController. Closing plays the out
 * animation and then deactivates the popup. Submitted text goes to ChatManager. AddChat appends
 * incoming lines, except in the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIChat : MonoBehaviour
{
	UILabel				_lblChannel;
	UITextListEx		_tlNotice;
	UITextListEx		_tlContents;
	UIInput				_uiInput;
	GUIChatMoveRoom		_guiChatMoveRoom;
	
	/// <summary>
	/// -1 means no room, which shows an empty channel label.
	/// </summary>
	long				_roomID = -1;

	void Awake()
	{
		Initialize();
	}

	void InitComponent()
	{
		util.GetComponent<UILabel>(gameObject, "Input/Label").UseArial = true;
		util.GetComponent<UILabel>(gameObject, "chat_read/lblContents").UseArial = true;
		util.GetComponent<UILabel>(gameObject, "chat_read/lblNotice").UseArial = true;

		GameObject go = util.Find(gameObject, "ChangeRoomPopup");
		_guiChatMoveRoom = go.AddComponent<GUIChatMoveRoom>();
		_guiChatMoveRoom.Initialize();

		_lblChannel = util.GetComponent<UILabel>(gameObject, "btn_channel/label");
		_tlNotice = util.GetComponent<UITextListEx>(gameObject, "chat_read/lblNotice");
		_tlContents = util.GetComponent<UITextListEx>(gameObject, "chat_read/lblContents");
		
		_tlContents.textLabel.text = string.Empty;
		_tlNotice.textLabel.text = string.Empty;

		GameObject goClose = util.Find(gameObject, "btn_close");
		UIEventListener.Get(goClose).onClick = OnButton_Close;

		GameObject goChannel = util.Find(gameObject, "btn_channel");
		UIEventListener.Get(goChannel).onClick = OnButton_Channel;


		_uiInput = util.GetComponent<UIInput>(gameObject, "Input");

		// onSubmit는 Unity Editor Inspector에서 설정해 주지 않고 여기서 설정해줌.
		List<EventDelegate> eventList = new List<EventDelegate>();
		EventDelegate evt = new EventDelegate(OnSubmit);
		eventList.Add(evt);
		// Assigning a new list replaces any existing submit handlers, so OnSubmit is the only one.
		_uiInput.onSubmit = eventList;
	}
	
	void Initialize()
	{
		InitComponent();
		// Starts hidden. Only Show makes it visible.
		gameObject.SetActive(false);
	}
	
	public void OnSubmit()
	{
		ChatManager.Instance.SendChat(_uiInput.value);
		_uiInput.value = string.Empty;
		_tlContents.scrollValue = 0f;	// 강제로 최하단 고정
	} 
	
	public void AddChat(string text)
	{	
		// Lines that arrive during the game scene are dropped, not queued for later.
		if(GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
		{
			return;
		}
		
		_tlContents.Add(text);
	}
	
	public void SetRoomID(long roomID)
	{
		_roomID = roomID;
		if(_roomID == -1)
			_lblChannel.text = string.Empty;
		else
		{
			string s = StringManager.Instance().GetString("s_entering_chat2");
			// The room ID fills the {0} slot of the localized format string.
			_lblChannel.text = string.Format(s, roomID);
		}
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		StopCoroutine("CoShow");
		StartCoroutine("CoShow");
		// Reapplies the stored room so the label matches after reopening.
		SetRoomID(_roomID);

		BackButtonController.instance.AddComponentEvent(this, "OnButton_Close");
	}
	
	IEnumerator CoShow()
	{
		yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "common_popup_in"));
	}
	
	public void HideImmediately()
	{
		gameObject.SetActive(false);
	}
	
	void OnButton_Close(GameObject go)
	{
		StopCoroutine("CoClose");
		StartCoroutine("CoClose");
	}
	
	IEnumerator CoClose()
	{
		yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "common_popup_out"));
		
		gameObject.SetActive(false);
	}
	
	// 채팅방 이동 요청
	void OnButton_Channel(GameObject go)
	{
		_guiChatMoveRoom.Show();
	}
}
