/// <summary>
/// Define, the values the ingame board names (block_control, ingame_main, dummy_server).
/// </summary>
public partial class Define
{
	/// <summary>The ability a map has (MAP_LOGIC_INFO.mapAbilityID; map_info__map_logic_info "map_abillity_id").</summary>
	public enum MAP_ABILITY_TYPE
	{
		MAT_NONE = 0,
		MAT_TREASURE_ISLAND = 1,		// resorts are treasures (block_control: INGAME_OBJECT_BUILDING_TREASURE)
	}

	/// <summary>What moved money (P_GC_MOVE_MONEY.causeType): from CAUSE_ITEM on, the cause is an item skill
	/// (causeType - CAUSE_ITEM is an ITEM_SKILL_BUFF_TYPE_MAINTYPE).</summary>
	public enum MONEY_MOVE_CAUSE
	{
		CAUSE_NONE = 0,
		CAUSE_BLOCK = 1000,				// block effects (1038 to a block, 1055 from a block)
		CAUSE_ITEM = 2000,				// item skills (2013 cheat, 2014 city up)
	}

	/// <summary>The money ends that are no player (P_GC_MOVE_MONEY.fromId / toId; players are >= 0, NPCs <= -10).</summary>
	public enum MONEY_MOVE_ID
	{
		FROM_BANK = -1,					// dummy_server: getMoney.fromId = -1
		TO_AGGREGATION_BOX = -2,		// the money box of the tax blocks
	}

	/// <summary>How many dice a turn throws (P_GC_GIVE_TURN.diceNum from dummy_server, read by dice_control as the dice count: one die on
	/// a good or bad block gives the fortune/misery gauge).</summary>
	public enum BUTTON_ROLL
	{
		BR_ROLL = 2,					// the player rolls two dice
		BR_AUTO = 1,					// one die (a good or bad block, a block's "by" link)
	}

	/// <summary>The maps of dummy_server's rooms (ROOM_INFO.mapID; the same ids as MAP_ID).</summary>
	public enum MAPID
	{
		MAP_BASIC = (int)MAP_ID.NORMAL,
	}

	/// <summary>Rows of the standard times (DataManager._lstStandardTIme: seconds).</summary>
	public enum STANDARD_TIME
	{
		GAME_END_AD = 0,				// the least time between two ads after a game's result
	}
}

public partial class Define
{
	/// <summary>The state of a player in a game (dummy_server imports the name).</summary>
	public enum STATUS_TYPE
	{
		NONE = 0,
		PLAYING,
		BANKRUPT,
		EXIT,
	}
}
