// How Achievement_Reward_Popup was opened (Achievement_Reward_Popup.Arg.inputType).
public partial class Achievement_Reward_Popup
{
	public enum INPUT_TYPE
	{
		AUTO_POPUP,
	}
}
