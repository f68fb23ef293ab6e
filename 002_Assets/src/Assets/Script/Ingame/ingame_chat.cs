/*
 * Team chat panel with two states. The "on" view lists up to six recent messages, and the "off"
 * view shows only the latest message, which hides itself after three seconds. AddChat stores
 * messages in a queue capped at six and redraws both views. SendChat checks the input with
 * StringManager's chat filter, cuts it to 45 bytes and sends it through NetworkProcess. Both
 * views' btn_off buttons switch between the two states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GodLib;
using UnityEngine;

public class ingame_chat : MonoBehaviour
{
	/// <summary>
	/// Caches the label objects of the six "on" slots (txt_chat_1..6) and of the single "off" line,
	/// then starts collapsed with everything hidden. SendChat is wired as the input's submit
	/// handler.
	/// </summary>
	private void Awake()
	{
		this._go_on = util.Find(base.gameObject, "on", false);
		UIEventListener.Get(util.Find(this._go_on, "btn_off", false)).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_off);
		this._ui_input = util.GetComponent<UIInput>(this._go_on, "Input", false);
		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(new EventDelegate(new EventDelegate.Callback(this.SendChat)));
		this._ui_input.onSubmit = list;
		for (int i = 0; i < 6; i++)
		{
			this._active_chat_data[i] = new ingame_chat.UIChatData();
			this._active_chat_data[i]._go_txt_chat_bg = util.Find(this._go_on, "bg", false);
			this._active_chat_data[i]._go_txt_chat = util.Find(this._go_on, string.Format("txt_chat_{0}", i + 1), false);
			this._active_chat_data[i]._nickname_me = util.Find(this._active_chat_data[i]._go_txt_chat, "nickname/me", false);
			this._active_chat_data[i]._ui_nickname_me = this._active_chat_data[i]._nickname_me.GetComponent<UILabel>();
			this._active_chat_data[i]._nickname_ally = util.Find(this._active_chat_data[i]._go_txt_chat, "nickname/you", false);
			this._active_chat_data[i]._ui_nickname_ally = this._active_chat_data[i]._nickname_ally.GetComponent<UILabel>();
			this._active_chat_data[i]._ui_label_text = util.GetComponent<UILabel>(this._active_chat_data[i]._go_txt_chat, "txt", false);
			this._active_chat_data[i]._ui_label_system = util.GetComponent<UILabel>(this._active_chat_data[i]._go_txt_chat, "txt_sys", false);
			this._active_chat_data[i]._go_txt_chat.SetActive(false);
		}
		this._go_off = util.Find(base.gameObject, "off", false);
		UIEventListener.Get(util.Find(this._go_off, "btn_off", false)).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_off);
		this._deactive_chat_data._go_txt_chat_bg = util.Find(this._go_off, "bg", false);
		this._deactive_chat_data._go_txt_chat = util.Find(this._go_off, "txt_chat", false);
		this._deactive_chat_data._nickname_me = util.Find(this._deactive_chat_data._go_txt_chat, "nickname/me", false);
		this._deactive_chat_data._ui_nickname_me = this._deactive_chat_data._nickname_me.GetComponent<UILabel>();
		this._deactive_chat_data._nickname_ally = util.Find(this._deactive_chat_data._go_txt_chat, "nickname/you", false);
		this._deactive_chat_data._ui_nickname_ally = this._deactive_chat_data._nickname_ally.GetComponent<UILabel>();
		this._deactive_chat_data._ui_label_text = util.GetComponent<UILabel>(this._deactive_chat_data._go_txt_chat, "txt", false);
		this._deactive_chat_data._ui_label_system = util.GetComponent<UILabel>(this._deactive_chat_data._go_txt_chat, "txt_sys", false);
		this._deactive_chat_data._go_txt_chat.SetActive(false);
		this._go_on.SetActive(false);
		this._go_off.SetActive(true);
		this.CloseDeactiveChat();
		this._chat_data_queue.Clear();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnButton_btn_off(GameObject btn_obj)
	{
		// Collapsing restarts the three second timer, so the preview line shown in the collapsed
		// view hides itself. CancelInvoke first keeps timers from stacking.
		if (this._go_on.activeInHierarchy)
		{
			this.Active(false);
			base.CancelInvoke("CloseDeactiveChat");
			base.Invoke("CloseDeactiveChat", 3f);
		}
		else if (this._go_off.activeInHierarchy)
		{
			this.Active(true);
		}
	}

	public void Active(bool active)
	{
		this._go_on.SetActive(active);
		this._go_off.SetActive(!active);
	}

	/// <summary>
	/// Dropping the oldest entry before adding keeps the queue at six or fewer, matching the six UI
	/// slots that are indexed by queue position.
	/// </summary>
	public void AddChat(string sender, string chat_string, ingame_chat.ChatOwner chat_owner)
	{
		if (this._chat_data_queue.Count >= 6)
		{
			this._chat_data_queue.Dequeue();
		}
		ingame_chat.ChatData chatData = new ingame_chat.ChatData();
		chatData._chat_owner = chat_owner;
		if (chatData._chat_owner == ingame_chat.ChatOwner.SYSTEM)
		{
			chatData._sender = StringManager.Instance().GetString("b1244", null);
		}
		else if (chatData._chat_owner == ingame_chat.ChatOwner.ME)
		{
			chatData._sender = StringManager.Instance().GetString("TeamChat_Me", null);
		}
		else
		{
			chatData._sender = StringManager.Instance().GetString("TeamChat_Ally", null);
		}
		chatData._chat_string = chat_string;
		this._chat_data_queue.Enqueue(chatData);
		// The collapsed view shows only this newest message. System messages hide both nicknames
		// and use the system label.
		if (chatData._chat_owner == ingame_chat.ChatOwner.SYSTEM)
		{
			this._deactive_chat_data._nickname_ally.SetActive(false);
			this._deactive_chat_data._nickname_me.SetActive(false);
			this._deactive_chat_data._ui_label_text.text = string.Empty;
			this._deactive_chat_data._ui_label_system.text = chat_string;
		}
		else if (chatData._chat_owner == ingame_chat.ChatOwner.ME)
		{
			this._deactive_chat_data._nickname_ally.SetActive(false);
			this._deactive_chat_data._nickname_me.SetActive(true);
			this._deactive_chat_data._ui_nickname_me.text = StringManager.Instance().GetString("TeamChat_Me", null);
			this._deactive_chat_data._ui_label_text.text = chat_string;
			this._deactive_chat_data._ui_label_system.text = string.Empty;
		}
		else
		{
			this._deactive_chat_data._nickname_me.SetActive(false);
			this._deactive_chat_data._nickname_ally.SetActive(true);
			this._deactive_chat_data._ui_nickname_ally.text = StringManager.Instance().GetString("TeamChat_Ally", null);
			this._deactive_chat_data._ui_label_text.text = chat_string;
			this._deactive_chat_data._ui_label_system.text = string.Empty;
		}
		this._deactive_chat_data._go_txt_chat_bg.SetActive(true);
		this._deactive_chat_data._go_txt_chat.SetActive(true);
		// The hide timer restarts on every message, but only while the collapsed view is visible.
		base.CancelInvoke("CloseDeactiveChat");
		if (this._go_off.activeInHierarchy)
		{
			base.Invoke("CloseDeactiveChat", 3f);
		}
		// The queue iterates oldest first while line counts down, so the newest message lands in
		// slot 0 (txt_chat_1). For example, with three messages the oldest goes to slot 2 and the
		// newest to slot 0.
		int count = this._chat_data_queue.Count;
		int line = count - 1;
		foreach (ingame_chat.ChatData queued in this._chat_data_queue)
		{
			if (queued._chat_owner == ingame_chat.ChatOwner.SYSTEM)
			{
				this._active_chat_data[line]._nickname_ally.SetActive(false);
				this._active_chat_data[line]._nickname_me.SetActive(false);
				this._active_chat_data[line]._ui_label_text.text = string.Empty;
				this._active_chat_data[line]._ui_label_system.text = queued._chat_string;
			}
			else if (queued._chat_owner == ingame_chat.ChatOwner.ME)
			{
				this._active_chat_data[line]._nickname_ally.SetActive(false);
				this._active_chat_data[line]._nickname_me.SetActive(true);
				this._active_chat_data[line]._ui_nickname_me.text = queued._sender;
				this._active_chat_data[line]._ui_label_text.text = queued._chat_string;
				this._active_chat_data[line]._ui_label_system.text = string.Empty;
			}
			else
			{
				this._active_chat_data[line]._nickname_me.SetActive(false);
				this._active_chat_data[line]._nickname_ally.SetActive(true);
				this._active_chat_data[line]._ui_nickname_ally.text = queued._sender;
				this._active_chat_data[line]._ui_label_text.text = queued._chat_string;
				this._active_chat_data[line]._ui_label_system.text = string.Empty;
			}
			this._active_chat_data[line]._go_txt_chat.SetActive(true);
			line--;
		}
		// Slots beyond the current message count are hidden.
		for (int i = count; i < 6; i++)
		{
			this._active_chat_data[i]._go_txt_chat.SetActive(false);
		}
	}

	private void CloseDeactiveChat()
	{
		MLog.Log("CloseDeactiveChat");
		this._deactive_chat_data._go_txt_chat_bg.SetActive(false);
		this._deactive_chat_data._go_txt_chat.SetActive(false);
	}

	/// <summary>
	/// If the filter rejects the text, a system line with the filter error is added and the input
	/// is left unchanged.
	/// </summary>
	public void SendChat()
	{
		string value = this._ui_input.value;
		if (!StringManager.Instance().CanUseChatString(value))
		{
			this.AddChat("system", StringManager.Instance().GetString("ERROR_FILTER_STRING", null), ingame_chat.ChatOwner.SYSTEM);
			return;
		}
		byte[] bytes = Utility.StringToByte(this._ui_input.value, -1);
		MLog.Log(this._ui_input.value);
		MLog.Log(bytes.Length);
		// Input longer than 45 bytes is cut to its first 45 bytes plus a terminating zero byte,
		// then converted back to a string. A 60-byte message keeps 45 bytes.
		if (bytes.Length > 45)
		{
			byte[] trimmed = new byte[46];
			Buffer.BlockCopy(bytes, 0, trimmed, 0, 45);
			trimmed[45] = 0;
			this._ui_input.value = Utility.ByteToString(trimmed, -1);
		}
		NetworkProcess.Instance().Send_CG_INGAME_CHAT(this._ui_input.value);
		this._ui_input.value = string.Empty;
	}

	private const int MAX_CHAT_LINE = 6;

	private const int MAX_CHAT_INPUT_BYTES = 45;

	private const float MAX_VIEW_DEACTIVE_CHAT_TIME = 3f;

	private GameObject _go_on;

	private UIInput _ui_input;

	private GameObject _go_off;

	/// <summary>
	/// Six UI slots for the expanded view; index 0 holds the newest message.
	/// </summary>
	private ingame_chat.UIChatData[] _active_chat_data = new ingame_chat.UIChatData[6];

	private ingame_chat.UIChatData _deactive_chat_data = new ingame_chat.UIChatData();

	/// <summary>
	/// Messages in arrival order, never more than six after AddChat returns.
	/// </summary>
	private Queue<ingame_chat.ChatData> _chat_data_queue = new Queue<ingame_chat.ChatData>(6);

	public enum ChatOwner
	{
		ME,
		ALLY,
		SYSTEM
	}

	private class UIChatData
	{
		public GameObject _go_txt_chat_bg;

		public GameObject _go_txt_chat;

		public GameObject _nickname_me;

		public GameObject _nickname_ally;

		public UILabel _ui_nickname_me;

		public UILabel _ui_nickname_ally;

		public UILabel _ui_label_text;

		public UILabel _ui_label_system;
	}

	private class ChatData
	{
		public ingame_chat.ChatOwner _chat_owner;

		public string _sender;

		public string _chat_string;
	}
}
