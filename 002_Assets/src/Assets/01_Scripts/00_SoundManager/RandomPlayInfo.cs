/// <summary>A sound of play_sound's random list: its name and how many numbered variants it has (name_1 .. name_N).</summary>
[System.Serializable]
public class RandomPlayInfo
{
	public string soundName;
	public int numRandom;
}
