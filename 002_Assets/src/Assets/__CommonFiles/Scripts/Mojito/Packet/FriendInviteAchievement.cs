// The project's web packets of the friend invitation achievement (namespace ObveVik.Packet, missing from the
// sources, written from LobbySceneMessage, the caller): the owner invited more friends than the achievement asks,
// and the misc server marks it completed.
using System.Collections.Generic;

namespace ObveVik.Packet
{
	public class Send_FacebookFriendCntAchievement : AccountSendPacket
	{
		public string achievementSeq;
		public string friendCount;

		public Send_FacebookFriendCntAchievement() : base(ServerType.MiscServer, SendType.FriendInviteAchievement) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["achievement_seq"] = achievementSeq ?? string.Empty;
			form["friend_count"] = friendCount ?? string.Empty;
		}
	}

	public class Receive_FacebookFriendCntAchievement : BaseReceivePacket
	{
	}
}
