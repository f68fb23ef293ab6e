/*
 * A text entry popup for posting to the guild board or editing the guild notice or guild
 * description, chosen by TYPE. Initialize stores the type and the OK callback, wires the widgets
 * once and prefills the input for the chosen type. OK trims and filters the text and sends it
 * through the matching manager call; the reply path runs OnFinishWrite, which calls the callback
 * and closes the popup.
 */
using GodLib;
using System;
using UnityEngine;

public class Guild_Write_Popup : POPUP_Base
{
	public enum TYPE
	{
		BOARD,
		NOTICE,
		ABOUT
	}

	private Guild_Write_Popup.TYPE _type;

	private UILabel _lblPopupUserNick;

	private UILabel _lblTitle;

	private UIInput _ipPopupComment;

	/// <summary>
	/// Run after a successful write, before the popup closes.
	/// </summary>
	private Action _cbOk;

	private bool _initialized;

	private void InitComponent()
	{
		this._lblTitle = util.GetComponent<UILabel>(base.gameObject, "lb_title", false);
		this._lblPopupUserNick = util.GetComponent<UILabel>(base.gameObject, "label", false);
		this._ipPopupComment = util.GetComponent<UIInput>(base.gameObject, "Input", false);
		util.AddLockBack(base.gameObject);
		UIEventListener.Get(util.Find(base.gameObject, "btn_cancel", false)).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_cancel);
		UIEventListener.Get(util.Find(base.gameObject, "btn_ok", false)).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_ok);
		// The input's label is switched to Arial, likewise guild names in the list rows.
		this._ipPopupComment.label.UseArial = true;
	}

	protected override void Awake()
	{
		this._BindComponent = false;
		base.Awake();
	}

	public void Initialize(Guild_Write_Popup.TYPE type, Action cb)
	{
		this._cbOk = cb;
		this._type = type;
		if (!this._initialized)
		{
			this.InitComponent();
			this._initialized = true;
		}
		// The 50-character limit is set again on every open.
		this._ipPopupComment.characterLimit = 50;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_cancel", 0f, null);
		base.gameObject.SetActive(true);
		this.SetInfo();
	}

	private void SetInfo()
	{
		this._lblPopupUserNick.text = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName, -1);
		// Only board posts show the writer's nickname.
		this._lblPopupUserNick.gameObject.SetActive(this._type == Guild_Write_Popup.TYPE.BOARD);
		this._ipPopupComment.value = string.Empty;
		if (this._type == Guild_Write_Popup.TYPE.BOARD)
		{
			this._lblTitle.text = StringManager.Instance().GetString("GUILD_WRITE_TITLE_BOARD", null);
		}
		else if (this._type == Guild_Write_Popup.TYPE.NOTICE)
		{
			this._lblTitle.text = StringManager.Instance().GetString("GUILD_WRITE_TITLE_NOTICE", null);
			// An empty or null notice is prefilled with the default notice text rather than left
			// blank.
			if (string.IsNullOrEmpty(GuildManager.instance._ownerGuildInfo.notice))
			{
				this._ipPopupComment.value = StringManager.Instance().GetString("GUILD_DEFAULT_NOTICE", null);
			}
			else
			{
				this._ipPopupComment.value = GuildManager.instance._ownerGuildInfo.notice;
			}
		}
		else if (this._type == Guild_Write_Popup.TYPE.ABOUT)
		{
			this._lblTitle.text = StringManager.Instance().GetString("GUILD_WRITE_TITLE_ABOUT", null);
			this._ipPopupComment.value = GuildManager.instance._ownerGuildInfo.about;
		}
		else
		{
			MLog.LogCritical("Invalid guild write type: " + this._type);
			this.Close();
		}
	}

	public void OnFinishWrite()
	{
		// Unity's overloaded equality makes this true once the object is destroyed, so a reply
		// arriving after the popup was closed does nothing.
		if (this == null || this.gameObject == null)
		{
			return;
		}
		if (this._cbOk != null)
		{
			this._cbOk();
		}
		this.Close();
	}

	private void OnSubmit()
	{
		// Text that is empty or only whitespace is rejected with a toast and the popup stays open.
		string text = this._ipPopupComment.value.Trim();
		if (text.Length <= 0)
		{
			PopupManager.ShowToastID("GUILD_WRITE_EMPTY", null);
			return;
		}
		if (!StringManager.Instance().CanUseChatString(text))
		{
			PopupManager.ShowToastID("ERROR_FILTER_STRING", null);
			return;
		}
		if (this._type == Guild_Write_Popup.TYPE.BOARD)
		{
			// Board posts go through chat with Close as the first callback and OnFinishWrite as
			// the second; notice and description go through GuildManager with only OnFinishWrite.
			ChatManager.Instance.SendGuildChat(new Action(this.Close), new Action(this.OnFinishWrite), text);
		}
		else if (this._type == Guild_Write_Popup.TYPE.ABOUT)
		{
			GuildManager.instance.SendGuildAboutWrite(new Action(this.OnFinishWrite), text, true);
		}
		else if (this._type == Guild_Write_Popup.TYPE.NOTICE)
		{
			GuildManager.instance.SendGuildNoticeWrite(new Action(this.OnFinishWrite), text, true);
		}
		else
		{
			MLog.LogCritical("Invalid guild write type: " + this._type);
			this.Close();
		}
	}

	private void Close()
	{
		PopupManager.ClosePopupEx(this._PopupInfo, base.gameObject, false);
	}

	private void OnButton_btn_cancel(GameObject goBtn)
	{
		this.Close();
	}

	private void OnButton_btn_ok(GameObject goBtn)
	{
		this.OnSubmit();
	}
}
