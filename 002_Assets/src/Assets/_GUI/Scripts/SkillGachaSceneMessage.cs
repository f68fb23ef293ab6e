using UnityEngine;

/// <summary>The skill card gacha scene (SCENE_SKILL_GACHA, GUIskill_gacha): drawing skill cards; the drawn cards go to the screen.</summary>
public class SkillGachaSceneMessage : SceneMessageEx
{
	void OnEnable()
	{
		Initialize();
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
	}

	public void ReceiverObj(int packetType, object packetObj)
	{
		GUIskill_gacha screen = _CurrentRoot as GUIskill_gacha;
		P_GC_BUY_ITEM_SKILLCARD packet = packetObj as P_GC_BUY_ITEM_SKILLCARD;
		if (screen != null && packet != null)
			screen.OnFinishGacha(packet.userItemInfo, packet.productID);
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
