// The project's packet hub, room and match part (missing from the sources, written from the room screens, the match
// popup and the invitation popup, the callers): the room's slots and members (GameGlobal.Users by _inputNum, the
// host's slot 0), the room and the players of a game that starts (GameGlobal.RoomInfo, Users, isInGameReady), an
// invitation of a host, and the end of a match or a room (the match popup closes; out of a room, back to the lobby).
using GodLib;

public partial class NetworkProcess
{
	/// <summary>The room part of the common work on a game packet: called by ProcessCommon; false when the packet stops here.</summary>
	bool ProcessRoom(Packet_GC.PACKET_GC type, object obj)
	{
		GameGlobal global = GameGlobal.Instance();
		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_SUGGEST_GUEST:
				{
					P_GC_SUGGEST_GUEST packet = (P_GC_SUGGEST_GUEST)obj;
					Guild_Invite_Popup.ARG arg = new Guild_Invite_Popup.ARG { _Packet = packet };
					PopupManager.ShowPopupEx(new PopupInfo
					{
						popupType = util.IsGuildMatch((Define.PLAY_TYPE)packet.pt) ? PopupManager.POPUPTYPE.GUEST_GUILD_INVITE : PopupManager.POPUPTYPE.GUEST_INVITE,
						arg = arg
					});
					return true;
				}
			case Packet_GC.PACKET_GC.GC_FRIENDS_INFO:
				{
					// the account in each slot: a slot whose account changed starts blank until its user info comes
					P_GC_FRIENDS_INFO packet = (P_GC_FRIENDS_INFO)obj;
					foreach (GameUser user in global.Users)
					{
						long seq = user._inputNum < packet.friends.Length && packet.friends[user._inputNum] > 0 ? packet.friends[user._inputNum] : -1;
						if (user._userInfo.accountSeq == seq)
							continue;
						user._userInfo = new USER_INFO();
						user._equipInfo = new USER_EQUIP_INFO();
						user._userInfo.accountSeq = seq;
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USER_INFO:
				{
					P_GC_USER_INFO packet = (P_GC_USER_INFO)obj;
					GameUser user = global.Users.Find(x => x._userInfo.accountSeq == packet.userInfo.accountSeq);
					if (user != null)
					{
						user._userInfo = packet.userInfo;
						user._equipInfo = packet.equipInfo;
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_AUTO_MATCH:
				global.RoomInfo = ((P_GC_AUTO_MATCH)obj).roomInfo;
				return true;
			case Packet_GC.PACKET_GC.GC_GAME_START:
				{
					// the players of the game, in their slots: the room screens and the match popup go to the game
					P_GC_GAME_START packet = (P_GC_GAME_START)obj;
					global.Users.Clear();
					for (int i = 0; i < packet.userInfo.Length; i++)
					{
						if (packet.userInfo[i].accountSeq == -1)
							continue;	// an empty seat (a computer player's seat has its own negative seq)
						GameUser user = new GameUser();
						user._userInfo = packet.userInfo[i];
						user._equipInfo = packet.equipInfo[i];
						user._userSkillDeck = packet.userSkillDeckInfo[i];
						user._playInfo = packet.playInfo[i];
						user._inputNum = i;
						global.Users.Add(user);
					}
					MLog.Log("GC_GAME_START " + global.Users.Count + " players, play type " + global.RoomInfo.playType);
					global.isInGameReady = true;
					if (global.RoomInfo.playType == (int)Define.PLAY_TYPE.PLAY_TYPE_AI_2)
					{
						// a single match: no match popup or room waits for it; the room settings that asked for it close (the lobby's
						// popups wait for the open ones to close)
						Setting_Popup settings = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SETTINGS) as Setting_Popup;
						if (settings != null)
							PopupManager.ClosePopupEx(settings._PopupInfo, settings.gameObject, true);
						global.ChangeScene(GameGlobal.SCENE.SCENE_GAME);
					}
					return true;
				}
			case Packet_GC.PACKET_GC.GC_MATCHING_NOTICE:
				{
					// the match or the room is over for the user: a guest who left the host's room only frees his slot
					Define.MatchingNoticeCause cause = (Define.MatchingNoticeCause)((P_GC_MATCHING_NOTICE)obj).cause;
					MLog.Log("GC_MATCHING_NOTICE " + cause);
					if (cause == Define.MatchingNoticeCause.MNC_GUEST_GONE)
					{
						PopupManager.ShowToastID("r_" + cause);
						return true;
					}
					global.isInGameReady = false;
					if (cause != Define.MatchingNoticeCause.MNC_LEAVE_MATCH_SCENE)
						PopupManager.ShowToastID("r_" + cause);
					Match_Popup match = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.COMMON_MATCH) as Match_Popup;
					if (match != null)
						match.Close();
					if (global.GetCurrentScene() == GameGlobal.SCENE.SCENE_ROOM)
					{
						global.OutMatchRoom();
						global.ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
					}
					return true;
				}
		}
		return true;
	}
}
