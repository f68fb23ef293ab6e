// The contents whose opening ContentOpenEventManager shows once (EnableShowOpenEffect / SetOpenEffectState).
// Callers also pass the content number as int: 1 dice, 2 skill card, 3 character, 4 treasure box,
// 6 guild, 7 ranking, 8 friend (Inventory_Popup, Community_Popup).
public partial class ContentOpenEventManager
{
	public enum Type
	{
		Type_Start = 0,
	}
}
