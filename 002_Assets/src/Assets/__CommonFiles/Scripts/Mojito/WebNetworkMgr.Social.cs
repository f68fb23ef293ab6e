// The project's web request manager, social part (missing from the sources, written from FriendManager,
// GuildManager and Aether.Facebook, the callers): the friend, ranking and guild requests. A request sent with
// isLock holds the screen with the waiting popup until its answer arrives.
using System;
using System.Collections.Generic;
using GodLib;
using ObveVik;
using ObveVik.Packet;

public partial class WebNetworkMgr
{
	/// <summary>Sends a request for the owner (his account in it), with the waiting popup while isLock.</summary>
	void SendForOwner<T>(AccountSendPacket packet, Action<PacketWrapper> finishCb, bool isLock) where T : BaseReceivePacket, new()
	{
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		SendMaybeLocked<T>(packet, finishCb, isLock);
	}

	// ------------------------------------------------------------------------------------------------------------
	// friends

	public void SendGetAllFriendList(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<ReceiveGetAllFriendListPacket>(new SendGetAllFriendListPacket(), finishCb, isLock);
	}

	public void SendGetFriendRecommendList(Action<PacketWrapper> finishCb, long exp, bool isLock)
	{
		SendGetFriendRecommendListPacket packet = new SendGetFriendRecommendListPacket();
		packet.exp = exp;
		SendForOwner<ReceiveGetFriendRecommendListPacket>(packet, finishCb, isLock);
	}

	public void SendGetFriendRequestList(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<ReceiveGetFriendRequestListPacket>(new SendGetFriendRequestListPacket(), finishCb, isLock);
	}

	/// <summary>Players by their user keys, comma separated.</summary>
	public void SendGetUsersInfo(Action<PacketWrapper> finishCb, string userKeys, bool isLock = true)
	{
		SendGetUsersInfoPacket packet = new SendGetUsersInfoPacket();
		packet.userKeys = userKeys;
		SendForOwner<ReceiveGetUsersInfoPacket>(packet, finishCb, isLock);
	}

	public void SendGetUsersInfoByNickName(Action<PacketWrapper> finishCb, string nickname, bool isLock = true)
	{
		SendGetUsersInfoByNickNamePacket packet = new SendGetUsersInfoByNickNamePacket();
		packet.nickname = nickname;
		SendForOwner<ReceiveGetUsersInfoByNickNamePacket>(packet, finishCb, isLock);
	}

	/// <summary>The game accounts of the owner's SNS friends; the owner's own SNS id goes with it.</summary>
	public void Send_GetSnsFriendList(Action<PacketWrapper> finishCb, bool isLock, Define.SNSTYPE snsType, List<string> lstSnsUid)
	{
		Send_GetSnsFriendListPacket packet = new Send_GetSnsFriendListPacket();
		packet.snsType = snsType;
		if (snsType == Define.SNSTYPE.SNS_FACEBOOK)
			packet.mySnsUid = Aether.Facebook.Manager.userAdapter.GetUserId();
		if (lstSnsUid != null)
			packet.lstSnsUid.AddRange(lstSnsUid);
		SendForOwner<Receive_GetSnsFriendListPacket>(packet, finishCb, isLock);
	}

	/// <summary>The game account the owner's Facebook account is already linked to; on success it goes to
	/// GameGlobal.accountOverlappedUserInfo (for the account merge popup).</summary>
	public void SendGetOverlappedUserInfoPacket(Action<PacketWrapper> finishCb, string userKey)
	{
		SendGetOverlappedUserInfoPacket packet = new SendGetOverlappedUserInfoPacket();
		packet.userKey = userKey;
		SendForOwner<ReceiveGetOverlappedUserInfoPacket>(packet, (packetWrapper) =>
		{
			ReceiveGetOverlappedUserInfoPacket receive = packetWrapper._ReceivePacket as ReceiveGetOverlappedUserInfoPacket;
			if (packetWrapper._Success && receive != null)
			{
				OverlappedUserInfo info = GameGlobal.Instance().accountOverlappedUserInfo;
				info.overlappedUserKey = userKey;
				info.nickname = receive.nickname;
				info.picture_url = receive.picture_url;
				info.login_time = receive.login_time;
				info.exp = receive.exp.ToString();
				info.cash_value = receive.cash_value.ToString();
				info.gold_value = receive.gold_value.ToString();
				info.joy_value = receive.joy_value.ToString();
			}
			if (finishCb != null)
				finishCb(packetWrapper);
		}, false);
	}

	// ------------------------------------------------------------------------------------------------------------
	// the weekly accrued joy ranking

	public void SendGetMyAccrueJoyRankInfo(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<ReceiveGetMyAccrueJoyRankInfoPacket>(new SendGetMyAccrueJoyRankInfoPacket(), finishCb, isLock);
	}

	public void SendGetMyAccrueJoyLastRankInfo(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<ReceiveGetMyAccrueJoyLastRankInfoPacket>(new SendGetMyAccrueJoyLastRankInfoPacket(), finishCb, isLock);
	}

