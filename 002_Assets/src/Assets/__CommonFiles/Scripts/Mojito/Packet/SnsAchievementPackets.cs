// The project's web packets of the SNS achievements (namespace ObveVik.Packet, missing from the sources, written
// from AchievementManager, the caller): the owner's achievement states kept by the misc server, and the mark that
// a completed achievement was registered on a platform ("google", "apple"). An achievement state is
// {"seq", "cval", "platform": {"google", "apple", "facebook"}} (AchievementInfo.ParseServerJson).
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	public class Send_GetFacebookAchievementListPacket : AccountSendPacket
	{
		public Send_GetFacebookAchievementListPacket() : base(ServerType.MiscServer, SendType.GetFacebookAchievementList) { }
	}

	public class Receive_GetFacebookAchievementListPacket : BaseReceivePacket
	{
		public List<JSONNode> lstAchievement = new List<JSONNode>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstAchievement.Clear();
			JSONNode array = root["achievements"];
			if (array == null)
				return;
			foreach (JSONNode node in array.Childs)
				lstAchievement.Add(node);
		}
	}

	public class Send_CompleteSnsAchievementPacket : AccountSendPacket
	{
		public string platform;
		public int achievementSeq;

		public Send_CompleteSnsAchievementPacket() : base(ServerType.MiscServer, SendType.CompleteSnsAchievement) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["platform"] = platform ?? string.Empty;
			form["achievement_seq"] = achievementSeq.ToString();
		}
	}

	/// <summary>The achievement's state after the mark.</summary>
	public class Receive_CompleteSnsAchievementPacket : BaseReceivePacket
	{
		public JSONNode achievement;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			achievement = root["achievement"];
		}
	}
}
