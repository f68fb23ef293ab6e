// The project's packet hub, options part (missing from the sources, written from its callers: the mission popup and
// its items, the lobby, the community popup's ranking button): the owner's task missions as the game server sends
// them (the login's list, a new one, its progress, its reward taken, its removal), the wallet the server updates and
// the game record answer that opens the ranking.
using GodLib;

public partial class NetworkProcess
{
	/// <summary>The options part of the common work on a game packet; false when the packet stops here.</summary>
	bool ProcessOptions(Packet_GC.PACKET_GC type, object obj)
	{
		GameGlobal global = GameGlobal.Instance();
		MissionManager missions = global._missionManager;
		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
				missions.SetTaskAB_List(((P_GC_LOGIN_USER_INFO)obj).missionInfo);
				// the game record, then the winning streaks schedule that its streak counts are read against
				global.gameRecordInfo = ((P_GC_LOGIN_USER_INFO)obj).gameRecordInfo;
				WebNetworkMgr.instance.SendGetWinningStreaksInfo();
				return true;
			case Packet_GC.PACKET_GC.GC_LAST_WINNING_STREAKS_INFO:
				{
					P_GC_LAST_WINNING_STREAKS_INFO last = (P_GC_LAST_WINNING_STREAKS_INFO)obj;
					WinningStreaksManager.instance.SetLastWeekRewardInfo(last.last_week_time, last.last_week_winning_count);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_INSERT_USER_MISSION:
				missions.InsertTaskAB(((P_GC_INSERT_USER_MISSION)obj).missionInfo);
				break;
			case Packet_GC.PACKET_GC.GC_UPDATE_USER_MISSION:
				{
					P_GC_UPDATE_USER_MISSION packet = (P_GC_UPDATE_USER_MISSION)obj;
					missions.UpdateTaskAB(packet.mission_seq, packet.cval, packet.state);
					break;
				}
			case Packet_GC.PACKET_GC.GC_RECEIVE_USER_MISSION_REWARD:
				{
					USER_MISSION_INFO info = missions.GetTaskAB(((P_GC_RECEIVE_USER_MISSION_REWARD)obj).mission_seq);
					if (info == null)
						break;
					missions.RemoveTaskAB(info.mission_seq);
					REWARD_ITEM_INFO reward = new REWARD_ITEM_INFO();
					reward.reward_ItemType = info.rewardItemType;
					reward.reward_iteminfoID = info.rewardIteminfo_ID;
					reward.reward_iteminfo_value = info.rewardItemValue;
					PopupManager.ShowPopupEx(new PopupInfo
					{
						popupType = PopupManager.POPUPTYPE.MISSION_REWARD,
						arg = new Mission_Achievements_Reward_Popup.Arg
						{
							reward = reward,
							desc = string.Format(StringManager.Instance().GetString(info.desc), info.complete_arg1),
							spriteName = Mission_Achievements_Reward_Popup.SpriteName_MISSION_COMPLETE,
						},
					});
					break;
				}
			case Packet_GC.PACKET_GC.GC_DELETE_USER_MISSION:
				// a failed mission given up: the server starts it again (GC_INSERT_USER_MISSION follows)
				missions.RemoveTaskAB(((P_GC_DELETE_USER_MISSION)obj).mission_seq);
				PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.MISSION_RESET });
				break;
			case Packet_GC.PACKET_GC.GC_ERROR:
				// a refused mission request: the popup that blocked the input for it takes input again
				int request = ((P_GC_ERROR)obj).errorValue;
				if (request == (int)Packet_CG.PACKET_CG.CG_RECEIVE_USER_MISSION_REWARD || request == (int)Packet_CG.PACKET_CG.CG_DELETE_USER_MISSION)
					break;
				return true;
			case Packet_GC.PACKET_GC.GC_UPDATE_WALLET_INFO:
				ReceiveWallet(((P_GC_UPDATE_WALLET_INFO)obj).walletInfo);
				return true;
			case Packet_GC.PACKET_GC.GC_UPDATE_GAME_RECORD_INFO:
				{
					// after a game: whether it was a winning streaks game, from the record before and after it
					USER_GAME_RECORD record = ((P_GC_UPDATE_GAME_RECORD_INFO)obj).gameRecord;
					WinningStreaksManager.instance.CheckWinningStreaksModeForIngame(global.gameRecordInfo, record);
					global.gameRecordInfo = record;
					WinningStreaksManager.instance.OnUpdateUserGameRecord();
				}
				if (PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.COMMUNITY) != null)
					PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.RANK, hasCamera = true });
				return true;
			default:
				return true;
		}
		Mission_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.MISSION) as Mission_Popup;
		if (popup != null)
			popup.RefreshUI();
		return true;
	}

	/// <summary>Tells the server that the owner saw his last game's result (Disconnect_Result_Popup).</summary>
	public void Send_CG_CLEAR_LAST_GAME_RECORD()
	{
		Post(new P_CG_CLEAR_LAST_GAME_RECORD());
	}
}
