/// <summary>A time-limited stat buff of a character: its value, its strings and the period it runs.</summary>
public class CharacterStatBuffInfo
{
	public int char_id;
	public int stat_value;
	public string stat_string_key;
	public string time_string_key;
	public string start_time;
	public string end_time;
}
