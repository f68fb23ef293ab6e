// The game's global state, social part (the project's own GameGlobal, missing from the sources): the other
// account found when the owner connects a Facebook account that already has a game account.
public partial class GameGlobal
{
	/// <summary>The account that the Facebook account is already linked to (Aether.Facebook.Manager fills it
	/// with the login server's answer; the account merge popup shows it).</summary>
	public OverlappedUserInfo accountOverlappedUserInfo = new OverlappedUserInfo();
}
