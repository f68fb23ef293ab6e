/// <summary>
/// The states of a task mission (USER_MISSION_INFO.state) under the names MissionManager uses; the values are
/// the server's Define.USER_MISSION_STATE values.
/// </summary>
public enum MissionState
{
	/// <summary>The mission's goal is reached and its reward waits to be taken.</summary>
	In_Progress_Success = (int)Define.USER_MISSION_STATE.USER_MISSION_STATE_WAITING_REWARD,
	/// <summary>The mission ran out of time unfinished.</summary>
	Complete_Failed = (int)Define.USER_MISSION_STATE.USER_MISSION_STATE_FAILED,
}
