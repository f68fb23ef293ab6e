/*
 * Shows the player's current winning streak in a popup with one OK button; Initialize wires the
 * button and the back button to close it, and SetPopupArg fills the label from the ARG it is
 * given.
 */
using UnityEngine;

public class WinningStreaks_Lose_Popup : POPUP_Base
{
	public class ARG
	{
		public int _curWinningCount;
	}

	private WinningStreaks_Lose_Popup.ARG _arg;

	private UILabel _lbWinning;

	private GameObject _goBtnOk;

	protected override void Awake()
	{
		this._BindComponent = false;
		base.Awake();
	}

	private void InitComponent()
	{
		this._lbWinning = util.GetComponent<UILabel>(base.gameObject, "label_winning", false);
		this._goBtnOk = util.Find(base.gameObject, "btn_ok", false);
	}

	public override void Initialize()
	{
		base.Initialize();
		this.InitComponent();
		UIEventListener.Get(this._goBtnOk).onClick = new UIEventListener.VoidDelegate(this.OnButton_btn_close);
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	/// <summary>
	/// arg must be an ARG instance, and Initialize must already have run so the label exists;
	/// counts above 1 use the plural text, 0 or 1 the key ending in _1, and the count is inserted
	/// with string.Format.
	/// </summary>
	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		this._arg = (arg as WinningStreaks_Lose_Popup.ARG);
		if (this._arg._curWinningCount > 1)
		{
			this._lbWinning.text = string.Format(StringManager.Instance().GetString("Winning_Streak_result1_Streak", null), this._arg._curWinningCount);
		}
		else
		{
			this._lbWinning.text = string.Format(StringManager.Instance().GetString("Winning_Streak_result1_Streak_1", null), this._arg._curWinningCount);
		}
	}

	private void OnButton_btn_close(GameObject go)
	{
		PopupManager.ClosePopupEx(this._PopupInfo, base.gameObject, false);
	}
}
