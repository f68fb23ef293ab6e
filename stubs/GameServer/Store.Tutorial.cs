// Stand-in of the game's databases, the tutorial part: which tutorials each account has completed
// (USER_TUTORIAL_INFO: a state a guide type, bit 2^index set for each completed index).
namespace GameServer
{
	public partial class Account
	{
		/// <summary>Guide types 1 (ingame), 2 (outgame), 3 (match).</summary>
		public readonly long[] TutorialStates = new long[3];
	}
}
