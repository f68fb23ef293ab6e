/// <summary>
/// A player of the current room or game as the game server describes it (P_GC_GAME_START holds the four parts):
/// account, equipment, skill card decks and the state of play.
/// </summary>
public class GameUser
{
	public USER_INFO _userInfo = new USER_INFO();
	public USER_EQUIP_INFO _equipInfo = new USER_EQUIP_INFO();
	public USER_EQUIP_ITEM_SKILL_LIST_DECK _userSkillDeck = new USER_EQUIP_ITEM_SKILL_LIST_DECK();
	public USER_PLAY_INFO _playInfo = new USER_PLAY_INFO();

	/// <summary>The order in which the user came into the room (the room screens place the users by it).</summary>
	public int _inputNum;
}
