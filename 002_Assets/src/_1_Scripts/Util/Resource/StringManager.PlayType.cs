/// <summary>
/// StringManager, the names of the play types (room settings, guild invitations).
/// </summary>
public partial class StringManager
{
	/// <summary>The name of a play type (string play_type_NAME, NAME the type's name without PLAY_TYPE_, e.g. play_type_grade_individual_3_rookie).</summary>
	public string GetStringPlayType(Define.PLAY_TYPE playType)
	{
		return GetString("play_type_" + playType.ToString().Replace("PLAY_TYPE_", "").ToLowerInvariant());
	}
}
