// The project's web request manager, friend request and SNS achievement part (missing from the sources, written
// from ITEM_Game_Friends_List, popup_player_info and AchievementManager, the callers): asking, accepting,
// refusing and ending friendships (FriendManager's lists follow the answers), and the owner's SNS achievement
// states on the misc server.
using System;
using System.Collections.Generic;
using GodLib;
using ObveVik;
using ObveVik.Packet;
using SimpleJSON;

public partial class WebNetworkMgr
{
	// ------------------------------------------------------------------------------------------------------------
	// friend requests

	/// <summary>Asks a player to be friends; he finds the owner in his request list.</summary>
	public void SendRequestFriend(Action<PacketWrapper> finishCb, long userKey, bool isLock = true)
	{
		SendRequestFriendPacket packet = new SendRequestFriendPacket();
		packet.recverUserKey = userKey;
		SendForOwner<ReceiveRequestFriendPacket>(packet, finishCb, isLock);
	}

	/// <summary>Accepts a player's request: on success he goes from the request list to the friends.</summary>
	public void SendAcceptFriend(Action<PacketWrapper> finishCb, long userKey, bool isLock = true)
	{
		SendAcceptFriendPacket packet = new SendAcceptFriendPacket();
		packet.acceptUserKey = userKey;
		SendForOwner<ReceiveAcceptFriendPacket>(packet, (packetWrapper) =>
		{
			if (packetWrapper._Success)
			{
				FriendManager manager = FriendManager.instance;
				UserInfo userInfo = manager.GetRequestedFriend(userKey);
				manager.DeleteRequestedFriend(userKey);
				if (userInfo != null && manager.GetFriend(userKey) == null)
					manager.AddFriend(userInfo);
				RefreshFriendsPopup();
			}
			if (finishCb != null)
				finishCb(packetWrapper);
		}, isLock);
	}

	/// <summary>Refuses a player's request: on success he leaves the request list.</summary>
	public void SendDenyFriend(Action<PacketWrapper> finishCb, long userKey, bool isLock = true)
	{
		SendDenyFriendPacket packet = new SendDenyFriendPacket();
		packet.denyUserKey = userKey;
		SendForOwner<ReceiveDenyFriendPacket>(packet, (packetWrapper) =>
		{
			if (packetWrapper._Success)
			{
				FriendManager.instance.DeleteRequestedFriend(userKey);
				RefreshFriendsPopup();
			}
			if (finishCb != null)
				finishCb(packetWrapper);
		}, isLock);
	}

	/// <summary>Ends the friendship with a player: on success he leaves the friends.</summary>
	public void SendDeleteFriend(Action<PacketWrapper> finishCb, long userKey, bool isLock = true)
	{
		SendDeleteFriendPacket packet = new SendDeleteFriendPacket();
		packet.deleteUserKey = userKey;
		SendForOwner<ReceiveDeleteFriendPacket>(packet, (packetWrapper) =>
		{
			if (packetWrapper._Success)
			{
				FriendManager.instance.DeleteFriend(userKey);
				RefreshFriendsPopup();
				Friends_Popup friendsPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.FRIENDS) as Friends_Popup;
				if (friendsPopup != null)
					friendsPopup.OnFinishDeleteFriend(userKey);
			}
			if (finishCb != null)
				finishCb(packetWrapper);
		}, isLock);
	}

	/// <summary>The open friends popup shows the lists again (the friend count and the requests).</summary>
	static void RefreshFriendsPopup()
	{
		Game_Friends_Popup popupRoot = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GAME_FRIENDS) as Game_Friends_Popup;
		if (popupRoot == null)
			return;
		popupRoot.Refresh();
		popupRoot.RefreshRequested();
	}

	// ------------------------------------------------------------------------------------------------------------
	// SNS achievements

	/// <summary>The owner's achievement states: they replace the server part of DataManager's achievements.</summary>
	public void Send_GetFacebookAchievementList(Action<bool> finishCb, bool isLock = false)
	{
		SendForOwner<Receive_GetFacebookAchievementListPacket>(new Send_GetFacebookAchievementListPacket(), (packetWrapper) =>
		{
			Receive_GetFacebookAchievementListPacket receive = packetWrapper._ReceivePacket as Receive_GetFacebookAchievementListPacket;
			bool success = packetWrapper._Success && receive != null;
			if (success)
			{
				Dictionary<int, AchievementInfo> map = DataManager.instance._mapFacebookAchievementInfo;
				foreach (AchievementInfo info in map.Values)
					info.ServerDataClear();
				foreach (JSONNode node in receive.lstAchievement)
				{
					AchievementInfo info;
					if (map.TryGetValue(node["seq"].AsInt, out info))
						info.ParseServerJson(node);
				}
			}
			else
			{
				MLog.LogWarning("Send_GetFacebookAchievementList failed");
			}
			if (finishCb != null)
				finishCb(success);
		}, isLock);
	}

	/// <summary>Marks a completed achievement registered on a platform ("google", "apple"); the answer's state
	/// goes to the achievement.</summary>
	public void Send_CompleteSnsAchievement(string platform, int achievementSeq, Action<bool> finishCb, bool isLock)
	{
		Send_CompleteSnsAchievementPacket packet = new Send_CompleteSnsAchievementPacket();
		packet.platform = platform;
		packet.achievementSeq = achievementSeq;
		SendForOwner<Receive_CompleteSnsAchievementPacket>(packet, (packetWrapper) =>
		{
			Receive_CompleteSnsAchievementPacket receive = packetWrapper._ReceivePacket as Receive_CompleteSnsAchievementPacket;
			bool success = packetWrapper._Success && receive != null;
			if (success && receive.achievement != null)
			{
				AchievementInfo info;
				if (DataManager.instance._mapFacebookAchievementInfo.TryGetValue(achievementSeq, out info))
					info.ParseServerJson(receive.achievement);
			}
			if (finishCb != null)
				finishCb(success);
		}, isLock);
	}
}
