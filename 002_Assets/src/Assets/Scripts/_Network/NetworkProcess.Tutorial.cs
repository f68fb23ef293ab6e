// The project's packet hub, the tutorial's part (written from GameGuideManager.OnReceiveComplete): the server's
// answer to a completed tutorial goes to the game guides.
public partial class NetworkProcess
{
	void ProcessTutorial(Packet_GC.PACKET_GC type, object obj)
	{
		if (type == Packet_GC.PACKET_GC.GC_COMPLETE_TUTORIAL)
			GameGuideManager.Instance().OnReceiveComplete((P_GC_COMPLETE_TUTORIAL)obj, GameGlobal.Instance().isIngameTutorial);
	}
}
