// The nested enums of GameGlobal that its callers name (GameGlobal.INGAME_LOADING_PHASE, GameGlobal.PlayType).
public partial class GameGlobal
{
	/// <summary>
	/// 인게임 로딩 단계 (CheckIngameLoadingPhase): ingame_main 이 부르는 순서대로.
	/// </summary>
	public enum INGAME_LOADING_PHASE
	{
		LOAD_DATA_START,
		UI_ROOT,
		ALERT_MOVABLE_DICE_NUMS,
		INIT_CONTROL,
		LOAD_PREFAB,
		LOAD_DATA_END,

		LOAD_MAP_START,
		BLOCK_PREFAB,
		BG_IMAGE,
		SETTING_BLOCKS,
		COW_EFFECTS,
		DROP_ITEM_EFFECTS,
		BLOCK_CONTROL_LOAD_PREFAB,
		LOAD_MAP_END,

		LOAD_GAME_PLAY_DATA_START,
		POPUP_MANAGER_INIT,
		BLOCK_INFO_PREFAB,
		SETUP_PLAYER,
		SKILL_ETC,
		DICE_CONTROL_SETUP_DICE,
		LOAD_GAME_PLAY_DATA_END,
	}

	/// <summary>
	/// 방의 플레이 타입 중 클라이언트가 따로 보는 것 (RoomInfo.playType 과 비교).
	/// </summary>
	public enum PlayType
	{
		PLAY_TYPE_DUMMY = (int)Define.PLAY_TYPE.PLAY_TYPE_AI_2,		// AI 모드 (더미 서버)
	}
}
