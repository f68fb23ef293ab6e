using UnityEngine;

/// <summary>
/// The result of the owner's last game, which his lost connection left (the project's popup, missing from the sources,
/// written from the lobby that opens it when the game record's last game is GAME_TYPE_DISCONNETED): won or lost and the
/// joy it moved (a game left: the class's loss). Its OK tells the server that the result was seen (CG_CLEAR_LAST_GAME_RECORD).
/// </summary>
public class Disconnect_Result_Popup : POPUP_Base
{
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		USER_GAME_RECORD record = GameGlobal.Instance().gameRecordInfo;
		util.Find(gameObject, "win").SetActive(record.lastWin != 0);
		util.Find(gameObject, "lose").SetActive(record.lastWin == 0);
		util.GetComponent<UILabel>(gameObject, "lb_joy").text = StringManager.Instance().GetStringFromMoney(record.lastJoyValue, true);
		UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_ok;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_ok");
	}

	void OnButton_btn_ok(GameObject go)
	{
		NetworkProcess.Instance().Send_CG_CLEAR_LAST_GAME_RECORD();
		PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
	}
}
