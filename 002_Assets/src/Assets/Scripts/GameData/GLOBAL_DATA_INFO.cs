/// <summary>
/// Wraps a single long value, which the empty constructor leaves at 0.
/// </summary>
public class GLOBAL_DATA_INFO
{
	public long value;

	public GLOBAL_DATA_INFO()
	{
	}
};
