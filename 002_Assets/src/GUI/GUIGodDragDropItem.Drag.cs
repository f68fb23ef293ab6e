/// <summary>
/// GUIGodDragDropItem, how a list item starts its drag: by a press and hold (so that a plain swipe scrolls the list), and
/// how far the dragged copy moves sideways for a finger move (the skill card lists widen it, their cards being far apart).
/// </summary>
public partial class GUIGodDragDropItem
{
	/// <summary>The drag starts after a press and hold; otherwise at once.</summary>
	public bool _UsePressToDrag
	{
		get { return restriction == Restriction.PressAndHold; }
		set { restriction = value ? Restriction.PressAndHold : Restriction.None; }
	}

	/// <summary>The factor of the sideways move of the dragged copy.</summary>
	public float _DeltaWeightX = 1f;
}
