using System.Collections.Generic;

/// <summary>DataManager: the characters' idle motions a place plays (IDLE_MOTION_STATE -> motion names and their rates).</summary>
public partial class DataManager
{
	// Data/Client/character_idle_motion__idle_motion: a row a motion of a state (state, motionName, playRate in %).
	private void LoadCharacterIdleMotion()
	{
		_characterIdleMotionMap.Clear();

		var table = new Aether.Csv.Table("Data/Client/character_idle_motion__idle_motion");
		foreach (var record in table.GetRecords())
		{
			int state = record.GetField("state").Get<int>();
			IdleMotionInfo info = new IdleMotionInfo();
			info.motionName = record.GetField("motionName").Get<string>();
			info.playRate = record.GetField("playRate").Get<int>();

			List<IdleMotionInfo> list;
			if (!_characterIdleMotionMap.TryGetValue(state, out list))
			{
				list = new List<IdleMotionInfo>();
				_characterIdleMotionMap.Add(state, list);
			}
			list.Add(info);
		}
	}
}
