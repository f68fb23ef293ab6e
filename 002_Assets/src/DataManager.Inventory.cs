/// <summary>DataManager: the characters' interaction motions (INTER_MOTION_STATE -> motion name) the character screens play.</summary>
public partial class DataManager
{
	// Data/Client/character_interaction_motion__interaction_motion: a row a state (state, motionName).
	private void LoadInteractionMotion()
	{
		_interactionMotionMap.Clear();

		var table = new Aether.Csv.Table("Data/Client/character_interaction_motion__interaction_motion");
		foreach (var record in table.GetRecords())
			_interactionMotionMap[record.GetField("state").Get<int>()] = record.GetField("motionName").Get<string>();
	}
}
