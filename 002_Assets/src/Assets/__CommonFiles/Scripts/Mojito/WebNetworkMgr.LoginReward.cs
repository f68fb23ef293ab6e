// The project's web request manager, login reward part (missing from the sources, written from popup_result and the
// ingame main, the callers): the check of the daily login reward when the owner leaves a game.
using GodLib;
using ObveVik;
using ObveVik.Packet;

public partial class WebNetworkMgr
{
	/// <summary>Asks whether today's login reward is due; when the server gives it, the owner is told with the
	/// daily reward's message (the daily reward table's MessageStringIndex).</summary>
	public void SendCheckLoginReward()
	{
		SendCheckLoginReward packet = new SendCheckLoginReward();
		packet.accountSeq = GameGlobal.Instance()._account_Seq;
		Send<ReceiveCheckLoginReward>(packet, (packetWrapper) =>
		{
			ReceiveCheckLoginReward receive = packetWrapper._ReceivePacket as ReceiveCheckLoginReward;
			if (!packetWrapper._Success || receive == null)
			{
				MLog.LogWarning("CheckLoginReward failed");
				return;
			}
			MLog.Log("CheckLoginReward: reward " + receive.isReward);
			if (!receive.isReward)
				return;
			string messageKey = DataManager.instance._dailyRewardInfo.rewardItemInfo.messageIndex;
			if (!string.IsNullOrEmpty(messageKey))
				PopupManager.ShowToast(StringManager.Instance().GetString(messageKey));
		});
	}
}
