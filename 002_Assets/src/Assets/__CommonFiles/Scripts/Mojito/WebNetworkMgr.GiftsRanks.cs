// The project's web request manager, gift and rank part (missing from the sources, written from the guild member
// info, the friend popup and the match popup, the callers): a guild member's weekly rank, the joy gifts sent
// today, the friends' joy gift records and the match queue's expected waiting time.
using System;
using System.Collections.Generic;
using ObveVik;
using ObveVik.Packet;

public partial class WebNetworkMgr
{
	/// <summary>The weekly rank of the guild member of that account.</summary>
	public void SendGetMyRank(Action<PacketWrapper> finishCb, long targetAccountSeq, bool isLock = false)
	{
		SendGetMyRankInfoPacket packet = new SendGetMyRankInfoPacket();
		packet.targetAccountSeq = targetAccountSeq;
		SendForOwner<ReceiveGetMyRankInfoPacket>(packet, finishCb, isLock);
	}

	/// <summary>How many joy gifts the owner sent today.</summary>
	public void GetSendGiftJoyCount(Action<PacketWrapper> finishCb, bool isLock = false)
	{
		SendForOwner<Receive_GetSendGiftJoyCountPacket>(new Send_GetSendGiftJoyCountPacket(), finishCb, isLock);
	}

	/// <summary>The joy gift records between the owner and the friends of those user keys.</summary>
	public void Send_GetFriendGiftJoyRecords(Action<PacketWrapper> finishCb, List<string> userKeys, bool isLock = false)
	{
		Send_GetFriendGiftJoyRecordsPacket packet = new Send_GetFriendGiftJoyRecordsPacket();
		if (userKeys != null)
			packet.userKeys.AddRange(userKeys);
		SendForOwner<Receive_GetFriendGiftJoyRecordsPacket>(packet, finishCb, isLock);
	}

	/// <summary>The expected waiting time of the match queue of that play type and map.</summary>
	public void SendMatchWaitingTimeExpectation(Action<PacketWrapper> finishCb, int playType, int mapID, bool isLock)
	{
		PacketSendMatchWaitingTimeExpectation packet = new PacketSendMatchWaitingTimeExpectation();
		packet.playType = playType;
		packet.mapID = mapID;
		SendForOwner<PacketReceiveMatchWaitingTimeExpectation>(packet, finishCb, isLock);
	}
}
