// The project's web request manager, skill card rating, promotion and friend invitation achievement part (missing from the sources, written from
// the skill card book and rating popups and the option popup, the callers): the owner's ratings of the skill card
// kinds (kept in the Inventory), rating a kind, and the promotion progress.
using System;
using ObveVik;
using ObveVik.Packet;

public partial class WebNetworkMgr
{
	/// <summary>Fetches the owner's ratings into the Inventory, then runs finishCb.</summary>
	public void SendMiscSkillCardRatingUserPointList(Action<PacketWrapper> finishCb)
	{
		PacketSendMiscSkillCardRatingUserPointList packet = new PacketSendMiscSkillCardRatingUserPointList();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		Send<PacketReceiveMiscSkillCardRatingUserPointList>(packet, (packetWrapper) =>
		{
			PacketReceiveMiscSkillCardRatingUserPointList receive = packetWrapper._ReceivePacket as PacketReceiveMiscSkillCardRatingUserPointList;
			if (packetWrapper._Success && receive != null)
			{
				foreach (SkillCardRatingItem item in receive.list)
					GameGlobal.Instance().Inventory.AddOrUpdateSkillCardRating(item.skillcardType, item.rating);
			}
			if (finishCb != null)
				finishCb(packetWrapper);
		});
	}

	/// <summary>Rates a skill card kind for the first time (the server gives the rating reward).</summary>
	public void SendMiscSkillCardRatingAndReward(Action<PacketWrapper> finishCb, int skillcardType, float rating, bool isLock)
	{
		PacketSendMiscSkillCardRatingAndReward packet = new PacketSendMiscSkillCardRatingAndReward();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		packet.skillcardType = skillcardType;
		packet.rating = rating;
		SendMaybeLocked<PacketReceiveMiscSkillCardRatingAndReward>(packet, finishCb, isLock);
	}

	/// <summary>Changes the owner's rating of a kind.</summary>
	public void SendMiscSkillCardRatingUpdate(Action<PacketWrapper> finishCb, int skillcardType, float rating, bool isLock)
	{
		PacketSendMiscSkillCardRatingUpdate packet = new PacketSendMiscSkillCardRatingUpdate();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		packet.skillcardType = skillcardType;
		packet.rating = rating;
		SendMaybeLocked<PacketReceiveMiscSkillCardRatingUpdate>(packet, finishCb, isLock);
	}

	/// <summary>Sends the owner's progress to the promotion server.</summary>
	public void SendPromoUpdate(Action<PacketWrapper> finishCb, int type, int level, int value1, int value2, int value3)
	{
		PacketSendPromoUpdate packet = new PacketSendPromoUpdate();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		packet.type = type;
		packet.level = level;
		packet.value1 = value1;
		packet.value2 = value2;
		packet.value3 = value3;
		Send<PacketReceivePromoUpdate>(packet, finishCb);
	}

	void SendMaybeLocked<T>(BaseSendPacket packet, Action<PacketWrapper> finishCb, bool isLock) where T : BaseReceivePacket, new()
	{
		if (isLock)
			SendLocked<T>(packet, finishCb);
		else
			Send<T>(packet, finishCb);
	}
	/// <summary>Tells the misc server the owner has invited the friends an achievement asks for (its seq, his friend count).</summary>
	public void Send_FriendInviteAchievement(Action<PacketWrapper> finishCb, string achievementSeq, string friendCount)
	{
		Send_FacebookFriendCntAchievement packet = new Send_FacebookFriendCntAchievement();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		packet.achievementSeq = achievementSeq;
		packet.friendCount = friendCount;
		Send<Receive_FacebookFriendCntAchievement>(packet, finishCb);
	}
}
