/// <summary>
/// The game's global state, missions part: the owner's task missions (MissionManager.Type.TASK_AB) that the mission
/// popup and the debug console read.
/// </summary>
public partial class GameGlobal
{
	public MissionManager _missionManager = new MissionManager();
}
