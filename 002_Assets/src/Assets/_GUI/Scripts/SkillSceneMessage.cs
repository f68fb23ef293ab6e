using UnityEngine;

/// <summary>The skill card scene (SCENE_SKILL, GUIskill): the owner's skill cards and decks.</summary>
public class SkillSceneMessage : SceneMessageEx
{
	void OnEnable()
	{
		Initialize();
	}

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_SKILL; }
	}

	public override string _ComponentName
	{
		get { return "GUIskill"; }
	}

	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Skill_UI_Root"; }
	}
}
