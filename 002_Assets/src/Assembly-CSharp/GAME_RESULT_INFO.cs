/// <summary>
/// Plain holder for one game's result values, with no logic of its own.
/// </summary>
public class GAME_RESULT_INFO
{
	public GAME_RESULT_INFO()
	{
	}

	public bool _isWin;

	public long _originalJoy;

	public long _currentJoy;

	public int _exp;

	public long _bettingJoy;

	public long _gold;

	public int _mapID;

	public int _playType;

	public long _roomStartTime;
}