	public void GetAccrueJoyRankList(int minRank, int maxRank, Action<PacketWrapper> finishCb, bool isLock)
	{
		SendGetAccrueJoyRankListPacket packet = new SendGetAccrueJoyRankListPacket();
		packet.minRank = minRank;
		packet.maxRank = maxRank;
		SendForOwner<ReceiveGetAccrueJoyRankListPacket>(packet, finishCb, isLock);
	}

	// ------------------------------------------------------------------------------------------------------------
	// guilds

	public void SendGuildInfo(Action<PacketWrapper> finishCb, long guildSeq, bool isLock)
	{
		PacketSendGuildInfo packet = new PacketSendGuildInfo();
		packet.guildSeq = guildSeq;
		SendForOwner<PacketReceiveGuildInfo>(packet, finishCb, isLock);
	}

	public void SendGuildRecommendList(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildRecommendList>(new PacketSendGuildRecommendList(), finishCb, isLock);
	}

	public void SendGuildSearchByMasterName(Action<PacketWrapper> finishCb, string nickname, bool isLock)
	{
		PacketSendGuildSearchByMasterName packet = new PacketSendGuildSearchByMasterName();
		packet.text = nickname;
		SendForOwner<PacketReceiveGuildSearchByMasterName>(packet, finishCb, isLock);
	}

	public void SendGuildSearchByGuildName(Action<PacketWrapper> finishCb, string guildName, bool isLock)
	{
		PacketSendGuildSearchByGuildName packet = new PacketSendGuildSearchByGuildName();
		packet.text = guildName;
		SendForOwner<PacketReceiveGuildSearchByGuildName>(packet, finishCb, isLock);
	}

	public void SendGuildUserInfo(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildUserInfo>(new PacketSendGuildUserInfo(), finishCb, isLock);
	}

	public void SendGuildUserInfoList(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildUserInfoList>(new PacketSendGuildUserInfoList(), finishCb, isLock);
	}

	public void SendGuildBoardList(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildBoardList>(new PacketSendGuildBoardList(), finishCb, isLock);
	}

	public void SendGuildBoardWrite(Action<PacketWrapper> finishCb, string comment, bool isLock)
	{
		PacketSendGuildBoardWrite packet = new PacketSendGuildBoardWrite();
		packet.text = comment;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildHistory(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildHistory>(new PacketSendGuildHistory(), finishCb, isLock);
	}

	public void SendGuildNoticeWrite(Action<PacketWrapper> finishCb, string notice, bool isLock)
	{
		PacketSendGuildNoticeWrite packet = new PacketSendGuildNoticeWrite();
		packet.text = notice;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildAboutWrite(Action<PacketWrapper> finishCb, string about, bool isLock)
	{
		PacketSendGuildAboutWrite packet = new PacketSendGuildAboutWrite();
		packet.text = about;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildUpdateJoinFlag(Action<PacketWrapper> finishCb, bool joinFlag, bool isLock)
	{
		PacketSendGuildUpdateJoinFlag packet = new PacketSendGuildUpdateJoinFlag();
		packet.joinFlag = joinFlag;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildInvite(Action<PacketWrapper> finishCb, long targetSeq, bool isLock)
	{
		PacketSendGuildInvite packet = new PacketSendGuildInvite();
		packet.targetSeq = targetSeq;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildBanish(Action<PacketWrapper> finishCb, long targetSeq, bool isLock)
	{
		PacketSendGuildBanish packet = new PacketSendGuildBanish();
		packet.targetSeq = targetSeq;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildUpdateUserGrade(Action<PacketWrapper> finishCb, GuildUserInfo target, Define.GUILD_USER_GRADE grade, bool isLock)
	{
		PacketSendGuildUpdateUserGrade packet = new PacketSendGuildUpdateUserGrade();
		packet.targetSeq = target.account_seq;
		packet.grade = grade;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildChangeMaster(Action<PacketWrapper> finishCb, GuildUserInfo target, bool isLock)
	{
		PacketSendGuildChangeMaster packet = new PacketSendGuildChangeMaster();
		packet.targetSeq = target.account_seq;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildChangeFlag(Action<PacketWrapper> finishCb, int flagID, bool isLock)
	{
		PacketSendGuildChangeFlag packet = new PacketSendGuildChangeFlag();
		packet.flagID = flagID;
		SendForOwner<PacketReceiveGuildResult>(packet, finishCb, isLock);
	}

	public void SendGuildStampInfo(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildStampInfo>(new PacketSendGuildStampInfo(), finishCb, isLock);
	}

	public void SendGuildStamp(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildResult>(new PacketSendGuildStamp(), finishCb, isLock);
	}

	public void SendGuildStampReward(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildResult>(new PacketSendGuildStampReward(), finishCb, isLock);
	}

	public void SendGuidRankInfo(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildRankInfo>(new PacketSendGuildRankInfo(), finishCb, isLock);
	}

	public void SendGuildLastWeekRanker(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildLastWeekRanker>(new PacketSendGuildLastWeekRanker(), finishCb, isLock);
	}

	public void SendGuildSeasonInfo(Action<PacketWrapper> finishCb, bool isLock)
	{
		SendForOwner<PacketReceiveGuildSeasonInfo>(new PacketSendGuildSeasonInfo(), finishCb, isLock);
	}
}
