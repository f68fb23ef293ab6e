/// <summary>StringManager: the string look-up of the ingame HUD (GamePlayer's buff names).</summary>
public partial class StringManager
{
	/// <summary>The text of key as a StringInfo (the table has no font sizes: 0).</summary>
	public StringInfo GetStringInfo(string key)
	{
		StringInfo info = new StringInfo();
		info.key = key;
		info.text = GetString(key);
		info.fontSize = 0;
		return info;
	}
}
