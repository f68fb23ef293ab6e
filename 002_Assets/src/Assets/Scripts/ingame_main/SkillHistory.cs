using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of the skill cards used in this game (the "skill_history" panel of the ingame UI): who used which card
/// on whom / which block, newest first.
/// </summary>
public class SkillHistory : MonoBehaviour
{
	public class UsedSkillInfo
	{
		public long playerID;
		public int skillID;
		public long targetPlayerID;
		public int targetBlockID;
	}

	public const int MAX_COUNT = 20;

	ingame_main _main;
	readonly List<UsedSkillInfo> _usedSkills = new List<UsedSkillInfo>();

	public List<UsedSkillInfo> UsedSkills { get { return _usedSkills; } }

	public void Init(ingame_main main)
	{
		_main = main;
		_usedSkills.Clear();
	}

	public void AddUsedSkillInfo(long playerID, int skillID, long targetPlayerID, int targetBlockID)
	{
		UsedSkillInfo info = new UsedSkillInfo();
		info.playerID = playerID;
		info.skillID = skillID;
		info.targetPlayerID = targetPlayerID;
		info.targetBlockID = targetBlockID;
		_usedSkills.Insert(0, info);
		if (_usedSkills.Count > MAX_COUNT)
			_usedSkills.RemoveAt(_usedSkills.Count - 1);
	}
}
