using UnityEngine;

/// <summary>The skill card scene (SCENE_SKILL, GUIskill): the owner's skill cards and decks; the deck, disassemble and inventory size answers go to the screen (and its inventory popup).</summary>
public class SkillSceneMessage : SceneMessageEx
{
	void OnEnable()
	{
		Initialize();
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
	}

	public void ReceiverObj(int packetType, object packetObj)
	{
		GUIskill screen = _CurrentRoot as GUIskill;
		if (screen == null)
			return;
		if (packetType == (int)Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_SKILLCARD_DECK)
			screen.OnFinishEquipSkillCardDeck((P_GC_EQUIP_USER_ITEM_SKILLCARD_DECK)packetObj);
		else if (packetType == (int)Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_SKILLCARD)
			screen.OnFinishEquipSkillCard((P_GC_EQUIP_USER_ITEM_SKILLCARD)packetObj);
		else if (packetType == (int)Packet_GC.PACKET_GC.GC_DISENCHANT_SKILLCARD)
			screen.OnFinishDisenchant();
		else if (packetType == (int)Packet_GC.PACKET_GC.GC_BUY_SKILLCARD_SLOT)
		{
			screen.RefreshInventorySize();
			Skillcard_Expend_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.INC_SKILLCARD_INVENTORY) as Skillcard_Expend_Popup;
			if (popup != null)
				popup.RefreshUI(true);
		}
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
