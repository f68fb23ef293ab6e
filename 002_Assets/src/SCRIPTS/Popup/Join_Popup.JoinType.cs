// The kind of Join_Popup (Join_Popup.Arg.popupType): Link = link an e-mail account (Option_Popup).
public partial class Join_Popup
{
	public enum JoinType
	{
		Link,
	}
}
