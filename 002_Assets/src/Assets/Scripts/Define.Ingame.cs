/// <summary>
/// Define, the values the ingame screens (popups, skill cards, slingshot) name.
/// </summary>
public partial class Define
{
	/// <summary>Rows of the global data table (DataManager._globalDataList, Data/globaldata__globaldata: the row's Index).</summary>
	public enum GLOBAL_DATA
	{
		GLOBALDATA_GAME_GOLD_LIMIT_LEVEL = 10,		// the level up to which a game pays gold (popup_result: "Gold_limit_tip")
	}

	/// <summary>The boards (MAP_LOGIC_INFO.mapID; the same ids as MAP_ID).</summary>
	public enum BOARD_TYPE_ID
	{
		BTYPE_RED_MINI = (int)MAP_ID.SMALL,		// the small board: some skill cards can't be used there (SUT_NO_USE_SMALL_MAP)
	}

	/// <summary>Indexes of the match tutorials (GameGuideManager.getTutorialID(GAME_GUIDE_TYPE.MATCH_TUTORIAL, index)).</summary>
	public enum TUTORIAL_INDEX
	{
		VARIABLE_SLINGSHOT_READY = 1,		// the slingshot's dice control (dice_control / GamePlayer ask the same index)
	}

	/// <summary>What a map ability does (MAP_ABILITY_INFO.scriptList[0].args[0]).</summary>
	public enum MAP_ABILTIY_BUFF_TYPE
	{
		MABT_ALL_ENEMY_STEAL_MONEY = 1,			// takes money from every enemy (args[1]: %)
		MABT_ALL_ENEMY_CURSE = 2,				// curses every enemy (args[1]: turns, args[2]: value)
		MABT_RANDOM_ENMEY_MOVE_MY_BLOCK = 3,	// brings a random enemy to one of my blocks
	}
}
