using UnityEngine;

/// <summary>The skill card gacha scene (SCENE_SKILL_GACHA, GUIskill_gacha): drawing skill cards.</summary>
public class SkillGachaSceneMessage : SceneMessageEx
{
	void OnEnable()
	{
		Initialize();
	}

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_SKILL_GACHA; }
	}

	public override string _ComponentName
	{
		get { return "GUIskill_gacha"; }
	}

	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/SkillGacha_UI_Root"; }
	}
}
