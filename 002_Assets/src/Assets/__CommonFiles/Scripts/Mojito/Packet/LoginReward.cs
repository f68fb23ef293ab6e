// The project's web packets of the daily login reward (namespace ObveVik.Packet, missing from the sources, written
// from popup_result and the ingame main, the callers): whether today's login reward is due to the owner.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>Asks the login server whether the owner's login reward of today is due (the server gives it once a day).</summary>
	public class SendCheckLoginReward : AccountSendPacket
	{
		public SendCheckLoginReward() : base(ServerType.LoginServer, SendType.CheckLoginReward) { }
	}

	/// <summary>"reward": 1 when the server gave the owner today's login reward with this check, 0 when it was given already.</summary>
	public class ReceiveCheckLoginReward : BaseReceivePacket
	{
		public bool isReward;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			isReward = root["reward"].AsInt != 0;
		}
	}
}
