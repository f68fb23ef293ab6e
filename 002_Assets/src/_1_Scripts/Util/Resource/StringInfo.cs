/// <summary>A text of the string table with its own font size (0: the label keeps its size).</summary>
public class StringInfo
{
	public string key;
	public string text;
	public int fontSize;
}
