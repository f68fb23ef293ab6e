/// <summary>
/// Settings for playing one sound, with an empty name and a 0.5 fade duration by default.
/// </summary>
public class SoundInfo
{
	public SoundInfo()
	{
	}

	public bool isBGM;

	public bool isFadeOut;

	public bool isNext;

	public float waitSecond;

	public string soundName = string.Empty;

	public float fadeDuration = 0.5f;
}
