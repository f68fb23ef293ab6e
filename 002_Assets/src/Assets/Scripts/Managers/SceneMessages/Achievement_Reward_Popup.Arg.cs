// The argument the lobby opens Achievement_Reward_Popup with (PopupInfo.arg): how it was opened.
public partial class Achievement_Reward_Popup
{
	public class Arg
	{
		public INPUT_TYPE inputType;
	}
}
