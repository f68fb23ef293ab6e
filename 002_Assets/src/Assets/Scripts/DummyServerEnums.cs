////////////////////////////////////////
// Enums of the dummy server (the client-side game server of the tutorial and test play).
////////////////////////////////////////

/// <summary>
/// 더미 서버가 ingame_main.Receiver 로 넘기는 패킷 구분: 값은 받는 쪽이 switch 하는 Packet_GC.PACKET_GC 의 값이다.
/// </summary>
public enum PACKETID
{
	S2C_GIVE_TURN = (int)Packet_GC.PACKET_GC.GC_GIVE_TURN,
	S2C_PAUSE_TURN = (int)Packet_GC.PACKET_GC.GC_PAUSE_TURN,
	S2C_SKILL_STATE = (int)Packet_GC.PACKET_GC.GC_SKILL_STATE,
	S2C_THROW_DICE = (int)Packet_GC.PACKET_GC.GC_THROW_DICE,
	S2C_MOVE_FORWARD = (int)Packet_GC.PACKET_GC.GC_MOVE_FORWARD,
	S2C_MOVE_TO_BLOCK = (int)Packet_GC.PACKET_GC.GC_MOVE_TO_BLOCK,
	S2C_GET_BLOCK = (int)Packet_GC.PACKET_GC.GC_GET_BLOCK,
	S2C_CHANGE_BLOCK_OWNER = (int)Packet_GC.PACKET_GC.GC_CHANGE_BLOCK_OWNER,
	S2C_MOVE_MONEY = (int)Packet_GC.PACKET_GC.GC_MOVE_MONEY,
	S2C_PAY_TOLL = (int)Packet_GC.PACKET_GC.GC_PAY_TOLL,
	S2C_TAKE_SKILLCARD = (int)Packet_GC.PACKET_GC.GC_TAKE_SKILLCARD,
	S2C_USE_SKILLCARD = (int)Packet_GC.PACKET_GC.GC_USE_SKILLCARD,
	S2C_LOTTO = (int)Packet_GC.PACKET_GC.GC_LOTTO,
	S2C_CHANGE_BUYOUT_COUNT = (int)Packet_GC.PACKET_GC.GC_CHANGE_BUYOUT_COUNT,
	S2C_PASS_START = (int)Packet_GC.PACKET_GC.GC_PASS_START,
	S2C_ON_PRISON = (int)Packet_GC.PACKET_GC.GC_ON_PRISON,
	S2C_SELECT_PRISON_BREAK_WAY = (int)Packet_GC.PACKET_GC.GC_SELECT_PRISON_BREAK_WAY,
	S2C_ON_MINI_BATTLE = (int)Packet_GC.PACKET_GC.GC_ON_MINI_BATTLE,
	S2C_CROSS_BLOCK = (int)Packet_GC.PACKET_GC.GC_ON_CROSS_BLOCK,
	S2C_PAY_TAX = (int)Packet_GC.PACKET_GC.GC_PAY_TAX,
	S2C_PAY_PRISON_BREAK_CHARGE = (int)Packet_GC.PACKET_GC.GC_PAY_PRISON_BREAK_CHARGE,
	S2C_GET_REWARD = (int)Packet_GC.PACKET_GC.GC_GET_REWARD,
	S2C_BANKRUPT = (int)Packet_GC.PACKET_GC.GC_BANKRUPT,
	S2C_BUYOUT = (int)Packet_GC.PACKET_GC.GC_BUYOUT,
	S2C_BETTING = (int)Packet_GC.PACKET_GC.GC_BETTING,
	S2C_LOAN = (int)Packet_GC.PACKET_GC.GC_LOAN,
	S2C_LOAN_RESULT = (int)Packet_GC.PACKET_GC.GC_LOAN_RESULT,
	S2C_SHARED_STATUS = (int)Packet_GC.PACKET_GC.GC_SHARED_STATUS,
	S2C_ADD_BUFF_TO_BLOCK = (int)Packet_GC.PACKET_GC.GC_ADD_BUFF_TO_BLOCK,
	S2C_ADD_BUFF_TO_CHAR = (int)Packet_GC.PACKET_GC.GC_ADD_BUFF_TO_CHAR,
	S2C_REMOVE_BUFF_FROM_CHAR = (int)Packet_GC.PACKET_GC.GC_REMOVE_BUFF_FROM_CHAR,
	S2C_TURN_END = (int)Packet_GC.PACKET_GC.GC_TURN_END,
	S2C_GAME_END = (int)Packet_GC.PACKET_GC.GC_GAME_END,
	S2C_CONTINUE_DATA_INFO = (int)Packet_GC.PACKET_GC.GC_CONTINUE_DATA_INFO,
}

/// <summary>
/// 스킬카드 구분 (ITEM_SKILLCARD.type; 더미 서버는 이 값을 패킷의 causeType 으로 보내고,
/// ingame_main 은 causeType 6 = StealWealth, 19 = Star_Favorite, 57 = OldLotteryTicket 이펙트를 보인다)
/// </summary>
public enum SKILL_TYPE
{
	ST_INSTANTMOVE = 1,				// 즉시 이동 (내 블럭으로)
	ST_CHARORTILEBUFF_CHAR = 2,		// 캐릭터 버프
	ST_INCREASE_BLOCK_TOLL = 3,		// 4단계 블럭 통행료 증가 버프
	ST_STEALMONEYPERCENT = 6,		// 소유 블럭 수 비례 강탈
	ST_GETMONEY_1 = 19,				// 조이 획득
	ST_GETMONEY = 57,				// 복권: 둘 중 하나의 조이 획득
}
