/// <summary>
/// Define, the values the lobby reads from the owner's last game.
/// </summary>
public partial class Define
{
	/// <summary>How the owner's last game ended (USER_GAME_RECORD.lastType).</summary>
	public enum GAME_TYPE
	{
		GAME_TYPE_NORMAL = 0,
		GAME_TYPE_DISCONNETED,		// the game was left by a lost connection; the lobby shows its result
	}

	/// <summary>The play types of the tutorial games (GAME_RESULT_INFO._playType), outside the server's PLAY_TYPE range:
	/// a tutorial game does not count as a played game.</summary>
	public enum BUY_PRODUCT_ID
	{
		TUTORIAL_1 = 1001,
		TUTORIAL_2,
		TUTORIAL_3,
	}
	/// <summary>The kinds of achievement missions (AchievementInfo.mission_type) the client looks at itself.</summary>
	public enum MISSION_TYPE
	{
		NONE = 0,
		FRIEND_INEVITE,			// invite friends: done when the owner has more friends than the mission's count
	}

	/// <summary>How a mission counts (USER_MISSION_INFO.complete_type).</summary>
	public enum MISSION_COMPLETE_TYPE
	{
		DO_COUNT = 0,			// reach complete_arg1
		DO_BLOCKS_NUM,			// a number of blocks (shown as it is, not shortened)
	}
	/// <summary>Seconds of a day (the shop's remaining times).</summary>
	public const long UNIT_DAY = 24L * 60L * 60L;
	/// <summary>The character abilities in the order the screens list them (Character._arrCharacterAbility maps each to
	/// its ABILITY_TYPE).</summary>
	public enum CHARACTER_ABILITY_TYPE
	{
		CHARACTER_ABILITY_TYPE_ATK = 0,			// start money bonus
		CHARACTER_ABILITY_TYPE_PRISON,			// prison discount
		CHARACTER_ABILITY_TYPE_TAX,				// tax discount
		CHARACTER_ABILITY_TYPE_DEAL_TOLL,		// deal toll increase
		CHARACTER_ABILITY_TYPE_RESORT_TOLL,		// resort toll increase
		CHARACTER_ABILITY_TYPE_TOLL_DISCOUNT,	// toll discount
		CHARACTER_ABILITY_TYPE_DICE_CONTROL,	// dice control
		CHARACTER_ABILITY_TYPE_SIZE,
	}
	/// <summary>The steps of the new user tutorial the tutorial menu starts from (Tutorial_Menu.Initialize's finishStep).</summary>
	public enum TUTORIAL_STEP
	{
		NEW_USERTUTORIAL_0 = 0,
		NEW_USERTUTORIAL_1,
		NEW_USERTUTORIAL_2,
		NEW_USERTUTORIAL_3,
		NEW_USERTUTORIAL_4,
	}

	/// <summary>The tutorials whose completion the character screen checks (GameGuideManager.IsFinishedTutorial ids), in
	/// the order they are played.</summary>
	public enum TUTORIAL_COMPLETE_GAME
	{
		BATTLEPREPARATION = 1,
		SIMPLECOMBAT,
		NEW_USERTUTORIAL,
	}
}
