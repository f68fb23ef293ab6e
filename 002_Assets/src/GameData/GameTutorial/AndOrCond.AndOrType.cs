// How an AndOrCond joins its conditions (IngameTriggerAction).
public partial class AndOrCond
{
	public enum AndOrType
	{
		AND,
		OR,
	}
}
