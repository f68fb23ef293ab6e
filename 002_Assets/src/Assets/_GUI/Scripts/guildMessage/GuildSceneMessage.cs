/*
 * Scene message for the guild screen: it hooks the network handler, runs base setup and requests
 * guild events after the last known seq. A user without a positive guildSeq is sent back to the
 * lobby before any event work. Packets handle leaving or deleting the guild, user detail popups
 * and rank reward claims.
 */
using UnityEngine;
using static Packet_GC;

public class GuildSceneMessage : SceneMessageEx {
	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_GUILD; }
	}
	
	public override string _ComponentName
	{
		get { return "GUIguild"; }
	}
	
	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Guild_UI_Root"; }
	}
	
	void OnEnable()
	{
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		Initialize();
		if(GameGlobal.Instance().OwnerInfo.guildSeq <= 0){
			GodLib.MLog.LogCritical("invalid guildSeq: " + GameGlobal.Instance().OwnerInfo.guildSeq);
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
			return;
		}
		GuildManager.instance.SetGuildEvnetCb(null);
		GuildManager.instance.ClearEvent();
		NetworkProcess.Instance().Send_CG_USER_GUILD_EVENT_LIST(GuildManager.instance.GetLastEventSeq());
	}
	
	public void ReceiverObj(int packetType, object packetObj )
	{
		// Packets that arrive after the scene has changed are dropped.
		if(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GUILD){
			return;
		}
		switch((PACKET_GC)packetType) 
		{
		case PACKET_GC.GC_LEAVE_GUILD:
			PopupManager.ShowToastID("GUILD_LEAVE_COMPLETE");
			// Leaving and deleting both end with a toast and a return to the lobby.
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
			break;
		case PACKET_GC.GC_DELETE_GUILD:
			PopupManager.ShowToastID("GUILD_MANAGE_DELETE_COMPLETE");
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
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
		case PACKET_GC.GC_USE_GUILD_RANK_REWARD:
		{
			P_GC_USE_GUILD_RANK_REWARD use_guild_rank = packetObj as P_GC_USE_GUILD_RANK_REWARD;
			//update rank
			GuildManager.instance._ownerInfo.reward_rankname = GuildManager.instance._ownerGuildInfo.week_rankname;
			GuildManager.instance.SendGuildRankInfo((bool success)=>{
				var popupInfo = new PopupInfo();
				popupInfo.popupType = PopupManager.POPUPTYPE.GUILD_RANKING_REWARD_RESULT;
				popupInfo.arg = use_guild_rank;
				PopupManager.ShowPopupEx(popupInfo);
			});
		}
			break;
		}
	}
}
