using UnityEngine;

/// <summary>
/// The invitation to a host's room (the popup table's "Invite_Popup", missing from the sources; its copy for guild games is
/// Guild_Invite_Popup, which takes the same argument): accepting joins the host's room in the slot he invited into.
/// </summary>
public class Invite_Popup : POPUP_Base
{
	Guild_Invite_Popup.ARG _arg;

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
		_arg = arg as Guild_Invite_Popup.ARG;
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/message_invite/btn_on")).onClick = OnButton_btn_acceptance;
		UIEventListener.Get(util.Find(gameObject, "AnchorTop/message_invite/btn_off")).onClick = OnButton_btn_disregard;
		util.GetComponent<UILabel>(gameObject, "AnchorTop/message_invite/label").text =
			StringManager.Instance().GetString("ROOM_INVITE", StringManager.Instance().GetStringPlayType((Define.PLAY_TYPE)_arg._Packet.pt));
	}

	public void OnButton_btn_disregard(GameObject btnobj)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}

	public void OnButton_btn_acceptance(GameObject btnobj)
	{
		P_GC_SUGGEST_GUEST packet = _arg._Packet;
		GameGlobal.Instance().myRoomIndex = packet.slot;
		GameGlobal.Instance().joinRoomInfo = new JOIN_ROOM { hostId = packet.hostID, pt = packet.pt, hostServerId = packet.hostServerID, mapId = packet.mapID };
		GUIManager.Instance.ClearAllPopup();
		GameGlobal.Instance().isHost = false;
		GameGlobal.Instance().RoomSetting((Define.PLAY_TYPE)packet.pt, packet.mapID, 1, Define.ROOM_STATE.ROOM_STATE_WAIT);
		GameGlobal.Instance()._curInstanceDic.Clear();
		GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_ROOM);
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
