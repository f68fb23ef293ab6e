/// <summary>
/// Define, the enchant grades of a character.
/// </summary>
public partial class Define
{
	/// <summary>The enchant grades of a character: one ability value per grade (character table columns Level_1 .. Level_40).</summary>
	public enum CHARACTER_ENCHANT_GRADE
	{
		CE_MAX = MAX_CHARACTER_ENCHANT,		// 40 grades
	}
}
