// The project's web request manager, options part (missing from the sources, written from WinningStreaksManager.SetTime,
// the reader of the answer): the winning streaks schedule, asked when the owner logs in.
using GodLib;
using ObveVik.Packet;

public partial class WebNetworkMgr
{
	/// <summary>Asks the winning streaks schedule; the manager then works out the status from it and the owner's game record,
	/// and the timers of the class screen and the local push count down to the next change (the end while open, else the start).</summary>
	public void SendGetWinningStreaksInfo()
	{
		SendForOwner<PacketReceiveWinningStreaksInfo>(new PacketSendWinningStreaksInfo(), (packetWrapper) =>
		{
			if (!packetWrapper._Success || !(packetWrapper._ReceivePacket is PacketReceiveWinningStreaksInfo))
			{
				MLog.LogWarning("GetWinningStreaksInfo failed");
				return;
			}
			WinningStreaksManager.instance.SetTime(packetWrapper);
			WinningStreaksManager.instance.OnUpdateUserGameRecord();
			bool open = WinningStreaksManager.instance.GetCurrentStatus() == WinningStreaksManager.Status.STATUS_OPENED;
			GameGlobal.Instance()._remindEndTime[open ? GameGlobal.TIMER_TYPE.WINNINGSTREAKS_REWARD : GameGlobal.TIMER_TYPE.WINNINGSTREAKS_MATCH] =
				WinningStreaksManager.instance.GetNextStatusTime();
		}, false);
	}
}
