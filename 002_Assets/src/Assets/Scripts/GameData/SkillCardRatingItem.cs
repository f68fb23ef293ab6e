namespace ObveVik.Packet
{
	/// <summary>The owner's rating of a skill card kind, as the misc server answers it (and as Inventory keeps it).</summary>
	public class SkillCardRatingItem
	{
		/// <summary>The kind of card (ITEM_SKILLCARD.type).</summary>
		public int skillcardType;

		/// <summary>Stars given, 0 to 5; -1 when not rated.</summary>
		public float rating = -1f;
	}
}
