/// <summary>
/// The buff of the day of a room (ROOM_INFO.dayBuffIndex; the same numbers as Define.DAY_BUFF_EVENT).
/// </summary>
public enum DAY_BUFF_TYPE
{
	DBT_GOLDCOW_PLUS = (int)Define.DAY_BUFF_EVENT.DAY_BUFF_GOLD_COW,		// the gold cow pays one more time its reward
}
