// The game's global state, crafting part (the project's own GameGlobal, missing from the sources): the crafting
// ("complete") items, their limits and the crafts the user confirmed, that the crafting screen (GUIcomplete) shows.
public partial class GameGlobal
{
	public CompleteItemManager _completeItemManager = new CompleteItemManager();
}
