/*
 * Scene message for the guild creation screen, routing guild create and join results and user-info
 * replies to the UI, popups and scene changes. On enable it hooks the network handler, runs the
 * base setup, registers a guild-event callback, clears cached events and requests the event list
 * starting at 0. Invite events of type 0 are deleted on the server and locally once the user
 * creates or joins a guild; _tryJoinGuildEventSeq holds one invite that DeleteGuildInvite can
 * remove on request.
 */
using UnityEngine;
using static Packet_GC;

public class GuildCreateSceneMessage : SceneMessageEx {
	long _tryJoinGuildEventSeq = 0;
	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_GUILD_CREATE; }
	}
	
	public override string _ComponentName
	{
		get { return "GUIguild_create"; }
	}
	
	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Guild_Create_UI_Root"; }
	}
	
	void OnEnable()
	{
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		Initialize();
		GuildManager.instance.SetGuildEvnetCb(OnFinishReceiveGuildEvent);
		GuildManager.instance.ClearEvent();
		NetworkProcess.Instance().Send_CG_USER_GUILD_EVENT_LIST(0);
	}
	
	public void ReceiverObj(int packetType, object packetObj )
	{
		// Packets that arrive after the scene has changed are dropped.
		if(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GUILD_CREATE){
			return;
		}
		switch((PACKET_GC)packetType) 
		{
		case PACKET_GC.GC_CREATE_GUILD:
		{
			P_GC_CREATE_GUILD tempRecvPacket = packetObj as P_GC_CREATE_GUILD;
			GUIguild_create guild_create_obj = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild_create>();
			if(guild_create_obj != null){
				guild_create_obj.CloseCreatePopup();
			}
			// Creation chains two server writes, default notice then default about text; each
			// callback stops if this component was destroyed in the meantime, and only after the
			// second do the toast, invite cleanup and scene change run.
			GuildManager.instance.SendGuildNoticeWrite(()=>{
				if(this == null || this.gameObject == null){
					return;
				}
				GuildManager.instance.SendGuildAboutWrite(()=>{
					if(this == null || this.gameObject == null){
						return;
					}
					PopupManager.ShowToastID("GUILD_CREATE_COMPLETE", Utility.ByteToString(tempRecvPacket.guildName));
					ClearGuildInvite();
					ChangeScene_SceneGuild();
					LocalPushController.instance.LocalPush();
				}, 
				StringManager.Instance().GetString("guild_notice_touch_2")
				, true);
			}, 
			StringManager.Instance().GetString("guild_notice_default")
			, true);
		}
		
			break;
		case PACKET_GC.GC_JOIN_GUILD:
		{
			P_GC_JOIN_GUILD tempRecvPacket = packetObj as P_GC_JOIN_GUILD;
			PopupManager.ShowToastID("GUILD_JOIN_COMPLETE", Utility.ByteToString(tempRecvPacket.guildName));
			ClearGuildInvite();
			ChangeScene_SceneGuild();
			LocalPushController.instance.LocalPush();
		}
			break;
		case PACKET_GC.GC_USER_DETAIL_INFO:
		{
			P_GC_USER_DETAIL_INFO userDetailInfo = packetObj as P_GC_USER_DETAIL_INFO;
			var popupInfo = new PopupInfo();
			popupInfo.popupType = PopupManager.POPUPTYPE.USER_CHARACTER_INFO;
			popupInfo.arg = userDetailInfo;
			PopupManager.ShowPopupEx(popupInfo);
			break;
		}
		}
	}
	
	/// <summary>
	/// Callback handed to GuildManager; refreshes the invite alert when a GUIguild_create sits on
	/// the current root.
	/// </summary>
	void OnFinishReceiveGuildEvent()
	{
		GUIguild_create guild_create_obj = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild_create>();
		if(guild_create_obj != null){
			guild_create_obj.RefreshInviteAlert();
		}
	}
	
	private void ClearGuildInvite()
	{
		_tryJoinGuildEventSeq = 0;
		// Every type-0 event is deleted on the server and locally; resetting the seq above makes a
		// later DeleteGuildInvite do nothing.
		for(int i = GuildManager.instance._lstGuildEventInfo.Count - 1; i >= 0; i--){
			USER_GUILD_EVENT_INFO tempEvent = GuildManager.instance._lstGuildEventInfo[i];
			if((int)tempEvent.type == 0){
				NetworkProcess.Instance().Send_CG_DELETE_USER_GUILD_EVENT(tempEvent.seq);
				GuildManager.instance.RemoveEvent(tempEvent.seq);
			}
		}
	}
	
	public void TryJoinGuildEventSeq(long guildEventSeq){
		_tryJoinGuildEventSeq = guildEventSeq;
	}
	
	public void DeleteGuildInvite(){
		// Zero or negative means no invite is pending, so nothing is sent.
		if(_tryJoinGuildEventSeq <= 0){
			return;
		}
		NetworkProcess.Instance().Send_CG_DELETE_USER_GUILD_EVENT(_tryJoinGuildEventSeq);
		GuildManager.instance.RemoveEvent(_tryJoinGuildEventSeq);
		GUIguild_create guild_create_obj = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild_create>();
		if(guild_create_obj != null){
			guild_create_obj.Refresh();
		}
	}
	
	private void ChangeScene_SceneGuild(){
		GUIguild_create guild_create_obj = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild_create>();
		if(guild_create_obj != null){
			guild_create_obj.ChangeScene_SceneGuild();
		}
	}
}
